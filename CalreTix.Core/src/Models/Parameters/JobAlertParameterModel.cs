/*
 * Carries job alert text, a place and the selected job filters as a JobRequest, all set by the
 * constructor and settable afterwards.
 */
using CalreTix.BusinessLogic.Models.SearchJob;

namespace CalreTix.Core.Models.Parameters
{
    public class JobAlertParameterModel
    {
        public string JobAlertText { get; set; }

        public string Place { get; set; }

        public JobRequest SelectedFilters { get; set; }

        public JobAlertParameterModel(string jobAlertText, string place, JobRequest selectedfilter)
        {
            JobAlertText = jobAlertText;
            Place = place;
            SelectedFilters = selectedfilter;
        }
    }
}
