using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Models.Document;
using CalreTix.BusinessLogic.Models.Expenses;
using CalreTix.BusinessLogic.Models.Faqs;
using CalreTix.BusinessLogic.Models.Feedback;
using CalreTix.BusinessLogic.Models.Holidays;
using CalreTix.BusinessLogic.Models.Notifications;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Models.Payslips.AdvancePayments;
using CalreTix.BusinessLogic.Models.Payslips.PayslipDetails;
using CalreTix.BusinessLogic.Models.Payslips.PayslipsOverview;
using CalreTix.BusinessLogic.Models.Payslips.Reservation;
using CalreTix.BusinessLogic.Models.Payslips.SalarySlips;
using CalreTix.BusinessLogic.Models.Profile;
using CalreTix.BusinessLogic.Models.Referrals;
using CalreTix.BusinessLogic.Models.SearchJob;
using CalreTix.BusinessLogic.Models.SmartNudges;
using CalreTix.BusinessLogic.Models.Timesheets;
using CalreTix.BusinessLogic.Models.Timesheets.ContractsOverview;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDetails;
using CalreTix.BusinessLogic.Models.BackgroundProcess;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CalreTix.Stubs.Api;

/// <summary>
/// All the stand-in's data, in memory: read from data/ at start and changed by what the app
/// sends. Handlers run one at a time under the store's lock.
/// </summary>
public class Store
{
    public List<AppCountries> AppCountries { get; private set; }
    public JObject AppConfig { get; private set; }
    public AppVersionRule AppVersion { get; private set; }
    public List<CacheDetails> CacheDetails { get; private set; }
    public Dictionary<string, List<ResourceEntry>> Resources { get; private set; }
    public Dictionary<string, SmartNudgesRootModel> SmartNudges { get; private set; }
    public Geography Geography { get; private set; }
    public Dictionary<string, List<StaticData>> StaticData { get; private set; }
    public byte[] PayslipPdf { get; private set; }
    public Dictionary<string, CountryData> Countries { get; } = new();
    public Dictionary<string, Worker> Workers { get; } = new();
    public List<BackgroundEvent> Events { get; } = new();

    private int _lastId = 5000;

    /// <summary>
    /// A new id, above every id of the seed (which stay under 5000).
    /// </summary>
    public string NewId() => (++_lastId).ToString();

    public static Store Load(string folder)
    {
        var store = new Store
        {
            AppCountries = Read<List<AppCountries>>(folder, "appcountries.json"),
            AppConfig = Read<JObject>(folder, "appconfig.json"),
            AppVersion = Read<AppVersionRule>(folder, "appversion.json"),
            CacheDetails = Read<List<CacheDetails>>(folder, "cachesettings.json"),
            Resources = Read<Dictionary<string, List<ResourceEntry>>>(folder, "rexsource.json"),
            SmartNudges = Read<Dictionary<string, SmartNudgesRootModel>>(folder, "smartnudges.json"),
            Geography = Read<Geography>(folder, "geography.json"),
            StaticData = Read<Dictionary<string, List<StaticData>>>(folder, "staticdata.json"),
            PayslipPdf = File.ReadAllBytes(Path.Combine(folder, "payslip.pdf")),
        };
        foreach (var country in store.AppCountries)
        {
            var file = Path.Combine(folder, "countries", country.CountryCode + ".json");
            var data = File.Exists(file) ? Read<CountryData>(folder, "countries/" + country.CountryCode + ".json") : new CountryData();
            var metadata = Path.Combine(folder, "onboarding", country.CountryCode + ".json");
            if (File.Exists(metadata))
            {
                data.Metadata = Read<Dictionary<string, JToken>>(folder, "onboarding/" + country.CountryCode + ".json");
            }
            store.Countries[country.CountryCode] = data;
        }
        foreach (var identity in Read<List<Identity>>(folder, "workers.json"))
        {
            var worker = Read<Worker>(folder, "workers/" + identity.Oid + ".json");
            worker.Identity = identity;
            worker.Seed = JsonConvert.SerializeObject(worker, Api.Settings);
            Timesheets.PrepareSeed(worker);
            store.Workers[identity.Oid] = worker;
        }
        return store;
    }

    /// <summary>
    /// Reads a data file; dates in it may be written relative to today (see Dates.Expand).
    /// </summary>
    private static T Read<T>(string folder, string name)
        => JsonConvert.DeserializeObject<T>(Dates.Expand(File.ReadAllText(Path.Combine(folder, name))));

    public CountryData Country(string code)
        => code != null && Countries.TryGetValue(code.ToUpperInvariant(), out var data) ? data : null;

    /// <summary>
    /// The worker named by the bearer token's oid claim (the signature is not checked), or null.
    /// </summary>
    public Worker SignedIn(HttpContext context)
    {
        var header = context.Request.Headers.Authorization.FirstOrDefault();
        if (header == null || !header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
        {
            return null;
        }
        return FromToken(header.Substring("Bearer ".Length).Trim());
    }

    public Worker FromToken(string token)
    {
        try
        {
            var payload = token.Split('.')[1].Replace('-', '+').Replace('_', '/');
            payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
            var claims = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload)));
            var oid = (string)claims["oid"];
            return oid != null && Workers.TryGetValue(oid, out var worker) ? worker : null;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// The country a call is about: the query's countryCode or country, else the CountryCode
    /// header, else the signed-in worker's country.
    /// </summary>
    public static string CountryOf(HttpContext context, Worker worker)
    {
        var code = Api.Query(context, "countryCode") ?? Api.Query(context, "country");
        if (string.IsNullOrEmpty(code))
        {
            code = context.Request.Headers["CountryCode"].FirstOrDefault();
        }
        if (string.IsNullOrEmpty(code))
        {
            code = worker?.Identity.Country;
        }
        return code?.ToUpperInvariant();
    }

    /// <summary>
    /// Runs a call that needs a signed-in worker: 401 without one.
    /// </summary>
    public IResult Signed(HttpContext context, Func<Worker, IResult> handle)
    {
        var worker = SignedIn(context);
        if (worker == null)
        {
            return Api.Unauthorized();
        }
        lock (this)
        {
            return handle(worker);
        }
    }

    /// <summary>
    /// Runs a call that works before sign-in too; the worker is null then.
    /// </summary>
    public IResult Open(HttpContext context, Func<Worker, IResult> handle)
    {
        var worker = SignedIn(context);
        lock (this)
        {
            return handle(worker);
        }
    }
}

/// <summary>
/// Dates in the data files may be written relative to the day the stand-in starts, so that the
/// seed stays current: {d-3:dd-MM-yyyy} is today less 3 days, {w-1:dd-MM-yyyy} the Monday of last
/// week, {m+0:yyyy-MM-dd} the first day of this month; the format is .NET's, invariant culture.
/// </summary>
public static class Dates
{
    private static readonly Regex Placeholder = new(@"\{([dwm])([+-]\d+):([^}]+)\}");

    public static string Expand(string text)
    {
        var today = DateTime.Today;
        var monday = today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
        var firstOfMonth = new DateTime(today.Year, today.Month, 1);
        return Placeholder.Replace(text, match =>
        {
            var amount = int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
            var date = match.Groups[1].Value switch
            {
                "d" => today.AddDays(amount),
                "w" => monday.AddDays(7 * amount),
                _ => firstOfMonth.AddMonths(amount),
            };
            return date.ToString(match.Groups[3].Value, CultureInfo.InvariantCulture);
        });
    }

    /// <summary>
    /// dd-MM-yyyy, the form of the timesheets, contracts and expenses.
    /// </summary>
    public static DateTime? ParseDay(string text)
        => DateTime.TryParseExact(text, new[] { "dd-MM-yyyy", "dd/MM/yyyy", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss", "yyyyMMdd" },
            CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : null;

    public static string Day(DateTime date) => date.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture);
}

public class Identity
{
    [JsonProperty("oid")] public string Oid { get; set; }
    [JsonProperty("given_name")] public string GivenName { get; set; }
    [JsonProperty("family_name")] public string FamilyName { get; set; }
    [JsonProperty("emails")] public List<string> Emails { get; set; }
    [JsonProperty("country")] public string Country { get; set; }
    [JsonProperty("extension_BullhornId")] public string BullhornId { get; set; }
    [JsonProperty("extension_Nif")] public string Nif { get; set; }
    [JsonProperty("newUser")] public bool NewUser { get; set; }
}

/// <summary>
/// One worker's own data (data/workers/&lt;oid&gt;.json) and what the app sent for them.
/// </summary>
public class Worker
{
    [JsonIgnore] public Identity Identity { get; set; }

    /// <summary>
    /// The worker as seeded, to register again after the account was deleted.
    /// </summary>
    [JsonIgnore] public string Seed { get; set; }

    public ProfileModel Profile { get; set; }
    public ResponseCandiateDetails CandidateDetails { get; set; }
    public Dictionary<string, string> Registration { get; set; } = new();
    public List<CandidateConsent> Consents { get; set; } = new();
    public List<ReferralModel> Referrals { get; set; } = new();
    public List<GetNotificationMessage> Notifications { get; set; } = new();

    /// <summary>
    /// The notifications handed to each installation (the phone's push registration), by id.
    /// </summary>
    [JsonIgnore] public HashSet<(string Installation, string NotificationId)> Delivered { get; } = new();

    public List<FeedbackRequest> Feedback { get; set; } = new();

    public List<ContractData> Contracts { get; set; } = new();
    public List<TimesheetData> Timesheets { get; set; } = new();

    public PayslipsOverviewModel Payslips { get; set; }
    public Dictionary<string, PayslipDetailsModel> PayslipDetails { get; set; } = new();
    public PayslipReservationModel Reservations { get; set; }
    public AdvancePaymentListModel AdvancePayments { get; set; }
    public List<SalarySlipModel> SalarySlips { get; set; } = new();
    public Dictionary<string, JObject> SalaryDetails { get; set; } = new();
    public HolidayModel Holidays { get; set; }

    public List<ContractModel> ExpenseContracts { get; set; } = new();

    /// <summary>
    /// The projects one can declare expenses on, by business unit code.
    /// </summary>
    public Dictionary<string, List<DecalarationEntityModel>> ExpenseProjects { get; set; } = new();
    public List<DeclarationModel> Declarations { get; set; } = new();

    public List<DocumentList> Documents { get; set; } = new();

    /// <summary>
    /// Every file the worker has here (documents, timesheet and expense attachments, onboarding
    /// uploads, payroll-tax forms), by id.
    /// </summary>
    public Dictionary<string, StoredFile> Files { get; set; } = new();

    public List<JobMark> SavedJobs { get; set; } = new();
    public List<JobMark> AppliedJobs { get; set; } = new();
    public List<string> RecommendedJobs { get; set; } = new();
    public List<JobAlert> JobAlerts { get; set; } = new();

    public List<RegisteredSet> RegisteredInfo { get; set; } = new();
    public JObject AddressHistory { get; set; } = new();
    public JObject SalaryData { get; set; } = new();
    public List<PayrollTaxForm> PayrollTax { get; set; } = new();

    [JsonIgnore] public bool Deleted { get; set; }
}

public class StoredFile
{
    public string Name { get; set; }

    /// <summary>
    /// The bytes, base64.
    /// </summary>
    public string Content { get; set; }
}

/// <summary>
/// A timesheet contract: its overview and what its days offer.
/// </summary>
public class ContractData
{
    public ContractOverviewModel Contract { get; set; }
    public bool Current { get; set; }

    /// <summary>
    /// "weekly" (work types "project") or "monthly" (work types "hour").
    /// </summary>
    public string Period { get; set; }
    public HoursModel ScheduledHours { get; set; }
    public WorkingHoursModel WorkingHours { get; set; }
    public HoursModel PlannedHoursPerDay { get; set; }
    public HoursModel MaxHoursPerDay { get; set; }
    public TimesheetDayWorkTypeModel WorkTypes { get; set; }
}

public class TimesheetData
{
    public string TimesheetId { get; set; }
    public string ContractId { get; set; }

    /// <summary>
    /// dd-MM-yyyy; a weekly sheet has 7 days, a monthly one the days of its month.
    /// </summary>
    public string StartDate { get; set; }

    /// <summary>
    /// pending, submitted, approved or rejected.
    /// </summary>
    public string Status { get; set; }

    /// <summary>
    /// By day id (yyyyMMdd); the seed may key them by the day's offset from StartDate instead.
    /// </summary>
    public Dictionary<string, DayData> Days { get; set; } = new();
    public List<TimesheetDetailDocumentModel> Documents { get; set; } = new();
}

public class DayData
{
    public List<TimesheetDayHoursEntryUpdateModel> HoursEntries { get; set; } = new();
    public WorkingHoursModel WorkingHours { get; set; }
}

public class JobMark
{
    public string JobItemId { get; set; }
    public DateTime Date { get; set; }
    public string Status { get; set; }
}

public class RegisteredSet
{
    public string Set { get; set; }
    public string Id { get; set; }
    public JToken Values { get; set; }
}

public class PayrollTaxForm
{
    public string Id { get; set; }
    public JObject Values { get; set; }
    public bool Generated { get; set; }
    public bool Approved { get; set; }
}

/// <summary>
/// The data of one app country (data/countries/&lt;CC&gt;.json, data/onboarding/&lt;CC&gt;.json).
/// </summary>
public class CountryData
{
    /// <summary>
    /// What this country's app configuration changes in data/appconfig.json.
    /// </summary>
    public JObject AppConfig { get; set; } = new();

    /// <summary>
    /// The metadata of config/v5/OnboardingMetaData, by SetName.
    /// </summary>
    public Dictionary<string, JToken> Metadata { get; set; } = new();
    public List<DocumentCategoryDetails> DocumentCategories { get; set; } = new();
    public List<JobSeed> Jobs { get; set; } = new();
    public EducationDataModel Education { get; set; }
    public List<MasterData> IncomeSupport { get; set; } = new();
    public List<MasterData> ProtectedCategory { get; set; } = new();
    public List<MasterData> WorkingStatus { get; set; } = new();
    public List<MasterData> Skills { get; set; } = new();

    /// <summary>
    /// The master data of jobs/v4/sitecoremasterdata, by the Url the app asks for.
    /// </summary>
    public JObject PolandMetadata { get; set; } = new();
    public FaqModel Faq { get; set; }
    public FeedbackTopicsResponse FeedbackTopics { get; set; }
}

public class JobSeed
{
    public SearchJobModel Item { get; set; }

    /// <summary>
    /// What the job's details add to the list item (branch, recruiter, external apply).
    /// </summary>
    public JObject Details { get; set; } = new();
    public List<ScreenQuestionModel> Questions { get; set; } = new();
}

public class AppVersionRule
{
    /// <summary>
    /// Below it the app is "blocked"; below LatestVersion it may "update"; else "ok".
    /// </summary>
    public string MinimumVersion { get; set; }
    public string LatestVersion { get; set; }
    public bool ForceLogin { get; set; }
    public string AppConfigVersion { get; set; }
    public string SmartNudgeVersion { get; set; }
    public string CacheSettingsVersion { get; set; }
}

public class ResourceEntry
{
    public string Key { get; set; }
    public string Value { get; set; }
}

public class Geography
{
    public List<CountryModel> Countries { get; set; } = new();
    public List<ProvinceModel> Provinces { get; set; } = new();
    public List<CityModel> Cities { get; set; } = new();
}

/// <summary>
/// A result of a published background action, kept until the app fetched it.
/// </summary>
public class BackgroundEvent
{
    public string Oid { get; set; }
    public BackgroundProcessResponse Response { get; set; }
    public bool Fetched { get; set; }
}
