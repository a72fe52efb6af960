namespace CalreTix.BusinessLogic.Models.Configuration
{
    /// <summary>
    /// A language's resource file as the API sends it; RexFile holds the resources as JSON.
    /// </summary>
    public class RexLanguage
    {
        public string HashKey { get; set; }
        public string RexFile { get; set; }
    }
}
