/*
 * Describes one file attached to a declaration: its entry number, description, file name, content
 * as a string, a name, and a ToDelete flag that stays false unless the key is sent as true.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Expenses
{
    public class FileAttachmentModel
    {

		[JsonProperty("entryNo")]
		public int EntryNo { get; set; }

		[JsonProperty("description")]
		public string Description { get; set; }

		[JsonProperty("fileName")]
		public string FileName { get; set; }

		[JsonProperty("toDelete")]
		public bool ToDelete { get; set; }

        [JsonProperty("content")]
        public string Content { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
