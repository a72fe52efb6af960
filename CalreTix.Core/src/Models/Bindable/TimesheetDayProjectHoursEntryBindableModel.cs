/*
 * Groups one project's hours entries for a timesheet day view. All three values are fixed at
 * construction, and the selection command comes from the caller, so tapping an entry is handled
 * outside this class.
 */
using System.Collections.Generic;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using Microsoft.Maui.Controls;

namespace CalreTix.Core.Models.Bindable
{
    public class TimesheetDayProjectHoursEntryBindableModel : BindableBaseModel
    {
        public TimesheetDayProjectHoursEntryBindableModel(TimesheetDayProjectModel project,
            List<TimesheetDayHoursEntryBindableModel> hoursEntries, Command<TimesheetDayHoursEntryBindableModel> selectHoursEntryCommand)
        {
            Project = project;
            HoursEntries = hoursEntries;
            SelectHoursEntryCommand = selectHoursEntryCommand;
        }

        /// <summary>
        /// Private by default, so only ProjectName is exposed to bindings.
        /// </summary>
        TimesheetDayProjectModel Project { get; }

        public string ProjectName => Project.Name;

        public List<TimesheetDayHoursEntryBindableModel> HoursEntries { get; }

        public Command<TimesheetDayHoursEntryBindableModel> SelectHoursEntryCommand { get; }
    }
}
