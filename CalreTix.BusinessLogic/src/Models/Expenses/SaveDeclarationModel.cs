/*
 * Reads a save reply; EntryNo is a string here, unlike in the other declaration models.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Expenses
{
    public class SaveDeclarationModel
    {
        [JsonProperty("entryNo")]
        public string EntryNo { get; set; }
    }
}
