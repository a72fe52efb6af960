/*
 * Runs a payroll tax consent screen in steps. The user picks Yes or No, a document is registered
 * with that consent, the generated document is reviewed, a confirmation checkbox is ticked, and
 * the document is approved. Property setters feed into one another and into two button block
 * models: the apply button wraps ApplyCommand and the submit button wraps SubmitCommand. The
 * setters switch each button's visibility and its enabled or disabled styling. ApplyCommand stores
 * the registered document id in _payrollTaxId, and ReviewCommand and SubmitCommand both need it.
 * Prepare must run first, because it fills the Yes/No list and creates both button models, and the
 * setters only update models that already exist.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Enums;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.DocumentManagement;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Newtonsoft.Json.Linq;
using CalreTix.Core.Services.Interfaces;
using static CalreTix.BusinessLogic.Constants;
namespace CalreTix.Core.ViewModels.PayRoll
{
    public partial class PayrollTaxAddViewModel : BaseViewModel<bool, bool>
    {
        private readonly IColors _colors;
        private readonly IOnboardingService _onboardingService;
        private readonly IFileService _fileService;
        private readonly IUserProfileService _userProfileService;
        private readonly IExpensesService _expensesService;
        private string _selectedItem;
        private string _listConsent;
        private List<string> _listSource;
        /// <summary>
        /// Holds the raw Yes/No text chosen by the user; the flow compares it against the localized
        /// Yes and No strings.
        /// </summary>
        private string _selectedPayrollItem;
        private bool _isApplyEnable;
        private bool _checkbocChecked;
        private bool _isCheckboxEnabled;
        private bool _isButtonEnabled;
        private bool _isReviewDocument;
        private bool _isDocumentReviewed;
        private bool _isCancelExecuted;
        private bool _isDownloadVisible;
        private bool _isApplyVisibile;
        /// <summary>
        /// Id of the document registered by ApplyCommand. ReviewCommand and SubmitCommand both skip
        /// their work while it is null or empty.
        /// </summary>
        private string _payrollTaxId;
        /// <summary>
        /// Submit button model, created in Prepare. It is visible only while IsReviewDocument is
        /// true and gets the enabled style only while IsButtonEnabled is true.
        /// </summary>
        [ObservableProperty] private MivarexButtonControlBlockModel mivarexButtonControlBlockModelVm;
        /// <summary>
        /// Apply button model, created in Prepare. Its visibility follows IsApplyVisibile, and its
        /// style depends on whether the localized Yes or No is selected.
        /// </summary>
        [ObservableProperty] private MivarexButtonControlBlockModel mivarexApplyButtonControlBlockModelVm;
        /// <summary>
        /// Starts true so the Yes/No choice can be edited. ReviewCommand sets it false, and only
        /// the Ownbutton reset after a submission sets it back to true.
        /// </summary>
        private bool _isSelectedPayrollItemEnable = true;
        private Command _applyCommand;
        private Command _submitCommand;
        private Command<string> _selectedTopicCommand;
        private Command _closeButtonCommand;
        private Command _reviewCommand;
        private CustomTextBoxBlockModel _customTextBoxBlockModel;

        #region Constructor

        public PayrollTaxAddViewModel(IColors colors,
            IOnboardingService onboardingService, IFileService fileService,
            IExpensesService expensesService, IUserProfileService userProfileService,
            IServiceProvider serviceProvider) : base(colors, serviceProvider)
        {
            _colors = colors;
            _onboardingService = onboardingService;
            _fileService = fileService;
            _expensesService = expensesService;
            _userProfileService = userProfileService;
            // The header text is resolved once, at construction, from the localization service.
            Header = LocalizationService.GetLocalizedString("AddPayrollHeader");

        }

        #endregion

        #region Methods

        protected async override Task ReloadAsync()
        {
            // Reloading delegates to the base Initialize, which this class does not override.
            await Initialize();
        }

        #endregion

        #region Property

        public string SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
            }
        }

        public string ListConsent
        {
            get { return _listConsent; }
            set
            {
                _listConsent = value;

            }
        }

        public List<string> ListSource
        {
            get => _listSource;
            set => SetProperty(ref _listSource, value);
        }

        /// <summary>
        /// Any change of choice restarts the flow: the apply stage returns, the review flags and
        /// the checkbox are cleared, and apply is enabled only for the localized Yes or No.
        /// Example: Prepare assigns an empty string, so IsApplyEnable becomes false.
        /// </summary>
        public string SelectedPayrollItem
        {
            get => _selectedPayrollItem;
            set
            {
                SetProperty(ref _selectedPayrollItem, value);
                IsApplyVisibile = true;
                IsReviewDocument = false;
                IsDocumentReviewed = false;
                CheckbocChecked = false;
                IsApplyEnable = SelectedPayrollItem == LocalizationService.GetLocalizedString("Yes") || SelectedPayrollItem == LocalizationService.GetLocalizedString("No");

                // Null on the first Prepare, because Prepare assigns this property before it
                // builds the model; in that case the style update is skipped.
                if (MivarexApplyButtonControlBlockModelVm != null)
                {
                    if (SelectedPayrollItem == LocalizationService.GetLocalizedString("Yes") || SelectedPayrollItem == LocalizationService.GetLocalizedString("No"))
                    {
                        MivarexApplyButtonControlBlockModelVm.IsPrimaryButtonVisible = true;
                        MivarexApplyButtonControlBlockModelVm.ButtonType = ButtonType.PrimaryOrangeButton;
                    }
                    else
                    {
                        MivarexApplyButtonControlBlockModelVm.IsPrimaryButtonVisible = false;
                        MivarexApplyButtonControlBlockModelVm.ButtonType = ButtonType.DisabledButton;
                    }
                }

                // IsValidationSuccess is computed from SelectedPayrollItem and has no setter, so
                // its change notification has to be raised here.
                RaisePropertyChanged(nameof (IsValidationSuccess));
            }
        }

        public bool IsApplyEnable
        {
            get => _isApplyEnable;
            set => SetProperty(ref _isApplyEnable, value);
        }

        public bool IsSelectedPayrollItemEnable
        {
            get => _isSelectedPayrollItemEnable;
            set { SetProperty(ref _isSelectedPayrollItemEnable, value); }

        }

        /// <summary>
        /// True for any non-empty selection, including text other than the localized Yes or No.
        /// </summary>
        public bool IsValidationSuccess => IsValid();

        private bool IsValid()
        {

            return !string.IsNullOrEmpty(SelectedPayrollItem);
        }
        /// <summary>
        /// The submit button needs the checkbox ticked and the document reviewed. This setter and
        /// IsDocumentReviewed apply the same rule, so whichever of the two changes last decides the
        /// button style.
        /// </summary>
        public bool CheckbocChecked
        {
            get => _checkbocChecked;
            set
            {
                SetProperty(ref _checkbocChecked, value);
                IsButtonEnabled = CheckbocChecked && IsDocumentReviewed;

                if (MivarexButtonControlBlockModelVm != null)
                {
                    if (IsButtonEnabled)
                    {
                        MivarexButtonControlBlockModelVm.IsPrimaryButtonVisible = true;
                        MivarexButtonControlBlockModelVm.ButtonType = ButtonType.PrimaryOrangeButton;
                    }
                    else
                    {
                        MivarexButtonControlBlockModelVm.IsPrimaryButtonVisible = false;
                        MivarexButtonControlBlockModelVm.ButtonType = ButtonType.DisabledButton;
                    }
                }
            }
        }


        /// <summary>
        /// Set only from IsDocumentReviewed in this class, so the checkbox becomes usable once a
        /// review has succeeded.
        /// </summary>
        public bool IsCheckboxEnabled
        {
            get { return _isCheckboxEnabled; }
            set { SetProperty(ref _isCheckboxEnabled, value); }
        }
        public bool IsButtonEnabled
        {
            get { return _isButtonEnabled; }
            set
            {
                SetProperty(ref _isButtonEnabled, value);
                RaisePropertyChanged(nameof(IsButtonEnabled));
            }
        }
        /// <summary>
        /// Marks the stage after a successful registration. Its value is copied to the submit
        /// button model's visibility.
        /// </summary>
        public bool IsReviewDocument
        {
            get => _isReviewDocument;
            set
            {

                SetProperty(ref _isReviewDocument, value);
                RaisePropertyChanged(nameof(IsReviewDocument));
                // The model is still null when Prepare first assigns this property, so the
                // visibility is taken from the model's initializer instead.
                if (MivarexButtonControlBlockModelVm != null)
                {
                    MivarexButtonControlBlockModelVm.IsVisible = IsReviewDocument;
                }
            }
        }
        /// <summary>
        /// Also drives IsCheckboxEnabled. When it turns false (a new choice, or a failed review),
        /// the checkbox is disabled and the submit button is disabled too.
        /// </summary>
        public bool IsDocumentReviewed
        {
            get => _isDocumentReviewed;
            set
            {
                SetProperty(ref _isDocumentReviewed, value);
                IsButtonEnabled = CheckbocChecked && IsDocumentReviewed;
                IsCheckboxEnabled = IsDocumentReviewed;
                if (MivarexButtonControlBlockModelVm != null)
                {
                    if (IsButtonEnabled)
                    {
                        MivarexButtonControlBlockModelVm.IsPrimaryButtonVisible = true;
                        MivarexButtonControlBlockModelVm.ButtonType = ButtonType.PrimaryOrangeButton;
                    }
                    else
                    {
                        MivarexButtonControlBlockModelVm.IsPrimaryButtonVisible = false;
                        MivarexButtonControlBlockModelVm.ButtonType = ButtonType.DisabledButton;
                    }
                }
            }
        }

        /// <summary>
        /// Set to true only just before ColseWindow closes the screen.
        /// </summary>
        public bool IsCancelExecuted
        {
            get => _isCancelExecuted;
            set { SetProperty(ref _isCancelExecuted, value); }
        }
        public bool IsDownloadVisible
        {
            get => _isDownloadVisible;
            set { SetProperty(ref _isDownloadVisible, value); }
        }
        public bool IsApplyVisibile
        {
            get => _isApplyVisibile;
            set
            {
                // The model update is skipped while the model is null; on the first Prepare the
                // value comes from the model's initializer instead.
                SetProperty(ref _isApplyVisibile, value);

                if (MivarexApplyButtonControlBlockModelVm != null)
                    MivarexApplyButtonControlBlockModelVm.IsVisible = IsApplyVisibile;
            }
        }
        #endregion

        #region Function

        /// <summary>
        /// Decides what happens when the close button is tapped, depending on how far the flow has
        /// progressed.
        /// </summary>
        private async Task ColseWindow()
        {
            // Once the document has been reviewed, closing only shows a reminder to complete the
            // submission. The popup's result is not read, so the screen stays open.
            if (IsDocumentReviewed == true)
            {
                var popupParamsValue = new DialogViewParameterModel(null,
                    TypeButton.Cancel_Submit, string.Empty,
                    LocalizationService.GetLocalizedString("PayrollCompleteSubmission"), "");

                await NavigationService.ShowPopupAsync<DialogViewModel>(
                    viewModel => viewModel.Prepare(popupParamsValue), new PopupClear
                    {
                        ReturnData = ReturnButton.OK
                    });
            }
            else if (IsReviewDocument == true)
            {
                // During review, before the document has been reviewed, closing asks for
                // confirmation. The screen closes only when the popup returns
                // ReturnButton.OK_Cancel.
                var popupParamsValue = new DialogViewParameterModel(null,
                    TypeButton.OK_Cancel, string.Empty,
                    LocalizationService.GetLocalizedString("PayrollExitConfirmation"), "");

                var popupResult = await NavigationService.ShowPopupAsync<DialogViewModel>(
                    viewModel => viewModel.Prepare(popupParamsValue), new PopupClear
                    {
                        ReturnData = ReturnButton.OK
                    });

                if (popupResult is ReturnButton.OK_Cancel)
                {
                    IsCancelExecuted = true;
                    await Task.Delay(1000);
                    // Closes with true as the screen's bool result. The details screen checks this
                    // result after navigating here and reloads its list when it is true.
                    await NavigationService.Close(this, true);
                }
            }
            else
            {
                // No document is registered yet, so the screen closes at once with the same true
                // result.
                IsCancelExecuted = true;

                await NavigationService.Close(this, true);
            }
        }
        #endregion

        #region Command
        /// <summary>
        /// Registers a document for the chosen consent. The consent flag is true only for the
        /// localized Yes, and the service's text reply is parsed as a JSON object.
        /// </summary>
        public Command ApplyCommand
        {
            get =>
                _applyCommand ??= new Command(async () =>
                {
                    IsBusy = true;
                    // Cleared first, so an id from an earlier attempt does not survive a failed or
                    // empty registration.
                    _payrollTaxId = string.Empty;
                    try
                    {
                        var bTaxConsent = SelectedPayrollItem == LocalizationService.GetLocalizedString("Yes");
                        var registerDocumentResult = JObject.Parse(await _onboardingService.RegisterDocument(bTaxConsent));
                        // A reply with a value under the statically imported Id key moves to
                        // review: apply is hidden and submit is shown. Any other reply keeps the
                        // apply stage.
                        if (registerDocumentResult != null && registerDocumentResult.HasValues && registerDocumentResult[Id] != null)
                        {
                            _payrollTaxId = registerDocumentResult[Id].ToString();
                            IsApplyVisibile = false;
                            IsReviewDocument = true;
                        }
                        else
                        {
                            IsApplyVisibile = true;
                            IsReviewDocument = false;
                        }
                    }
                    catch (Exception e)
                    {
                        // A parse or service failure is only logged. The visibility flags keep
                        // their previous values, and _payrollTaxId stays empty.
                        Logger.LogException(e);
                    }
                    finally
                    {
                        IsBusy = false;
                    }

                });
        }

        /// <summary>
        /// Does nothing unless a registered id exists. It approves the document and, for a No
        /// choice only, also registers salary data with false.
        /// </summary>
        public Command SubmitCommand
        {
            get =>
                _submitCommand ??= new Command(async () =>
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(_payrollTaxId))
                        {
                            IsBusy = true;
                            await _onboardingService.ApproveDocument(_payrollTaxId);
                            if (SelectedPayrollItem == LocalizationService.GetLocalizedString("No"))
                            {
                                await _onboardingService.RegisterSalaryData(false);
                            }

                            // Busy is cleared before the popup is awaited, so it is not set while
                            // the user reads the popup. The catch clears it as well because this
                            // command has no finally.
                            IsBusy = false;
                            var popupParamsValue = new DialogViewParameterModel(null,
                                TypeButton.OwnText, LocalizationService.GetLocalizedString("Success"),
                                LocalizationService.GetLocalizedString("payrollSuccess"), "");

                            var popupResult = await NavigationService.ShowPopupAsync<DialogViewModel>(
                                viewModel => viewModel.Prepare(popupParamsValue), new PopupClear
                                {
                                    ReturnData = ReturnButton.OK_Submit
                                });
                            Analytics.LogAnalytics("payrolltax_submit");
                            // Ownbutton resets the screen for a new choice. Assigning an empty
                            // selection also clears both review flags and disables the apply
                            // button.
                            if (popupResult is ReturnButton.Ownbutton)
                            {
                                IsSelectedPayrollItemEnable = true;
                                IsApplyVisibile = true;
                                IsReviewDocument = false;
                                IsDownloadVisible = false;
                                SelectedPayrollItem = string.Empty;
                                CheckbocChecked = false;
                                RaiseAllPropertiesChanged();
                            }

                            // OK waits one second, reloads the user profile, and then clears
                            // navigation to the dashboard.
                            if (popupResult is ReturnButton.OK)
                            {
                                await Task.Delay(1000);
                                await _userProfileService.GetUserProfileAsync("Reload");
                                await NavigationService.NavigateClearWithReload<DashboardViewModel>();
                            }

                        }
                    }
                    catch (Exception e)
                    {
                        // A failure in approval, salary registration, profile reload or navigation
                        // is logged and shown in the error view.
                        IsBusy = false;
                        Logger.LogException(e);
                        ShowErrorView(e);
                    }
                });
        }

        public Command<string> SelectedTopicCommand
        {
            get =>
                _selectedTopicCommand ??= new Command<string>((string selected) =>
                {
                    // Routes the tapped Yes/No text through SelectedPayrollItem, so choosing a
                    // topic triggers the same stage reset as any other change.
                    SelectedPayrollItem = selected;
                });
        }
        public Command CloseButtonCommand
        {
            get =>
                _closeButtonCommand ??= new Command(async () =>
                    await ColseWindow());
        }

        /// <summary>
        /// Locks the Yes/No choice, then generates and opens the document. Once a review has
        /// succeeded, later taps lock the choice and return without doing anything else.
        /// </summary>
        public Command ReviewCommand
        {
            get =>
                _reviewCommand ??= new Command(async () =>
                {
                    IsSelectedPayrollItemEnable = false;

                    if (IsDocumentReviewed == true)
                    {
                        return;
                    }
                    Logger.Log("Enter", nameof(ReviewCommand));
                    try
                    {
                        IsBusy = true;
                        if (string.IsNullOrEmpty(_payrollTaxId))
                        {
                            // Returns when no document is registered; the finally still clears
                            // IsBusy and logs the exit.
                            return;
                        }
                        await _onboardingService.GenerateDocument(_payrollTaxId);
                        // The reviewed flag is set after generation and before the download, which
                        // enables the checkbox. If the download or opening throws, the catch sets
                        // it back to false.
                        IsDocumentReviewed = true;

                        var documentDownloadResult = await _expensesService.DocumentDownloadAsync(_payrollTaxId);
                        // iOS shows the file in an in-app preview page. Other platforms pass the
                        // decoded Base64 bytes to the file service to save and open.
                        if (DeviceInfo.Platform == DevicePlatform.iOS)
                        {
                            // The extension keeps its dot: a name of report.pdf gives .pdf. A name
                            // without a dot makes LastIndexOf return -1, Substring then throws,
                            // and the catch undoes the review.
                            var previewData = new CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay.AttachmentModel
                            {
                                FileName = documentDownloadResult.Name,
                                FileExtension = documentDownloadResult.Name.Substring(documentDownloadResult.Name.LastIndexOf('.')),
                                File = Convert.FromBase64String(documentDownloadResult.Content),
                            };

                            await NavigationService.Navigate<DocumentPreviewViewModel, CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay.AttachmentModel>(previewData);
                        }
                        else
                        {
                            await _fileService.SaveAndOpenFileAsync(Convert.FromBase64String(documentDownloadResult.Content),
                                documentDownloadResult.Name);
                        }
                        IsBusy = false;
                    }
                    catch (Exception e)
                    {
                        // Clearing the flag disables the checkbox and the submit button, so the
                        // user has to tap review again.
                        IsDocumentReviewed = false;
                        ShowErrorView(e);

                        Logger.LogException(e);
                    }
                    finally
                    {
                        IsBusy = false;
                        Logger.Log("Exit", nameof(ReviewCommand));
                    }
                });
        }
        #endregion

        public CustomTextBoxBlockModel CustomTextBoxBlockModel
        {
            get { return _customTextBoxBlockModel; }
            set => SetProperty(ref _customTextBoxBlockModel, value);
        }

        /// <summary>
        /// A query carrying ReturnValue sets IsAvoidReload and skips the base handling. A null or
        /// empty query is ignored completely and never reaches the base.
        /// </summary>
        public override void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            if (query != null && query.Count > 0)
            {
                if (query.ContainsKey("ReturnValue"))
                {
                    IsAvoidReload = true;
                    return;
                }

                base.ApplyQueryAttributes(query);
            }
        }
        /// <summary>
        /// Resets every flag to the first stage before building the button models, so on first
        /// entry the setters skip the model updates and the models start from these values.
        /// </summary>
        public override void Prepare(bool parameter)
        {
            ListSource = new List<string>
            {
                LocalizationService.GetLocalizedString("Yes"),
                LocalizationService.GetLocalizedString("No"),
            };

            IsApplyVisibile = true;
            IsReviewDocument = false;
            IsDownloadVisible = false;
            SelectedPayrollItem = string.Empty;
            CheckbocChecked = false;
            IsApplyEnable = false;

            // The apply button starts visible but disabled; SelectedPayrollItem later switches its
            // style.
            MivarexApplyButtonControlBlockModelVm = new MivarexButtonControlBlockModel(_colors, null, LocalizationService, Logger)
            {
                ButtonName = LocalizationService.GetLocalizedString("ApplyAddPayroll"),
                PrimaryButtonTapCommand = ApplyCommand,
                ButtonType = ButtonType.DisabledButton,
                IsVisible = IsApplyVisibile
            };

            // The submit button starts disabled and hidden until ApplyCommand sets
            // IsReviewDocument to true.
            MivarexButtonControlBlockModelVm = new MivarexButtonControlBlockModel(_colors, null, LocalizationService, Logger)
            {
                ButtonName = LocalizationService.GetLocalizedString("SubmitAddPayroll"),
                PrimaryButtonTapCommand = SubmitCommand,
                ButtonType = ButtonType.DisabledButton,
                IsVisible = IsReviewDocument
            };
        }
    }
}
