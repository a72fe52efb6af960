/*
 * Json.NET data shapes for a job application and for job alerts. The application side holds
 * personal details with a nested address, work and education history, a CV string, screener
 * answers, and the tracking and id fields of the job being applied for. The alert side holds alert
 * records, alert lists per contact, and create and delete requests with their response. The
 * classes hold no logic. Where a JsonProperty is given, its key text, not the C# name, fixes the
 * wire format. Properties marked NullValueHandling.Ignore are left out when null, while the others
 * are written as null under default settings.
 */
using Newtonsoft.Json;

namespace CalreTix.BusinessLogic.Models.SearchJob;
public class PersonalInfo
{
    /// <summary>
    /// Identifier, NIE and the cover letter are the only keys in this class that are dropped from
    /// serialized JSON when null; every other key is always written.
    /// </summary>
    [JsonProperty("identifier", NullValueHandling = NullValueHandling.Ignore)]
    public string Identifier { get; set; }

    [JsonProperty("firstName")]
    public string FirstName { get; set; }

    [JsonProperty("lastName")]
    public string LastName { get; set; }

    [JsonProperty("email")]
    public string Email { get; set; }

    [JsonProperty("reEnterEmail")]
    public string ReEnterEmail { get; set; }

    [JsonProperty("NIE", NullValueHandling = NullValueHandling.Ignore)]
    public string Nie { get; set; }

    [JsonProperty("phone")]
    public string Phone { get; set; }

    /// <summary>
    /// The key text contains a space, so a JSON body must use "Cover Letter" with the space for
    /// this value to bind.
    /// </summary>
    [JsonProperty("Cover Letter", NullValueHandling = NullValueHandling.Ignore)]
    public string CoverLetter { get; set; }

    [JsonProperty("address")]
    public Address Address { get; set; }

    [JsonProperty("educationLevel")]
    public string EducationLevel { get; set; }

    [JsonProperty("incomeSupport")]
    public string IncomeSupport { get; set; }

    [JsonProperty("protectedCategory")]
    public string ProtectedCategory { get; set; }

    [JsonProperty("stillWorking")]
    public string StillWorking { get; set; }

    [JsonProperty("middleName")]
    public string MiddleName { get; set; }

    /// <summary>
    /// The JSON key is languageLevel although the property holds a list. Renaming the property
    /// leaves the wire name unchanged.
    /// </summary>
    [JsonProperty("languageLevel")]
    public List<Languages> PostSelectedLanguages { get; set; }

    [JsonProperty("jobType")]
    public string JobType { get; set; }

    [JsonProperty("skills")]
    public List<string> Skills { get; set; }

    [JsonProperty("professionalPositionLevel")]
    public string ProfessionalPositionlevel { get; set; }

    [JsonProperty("industryList")]
    public List<string> IndustryList { get; set; }

    [JsonProperty("countryCode")]
    public string CountryCode { get; set; }

    [JsonProperty("country")]
    public string Country { get; set; }
}

public class Address
{
    [JsonProperty("zip")]
    public string Zip { get; set; }

    [JsonProperty("city")]
    public string? City { get; set; }

    [JsonProperty("state")]
    public string? State { get; set; }
}

public class Experience
{
    /// <summary>
    /// Both dates are non-nullable DateTime. A missing key leaves DateTime.MinValue, and a JSON
    /// null makes Json.NET throw on reading, so an unfinished period has no null form here.
    /// </summary>
    [JsonProperty("startDate")]
    public DateTime StartDate { get; set; }

    [JsonProperty("endDate")]
    public DateTime EndDate { get; set; }

    [JsonProperty("title")]
    public string Title { get; set; }

    [JsonProperty("companyName")]
    public string CompanyName { get; set; }

    [JsonProperty("description", NullValueHandling = NullValueHandling.Ignore)]
    public string Description { get; set; }

    [JsonProperty("skills")]
    public List<string> Skills { get; set; }
}

public class Education
{
    /// <summary>
    /// The date rules from Experience apply here too. DegreeList holds one string, not a
    /// collection.
    /// </summary>
    [JsonProperty("startDate")]
    public DateTime StartDate { get; set; }

    [JsonProperty("endDate")]
    public DateTime EndDate { get; set; }

    [JsonProperty("university")]
    public string University { get; set; }

    [JsonProperty("degreeList")]
    public string DegreeList { get; set; }

    [JsonProperty("educationLevel")]
    public string EducationLevel { get; set; }
}

public class UploadResume
{
    /// <summary>
    /// The CV travels as a single string under the upper-case key CV.
    /// </summary>
    [JsonProperty("CV")]
    public string Cv { get; set; }
}

public class ScreenerQuestions
{
    [JsonProperty("questionsAndAnswers")]
    public List<QuestionAnswer> QuestionsAndAnswers { get; set; }
}
public class JobDetails
{
    /// <summary>
    /// The five utm keys and referer travel beside jobId and jobItemID. Those two keys match
    /// JobDetailsModel, so the same JSON values bind to either class.
    /// </summary>
    [JsonProperty("utmSource")]
    public string UtmSource { get; set; }

    [JsonProperty("utmCampaign")]
    public string UtmCampaign { get; set; }

    [JsonProperty("utmMedium")]
    public string UtmMedium { get; set; }

    [JsonProperty("utmTerm")]
    public string UtmTerm { get; set; }

    [JsonProperty("utmContent")]
    public string UtmContent { get; set; }

    [JsonProperty("referer")]
    public string Referer { get; set; }

    [JsonProperty("jobId")]
    public string JobId { get; set; }

    [JsonProperty("jobItemID")]
    public string JobItemId { get; set; }
}
public class Ids
{

}
public class JobAlert
{
    /// <summary>
    /// The id key here is alertID, while DeleteAlert sends it as AlertId. Code copying an id
    /// between the two must map it by property, not by raw JSON key.
    /// </summary>
    [JsonProperty("alertID")]
    public string AlertID { get; set; }

    [JsonProperty("jobAlertName")]
    public string JobAlertName { get; set; }

    [JsonProperty("frequencyType")]
    public string FrequencyType { get; set; }

    [JsonProperty("siteName")]
    public string SiteName { get; set; }

    [JsonProperty("searchKeyword")]
    public string SearchKeyword { get; set; }

    [JsonProperty("place")]
    public string Place { get; set; }

    /// <summary>
    /// Coordinates are non-nullable doubles, so an alert read without them holds 0 and 0, which
    /// cannot be told apart from a real position at that point.
    /// </summary>
    [JsonProperty("latitude")]
    public double Latitude { get; set; }

    [JsonProperty("longitude")]
    public double Longitude { get; set; }

    [JsonProperty("filters")]
    public Filters Filter { get; set; }

    [JsonProperty("queryString")]
    public string QueryString { get; set; }
    /// <summary>
    /// These five properties carry no JsonProperty, so Json.NET writes them under their C# names
    /// whenever the alert is serialized.
    /// </summary>
    public bool ViewLogsVisible { get; set; }
    public bool IsLocationVisible { get; set; }
    public bool IsLocationHiddenVisible { get; set; }
    public string FrequencyName { get; set; }
    public List<string> SelectedFilter { get; set; }
}

public class GetJobAlertCount
{
    /// <summary>
    /// The count arrives as an int under the key getAlerts. An absent key leaves 0.
    /// </summary>
    [JsonProperty("getAlerts")]
    public int GetAlertCount { get; set; }
}

/// <summary>
/// Alert and UpdateAlert declare the same two keys and types, so the same JSON deserializes into
/// either.
/// </summary>
public class Alert
{
    [JsonProperty("contactId")]
    public string ContactId { get; set; }

    [JsonProperty("jobAlerts")]
    public List<JobAlert> JobAlerts { get; set; }
}
public class UpdateAlert
{
    [JsonProperty("contactId")]
    public string ContactId { get; set; }

    [JsonProperty("jobAlerts")]
    public List<JobAlert> JobAlerts { get; set; }
}
public class DeleteAlert
{
    [JsonProperty("AlertId")]
    public string AlertId { get; set; }
}
public class CreateJobAlert
{
    /// <summary>
    /// Frequency and AlertName use capitalised keys, while filters and queryString match the keys
    /// on JobAlert.
    /// </summary>
    [JsonProperty("Frequency")]
    public string Frequency { get; set; }

    [JsonProperty("AlertName")]
    public string AlertName { get; set; }

    [JsonProperty("filters")]
    public Filters Filter { get; set; }

    [JsonProperty("queryString")]
    public string QueryString { get; set; }
}
public class CreateJobAlertResponse
{
    [JsonProperty("status")]
    public int Status { get; set; }   

    [JsonProperty("message")]
    public string Message { get; set; }

    /// <summary>
    /// Data is a plain string, so a JSON object or array under data makes deserialization fail;
    /// only a scalar fits.
    /// </summary>
    [JsonProperty("data")]
    public string Data { get; set; }
}
/// <summary>
/// No JsonProperty is used, so all four fields use their C# names in JSON. Each language and its
/// level are kept as separate id and name strings.
/// </summary>
public class SelectedLanugage
{
    public string SelectedLanguageid { get; set; }
    public string SelectedLanguageName { get; set; }
    public string SelectedLanguageLevelid { get; set; }
    public string SelectedLanguageLevelName { get; set; }

}
