namespace CalreTix.Core.Models
{
    /// <summary>
    /// The content of a language's resource file (RexLanguage.RexFile): its texts by key.
    /// </summary>
    public class RexResourceDataModel
    {
        public List<KeyValuePair<string, string>> Resource { get; set; }
    }
}
