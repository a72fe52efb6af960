/*
 * Carries the data for a job alert popup: button type, header, search text, detailed message, a
 * query string and the selected email. It also holds the filters twice, once as a string list and
 * once as a Filters object.
 */
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Models.SearchJob;

namespace CalreTix.Core.Models.Parameters
{
    public class JobAlertPopupParameterModel
    {
        public TypeButton ParameterTypeButton { get; set; }

        public string HeaderText { get; set; }

        public string SearchText { get; set; }

        public string DetailedMessage { get; set; }

        public List<string> SelectedFilter { get; set; }

        public Filters SelectedFilters { get; set; }

        public string Querystring { get; set; }

        public string SelectedEmail { get; set; }

        /// <summary>
        /// DetailedMessage has no constructor parameter and stays null until set; the other seven
        /// properties are set here.
        /// </summary>
        public JobAlertPopupParameterModel(TypeButton typeButton, string headerText, string searchtext, List<string> selectedfilter, Filters selectedfilters, string querstring, string selectedemail)
        {
            ParameterTypeButton = typeButton;
            HeaderText = headerText;
            SelectedFilter = selectedfilter;
            SearchText = searchtext;
            SelectedFilters = selectedfilters;
            Querystring = querstring;
            SelectedEmail = selectedemail;
        }
    }
}
