/*
 * Contract header for timesheet details, with a numeric ContractId, unlike the string ids
 * elsewhere, and scheduled monthly hours as a double.
 */
namespace CalreTix.BusinessLogic.Models.Timesheets.TimesheetDetails;

public class TimesheetDetailsContractModel 
    {
        public long ContractId { get; set; }

        public string Employer { get; set; }

        public string Role { get; set; }

        public string StartTime { get; set; }

        public string EndTime { get; set; }

        public double ScheduledHoursPerMonth { get; set; }
    }
