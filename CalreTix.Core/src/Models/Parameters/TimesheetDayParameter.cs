/*
 * Carries a day id and its timesheet details, with the contract's timetable requirement, employer
 * and week text.
 */
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDetails;

namespace CalreTix.Core.Models.Parameters
{
    public class TimesheetDayParameter
    {
        public string DayId { get; set; }

        public TimesheetDetailsModel Timesheet { get; set; }

        public bool ContractIsTimeTableRequired { get; set; }

        public string ContractEmployer { get; set; }

        public string Week { get; set; }
    }
}
