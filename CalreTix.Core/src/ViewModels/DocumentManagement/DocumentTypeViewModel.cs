/*
 * Shows one document category's documents, grouped by document type, and lets the user search,
 * expand, delete, download, e-sign and upload. Prepare fetches the documents for the category's
 * source system, and PrepareDataSource attaches each one to its type entry. The grouped list is
 * then serialized into TempList. SearchDocumentName rebuilds the bound DocumentTypeList from that
 * snapshot on every search change, filtering each type's documents and updating the empty-state,
 * search-bar and expand flags. Delete, upload and e-sign reload the screen by calling Prepare
 * again with the parameter stored by the first Prepare, so Prepare must run before any command is
 * used.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Input;
using CalreTix.Core.Helpers;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.BusinessLogic.Models.Document;
using CalreTix.Core.Models.Parameters;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using Newtonsoft.Json;
using CalreTix.Core.Models.Bindable;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.Profile;
using CalreTix.BusinessLogic.Models;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Controls;

namespace CalreTix.Core.ViewModels.DocumentManagement
{
    /// <summary>
    /// View model for a single category's document list. Its state is set by Prepare and refreshed
    /// through SearchDocumentName. On iOS it forwards section expand and collapse changes through
    /// SizeChangedEvent.
    /// </summary>
    public class DocumentTypeViewModel : BaseViewModel<DocumentTypeParameterModel>
    {
        #region Fields
        private readonly IColors _colors;
        private readonly IDocumentService _documentService;
        private readonly IFileService _fileService;
        private readonly IEssentialsService _essentialsService;
        private readonly IConfigurationService _configurationService;
        /// <summary>
        /// Holds the signature URL last opened by GotoSignatureUrl. During the next
        /// PrepareDataSource pass, the first document whose SignatureUrl equals it clears the field
        /// and gets its info-icon visibility set.
        /// </summary>
        private string _eSignUrlOpened;
        /// <summary>
        /// ViewAppearing reads this flag; when it is true, the flag is reset and the screen is
        /// reloaded with Prepare.
        /// </summary>
        private bool _isBrowserOpened;
        /// <summary>
        /// Stops RemoveTheSizeChangedEvent from unhooking the same items twice. SearchDocumentName
        /// sets it back to false each time it hooks the iOS handlers onto new items.
        /// </summary>
        private bool _isEventsUnhooked = false;
        /// <summary>
        /// Category model from the last Prepare. Delete and download take the DocumentSourceSystem
        /// for their requests from its Item, and ReloadAsync takes the header text from it.
        /// </summary>
        private DocumentCatgoryItemBindableModel _documentCatgoryItemBindableModel;
        private string? _docTitle;
        private string? _collapseText;
        private bool _isCollapse;
        private bool _isDocumentReadonly;
        private string _docCategory;
        /// <summary>
        /// The bound collection is cleared and refilled in place rather than replaced, so views
        /// bound to DocumentTypeList keep the same instance.
        /// </summary>
        private readonly ObservableCollection<DocumentCatgoryItemBindableModel> _documentCategoryList = new();
        /// <summary>
        /// Holds every category entry built by PrepareDataSource, sorted by localized category
        /// name, including types without documents. This is the list handed to the upload screen.
        /// </summary>
        private List<DocumentCatgoryItemBindableModel> _docCategoryDetailList;
        /// <summary>
        /// Holds only the entries that have at least one document, in the order of the category
        /// details list.
        /// </summary>
        private List<DocumentCatgoryItemBindableModel> _docCategoryTypeList;
        private string _searchDocName;
        private bool _isRefreshed;
        private bool _isDataNotFound;
        private bool _isStatusCode400;
        private bool _isExceptionThrown;
        private bool _isDocumentDeleteClicked;
        public IUserProfileService _userProfileService;
        private string errorViewMessage;
        private string updatedDate;
        public string username;
        private bool isSearchBarVisible;
        private int dummyGridHeight;
        private bool isSignButtonVisible;
        private string _eSignDocumentFrameAutomationId;
        public string selectedCountryCode;
        /// <summary>
        /// Prepare assigns the same object to this public field and to the private
        /// documentTypeParameter below. Delete reads this field, while close, e-sign and the reload
        /// paths read the private one.
        /// </summary>
        public DocumentTypeParameterModel DocumentTypeParameter;
        // Variables
        private DocumentTypeParameterModel documentTypeParameter;
        /// <summary>
        /// Exposes the read-only backing collection. Its contents are always the filtered result
        /// written by SearchDocumentName.
        /// </summary>
        public ObservableCollection<DocumentCatgoryItemBindableModel> DocumentTypeList
        {
            get => _documentCategoryList;
        }
        public string Header
        {
            get => _docTitle;
            set => SetProperty(ref _docTitle, value);
        }
        public string CollapseText
        {
            get => _collapseText;
            set => SetProperty(ref _collapseText, value);
        }

        public bool IsCollapse
        {
            get => _isCollapse;
            set => SetProperty(ref _isCollapse, value);
        }
        public bool IsDocumentReadonly
        {
            get => _isDocumentReadonly;
            set => SetProperty(ref _isDocumentReadonly, value);
        }
        public string DocCategory
        {
            get => _docCategory;
            set => SetProperty(ref _docCategory, value);
        }
        public List<DocumentCatgoryItemBindableModel> DocCategoryDetailList
        {
            get => _docCategoryDetailList;
            set => SetProperty(ref _docCategoryDetailList, value);
        }
        public List<DocumentCatgoryItemBindableModel> DocCategoryTypeList
        {
            get => _docCategoryTypeList;
            set => SetProperty(ref _docCategoryTypeList, value);
        }
        /// <summary>
        /// The setter runs the search before storing the value and passes the new text in directly.
        /// The returned task is not awaited, so filtering may still be running after the setter
        /// returns.
        /// </summary>
        public string SearchDocName
        {
            get => _searchDocName;
            set
            {
                SearchDocumentName(value);
                SetProperty(ref _searchDocName, value);
            }
        }
        public bool IsRefreshed
        {
            get => _isRefreshed;
            set => SetProperty(ref _isRefreshed, value);
        }
        public bool IsDataNotFound
        {
            get => _isDataNotFound;
            set => SetProperty(ref _isDataNotFound, value);
        }
        public bool IsStatusCode400
        {
            get => _isStatusCode400;
            set => SetProperty(ref _isStatusCode400, value);
        }
        public bool IsExceptionThrown
        {
            get => _isExceptionThrown;
            set => SetProperty(ref _isExceptionThrown, value);
        }
        public bool IsDocumentDeleteClicked
        {
            get => _isDocumentDeleteClicked;
            set => SetProperty(ref _isDocumentDeleteClicked, value);
        }
        public string ErrorViewMessage
        {
            get => errorViewMessage;
            set => SetProperty(ref errorViewMessage, value);
        }
        public string UpdateDate
        {
            get => updatedDate;
            // A null assignment is ignored and keeps the previous date text.
            set
            {
                if (value != null)
                {
                    SetProperty(ref updatedDate, value);

                }

            }

        }
        /// <summary>
        /// These localized strings are looked up on every get. ViewAppearing raises change
        /// notifications for them so the labels pick up the current language.
        /// </summary>
        public string DocTypeNotFoundHeader => LocalizationService.GetLocalizedString("DocTypeNotFoundHeader");
        public string DocTypeNotFoundDesc => LocalizationService.GetLocalizedString("DocTypeNotFoundDesc");
        public string UploadText => LocalizationService.GetLocalizedString("Upload");
        public string SearchDocumentPlaceHolder => LocalizationService.GetLocalizedString("SearchDocumentPlaceHolder");
        /// <summary>
        /// JSON snapshot of the full grouped list made by Prepare. SearchDocumentName deserializes
        /// fresh copies from it on every search, so filtering never trims the lists held in the
        /// snapshot itself. Prepare clears it before rebuilding and on request errors.
        /// </summary>
        public string? TempList { get; set; }
        /// <summary>
        /// Set by SearchDocumentName to whether any category still has documents after filtering.
        /// </summary>
        public bool HasRow { get; set; }

        public bool IsSearchBarVisible
        {
            get => isSearchBarVisible;
            set => SetProperty(ref isSearchBarVisible, value);
        }

        public int DummyGridHeight
        {
            get => dummyGridHeight;
            set => SetProperty(ref dummyGridHeight, value);
        }

        public string EsignInfoIconText => LocalizationService.GetLocalizedString(LocalizationConstants.ESignInfo);

        public bool IsSignButtonVisible
        {
            get => isSignButtonVisible;
            set => SetProperty(ref isSignButtonVisible, value);
        }

        ICommand? _collapseCommand;

        /// <summary>
        /// A new Command is built on every get instead of being cached like the other commands. It
        /// shows the e-sign info text in a tooltip popup.
        /// </summary>
        public ICommand EsignInfoIconClickCommand =>
                    new Command(async () =>
                    {
                        string tooltipmessage = EsignInfoIconText;
                        var tooltipParam = new ToolTipViewParameterModel(tooltipmessage, false, true, false);
                        await NavigationService.ShowPopupAsync<ToolTipPageViewModel>(viewModel => viewModel.Prepare(tooltipParam), new PopupClear { ReturnData = ReturnButton.Ok });
                    });

        public string ESignDocumentFrameAutomationId
        {
            get => _eSignDocumentFrameAutomationId;
            set => SetProperty(ref _eSignDocumentFrameAutomationId, value);
        }

        public ICommand CollapseCommand
        {
            // This command toggles between expand all and collapse all by comparing the localized
            // label text. After Prepare the label is ExpandAll and IsCollapse is true. The first
            // tap makes IsCollapse false, opens every section with a spacer height of 100, and
            // switches the label to CollapseAll. The next tap reverses each step.
            get => _collapseCommand ??= new Command(async () =>
            {
                IsCollapse = CollapseText == LocalizationService.GetLocalizedString(LocalizationConstants.CollapseAll);
                await RaisePropertyChanged(nameof(IsCollapse));
                UpdateListItemIsCollapse(!IsCollapse);
                CollapseText = IsCollapse ? LocalizationService.GetLocalizedString(LocalizationConstants.ExpandAll) : LocalizationService.GetLocalizedString(LocalizationConstants.CollapseAll);
            });
        }


        ICommand? _closeCommand;

        public ICommand CloseCommand
        {
            get => _closeCommand ??= new Command(() =>
            {
                SearchDocName = string.Empty;
                // When this category is the only one, there is no category list to go back to, so
                // the stack is cleared to the country's home screen: US and CA use SelmeTec, all
                // others the dashboard.
                if (!documentTypeParameter.IsOnlyOneCategory)
                {
                    NavigationService.Close(this);
                }
                else
                {
                    if (documentTypeParameter.CountryCode == BusinessLogic.Constants.AppCountryCode.US ||
                    documentTypeParameter.CountryCode == BusinessLogic.Constants.AppCountryCode.CA)
                    {
                        NavigationService.NavigateClear<SelmeTecViewModel>();
                    }
                    else
                    {
                        NavigationService.NavigateClear<DashboardViewModel>();
                    }
                }
            });
        }

        /// <summary>
        /// Opens (true) or closes (false) every visible category section. It also sizes the spacer
        /// grid: 100 when sections are open and 7 when closed.
        /// </summary>
        public void UpdateListItemIsCollapse(bool isSelectedFilter)
        {
            if (isSelectedFilter)
            {
                DummyGridHeight = 100;
            }
            else
            {
                DummyGridHeight = 7;
            }
            foreach (var item in DocumentTypeList)
            {
                item.IsSectionSelected = isSelectedFilter;
            }
        }

        /// <summary>
        /// Setting this raises a change notification. The backing screenHeight starts from the
        /// display size worked out when the instance is created.
        /// </summary>
        public double ScreenHeight { get => screenHeight; set => SetProperty(ref screenHeight, value); }
        public string ErrorHeader => LocalizationService.GetLocalizedString(LocalizationConstants.DocTypeNotFoundHeader);
        public string? ErrorDescription { get; set; }
        public bool ShowExpand { get; set; }
        ICommand? _navigateToUploadCommand;
        public ICommand NavigateToUploadCommand
        {
            // Sends the full category list to the upload screen. Only when the result reports
            // Uploaded is the base re-initialized and Prepare rerun with the stored parameter.
            // Prepare is async void, so the command does not wait for that reload to finish.
            get => _navigateToUploadCommand ??= new Command(async () =>
            {
                var result = await NavigationService.Navigate<UploadDocumentViewModel, List<DocumentCatgoryItemBindableModel>, UploadResultParameters>(DocCategoryDetailList);
                if (result != null && result.Uploaded)
                {
                    await Initialize();
                    Prepare(documentTypeParameter);
                }
            });
        }

        ICommand? _searchWithDocName;
        /// <summary>
        /// Re-runs the filter with the current search text. This is the same path the SearchDocName
        /// setter takes on every change.
        /// </summary>
        public ICommand SearchWithDocName => _searchWithDocName ??= new Command(async () => await SearchDocumentName(SearchDocName));

        Command<DocumentList>? _deleteDocumentCommand;
        public Command<DocumentList> DeleteDocumentCommand
        {
            get => _deleteDocumentCommand ??= new Command<DocumentList>(async (selectedItem) => await DeleteDocumentDetails(selectedItem));
        }

        Command<DocumentList>? _downloadDocument;        
        public Command<DocumentList> DownloadDocument
        {
            get => _downloadDocument ??= new Command<DocumentList>(async (docData) => await DownloadDocumentDetails(docData));
        }


        Command<DocumentList>? _eSignCommand;
        public Command<DocumentList> ESignCommand
        {
            // A document whose IsBrowserOpened is already true is ignored. Otherwise two analytics
            // events are logged and the flow branches: with a signature URL, the browser opens and
            // the item is marked opened; without one, PL and NL users see a missing-link dialog,
            // and every other country sees the general e-sign description.
            get => _eSignCommand ??= new Command<DocumentList>(
                async (documentData) =>
                {
                    if (documentData != null && documentData.IsBrowserOpened)
                    {
                        return;
                    }
                    Analytics.LogAnalytics(AnalyticsConstants.DocumentOfficeSignInit,
                        new Dictionary<string, object>
                        {
                        {"Country", Analytics.UserRegion },
                        {AppTileNames.ESignInitiated, "1" },
                        });
                    Analytics.LogAnalytics("ESignCommand",
                        new Dictionary<string, object>
                        {
                        {"Country", Analytics.UserRegion },
                        {AppTileNames.ESignInitiated, "1" },
                        });
                    if (documentData != null && !string.IsNullOrEmpty(documentData.SignatureUrl))
                    {
                        await GotoSignatureUrl(documentData.SignatureUrl);
                        // This is set only after GotoSignatureUrl returns. By then that method has
                        // already started a Prepare reload, which builds new document items from
                        // the service.
                        documentData.IsBrowserOpened = true;
                        Analytics.LogAnalytics(AnalyticsConstants.DocumentOfficeSign);
                    }
                    else if (AppCountryCode.PL == documentTypeParameter.CountryCode || AppCountryCode.NL == documentTypeParameter.CountryCode)
                    {
                        var dialogParam = new DialogViewParameterModel(null, TypeButton.Ok, LocalizationService.GetLocalizedString(LocalizationConstants.ESignLinkMissing),
                           LocalizationService.GetLocalizedString(LocalizationConstants.PleaseContactManpowerConsultant), string.Empty);
                        await NavigationService.ShowPopupAsync<DialogViewModel>(viewModel => viewModel.Prepare(dialogParam),
                                                                            new PopupClear { ReturnData = ReturnButton.Ok });
                    }
                    else
                    {
                        var dialogParam = new DialogViewParameterModel(null, TypeButton.Ok, string.Empty,
                                                        LocalizationService.GetLocalizedString(LocalizationConstants.ESignDescription), string.Empty);
                        await NavigationService.ShowPopupAsync<DialogViewModel>(viewModel => viewModel.Prepare(dialogParam),
                                                                            new PopupClear { ReturnData = ReturnButton.Ok });
                    }
                }
            );
        }
        public bool ShowUpload { get; set; }

        public event EventHandler SizeChangedEvent;


        /// <summary>
        /// Pixel height divided by density gives device-independent units. For example, 2400 px at
        /// density 3.0 gives 800, and Prepare then sets ScrollViewHeight to 800 - 280 = 520. The
        /// value is read once, when the instance is created.
        /// </summary>
        double screenHeight = DeviceDisplay.Current.MainDisplayInfo.Height / DeviceDisplay.Current.MainDisplayInfo.Density;

        public double ScrollViewHeight { get => scrollViewHeight; set => SetProperty(ref scrollViewHeight, value); }
        private double scrollViewHeight;

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public DocumentTypeViewModel(IColors colors,
            IDocumentService documentService,
            IFileService fileService,
            IConfigurationService configurationService,
            IEssentialsService essentialsService,
            IServiceProvider serviceProvider,
            IUserProfileService userProfileService) : base(colors, serviceProvider)
        {
            // Stores the injected services and sets the starting collapse state and error header.
            Logger.Log(LogConstants.ENTRY, LogConstants.DOCUMENTTYPEVIEWMODEL_CONSTRUCTOR, null);
            _colors = colors;
            _documentService = documentService;
            _fileService = fileService;
            _essentialsService = essentialsService;
            _configurationService = configurationService;
            IsCollapse = true;
            // Writing the backing field directly skips the SearchDocName setter. The setter would
            // otherwise run a search before Prepare has loaded anything.
            _searchDocName = string.Empty;
            ModuleName = LogConstants.DOCUMENTS_MODULE;
            _userProfileService = userProfileService;
            ErrorViewMessage = LocalizationService.GetLocalizedString(LocalizationConstants.DocTypeNotFoundHeader);
            Logger.Log(LogConstants.EXIT, LogConstants.DOCUMENTTYPEVIEWMODEL_CONSTRUCTOR, null);
        }


        #endregion
        private async Task<string?> Getusername()
        {
            // Builds "FirstName LastName" from the profile. A null profile or any exception
            // returns an empty string instead.
            try
            {
                var response = await _userProfileService.GetUserProfileAsync("Retain", false, false);

                return response is not null
                    ? $"{response.FirstName} {response.LastName}"
                    : string.Empty;
            }
            catch (Exception exception)
            {
                Logger.Log(exception);
                return string.Empty;
            }
        }
        #region Public Methods

        /// <summary>
        /// Called when [prepare].
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public override async void Prepare(DocumentTypeParameterModel parameter)
        {
            // Loads the category's documents and rebuilds the screen, and every reload path reruns
            // it. As an async void override, callers continue at its first await. HTTP and
            // authentication failures leave an empty list with the search bar and upload hidden;
            // other failures go through the token handler and then the error view.
            Logger.Log(LogConstants.ENTRY, LogConstants.PREPARE, null);
            // The base is initialized first, so the services used below, such as SqLiteService and
            // LocalizationService, are ready.
            await base.Initialize();
            ScrollViewHeight = screenHeight - 280;
            // Clearing the search text runs SearchDocumentName through the setter. That search
            // uses whatever snapshot TempList still holds from an earlier load.
            SearchDocName = string.Empty;
            try
            {
                IsBusy = true;
                username = await Getusername();
                // The country is read from local storage each time. PrepareDataSource uses the
                // code to pick the PL contract-label layout.
                SelectedAppCountryData = await SqLiteService.GetSelectedAppCountry();
                selectedCountryCode = SelectedAppCountryData.CountryCode;
                DocumentTypeList.Clear();
                documentTypeParameter = parameter;
                DocumentTypeParameter = parameter;
                _documentCatgoryItemBindableModel = new DocumentCatgoryItemBindableModel();
                _documentCatgoryItemBindableModel = parameter.DocumentCatgoryItemBindableModel;

                // When the category is the only one, the header is the generic document title;
                // otherwise it is the localized category name.
                if (documentTypeParameter.IsOnlyOneCategory)
                {
                    Header = LocalizationService.GetLocalizedString(LocalizationConstants.DocumentTitle);
                }
                else
                {
                    Header = parameter.DocumentCatgoryItemBindableModel.DocumentCategory;
                }
                // The caller's parameter object is mutated here. Its Item document lists are
                // reset, so each Prepare starts from empty lists before the service data is
                // attached.
                parameter.DocumentCatgoryItemBindableModel.Item.DocumentLists = new List<DocumentList>();
                parameter.DocumentCatgoryItemBindableModel.Item.DeletedDocumentLists = new List<DocumentList>();
                List<DocumentList> documentlist = new();
                await Task.Delay(300);
                // The source system is upper-cased for the request. If DocumentSourceSystem is
                // null, this call throws and the general catch handles it.
                var viewResponse = await _documentService.GetDocumentList(parameter.DocumentCatgoryItemBindableModel.Item.DocumentSourceSystem.ToUpper());
                if (viewResponse != null && viewResponse.Documents.Count > 0)
                {
                    // Ordering by PendingSignature descending puts documents waiting for a
                    // signature first, since true sorts after false. Otherwise the service order
                    // is kept because the sort is stable.
                    var eSignDocuments = viewResponse.Documents.OrderByDescending(a => a.PendingSignature);
                    if (eSignDocuments != null && eSignDocuments.Any())
                    {
                        documentlist.AddRange(eSignDocuments);
                    }
                }
                TempList = string.Empty;
                // Read-only mode is taken from the first category detail entry only. An empty
                // details list gives false.
                IsDocumentReadonly = parameter.DocumentCatgoryItemBindableModel.DocumentCategoryDetailsList.Count > 0 && parameter.DocumentCatgoryItemBindableModel.DocumentCategoryDetailsList[0].IsReadOnly;

                // PrepareDataSource returns only the types that have at least one matching
                // document.
                var items = PrepareDataSource(parameter.DocumentCatgoryItemBindableModel.DocumentCategoryDetailsList, documentlist);
                DocumentTypeList.Clear();
                foreach (var item in items)
                {
                    DocumentTypeList.Add(item);
                }

                OpenFirstItemInExpander(DocumentTypeList);


                // Serialized after the first section is opened. The search that follows rebuilds
                // DocumentTypeList from this snapshot with the current search text, so the
                // displayed items are deserialized copies, not the objects just added.
                TempList = JsonConvert.SerializeObject(DocumentTypeList);
                await SearchDocumentName(SearchDocName);

                // Upload is offered only when the category is not read-only. The "not found"
                // description, which mentions uploading, is shown only in that case.
                ShowUpload = !IsDocumentReadonly;
                await RaisePropertyChanged(nameof(ShowUpload));
                ErrorDescription = ShowUpload ? LocalizationService.GetLocalizedString(LocalizationConstants.DocTypeNotFoundDesc) : string.Empty;
                await RaisePropertyChanged(nameof(ErrorDescription));

                DocCategory = parameter.DocumentCatgoryItemBindableModel.DocumentCategory;

                // The collapse state and label are reset so CollapseCommand starts again from the
                // ExpandAll label.
                IsCollapse = true;
                CollapseText = IsCollapse ? LocalizationService.GetLocalizedString(LocalizationConstants.ExpandAll) : LocalizationService.GetLocalizedString(LocalizationConstants.CollapseAll);
                await RaisePropertyChanged(nameof(IsCollapse));

                await RaisePropertyChanged(nameof(Header));
                IsBusy = false;
            }
            catch (CustomHttpRequestException e)
            {
                IsBusy = false;
                DocumentTypeList.Clear();
                HasRow = false;
                IsSearchBarVisible = false;
                ShowUpload = false;
                IsStatusCode400 = true;
                TempList = string.Empty;
                await SearchDocumentName(SearchDocName);
                await RaisePropertyChanged(nameof(HasRow));
                await RaisePropertyChanged(nameof(ShowUpload));
            }
            catch (ServiceAuthenticationException e)
            {
                IsBusy = false;
                DocumentTypeList.Clear();
                HasRow = false;
                IsSearchBarVisible = false;
                ShowUpload = false;
                IsStatusCode400 = true;
                TempList = string.Empty;
                await SearchDocumentName(SearchDocName);
                await RaisePropertyChanged(nameof(HasRow));
                await RaisePropertyChanged(nameof(ShowUpload));
                Logger.LogException(e);
            }
            catch (Exception ex)
            {
                // If the token handler deals with the exception, the method returns without
                // setting the error flags.
                if (await HandleTokenRequiredException(ex))
                {
                    return;
                }
                IsExceptionThrown = true;
                ShowErrorView(ex);
            }
            finally
            {
                Logger.Log(LogConstants.EXIT, LogConstants.PREPARE, null);
            }

        }

        /// <summary>
        /// Raises SizeChangedEvent when a category section expands or collapses. SearchDocumentName
        /// hooks this handler only on iOS.
        /// </summary>
        void DocumentCatgoryItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DocumentCatgoryItemBindableModel.IsSectionSelected))
            {
                SizeChangedEvent.Invoke(this, null);
            }
        }
        /// <summary>
        /// remove size changed event for ios
        /// </summary>
        public void RemoveTheSizeChangedEvent()
        {
            if (DeviceInfo.Platform == DevicePlatform.iOS && !_isEventsUnhooked)
            {
                if (DocumentTypeList != null && DocumentTypeList.Count > 0)
                {
                    foreach (var item in DocumentTypeList)
                    {
                        if (item != null)
                        {
                            item.PropertyChanged -= DocumentCatgoryItem_PropertyChanged;
                        }
                    }
                    _isEventsUnhooked = true;
                }
            }
        }
        protected override async Task ReloadAsync()
        {
            // Unlike Prepare, this always uses the stored category name for the header and ignores
            // IsOnlyOneCategory.
            Logger.Log(LogConstants.ENTRY, LogConstants.RELOAD_ASYNC, null);
            await base.Initialize();
            Header = _documentCatgoryItemBindableModel.DocumentCategory;
            Logger.Log(LogConstants.EXIT, LogConstants.RELOAD_ASYNC, null);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// To format the input dates according to the given format
        /// </summary>
        /// <param name="date">Date</param>
        /// <returns>Formatted date</returns>
        private DateTime Formatedates(string date)
        {
            var formats = new[]
            {
                "MM/dd/yyyy hh:mm:ss tt",
                "dd/MM/yyyy",
                "M/dd/yyyy hh:mm:ss tt",
                "M/d/yyyy hh:mm:ss tt",
                "yyyy-MM-ddTHH:mm:ss",
                "dd-MM-yyyy",
                "dddd, MMM dd", // Monday, Jan 08
                "dd MMM yyyy", // 11 Jan 2019
                "dd MMMM yyyy", // 11 January 2019
                "MMMM", // February
                "MMMM yyyy", // June 2019
                "MMMM yyyy", // April 2019
                "MMM yyyy", // Dec 2018
                "HH:mm", // 13:55
                "HH:mm:ss", // 06:59:05
                "yyyy-MM-dd", // 2019-08-09
                "MM-yyyy", //08-2019
                "yyyy-MM-ddTHH:mm:ss.fff",
                "yyyy-MM-ddTHH:mm:ss",
                "yyyy-MM-ddTHH:mm:ss.ff",
                "MM/dd/yyyy",
                "MM/d/yyyy",
                "M/dd/yyyy",
                "M/d/yyyy",
                "dd/MM/yyyy hh:mm:sstt",
                "dd/MM/yyyy hh:mm:ss tt",
                "dd/MM/yyyy h:mm:sstt",
                "MM/dd/yyyy h:mm:sstt",
                "MM/dd/yyyy h:mm:ss tt",
                "MM/dd/yyyy hh:mm:ss",
                "MM/dd/yyyy h:mm:ss",
                "dd/MM/yyyy hh:mm:ss",
                "dd/MM/yyyy h:mm:ss",
                "dd-MM-yyyy HH:mm:ss",
                "d/M/yyyy",
                "dd.MM.yyyy"
            };
            
            // The success flag is ignored. Callers recognize a failed parse by the
            // DateTime.MinValue result.
            DateTime.TryParseExact(date, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var result);
            return result;
        }

        /// <summary>
        /// To display the collapsible view in UI
        /// </summary>
        /// <param name="items">List of Document categories</param>
        /// <param name="documentList">List of Documents</param>
        /// <returns>List of <seealso cref="DocumentCatgoryItemBindableModel"/></returns>
        private List<DocumentCatgoryItemBindableModel> PrepareDataSource(List<DocumentCategoryDetails> items, List<DocumentList> documentList)
        {
            Logger.Log(LogConstants.ENTRY, LogConstants.PREPARESDATASOURCE, null);
            DocCategoryDetailList = new List<DocumentCatgoryItemBindableModel>();
            DocCategoryTypeList = new List<DocumentCatgoryItemBindableModel>();
            DocCategoryDetailList.Clear();
            DocCategoryTypeList.Clear();

            // Surrounds the localized "To" word with spaces and lower-cases it. For example, "To"
            // becomes " to ", giving ranges such as "01/02/2020 to 31/12/2020".
            string waivedOffDateFormatter = " " + LocalizationService?.GetLocalizedString(LocalizationConstants.To) + " ";
            waivedOffDateFormatter = waivedOffDateFormatter.ToLower();
            List<DocumentCatgoryItemBindableModel> documentCatgoryItemBindableModelsTypes =
                new(); //this is added to maintain the state of the expanded values
            // A null details list is treated as empty, so the method returns an empty list.
            foreach (var item in items ?? Enumerable.Empty<DocumentCategoryDetails>())
            {
                DocumentCatgoryItemBindableModel document =
                    new() { Item = item };
                if (documentList != null)
                {
                    // The raw item fields are used as localization keys, and a null field becomes
                    // an empty-string key.
                    document.DocumentCategory = LocalizationService?.GetLocalizedString(document.Item.DocumentCategory ?? string.Empty);
                    document.DocumentType = LocalizationService?.GetLocalizedString(document.Item.DocumentType ?? string.Empty);
                    document.CategoryDescription = LocalizationService?.GetLocalizedString(document.Item.CategoryDescription ?? string.Empty);
                    document.TypeDescription = LocalizationService?.GetLocalizedString(document.Item.TypeDescription ?? string.Empty);

                    // A document matches by DocumentTypeId when it has one. Otherwise its
                    // DocumentType is compared with the entry's DocumentTypeCode. For example, a
                    // document with an empty DocumentTypeId and DocumentType "X" joins the entry
                    // whose DocumentTypeCode is "X".
                    document.Item.DocumentLists = documentList.Where(a => (!string.IsNullOrEmpty(a.DocumentTypeId) && a.DocumentTypeId == item.DocumentTypeId) || (string.IsNullOrEmpty(a.DocumentTypeId) && a.DocumentType == item.DocumentTypeCode)).ToList();
                    if (document.Item != null)
                    {
                        // IsSignButtonVisible is a single screen-wide flag that is overwritten for
                        // every entry and every document. Its final value comes from the last
                        // entry processed, or from that entry's last document.
                        IsSignButtonVisible = document.Item.IsESignatureDisplayed;
                    }
                    if (document.Item.DocumentLists == null)
                    {
                        document.Item.DocumentLists = new List<DocumentList>();
                    }
                    // The condition holds whether the list is null or not, so the deleted list is
                    // always reset to an empty list.
                    if (document.Item.DeletedDocumentLists == null || document.Item.DeletedDocumentLists != null)
                    {
                        document.Item.DeletedDocumentLists = new List<DocumentList>();
                    }
                    if (document.Item.DocumentLists != null && document.Item.DocumentLists.Count > 0)
                    {
                        // Sorting by IsDeleted puts documents that are not deleted first, because
                        // false sorts before true. Their relative order is otherwise kept.
                        document.Item.DocumentLists = document.Item.DocumentLists.OrderBy(a => a.IsDeleted).ToList();
                        foreach (var item1 in document.Item.DocumentLists)
                        {
                            IsSignButtonVisible = document.Item.IsESignatureDisplayed || item1.PendingSignature;
                            item1.DocumentDisplayName = item1.DocumentName.GetTailTruncatedDocumentName(FileLength.FileLength15);
                            Logger.Log("DocumentTypeViewModel : LastUpdateddate " + item1.LastUpdateddate.ToString(), LogConstants.PREPARESDATASOURCE, null);
                            DateTime dateTime;
                            // The date is parsed through its string form with the current culture.
                            // On failure, UpdateDate keeps whatever value the document already
                            // had. The display format uses the current culture's month
                            // abbreviations.
                            if (DateTime.TryParse(item1.LastUpdateddate.ToString(), out dateTime))
                            {
                                item1.UpdateDate = dateTime.ToString("dd MMM yyyy");
                            }
                            Logger.Log("DocumentTypeViewModel : UpdateDate " + item1.UpdateDate.ToString(), LogConstants.PREPARESDATASOURCE, null);
                            // Only the document whose signature link was just opened gets its info
                            // icon updated. The remembered URL is cleared on the first match.
                            if (!string.IsNullOrEmpty(_eSignUrlOpened) && item1.SignatureUrl == _eSignUrlOpened)
                            {
                                _eSignUrlOpened = string.Empty;
                                item1.IsInfoIconVisible = document.Item.IsESignatureDisplayed == true && item1.PendingSignature;
                            }
                            item1.IsClientNameDisplayed = document.Item.IsClientNameDisplayed;
                            item1.IsRemovable = document.Item.IsRemovable;

                            // For PL users the layout depends on Service. The DCNBApplicantTypeE
                            // service hides the employer row and shows only the contract end date,
                            // or "-" when it cannot be parsed. Any other service shows the
                            // employer and a start-to-end range. An empty Service sets no contract
                            // fields.
                            if (selectedCountryCode == AppCountryCode.PL)
                            {
                                if (!string.IsNullOrEmpty(item1.Service))
                                {
                                    if (item1.Service == DocumentConstants.DCNBApplicantTypeE)
                                    {
                                        item1.IsEmpolyernamegridvisiable = false;
                                        item1.LblContractDate = LocalizationService.GetLocalizedString(LocalizationConstants.ContractTo) + " : ";
                                        item1.LblJobPosition = LocalizationService.GetLocalizedString(LocalizationConstants.Position) + " : ";
                                        item1.LblContractType = LocalizationService.GetLocalizedString(LocalizationConstants.Typeofcontract) + " : ";
                                        item1.LblCurentRateSalary = LocalizationService.GetLocalizedString(LocalizationConstants.Currentrate) + " : ";
                                        var contractEndDate = Formatedates(item1.ContractEndDate);


                                        // The "/" in a custom format is the current culture's date
                                        // separator, so the output may use "-" or "." instead of
                                        // "/".
                                        item1.ContractDate = (contractEndDate == DateTime.MinValue) ? "-" : contractEndDate.ToString("dd/MM/yyyy");

                                    }
                                    else
                                    {
                                        item1.LplEmpolyerName = LocalizationService.GetLocalizedString(LocalizationConstants.Employername) + " : ";
                                        item1.EmpoylerName = item1.Client;
                                        item1.LblContractDate = LocalizationService.GetLocalizedString(LocalizationConstants.ContractPeriod) + " : ";
                                        item1.LblJobPosition = LocalizationService.GetLocalizedString(LocalizationConstants.Position) + " : ";
                                        item1.LblContractType = LocalizationService.GetLocalizedString(LocalizationConstants.Typeofcontract) + " : ";
                                        item1.LblCurentRateSalary = LocalizationService.GetLocalizedString(LocalizationConstants.Currentrate) + " : ";
                                        var contractStartDate = Formatedates(item1.ContractStartDate);
                                        var contractEndDate = Formatedates(item1.ContractEndDate);

                                        // Unparsable dates are not replaced here, so a failed
                                        // parse prints 01/01/0001 in the range.
                                        item1.ContractDate = contractStartDate.ToString("dd/MM/yyyy") + waivedOffDateFormatter
                                                + contractEndDate.ToString("dd/MM/yyyy");
                                    }
                                }
                            }
                            else if (!string.IsNullOrEmpty(item1.ContractStartDate) && !string.IsNullOrEmpty(item1.ContractEndDate))
                            {
                                var contractStartDate = Formatedates(item1.ContractStartDate);
                                var contractEndDate = Formatedates(item1.ContractEndDate);
                                item1.ContractDate = contractStartDate.ToString("dd/MM/yyyy") + waivedOffDateFormatter
                                + contractEndDate.ToString("dd/MM/yyyy");
                            }
                        }
                        // Only types with at least one document go into the returned list and
                        // DocCategoryTypeList.
                        documentCatgoryItemBindableModelsTypes.Add(document); //this is added to maintain the state of the expanded values
                        DocCategoryTypeList.Add(document);
                    }
                    DocCategoryDetailList.Add(document);
                }
            }
            // Sorted by the localized category name, so the order can change with the app
            // language.
            DocCategoryDetailList = DocCategoryDetailList.OrderBy(s => s.DocumentCategory).ToList();
            Logger.Log(LogConstants.EXIT, LogConstants.PREPARESDATASOURCE, null);
            return documentCatgoryItemBindableModelsTypes;
        }

        /// <summary>
        /// To display data based on the search value
        /// </summary>
        /// <param name="docName">String</param>
        private async Task SearchDocumentName(string docName = "")
        {
            Logger.Log("Entry", LogConstants.SEARCHDOCUMENTNAME, null);
            IsRefreshed = false;
            IsDataNotFound = false;

            // Old items are unhooked before the list is cleared, so replaced items no longer raise
            // SizeChangedEvent.
            RemoveTheSizeChangedEvent();
            try
            {
                if (!string.IsNullOrEmpty(docName))
                {
                    ErrorDescription = ShowUpload ? LocalizationService.GetLocalizedString(LocalizationConstants.DocTypeNotFoundDesc) : string.Empty;
                    await RaisePropertyChanged(nameof(ErrorDescription));
                }
                IsRefreshed = false;

                DocumentTypeList.Clear();
                List<DocumentCatgoryItemBindableModel> doccategorylist = new();
                // Deserializing creates new objects on every call. That way the filtering below
                // trims copies and never the snapshot itself.
                if (TempList != null)
                {
                    List<DocumentCatgoryItemBindableModel> temp =
                        JsonConvert.DeserializeObject<List<DocumentCatgoryItemBindableModel>>(TempList);
                    if (temp != null && temp.Any())
                    {
                        doccategorylist.AddRange(temp);
                    }
                }

                foreach (DocumentCatgoryItemBindableModel documentlist in doccategorylist)
                {
                    try
                    {
                        // With a null search text nothing is added, which leaves the screen with
                        // no rows.
                        if (docName != null)
                        {
                            // Re-localizes the type name from the raw Item.DocumentType key rather
                            // than keeping the serialized display text.
                            documentlist.DocumentType = LocalizationService?.GetLocalizedString(documentlist.Item.DocumentType ?? string.Empty);

                            // If any document in the category has DocumentId "0", the whole
                            // category is filtered by Client instead of DocumentName. For example,
                            // " cv " is trimmed and upper-cased to "CV" and matches a name like
                            // "my_cv.pdf".
                            if (documentlist.Item != null && (documentlist.Item.DocumentLists != null && documentlist.Item.DocumentLists.Count > 0)
                                && documentlist.Item.DocumentLists
                                    .Any(y => y.DocumentId == "0"))
                            {
                                documentlist.Item.DocumentLists =
                                    documentlist.Item.DocumentLists.FindAll(
                                        a => a.Client.ToUpper().Contains(docName.Trim().ToUpper())).ToList();
                            }
                            else
                            {
                                documentlist.Item.DocumentLists =
                                    documentlist.Item.DocumentLists.FindAll(
                                        a => a.DocumentName.ToUpper().Contains(docName.Trim().ToUpper())).ToList();
                            }

                            // Categories left with no matching documents are dropped from the
                            // visible list.
                            if (documentlist.Item.DocumentLists != null && documentlist.Item.DocumentLists.Count > 0)
                            {
                                documentlist.Item.DocumentLists = documentlist.Item.DocumentLists.OrderBy(a => a.IsDeleted).ToList();
                                foreach (var document in documentlist.Item.DocumentLists)
                                {
                                    document.IsClientNameDisplayed = documentlist.Item.IsClientNameDisplayed;
                                    document.IsRemovable = documentlist.Item.IsRemovable;
                                }
                                DocumentTypeList.Add(documentlist);
                            }
                        }
                    }
                    catch (ArgumentNullException argumentNullException)
                    {
                        Logger.LogException(argumentNullException, LogConstants.TYPE_WARNING);
                    }
                }

                // During a search, every matching section is opened so its hits are visible.
                if (!string.IsNullOrEmpty(docName))
                {
                    TypeExpander(DocumentTypeList);
                }

                IsRefreshed = true;
                await RaisePropertyChanged(nameof(IsRefreshed));

                HasRow = DocumentTypeList != null && DocumentTypeList.Count > 0;
                // The search bar is hidden only when there are no rows and no search text. A
                // search that finds nothing keeps the bar visible so the user can change the text.
                if (!HasRow && string.IsNullOrEmpty(docName))
                {
                    IsSearchBarVisible = false;
                    await RaisePropertyChanged(nameof(IsSearchBarVisible));
                }
                else if (HasRow || !string.IsNullOrEmpty(docName))
                {
                    IsSearchBarVisible = true;
                    await RaisePropertyChanged(nameof(IsSearchBarVisible));
                }
                await RaisePropertyChanged(nameof(HasRow));
                await RaisePropertyChanged(nameof(IsCollapse));
                // Expand and collapse all is offered only when more than one category is visible.
                ShowExpand = HasRow && DocumentTypeList.Count > 1;
                await RaisePropertyChanged(nameof(ShowExpand));
                // On iOS each visible item forwards its section changes through SizeChangedEvent.
                // The unhooked flag is cleared so the next search removes these handlers first.
                if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    if (DocumentTypeList != null && DocumentTypeList.Count > 0)
                    {
                        _isEventsUnhooked = false;
                        foreach (var item in DocumentTypeList)
                        {
                            if (item != null)
                            {

                                item.PropertyChanged += DocumentCatgoryItem_PropertyChanged;
                            }
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                IsDataNotFound = true;
                ShowErrorView(ex);
            }
            finally
            {
                Logger.Log(LogConstants.EXIT, LogConstants.SEARCHDOCUMENTNAME, null);
            }
            // IsRefreshed ends as true even when the search failed.
            IsRefreshed = true;
            await Task.CompletedTask;
        }

        /// <summary>
        /// Opens every section in the given list. A null or empty list is ignored.
        /// </summary>
        private void TypeExpander(ObservableCollection<DocumentCatgoryItemBindableModel> documentTypeList)
        {
            if (documentTypeList != null && documentTypeList.Count > 0)
            {
                foreach (var item in documentTypeList)
                {
                    item.IsSectionSelected = true;
                }
            }

        }


        /// <summary>
        /// To delete document based on the identifier
        /// </summary>
        /// <param name="documentList">SELECTED DOCUMENT</param>
        public async Task DeleteDocumentDetails(DocumentList documentList, string documentType = "")
        {

            Logger.Log(LogConstants.ENTRY, LogConstants.DELETEDOCUMENTDETAILS, null);
            if (documentList != null)
            {
                try
                {
                    IsAvoidReload = true;
                    // Stays true until the delete finishes or is cancelled. Meanwhile
                    // ApplyQueryAttributes uses it to skip the base reload for the profile
                    // category.
                    IsDocumentDeleteClicked = true;
                    string documentName = string.Empty;
                    // The dialog title uses the localized singular name of the document's type.
                    // The key is the type's DocumentType plus "_Singular", for example "Passport"
                    // gives "Passport_Singular". With no matching type the title is just the
                    // Delete word.
                    foreach (var item in DocumentTypeParameter.DocumentCatgoryItemBindableModel.DocumentCategoryDetailsList)
                    {
                        if (item.DocumentTypeCode == documentList.DocumentType)
                        {
                            documentName = LocalizationService.GetLocalizedString(item.DocumentType + "_Singular");
                            break;
                        }
                    }
                    var dialogParam = new DialogViewParameterModel(null, TypeButton.OkCancel, LocalizationService.GetLocalizedString(LocalizationConstants.Delete) + " " + documentName,
                        LocalizationService.GetLocalizedString(LocalizationConstants.DocDeleteMessge), documentList.DocumentName);
                    // Only a Yes result deletes. Any other result goes to the cancel branch.
                    if (await NavigationService.ShowPopupAsync<DialogViewModel>(viewModel => viewModel.Prepare(dialogParam),
                        new PopupClear { ReturnData = ReturnButton.Ok }) is ReturnButton.Yes)
                    {
                        // Unlike the download request, the source system here is sent without
                        // upper-casing.
                        DocumentRequest request = new()
                        {
                            DocumentSourceApplication = _documentCatgoryItemBindableModel.Item.DocumentSourceSystem,
                            Documents = new List<DocumentBase>
                            {
                                new() {DocumentId = documentList.DocumentId}
                            }
                        };

                        IsBusy = true;
                        var response = await _documentService.DeleteDocument(request);
                        IsBusy = false;
                        if (!string.IsNullOrEmpty(response) && response.Contains(documentList.DocumentId) &&
                            response.Contains(DocumentConstants.DELETE_SUCCESS_STRING))
                        {
                            Dictionary<string, object> analytics = new();
                            if (!string.IsNullOrEmpty(documentType))
                                analytics.Add(AppTileNames.DocumentType, documentType);
                            Analytics.LogAnalytics(AnalyticsConstants.DocumentProfileDelete, analytics);
                            // Deleting a document whose type code is in the configured list stores
                            // the CVInvalidate flag as "True" in secure storage.
                            if (_configurationService.Configuration.DocumentTypeCode.Exists(x => x == documentList.DocumentType))
                            {
                                await SecureStorageService.SetAsync(SecureStorageConstants.CVInvalidate, true.ToString());
                            }
                            IsRefreshed = false;
                            var dialogSuccessParam = new DialogViewParameterModel(null, TypeButton.OkSuccess, LocalizationService.GetLocalizedString(LocalizationConstants.Success),
                                string.Format(LocalizationService.GetLocalizedString(LocalizationConstants.DeleteSuccessMessage), documentList.DocumentName), string.Empty);
                            if (await NavigationService.ShowPopupAsync<ToastPopupViewModel>(viewModel => viewModel.Prepare(dialogSuccessParam),
                                                new PopupClear { ReturnData = ReturnButton.OkSuccess }) is ReturnButton.Ok)
                            {
                                // Prepare is not awaited and clears the search text itself. The
                                // saved text is put back while the reload may still be running.
                                var current = SearchDocName;
                                Prepare(documentTypeParameter);
                                SearchDocName = current;
                                IsRefreshed = true;
                                IsDocumentDeleteClicked = false;
                            }
                        }
                    }
                    else
                    {
                        IsDocumentDeleteClicked = false;
                        Logger.Log(string.Format(LocalizationConstants.CanceledTheDeletedOperationForDocumentId, documentList.DocumentId), LogConstants.DELETEDOCUMENTDETAILS, null);
                    }
                }
                catch (Exception ex)
                {
                    if (await HandleTokenRequiredException(ex))
                    {
                        return;
                    }
                    ShowErrorView(ex);
                }
                finally
                {
                    Logger.Log(LogConstants.ENTRY, LogConstants.DELETEDOCUMENTDETAILS, null);
                }
            }
        }

        /// <summary>
        /// To download document based on the identifier
        /// </summary>
        /// <param name="documentList">SELECTED DOCUMENT</param>
        public async Task DownloadDocumentDetails(DocumentList documentList, string documentType = "", string documentCategory = "")
        {
            Logger.Log(LogConstants.ENTRY, LogConstants.DOWNLOADDOCUMENTDETAILS, null);
            if (documentList != null)
            {
                DocumentRequest request = new()
                {
                    DocumentSourceApplication = _documentCatgoryItemBindableModel.Item.DocumentSourceSystem.ToUpper(),
                    Documents = new List<DocumentBase>
                        {
                            new() { DocumentId = documentList.DocumentId ,DocumentTypeId = documentList.DocumentTypeId}
                        }
                };
                try
                {
                    // Setting this flag during download as well means ApplyQueryAttributes treats
                    // a return from the preview like a return during a delete. The flag is not
                    // reset in this method.
                    IsDocumentDeleteClicked = true;
                    IsBusy = true;
                    var response = await _documentService.GetDownLoadDocument(request);
                    IsBusy = false;
                    // A null response ends the download silently. IsBusy has already been cleared
                    // at this point.
                    if (response == null)
                        return;
                    string fileName = response.FileName;
                    if (string.IsNullOrEmpty(Path.GetExtension(fileName)))
                    {
                        fileName = fileName + CommonConstants.DOCUMENT_PDF_FILE_TYPE;
                    }
                    if (_essentialsService.GetPlatform() == DevicePlatform.Android)
                    {

                        var isornot = false;
                        // Decoding and saving both run inside this try. Any failure, including
                        // content that is not valid base64, ends in the "file not supported" alert
                        // instead of the error view.
                        try
                        {
                            await _fileService.SaveAndOpenFileAsync(Convert.FromBase64String(response.DocumentContent),
                            fileName);
                            LogAnalytics(documentCategory, documentList.DocumentType ?? "");
                        }
                        catch
                        {
                            isornot = true;
                        }
                        if (isornot == true)
                        {
                            await ShowAlert(LocalizationService.GetLocalizedString(LocalizationConstants.Error),
                                LocalizationService.GetLocalizedString(LocalizationConstants.FileNotSupported), null);
                        }
                    }
                    else
                    {
                        var attachmentData = new AttachmentModel
                        {
                            File = Convert.FromBase64String(response.DocumentContent),
                            FileName = fileName,
                            FileExtension = fileName.Split(CommonConstants.CHECKFORDOT).LastOrDefault()
                        };
                        // Replacing the whole extension with itself prefixed by the path constant,
                        // then lower-casing, turns "PDF" into the constant followed by "pdf", all
                        // lower-case.
                        if (attachmentData.FileExtension != null)
                            attachmentData.FileExtension = attachmentData.FileExtension.Replace(attachmentData.FileExtension,
                                CommonConstants.SINGLEFILE_EXTENSIONPATH + attachmentData.FileExtension).ToLower();
                        await NavigationService.Navigate<DocumentPreviewViewModel, AttachmentModel>(attachmentData);
                        LogAnalytics(documentCategory, documentList.DocumentType ?? "");
                    }
                }
                catch (Exception exception)
                {
                    ShowErrorView(exception);
                    IsBusy = false;
                    Logger.LogException(exception);
                }
                finally
                {
                    Logger.Log(LogConstants.EXIT, LogConstants.DOWNLOADDOCUMENTDETAILS, null);
                }
            }
            return;
        }

        /// <summary>
        /// Chooses the details-view event by comparing the category with the localized office and
        /// certificates names; any other category uses the profile event. When a document type is
        /// given, it also logs a download event carrying the same dictionary. Exceptions are logged
        /// and never reach the caller.
        /// </summary>
        private void LogAnalytics(string documentCategory, string documentType)
        {
            try
            {
                Dictionary<string, object> analytics = new();
                var eventName = AnalyticsConstants.DocumentProfileDetailsView;
                if (!string.IsNullOrEmpty(documentCategory))
                {
                    if (documentCategory.Equals(LocalizationService.GetLocalizedString(LocalizationConstants.hdnDMSOffice)))
                        eventName = AnalyticsConstants.DocumentOfficeDetailsView;
                    else if (documentCategory.Equals(LocalizationService.GetLocalizedString(LocalizationConstants.DMSCertificates)))
                        eventName = AnalyticsConstants.DocumentCertificatesDetailsView;
                }
                if (!string.IsNullOrEmpty(documentType))
                {
                    analytics.Add(AppTileNames.DocumentType, documentType);
                    Analytics.LogAnalytics(UIConstants.DocumentDownload, analytics);
                }

                Analytics.LogAnalytics(eventName, analytics);
            }
            catch (Exception exception)
            {
                Logger.LogException(exception);
            }
        }

        /// <summary>
        /// To navigate to the client signature 
        /// </summary>
        /// <param name="eSignatureUrl"></param>
        private async Task GotoSignatureUrl(string eSignatureUrl)
        {
            try
            {
                await Browser.OpenAsync(new Uri(eSignatureUrl), BrowserLaunchMode.SystemPreferred);
                _eSignUrlOpened = eSignatureUrl;
                string isNewPasswordUpdated = "true";

                // To indicate to the app that the user has initiated the e-Sign action.
                await SecureStorageService.SetAsync(SecureStorageConstants.NewPasswordUpdated, isNewPasswordUpdated);
                Prepare(documentTypeParameter);
            }
            catch (Exception exception)
            {
                ShowErrorView(exception);
                Logger.LogException(exception);
            }
        }
        #endregion
        /// <summary>
        /// Occurs when [view appearing].
        /// </summary>
        public override void ViewAppearing()
        {
            // A pending browser return triggers one reload. The localized labels are refreshed on
            // every appearance so a language change shows up.
            base.ViewAppearing();
            if (_isBrowserOpened)
            {
                _isBrowserOpened = false;
                Prepare(documentTypeParameter);
            }
            RaisePropertyChanged(nameof(SearchDocumentPlaceHolder));
            RaisePropertyChanged(nameof(DocTypeNotFoundHeader));
            RaisePropertyChanged(nameof(DocTypeNotFoundDesc));
            RaisePropertyChanged(nameof(UploadText));
            RaisePropertyChanged(nameof(LoadingMessage));
        }
        /// <summary>
        /// Opens only the first section of the list. A null or empty list is ignored.
        /// </summary>
        public void OpenFirstItemInExpander(ObservableCollection<DocumentCatgoryItemBindableModel> docTypeList)
        {

            if (docTypeList != null && docTypeList.Count > 0)
            {

                var item = docTypeList.FirstOrDefault();
                if (item != null)
                {
                    item.IsSectionSelected = true;
                }
            }
        }
        /// <summary>
        /// Query data is acted on only when both the parameter key and the return-value key are
        /// present. For the profile category the base handling runs unless a delete or download is
        /// in progress, in which case IsAvoidReload is set instead. Other categories always set
        /// IsAvoidReload. A query missing either key goes straight to the base, and a null model or
        /// Item does nothing.
        /// </summary>
        public override void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            if (query != null && query.Count > 0)
            {
                var param = LocalizationConstants.DocumentTypeParameterModel;
                var returnValue = LocalizationConstants.ReturnValue;
                if (query.ContainsKey(param) && query.ContainsKey(returnValue))
                {
                    var result = (DocumentTypeParameterModel)query[param];
                    if (result != null && result.DocumentCatgoryItemBindableModel != null &&
                        result.DocumentCatgoryItemBindableModel.Item != null)
                    {
                        // The comparison uses the raw Item.DocumentCategory, not the localized
                        // DocumentCategory shown on screen.
                        if (result.DocumentCatgoryItemBindableModel.Item.DocumentCategory == LocalizationConstants.hdnDMSProfile)
                        {
                            if (!IsDocumentDeleteClicked)
                                base.ApplyQueryAttributes(query);
                            else
                                IsAvoidReload = true;
                        }
                        else
                            IsAvoidReload = true;
                    }

                }
                else
                    base.ApplyQueryAttributes(query);
            }
        }
    }
}
