/*
 * Carries a timesheet's documents for a document view, with header text and a secondary button
 * name.
 */
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDetails;
using System.Collections.ObjectModel;

namespace CalreTix.Core.Models.Parameters
{
    public class TimesheetsDocumentViewParameterModel
    {
        public TimesheetsDocumentViewParameterModel(ObservableCollection<TimesheetDetailDocumentModel> documentDetails, string header, string buttonName)
        {
            TimesheetDocumentDetails = documentDetails;
            // The header argument becomes HeaderText and buttonName becomes SecondaryButtonName.
            HeaderText= header;
            SecondaryButtonName = buttonName;
        }
        public ObservableCollection<TimesheetDetailDocumentModel> TimesheetDocumentDetails { get; set; }

        public string HeaderText { get; set; }

        public string SecondaryButtonName { get; set; }
    }
}
