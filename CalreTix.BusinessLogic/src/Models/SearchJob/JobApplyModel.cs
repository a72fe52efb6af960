/*
 * Shapes a job application payload for Newtonsoft.Json: JobApplyModel nests profile data, screener
 * answers and job details, and ProfileData nests consent and candidate sections. Consent is split
 * into per-purpose legal-basis entries and per-purpose status entries, each a wrapper around one
 * string. JsonProperty fixes every JSON name, including keys with spaces and mixed casing that C#
 * names cannot hold. Properties marked NullValueHandling.Ignore are left out of serialized output
 * when null, while unmarked ones are written as explicit nulls.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CalreTix.BusinessLogic.Models.SearchJob;
#region ProfileData
public class JobApplyModel
{
    [JsonProperty("profileData")]
    public ProfileData? ProfileData { get; set; }
    [JsonProperty("screenerQuestions")]
    public ScreenerQuestions? ScreenerQuestions { get; set; }
    [JsonProperty("jobDetails")]
    public JobDetails? JobDetails { get; set; }
}
public class ProfileData
{
    [JsonProperty("Consent")]
    public Consent? Consent { get; set; }
    [JsonProperty("PersonalInfo")]
    public PersonalInfo? PersonalInfo { get; set; }
    /// <summary>
    /// Omitted from the JSON when null, unlike Consent and PersonalInfo above, which are written as
    /// null.
    /// </summary>
    [JsonProperty("UploadResume", NullValueHandling = NullValueHandling.Ignore)]
    public UploadResume? UploadResume { get; set; }
    [JsonProperty("Experience", NullValueHandling = NullValueHandling.Ignore)]
    public Experience? Experience { get; set; }
    [JsonProperty("Education", NullValueHandling = NullValueHandling.Ignore)]
    public Education? Education { get; set; }
    /// <summary>
    /// Serialized under lowercase "specialisations", unlike the PascalCase keys of its sibling
    /// sections; a null value is written as an explicit null.
    /// </summary>
    [JsonProperty("specialisations")]
    public int? Specialisations { get; set; }
   
}
/// <summary>
/// Language entry whose C# property names are lowercase and match their JSON keys.
/// </summary>
public class Languages
{
    [JsonProperty("language")]
    public string? language { get; set; }
    [JsonProperty("level")]
    public string? level { get; set; }
}
public class Consent
{
    [JsonProperty("consentObjectData", NullValueHandling = NullValueHandling.Ignore)]
    public ConsentObjectData? ConsentObjectData { get; set; }
    [JsonProperty("purposedetails", NullValueHandling = NullValueHandling.Ignore)]
    public PurposeDetails? PurposeDetails { get; set; }
    [JsonProperty("NAConsentCheck", NullValueHandling = NullValueHandling.Ignore)]
    public string? NAConsentCheck { get; set; }
}
public class ConsentObjectData
{
    [JsonProperty("Recruiting", NullValueHandling = NullValueHandling.Ignore)]
    public ConsentAnswerType? Recruiting { get; set; }
    /// <summary>
    /// The JSON key contains spaces, so JsonProperty is the only way this property maps; without
    /// the Ignore setting it is written as null when unset, unlike Recruiting.
    /// </summary>
    [JsonProperty("Recruiting 1 Year")]
    public ConsentAnswerType? Recruiting1Year { get; set; }
    [JsonProperty("Promotional Emails")]
    public ConsentAnswerType? PromotionalEmails { get; set; }
    [JsonProperty("Vacancies Email")]
    public ConsentAnswerType? VacanciesEmail { get; set; }
}
public class PurposeDetails
{
    [JsonProperty("EmploymentOpportunities")]
    public PurposeDetailsAnswerType? EmploymentOpportunities { get; set; }
    [JsonProperty("TrainingAndEvaluationCourses")]
    public PurposeDetailsAnswerType? TrainingAndEvaluationCourses { get; set; }
    [JsonProperty("CommercialInformation")]
    public PurposeDetailsAnswerType? CommercialInformation { get; set; }
    [JsonProperty("SensitivePersonalData")]
    public PurposeDetailsAnswerType? SensitivePersonalData { get; set; }
    [JsonProperty("RecruitingConsent")]
    public PurposeDetailsAnswerType? RecruitingConsent { get; set; }
    [JsonProperty("MarketingCommunication")]
    public PurposeDetailsAnswerType? MarketingCommunication { get; set; }
    [JsonProperty("SensitiveData")]
    public PurposeDetailsAnswerType? SensitiveData { get; set; }
}
public class ConsentAnswerType
{
    [JsonProperty("legalBasis", NullValueHandling = NullValueHandling.Ignore)]
    public string? LegalBasis { get; set; }
}
public class PurposeDetailsAnswerType
{
    [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
    public string? Status { get; set; }
}
#endregion
