/*
 * Presents one job search result for binding. Most properties read straight through from the
 * wrapped SearchJobModel, while dates are converted to local time and formatted with the current
 * culture. Setting Item copies its saved flag into IsSaved and raises all property changes, so
 * Item must be assigned before the derived properties are read. IsNewLabel drives the SearchJobNew
 * text through the localization service.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Models.SearchJob;
using CalreTix.Core.Services.Interfaces;

namespace CalreTix.Core.Models.Bindable
{
    public class SearchJobItemBindableModel : BindableBaseModel
    {
        private SearchJobModel _item;
        private bool _isNewLabel;
        private string _searchJobNew;
        private string _status;
        private bool _isSaved;

        private bool _showAppliedCapsule = true;

        public SearchJobItemBindableModel(ILocalizationService localizationService)
        {
            LocalizationService = localizationService;
        }

        public SearchJobModel Item
        {
            get => _item;
            set
            {
                SetProperty(ref _item, value);
                // Copies the saved flag once; later changes to IsSaved are not written back to the
                // model.
                IsSaved = _item.IsSaved;
                RaiseAllPropertiesChanged();
            }
        }

        public DateTime SearchJobDate => Item.PublishfromDate.ToLocalTime();

        /// <summary>
        /// Full month name, two-digit day and four-digit year, with month names following the
        /// current culture.
        /// </summary>
        public string SearchJobDateFormat => Item.PublishfromDate.ToLocalTime()
            .ToString("MMMM dd, yyyy ", CultureInfo.CurrentCulture);

        public string SearchJobDateString => Item.PublishfromDate.ToLocalTime()
            .ToString("dd/MM/yyyy", CultureInfo.CurrentCulture);

        public DateTime AppliedJobDate => Item.DateLastModified.ToLocalTime();

        public string AppliedJobDateFormat => Item.DateLastModified.ToLocalTime()
            .ToString("MMMM dd, yyyy ", CultureInfo.CurrentCulture);

        public string JobTitle => Item.JobTitle;

        public string JobType => Item.JobType;

        public string EmploymentType => Item.EmploymentType;

        public string CompanyName => Item.CompanyName;

        public string SalaryRate => Item.SalaryRate;

        public string Education => Item.Education?.ToString();

        public string Domain => Item.Domain;

        public string ShowDisabilityIcon => Item.ShowDisabilityIcon;

        public string RemoteJobs => Item.RemoteJobs;

        /// <summary>
        /// A null location stays null here because Regex.Replace throws on null input.
        /// </summary>
        public string JobLocation => Item.JobLocation != null
            ? CreateOneLineText(Item.JobLocation)
            : null;

        public string PublicDescription => Item.PublicDescription;

        public string Status
        {
            get => _status;
            set
            {
                SetProperty(ref _status, value);
            }
        }

        public string SearchJobNew
        {
            get => _searchJobNew;
            set
            {
                SetProperty(ref _searchJobNew, value);
            }
        }

        public bool IsNewLabel
        {
            get => _isNewLabel;
            set
            {
                // SearchJobNew is set before the flag, so its text is already in place when the
                // IsNewLabel change is raised; false gives an empty string.
                SearchJobNew = value ? LocalizationService.GetLocalizedString("JobNew") : string.Empty;
                SetProperty(ref _isNewLabel, value);
            }
        }

        public ILocalizationService LocalizationService { get; private set; }

        private string CreateOneLineText(string locationText)
        {
            // Each tab, newline or carriage return is removed rather than replaced with a space,
            // so "North\nSide" becomes "NorthSide".
            return Regex.Replace(locationText, "\\t|\\n|\\r", "");
        }

        public string HoursTypeUS => JobType;

        public bool ShowAppliedCapsule
        {
            get => _showAppliedCapsule;
            set
            {
                SetProperty(ref _showAppliedCapsule, value);
                RaisePropertyChanged(nameof(_showAppliedCapsule));
            }
        }

        public bool IsSaved
        {
            get => _isSaved;
            set
            {
                SetProperty(ref _isSaved, value);
                RaisePropertyChanged(nameof(_isSaved));
            }
        }

        public NavigationPages NavigationPage { get; set; }
    }
}
