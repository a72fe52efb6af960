/*
 * Summary of one contract: employer, role, client details, whether a timetable is required, and
 * start and end dates kept as strings.
 */
namespace CalreTix.BusinessLogic.Models.Timesheets.ContractsOverview;
public class ContractOverviewModel
{
    public string ContractId { get; set; }

    public string Employer { get; set; }

    public string Role { get; set; }

    public string StartDate { get; set; }

    public string EndDate { get; set; }

    public bool IsTimeTableRequired { get; set; }

    public string ClientAddress { get; set; }

    public string ClientContact { get; set; }
}
