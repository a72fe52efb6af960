/*
 * Json.NET shapes for an apply flow. They cover a request of URL and method string pairs, a
 * metadata object bundling five id-and-name lookup lists, the reply to an apply call with its
 * boolean step flags, and the detail record of a single job. JobApplyResponse nests
 * JobApplyResponseModel under the data key, next to a numeric status and a message. The
 * professional-area lookup items nest their own Skill lists, and the other four lookups are flat.
 * Several fields are typed object, so their runtime type follows whatever JSON arrives.
 */
using Newtonsoft.Json;
using static CalreTix.BusinessLogic.Constants;

namespace CalreTix.BusinessLogic.Models.SearchJob;

/// <summary>
/// Url and Method carry no JsonProperty, so they serialize under those exact names as free strings.
/// </summary>
public class PLMasterData
{
    public string Url { get; set; }
    public string Method { get; set; }
}
public class PLMasterdataRequest
{
    public List<PLMasterData> MasterData { get; set; }
}

/// <summary>
/// Each key equals its property name except the language list, whose key
/// GetMobileLanguageMasterData binds to GetlanguagePolandMasterData. A key absent from the JSON
/// leaves that list null, not empty.
/// </summary>
public class JobApplyPolandMetadata
{
    [JsonProperty("GetJobTypeData")]
    public List<GetJobTypeMasterDatum> GetJobTypeData { get; set; }

    [JsonProperty("GetMobileLanguageMasterData")]
    public List<GetlanguagePolandMasterDatum> GetlanguagePolandMasterData { get; set; }

    [JsonProperty("GetLanguageProficiencyLevelMasterData")]
    public List<GetLanguageProficiencyLevelMasterDatum> GetLanguageProficiencyLevelMasterData { get; set; }

    [JsonProperty("GetProfessionalPositionLevelMasterData")]
    public List<GetProfessionalPositionLevelMasterDatum> GetProfessionalPositionLevelMasterData { get; set; }

    [JsonProperty("GetProfessionalAreaAndSkillsMasterData")]
    public List<GetProfessionalAreaAndSkillsMasterDatum> GetProfessionalAreaAndSkillsMasterData { get; set; }
}

/// <summary>
/// Skill is the element type of the skills list nested inside each professional-area entry.
/// </summary>
public class Skill
{
    [JsonProperty("id")]
    public string Id { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }
}

public class GetJobTypeMasterDatum
{
    [JsonProperty("id")]
    public string Id { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }
}

public class GetlanguagePolandMasterDatum
{
    [JsonProperty("id")]
    public string Id { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }
}

public class GetLanguageProficiencyLevelMasterDatum
{
    [JsonProperty("id")]
    public string Id { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }
}

/// <summary>
/// This is the only lookup item with a nested list. Skills are grouped under their area rather than
/// sent as one flat list, so reading the skills of an area means walking its own Skills.
/// </summary>
public class GetProfessionalAreaAndSkillsMasterDatum
{
    [JsonProperty("id")]
    public string Id { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("skills")]
    public List<Skill> Skills { get; set; }
}

public class GetProfessionalPositionLevelMasterDatum
{
    [JsonProperty("id")]
    public string Id { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; }
}
public class JobApplyResponseModel
{
    /// <summary>
    /// Every flag is a non-nullable bool, so a key missing from the reply reads as false, the same
    /// as an explicit false.
    /// </summary>
    [JsonProperty("hasCandidateDetails")]
    public bool HasCandidateDetails { get; set; }

    [JsonProperty("hasEducation")]
    public bool HasEducation { get; set; }

    [JsonProperty("hasExperience")]
    public bool HasExperience { get; set; }

    [JsonProperty("hasAttachments")]
    public bool HasAttachments { get; set; }

    [JsonProperty("hasResume")]
    public bool HasResume { get; set; }

    [JsonProperty("isJobApplySuccess")]
    public bool IsJobApplySuccess { get; set; }

    [JsonProperty("hasScreenQuestion")]
    public bool HasScreenQuestion{ get; set; }

    [JsonProperty("isScreenerPassed")]
    public bool IsScreenerPassed { get; set; }

    [JsonProperty("isAuthenticatedUser")]
    public bool IsAuthenticatedUser { get; set; }

    [JsonProperty("entityID")]
    public string EntityId { get; set; }

    /// <summary>
    /// IsNewUser is written with a leading capital, unlike the camelCase keys above it. On reading,
    /// Json.NET still binds other casings because its name matching falls back to ignoring case.
    /// </summary>
    [JsonProperty("IsNewUser")]
    public bool IsNewUser { get; set; }

}
public class JobApplyResponse
{
    /// <summary>
    /// As an object property, this is filled by Json.NET with a primitive for scalar JSON and with
    /// a JObject or JArray for structured JSON, so callers must check its runtime type before use.
    /// </summary>
    [JsonProperty("changedEntityId")]
    public object ChangedEntityId { get; set; }

    [JsonProperty("status")]
    public int Status { get; set; }

    [JsonProperty("message")]
    public string Message { get; set; }

    /// <summary>
    /// The reply body sits under data. When data is null or missing, this property is null and none
    /// of its flags can be read.
    /// </summary>
    [JsonProperty("data")]
    public JobApplyResponseModel JobApplyResponseModel { get; set; }
}

public class JobDetailsModel
{
    [JsonProperty("jobId")]
    public string JobId { get; set; }

    [JsonProperty("jobItemID")]
    public string JobItemId { get; set; }

    [JsonProperty("jobTitle")]
    public string JobTitle { get; set; }

    [JsonProperty("isPublicPosition")]
    public bool IsPublicPosition { get; set; }

    [JsonProperty("hasScreenerQuestion")]
    public bool HasScreenerQuestion { get; set; }

    [JsonProperty("isApplied")]
    public bool IsApplied { get; set; }

    [JsonProperty("isExpired")]
    public bool IsExpired { get; set; }

    [JsonProperty("jobURL")]
    public string JobUrl { get; set; }

    [JsonProperty("domain")]
    public string Domain { get; set; }

    [JsonProperty("employmentType")]
    public string EmploymentType { get; set; }

    [JsonProperty("jobType")]
    public string JobType { get; set; }

    [JsonProperty("education")]
    public List<string> Education { get; set; }

    [JsonProperty("jobLocation")]
    public string JobLocation { get; set; }

    [JsonProperty("companyName")]
    public string CompanyName { get; set; }

    /// <summary>
    /// SalaryUnit, SalaryRate and ClientId are object-typed. Like ChangedEntityId, their runtime
    /// type depends on the JSON token received.
    /// </summary>
    [JsonProperty("salaryUnit")]
    public object SalaryUnit { get; set; }

    [JsonProperty("positionID")]
    public string PositionId { get; set; }

    [JsonProperty("applicationType")]
    public string ApplicationType { get; set; }

    [JsonProperty("salaryRate")]
    public object SalaryRate { get; set; }

    [JsonProperty("clientID")]
    public object ClientId { get; set; }

    /// <summary>
    /// Coordinates are strings here, while JobAlert uses double and JobFilter uses double?, so
    /// moving a position between them needs parsing or formatting.
    /// </summary>
    [JsonProperty("latitude")]
    public string Latitude { get; set; }

    [JsonProperty("longitude")]
    public string Longitude { get; set; }

    /// <summary>
    /// Specialisations is a nullable int, so a missing key or a JSON null both leave it null rather
    /// than 0.
    /// </summary>
    [JsonProperty("specialisations")]
    public int? Specialisations { get; set; }

    [JsonProperty("branchName")]
    public string BranchName { get; set; }

    [JsonProperty("branchInformation")]
    public string BranchInformation { get; set; }

    [JsonProperty("branchMobileNumber")]
    public string BranchMobileNumber { get; set; }

    [JsonProperty("recruiterName")]
    public string RecruiterName { get; set; }

    [JsonProperty("recruiterEmail")]
    public string RecruiterEmail { get; set; }

    [JsonProperty("recruiterPhoneNumber")]
    public string RecruiterPhoneNumber { get; set; }

    [JsonProperty("remoteJobs")]
    public string RemoteJobs { get; set; }

    /// <summary>
    /// ExternalApply defaults to false when the key is absent, and ExternalApplyUrl to null.
    /// </summary>
    [JsonProperty("externalApply")]
    public bool ExternalApply { get; set; }

    [JsonProperty("externalApplyUrl")]
    public string ExternalApplyUrl { get; set; }

    /// <summary>
    /// NavigatingPage has no JsonProperty, so it serializes under its C# name.
    /// </summary>
    public NavigationPages NavigatingPage { get; set;}
}
