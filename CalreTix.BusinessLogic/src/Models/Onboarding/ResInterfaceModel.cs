/*
 * One type/action pair, the element type into which FieldModel parses its resinterface JSON
 * string.
 */
namespace CalreTix.BusinessLogic.Models.Onboarding
{
    #region using directives
    using Newtonsoft.Json;
    #endregion

    public class ResInterfaceModel
    {
        [JsonProperty("type")]
        public string Type { get; set; }
        [JsonProperty("action")]
        public string Action { get; set; }
    }
}
