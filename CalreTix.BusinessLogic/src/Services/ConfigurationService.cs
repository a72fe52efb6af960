/*
 * Loads the app configuration once, in the constructor, from the embedded config.json resource and
 * exposes it through Configuration. Several sections are stored encoded. They are decoded with a
 * DecodeEncode helper keyed by byte constants, and the structured sections are parsed again as
 * JSON. Notification hub details are then looked up by country, with a Default fallback.
 */
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Services.Interfaces;
using Newtonsoft.Json;
using System.Reflection;
using System.Text;

namespace CalreTix.BusinessLogic.Services
{
    public class ConfigurationService : IConfigurationService
    {
        public Configuration Configuration { get; private set; }
        public ConfigurationService()
        {
            LoadConfig();
        }

        /// <summary>
        /// Any exception, from a missing resource to a failed decode, is swallowed and leaves
        /// Configuration null; the NullCheck helpers in other services cover that case.
        /// </summary>
        private void LoadConfig()
        {
            try
            {
                using (var stream = new StreamReader(typeof(ConfigurationService).GetTypeInfo().Assembly.GetManifestResourceStream("CalreTix.BusinessLogic.config.json")))
                {
                    var configSetttings = JsonConvert.DeserializeObject<Configuration>(stream.ReadToEnd());
                    // Both byte constants are read as ASCII text; the first keys the decoder and
                    // the second is passed to every Decode call.
                    string secretPhase = Encoding.ASCII.GetString(Constants.Certificate.EncodeSalt);
                    string passPharse = Encoding.ASCII.GetString(Constants.Certificate.EncodePassword);
                    var decodeEncode = new Helpers.DecodeEncode(secretPhase);
                    if (configSetttings is not null)
                    {
                        // Each encoded field is decoded to text; the key and salt are kept as
                        // strings, and the API list, platform and B2C sections are deserialized
                        // from the decoded JSON.
                        configSetttings.ApiBaseUrl = JsonConvert.DeserializeObject<List<ApiDetail>>(decodeEncode.Decode(configSetttings.ApiBaseUrlData, passPharse));
                        configSetttings.DBKey = decodeEncode.Decode(configSetttings.DBKeyData, passPharse);
                        configSetttings.Salt = decodeEncode.Decode(configSetttings.SaltData, passPharse);
                        configSetttings.Android = JsonConvert.DeserializeObject<PlatformConfiguration>(decodeEncode.Decode(configSetttings.AndroidData, passPharse));
                        configSetttings.Ios = JsonConvert.DeserializeObject<PlatformConfiguration>(decodeEncode.Decode(configSetttings.IOSData, passPharse));
                        configSetttings.AzureB2C = JsonConvert.DeserializeObject<AzureB2CConfiguration>(decodeEncode.Decode(configSetttings.AzureB2CData, passPharse));
                    }
                    // Assigned even when deserialization returned null.
                    Configuration = configSetttings;
                    var configSetttingsJson = JsonConvert.SerializeObject(configSetttings, Formatting.Indented);
                }
            }
            catch { }
        }

        public async Task<NotificationHubDetail?> GetNotificationHubDetail(string countryName)
        {
            var country = countryName;
            // A null or empty country looks up the Default entry, and a country with no matching
            // entry also falls back to Default; the result is null only when neither exists or the
            // hub list is missing.
            if (String.IsNullOrEmpty(country))
            {
                country = "Default";
            }

            var notificationHubDetail = Configuration?.NotificationHub?.Find((a) => a.Country == country) ?? null;
            notificationHubDetail ??= Configuration?.NotificationHub?.Find((a) => a.Country == "Default") ?? null;
            return notificationHubDetail;
        }
    }
}
