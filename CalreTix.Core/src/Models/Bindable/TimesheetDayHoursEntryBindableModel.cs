/*
 * Wraps one hours entry of a timesheet day for display and editing. Read-only properties pull from
 * the wrapped model through null-conditional access, so a missing hour type, project or task
 * yields null or false instead of throwing. Hours and Minutes write straight through to the model.
 * Editability combines the entry's own flag with the day-level flag passed in at construction, and
 * colours come from the injected IColors.
 */
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using CalreTix.Core.Helpers;
using CalreTix.Core.Services.Interfaces;
using Microsoft.Maui.Graphics;

namespace CalreTix.Core.Models.Bindable
{
    public class TimesheetDayHoursEntryBindableModel : BindableBaseModel
    {
        public ILocalizationService LocalizationService { get; private set; }

        /// <summary>
        /// Public so the caller can read back the same instance that Hours and Minutes edit, with
        /// no copying step.
        /// </summary>
        public readonly TimesheetDayHoursEntryModel TimesheetDayHoursEntryModel;
        private readonly bool _isTimesheetDayEditable;
        private bool _isSeparatorVisible = true;
        private readonly IColors _colors;

        public TimesheetDayHoursEntryBindableModel(TimesheetDayHoursEntryModel timesheetDayHoursEntryModel,
            bool isTimesheetDayEditable, ILocalizationService localizationService, IColors colors)
        {
            TimesheetDayHoursEntryModel = timesheetDayHoursEntryModel;
            _colors = colors;
            _isTimesheetDayEditable = isTimesheetDayEditable;
            LocalizationService = localizationService;
        }

        public string Id => TimesheetDayHoursEntryModel?.Id;

        public string HourTypeId => TimesheetDayHoursEntryModel?.HourType?.Id;

        public string HourTypeName => TimesheetDayHoursEntryModel?.HourType?.Name;

        public bool FreeTime => TimesheetDayHoursEntryModel?.HourType != null &&
                                TimesheetDayHoursEntryModel.HourType.FreeTime;

        public bool IsDefault => TimesheetDayHoursEntryModel?.HourType != null &&
                                 TimesheetDayHoursEntryModel.HourType.IsDefault;

        public bool Holidays => TimesheetDayHoursEntryModel?.HourType != null &&
                                TimesheetDayHoursEntryModel.HourType.Holidays;

        public string Notes => TimesheetDayHoursEntryModel?.Notes;

        public string ProjectId => TimesheetDayHoursEntryModel?.Project?.Id;

        public string TaskId => TimesheetDayHoursEntryModel?.Task?.Id;

        /// <summary>
        /// Example: an entry whose own IsEditable is true stays read-only when the day was built
        /// with isTimesheetDayEditable false.
        /// </summary>
        public bool IsEditable => TimesheetDayHoursEntryModel != null &&
                                  TimesheetDayHoursEntryModel.IsEditable &&
                                  _isTimesheetDayEditable;

        /// <summary>
        /// A null or empty rejection reason falls back to the generic localized message, so a
        /// rejected entry has text to show.
        /// </summary>
        public string ReasonOfRejection => !string.IsNullOrEmpty(TimesheetDayHoursEntryModel?.ReasonOfRejection)
            ? TimesheetDayHoursEntryModel?.ReasonOfRejection
            : LocalizationService.GetLocalizedString("RejectedHoursMessage");

        public bool IsRejected => TimesheetDayHoursEntryModel != null && TimesheetDayHoursEntryModel.IsRejected;


        /// <summary>
        /// Entries whose hour type is named normal, compared case-insensitively, hide delete; a
        /// missing hour type gives null, which differs from normal, so delete shows on an editable
        /// day.
        /// </summary>
        public bool IsDeleteVisible =>
            _isTimesheetDayEditable &&
            TimesheetDayHoursEntryModel?.HourType?.Name.ToLower() != "normal";

        /// <summary>
        /// Unlike the other properties, Hours and Minutes raise no change notification and need a
        /// non-null model.
        /// </summary>
        public int Hours
        {
            get => TimesheetDayHoursEntryModel.Hours;
            set => TimesheetDayHoursEntryModel.Hours = value;
        }

        public int Minutes
        {
            get => TimesheetDayHoursEntryModel.Minutes;
            set => TimesheetDayHoursEntryModel.Minutes = value;
        }

        public bool IsSeparatorVisible
        {
            get => _isSeparatorVisible;
            set
            {
                SetProperty(ref _isSeparatorVisible, value);
            }
        }

        /// <summary>
        /// Non-default hour types show green and the default type blue; HourType is read here
        /// without a null check.
        /// </summary>
        public Color ColourBarColour =>
            !TimesheetDayHoursEntryModel.HourType.IsDefault
                ? _colors.PrimaryGreen
                : _colors.PrimaryBlue;

        /// <summary>
        /// Recomputed from Hours and Minutes on each read, but no change is raised for it when they
        /// are set.
        /// </summary>
        public string HoursAmount => DateTimeHelper.GetHoursMinutesString(Hours, Minutes);
    }
}
