/*
 * Holds a country's settings for the app. Its plain string columns are stored by sqlite-net, while
 * the [Ignore] properties are computed on demand from the Interfaces JSON. InterfaceList parses
 * that JSON, and SitecoreUrl and AdditionalPopupConditions each read one entry from the parsed
 * list by its Type.
 */
using SQLite;
using CalreTix.BusinessLogic.Models.Onboarding;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using CalreTix.BusinessLogic;

namespace CalreTix.BusinessLogic.Models.Configuration
{
    /// <summary>
    /// A country of the app, as the API lists it and as the selected one is stored in SQLite.
    /// Interfaces holds a JSON list that is re-parsed on every access to the computed properties.
    /// </summary>
    public class AppCountries
    {
        /// <summary>
        /// SQLite assigns CountryId on insert, so a new row needs no id of its own.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int CountryId { get; set; }
        public string CountryCode { get; set; }
        public string Description { get; set; }
        public string ResourceId { get; set; }
        public string Interfaces { get; set; }
        public string CountryName { get; set; }
        public string ImageName { get; set; }
        public string CountryCodeMpo { get; set; }
        public string DefaultLanguage { get; set; }
        public string ForceLogoutInterval { get; set; }
        public string ForceLogoutType { get; set; }

        /// <summary>
        /// Not a column, so its value lives only as long as this object and is never read back from
        /// the table.
        /// </summary>
        [Ignore]
        public List<string> SupportedLanguages { get; set; }

        [Ignore]
        public List<ResInterfaceModel> InterfaceList => GetValueFromInterface(Interfaces);
        /// <summary>
        /// Yields null for null or empty text and for text that fails to parse as a list. Callers
        /// must therefore null-check the result; an exception never reaches them.
        /// </summary>
        private List<ResInterfaceModel> GetValueFromInterface(string interfaces)
        {
            try
            {
                if (!string.IsNullOrEmpty(interfaces))
                {
                    return JsonConvert.DeserializeObject<List<ResInterfaceModel>>(interfaces);
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        [Ignore]
        public string SitecoreUrl => GetSitecoreUrl();
        private string GetSitecoreUrl()
        {
            // A null or empty list gives an empty string, while a list without a sitecoreUrl entry
            // gives null, so callers can see either value.
            if (InterfaceList is not null && InterfaceList.Count > 0)
            {
                return InterfaceList.FirstOrDefault(a => a.Type == "sitecoreUrl")?.Action;
            }
            return string.Empty;
        }

        [Ignore]
        public IDictionary<string, string> AdditionalPopupConditions => GetAdditionalPopupConditions();
        /// <summary>
        /// Always returns a dictionary, which is empty when the list is missing, the entry is
        /// absent or its Action is blank. For an Action of the form k1&lt;sep&gt;v1&lt;comma
        /// sep&gt;k2&lt;sep&gt;v2, it yields k1 mapped to v1 and k2 mapped to v2. Parts after a
        /// second separator within one item are dropped.
        /// </summary>
        private IDictionary<string, string> GetAdditionalPopupConditions()
        {
            IDictionary<string, string> dictionary = new Dictionary<string, string>();
            if (InterfaceList is not null && InterfaceList.Count > 0)
            {
                string additionalpopup = InterfaceList.FirstOrDefault(a => a.Type == "conditionsForAdditionalInfo")?.Action;
                if (!string.IsNullOrEmpty(additionalpopup) && !string.IsNullOrWhiteSpace(additionalpopup))
                {
                    string[] conditions = additionalpopup.Split(Constants.MivarexCommaSeparator);

                    if (conditions != null && conditions.Any())
                    {
                        foreach (var item in conditions)
                        {
                            string[] conditionalKeyValue = item.Split(Constants.MivarexSeparator);
                            // An item without the separator throws IndexOutOfRangeException, and a
                            // repeated key throws ArgumentException from Add; neither is caught
                            // here.
                            dictionary.Add(conditionalKeyValue[0], conditionalKeyValue[1]);
                        }
                    }
                }
            }
            return dictionary;
        }
    }
}
