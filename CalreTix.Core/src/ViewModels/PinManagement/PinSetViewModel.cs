/*
 * Backs the set-PIN screen, where a PIN is entered and then confirmed. PinCode holds the first
 * entry and lights the PinNodes up to its length. ConfirmCommand compares the confirmation text
 * with PinCode and updates the match flags, colours and the button block model.
 * ConfirmButtonCommand acts only on a match: it saves the hashed PIN and the user's PIN details,
 * then opens biometric setup or the setup-done screen depending on device and config checks.
 * Prepare must run before ConfirmCommand, because it creates the button model that ConfirmCommand
 * changes.
 */
using CalreTix.BusinessLogic.Models.AzureB2C;
using 
    CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.PinManagement;
using Manpower.Biometric;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Graphics.Converters;
using Microsoft.Maui.Graphics.Platform;
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Enums;
using CalreTix.Core.ViewModels.Notifications;

namespace CalreTix.Core.ViewModels.PinManagement;

public partial class PinSetViewModel : BaseViewModel
{
    private readonly IPinCodeService _pinCodeService;
    /// <summary>
    /// The toolkit generates the MivarexButtonControlBlockModelVm property from this field. The
    /// model stays null until Prepare creates it.
    /// </summary>
    [ObservableProperty] private MivarexButtonControlBlockModel mivarexButtonControlBlockModelVm;
    /// <summary>
    /// Filled with five nodes in the constructor. Each node's IsActive shows whether that position
    /// of PinCode has been entered.
    /// </summary>
    public List<PinNodeBindableModel> PinNodes { get; } = new();
    public List<int> EnterPinList = new();
    public List<int> ConfirmPinList = new();

    private string _confirmButtonName;
    private bool _isPinMatch;
    private bool _isPinNotMatch;
    private string _pinSetHeader;
    private string _pinSetDescription;
    private string _youWillUseYourPinCode;
    private bool _showPinErrorMessage;
    private bool _enterPinCompleted;
    private bool _setPinFocusToLastEnterPinField;
    private string _confirmButtonAutomationId;
    private readonly IAppConfigService _appConfigService;
    private readonly IFaceAndBiometric _fingerprint;
    private readonly IJailBreakService _jailBreakService;
    private readonly IColors _colors;
    private readonly ISqLiteService _sqLiteService;
    private string _enterPin;
    private string _confirmPin;
    private string _pinMatchSuccessMessage;
    private string _pinDoesntMatchErrorMessage;
    private Color _confirmButtonTextColor;
    private Color _confirmButtonBackgroundColor;

    private string _pinCode = string.Empty;
    public PinSetViewModel(IColors colors,
        IPinCodeService pinCodeService, 
        IAppConfigService appConfigService, 
        ISqLiteService sqlLiteSevice,
        IFaceAndBiometric fingerprint,
        IServiceProvider serviceProvider,
        IJailBreakService jailBreakService)
        : base(colors, serviceProvider)
    {
        _colors = colors;
        _sqLiteService = sqlLiteSevice;
        _jailBreakService = jailBreakService;
        _pinCodeService = pinCodeService;
        _appConfigService = appConfigService;
        _fingerprint = fingerprint;
        IsAovidDeeplinking = true;

        PinSetHeader = LocalizationService.GetLocalizedString("SetYourPinCode");
        PinSetDescription = LocalizationService.GetLocalizedString("UseYourPin");
        YouWillUseYourPinCode = LocalizationService.GetLocalizedString("YouWillUseYourPinCode");
        ConfirmButtonName = LocalizationService.GetLocalizedString("ConfirmText");
        EnterPin = LocalizationService.GetLocalizedString("Pin_EnterPin");
        ConfirmPin = LocalizationService.GetLocalizedString("Pin_ConfirmPin");
        PinMatchSuccessMessage = LocalizationService.GetLocalizedString("Pin_Match");
        PinDoesntMatchErrorMessage = LocalizationService.GetLocalizedString("Pin_DoesntMatch");
        // The confirm button starts with white text on light grey; ConfirmCommand switches it to
        // orange or grey.
        ConfirmButtonTextColor = Colors.White;
        ConfirmButtonBackgroundColor = _colors.LightGrey;
        
        // UpdatePinStack walks PinNodes.Count, so this loop, not the PIN length constant, sets how
        // many positions are shown.
        for (var i = 0; i < 5; i++)
            PinNodes.Add(new PinNodeBindableModel());

        IsPinMatch = false;
        IsPinNotMatch = false;
    }
    
    public override void Prepare()
    {
        base.Prepare();
        // The button taps into ConfirmButtonCommand and starts hidden and disabled until
        // ConfirmCommand sees a confirmation.
        MivarexButtonControlBlockModelVm = new MivarexButtonControlBlockModel(_colors, null, LocalizationService, Logger)
        {
            ButtonName = LocalizationService.GetLocalizedString("ConfirmText"),
            PrimaryButtonTapCommand = ConfirmButtonCommand,
            IsPrimaryButtonVisible = false,
            ButtonType = ButtonType.DisabledButton
        };
    }
    public string ConfirmButtonName
    {
        get => _confirmButtonName;
        private set => SetProperty(ref _confirmButtonName, value);
    }
    public bool IsPinMatch
    {
        get => _isPinMatch;
        private set => SetProperty(ref _isPinMatch, value);
    }
    public bool IsPinNotMatch
    {
        get => _isPinNotMatch;
        private set => SetProperty(ref _isPinNotMatch, value);
    }
    public string PinSetHeader
    {
        get => _pinSetHeader;
        private set => SetProperty(ref _pinSetHeader, value);
    }
    public string PinSetDescription
    {
        get => _pinSetDescription;
        private set => SetProperty(ref _pinSetDescription, value);
    }
    public string YouWillUseYourPinCode
    {
        get => _youWillUseYourPinCode;
        private set => SetProperty(ref _youWillUseYourPinCode, value);
    }
    public bool ShowPinErrorMessage
    {
        get => _showPinErrorMessage;
        private set => SetProperty(ref _showPinErrorMessage, value);
    }
    public bool EnterPinCompleted
    {
        get => _enterPinCompleted;
        set => SetProperty(ref _enterPinCompleted, value);
    }
    public bool SetPinFocusToLastEnterPinField
    {
        get => _setPinFocusToLastEnterPinField;
        set => SetProperty(ref _setPinFocusToLastEnterPinField, value);
    }
    public string ConfirmButtonAutomationId
    {
        get => _confirmButtonAutomationId;
        private set => SetProperty(ref _confirmButtonAutomationId, value);
    }
    public string EnterPin
    {
        get => _enterPin;
        private set => SetProperty(ref _enterPin, value);
    }
    public string ConfirmPin
    {
        get => _confirmPin;
        private set => SetProperty(ref _confirmPin, value);
    }
    public string PinMatchSuccessMessage
    {
        get => _pinMatchSuccessMessage;
        private set => SetProperty(ref _pinMatchSuccessMessage, value);
    }
    public string PinDoesntMatchErrorMessage
    {
        get => _pinDoesntMatchErrorMessage;
        private set => SetProperty(ref _pinDoesntMatchErrorMessage, value);
    }
    public Color ConfirmButtonTextColor
    {
        get => _confirmButtonTextColor;
        private set => SetProperty(ref _confirmButtonTextColor, value);
    }
    public Color ConfirmButtonBackgroundColor
    {
        get => _confirmButtonBackgroundColor;
        private set => SetProperty(ref _confirmButtonBackgroundColor, value);
    }
    
    public string PinCode
    {
        get => _pinCode;
        set
        {
            // There is no equality guard here, so every assignment refreshes the nodes.
            SetProperty(ref _pinCode, value);

            // Example: with PinCode "123", nodes 0 to 2 become active and nodes 3 and 4 inactive.
            UpdatePinStack();

            // Editing the first entry below full length clears both match flags, so an earlier
            // match or mismatch message disappears.
            if (_pinCode.Length < BusinessLogic.Constants.PinCode.Length)
            {
                IsPinMatch = false;
                IsPinNotMatch = false;
            }
        }
    }
    
    public override void ViewAppearing()
    {
        // Each time the screen appears, the entry is emptied, which deactivates all nodes and
        // clears the match flags through the setter.
        PinCode = string.Empty;
    }
    private void UpdatePinStack()
    {
        for (var i = 0; i < PinNodes.Count; i++)
            PinNodes[i].IsActive = i < _pinCode.Length;
    }
    
    protected override async Task ReloadAsync()
    {
        await Initialize();
    }

    private Command _confirmButtonCommand;

    /// <summary>
    /// Built once and cached, so the instance handed to the button model in Prepare stays the same.
    /// </summary>
    public Command ConfirmButtonCommand => _confirmButtonCommand ??= new Command(async () => { 
        
        IsBusy = true;

        // Without a match, the press only sets and then clears IsBusy.
        if (IsPinMatch)
        {
            try
            {
                // The hashed PIN is saved first, then a user record holding the B2C object id, the
                // PIN as entered and IsSameUser false. An exception in either step clears the busy
                // state and returns with no navigation.
                await _pinCodeService.SaveHashedPinAsync(PinCode);

                string azureB2CObjectId = await GetAzureB2CObjectId();

                // Save the current user details to db
                await SqLiteService.SaveUserPinDetailsAsync(new UserPinDetails()
                {
                IsSameUser = false,
                AzureB2CObjectId = azureB2CObjectId,
                PinCode = PinCode
                });
                
            } catch(Exception ex) {
                IsBusy = false;
                Logger.LogException(ex);
                return;
                
            }
            
            // These checks run only after both saves succeed.
            var isRequiredVersionForBiometric = _fingerprint.RequiredBiometricVersion();
            var isDeviceRooted = _jailBreakService.IsDeviceRooted();
            var biometricAvailable = await _fingerprint.GetEnrolledBiometricTypesAsync();
            
            bool isBiometricEnabledInCountryLevel = !_appConfigService.IsFeatureBlocked(_appConfigService.AppConfigModel, "login", "BiometricAuthentication");
            
            if (isDeviceRooted)
            {
                // A rooted device is recorded as an analytics event, but the flow continues and
                // only the biometric route is ruled out.
                Analytics.LogAnalytics("jail_broken");
            }
            
            AzureB2CUserContext userContext =
                await AuthenticationService.GetUserContextAsync();
            // Analytics is tagged with the signed-in user's B2C object id before navigating.
            Analytics.SetUserId(userContext.AzureB2CObjectId);
            
            // Example: not rooted, Face enrolled and the feature allowed, but the version check
            // false, so the user goes to SetupDone.
            if (isBiometricEnabledInCountryLevel && !isDeviceRooted && biometricAvailable != FaceBiometricType.None && isRequiredVersionForBiometric)
            {
                await NavigationService.Navigate<BiometricSetViewModel>();
            }
            else
            {
                await NavigationService.Navigate<SetupDoneViewModel>();
            }
            
        }
        // Also reached after navigation on the match path, so the busy state is cleared either
        // way.
        IsBusy = false;
    });

    private Command _confirmCommand;
    
    /// <summary>
    /// The parameter is cast straight to string. Example: if the length constant were 5 and PinCode
    /// "12345", then "12345" matches, "12346" sets IsPinNotMatch, and "123" sets neither flag.
    /// </summary>
    public Command ConfirmCommand => _confirmCommand ??= new Command(async (object textValue) =>
    {
        var textValueText = (string)textValue;
        if (!string.IsNullOrEmpty(textValueText) && textValueText.Length == BusinessLogic.Constants.PinCode.Length && textValueText == PinCode)
        {
            IsPinMatch = true;
            IsPinNotMatch = false;
            ConfirmButtonTextColor = _colors.White;
            ConfirmButtonBackgroundColor = _colors.PrimaryOrange;
            MivarexButtonControlBlockModelVm.IsPrimaryButtonVisible = true;
            MivarexButtonControlBlockModelVm.ButtonType = ButtonType.PrimaryOrangeButton;
            await Task.Delay(50);
            KeyboardService.HideKeyboard();
        }
        else
        {
            // A null parameter also lands here; the null-conditional length makes the comparison
            // false, so no mismatch message shows.
            IsPinMatch = false;
            // A whole confirmation that differs from the PIN shows PinDoesntMatchErrorMessage.
            IsPinNotMatch = textValueText?.Length == BusinessLogic.Constants.PinCode.Length;
            ConfirmButtonTextColor = _colors.White;
            ConfirmButtonBackgroundColor = _colors.Grey;
            MivarexButtonControlBlockModelVm.IsPrimaryButtonVisible = true;
            // On a mismatch or a partial entry the button stays visible but uses the disabled
            // type.
            MivarexButtonControlBlockModelVm.ButtonType = ButtonType.DisabledButton;
        }
       
    });


}
