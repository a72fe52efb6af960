/*
 * Backs a popup for creating or editing a job alert. Prepare must run first: it copies the
 * caller's filters, turns them into removable chips in DisplayDataSource and a query string, picks
 * the daily or weekly email frequency and fills the labels for the mode. The chip close command
 * deselects a chip and removes the matching Category from the copied Filters through
 * UpdateSelectedFilters. In create mode, save rebuilds chips and query string from what is left in
 * Filters, fills a CreateJobAlert, logs an analytics event and raises IsClosePopup. Cancel, and
 * save in edit mode, only raise the close flag, with IsCloseCommandTapped or IsSaveButtonTapped
 * telling which button was used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.Core.Services;
using CalreTix.Core.Models.Parameters;
using Newtonsoft.Json;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.Core.Models;
using CalreTix.BusinessLogic.Models.SearchJob;
using CalreTix.BusinessLogic.Services.Interfaces;
using Microsoft.Maui.Graphics;
using Application = Microsoft.Maui.Controls.Application;
using CalreTix.BusinessLogic.Models.Notifications;
using CalreTix.Core.Models.Onboarding;
using CalreTix.Core.BlockModels;

namespace CalreTix.Core.ViewModels
{
    public partial class JobAlertPopupViewModel : BaseViewModel<JobAlertPopupParameterModel, Tuple<CreateJobAlert, ReturnButton>>
    {

        /// <summary>
        /// Set by CloseBtnCommand just before IsClosePopup, so it marks that the popup was closed
        /// through the cancel button.
        /// </summary>
        [ObservableProperty]
        private bool isCloseCommandTapped;

        /// <summary>
        /// Set by AlertSaveCommand on every save attempt, including one that fails the name check
        /// and leaves the popup open.
        /// </summary>
        [ObservableProperty]
        private bool isSaveButtonTapped;

        private string _headerText;
        private string _filterHeader;
        private string _selectEmail;
        private string _placeholderText;
        private string _editorText;
        private string _validationMessage;  
        private bool _isValidationVisible;
        private Color _primaryButtonBackColor;
        private string _primaryButtonName;
        private string _secondaryButtonName;
        private Color _secondaryButtonTextColor;
        private Color _secondaryButtonBorderColor;
        /// <summary>
        /// Current email frequency; Prepare sets it to the option whose Id matches the passed
        /// SelectedEmail, and it stays null when that value is neither "1" nor "7".
        /// </summary>
        private MailAlertModel _selectedmailAlert;
        private readonly IColors _colors;
        private readonly ISearchJobService _searchJobService;
        /// <summary>
        /// Backing field for Querystring; GetUpdateFilterQuerystring replaces it whenever Filters
        /// is not null, so the value passed to Prepare survives only when there are no filters.
        /// </summary>
        private string _querystring;
        /// <summary>
        /// Mode chosen in Prepare; AlertSaveCommand builds a CreateJobAlert only for
        /// CreateSearchJobAlert and just closes the popup for every other value.
        /// </summary>
        public TypeButton _typeButton;
        private bool _filterCreate;
        private bool _filterUpdate;
        /// <summary>
        /// AlertSaveCommand and CloseBtnCommand are built once and cached in these fields on their
        /// first get.
        /// </summary>
        private ICommand _alertSaveCommand;
        private ICommand _closebtnCommand;
        private ICommand _mailAlertCommand;
        /// <summary>
        /// Re-entry guard for AlertSaveCommand: it is cleared when a save starts and set back on
        /// every exit path, so a second tap during a save is ignored.
        /// </summary>
        private bool _isSaveButtonEnabled = true;

        /// <summary>
        /// Chips for the applied filters, one per Category, filled by GetAppliedFilters; every
        /// rebuild first replaces it with a new empty collection, because GetAppliedFilters only
        /// appends.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<ItemModel> displayDataSource;
        /// <summary>
        /// The two frequency options, Id 1 and Id 7, created in Prepare; MailAlertCommand swaps in
        /// a new collection holding the same items after changing their IsSelected flags.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<MailAlertModel> mailAlertTypes;
        [ObservableProperty]
        private JobAlertCardViewBlockModel jobAlertCardviewVm;
        /// <summary>
        /// Only stores the injected services; all popup state is set later in Prepare.
        /// </summary>
        public JobAlertPopupViewModel(
            IColors colors,
            ISearchJobService searchJobService,
            IServiceProvider serviceProvider
            )
            : base(colors, serviceProvider)
        {
            _colors = colors;
            _searchJobService = searchJobService;
            // Turns on the inherited IsAovidDeeplinking flag for this popup.
            IsAovidDeeplinking = true;
        }

        public string HeaderText
        {
            get => _headerText;
            private set => SetProperty(ref _headerText, value);
        }
        public string FilterHeader
        {
            get => _filterHeader;
            private set => SetProperty(ref _filterHeader, value);
        }
        public string SelectEmail
        {
            get => _selectEmail;
            private set => SetProperty(ref _selectEmail, value);
        }

        public string PlaceholderText
        {
            get => _placeholderText;
            private set => SetProperty(ref _placeholderText, value);
        }

        /// <summary>
        /// Public setter because the name editor writes it back; AlertSaveCommand rejects null or
        /// empty text in create mode.
        /// </summary>
        public string EditorText
        {
            get => _editorText;
            set => SetProperty(ref _editorText, value);
        }

        /// <summary>
        /// ValidationMessage and IsValidationVisible are cleared at the start of each save and set
        /// together when the alert name is missing.
        /// </summary>
        public string ValidationMessage
        {
            get => _validationMessage;
            set => SetProperty(ref _validationMessage, value);
        }   

        public bool IsValidationVisible
        {
            get => _isValidationVisible;
            set => SetProperty(ref _isValidationVisible, value);
        } 
        
        public Color PrimaryButtonBackColor
        {
            get => _primaryButtonBackColor;
            private set => SetProperty(ref _primaryButtonBackColor, value);
        } 
        public string PrimaryButtonName
        {
            get => _primaryButtonName;
            private set => SetProperty(ref _primaryButtonName, value);
        }
        public string SecondaryButtonName
        {
            get => _secondaryButtonName;
            private set => SetProperty(ref _secondaryButtonName, value);
        } 
        public Color SecondaryButtonTextColor
        {
            get => _secondaryButtonTextColor;
            private set => SetProperty(ref _secondaryButtonTextColor, value);
        }
        public Color SecondaryButtonBorderColor
        {
            get => _secondaryButtonBorderColor;
            private set => SetProperty(ref _secondaryButtonBorderColor, value);
        }
        public MailAlertModel SelectedMailAlert
        {
            get => _selectedmailAlert;
            private set => SetProperty(ref _selectedmailAlert, value);
        }    
        /// <summary>
        /// Query string built from Filters, starting with "?"; GetUpdateFilterQuerystring shows the
        /// format.
        /// </summary>
        public string Querystring
        {
            get => _querystring;
            set => SetProperty(ref _querystring, value);
        }
        /// <summary>
        /// Working copy of the caller's filters made in Prepare; chip removal edits this copy, and
        /// the create save sends it as CreateJobAlert.Filter.
        /// </summary>
        public Filters Filters { get; set; }

        /// <summary>
        /// Create mode sets FilterCreate to true; edit mode sets FilterUpdate to true only when at
        /// least one filter chip exists.
        /// </summary>
        public bool FilterCreate
        {
            get => _filterCreate;
            private set => SetProperty(ref _filterCreate, value);
        }
        public bool FilterUpdate
        {
            get => _filterUpdate;
            private set => SetProperty(ref _filterUpdate, value);
        }

        public ICommand AlertSaveCommand
        {
            get
            {
                // Built once; the whole save runs inside the _isSaveButtonEnabled guard and a
                // catch that logs any exception and re-enables saving.
                return _alertSaveCommand ?? (_alertSaveCommand = new Command(async () =>
                {
                    if (_isSaveButtonEnabled)
                    {
                        try
                        {
                            // The guard is closed before any work, so repeated taps during this
                            // save are ignored.
                            _isSaveButtonEnabled = false;
                            IsBusy = true;
                            // Any earlier validation message is hidden before checking again.
                            ValidationMessage = string.Empty;
                            IsValidationVisible = false;
                            IsSaveButtonTapped = true;
                            if (_typeButton == TypeButton.CreateSearchJobAlert)
                            {
                                // Create mode needs an alert name; an empty one shows the
                                // localized message, re-enables saving and keeps the popup open.
                                if (string.IsNullOrEmpty(EditorText))
                                {
                                    IsBusy = false;
                                    ValidationMessage = LocalizationService.GetLocalizedString("JobAlertValidName");
                                    IsValidationVisible = true;
                                    _isSaveButtonEnabled = true;
                                    return;
                                }
                                // Chips and query string are rebuilt from Filters so that chips
                                // removed with the close icon no longer appear in Querystring; the
                                // collection is reset first because GetAppliedFilters appends.
                                DisplayDataSource = new ObservableCollection<ItemModel>();
                                // Without Filters no chips or query string are rebuilt, and
                                // Querystring keeps its earlier value.
                                if (Filters != null)
                                {
                                    GetUpdateFilterQuerystring();
                                }
                                // Filled from the current editor text, the rebuilt query string
                                // and the working Filters copy.
                                CreateJobAlert createJobAlert = new CreateJobAlert();
                                // Frequency is the option Id as text, "1" for daily or "7" for
                                // weekly; a null SelectedMailAlert throws here and lands in the
                                // catch, leaving the popup open.
                                createJobAlert.Frequency = SelectedMailAlert.Id.ToString();
                                createJobAlert.AlertName = EditorText;
                                createJobAlert.QueryString = Querystring;
                                createJobAlert.Filter = Filters;
                                Dictionary<string, object> properties = new Dictionary<string, object>();
                                // The analytics interval is the localized option label, not its
                                // Id, so its text depends on the current language.
                                properties.Add("jobalert_interval", SelectedMailAlert.Type);
                                Analytics.LogAnalytics("jobalerts_add", properties);
                                IsBusy = false;
                                // Closing is signalled by this flag; create mode sets it only
                                // after the alert object and the analytics event are done.
                                IsClosePopup = true;
                            }
                            else if (_typeButton == TypeButton.EditJobAlert)
                            {
                                // Edit mode and every other mode skip validation and building an
                                // alert, and only close.
                                IsClosePopup = true;
                            }
                            else
                            {
                                IsClosePopup = true;
                            }
                            // Saving is re-enabled on the success path; the catch below does the
                            // same on failure.
                            _isSaveButtonEnabled = true;
                        }
                        catch (Exception ex)
                        {
                            // Any exception is logged with the command name, and IsBusy and the
                            // guard are reset so the user can try again.
                            Logger.Log(ex.Message, nameof(AlertSaveCommand), null);
                            IsBusy = false;
                            _isSaveButtonEnabled = true;
                        }
                    }
                }));
            }
        }
        /// <summary>
        /// A new Command is built on every get. Its parameter is the tapped chip ItemModel; any
        /// other parameter fails the cast and is ignored by the null check.
        /// </summary>
        public Command CloseIconClickCommand
        {
            get
            {
                return new Command((object selectedData) =>
                {
                    try
                    {
                        var selectedItem = selectedData as ItemModel;
                        if (selectedItem != null)
                        {
                            // The chip is matched by Id, which is the category Key, and by its
                            // Category object. This throws if no chip matches; the catch below logs it.
                            DisplayDataSource.Where(x => x.Id == selectedItem.Id && x.Data == selectedItem.Data).SingleOrDefault().IsSelected = false;
                            // Data holds the Category that GetAppliedFilters attached, whose
                            // CategoryType was set to the filter name, such as "JobTypes".
                            var model = (Category)selectedItem.Data;
                            // DisplayText is the Key for SelectedDistance and the Value for all
                            // other lists, which matches how UpdateSelectedFilters looks items up.
                            UpdateSelectedFilters(model.CategoryType, selectedItem.DisplayText);
                            // The chip stays in the collection and is only deselected; once none
                            // is selected, the collection is replaced by an empty one so no chips
                            // remain.
                            if (DisplayDataSource.All(x => !x.IsSelected))
                            {
                                DisplayDataSource = new ObservableCollection<ItemModel>();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(ex.Message, nameof(CloseIconClickCommand), null);
                    }
                });
            }
        }
        public ICommand CloseBtnCommand
        {
            get
            {
                // Built once; IsCloseCommandTapped is set before IsClosePopup, so the tap flag is
                // already true when closing is signalled.
                return _closebtnCommand ?? (_closebtnCommand = new Command(async () =>
                {
                    IsCloseCommandTapped = true;
                    IsClosePopup = true;
                }));
            }
        }

        /// <summary>
        /// A new Command on each get; the tapped option becomes SelectedMailAlert and is the only
        /// one left marked as selected.
        /// </summary>
        public Command<MailAlertModel> MailAlertCommand
        {
            get
            {
                return new Command<MailAlertModel>((MailAlertModel model) =>
                {
                    SelectedMailAlert = model;
                    // localLang holds the same item instances as MailAlertTypes, so the IsSelected
                    // values set in the loop below carry into the new collection.
                    List<MailAlertModel> localLang = new List<MailAlertModel>();
                    localLang = MailAlertTypes.ToList();
                    foreach (var item in MailAlertTypes)
                    {
                        item.IsSelected = SelectedMailAlert.Id == item.Id;
                    }
                    // Assigning a new collection raises a change for MailAlertTypes, so a bound
                    // list reads every item's IsSelected again.
                    MailAlertTypes = new ObservableCollection<MailAlertModel>(localLang);
                });
            }
        }

        /// <summary>
        /// Must run before the commands are used: it sets the mode, copies the filters, builds
        /// chips and query string, picks the email frequency and fills every label for the mode.
        /// </summary>
        public override void Prepare(JobAlertPopupParameterModel parameter)
        {
            // _typeButton decides the save behavior; the header set next is overwritten in create
            // and edit modes.
            _typeButton = parameter.ParameterTypeButton;
            HeaderText = parameter.HeaderText;
            Querystring = parameter.Querystring;
            // A JSON round trip makes Filters a separate object graph from
            // parameter.SelectedFilters, so removing chips does not change the caller's lists; a
            // null SelectedFilters gives a null Filters.
            var serializedCreateJobAlert = JsonConvert.SerializeObject(parameter.SelectedFilters);
            Filters = JsonConvert.DeserializeObject<Filters>(serializedCreateJobAlert);
            DisplayDataSource = new ObservableCollection<ItemModel>();
            // When filters are present, this replaces the Querystring just taken from the
            // parameter.
            if(Filters != null)
            {
                GetUpdateFilterQuerystring();
            }
            // A null or empty SelectedEmail defaults to "1", the daily option.
            parameter.SelectedEmail = string.IsNullOrEmpty(parameter.SelectedEmail) ? "1" : parameter.SelectedEmail;
            // Option Ids are the frequency values sent on save; they are compared with
            // SelectedEmail as text, so "7" selects weekly and any value other than "1" or "7"
            // selects nothing.
            MailAlertTypes = new ObservableCollection<MailAlertModel>()
            {
                new MailAlertModel()
                {
                    Id = 1,
                    Type = LocalizationService.GetLocalizedString("JobAlertDaily")
                },
                new MailAlertModel()
                {
                    Id = 7,
                    Type = LocalizationService.GetLocalizedString("JobAlertWeekly")
                }
            };
            foreach (var item in MailAlertTypes)
            {
                item.IsSelected = parameter.SelectedEmail == item.Id.ToString();
            }
            // FirstOrDefault gives null when no option matched, and the create save later reads
            // SelectedMailAlert.Id.
            SelectedMailAlert = MailAlertTypes.FirstOrDefault(c => c.IsSelected == true);

            // Only create and edit modes fill labels and colors; any other mode keeps only the
            // header passed in.
            switch (parameter.ParameterTypeButton)
            {
                case TypeButton.CreateSearchJobAlert:
                    HeaderText = LocalizationService.GetLocalizedString("CreateJobAlert");
                    // The asterisk suffix marks the name as required, which the save command
                    // enforces.
                    PlaceholderText = LocalizationService.GetLocalizedString("JobAlertPlaceholder") + Const.Asterisk;
                    // The alert name is prefilled from the search text and can be changed in the
                    // editor.
                    EditorText = parameter.SearchText;
                    SelectEmail = LocalizationService.GetLocalizedString("JobAlertSetAlert");
                    FilterHeader = LocalizationService.GetLocalizedString("JobAlertFilters");
                    PrimaryButtonBackColor = _colors.PrimaryOrange;
                    PrimaryButtonName = LocalizationService.GetLocalizedString("Save");
                    SecondaryButtonName = LocalizationService.GetLocalizedString("Cancel");
                    SecondaryButtonBorderColor = _colors.NavyBlueGradientStart;
                    SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                    FilterCreate = true;
                    FilterUpdate = false;
                    break;
                case TypeButton.EditJobAlert:
                    HeaderText = LocalizationService.GetLocalizedString("EditJobAlert");
                    SelectEmail = LocalizationService.GetLocalizedString("JobAlertEmailFrequency");
                    // In edit mode the header text from the parameter is shown above the filters,
                    // while the popup header becomes the localized edit title.
                    FilterHeader = parameter.HeaderText;
                    PrimaryButtonBackColor = _colors.PrimaryOrange;
                    PrimaryButtonName = LocalizationService.GetLocalizedString("Save");
                    SecondaryButtonName = LocalizationService.GetLocalizedString("Cancel");
                    SecondaryButtonBorderColor = _colors.NavyBlueGradientStart;
                    SecondaryButtonTextColor = _colors.NavyBlueGradientStart;
                    FilterCreate = false;
                    // In edit mode the filter chips are shown only when GetUpdateFilterQuerystring
                    // produced at least one.
                    if (DisplayDataSource!=null && DisplayDataSource.Count > 0)
                        FilterUpdate = true;
                    else
                        FilterUpdate = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Removes one selected item from the Filters list named by filtername. Most lists match
        /// category against Value; SelectedDistance matches Key, in line with its chip text. The
        /// item is first marked unselected, then removed by index. No match, or more than one,
        /// throws in SingleOrDefault or on its null result; the catch logs it and the list stays
        /// unchanged. An unknown name changes nothing.
        /// </summary>
        private void UpdateSelectedFilters(string filtername, string category)
        {
            try
            {
                // selectedFilters and Filters refer to the same object, so the null and count
                // checks cover the lists edited below.
                var selectedFilters = Filters;

                if (selectedFilters != null)
                {
                    switch (filtername)
                    {
                        // Example: filtername "Industries" with category "IT Services" removes the
                        // Industries entry whose Value is "IT Services".
                        case "Industries":
                            if (selectedFilters.Industries != null && selectedFilters.Industries.Count > 0)
                            {
                                Filters.Industries.Where(m => m.Value == category).SingleOrDefault().IsSelected = false;
                                // FindIndex uses the same predicate as the line above, so it finds
                                // the item that was just marked.
                                var findIndustIndex = Filters.Industries.FindIndex(m => m.Value == category);
                                Filters.Industries.RemoveAt(findIndustIndex);
                            }
                            break;
                        case "ShowDisabilityIcon":
                            if (selectedFilters.ShowDisabilityIcon != null && selectedFilters.ShowDisabilityIcon.Count > 0)
                            {
                                Filters.ShowDisabilityIcon.Where(m => m.Value == category).SingleOrDefault().IsSelected = false;
                                var findDaqIndex = Filters.ShowDisabilityIcon.FindIndex(m => m.Value == category);
                                Filters.ShowDisabilityIcon.RemoveAt(findDaqIndex);
                            }
                            break;      
                        case "SalaryRangeLevels":
                            if (selectedFilters.SalaryRangeLevels != null && selectedFilters.SalaryRangeLevels.Count > 0)
                            {
                                Filters.SalaryRangeLevels.Where(m => m.Value == category).SingleOrDefault().IsSelected = false;
                                var findDaqIndex = Filters.SalaryRangeLevels.FindIndex(m => m.Value == category);
                                Filters.SalaryRangeLevels.RemoveAt(findDaqIndex);
                            }
                            break;
                        case "JobTypes":
                            if (selectedFilters.JobTypes != null && selectedFilters.JobTypes.Count > 0)
                            {
                                Filters.JobTypes.Where(m => m.Value == category).SingleOrDefault().IsSelected = false;
                                var findSelDateIndex = Filters.JobTypes.FindIndex(m => m.Value == category);
                                Filters.JobTypes.RemoveAt(findSelDateIndex);
                            }
                            break;
                        case "Specialization":
                            if (selectedFilters.Specialization != null && selectedFilters.Specialization.Count > 0)
                            {
                                Filters.Specialization.Where(m => m.Value == category).SingleOrDefault().IsSelected = false;
                                var findCatIndex = Filters.Specialization.FindIndex(m => m.Value == category);
                                Filters.Specialization.RemoveAt(findCatIndex);
                            }
                            break;
                        case "ScheduleType":
                            if (selectedFilters.ScheduleType != null && selectedFilters.ScheduleType.Count > 0)
                            {
                                Filters.ScheduleType.Where(m => m.Value == category).SingleOrDefault().IsSelected = false;
                                var findBuildCatIndex = Filters.ScheduleType.FindIndex(m => m.Value == category);
                                Filters.ScheduleType.RemoveAt(findBuildCatIndex);
                            }
                            break;
                        case "ExperienceLevel":
                            if (selectedFilters.ExperienceLevel != null && selectedFilters.ExperienceLevel.Count > 0)
                            {
                                Filters.ExperienceLevel.Where(m => m.Value == category).SingleOrDefault().IsSelected = false;
                                var findselectedMarketIndices = Filters.ExperienceLevel.FindIndex(m => m.Value == category);
                                Filters.ExperienceLevel.RemoveAt(findselectedMarketIndices);
                            }   
                            break;
                        case "Education":
                            if (selectedFilters.Education != null && selectedFilters.Education.Count > 0)
                            {
                                Filters.Education.Where(m => m.Value == category).SingleOrDefault().IsSelected = false;
                                var findselectedMarketIndices = Filters.Education.FindIndex(m => m.Value == category);
                                Filters.Education.RemoveAt(findselectedMarketIndices);
                            }
                            break;
                        case "WorkingHours":
                            if (selectedFilters.WorkingHours != null && selectedFilters.WorkingHours.Count > 0)
                            {
                                Filters.WorkingHours.Where(m => m.Value == category).SingleOrDefault().IsSelected = false;
                                var findselectedMarketIndices = Filters.WorkingHours.FindIndex(m => m.Value == category);
                                Filters.WorkingHours.RemoveAt(findselectedMarketIndices);
                            }
                            break;
                        case "ManagementLevel":
                            if (selectedFilters.ManagementLevel != null && selectedFilters.ManagementLevel.Count > 0)
                            {
                                Filters.ManagementLevel.Where(m => m.Value == category).SingleOrDefault().IsSelected = false;
                                var findselectedMarketIndices = Filters.ManagementLevel.FindIndex(m => m.Value == category);
                                Filters.ManagementLevel.RemoveAt(findselectedMarketIndices);
                            }
                            break;
                        case "Municipality":
                            if (selectedFilters.Municipality != null && selectedFilters.Municipality.Count > 0)
                            {
                                Filters.Municipality.Where(m => m.Value == category).SingleOrDefault().IsSelected = false;
                                var findselectedMarketIndices = Filters.Municipality.FindIndex(m => m.Value == category);
                                Filters.Municipality.RemoveAt(findselectedMarketIndices);
                            }
                            break;
                        case "County":
                            if (selectedFilters.County != null && selectedFilters.County.Count > 0)
                            {
                                Filters.County.Where(m => m.Value == category).SingleOrDefault().IsSelected = false;
                                var findselectedMarketIndices = Filters.County.FindIndex(m => m.Value == category);
                                Filters.County.RemoveAt(findselectedMarketIndices);
                            }
                            break;
                        case "Company":
                            if (selectedFilters.Company != null && selectedFilters.Company.Count > 0)
                            {
                                Filters.Company.Where(m => m.Value == category).SingleOrDefault().IsSelected = false;
                                var findselectedMarketIndices = Filters.Company.FindIndex(m => m.Value == category);
                                Filters.Company.RemoveAt(findselectedMarketIndices);
                            }
                            break;
                        case "Cities":
                            if (selectedFilters.Cities != null && selectedFilters.Cities.Count > 0)
                            {
                                Filters.Cities.Where(m => m.Value == category).SingleOrDefault().IsSelected = false;
                                var findselectedMarketIndices = Filters.Cities.FindIndex(m => m.Value == category);
                                Filters.Cities.RemoveAt(findselectedMarketIndices);
                            }
                            break;
                        case "ContractType":
                            if (selectedFilters.ContractType != null && selectedFilters.ContractType.Count > 0)
                            {
                                Filters.ContractType.Where(m => m.Value == category).SingleOrDefault().IsSelected = false;
                                var findselectedMarketIndices = Filters.ContractType.FindIndex(m => m.Value == category);
                                Filters.ContractType.RemoveAt(findselectedMarketIndices);
                            }
                            break;
                        case "EmploymentType":
                            if (selectedFilters.EmploymentType != null && selectedFilters.EmploymentType.Count > 0)
                            {
                                Filters.EmploymentType.Where(m => m.Value == category).SingleOrDefault().IsSelected = false;
                                var findselectedMarketIndices = Filters.EmploymentType.FindIndex(m => m.Value == category);
                                Filters.EmploymentType.RemoveAt(findselectedMarketIndices);
                            }
                            break;
                        case "JobOfferType":
                            if (selectedFilters.JobOfferType != null && selectedFilters.JobOfferType.Count > 0)
                            {
                                Filters.JobOfferType.Where(m => m.Value == category).SingleOrDefault().IsSelected = false;
                                var findselectedMarketIndices = Filters.JobOfferType.FindIndex(m => m.Value == category);
                                Filters.JobOfferType.RemoveAt(findselectedMarketIndices);
                            }
                            break;
                        // SelectedDistance is the only list matched by Key, because its chip shows
                        // the Key.
                        case "SelectedDistance":
                            if (selectedFilters.SelectedDistance != null && selectedFilters.SelectedDistance.Count > 0)
                            {
                                Filters.SelectedDistance.Where(m => m.Key == category).SingleOrDefault().IsSelected = false;
                                var findselectedMarketIndices = Filters.SelectedDistance.FindIndex(m => m.Key == category);
                                Filters.SelectedDistance.RemoveAt(findselectedMarketIndices);
                            }
                            break;
                       
                        case "LocationDistance":
                            if (selectedFilters.LocationDistance != null && selectedFilters.LocationDistance.Count > 0)
                            {
                                Filters.LocationDistance.Where(m => m.Value == category).SingleOrDefault().IsSelected = false;
                                var findselectedMarketIndices = Filters.LocationDistance.FindIndex(m => m.Value == category);
                                Filters.LocationDistance.RemoveAt(findselectedMarketIndices);
                            }
                            break;
                        case "RemoteJobs":
                            if (selectedFilters.RemoteJobs != null && selectedFilters.RemoteJobs.Count > 0)
                            {
                                Filters.RemoteJobs.Where(m => m.Value == category).SingleOrDefault().IsSelected = false;
                                var findselectedMarketIndices = Filters.RemoteJobs.FindIndex(m => m.Value == category);
                                Filters.RemoteJobs.RemoveAt(findselectedMarketIndices);
                            }
                            break;
                        case "Sectors":
                            if (selectedFilters.Sectors != null && selectedFilters.Sectors.Count > 0)
                            {
                                Filters.Sectors.Where(m => m.Value == category).SingleOrDefault().IsSelected = false;
                                var findselectedMarketIndices = Filters.Sectors.FindIndex(m => m.Value == category);
                                Filters.Sectors.RemoveAt(findselectedMarketIndices);
                            }
                            break;
                        case "PublicationDates":
                            if (selectedFilters.PublicationDates != null && selectedFilters.PublicationDates.Count > 0)
                            {
                                Filters.PublicationDates.Where(m => m.Value == category).SingleOrDefault().IsSelected = false;
                                var findselectedMarketIndices = Filters.PublicationDates.FindIndex(m => m.Value == category);
                                Filters.PublicationDates.RemoveAt(findselectedMarketIndices);
                            }   
                            break;
                        case "SalaryRange":
                            if (selectedFilters.SalaryRange != null && selectedFilters.SalaryRange.Count > 0)
                            {
                                Filters.SalaryRange.Where(m => m.Value == category).SingleOrDefault().IsSelected = false;
                                var findLocDisIndex = Filters.SalaryRange.FindIndex(m => m.Value == category);
                                Filters.SalaryRange.RemoveAt(findLocDisIndex);
                            }
                            break;
                        // Names without a case leave Filters unchanged.
                        default:
                            break;
                    }
                }
            }
            catch(Exception ex)
            {
                // Failures are logged with the method name and not rethrown, so the close command
                // goes on to its all-deselected check after a failed removal.
                Logger.Log(ex.Message, nameof(UpdateSelectedFilters), null);
            }
        }

        /// <summary>
        /// Rebuilds Querystring and appends one chip per selected Category to DisplayDataSource, so
        /// callers reset DisplayDataSource first and make sure Filters is not null. The result has
        /// an optional location part, a name=value group per non-empty list and an ids block of
        /// keys. Example: Industries with Key "3", Value "IT Services" and JobTypes with Key "5",
        /// Value "Full time", and no location, gives
        /// "?Industries=IT+Services&amp;JobTypes=Full+time&amp;ids={Industries:[3],JobTypes:[5]}".
        /// With nothing selected and no location the result is just "?".
        /// </summary>
        private void GetUpdateFilterQuerystring()
        {
            string filtersString = "?";
            string idsString = string.Empty;
            // The location part is added only when Latitude, Longitude and Place are all set; it
            // uses the lowercase keys latitude, longitude and place, and spaces in Place become
            // '+'.
            if (Filters.Latitude != null)
            {
                if (Filters.Longitude != null)
                {
                    if (Filters.Place != null)
                        filtersString = filtersString + "Latitude".ToLower() + "=" + Filters.Latitude + "&" + "Longitude".ToLower() + "=" + Filters.Longitude + "&" + "Place".ToLower() + "=" + Filters.Place.Replace(' ', '+');
                }
            }
            // Each call appends a group only if its list is non-empty and adds that list's chips;
            // the order of these calls sets the order of groups in the query and of chips on
            // screen.
            filtersString = GetAppliedFilters(filtersString, "Industries", Filters.Industries);
            filtersString = GetAppliedFilters(filtersString, "ShowDisabilityIcon", Filters.ShowDisabilityIcon);
            filtersString = GetAppliedFilters(filtersString, "SalaryRangeLevels", Filters.SalaryRangeLevels);
            filtersString = GetAppliedFilters(filtersString, "JobTypes", Filters.JobTypes);
            filtersString = GetAppliedFilters(filtersString, "Specialization", Filters.Specialization);
            filtersString = GetAppliedFilters(filtersString, "ScheduleType", Filters.ScheduleType);
            filtersString = GetAppliedFilters(filtersString, "ExperienceLevel", Filters.ExperienceLevel);
            filtersString = GetAppliedFilters(filtersString, "Education", Filters.Education);
            filtersString = GetAppliedFilters(filtersString, "WorkingHours", Filters.WorkingHours);
            filtersString = GetAppliedFilters(filtersString, "ManagementLevel", Filters.ManagementLevel);
            filtersString = GetAppliedFilters(filtersString, "Municipality", Filters.Municipality);
            filtersString = GetAppliedFilters(filtersString, "County", Filters.County);
            filtersString = GetAppliedFilters(filtersString, "Company", Filters.Company);
            filtersString = GetAppliedFilters(filtersString, "Cities", Filters.Cities);
            filtersString = GetAppliedFilters(filtersString, "ContractType", Filters.ContractType);
            filtersString = GetAppliedFilters(filtersString, "EmploymentType", Filters.EmploymentType);
            filtersString = GetAppliedFilters(filtersString, "JobOfferType", Filters.JobOfferType);
            filtersString = GetAppliedFilters(filtersString, "SelectedDistance", Filters.SelectedDistance);
            filtersString = GetAppliedFilters(filtersString, "RemoteJobs", Filters.RemoteJobs);
            filtersString = GetAppliedFilters(filtersString, "PublicationDates", Filters.PublicationDates);
            filtersString = GetAppliedFilters(filtersString, "Sectors", Filters.Sectors);
           
            // The ids block lists the same filters by Key; here PublicationDates comes after
            // Sectors, the reverse of the group order above.
            idsString = GetAppliedFiltersIds(idsString, "Industries", Filters.Industries);
            idsString = GetAppliedFiltersIds(idsString, "ShowDisabilityIcon", Filters.ShowDisabilityIcon);
            idsString = GetAppliedFiltersIds(idsString, "SalaryRangeLevels", Filters.SalaryRangeLevels);
            idsString = GetAppliedFiltersIds(idsString, "JobTypes", Filters.JobTypes);
            idsString = GetAppliedFiltersIds(idsString, "Specialization", Filters.Specialization);
            idsString = GetAppliedFiltersIds(idsString, "ScheduleType", Filters.ScheduleType);
            idsString = GetAppliedFiltersIds(idsString, "ExperienceLevel", Filters.ExperienceLevel);
            idsString = GetAppliedFiltersIds(idsString, "Education", Filters.Education);
            idsString = GetAppliedFiltersIds(idsString, "WorkingHours", Filters.WorkingHours);
            idsString = GetAppliedFiltersIds(idsString, "ManagementLevel", Filters.ManagementLevel);
            idsString = GetAppliedFiltersIds(idsString, "Municipality", Filters.Municipality);
            idsString = GetAppliedFiltersIds(idsString, "County", Filters.County);
            idsString = GetAppliedFiltersIds(idsString, "Company", Filters.Company);
            idsString = GetAppliedFiltersIds(idsString, "Cities", Filters.Cities);
            idsString = GetAppliedFiltersIds(idsString, "ContractType", Filters.ContractType);
            idsString = GetAppliedFiltersIds(idsString, "EmploymentType", Filters.EmploymentType);
            idsString = GetAppliedFiltersIds(idsString, "JobOfferType", Filters.JobOfferType);
            idsString = GetAppliedFiltersIds(idsString, "SelectedDistance", Filters.SelectedDistance);
            idsString = GetAppliedFiltersIds(idsString, "RemoteJobs", Filters.RemoteJobs);  
            idsString = GetAppliedFiltersIds(idsString, "Sectors", Filters.Sectors);
            idsString = GetAppliedFiltersIds(idsString, "PublicationDates", Filters.PublicationDates);

            // The ids={...} part is added only when at least one list had items.
            if (!string.IsNullOrEmpty(idsString))
            {
                filtersString = filtersString + "&ids={" + idsString + "}";
            }
             Querystring = string.Empty;
             Querystring = filtersString;
        }

        /// <summary>
        /// Appends "filterName=v1+v2" for a non-empty list and returns the string unchanged for a
        /// null or empty one. Spaces in each value become '+', and items are also joined by '+'; no
        /// other character is escaped. Every item is also marked selected, tagged with filterName
        /// as its CategoryType and added as a chip, which the chip close command relies on.
        /// </summary>
        private string GetAppliedFilters(string filtersString, string filterName, List<Category> categories)
        {
            if (categories != null && categories.Count > 0)
            {
                // A separating '&' goes in only after earlier content; the bare "?" start gets
                // none, so the first group follows it directly.
                if (!string.IsNullOrEmpty(filtersString) && filtersString != "?")
                {
                    filtersString += "&";
                }
                string selectedIds = string.Empty;
                foreach (var category in categories)
                {
                    if (!string.IsNullOrEmpty(selectedIds))
                    {
                        selectedIds += "+";
                    }
                    // SelectedDistance uses Key, both here and as chip text; every other list uses
                    // Value. Example: Value "Full time" becomes "Full+time".
                    selectedIds += filterName == "SelectedDistance" ? category.Key.Replace(' ', '+') : category.Value.Replace(' ', '+');
                    category.IsSelected = true;
                    // CategoryType is what the close command later passes to UpdateSelectedFilters
                    // to pick the list.
                    category.CategoryType = filterName;
                    // The chip Id is the category Key. The close command finds chips by this Id
                    // together with Data, so chips with the same Key stay distinct.
                    DisplayDataSource.Add(new ItemModel()
                    {
                        Data = category,
                        DisplayText = filterName == "SelectedDistance" ? category.Key : category.Value,
                        IsSelected = true,
                        Id = category.Key

                    });
                }
                // For two JobTypes values "Full time" and "Part time", this appends
                // "JobTypes=Full+time+Part+time".
                filtersString = filtersString + filterName + "=" + selectedIds;
            }
            return filtersString;
        }

        /// <summary>
        /// Appends "filterName:[k1,k2]" for a non-empty list and returns the input unchanged
        /// otherwise. Keys are used as they are, with no replacement. Example: keys "3" and "4"
        /// under Industries give "Industries:[3,4]".
        /// </summary>
        private string GetAppliedFiltersIds(string filtersString, string filterName, List<Category> categories)
        {
            if (categories != null && categories.Count > 0)
            {
                // Unlike GetAppliedFilters, this string starts empty, so a comma goes in only
                // after the first group.
                if (!string.IsNullOrEmpty(filtersString))
                {
                    filtersString += ",";
                }
                string selectedIds = string.Empty;
                foreach (var category in categories)
                {
                    if (!string.IsNullOrEmpty(selectedIds))
                    {
                        selectedIds += ",";
                    }
                    selectedIds += category.Key;
                }
                filtersString = filtersString + filterName + ":" + "[" + selectedIds + "]";
            }
            return filtersString;
        }
    }
}
