/*
 * Holds app settings read from a JSON object by Newtonsoft.Json, with each camelCase key mapped to
 * a property through JsonProperty. The nested types cover modules with features and menu items,
 * consent definitions, national ID types and app-rating events. A few JsonIgnore properties derive
 * values from raw strings on every read: SupportUrl and GotoWebsiteUrl are split into URL lists,
 * and ConsentsVersion is split into two version numbers. Consent.ShouldDisplayConsent weighs a
 * consent's LoginStatus and JobType against the caller's sign-in state and job type. Nothing is
 * cached, so derived values always follow whatever the raw properties hold at that moment.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.Configuration
{
    public class AppConfigModel
    {
        [JsonProperty("faqUrl")]
        public string FaqUrl { get; set; }

        [JsonProperty("supportUrl")]
        public string SupportUrl { get; set; }

        [JsonProperty("privacyUrl")]
        public string PrivacyUrl { get; set; }

        [JsonProperty("jobSearchUrl")]
        public string JobSearchUrl { get; set; }

        [JsonProperty("gotoWebsiteUrl")]
        public string GotoWebsiteUrl { get; set; }

        [JsonProperty("termsAndConditionUrl")]
        public string TermsAndConditionUrl { get; set; }

        [JsonProperty("apiVersion")]
        public string ApiVersion { get; set; }

        [JsonProperty("appUpdateStatus")]
        public string AppUpdateStatus { get; set; }

        [JsonProperty("appModules")]
        public IEnumerable<AppModules> AppModules { get; set; }

        [JsonProperty("nationalIdTypes")]
        public IEnumerable<NationalIdType> NationalIdTypes { get; set; }

        [JsonProperty("consents")]
        public IEnumerable<Consent> Consents { get; set; }

        [JsonProperty("deleteAccountUrl")]
        public string DeleteAccountUrl { get; set; }

        [JsonProperty("manageProfileUrl")]
        public string ManageProfileUrl { get; set; }

        [JsonProperty("appRating")]
        public AppRating AppRating { get; set; }

        /// <summary>
        /// The regex patterns arrive as plain strings, and nothing in this model compiles or
        /// applies them.
        /// </summary>
        [JsonProperty("phoneNumberValidRegex")]
        public string PhoneNumberValidRegex { get; set; }

        [JsonProperty("firstNameValidRegex")]
        public string FirstNameValidRegex { get; set; }

        [JsonProperty("lastNameValidRegex")]
        public string LastNameValidRegex { get; set; }

        [JsonProperty("emailValidRegex")]
        public string EmailValidRegex { get; set; }

        [JsonProperty("secondSurnameValidRegex")]
        public string SecondSurnameValidRegex { get; set; }

        [JsonProperty("consentsVersion")]
        public string ConsentsVersion { get; set; }

        [JsonProperty("branchUrl")]
        public string BranchUrl { get; set; }

        [JsonProperty("cvCount")]
        public string CvCount { get; set; }

        [JsonProperty("notificationExpiration")]
        public string NotificationExpiration { get; set; }

        [JsonProperty("referralLearnmoreurl")]
        public string ReferralLearnmoreUrl { get; set; }

        /// <summary>
        /// Unlike the other scalar settings this is an int, so an absent key leaves it at 0; the
        /// unit is not fixed here.
        /// </summary>
        [JsonProperty("sitecoreFileUploadSizeLimit")]
        public int SitecoreFileUploadSizeLimit { get; set; }

        [JsonProperty("logoutUrl")]
        public string LogoutUrl { get; set; }

        [JsonProperty("associateUrl")]
        public string AssociateUrl { get; set; }

        [JsonProperty("changeUserNameRedirectionUrl")]
        public string ChangeUserNameRedirectionUrl { get; set; }

        /// <summary>
        /// Computed from SupportUrl on every read, so each access returns a new list and edits made
        /// to that list are not kept.
        /// </summary>
        [JsonIgnore]
        public List<string> ExternalUrlsList => GetExternalUrls();

        /// <summary>
        /// Returns an empty list for a null, empty or whitespace SupportUrl. Otherwise it splits on
        /// Constants.MivarexSeparator without removing empty entries, so two URLs joined by one
        /// separator give two items and a trailing separator adds an empty one.
        /// </summary>
        private List<string> GetExternalUrls()
        {
            var urls = new List<string>();
            if (!string.IsNullOrEmpty(SupportUrl) && !string.IsNullOrWhiteSpace(SupportUrl))
            {
                urls = SupportUrl.Split(Constants.MivarexSeparator).ToList();
            }

            return urls;
        }

        [JsonIgnore]
        public List<string> AbsoluteExternalUrlsList => GetAbsExternalUrls();

        /// <summary>
        /// Follows the same splitting rules as GetExternalUrls, applied to GotoWebsiteUrl.
        /// </summary>
        private List<string> GetAbsExternalUrls()
        {
            var urls = new List<string>();
            if (!string.IsNullOrEmpty(GotoWebsiteUrl) && !string.IsNullOrWhiteSpace(GotoWebsiteUrl))
            {
                urls = GotoWebsiteUrl.Split(Constants.MivarexSeparator).ToList();
            }

            return urls;
        }

        [JsonIgnore]
        public string[] ConsentsAndTermsVersions => GetConsentsAndTermsVersions();

        /// <summary>
        /// Guarantees at least two slots, so indexes 0 and 1 below never throw. A blank
        /// ConsentsVersion, or one that splits into fewer than two parts, returns a new two-item
        /// array of nulls. Otherwise the whole split array is returned, and any parts past the
        /// second are ignored.
        /// </summary>
        private string[] GetConsentsAndTermsVersions()
        {
            var consentsAndTermsVersions = new string[2];
            if (!string.IsNullOrEmpty(ConsentsVersion) && !string.IsNullOrWhiteSpace(ConsentsVersion))
            {
                var splittedValues = ConsentsVersion.Split(Constants.MivarexSeparator);

                // A value with no separator gives one part, so both versions stay null rather than
                // only the first being set.
                if (splittedValues.Length >= 2)
                {
                    consentsAndTermsVersions = splittedValues;
                }
            }

            return consentsAndTermsVersions;
        }

        /// <summary>
        /// Each access splits ConsentsVersion again and returns the first part, or null from the
        /// fallback array.
        /// </summary>
        [JsonIgnore]
        public string TCPPVersionNumber => ConsentsAndTermsVersions[0];

        /// <summary>
        /// Returns the second part, or null from the fallback array.
        /// </summary>
        [JsonIgnore]
        public string ConsentVersionNumber => ConsentsAndTermsVersions[1];
    }

    public class AppModules
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("blocked")]
        public bool Blocked { get; set; }

        [JsonProperty("features")]
        public IEnumerable<Features> Features { get; set; }

        /// <summary>
        /// When serializing, a null list is left out. When menuItems is missing on read, the
        /// property gets its default, which is null here because no DefaultValue attribute is set.
        /// </summary>
        [JsonProperty("menuItems", DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
        public List<AppModuleMenuItem> MenuItems { get; set; }
    }

    public class AppRating
    {
        [JsonProperty("cop")]
        public int Cop { get; set; }

        [JsonProperty("events")]
        public List<Events> Events { get; set; }
    }

    public class Events
    {
        [JsonProperty("eventName")]
        public string EventName { get; set; }

        [JsonProperty("successHit")]
        public int SuccessHit { get; set; }

        [JsonProperty("userType")]
        public string UserType { get; set; }
    }

    public class Features
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("blocked")]
        public bool Blocked { get; set; }
    }

    public class Consent
    {
        [JsonProperty("purposeId")]
        public string PurposeId { get; set; }

        [JsonProperty("consentId")]
        public string ConsentId { get; set; }

        [JsonProperty("consentResourceKey")]
        public string ConsentResourceKey { get; set; }

        [JsonProperty("consentLinks")]
        public List<ConsentLink> ConsentLinks { get; set; }

        [JsonProperty("isRequired")]
        public bool IsRequired { get; set; }

        [JsonProperty("isReadOnly")]
        public bool IsReadOnly { get; set; }

        [JsonProperty("isVisible")]
        public bool IsVisible { get; set; }

        [JsonProperty("displayOrder")]
        public int DisplayOrder { get; set; }

        [JsonProperty("hasCheckBox")]
        public bool HasCheckBox { get; set; }

        [JsonProperty("isChecked")]
        public bool IsChecked { get; set; }

        /// <summary>
        /// Nullable, so a missing or null value matches none of the cases in ShouldDisplayConsent
        /// and the consent is hidden.
        /// </summary>
        [JsonProperty("loginStatus")]
        public int? LoginStatus { get; set; }

        /// <summary>
        /// Non-nullable, so a missing key reads as 0, which matches only a caller that passes
        /// jobType 0.
        /// </summary>
        [JsonProperty("jobType")]
        public int JobType { get; set; }

        /// <summary>
        /// Displays a consent only when its login rule and its job rule both pass. Example: a
        /// consent with LoginStatus 2 and JobType 3 shows for a signed-out caller with jobType 3,
        /// and hides once the caller is signed in or passes another job type.
        /// </summary>
        public bool ShouldDisplayConsent(bool isAuthenticated, int? jobType)
        {
            var showConsentInLoginState = false;
            var showConsentInJobState = false;

            // LoginStatus 0 passes in any state, 2 passes only when signed out and 1 only when
            // signed in; any other value never passes.
            if (LoginStatus == 2 && !isAuthenticated)
            {
                showConsentInLoginState = true;
            }
            else if (LoginStatus == 1 && isAuthenticated)
            {
                showConsentInLoginState = true;
            }
            else if (LoginStatus == 0)
            {
                showConsentInLoginState = true;
            }

            // JobType 1 passes for any job type, including null. Otherwise it must equal jobType,
            // and a null jobType never equals the int.
            if (JobType == 1)
            {
                showConsentInJobState = true;
            }
            else if (JobType == jobType)
            {
                showConsentInJobState = true;
            }
            return showConsentInLoginState && showConsentInJobState;
        }

    }

    public class ConsentLink
    {
        [JsonProperty("linkTextResourceKey")]
        public string LinkTextResourceKey { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }
    }

    public class NationalIdType
    {
        [JsonProperty("identifier")]
        public int Identifier { get; set; }

        [JsonProperty("idTypeResKey")]
        public string IdTypeResKey { get; set; }
    }
}
