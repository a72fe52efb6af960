/*
 * A timesheet document read from JSON by documentId, name and isIT, with a derived name that has
 * no extension.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Timesheets.TimesheetDetails;

public class TimesheetDetailDocumentModel
{
    [JsonProperty("documentId")]
    public long Id { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }

    public string NameWithoutExtension
    {
        get
        {
            if (string.IsNullOrEmpty(Name))
            {
                return string.Empty;
            }

            // Keeps the text before the first dot: "report.v2.pdf" gives "report", and a name with
            // no dot comes back whole.
            return Name.Split(".")[0];
        }
    }

    [JsonProperty("isIT")]
    public bool IsIt { get; set; }
}
