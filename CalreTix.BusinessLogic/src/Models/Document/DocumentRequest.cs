/*
 * Request body listing documents by their DocumentBase fields, along with a source application and
 * a timesheet flag. Documents starts as an empty list, so callers can add items without creating
 * it.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CalreTix.BusinessLogic.Models.Document
{
    public class DocumentRequest
    {
        [JsonProperty("documentSourceApplication")]
        public String DocumentSourceApplication { get; set; }

        [JsonProperty("timesheetDocument")]
        public bool TimesheetDocument { get; set; }

        [JsonProperty("documents")]
        public List<DocumentBase> Documents { get; set; } = new List<DocumentBase>();
    }
}
