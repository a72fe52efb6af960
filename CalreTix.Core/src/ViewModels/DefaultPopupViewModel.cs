/*
 * Drives a general popup that shows either a confirmation message or a table of configurable
 * fields, and runs onboarding load and save handlers. Prepare copies the
 * DefaultPopupParameterModel into flags and texts and fetches the load and save handlers. It then
 * runs the step's interface actions through LoadInterfaceDetails, configures each field in
 * BindStepFields, and fills concatenated text boxes. On submit, SubmitDefaultPopup validates the
 * fields and then either saves through the save handler (upload, address or generic SaveData
 * steps) or collects field values into KeyValuePairs, before setting RetButton and IsClosePopup.
 * Attachments are held in DocumentData, and those passed in through GetSelectedFileCommand are
 * also cached in SQLite until a submit, clear or close removes the row.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CalreTix.BusinessLogic;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Helpers;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Enums;
using CalreTix.Core.Helpers;
using CalreTix.Core.Models;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Resources;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;

namespace CalreTix.Core.ViewModels;

/// <summary>
/// Default popup view model
/// </summary>
public partial class DefaultPopupViewModel : BaseViewModel<DefaultPopupParameterModel, DialogReturnParameterModel>
{
    /// <summary>
    /// Tells whoever listens that a default popup is about to open.
    /// </summary>
    public static readonly System.Reactive.Subjects.Subject<bool> OpenDefaultPopup = new();

    /// <summary>
    /// Reset to false by the attach, photo and selected-file commands before they run.
    /// PickAndShowAsync sets it true only when the picker reports IsFileSizeExceed, and
    /// AttachDocumentCommand then shows the size alert. TakePhotoAsync handles an oversize photo
    /// with its own confirmation popup and leaves this flag false.
    /// </summary>
    private bool _filePickError;
    /// <summary>
    /// Backing field for UiUpdated, always written through SetProperty.
    /// </summary>
    private bool _uiupdated;
    private readonly IEssentialsService _essentialsService;
    private readonly IFileService _fileService;
    private readonly IOnboardingService _onboardingService;
    private readonly ILoadHandlerService _loadHandlerService;
    private readonly ISqLiteService _sqliteService;
    private readonly IAppConfigService _appConfigService;
    /// <summary>
    /// Assigned in Prepare from _loadHandlerService.OnboardingLoadHandler and null until then.
    /// LoadInterfaceDetails and CleanDataFromPopupWindowFields call it, so both need Prepare to
    /// have run with a non-null parameter.
    /// </summary>
    private Onboarding.Handler.LoadHandler.LoadHandler _loadHandler;
    /// <summary>
    /// Save handler, also assigned in Prepare. Each save branch of SubmitDefaultPopup dispatches
    /// through it, using an event name taken from a SaveData interface entry.
    /// </summary>
    private Onboarding.Handler.SaveHandler.SaveHandler _saveHandler;
    private bool _isSelected;
    private string _onboardingPrivacyUrl;
    private string _onboardingConfirmationMessage;
    /// <summary>
    /// Starts true, so the save button shows until Prepare copies parameter.IsSaveButtonVisible.
    /// </summary>
    private bool _isSaveButtonVisible = true;
    private bool _isOnboardingConfirmationMessageVisible;
    private string _saveButtonText;
    private string _cancelButtonText;
    private string _fileName;
    private List<string> _uploadedFileTypes;
    private string _fileExtension;
    /// <summary>
    /// Kept equal to whether FileName is non-empty, because the FileName setter writes it on every
    /// assignment.
    /// </summary>
    private bool _isValidationSuccess = false;
    private bool _isValidFileType;
    private double _fileSize;
    private readonly IColors _colors;
    /// <summary>
    /// Raw bytes of the attachment shown in the popup. AttachmentDetails sets them and
    /// ClearAttachmentCommand clears them.
    /// </summary>
    private byte[] _fileContent;
    private bool _isPreviewAvailable;
    /// <summary>
    /// The attachment in play. PickAndShowAsync first replaces it with an empty AttachmentModel, so
    /// after a cancelled or rejected pick it holds an empty model rather than null.
    /// CloseDefaultPopup, ClearAttachmentCommand and Prepare set it to null.
    /// </summary>
    private AttachmentModel _documentData;

    private ObservableCollection<OnboardingStepBindableModel> _popupWindowItemSource;
    /// <summary>
    /// Public result dictionary, rebuilt empty by each Prepare. On submit it is filled by the
    /// Bind...KeyValuePair methods, BindLoginAdditionalInfoData and BindRequestAdvancePaymentData.
    /// Each writer upserts, so a key already present is overwritten instead of making Add throw.
    /// </summary>
    public Dictionary<string, string> KeyValuePairs = new Dictionary<string, string>();
    private double _scrollViewHeight;
    private bool _isBottomPresent = true;
    /// <summary>
    /// Main display height in pixels divided by density, giving device-independent units, read once
    /// when the instance is built. For example, 2400 pixels at density 3 gives 800, and Prepare
    /// then sets ScrollViewHeight to 800 minus 300, which is 500.
    /// </summary>
    private double _screenHeight = DeviceDisplay.Current.MainDisplayInfo.Height / DeviceDisplay.Current.MainDisplayInfo.Density;
    private bool isCancelButtonVisible = true;
    /// <summary>
    /// BindStepFields adds every SEARCH_CONSENT field it sees to this list.
    /// IsAllMandatoryConsentsSelected reads it to enable or disable the primary button.
    /// </summary>
    private List<SearchConsentBlockModel> _consentFields = new List<SearchConsentBlockModel>();
    /// <summary>
    /// These three command fields cache their Command through ??=, so the property returns the same
    /// instance on every read. SubmitCommand and the other expression-bodied commands build a new
    /// Command each time they are read.
    /// </summary>
    private Command _consentSelectionChangeCommand;
    private Command _closeButtonCommand;
    private Command _previewDocumentCommand;

    /// <summary>
    /// The primary button model. Prepare creates it with SubmitCommand as its tap command. Consent
    /// changes, numeric input and BindStepFields switch its ButtonType between PrimaryOrangeButton
    /// and DisabledButton, and its ButtonName carries SaveButtonText.
    /// </summary>
    [ObservableProperty]
    private MivarexButtonControlBlockModel mivarexButtonControlBlockModelVm;

    /// <summary>
    /// Outcome reported back when the popup closes. SubmitDefaultPopup sets Submit first and may
    /// later replace it with Success, Cancel or the value returned by the address dialog.
    /// </summary>
    [ObservableProperty]
    private ReturnButton retButton;

    /// <summary>
    /// Set true only by CloseDefaultPopup; IsSubmitButtonClicked is the matching flag on the submit
    /// path.
    /// </summary>
    [ObservableProperty]
    private bool isCloseButtonCommandTapped;

    /// <summary>
    /// Set true when a submit reaches the close sequence. Failed validation and failed saves return
    /// before it.
    /// </summary>
    [ObservableProperty]
    private bool isSubmitButtonClicked;

    /// <summary>
    /// Initializes a new instance of the <see cref="DefaultPopupViewModel"/> class.
    /// </summary>
    /// <param name="colors">The colors.</param>
    /// <param name="essentialsService">The essentials service.</param>
    /// <param name="fileService">The file service.</param>
    /// <param name="loadHandlerService">The load handler service.</param>
    /// <param name="onboardingService">The onboarding service.</param>
    /// <param name="sqLiteService">The SQLite service.</param>
    /// <param name="serviceProvider">The service provider.</param>
    /// <param name="appConfigService">The app config service.</param>
    public DefaultPopupViewModel(IColors colors, IEssentialsService essentialsService, IFileService fileService, ILoadHandlerService loadHandlerService, IOnboardingService onboardingService, ISqLiteService sqLiteService, IServiceProvider serviceProvider, IAppConfigService appConfigService)
        : base(colors, serviceProvider)
    {
        Logger.Log("Enter", ".ctor", null);
        // This base-class flag is set for every instance, before any service is stored.
        IsAovidDeeplinking = true;
        _colors = colors;
        _essentialsService = essentialsService;
        _fileService = fileService;
        _loadHandlerService = loadHandlerService;
        _onboardingService = onboardingService;
        _sqliteService = sqLiteService;
        _appConfigService = appConfigService;
        Logger.Log("Exit", ".ctor", null);
    }

    /// <summary>
    /// Gets or sets a value indicating whether is table view visible.
    /// </summary>
    /// <value>
    /// The value indicate whether Is Table View Visible.
    /// </value>
    public bool IsTableViewVisible { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether is header visible.
    /// </summary>
    /// <value>
    /// The value indicate whether Is Header Visible.
    /// </value>
    public bool IsHeaderVisible { get; set; }

    /// <summary>
    /// Gets or sets the submit button text.
    /// </summary>
    /// <value>
    /// The submit button text.
    /// </value>
    public string SubmitButtonText { get; set; }

    /// <summary>
    /// Gets or sets the user id.
    /// </summary>
    /// <value>
    /// The user id.
    /// </value>
    public string UserId { get; set; }

    /// <summary>
    /// Gets or sets the message label visible.
    /// </summary>
    /// <value>
    /// The message label visible.
    /// </value>
    public bool IsMessageLabelVisible { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether is upload popup.
    /// </summary>
    /// <value>
    /// Is Upload Popup.
    /// </value>
    public bool IsUploadPopup { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether is add address popup.
    /// </summary>
    /// <value>
    /// Is Add Address Popup.
    /// </value>
    public bool IsAddAddressPopup { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether is add address history.
    /// </summary>
    /// <value>
    /// Is Add Address History.
    /// </value>
    public bool IsAddAddressHistory { get; set; }

    /// <summary>
    /// Gets or sets the dependent field id.
    /// </summary>
    /// <value>
    /// The dependent field id.
    /// </value>
    public string DependentFieldId { get; set; }

    /// <summary>
    /// Gets or sets the title
    /// </summary>
    /// <value>
    /// The value indicate title.
    /// </value>
    public string Title { get; set; }

    /// <summary>
    /// Gets or sets the popup step data.
    /// </summary>
    /// <value>
    /// The value indicate Popup Step Data.
    /// </value>
    public OnboardingStepBindableModel PopupStepData { get; set; }

    /// <summary>
    /// Gets or sets the base window step data.
    /// </summary>
    /// <value>
    /// The value indicate Base Window Step Data.
    /// </value>
    public OnboardingStepBindableModel BaseWindowStepData { get; set; }

    /// <summary>
    /// Gets or sets the set name.
    /// </summary>
    /// <value>
    /// The set name.
    /// </value>
    public string SetName { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether is close button visible.
    /// </summary>
    /// <value>
    /// Value indicate closebutton visibility
    /// </value>
    public bool IsCloseButtonVisible { get; set; }

    /// <summary>
    /// Gets or sets the picker source.
    /// </summary>
    /// <value>
    /// Value indicate picker source.
    /// </value>
    public string PickerSource { get; set; }

    /// <summary>
    /// Gets or sets the process id.
    /// </summary>
    /// <value>
    /// Value indicate the process id.
    /// </value>
    public int ProcessId { get; set; }

    /// <summary>
    /// Gets or sets the onboarding id.
    /// </summary>
    /// <value>
    /// The value indicate onboarding id.
    /// </value>
    public int OnboardingId { get; set; }

    /// <summary>
    /// Gets or sets the number
    /// </summary>
    /// <value>
    /// The value indicate the number.
    /// </value>
    public int Number { get; set; }

    /// <summary>
    /// Gets or sets the button field no.
    /// </summary>
    /// <value>
    /// The value indicate the button field no.
    /// </value>
    public string ButtonFieldNo { get; set; }

    /// <summary>
    /// Flipped by CleanDataFromPopupWindowFields, false before its reload and true after. It is
    /// also set true after ContactCommand fills contact fields, and after failed validation it is
    /// set true on iOS and false elsewhere.
    /// </summary>
    public bool UiUpdated
    {
        get => _uiupdated;
        set
        {
            SetProperty(ref _uiupdated, value);
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether is selected.
    /// </summary>
    /// <value>
    /// The value indicate selection status
    /// </value>
    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            SetProperty(ref _isSelected, value);
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether show button visible
    /// </summary>
    /// <value>
    /// The value indicate the visibility of save button.
    /// </value>
    public bool IsSaveButtonVisible
    {
        get => _isSaveButtonVisible;
        set
        {
            SetProperty(ref _isSaveButtonVisible, value);
        }
    }

    /// <summary>
    /// Gets or sets the onboarding privacy url.
    /// </summary>
    /// <value>
    /// Value indicating PriavcyUrl 
    /// </value>
    public string OnboardingPrivacyUrl
    {
        get
        {
            return _onboardingPrivacyUrl;

        }
        set
        {
            SetProperty(ref _onboardingPrivacyUrl, value);
        }
    }

    /// <summary>
    /// Gets or sets the onboarding confirmation message
    /// </summary>
    /// <value>
    /// Value indicating OnBoardingConfirmationMessage for onboardingDetail popup
    /// </value>
    public string OnboardingConfirmationMessage
    {
        get
        {
            return _onboardingConfirmationMessage;
        }
        set
        {
            SetProperty(ref _onboardingConfirmationMessage, value);
            RaisePropertyChanged(nameof(OnboardingConfirmationMessage));
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether is onboardingconfirmation message visible
    /// </summary>
    /// <value>
    /// Value indicating IsOnBoardingConfirmationMessageVisible for onboardingDetail popup
    /// </value>
    public bool IsOnboardingConfirmationMessageVisible
    {
        get
        {
            return _isOnboardingConfirmationMessageVisible;
        }
        set
        {
            SetProperty(ref _isOnboardingConfirmationMessageVisible, value);
            RaisePropertyChanged(nameof(IsOnboardingConfirmationMessageVisible));
        }
    }

    /// <summary>
    /// Gets or sets the Save button text
    /// </summary>
    ///  <value>
    /// The value indicating Save button text
    /// </value>
    public string SaveButtonText
    {
        get
        {
            return _saveButtonText;
        }
        set
        {
            SetProperty(ref _saveButtonText, value);
            RaisePropertyChanged(nameof(SaveButtonText));
        }
    }

    /// <summary>
    /// Gets or sets the Cancel button text
    /// </summary>
    /// <value>
    /// The value indicating Cancel button text
    /// </value>
    public string CancelButtonText
    {
        get
        {
            return _cancelButtonText;
        }
        set
        {
            SetProperty(ref _cancelButtonText, value);
        }
    }

    /// <summary>
    /// Gets or sets the file name.
    /// </summary>
    /// <value>
    /// Value indicating File name after selection
    /// </value>
    public string FileName
    {
        get => _fileName;
        set
        {
            // Writes IsValidationSuccess before storing the name: null or "" gives false, any
            // other text gives true. ClearAttachmentCommand assigns "" and so turns it off, while
            // AttachmentDetails assigns the truncated name and turns it on.
            IsValidationSuccess = !string.IsNullOrEmpty(value);
            SetProperty(ref _fileName, value);
        }
    }

    /// <summary>
    /// Gets or sets the uploaded file types.
    /// </summary>
    /// <value>
    /// Value indicating uploaded file types
    /// </value>
    public List<string> UploadedFileTypes
    {
        get
        {
            return _uploadedFileTypes;
        }
        set
        {
            SetProperty(ref _uploadedFileTypes, value);
        }
    }

    /// <summary>
    /// Gets or sets the file extension.
    /// </summary>
    /// <value>
    /// Value indicating selected file extension
    /// </value>
    public string FileExtension
    {
        get
        {
            return _fileExtension;
        }
        set
        {
            SetProperty(ref _fileExtension, value);
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether is validation success.
    /// </summary>
    /// <value>
    /// Value indicating validation sucess status
    /// </value>
    public bool IsValidationSuccess
    {
        get
        {
            return _isValidationSuccess;
        }
        set
        {
            SetProperty(ref _isValidationSuccess, value);
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether is valid file type.
    /// </summary>
    /// <value>
    /// Value indicating valid file type status
    /// </value>
    public bool IsValidFileType
    {
        get
        {
            return _isValidFileType;
        }
        set
        {
            SetProperty(ref _isValidFileType, value);
        }
    }

    /// <summary>
    /// Gets or sets the file size.
    /// </summary>
    /// <value>
    /// The value indicating file size
    /// </value>
    public double FileSize
    {
        get
        {
            return _fileSize;
        }
        set
        {
            SetProperty(ref _fileSize, value);
        }
    }

    /// <summary>
    /// Gets or sets the content of the file.
    /// </summary>
    /// <value>
    /// Value indicating the file content
    /// </value>
    public byte[] FileContent
    {
        get
        {
            return _fileContent;
        }
        set
        {
            SetProperty(ref _fileContent, value);
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether is preview available.
    /// </summary>
    /// <value>
    /// Value indicating Is Preview Available
    /// </value>
    public bool IsPreviewAvailable
    {
        get
        {
            return _isPreviewAvailable;
        }
        set
        {
            SetProperty(ref _isPreviewAvailable, value);
        }
    }

    /// <summary>
    /// Gets or sets the document data.
    /// </summary>
    /// <value>
    /// Value indicating the document data
    /// </value>
    public AttachmentModel DocumentData
    {
        get
        {
            return _documentData;
        }
        set
        {
            SetProperty(ref _documentData, value);
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether is bottom is present.
    /// </summary>
    /// <value>
    /// Value indicating Isbottom is present
    /// </value>
    public bool IsBottomPresent
    {
        get => _isBottomPresent;
        set { SetProperty(ref _isBottomPresent, value); }
    }

    /// <summary>
    /// Gets or sets the popup window item source.
    /// </summary>
    /// <value>
    /// Value indicating popup window item source.
    /// </value>
    public ObservableCollection<OnboardingStepBindableModel> PopupWindowItemSource
    {
        get { return _popupWindowItemSource; }
        set
        {
            SetProperty(ref _popupWindowItemSource, value);
        }
    }

    /// <summary>
    /// Gets or sets the height of the screen.
    /// </summary>
    /// <value>
    /// The value indicating screen height.
    /// </value>
    public double ScreenHeight
    {
        get => _screenHeight;
        set
        {
            SetProperty(ref _screenHeight, value);
        }
    }

    /// <summary>
    /// Gets or sets the height of the scroll view.
    /// </summary>
    /// <value>
    /// The value indicating scroll view height.
    /// </value>
    public double ScrollViewHeight
    {
        get => _scrollViewHeight;
        set { SetProperty(ref _scrollViewHeight, value); }
    }

    /// <summary>
    /// Gets the is cancel button visible.
    /// </summary>
    /// <value>
    /// The value indicating Cancel button visibility.
    /// </value>
    public bool IsCancelButtonVisible
    {
        get { return isCancelButtonVisible; }
        set
        {
            SetProperty(ref isCancelButtonVisible, value);
        }
    }

    /// <summary>
    /// Language code of the selected country, set by Prepare when that country is in the app
    /// country list. Prepare formats it into OnboardingPrivacyUrl. If the country is not found, it
    /// keeps its previous value.
    /// </summary>
    public string LanguageCode { get; set; }

    /// <summary>
    /// Gets the consent selection change command.
    /// </summary>
    /// <value>
    /// The value indicating consent selection change command.
    /// </value>
    public Command ConsentSelectionChangeCommand => _consentSelectionChangeCommand ??= new Command((textValue) =>
    {
        // The command parameter is cast directly to ConsentSelectionParameter, so any other object
        // type throws here.
        ConsentSelectionParameter namvalue = (ConsentSelectionParameter)textValue;
        // Both flags are written because they are read in different places.
        // IsAllMandatoryConsentsSelected reads IsCheckBoxSelected, while ValidateFields and
        // GetValue read IsChecked for consent fields.
        namvalue.SelectedBlockModel.IsCheckBoxSelected = namvalue.IsSelected;
        namvalue.SelectedBlockModel.IsChecked = namvalue.IsSelected;
        // Re-evaluated on every toggle, so unticking one required consent disables the button
        // again, and ticking the last one enables it.
        if (IsAllMandatoryConsentsSelected())
        {
            MivarexButtonControlBlockModelVm.ButtonType = ButtonType.PrimaryOrangeButton;
        }
        else
        {
            MivarexButtonControlBlockModelVm.ButtonType = ButtonType.DisabledButton;
        }
    });

    /// <summary>
    /// Determines whether [is all mandatory consents selected].
    /// </summary>
    /// <returns>
    ///   <c>true</c> if [is all mandatory consents selected]; otherwise, <c>false</c>.
    /// </returns>
    private bool IsAllMandatoryConsentsSelected()
    {
        // A null or empty list counts as all selected and returns true. Only consents that are
        // both IsRequired and IsVisible are checked, and the first unticked one returns false. For
        // example, with two required visible consents ticked and one optional consent unticked,
        // the result is true.
        if ((_consentFields != null) && _consentFields.Count > 0)
        {
            foreach (SearchConsentBlockModel consentModel in _consentFields)
            {
                if (consentModel.IsRequired && consentModel.IsVisible && !consentModel.IsCheckBoxSelected)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Gets the submit command.
    /// </summary>
    /// <value>
    /// The value indicate the submit command.
    /// </value>
    public Command SubmitCommand => new Command(() => SubmitDefaultPopup());

    /// <summary>
    /// Submits the default popup.
    /// </summary>
    private async void SubmitDefaultPopup()
    {
        // Everything below runs inside one try. Exceptions not caught by the inner save blocks
        // reach the final catch, which clears IsBusy and shows the error view without closing the
        // popup; a failed field reload after a save is one such case.
        try
        {
            bool isError = false;
            // Field validation runs only for table-view popups. For other popups isError stays
            // false and the submit goes straight to result handling.
            if (IsTableViewVisible)
            {
                isError = await ValidateFields();
            }

            if (!isError)
            {
                // Submit is the default outcome, and later branches may replace it. For popups
                // without a table view this assignment is the whole effect of pressing submit,
                // since the close sequence sits inside the table-view block.
                RetButton = ReturnButton.Submit;
                if (IsTableViewVisible)
                {
                    if (IsUploadPopup)
                    {
                        // Reads the cached upload row from SQLite into DocumentData. If no row
                        // exists, DocumentData keeps what it held, which may be the empty model
                        // left by PickAndShowAsync.
                        await GetUploadDocumentData();
                        if (DocumentData == null || string.IsNullOrEmpty(DocumentData.FileName))
                        {
                            // Waits Constant.Five times Constant.OneHundred milliseconds before
                            // the warning. Returning here leaves the popup open with RetButton
                            // already set to Submit.
                            await Task.Delay(Constant.Five * Constant.OneHundred);
                            await ShowAlert(LocalizationService.GetLocalizedString("Warning"), LocalizationService.GetLocalizedString("pleaseSelectFile"));
                            return;
                        }

                        // Puts DocumentData on the field whose No matches DependentFieldId before
                        // the save handler reads the step.
                        BindDocumentData();

                        // int.Parse runs outside the inner try, so a non-numeric DependentFieldId
                        // throws FormatException into the final catch rather than the save error
                        // alert.
                        OnboardingHandelModelParameter onboardingSaveHandler = new OnboardingHandelModelParameter()
                        {
                            PopupWindowSteps = PopupStepData,
                            BaseWindowSteps = BaseWindowStepData,
                            FieldId = int.Parse(DependentFieldId),
                            ProcessId = ProcessId,
                            OnboardingId = OnboardingId,
                        };

                        IsBusy = true;
                        // When the dependent field or its interface list is missing, eventname is
                        // null and is still passed to the save handler.
                        var eventname = GetEventName(PopupStepData);
                        try
                        {
                            // The upload branch saves through the action found on the field whose
                            // No equals DependentFieldId, not through the step's own interface
                            // list. A SpainReturn result replaces ProcessId. A failed result
                            // keeps the popup open.
                            var result = await _saveHandler.HandleRequestAsync(eventname, onboardingSaveHandler);
                            if (result.Success && result is Onboarding.Handler.SaveHandler.SpainReturn)
                            {
                                var spainReturn = result as Onboarding.Handler.SaveHandler.SpainReturn;
                                // A later save from this same instance sends the new ProcessId.
                                ProcessId = spainReturn.ProcessId;
                                IsBusy = false;
                            }
                            else if(!result.Success)
                            {
                                // The handler's Error is passed to the alert. Returning leaves the
                                // popup open with RetButton still at Submit.
                                await ShowAlert(LocalizationService.GetLocalizedString("AlertError"), LocalizationService.GetLocalizedString("AlertErrorDescription"), result.Error);
                                IsBusy = false;
                                return;
                            }

                            // The cached upload row is removed after a successful save. A
                            // later popup therefore starts with no stored attachment.
                            await _sqliteService.DeleteUploadDocumentData();
                        }
                        catch (Exception exception)
                        {
                            // IsBusy is cleared first. A CustomHttpRequestException shows its own
                            // message, any other exception shows the generic localized
                            // description, and the return keeps the popup open.
                            IsBusy = false;
                            if (exception is CustomHttpRequestException)
                            {
                                await ShowAlert(LocalizationService.GetLocalizedString("Error"), exception.Message, exception);

                            }
                            else
                            {
                                await ShowAlert(LocalizationService.GetLocalizedString("Error"), LocalizationService.GetLocalizedString("AlertErrorDescription"), exception);
                            }
                            return;
                        }

                    }
                    else if (IsAddAddressPopup)
                    {
                        // The address branch passes only the popup step: no base step, ProcessId
                        // or OnboardingId reaches the save handler here.
                        OnboardingHandelModelParameter onboardingSaveHandler = new OnboardingHandelModelParameter()
                        {
                            PopupWindowSteps = PopupStepData
                        };

                        // The first SetupInterfaceList entry of type SaveData names the save
                        // event. This lookup sits outside the inner try, so its exceptions go to
                        // the final catch.
                        var eventname = PopupStepData.SetupInterfaceList.Find(y => y.Type == "SaveData").Action;

                        try
                        {
                            IsBusy = true;
                            var result = await _saveHandler.HandleRequestAsync(eventname, onboardingSaveHandler);
                            IsBusy = false;
                            if (result.Success)
                            {
                                // After a successful save, the success dialog is shown with the
                                // AddPostalAddress button type. A PopupClear whose ReturnData is
                                // Ok is passed to ShowPopupAsync alongside it.
                                var parameter = new DialogViewParameterModel(PopupStepData, TypeButton.AddPostalAddress, LocalizationService.GetLocalizedString("payrollSuccess"), LocalizationService.GetLocalizedString("AddressChangeSubmissionMessageDetailed"), "");
                                var returnvale = await NavigationService.ShowPopupAsync<DialogViewModel>(viewModel =>
                                {
                                    viewModel.Prepare(parameter);
                                }, new PopupClear() { ReturnData = ReturnButton.Ok });
                                // The dialog's return value becomes the popup's outcome; the cast
                                // expects a ReturnButton.
                                RetButton = (ReturnButton)returnvale;

                                // After the dialog closes, the delay runs and the popup fields are
                                // reloaded through LoadStepData to clear them, with IsBusy set for
                                // both.
                                IsBusy = true;
                                await Task.Delay(Constant.OneHundred * Constant.Five);
                                result = await CleanDataFromPopupWindowFields(PopupStepData);

                                IsBusy = false;
                                if (!result.Success)
                                {
                                    // Throwing result.Error here lands in the catch just below. A
                                    // failed clean therefore shows the same alert as a failed save
                                    // and returns before the close sequence.
                                    throw result.Error;
                                }
                            }
                            else
                            {
                                throw result.Error;
                            }
                        }
                        catch (Exception exception)
                        {
                            IsBusy = false;
                            if (exception is CustomHttpRequestException)
                            {
                                await ShowAlert(LocalizationService.GetLocalizedString("Error"), exception.Message, exception);

                            }
                            else
                            {
                                await ShowAlert(LocalizationService.GetLocalizedString("Error"), LocalizationService.GetLocalizedString("AlertErrorDescription"), exception);
                            }
                            return;
                        }
                    }
                    else if (PopupStepData != null && PopupStepData.WindowNo == 39)
                    {
                        BindAddChildDataToKeyValuePair();
                    }
                    else if (PopupStepData != null && PopupStepData.WindowNo == 40)
                    {
                        BindAncestorDataToKeyValuePair(Number);
                    }
                    else
                    {
                        // The branch order sets precedence. A step whose interface list has
                        // SaveData is saved here even if it also lists SubmitLoginData or
                        // RequestAdvancePayment.
                        if (PopupStepData != null && PopupStepData.SetupInterfaceList != null
                    && PopupStepData.SetupInterfaceList.Count > 0
                    && PopupStepData.SetupInterfaceList.Exists((BusinessLogic.Models.Onboarding.ResInterfaceModel service) => service.Type == "SaveData"))
                        {
                            // Unlike the address branch, this save carries the base step and both
                            // ids.
                            OnboardingHandelModelParameter onboardingSaveHandler = new OnboardingHandelModelParameter()
                            {
                                PopupWindowSteps = PopupStepData,
                                BaseWindowSteps = BaseWindowStepData,
                                ProcessId = ProcessId,
                                OnboardingId = OnboardingId,
                            };

                            IsBusy = true;
                            try
                            {
                                // The same first-SaveData lookup used in the address branch
                                // supplies the event name.
                                var returnGeneric = await _saveHandler.HandleRequestAsync(PopupStepData.SetupInterfaceList.Find(service => service.Type == "SaveData").Action, onboardingSaveHandler);
                                if (!returnGeneric.Success)
                                {
                                    IsBusy = false;
                                    await ShowAlert(LocalizationService.GetLocalizedString("AlertError"), LocalizationService.GetLocalizedString("AlertErrorDescription"), returnGeneric.Error);
                                    // The handler's error is logged once the awaited alert has
                                    // finished.
                                    Logger.LogException(returnGeneric.Error, "", null);
                                    return;
                                }
                            }
                            catch (Exception exception)
                            {
                                IsBusy = false;
                                if (exception is CustomHttpRequestException)
                                {
                                    await ShowAlert(LocalizationService.GetLocalizedString("Error"), exception.Message, exception);

                                }
                                else
                                {
                                    await ShowAlert(LocalizationService.GetLocalizedString("Error"), LocalizationService.GetLocalizedString("AlertErrorDescription"), exception);
                                }
                                return;
                            }

                            // Reached only after a successful save. The order is a fixed
                            // two-second wait, then _onboardingService.GetRegisteredInfo, then the
                            // field reload.
                            await Task.Delay(TimeSpan.FromSeconds(2));
                            await _onboardingService.GetRegisteredInfo();

                            var result = await CleanDataFromPopupWindowFields(PopupStepData);

                            if (!result.Success)
                            {
                                // A failed reload is thrown outside the inner try and reaches the
                                // final catch, so the popup stays open even though the save itself
                                // succeeded.
                                throw result.Error;
                            }

                            // Setting Success is what stops the check below from turning the
                            // outcome into Cancel.
                            RetButton = ReturnButton.Success;
                            IsBusy = false;
                        }
                        else if (PopupStepData != null && PopupStepData.SetupInterfaceList != null
                    && PopupStepData.SetupInterfaceList.Count > 0
                    && PopupStepData.SetupInterfaceList.Exists((BusinessLogic.Models.Onboarding.ResInterfaceModel service) =>
                    service.Type == WindowInterfaceType.SubmitLoginData))
                        {
                            // Login data is not saved here; BindLoginAdditionalInfoData only
                            // collects field values into KeyValuePairs.
                            BindLoginAdditionalInfoData();
                        }
                        else if (PopupStepData != null && PopupStepData.SetupInterfaceList != null
                    && PopupStepData.SetupInterfaceList.Count > 0
                    && PopupStepData.SetupInterfaceList.Exists((BusinessLogic.Models.Onboarding.ResInterfaceModel service) =>
                    service.Type == WindowInterfaceType.RequestAdvancePayment))
                        {
                            BindRequestAdvancePaymentData();
                        }
                        else
                        {
                            // Any table-view popup that matches none of the cases above is treated
                            // as the contact form, whose fields are read by ResId.
                            BindEmergencyContactDataToKeyValuePair();
                        }
                    }

                    // For outcomes other than Success, a non-empty KeyValuePairs or an upload
                    // popup changes the outcome to Cancel. For example, a window 39 submit fills
                    // KeyValuePairs and so closes with Cancel, and a successful upload also closes
                    // with Cancel. A successful generic save closes with Success.
                    if (RetButton != ReturnButton.Success)
                    {
                        if (KeyValuePairs != null && KeyValuePairs.Count > 0 && IsTableViewVisible)
                        {
                            RetButton = ReturnButton.Cancel;
                        }
                        else if (IsUploadPopup && IsTableViewVisible)
                        {
                            RetButton = ReturnButton.Cancel;
                        }
                    }

                    // Close sequence. IsAvoidReload is cleared here but set by CloseDefaultPopup,
                    // so a submitted popup and a closed one leave the base flag in opposite
                    // states.
                    IsBusy = false;
                    IsSubmitButtonClicked = true;
                    IsAvoidReload = false;
                    IsClosePopup = true;
                }
            }
            else
            {
                // Reached when validation failed. The popup stays open, and the field Error texts
                // set by ValidateFields show the problems.
                UiUpdated = DeviceInfo.Platform == DevicePlatform.iOS ? true : false;
            }
        }
        catch (Exception exception)
        {
            IsBusy = false;
            ShowErrorView(exception);
            Logger.LogException(exception);
        }
    }

    /// <summary>
    /// Gets the contact command.
    /// </summary>
    /// <value>
    /// The value indicate the contact command.
    /// </value>
    public Command ContactCommand
    {
        get
        {
            // Each read builds a new Command. The parameter must be a MobilePhoneContactModel
            // whose PopupData is the step to fill, and PopupStepData is replaced by that object
            // before its fields are written.
            return new Command(async selectedData =>
            {
                if (selectedData != null)
                {
                    MobilePhoneContactModel mobileData = (MobilePhoneContactModel)selectedData;
                    PopupStepData = (OnboardingStepBindableModel)mobileData.PopupData;
                    for (int j = 0; j < PopupStepData.Fields.Count; j++)
                    {
                        BaseBlockModel field = PopupStepData.Fields[j];

                        // Fields are matched by ResId, and name fields fall back to "" when the
                        // contact has no value.
                        if (field.ResId.Equals("txtECFirstName"))
                        {
                            field.Text = mobileData.GivenName ?? "";
                        }
                        else if (field.ResId.Equals("txtMiddleName"))
                        {
                            field.Text = mobileData.MiddleName ?? "";
                        }
                        else if (field.ResId.Equals("txtLastName"))
                        {
                            field.Text = mobileData.FamilyName ?? "";
                        }
                        else if (field.ResId.Equals("txtMobilePhone"))
                        {
                            // Only the first phone number is used; a null or empty list gives an
                            // empty string.
                            bool haveValue = mobileData.PhonesNumberList != null ? mobileData.PhonesNumberList.Any() : false;
                            field.Text = haveValue ? mobileData.PhonesNumberList[0] : string.Empty;
                        }
                    }
                    // Set once after the loop, when every matching field has been written.
                    UiUpdated = true;
                }
            });
        }
    }

    /// <summary>
    /// Gets the close button command.
    /// </summary>
    /// <value>
    /// The value indicate closebutton command.
    /// </value>
    public Command CloseButtonCommand => _closeButtonCommand ??= new Command(CloseDefaultPopup);

    /// <summary>
    /// Closes the default popup.
    /// </summary>
    private async void CloseDefaultPopup()
    {
        try
        {
            // Marks the close path, drops the current attachment and sets IsAvoidReload, the
            // opposite of what the submit path does.
            IsCloseButtonCommandTapped = true;
            DocumentData = null;
            IsAvoidReload = true;
            if (IsUploadPopup)
            {
                // For upload popups the cached SQLite row is removed, so the next upload popup
                // starts without a stored file.
                await _sqliteService.DeleteUploadDocumentData();
            }
            bool isAdvancePayment = false;
            // For table-view popups, every field's Error is cleared first. The fields are then
            // reloaded through CleanDataFromPopupWindowFields, unless one of them maps to
            // AdvancePaymentAmount, in which case the entered values stay in place.
            if (IsTableViewVisible)
            {
                var items = PopupStepData;
                if (items?.Fields is not null && items.Fields.Any())
                {
                    foreach (BaseBlockModel item in items.Fields)
                    {
                        item.Error = string.Empty;
                        if (item.MappingField == "AdvancePaymentAmount")
                        {
                            isAdvancePayment = true;
                        }
                    }
                }
                if (!isAdvancePayment)
                {
                    var result = await CleanDataFromPopupWindowFields(PopupStepData);
                    if (!result.Success)
                    {
                        // A failed reload throws into the catch below, which shows the error view
                        // and skips IsClosePopup, so the popup stays open.
                        throw result.Error;
                    }
                }
            }
            IsClosePopup = true;
        }
        catch (Exception exception)
        {
            IsBusy = false;
            ShowErrorView(exception);
            Logger.LogException(exception);
        }
    }

    /// <summary>
    /// Gets the clear attachment command.
    /// </summary>
    /// <value>
    /// The value indicate clear attachment command.
    /// </value>
    public Command ClearAttachmentCommand => new Command(async () =>
    {
        // Resets every attachment property the view shows and then removes the SQLite row. A
        // following submit of an upload popup finds neither and shows the pleaseSelectFile
        // warning.
        DocumentData = null;
        FileName = string.Empty;
        FileExtension = string.Empty;
        FileContent = null;
        FileSize = 0;
        await _sqliteService.DeleteUploadDocumentData();
    });

    /// <summary>
    /// Gets the attach document command.
    /// </summary>
    /// <value>
    /// The value indicate attach document command.
    /// </value>
    public Command AttachDocumentCommand => new Command(async () =>
    {
        _filePickError = false;
        // The size limit and allowed types come from the field numbered DependentFieldId in
        // PopupStepData. The limit falls back to 7 when that field has no interface list.
        await PickAndShowAsync(GetUploadedFileSize(PopupStepData), GetUploadedFileTypes(PopupStepData));
        if (_filePickError)
        {
            await Task.Delay(Constant.OneHundred);
            // The alert formats FileSize, taken from the picker result by PickAndShowAsync,
            // together with the limit. For example, a size of 9 against a limit of 7 fills the
            // message with 9 and 7.
            await ShowAlert(LocalizationService.GetLocalizedString("Error"), string.Format(LocalizationService.GetLocalizedString("FileSizeExceedMessage"), FileSize, GetUploadedFileSize(PopupStepData)));
        }
    });

    /// <summary>
    /// Gets the take photo command.
    /// </summary>
    /// <value>
    /// The value indicate take photo command.
    /// </value>
    public Command TakePhotoCommand => new Command(async () =>
    {
        _filePickError = false;
        // Besides size and types, the photo path passes the field's compression ratio and photo
        // size, each defaulting to 90.
        await TakePhotoAsync(GetUploadedFileSize(PopupStepData), GetUploadedFileTypes(PopupStepData), GetCompressionSize(PopupStepData), GetCustomPhotoSize(PopupStepData));
        if (_filePickError)
        {
            await Task.Delay(Constant.OneHundred);
            await ShowAlert(LocalizationService.GetLocalizedString("Error"), string.Format(LocalizationService.GetLocalizedString("FileSizeExceedMessage"), FileSize, GetUploadedFileSize(PopupStepData)));
        }
    });

    /// <summary>
    /// Gets the preview document command.
    /// </summary>
    /// <value>
    /// The value indicate preview document command.
    /// </value>
    public Command PreviewDocumentCommand => _previewDocumentCommand ??= new Command(async () =>
    {
        if (DocumentData != null)
        {
            // A file name with no extension gets ".pdf" appended on DocumentData itself, so the
            // change persists. For example, "scan" becomes "scan.pdf", while "scan.png" is left as
            // it is.
            if (string.IsNullOrEmpty(Path.GetExtension(DocumentData.FileName)))
            {
                DocumentData.FileName = DocumentData.FileName + ".pdf";
            }
            // iOS navigates to the in-app preview page. Android writes the bytes out through the
            // file service and opens them, showing FileNotSupported if that throws. On any other
            // platform nothing happens.
            if (_essentialsService.GetPlatform() == DevicePlatform.iOS)
            {
                await NavigationService.Navigate<DocumentManagement.DocumentPreviewViewModel, AttachmentModel>(DocumentData);
            }
            if (_essentialsService.GetPlatform() == DevicePlatform.Android)
            {
                try
                {
                    await _fileService.SaveAndOpenFileAsync(DocumentData.File, DocumentData.FileName);
                }
                catch
                {
                    await ShowAlert(LocalizationService.GetLocalizedString("Error"), LocalizationService.GetLocalizedString("FileNotSupported"));
                }
            }
        }
    });

    /// <summary>
    /// Gets the select file command.
    /// </summary>
    /// <value>
    /// The value indicate select file command.
    /// </value>
    public Command<AttachmentModel> GetSelectedFileCommand => new Command<AttachmentModel>(async attachmentData =>
    {
        _filePickError = false;
        // Only an attachment with at least one byte is handled; a null attachment or an empty file
        // is just logged.
        if (attachmentData != null && attachmentData.File is not null && attachmentData.File.Length > 0)
        {
            // The cached row stores the name already cut by GetTailTruncatedDocumentName to
            // Constant.FileLength15. A later GetUploadDocumentData on submit therefore returns
            // that shortened name.
            UploadDocumentDataModel UploadDocumentDataModel = new UploadDocumentDataModel
            {
                File = attachmentData.File,
                FileName = FileNameTrailTruncate.GetTailTruncatedDocumentName(attachmentData.FileName, Constant.FileLength15),
                FileExtension = attachmentData.FileExtension,
                FileSize = attachmentData.FileSize,
                ContentType = attachmentData.ContentType,
                FileNameWithoutExtension = attachmentData.FileNameWithoutExtension,
                IsValidFileType = attachmentData.IsValidFileType,
                IsFileSizeExceed = attachmentData.IsFileSizeExceed,
            };
            await _sqliteService.SaveUploadDocumentData(UploadDocumentDataModel);
            // The SQLite row is written before the view properties are filled from the attachment.
            await AttachmentDetails(attachmentData);
        }
        else
        {
            _filePickError = false;
            Logger.Log("Exit pick up file result null", "GetSelectedFileCommand", null);
        }
    });

    /// <summary>
    /// Reloads the asynchronous.
    /// </summary>
    /// <returns>
    /// Represents a asynchronous operation.
    /// </returns>
    protected override async Task ReloadAsync()
    {
        // After the base Initialize, the popup falls back to a plain message layout: no table
        // view, header or close button, Submit and Cancel texts, and the message label shown.
        await Initialize();
        IsTableViewVisible = false;
        SubmitButtonText = LocalizationService.GetLocalizedString("Submit");
        CancelButtonText = LocalizationService.GetLocalizedString("Cancel");
        IsHeaderVisible = false;
        IsMessageLabelVisible = true;
        IsCloseButtonVisible = false;
    }

    public override void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        // A null or empty query is ignored. A "ReturnValue" key sets IsAvoidReload and is not
        // passed on, so only other queries reach base.ApplyQueryAttributes.
        if (query == null || query.Count == 0)
            return;
        else if (query.ContainsKey("ReturnValue"))
        {
            IsAvoidReload = true;
            return;
        }
        base.ApplyQueryAttributes(query);
    }

    /// <summary>
    /// Prepares the specified parameter.
    /// </summary>
    /// <param name="parameter">The parameter.</param>
    public override async void Prepare(DefaultPopupParameterModel parameter)
    {
        // Prepare is async void, so callers cannot await it. Any exception is only logged, and the
        // rest of the setup is skipped.
        try
        {
            // With a null parameter the whole setup block is skipped. The cancel text, interface
            // details and field binding below still run against whatever PopupStepData the
            // instance already holds.
            if (parameter is not null)
            {
                PopupWindowItemSource = null;
                IsCancelButtonVisible = parameter.IsCancelVisible;
                // ScrollViewHeight is the screen height captured at construction, minus a fixed
                // 300.
                ScrollViewHeight = _screenHeight - 300;
                IsSaveButtonVisible = parameter.IsSaveButtonVisible;
                // The button model is built before the branches below set its ButtonName.
                // LoadInterfaceDetails and BindStepFields later write to it as well.
                MivarexButtonControlBlockModelVm = new MivarexButtonControlBlockModel(_colors, null, LocalizationService, Logger)
                {
                    ButtonType = ButtonType.PrimaryOrangeButton,
                    PrimaryButtonTapCommand = SubmitCommand
                };
                IsTableViewVisible = parameter.IsTableViewVisible;
                if (IsTableViewVisible)
                {
                    // Table-view popups get LblRequest for advance payment requests and Save
                    // otherwise, while other popups use OnboardingAccept. LoadInterfaceDetails can
                    // replace either label.
                    if (parameter.SubmitText == WindowInterfaceType.RequestAdvancePayment)
                    {
                        SaveButtonText = LocalizationService.GetLocalizedString("LblRequest");
                    }
                    else
                    {
                        SaveButtonText = LocalizationService.GetLocalizedString("Save");
                    }
                    MivarexButtonControlBlockModelVm.ButtonName = SaveButtonText;

                }
                else
                {
                    SaveButtonText = LocalizationService.GetLocalizedString("OnboardingAccept");
                    MivarexButtonControlBlockModelVm.ButtonName = SaveButtonText;
                }

                // The country list is fetched for the current AppVersion with the "Retain"
                // argument. When no country code is held yet, the one stored in SQLite is used.
                var countryList = await _appConfigService.GetAppCountriesAsync(AppVersion, "Retain");
                if (string.IsNullOrEmpty(GetSelectedCountrycode))
                {
                    var selectedCountryDataFromDb = await _sqliteService.GetCountryDataFromDb();

                    GetSelectedCountrycode = selectedCountryDataFromDb?.CountryCode;
                }
                // The language code changes only when the selected country is in the list, and
                // FirstOrDefault takes the first match.
                if (countryList != null && countryList.Count > 0 && countryList.Exists(a => a.CountryCode == GetSelectedCountrycode))
                {
                    var countrydata = countryList.Where(countryData => countryData.CountryCode == GetSelectedCountrycode).FirstOrDefault();
                    LanguageCode = await LocalizationService.GetLanguageCodeSelectedCountry(countrydata);
                }

                // The privacy URL template receives "_" plus the language code as its first
                // argument. For example, a code of "es" puts "_es" at the template's {0}.
                OnboardingPrivacyUrl = string.Format(AppConfigService?.AppConfigModel?.PrivacyUrl, "_" + LanguageCode);
                // Both handlers are fetched here, before LoadInterfaceDetails or any submit needs
                // them.
                _loadHandler = _loadHandlerService.OnboardingLoadHandler();
                _saveHandler = _loadHandlerService.OnboardingSaveHandler();
                // A fresh dictionary per Prepare, so values from an earlier use of this instance
                // are not carried into the next result.
                KeyValuePairs = new Dictionary<string, string>();
                // The confirmation message is shown only for popups without a table view.
                IsOnboardingConfirmationMessageVisible = !IsTableViewVisible;
                IsHeaderVisible = parameter.IsHeaderVisible;
                // The close button follows the header flag rather than a parameter of its own.
                IsCloseButtonVisible = parameter.IsHeaderVisible;
                IsMessageLabelVisible = parameter.IsMessageLabelVisible;
                IsUploadPopup = parameter.IsUploadPopup;
                DependentFieldId = parameter.DependentFieldId;
                Title = parameter.HeaderTitle;
                ProcessId = parameter.ProcessId;
                OnboardingId = parameter.OnboardingId;
                Number = parameter.Number;
                ButtonFieldNo = parameter.ButtonFieldNo;
                IsAddAddressPopup = parameter.IsAddAddressPopup;
                IsAddAddressHistory = parameter.IsAddressHistory;
                UserId = parameter.UserEmail;
                DocumentData = null;
                // The OnboardingSpainConfirmation2 text is formatted with the user email as its
                // first argument.
                OnboardingConfirmationMessage = string.Format(LocalizationService.GetLocalizedString("OnboardingSpainConfirmation2"), parameter.UserEmail);
                if (parameter.PopupStepData is not null)
                {
                    PopupStepData = parameter.PopupStepData;
                    // SetName is later passed to _onboardingService.GetValue to prefill text boxes
                    // in BindStepFields.
                    SetName = PopupStepData.Item.SetName;
                    PopupWindowItemSource?.Clear();
                    // The view receives a one-item collection holding the popup step.
                    PopupWindowItemSource = new ObservableCollection<OnboardingStepBindableModel>();
                    PopupWindowItemSource.Add(PopupStepData);
                }
                if (parameter.BaseWindowStepData is not null)
                {
                    BaseWindowStepData = parameter.BaseWindowStepData;
                }
                // Only these three SubmitText values set SubmitButtonText; any other value leaves
                // it unchanged. A SubmitButtonText interface entry can still override it in
                // LoadInterfaceDetails.
                if (parameter.SubmitText == "Submit")
                {
                    SubmitButtonText = LocalizationService.GetLocalizedString("Submit");
                }
                else if (parameter.SubmitText == "Save")
                {
                    SubmitButtonText = LocalizationService.GetLocalizedString("Save");
                }
                else if (parameter.SubmitText == "AcceptAndSubmit")
                {
                    SubmitButtonText = LocalizationService.GetLocalizedString("OnboardingAccept");
                }
            }
            if (IsAddAddressHistory == true)
            {
                // History popups get a Back label instead of Cancel, and a CancelButtonText
                // interface entry can still override either.
                CancelButtonText = LocalizationService.GetLocalizedString("Back");
            }
            else
            {
                CancelButtonText = LocalizationService.GetLocalizedString("Cancel");
            }
            // The load runs first, so BindStepFields and BindConcatinatedFields work on loaded
            // field values. BindConcatinatedFields is called last because it builds text from the
            // other fields' Text.
            await LoadInterfaceDetails();
            // Title, PopupStepData and IsTableViewVisible are plain auto-properties that raise no
            // change themselves, so the notifications are raised here once all values are set.
            await RaisePropertyChanged(nameof(Title));
            await RaisePropertyChanged(nameof(PopupStepData));
            await RaisePropertyChanged(nameof(OnboardingPrivacyUrl));
            await RaisePropertyChanged(nameof(IsTableViewVisible));
            await RaisePropertyChanged(nameof(IsSaveButtonVisible));
            await RaisePropertyChanged(nameof(IsOnboardingConfirmationMessageVisible));
            BindStepFields(PopupStepData);
            BindConcatinatedFields(PopupStepData?.Fields);
        }
        catch (Exception ex)
        {
            Logger.LogException(ex);
        }
    }

    /// <summary>
    /// Loads the interface details.
    /// </summary>
    /// <returns>
    /// Represents a asynchronous operation.
    /// </returns>
    private async Task LoadInterfaceDetails()
    {
        // Nothing here runs unless the popup step has at least one interface entry. Each entry
        // type is checked separately, so one step can trigger several of these actions.
        if (PopupStepData != null && PopupStepData.SetupInterfaceList != null
            && PopupStepData.SetupInterfaceList.Count > 0)
        {
            // The first LoadData entry's Action names the load event that fills the step. A failed
            // result is thrown and, like any exception in this block, only logged, so the popup
            // opens with the data it already has.
            if (PopupStepData.SetupInterfaceList.Exists(a => a.Type == "LoadData"))
            {
                try
                {
                    var eventName = PopupStepData.SetupInterfaceList.Find(a => a.Type == "LoadData").Action;
                    OnboardingHandelModelParameter onboardingLoadHandler = new OnboardingHandelModelParameter
                    {
                        BaseWindowSteps = BaseWindowStepData,
                        PopupWindowSteps = PopupStepData
                    };
                    IsBusy = true;
                    var result = await _loadHandler.HandleRequestAsync(eventName, onboardingLoadHandler);
                    if (!result.Success)
                    {
                        throw result.Error;
                    }
                    IsBusy = false;
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    Logger.LogException(ex, ex.Message);
                }
            }

            // A NoBottom entry hides the bottom area.
            if (PopupStepData.SetupInterfaceList.Exists(a => a.Type == "NoBottom"))
            {
                IsBottomPresent = false;
            }

            // For SubmitButtonText and CancelButtonText entries, the Action is a localization key,
            // not display text.
            if (PopupStepData.SetupInterfaceList.Exists(a => a.Type == "SubmitButtonText"))
            {
                var actionData = PopupStepData.SetupInterfaceList.Find(a => a.Type == "SubmitButtonText").Action;
                SubmitButtonText = LocalizationService.GetLocalizedString(actionData);
                await RaisePropertyChanged(nameof(SubmitButtonText));
            }

            if (PopupStepData.SetupInterfaceList.Exists(a => a.Type == "CancelButtonText"))
            {
                var action = PopupStepData.SetupInterfaceList.Find(a => a.Type == "CancelButtonText").Action;
                CancelButtonText = LocalizationService.GetLocalizedString(action);
                await RaisePropertyChanged(nameof(CancelButtonText));
            }

            if (PopupStepData.SetupInterfaceList.Exists(a => a.Type == "LoadSkillsDropdown"))
            {
                try
                {
                    // The LoadSkillsDropdown Action is parsed as the number of the field to fill.
                    // A non-numeric Action throws here and is logged by the catch below.
                    int fieldNo = int.Parse(PopupStepData.SetupInterfaceList.Find(a => a.Type == "LoadSkillsDropdown").Action);

                    OnboardingHandelModelParameter onboardingLoadHandler = new OnboardingHandelModelParameter
                    {
                        BaseWindowSteps = BaseWindowStepData,
                        PopupWindowSteps = PopupStepData,
                        FieldId = fieldNo
                    };
                    IsBusy = true;
                    // The event name is the fixed string "LoadSkillsDropdown", not the entry's
                    // Action.
                    var result = await _loadHandler.HandleRequestAsync("LoadSkillsDropdown", onboardingLoadHandler);
                    if (!result.Success)
                    {
                        throw result.Error;
                    }
                    IsBusy = false;
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    Logger.LogException(ex, ex.Message);
                }
            }

            if (PopupStepData.SetupInterfaceList.Exists(a => a.Type == WindowInterfaceType.SubmitLoginData))
            {
                // SubmitLoginData popups show the localized Continue text on the primary button.
                SaveButtonText = LocalizationService.GetLocalizedString("Continue");
                MivarexButtonControlBlockModelVm.ButtonName = SaveButtonText;
                await RaisePropertyChanged(nameof(SaveButtonText));
            }

            if (PopupStepData.SetupInterfaceList.Exists(a => a.Type == WindowInterfaceType.RequestAdvancePayment))
            {
                // An advance-payment step takes its button label from its SubmitButtonText entry,
                // replacing the LblRequest label set in Prepare, so the two entries are read
                // together.
                var actionData = PopupStepData.SetupInterfaceList.Find(x => x.Type == "SubmitButtonText").Action;
                SaveButtonText = LocalizationService.GetLocalizedString(actionData);
                MivarexButtonControlBlockModelVm.ButtonName = SaveButtonText;
                await RaisePropertyChanged(nameof(SaveButtonText));
            }
        }
    }

    /// <summary>
    /// Gets the actions.
    /// </summary>
    /// <param name="resInterfaceModel">The resintercae Model.</param>
    /// <returns>
    /// List of actions.
    /// </returns>
    private List<string> GetActions(ResInterfaceModel resInterfaceModel)
    {
        // Returns null, not an empty list, when the Action contains no separator. With a separator
        // of "|", the Action "Privacy|target" gives the list "Privacy", "target".
        List<string> actions = null;
        if (resInterfaceModel.Action.Contains(Constant.MivarexSeparator))
        {
            actions = resInterfaceModel.Action.Split(Constant.MivarexSeparator).ToList();
        }
        return actions;
    }

    /// <summary>
    /// Binds the step fields.
    /// </summary>
    /// <param name="stepData">The step data.</param>
    public async void BindStepFields(OnboardingStepBindableModel stepData)
    {
        // Runs as async void and returns to its caller at the first await that does not finish at
        // once, such as the GetValue calls for text boxes. Prepare can therefore run
        // BindConcatinatedFields before every prefill is done.
        try
        {
            // IsBusy is set through the dispatcher so the change happens on the UI thread, and it
            // is cleared the same way at the end or on error.
            Application.Current.Dispatcher.Dispatch(() =>
            {
                IsBusy = true;
            });

            if (stepData != null && stepData.Fields != null && stepData.Fields.Count > 0)
            {
                foreach (var field in stepData.Fields) 
                {
                    // Each field's Type string is parsed to ControlTypes. A Type that is not an
                    // enum name throws, the catch shows the error view, and later fields are not
                    // processed.
                    switch ((ControlTypes)Enum.Parse(typeof(ControlTypes), field.Type))
                    {
                        case ControlTypes.RADIO:
                            var mivarexRadio = (MivarexRadioButtonGroupBlockModel)field;
                            // Radio info icons are switched off by default and shown only for the
                            // two disability-degree mappings, with the tooltip text localized from
                            // the Tooltip entry's Action.
                            mivarexRadio.IsInfoIconVisible = false;
                            if (mivarexRadio.MappingField == "descDisabilityDegree" || mivarexRadio.MappingField == "ascDisabilityDegree")
                            {
                                mivarexRadio.IsInfoIconVisible = true;
                                if (mivarexRadio.ResInterfaceList != null && mivarexRadio.ResInterfaceList.Count > 0)
                                {
                                    if (mivarexRadio.ResInterfaceList.Exists(x => x.Type == "Tooltip"))
                                    {
                                        mivarexRadio.InfoPopupMessage = LocalizationService.GetLocalizedString(mivarexRadio.ResInterfaceList.Find(x => x.Type == "Tooltip").Action);
                                    }
                                }
                            }
                            break;
                        case ControlTypes.CHECK_BOX:
                            var checkBox = (MivarexCheckboxBlockModel)field;
                            // Checkboxes get the same tooltip handling for their two mappings, but
                            // other checkboxes keep whatever IsInfoIconVisible they had.
                            if (checkBox.MappingField == "descFullyComputes" || checkBox.MappingField == "ascComputesOther")
                            {
                                checkBox.IsInfoIconVisible = true;
                                if (checkBox.ResInterfaceList != null && checkBox.ResInterfaceList.Count > 0)
                                {
                                    if (checkBox.ResInterfaceList.Exists(x => x.Type == "Tooltip"))
                                    {
                                        checkBox.InfoPopupMessage = LocalizationService.GetLocalizedString(checkBox.ResInterfaceList.Find(x => x.Type == "Tooltip").Action);
                                    }
                                }
                            }
                            break;
                        case ControlTypes.DATE_PICKER:
                            // These two cases only cast. A field whose Type says DATE_PICKER or
                            // DYNAMIC_CARD_VIEW_LIST but whose model is another class throws
                            // InvalidCastException here.
                            _ = (MivarexDatePickerBlockModel)field;
                            break;
                        case ControlTypes.DYNAMIC_CARD_VIEW_LIST:
                            _ = (DynamicCardViewListBlockModel)field;
                            break;
                        case ControlTypes.FILE_UPLOAD:
                            var uploadField = (MivarexUploadControlBlockModel)field;
                            // The upload control receives the dependent field id passed in through
                            // the popup parameters.
                            uploadField.PopupDependentFieldId = DependentFieldId;
                            break;
                        case ControlTypes.DYNAMIC_LABEL:
                            var dynamicLabel = (DynamicLabelBlockModel)field;
                            // This one consent label becomes an end-label link. The first
                            // interface entry is split by GetActions: its first part, prefixed
                            // with "Consent", is localized as the link text, and its second part
                            // becomes the link target. For example, with separator "|",
                            // "Privacy|target" gives link text from the key "ConsentPrivacy".
                            if (dynamicLabel.MappingField == "extension_ConsentWorkerInformation_IT")
                            {
                                dynamicLabel.LabelType = MivarexLabelType.EndLabelLink;
                                var actions = GetActions(dynamicLabel.ResInterfaceList[0]);
                                if (actions != null && actions.Count > 1)
                                {
                                    dynamicLabel.HyperLinkText = LocalizationService.GetLocalizedString("Consent" + actions[0]);
                                    dynamicLabel.HyperLink = actions[1];
                                }
                                dynamicLabel.DisplayStartLabelText = LocalizationService.GetLocalizedString(dynamicLabel.ResId);
                                // The start text takes the label's dynamic color, and the dynamic
                                // font size is set from the start-label size.
                                dynamicLabel.StartLabelTextColor = dynamicLabel.DynamicFontColor;
                                dynamicLabel.DynamicFontSize = dynamicLabel.StartLabelFontSize;
                            }
                            else
                            {
                                dynamicLabel.DisplayStartLabelText = LocalizationService.GetLocalizedString(dynamicLabel.ResId);
                            }
                            break;
                        case ControlTypes.SEARCH_CONSENT:
                            var consentBlockModel = (SearchConsentBlockModel)field;
                            // Each consent field calls ConsentSelectionChangeCommand when toggled,
                            // which keeps the primary button state current.
                            consentBlockModel.ConsentSelectedCommand = ConsentSelectionChangeCommand;
                            if (consentBlockModel.Item.ResInterfaceList != null && consentBlockModel.Item.ResInterfaceList.Count > 0)
                            {
                                if (consentBlockModel.ResInterfaceList.Exists(x => x.Type == "Links"))
                                {
                                    List<BusinessLogic.Models.Configuration.ConsentLink> link = new List<BusinessLogic.Models.Configuration.ConsentLink>();
                                    // The Links action holds pairs of resource key and URL, which
                                    // become ConsentLink entries.
                                    var ConsentResource = consentBlockModel.Item.ResInterfaceList.Find(a => a.Type == "Links").Action;
                                    if (!string.IsNullOrEmpty(ConsentResource) && !string.IsNullOrWhiteSpace(ConsentResource))
                                    {
                                        // The format is "key|url,key|url", using MivarexCommaSeparator
                                        // between links and MivarexSeparator inside each one. Each
                                        // part needs both halves, or links[1] throws.
                                        string[] resourceArray = ConsentResource.Split(Constant.MivarexCommaSeparator);
                                        if (resourceArray != null && resourceArray.Any())
                                        {
                                            foreach (var extension in resourceArray)
                                            {
                                                string[] links = extension.Split(Constant.MivarexSeparator);
                                                link.Add(new BusinessLogic.Models.Configuration.ConsentLink()
                                                {
                                                    LinkTextResourceKey = links[0],
                                                    Url = links[1],
                                                });
                                            }
                                        }
                                    }

                                    // When links exist no ConsentId is set. The two branches
                                    // without links set ConsentId from the field's
                                    // DependentFieldId.
                                    consentBlockModel.SearchConsent = new BusinessLogic.Models.Configuration.Consent()
                                    {
                                        ConsentLinks = link,
                                        ConsentResourceKey = consentBlockModel.Item.ResId,
                                        IsVisible = true,
                                        HasCheckBox = true,
                                    };
                                }
                                else
                                {
                                    consentBlockModel.SearchConsent = new BusinessLogic.Models.Configuration.Consent()
                                    {
                                        ConsentLinks = null,
                                        ConsentResourceKey = consentBlockModel.Item.ResId,
                                        IsVisible = true,
                                        HasCheckBox = true,
                                        ConsentId = consentBlockModel.DependentFieldId,
                                    };
                                }
                            }
                            else
                            {

                                consentBlockModel.SearchConsent = new BusinessLogic.Models.Configuration.Consent()
                                {
                                    ConsentLinks = null,
                                    ConsentResourceKey = consentBlockModel.Item.ResId,
                                    IsVisible = true,
                                    HasCheckBox = true,
                                    ConsentId = consentBlockModel.DependentFieldId,
                                };
                            }

                            // Recorded so that the button check after the loop, and later toggles,
                            // can see this consent.
                            _consentFields.Add(consentBlockModel);
                            break;
                        case ControlTypes.TEXT_BOX:
                            var mivarexText = (MivarexTextboxBlockModel)field;
                            // A non-empty stored value for SetName and the field's mapping
                            // replaces the field text, and the value is fetched a second time for
                            // the assignment. Otherwise the text stays as loaded.
                            if (!string.IsNullOrEmpty(await _onboardingService.GetValue(SetName, mivarexText.MappingField)))
                            {
                                mivarexText.Text = await _onboardingService.GetValue(SetName, mivarexText.MappingField);
                            }
                            break;
                        case ControlTypes.LABEL:
                            var label = (DynamicLabelBlockModel)field;
                            if (label.ResInterfaceList != null)
                            {
                                if (label.ResInterfaceList?.Count > 0)
                                {
                                    // Labels are styled by the Action values present, with both
                                    // styles reading their text key from the LabelMessage entry.
                                    // The advance-payment question becomes a single-line label
                                    // styled by UpdateUIForLabels. The description becomes a
                                    // word-wrapped gray boxed label with line height 1.2.
                                    if (label.ResInterfaceList.Exists(a => a.Action == "LblRequestAdvancePaymentQuestion"))
                                    {
                                        label.LabelType = MivarexLabelType.SingleLineLabel;
                                        var actionData = label.ResInterfaceList.Find(x => x.Type == "LabelMessage").Action;
                                        label.DisplayStartLabelText = LocalizationService.GetLocalizedString(actionData);
                                        UpdateUIForLabels(label);
                                    }
                                    else if (label.ResInterfaceList.Exists(a => a.Action == "LblRequestAdvancePaymentDescription"))
                                    {
                                        label.LabelType = MivarexLabelType.BoxedGrayBackgroundLabel;
                                        var actionData = label.ResInterfaceList.Find(x => x.Type == "LabelMessage").Action;
                                        label.DisplayStartLabelText = LocalizationService.GetLocalizedString(actionData);
                                        label.LineBreakMode = "WordWrap";
                                        label.LineHeight = 1.2;
                                    }
                                }
                            }
                            break;
                        case ControlTypes.NUMERIC_FIELD:
                            var numericTextbox = (MivarexTextboxBlockModel)field;
                            // Numeric fields get a numeric keyboard and a MaxLength parsed from
                            // the field's MaxLength string, which must therefore be an integer.
                            numericTextbox.Keyboard = Keyboard.Numeric;
                            numericTextbox.MaxLength = int.Parse(field.MaxLength);
                            // Only a field with placeholder LblEnterAmount becomes a decimal input
                            // wired to MivarexTextBoxChangeCommand, and a required one gets " *"
                            // appended to its placeholder.
                            if (numericTextbox.ResInterfaceList.Exists(a => a.Type == "Placeholder" && a.Action == "LblEnterAmount"))
                            {
                                var actionData = numericTextbox.ResInterfaceList.Find(x => x.Type == "Placeholder").Action;
                                numericTextbox.Placeholder = LocalizationService.GetLocalizedString(actionData);
                                numericTextbox.IsDecimal = true;
                                numericTextbox.TextBoxChangeCommand = MivarexTextBoxChangeCommand;
                                if(numericTextbox.IsRequired)
                                {
                                    numericTextbox.Placeholder = numericTextbox.Placeholder + " *";
                                }
                                // The initial button state follows the same rule as
                                // MivarexTextBoxChangeCommand: empty or "0" disables, anything
                                // else, such as "12", enables.
                                if (string.IsNullOrEmpty(numericTextbox.Text) || numericTextbox.Text == "0")
                                {
                                    MivarexButtonControlBlockModelVm.ButtonType = ButtonType.DisabledButton;
                                }
                                else
                                {
                                    MivarexButtonControlBlockModelVm.ButtonType = ButtonType.PrimaryOrangeButton;
                                }
                            }
                            break;
                        case ControlTypes.DROPDOWN:
                            var _autoSuggestion = (AutoSuggestionBlockModel)field;
                            _autoSuggestion.BackgroundColor = _colors.White;
                            break;
                        case ControlTypes.CONTACT_PICKER:
                            var _contactPicker = (ContactPickerBlockModel)field;
                            _contactPicker.BackgroundColor = _colors.White;
                            break;
                    }
                }
            }

            // When consent fields exist, their state decides the button and overrides any state a
            // numeric field set above. With no consent fields, the earlier state stands.
            if (_consentFields != null && _consentFields.Count > 0)
            {
                if (IsAllMandatoryConsentsSelected())
                {
                    MivarexButtonControlBlockModelVm.ButtonType = ButtonType.PrimaryOrangeButton;
                }
                else
                {
                    MivarexButtonControlBlockModelVm.ButtonType = ButtonType.DisabledButton;
                }
            }

            Application.Current.Dispatcher.Dispatch(() =>
            {
                IsBusy = false;
            });
        }
        catch (Exception ex)
        {
            Application.Current.Dispatcher.Dispatch(() =>
            {
                IsBusy = false;
            });
            ShowErrorView(ex);
        }
    }
    /// <summary>
    /// Gets the MivarexTextBoxChange Command
    /// </summary>
    public Command MivarexTextBoxChangeCommand => new Command((text) =>
    {
        // The parameter must be a string holding the text box's new text. Only "" and the exact
        // text "0" disable the button; "12", for example, enables it.
        var newtext = (string)text;
        if (string.IsNullOrEmpty(newtext) || newtext == "0")
        {
            MivarexButtonControlBlockModelVm.ButtonType = ButtonType.DisabledButton;
        }
        else
        {
            MivarexButtonControlBlockModelVm.ButtonType = ButtonType.PrimaryOrangeButton;
        }
    });

    /// <summary>
    /// Updates the UIFor labels
    /// </summary>
    /// <param name="dynamicLabelBlockModel">DynamicLabelBlockModel</param>
    public void UpdateUIForLabels(DynamicLabelBlockModel dynamicLabelBlockModel)
    {
        // Styles are applied only when FontFamily, FontSize and TextColor entries are all present.
        // A label missing any of them keeps its current style.
        if (dynamicLabelBlockModel != null)
        {
            if (dynamicLabelBlockModel.ResInterfaceList != null && dynamicLabelBlockModel.ResInterfaceList.Count > 0)
            {
                if (dynamicLabelBlockModel.ResInterfaceList.Exists(x => x.Type == "FontFamily"))
                {
                    if (dynamicLabelBlockModel.ResInterfaceList.Exists(x => x.Type == "FontSize"))
                    {
                        if (dynamicLabelBlockModel.ResInterfaceList.Exists(x => x.Type == "TextColor"))
                        {
                            var familyName = dynamicLabelBlockModel.ResInterfaceList.Find(x => x.Type == "FontFamily").Action;
                            var fontSize = dynamicLabelBlockModel.ResInterfaceList.Find(x => x.Type == "FontSize").Action;
                            var fontColor = dynamicLabelBlockModel.ResInterfaceList.Find(x => x.Type == "TextColor").Action;
                            // The color stays the default from this hex literal unless the
                            // TextColor action is exactly "Black".
                            Color labelTextColor = Color.FromArgb("#67696F"); //LabelTextColor
                            if (fontColor == "Black")
                            {
                                labelTextColor = Colors.Black;
                            }
                            dynamicLabelBlockModel.StartLabelfontFamily = familyName;
                            dynamicLabelBlockModel.DynamicFontSize = Convert.ToDouble(fontSize);
                            dynamicLabelBlockModel.DynamicFontColor = labelTextColor;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Binds the concatinated fields.
    /// </summary>
    /// <param name="fieldBindableModelList">The field bindable model list.</param>
    public void BindConcatinatedFields(List<BaseBlockModel> fieldBindableModelList)
    {
        // Only MivarexTextboxBlockModel fields carrying a Concatinate entry are rewritten. Their
        // Text is replaced by the joined texts of the listed fields, even when the result is
        // empty.
        if (fieldBindableModelList != null && fieldBindableModelList.Count > 0)
        {
            foreach (BaseBlockModel field in fieldBindableModelList)
            {
                if (field is MivarexTextboxBlockModel)
                {
                    var model = (MivarexTextboxBlockModel)field;
                    if (model.ResInterfaceList != null && model.ResInterfaceList.Count > 0)
                    {
                        if (model.ResInterfaceList.Exists(x => x.Type == "Concatinate"))
                        {
                            var interfaceModel = model.ResInterfaceList.Find(x => x.Type == "Concatinate");
                            model.Text = GetConcatinatedValues(fieldBindableModelList, interfaceModel);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Gets the concatinated values.
    /// </summary>
    /// <param name="fieldBindableModelList">The field bindable model list.</param>
    /// <param name="interfaceModel">The interface model.</param>
    /// <returns>
    /// The value indicate Concatinated Values.
    /// </returns>
    protected string GetConcatinatedValues(List<BaseBlockModel> fieldBindableModelList, ResInterfaceModel interfaceModel)
    {
        string concatinatedValues = string.Empty;

        if (interfaceModel != null)
        {
            // The action lists field numbers joined by MivarexSeparator. For example, with the
            // separator "|", "3|5" and field texts "Ana" and "Ruiz" the result is "Ana Ruiz " with
            // a trailing space. Missing or empty fields are skipped.
            string[] concatinatedFields = interfaceModel.Action.Split(Constant.MivarexSeparator);

            if (concatinatedFields != null && concatinatedFields.Any())
            {
                foreach (var concateItem in concatinatedFields)
                {
                    // Field numbers are matched as strings, and the first field with that No is
                    // used.
                    var field = fieldBindableModelList.FirstOrDefault(x => x.No.ToString() == concateItem);
                    if (field != null)
                    {
                        if (!string.IsNullOrEmpty(field.Text))
                        {
                            concatinatedValues = concatinatedValues + field.Text + " ";
                        }
                    }
                }
                // Both returns give the same accumulated string; with no interface model it is "".
                return concatinatedValues;
            }
        }
        return concatinatedValues;
    }

    /// <summary>
    /// Validates the fields.
    /// </summary>
    /// <returns>
    /// It is true if is field has error.
    /// </returns>
    private async Task<bool> ValidateFields()
    {
        // The result is true when any field failed. Exceptions are logged and the result is
        // then reported as an error.
        bool isError = false;
        try
        {
            var step = PopupStepData;

            if (step != null && step.Fields is not null && step.Fields.Any())
            {
                foreach (BaseBlockModel item in step.Fields)
                {
                    // Only editable fields with a mapping field are checked; all others keep their
                    // current Error.
                    if (item is not null && !string.IsNullOrEmpty(item.MappingField) && item.IsEditable)
                    {
                        // The required check runs only for required, visible fields whose type is
                        // not NONE. Each control type decides what counts as empty: checkbox and
                        // consent use IsChecked, zip code uses ZipCode, card view its CSV of
                        // selections, date picker SelectedDateText, and the rest use Text.
                        if (item.IsRequired && item.IsVisible && (ControlTypes)Enum.Parse(typeof(ControlTypes), item.Type) != ControlTypes.NONE)
                        {
                            bool itemError;

                            if ((ControlTypes)Enum.Parse(typeof(ControlTypes), item.Type) == ControlTypes.CHECK_BOX)
                            {
                                // Check Box Validation
                                itemError = !item.IsChecked;
                            }
                            else if ((ControlTypes)Enum.Parse(typeof(ControlTypes), item.Type) == ControlTypes.SEARCH_CONSENT)
                            {
                                // Check Box Validation
                                itemError = !item.IsChecked;
                            }
                            else if ((ControlTypes)Enum.Parse(typeof(ControlTypes), item.Type) == ControlTypes.CONTACT_PICKER)
                            {
                                // Text Box Validation
                                itemError = Validation.EmptyTextValidation(item.Text);
                            }
                            else if ((ControlTypes)Enum.Parse(typeof(ControlTypes), item.Type) == ControlTypes.TEXT_BOX)
                            {
                                // Text Box Validation
                                itemError = Validation.EmptyTextValidation(item.Text);
                            }
                            else if ((ControlTypes)Enum.Parse(typeof(ControlTypes), item.Type) == ControlTypes.NUMERIC_FIELD)
                            {
                                // The advance payment amount is checked with IsValidDecimalSpanish
                                // when the current culture's two-letter language is "es", and with
                                // IsValidDecimal otherwise. Other numeric fields are checked with
                                // IsValidDecimal.
                                if(item.MappingField == "AdvancePaymentAmount")
                                {
                                    if (CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLower() == "es")
                                    {
                                        itemError = !Validation.IsValidDecimalSpanish(item.Text);
                                    }
                                    else
                                    {
                                        itemError = !Validation.IsValidDecimal(item.Text);
                                    }
                                }
                                else
                                {
                                    itemError = !Validation.IsValidDecimal(item.Text);
                                }                                
                            }
                            else if ((ControlTypes)Enum.Parse(typeof(ControlTypes), item.Type) == ControlTypes.ZIPCODE)
                            {
                                // Location text box Validation
                                itemError = Validation.EmptyTextValidation((item as MivarexZipcodeControlBlockModel)?.ZipCode);
                            }
                            else if ((ControlTypes)Enum.Parse(typeof(ControlTypes), item.Type) == ControlTypes.DYNAMIC_CARDVIEW)
                            {
                                itemError = Validation.EmptyTextValidation((item as MivarexSelectionViewBlockModel)?.SelectedValuesToCsV);
                            }
                            else if ((ControlTypes)Enum.Parse(typeof(ControlTypes), item.Type) == ControlTypes.DATE_PICKER)
                            {
                                // Date Picker time Validation
                                itemError = Validation.EmptyTextValidation((item as MivarexDatePickerBlockModel)?.SelectedDateText);
                            }
                            else
                            {
                                // Text Box Validation
                                itemError = Validation.EmptyTextValidation(item.Text);
                            }

                            if (itemError)
                            {
                                // Any failing field sets the overall result, but the loop goes on
                                // so that every field gets its own Error.
                                isError = true;

                                // Error messages
                                if (item.ResId == "chkAgreeAddressData")
                                {
                                    item.Error =  string.Format(LocalizationService.GetLocalizedString("RequiredField"));
                                }
                                else if (item.ResId == "loginpopup_zipcode")
                                {
                                    // The zip code message joins the PleaseEnter text, a space and
                                    // the localized field type.
                                    item.Error = LocalizationService.GetLocalizedString("PleaseEnter") + " " + LocalizationService.GetLocalizedString(item.Type);
                                }
                                else
                                {
                                    if (item.MappingField== "AdvancePaymentAmount")
                                    {
                                        item.Error = LocalizationService.GetLocalizedString("ValidationErrorMessage");
                                        // For the amount field, the model's own ValidateFields is
                                        // also called after Error is set.
                                        item.ValidateFields();
                                    }
                                    else
                                    {
                                        item.Error = string.Format(LocalizationService.GetLocalizedString("ValidationFailed"), item.Hint);
                                    }
                                }

                            }
                            else
                            {
                                // A field that passes the required check has its old error
                                // cleared.
                                item.Error = string.Empty;
                            }
                        }

                        // REGEX Validation
                        if (string.IsNullOrEmpty(item.Error)
                            && !string.IsNullOrEmpty(item.Validators) && !string.IsNullOrWhiteSpace(item.Validators))
                        {
                            // The pattern check runs for any field that has Validators and no
                            // error yet, whether or not the field is required.
                            if (!Validation.IsFieldValueValid(item.Text, item.Validators))
                            {
                                isError = true;
                                item.Error = string.Format(LocalizationService.GetLocalizedString("RegexValidation"), item.Hint);
                            }
                            else
                            {
                                item.Error = string.Empty;
                            }
                        }
                        else
                        {
                            // Max Length Validation
                            int intMaxLength;
                            // This length check is the else of the Validators test, so a field
                            // with Validators never gets a length check. It also needs non-empty
                            // text, no error and an integer MaxLength; for example, a MaxLength of
                            // "abc" fails TryParse and the check is skipped.
                            if (!string.IsNullOrEmpty(item.Text) && string.IsNullOrEmpty(item.Error)
                                && !string.IsNullOrEmpty(item.MaxLength) && !string.IsNullOrWhiteSpace(item.MaxLength)
                                && int.TryParse(item.MaxLength, out intMaxLength))
                            {
                                if (!Validation.IsFieldValueLengthValid(item.Text, intMaxLength))
                                {
                                    isError = true;
                                    item.Error = string.Format(LocalizationService.GetLocalizedString("MaxLengthFailed"), item.Hint);
                                }
                                else
                                {
                                    item.Error = string.Empty;
                                }
                            }
                        }

                        // Special Validator
                        if (!string.IsNullOrEmpty(item.Item.ResInterface)
                            && item.Item.ResInterface.Contains("Validator")
                            && !string.IsNullOrEmpty(item.Text))
                        {
                            // The Validator entry's Action can list several validator event names
                            // joined by MivarexSeparator. They run in order, and the first that
                            // returns false marks an error and stops the rest, without setting any
                            // Error text.
                            string actions = item.ResInterfaceList.Find(y => y.Type == "Validator").Action;
                            // The popup step is passed as BaseWindowSteps, with the field's No as
                            // FieldId.
                            OnboardingHandelModelParameter onboardingSaveHandler = new OnboardingHandelModelParameter
                            {
                                OnboardingId = OnboardingId,
                                FieldId = item.No,
                                ProcessId = ProcessId,
                                BaseWindowSteps = step
                            };

                            var actionsArray = actions.Split(Constant.MivarexSeparator);

                            foreach (var action in actionsArray)
                            {
                                if (!await _loadHandlerService.OnboardingValidatorHandler().HandleRequestAsync(action, onboardingSaveHandler))
                                {
                                    isError = true;
                                    break;
                                }
                            }
                            await Task.CompletedTask.ConfigureAwait(false);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Logger.LogException(ex);
            // Any exception, including an unknown control type from Enum.Parse, makes the whole
            // validation report an error.
            isError = true;
        }
        return isError;
    }

    /// <summary>
    /// Binds the emergency contact data to key value pair.
    /// </summary>
    public void BindEmergencyContactDataToKeyValuePair()
    {
        // Keys are field numbers as strings. Text fields store Text, and chkICEContact stores
        // IsChecked as "True" or "False". For example, field 12 with ResId txtECFirstName and text
        // "abc" yields the key "12" with value "abc". Fields with other ResIds are skipped.
        if (PopupStepData.Fields.Count > 0)
        {
            for (int i = 0; i < PopupStepData.Fields.Count; i++)
            {
                BaseBlockModel field = PopupStepData.Fields[i];

                if (field.ResId.Equals("txtECFirstName"))
                {
                    if (KeyValuePairs.ContainsKey(field.No.ToString()))
                    {
                        KeyValuePairs[field.No.ToString()] = field.Text;
                    }
                    else
                    {
                        KeyValuePairs.Add(field.No.ToString(), field.Text);
                    }
                }
                else if (field.ResId.Equals("txtMiddleName"))
                {
                    if (KeyValuePairs.ContainsKey(field.No.ToString()))
                    {
                        KeyValuePairs[field.No.ToString()] = field.Text;
                    }
                    else
                    {
                        KeyValuePairs.Add(field.No.ToString(), field.Text);
                    }
                }
                else if (field.ResId.Equals("txtLastName"))
                {
                    if (KeyValuePairs.ContainsKey(field.No.ToString()))
                    {
                        KeyValuePairs[field.No.ToString()] = field.Text;
                    }
                    else
                    {
                        KeyValuePairs.Add(field.No.ToString(), field.Text);
                    }
                }
                else if (field.ResId.Equals("txtMobilePhone"))
                {
                    if (KeyValuePairs.ContainsKey(field.No.ToString()))
                    {
                        KeyValuePairs[field.No.ToString()] = field.Text;
                    }
                    else
                    {
                        KeyValuePairs.Add(field.No.ToString(), field.Text);
                    }
                }
                else if (field.ResId.Equals("hdnRelationType"))
                {
                    if (KeyValuePairs.ContainsKey(field.No.ToString()))
                    {
                        KeyValuePairs[field.No.ToString()] = field.Text;
                    }
                    else
                    {
                        KeyValuePairs.Add(field.No.ToString(), field.Text);
                    }
                }
                else if (field.ResId.Equals("txtWorkPhone"))
                {
                    if (KeyValuePairs.ContainsKey(field.No.ToString()))
                    {
                        KeyValuePairs[field.No.ToString()] = field.Text;
                    }
                    else
                    {
                        KeyValuePairs.Add(field.No.ToString(), field.Text);
                    }
                }
                else if (field.ResId.Equals("txtLandlineNo"))
                {
                    if (KeyValuePairs.ContainsKey(field.No.ToString()))
                    {
                        KeyValuePairs[field.No.ToString()] = field.Text;
                    }
                    else
                    {
                        KeyValuePairs.Add(field.No.ToString(), field.Text);
                    }
                }
                else if (field.ResId.Equals("chkICEContact"))
                {
                    if (KeyValuePairs.ContainsKey(field.No.ToString()))
                    {
                        KeyValuePairs[field.No.ToString()] = field.IsChecked.ToString();
                    }
                    else
                    {
                        KeyValuePairs.Add(field.No.ToString(), field.IsChecked.ToString());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Binds the add child data to key value pair.
    /// </summary>
    public void BindAddChildDataToKeyValuePair()
    {
        // Here the keys are MappingField names rather than field numbers. Checkboxes store "True"
        // or "False", and the disability degree stores the Id of its selected StaticData entry, or
        // "" if none is selected.
        if (PopupStepData.Fields.Count > 0)
        {
            for (int i = 0; i < PopupStepData.Fields.Count; i++)
            {
                BaseBlockModel field = PopupStepData.Fields[i];

                if (field.MappingField.Equals("descYear"))
                {
                    if (KeyValuePairs.ContainsKey(field.MappingField))
                    {
                        KeyValuePairs[field.MappingField] = field.Text;
                    }
                    else
                    {
                        KeyValuePairs.Add(field.MappingField, field.Text);
                    }
                }
                else if (field.MappingField.Equals("descAdopYear"))
                {
                    if (KeyValuePairs.ContainsKey(field.MappingField))
                    {
                        KeyValuePairs[field.MappingField] = field.Text;
                    }
                    else
                    {
                        KeyValuePairs.Add(field.MappingField, field.Text);
                    }
                }
                else if (field.MappingField.Equals("descHasDisabilityGrant"))
                {
                    if (KeyValuePairs.ContainsKey(field.MappingField))
                    {
                        KeyValuePairs[field.MappingField] = field.IsChecked.ToString();
                    }
                    else
                    {
                        KeyValuePairs.Add(field.MappingField, field.IsChecked.ToString());
                    }
                }
                else if (field.MappingField.Equals("descFullyComputes"))
                {
                    if (KeyValuePairs.ContainsKey(field.MappingField))
                    {
                        KeyValuePairs[field.MappingField] = field.IsChecked.ToString();
                    }
                    else
                    {
                        KeyValuePairs.Add(field.MappingField, field.IsChecked.ToString());
                    }
                }
                else if (field.MappingField.Equals("descDisabilityDegree"))
                {
                    if (KeyValuePairs.ContainsKey(field.MappingField))
                    {
                        KeyValuePairs[field.MappingField] = GetRadioCollectionSelectedData(field.StaticData);
                    }
                    else
                    {
                        KeyValuePairs.Add(field.MappingField, GetRadioCollectionSelectedData(field.StaticData));
                    }
                }
            }

            if (KeyValuePairs.ContainsKey("Item1"))
            {
                // Item1 holds the card title: the localized Child text, then Constant.Space, then
                // Number; with Number 2 it ends in "2". ChildIndex stores Number on its own.
                KeyValuePairs["Item1"] = string.Format("{0}{1}{2}", LocalizationService.GetLocalizedString("Child"), Constant.Space, Number.ToString());
            }
            else
            {
                KeyValuePairs.Add("Item1", string.Format("{0}{1}{2}", LocalizationService.GetLocalizedString("Child"), Constant.Space, Number.ToString()));
            }

            if (KeyValuePairs.ContainsKey("ChildIndex"))
            {
                KeyValuePairs["ChildIndex"] = Number.ToString();
            }
            else
            {
                KeyValuePairs.Add("ChildIndex", Number.ToString());
            }
        }
    }

    /// <summary>
    /// Gets the radio collection selected data.
    /// </summary>
    /// <param name="staticDatas">The static datas.</param>
    /// <returns>
    /// The value indicate miscellaneous code.
    /// </returns>
    public string GetRadioCollectionSelectedData(List<StaticData> staticDatas)
    {
        // Returns the Id of the first selected entry; a null list or no selection gives "".
        string miscellaneousCode = string.Empty;

        if (staticDatas != null)
        {
            if (staticDatas.Exists(st => st.IsSelected))
            {
                miscellaneousCode = staticDatas.Find(stf => stf.IsSelected).Id;
            }
        }

        return miscellaneousCode;
    }

    /// <summary>
    /// Binds the ancestor data to key value pair.
    /// </summary>
    /// <param name="fieldNo">The field no.</param>
    public void BindAncestorDataToKeyValuePair(int fieldNo)
    {
        // Uses the same upsert scheme as the child form, keyed by the asc mapping names.
        if (PopupStepData.Fields.Count > 0)
        {
            for (int i = 0; i < PopupStepData.Fields.Count; i++)
            {
                BaseBlockModel field = PopupStepData.Fields[i];

                if (field.MappingField.Equals("ascBirthYear"))
                {
                    if (KeyValuePairs.ContainsKey(field.MappingField))
                    {
                        KeyValuePairs[field.MappingField] = field.Text;
                    }
                    else
                    {
                        KeyValuePairs.Add(field.MappingField, field.Text);
                    }
                }
                else if (field.MappingField.Equals("ascHasDisabilityGrant"))
                {
                    if (KeyValuePairs.ContainsKey(field.MappingField))
                    {
                        KeyValuePairs[field.MappingField] = field.IsChecked.ToString();
                    }
                    else
                    {
                        KeyValuePairs.Add(field.MappingField, field.IsChecked.ToString());
                    }
                }
                else if (field.MappingField.Equals("ascComputesOther"))
                {
                    if (KeyValuePairs.ContainsKey(field.MappingField))
                    {
                        KeyValuePairs[field.MappingField] = field.IsChecked.ToString();
                    }
                    else
                    {
                        KeyValuePairs.Add(field.MappingField, field.IsChecked.ToString());
                    }
                }
                else if (field.MappingField.Equals("ascDisabilityDegree"))
                {
                    if (KeyValuePairs.ContainsKey(field.MappingField))
                    {
                        KeyValuePairs[field.MappingField] = GetRadioCollectionSelectedData(field.StaticData);
                    }
                    else
                    {
                        KeyValuePairs.Add(field.MappingField, GetRadioCollectionSelectedData(field.StaticData));
                    }
                }
            }

            // Item1 comes from the base window field whose No equals ButtonFieldNo. If that
            // field's ResInterface mentions Constant.CardViewHeader, the matching entry's Action
            // is localized as the title. If no such field or entry exists, an existing Item1 is
            // kept and a missing one is not added.
            if (KeyValuePairs.ContainsKey("Item1"))
            {
                if (BaseWindowStepData.Fields.Exists(x => x.No.ToString() == ButtonFieldNo))
                {
                    BaseBlockModel value = BaseWindowStepData.Fields.Find(y => y.No.ToString() == ButtonFieldNo);

                    if (value != null)
                    {
                        if (!string.IsNullOrEmpty(value.Item.ResInterface) && value.Item.ResInterface.Contains(Constant.CardViewHeader))
                        {
                            KeyValuePairs["Item1"] = LocalizationService.GetLocalizedString(value.ResInterfaceList.Find(a => a.Type == Constant.CardViewHeader).Action);
                        }
                    }
                }
            }
            else
            {
                if (BaseWindowStepData.Fields.Exists(x => x.No.ToString() == ButtonFieldNo))
                {
                    BaseBlockModel value = BaseWindowStepData.Fields.Find(y => y.No.ToString() == ButtonFieldNo);

                    if (value != null)
                    {
                        if (!string.IsNullOrEmpty(value.Item.ResInterface) && value.Item.ResInterface.Contains(Constant.CardViewHeader))
                        {
                            KeyValuePairs.Add("Item1", LocalizationService.GetLocalizedString(value.ResInterfaceList.Find(a => a.Type == Constant.CardViewHeader).Action));
                        }
                    }
                }
            }

            // DependentFieldId records ButtonFieldNo, and ChildIndex records the fieldNo argument,
            // which SubmitDefaultPopup passes as Number.
            if (KeyValuePairs.ContainsKey("DependentFieldId"))
            {
                KeyValuePairs["DependentFieldId"] = ButtonFieldNo;
            }
            else
            {
                KeyValuePairs.Add("DependentFieldId", ButtonFieldNo);
            }

            if (KeyValuePairs.ContainsKey("ChildIndex"))
            {
                KeyValuePairs["ChildIndex"] = fieldNo.ToString();
            }
            else
            {
                KeyValuePairs.Add("ChildIndex", fieldNo.ToString());
            }
        }
    }

    /// <summary>
    /// Cleans the data from popup window fields.
    /// </summary>
    /// <param name="popupStepBindableModel">The popup step bindable model.</param>
    /// <returns>
    /// Represents the asynchronous operation.
    /// </returns>
    public async Task<Onboarding.Handler.GenericReturn> CleanDataFromPopupWindowFields(OnboardingStepBindableModel popupStepBindableModel)
    {
        // resetting the _uiupdated property to avoid the setting of existing data.
        UiUpdated = false;
        // The popup step is passed as BaseWindowSteps to the LoadStepData event, and callers treat
        // a failed result as an exception. If the handler throws, UiUpdated stays false.
        var result = await _loadHandler.HandleRequestAsync("LoadStepData", new OnboardingHandelModelParameter { BaseWindowSteps = popupStepBindableModel });
        UiUpdated = true;
        return result;
    }

    /// <summary>
    /// Binds the document data.
    /// </summary>
    public void BindDocumentData()
    {
        // Every field whose No equals DependentFieldId receives the current DocumentData, even
        // when that is null.
        if (PopupStepData.Fields.Count > 0)
        {
            for (int i = 0; i < PopupStepData.Fields.Count; i++)
            {
                BaseBlockModel field = PopupStepData.Fields[i];

                if (field.No.ToString() == DependentFieldId)
                {
                    field.SelectedFileData = DocumentData;
                }
            }
        }
    }

    /// <summary>
    /// Picks the and show asynchronous.
    /// </summary>
    /// <param name="uploadFileSizeInMb">The upload file size in mb.</param>
    /// <param name="uploadFileType">Type of the upload file.</param>
    /// <returns>
    /// Represents the asynchronous operation.
    /// </returns>
    private async Task PickAndShowAsync(int? uploadFileSizeInMb, string uploadFileType)
    {
        Logger.Log("Enter", "PickAndShowAsync", null);
        // DocumentData is reset to an empty model before the permission check. A denied
        // permission, cancelled pick or rejected file therefore leaves an empty model in place of
        // the previous attachment.
        DocumentData = new AttachmentModel();
        try
        {
            // StorageRead is checked and, if needed, requested once. Any status other than Granted
            // ends the pick with only a log entry.
            var status = await Permissions.CheckStatusAsync<Permissions.StorageRead>();

            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.StorageRead>();
            }

            if (status != PermissionStatus.Granted)
            {
                Logger.Log("Exit no Storage premission", "PickAndShowAsync", null);
                return;
            }

            // The picker receives PickerSource, false as its second argument, the size limit and
            // the allowed types.
            var result = await _essentialsService.PickFileAsync(PickerSource, false, uploadFileSizeInMb, uploadFileType);

            if (result == null)
            {
                _filePickError = false;
                Logger.Log("Exit pick up file result null", "PickAndShowAsync", null);
                return;
            }

            // FileSize and IsValidFileType are recorded before the checks, so the size alert in
            // AttachDocumentCommand can quote FileSize.
            FileSize = result.FileSize;
            IsValidFileType = result.IsValidFileType;

            if (result.IsFileSizeExceed)
            {
                // An oversize file returns with _filePickError set, and the caller shows the
                // alert.
                _filePickError = true;
                Logger.Log("Exit pick up file empty array", "PickAndShowAsync", null);
                return;
            }

            if (!result.IsValidFileType)
            {
                Logger.Log("Exit failed to IsValidFileType " + result.IsValidFileType, "PickAndShowAsync", null);
                // The short wait comes before the unsupported-type warning, which names the file
                // extension.
                await Task.Delay(Constant.OneHundred);
                await ShowAlert(LocalizationService.GetLocalizedString("Warning"), string.Format(LocalizationService.GetLocalizedString("NotSupportedFileType"), result.FileExtension));
                return;
            }
            // Only a file that passed both checks becomes DocumentData; it is not written to
            // SQLite here.
            DocumentData = result;
        }
        catch (Exception exception)
        {
            Logger.LogException(exception);
            ShowErrorView(exception);
        }
        finally
        {
            Logger.Log("Exit", "PickAndShowAsync", null);
        }
    }

    /// <summary>
    /// Attachments the details.
    /// </summary>
    /// <param name="result">result.</param>
    /// <returns>
    /// Represents a asynchronous operation.
    /// </returns>
    public async Task AttachmentDetails(AttachmentModel result)
    {
        Logger.Log("Entry", "AttachmentDetails", null);

        if (result is not null)
        {
            // Fills the view from the attachment. The name is shortened to Constant.FileLength15
            // by GetTailTruncatedDocumentName, and assigning it also sets IsValidationSuccess. A
            // null attachment changes nothing.
            FileContent = result.File;
            FileName = FileNameTrailTruncate.GetTailTruncatedDocumentName(result.FileName, Constant.FileLength15);
            DocumentData = result;
            FileExtension = result.FileExtension;
            // FileName and DocumentData are notified again once all fields are set.
            await RaisePropertyChanged(nameof(FileName));
            await RaisePropertyChanged(nameof(DocumentData));
        }
        Logger.Log("Exit", "AttachmentDetails", null);
    }

    /// <summary>
    /// Gets the stored upload document data.
    /// </summary>
    /// <returns>
    /// Represents asynchronous operation.
    /// </returns>
    public async Task GetUploadDocumentData()
    {
        // Maps the cached row back to an AttachmentModel; with no row, DocumentData is left
        // unchanged.
        var data = await _sqliteService.GetUploadDocumentData();
        if (data is not null)
        {
            DocumentData = new AttachmentModel
            {
                File = data.File,
                FileName = data.FileName,
                FileExtension = data.FileExtension,
                ContentType = data.ContentType,
                FileNameWithoutExtension = data.FileNameWithoutExtension,
                FileSize = data.FileSize,
                IsFileSizeExceed = data.IsFileSizeExceed,
                IsValidFileType = data.IsValidFileType

            };
        }
    }

    /// <summary>
    /// Takephoto
    /// </summary>
    /// <param name="uploadFileSizeInMb">uploadFilesizeIMMb</param>
    /// <param name="uploadFileType">uploadFileType</param>
    /// <param name="compressionRatio">compressionRatio</param>
    /// <param name="customPhotoSize">customPhotoSize</param>
    /// <returns>Task</returns>
    private async Task TakePhotoAsync(int? uploadFileSizeInMb, string uploadFileType, int compressionRatio = 90, int customPhotoSize = 90)
    {
        Logger.Log("Entry", "TakePhotoAsync", null);
        try
        {
            // Storage, camera and photo permissions are checked and requested in that order. The
            // first one not granted ends the method with only a log entry.
            var status = await Permissions.CheckStatusAsync<Permissions.StorageRead>();

            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.StorageRead>();
            }

            if (status != PermissionStatus.Granted)
            {
                Logger.Log("Exit no storage permission", "TakePhotoAsync", null);
                return;
            }

            status = await Permissions.CheckStatusAsync<Permissions.Camera>();

            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.Camera>();
            }

            if (status != PermissionStatus.Granted)
            {
                Logger.Log("Exit no camera permission", "TakePhotoAsync", null);
                return;
            }

            var photoStatus = await Permissions.CheckStatusAsync<Permissions.Photos>();

            if (photoStatus != PermissionStatus.Granted)
            {
                photoStatus = await Permissions.RequestAsync<Permissions.Photos>();
            }

            if (photoStatus != PermissionStatus.Granted)
            {
                Logger.Log("Exit no photos permission", "TakePhotoAsync", null);
                return;
            }

            // The first capture uses the compression ratio and photo size from the field, which
            // default to 90 each.
            var result = await _essentialsService.TakePhotoMediaPlugin(false, uploadFileSizeInMb, uploadFileType, compressionRatio, customPhotoSize);

            if (result is null)
            {
                _filePickError = false;
                Logger.Log("Exit result is null", "TakePhotoAsync", null);
                return;
            }

            FileSize = result.FileSize;
            IsValidFileType = result.IsValidFileType;

            // An oversize photo is not an error here: the user is asked to confirm, and on Confirm
            // a compression popup supplies quality and size for a second capture. Any other
            // answer, or a null return from that popup, ends the method without changing
            // DocumentData.
            if (result.IsFileSizeExceed)
            {
                ReturnButton returnButton = ReturnButton.Cancel;
                // The warning text is formatted with FileSize and the size limit.
                returnButton = await NavigationService.Navigate<Onboarding.OnboardingPopupConfirmViewModel, OnboardingPopupConfirmParameterModel, ReturnButton>(new OnboardingPopupConfirmParameterModel(TypeButton.OnBoardTapCancelPopup, string.Format(AppResources.lblFileSizeExceedWarningMessage, FileSize, uploadFileSizeInMb)));

                if (returnButton == ReturnButton.Confirm)
                {
                    var value = await NavigationService.Navigate<Onboarding.PhotoCompressionPopupViewModel, bool, CompressPhotoReturnParameterModel>(true);
                    if (value != null)
                    {
                        if (value.ReturnButton == ReturnButton.Proceed)
                        {
                            // The second capture's result replaces the first and goes on to the
                            // file type check.
                            result = await _essentialsService.TakePhotoMediaPlugin(false, uploadFileSizeInMb, uploadFileType, value.CompressioData.CompressionQuality, value.CompressioData.PhotoSize);
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }

            // An unsupported type gets a warning naming the extension and leaves DocumentData
            // unchanged.
            if (!result.IsValidFileType)
            {
                Logger.Log("Exit file IsValidFileType", "TakePhotoAsync", null);
                await Task.Delay(Constant.OneHundred);
                await ShowAlert(LocalizationService.GetLocalizedString("Warning"), string.Format(LocalizationService.GetLocalizedString("NotSupportedFileType"), result.FileExtension));
                return;
            }

            // As in PickAndShowAsync, the photo is stored only in DocumentData.
            DocumentData = result;
        }
        catch (Exception exception)
        {
            Logger.LogException(exception);
            ShowErrorView(exception);
        }
        finally
        {
            Logger.Log("Exit", "TakePhotoAsync", null);
        }
    }

    /// <summary>
    /// Gets the uploaded file types.
    /// </summary>
    /// <param name="bindableModel">The bindable model.</param>
    /// <returns>
    /// Uploaded File Types
    /// </returns>
    public string GetUploadedFileTypes(OnboardingStepBindableModel bindableModel)
    {
        // Reads the FileType action of the field numbered DependentFieldId. With no fields the
        // result is "", and a field with no interface list gives null.
        string uploadedFiles = string.Empty;
        if (bindableModel != null && bindableModel.Fields != null && bindableModel.Fields.Count > 0)
        {
            var interfaceModel = bindableModel.Fields.Find(x => x.No.ToString() == DependentFieldId).ResInterfaceList;

            uploadedFiles = interfaceModel?.Find(x => x.Type == "FileType").Action;
        }
        return uploadedFiles;
    }

    /// <summary>
    /// Gets the uploaded file size.
    /// </summary>
    /// <param name="bindableModel">The bindable model.</param>
    /// <returns>
    /// Uploaded File Size
    /// </returns>
    public int GetUploadedFileSize(OnboardingStepBindableModel bindableModel)
    {
        // The default of 7 applies when the step has no fields or the field has no interface list.
        // Otherwise the FileSize action is parsed as an int; for example, "5" gives 5.
        int uploadedFiles = 7;
        if (bindableModel != null && bindableModel.Fields != null && bindableModel.Fields.Count > 0)
        {
            var resInterfaceList = bindableModel.Fields.Find(x => x.No.ToString() == DependentFieldId).ResInterfaceList;
            uploadedFiles = resInterfaceList != null ? int.Parse(resInterfaceList.Find(x => x.Type == "FileSize").Action) : 7;
        }
        return uploadedFiles;
    }

    /// <summary>
    /// Gets the compression size.
    /// </summary>
    /// <param name="bindableModel">The bindable model.</param>
    /// <returns>
    /// Compression Ratio.
    /// </returns>
    public int GetCompressionSize(OnboardingStepBindableModel bindableModel)
    {
        // Same lookup as GetUploadedFileSize, using the FileCompressionRatio entry and defaulting
        // to 90.
        int compressionRatio = 90;

        if (bindableModel != null && bindableModel.Fields != null && bindableModel.Fields.Count > 0)
        {
            var resInterfaceList = bindableModel.Fields.Find(x => x.No.ToString() == DependentFieldId).ResInterfaceList;
            compressionRatio = resInterfaceList != null ? int.Parse(resInterfaceList.Find(x => x.Type == "FileCompressionRatio").Action) : 90;
        }

        return compressionRatio;
    }

    /// <summary>
    /// Gets the custom photo size.
    /// </summary>
    /// <param name="bindableModel">The bindable model.</param>
    /// <returns>
    /// Photoysize.
    /// </returns>
    public int GetCustomPhotoSize(OnboardingStepBindableModel bindableModel)
    {
        // Same lookup, using the CustomPhotoSize entry and defaulting to 90.
        int photosize = 90;
        if (bindableModel != null && bindableModel.Fields != null && bindableModel.Fields.Count > 0)
        {
            var resInterfaceList = bindableModel.Fields.Find(x => x.No.ToString() == DependentFieldId).ResInterfaceList;
            photosize = resInterfaceList != null ? int.Parse(resInterfaceList.Find(x => x.Type == "CustomPhotoSize").Action) : 90;
        }

        return photosize;
    }

    /// <summary>
    /// Gets the name of the event.
    /// </summary>
    /// <param name="bindableModel">The bindable model.</param>
    /// <returns>
    /// EventName.
    /// </returns>
    public string GetEventName(OnboardingStepBindableModel bindableModel)
    {
        // Gives "" when the step has no fields and null when the dependent field or its interface
        // list is missing. Otherwise it returns the first SaveData action of that field.
        string eventName = string.Empty;

        if (bindableModel != null && bindableModel.Fields != null && bindableModel.Fields.Count > 0)
        {
            List<ResInterfaceModel> resInterfaceList = null;
            if (bindableModel.Fields.Exists(x => x.No.ToString() == DependentFieldId))
            {
                resInterfaceList = bindableModel.Fields.Find(x => x.No.ToString() == DependentFieldId).ResInterfaceList;
            }

            eventName = resInterfaceList != null ? resInterfaceList.Find(x => x.Type == "SaveData").Action : null;
        }

        return eventName;
    }

    /// <summary>
    /// Shows the indicator.
    /// </summary>
    /// <param name="isBusy">if set to <c>true</c> [is busy].</param>
    public void ShowIndicator(bool isBusy)
    {
        // Sets IsBusy directly on the calling thread, without the dispatcher used in
        // BindStepFields.
        IsBusy = isBusy;
    }

    /// <summary>
    /// Binds the login additional info data.
    /// </summary>
    private void BindLoginAdditionalInfoData()
    {
        // Each field first pushes zip code data to its dependents, then every field except dynamic
        // labels that has a mapping field is stored under that name via GetValue. Both steps
        // happen in one pass over Fields, so a dependent field listed before its ZIPCODE field is
        // read before the zip data reaches it.
        if (PopupStepData.Fields.Count > 0)
        {
            foreach (BaseBlockModel field in PopupStepData.Fields)
            {
                UpdateDependencies(field);
                if ((ControlTypes)Enum.Parse(typeof(ControlTypes), field.Type) != ControlTypes.DYNAMIC_LABEL
                    && !string.IsNullOrEmpty(field.MappingField))
                {
                    if (KeyValuePairs.ContainsKey(field.MappingField))
                    {
                        KeyValuePairs[field.MappingField] = GetValue(field);
                    }
                    else
                    {
                        KeyValuePairs.Add(field.MappingField, GetValue(field));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Binds the request advance payment data.
    /// </summary>
    private void BindRequestAdvancePaymentData()
    {
        if (PopupStepData.Fields.Count > 0)
        {
            foreach (BaseBlockModel field in PopupStepData.Fields)
            {

                // Only numeric fields are collected, keyed by MappingField, and GetValue returns
                // their Text.
                if ((ControlTypes)Enum.Parse(typeof(ControlTypes), field.Type) == ControlTypes.NUMERIC_FIELD)
                {                   
                    if (KeyValuePairs.ContainsKey(field.MappingField))
                    {
                        KeyValuePairs[field.MappingField] = GetValue(field);
                    }
                    else
                    {
                        KeyValuePairs.Add(field.MappingField, GetValue(field));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Updates the dependencies.
    /// </summary>
    /// <param name="field">The field.</param>
    private void UpdateDependencies(BaseBlockModel field)
    {
        // On a zip code field, DependentFieldId is a comma-separated list of field numbers, and
        // each dependent field's "hold" entry picks which zip property it receives. For example,
        // "7,8" with holds city and state puts Locality into field 7 and State into field 8. The
        // longitude case matches the string "longtitude" as written, and other hold values leave
        // the field unchanged.
        if ((ControlTypes)Enum.Parse(typeof(ControlTypes), field.Type) == ControlTypes.ZIPCODE
            && !string.IsNullOrEmpty(field.DependentFieldId))
        {
            string[] dependentList = field.DependentFieldId.Split(",");
            for (int i = 0; i < dependentList.Length; i++)
            {
                string dependentId = dependentList[i];
                var dependentField = PopupStepData.Fields.Find(a => a.No.ToString() == dependentId);
                string holdType = dependentField.ResInterfaceList.Find(x => x.Type == "hold").Action;
                if (holdType == "city")
                {
                    dependentField.Text = (field as MivarexZipcodeControlBlockModel).Locality;
                }
                else if (holdType == "state")
                {
                    dependentField.Text = (field as MivarexZipcodeControlBlockModel).State;
                }
                else if (holdType == "latitude")
                {
                    dependentField.Text = (field as MivarexZipcodeControlBlockModel).Latitude;
                }
                else if (holdType == "longtitude")
                {
                    dependentField.Text = (field as MivarexZipcodeControlBlockModel).Longitude;
                }
            }
        }
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <param name="field">The field.</param>
    /// <returns>
    /// Text value.
    /// </returns>
    private string GetValue(BaseBlockModel field)
    {
        string intialText = string.Empty;
        // Each control type maps to the text that represents it. Dropdowns give the selected
        // item's Id and radios the selected StaticData Id. Checkboxes and consents give "True" or
        // "False", zip codes their ZipCode and card views their CSV. Upload, radio collection,
        // label, button and unlisted types give "".
        switch ((ControlTypes)Enum.Parse(typeof(ControlTypes), field.Type))
        {
            case ControlTypes.TEXT_BOX:
                intialText = field.Text;
                break;
            case ControlTypes.NUMERIC_FIELD:
                intialText = field.Text;
                break;
            case ControlTypes.DROPDOWN:
                if (field.DropdownSelectedItem != null)
                {
                    intialText = field.DropdownSelectedItem.Id;
                }
                break;
            case ControlTypes.DATE_PICKER:
                intialText = field.Text;
                break;
            case ControlTypes.RADIO:
                if (field.StaticData.Exists(a => a.IsSelected))
                {
                    intialText = field.StaticData.Find(a => a.IsSelected).Id;
                }
                break;
            case ControlTypes.CHECK_BOX:
                intialText = field.IsChecked.ToString();
                break;
            case ControlTypes.SEARCH_CONSENT:
                intialText = field.IsChecked.ToString();
                break;
            case ControlTypes.MIVAREX_LABEL:
                intialText = field.Text;
                break;
            case ControlTypes.ZIPCODE:
                intialText = (field as MivarexZipcodeControlBlockModel)?.ZipCode;
                break;
            case ControlTypes.DYNAMIC_CARDVIEW:
                intialText = (field as MivarexSelectionViewBlockModel)?.SelectedValuesToCsV;
                break;
            case ControlTypes.NONE:
                intialText = field.Text;
                break;
            case ControlTypes.FILE_UPLOAD:
                break;
            case ControlTypes.RADIO_COLLECTION:
                break;
            case ControlTypes.DYNAMIC_LABEL:
                break;
            case ControlTypes.BUTTON:
                break;
        }
        return intialText;
    }
    
    /// <summary>
    /// Gets the tap command.
    /// </summary>
    /// <value>
    /// The value indicate the tap command.
    /// </value>
    public ICommand TapCommand => new Command<object>(async (url) =>
    {
        try
        {
            // The parameter is cast to string, and null or empty does nothing.
            string selectedUrl = (string)url;
            if (string.IsNullOrEmpty(selectedUrl))
            {
                return;
            }
            // A value containing the mail address literal checked here opens the mail composer,
            // addressed to the whole value, when composing is supported, and otherwise does
            // nothing. Any other value is opened with Launcher. Failures of either are only
            // logged.
            if (selectedUrl.Contains("privacy@company.example"))
            {
                if (Email.Default.IsComposeSupported)
                {

                    string[] recipients = new[] { selectedUrl };

                    var message = new EmailMessage
                    {
                        BodyFormat = EmailBodyFormat.PlainText,
                        To = new List<string>(recipients)
                    };

                    await Email.Default.ComposeAsync(message);
                }
            }
            else
            {
                await Launcher.OpenAsync(selectedUrl);
            }
        }
        catch (Exception ex)
        {
            Logger.LogException(ex);
        }
    });
}
