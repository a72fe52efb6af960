/*
 * Splits contract summaries into current and previous lists; either may be null until assigned.
 */
using System.Collections.Generic;

namespace CalreTix.BusinessLogic.Models.Timesheets.ContractsOverview;
public class ContractsOverviewModel
{
    public IEnumerable<ContractOverviewModel> CurrentContracts { get; set; }

    public IEnumerable<ContractOverviewModel> PreviousContracts { get; set; }
}
