/*
 * Registers HTTP endpoints that answer job search, job details, screening questions, master-data
 * lists, saved and applied jobs, applications and job alerts from the store's per-country job
 * seeds. Each handler reads its body or query first, then runs its work inside store.Open or
 * store.Signed, which hand it the worker. Handlers change that worker's saved jobs, applied jobs
 * and alerts in place. Search filters the jobs by keyword, distance or place, and chosen
 * categories, then sorts and pages the matches. It builds each category's counts by matching again
 * with that category left out. Item copies a seed's item and marks it saved or applied for the
 * worker, and Details, Marked and Search build their results on it.
 */
using System.Globalization;
using System.Web;
using CalreTix.BusinessLogic.Models.SearchJob;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CalreTix.Stubs.Api;

/// <summary>
/// jobs/v4: the country's jobs (search with the request's filters, details, screening
/// questions, master data) and the worker's saved, applied and recommended jobs and job alerts.
/// </summary>
public static class Jobs
{
    /// <summary>
    /// The status the app reads as success.
    /// </summary>
    private const int Success = 1000;
    private const int PageSize = 10;

    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("jobs/v4/searchjobs", async (HttpContext c) =>
        {
            var request = await Api.Body<JobRequest>(c);
            return store.Open(c, w =>
            {
                var country = store.Country(request?.Filter?.Country ?? Store.CountryOf(c, w));
                return country == null ? Api.NotFound("COUNTRY_NOT_FOUND", "Unknown country.") : Api.Json(Search(country.Jobs, request?.Filter, w));
            });
        });

        app.MapPost("jobs/v4/RecommendedJobs", async (HttpContext c) =>
        {
            var request = await Api.Body<JobRequest>(c);
            return store.Signed(c, w =>
            {
                var jobs = store.Country(w.Identity.Country)?.Jobs ?? new List<JobSeed>();
                var recommended = w.RecommendedJobs.Count > 0
                    ? jobs.Where(j => w.RecommendedJobs.Contains(j.Item.JobItemId)).ToList()
                    : jobs.Where(j => !w.AppliedJobs.Any(a => a.JobItemId == j.Item.JobItemId)).ToList();
                return Api.Json(Search(recommended, request?.Filter, w));
            });
        });

        app.MapGet("jobs/v4/AppliedJobs", (HttpContext c) => store.Signed(c, w => Api.Json(Marked(store, w, w.AppliedJobs, 0))));

        app.MapGet("jobs/v4/getsavedjobs", (HttpContext c) => store.Signed(c, w =>
        {
            int.TryParse(Api.Query(c, "pageNumber"), out var page);
            return Api.Json(Marked(store, w, w.SavedJobs, page));
        }));

        app.MapGet("jobs/v4/savejob", (HttpContext c) => store.Signed(c, w =>
        {
            var job = Find(store, Api.Query(c, "jobItemID"));
            if (job == null)
            {
                return Api.NotFound("JOB_NOT_FOUND", "No such job.");
            }
            if (!w.SavedJobs.Any(s => s.JobItemId == job.Item.JobItemId))
            {
                w.SavedJobs.Add(new JobMark { JobItemId = job.Item.JobItemId, Date = DateTime.Now, Status = "Saved" });
            }
            return Api.Json(new SaveJobResponse { Status = Success, Message = "Job saved.", Data = job.Item.JobItemId });
        }));

        app.MapDelete("jobs/v4/deletejob", (HttpContext c) => store.Signed(c, w =>
        {
            var job = Find(store, Api.Query(c, "jobItemID"));
            if (job == null)
            {
                return Api.NotFound("JOB_NOT_FOUND", "No such job.");
            }
            w.SavedJobs.RemoveAll(s => s.JobItemId == job.Item.JobItemId);
            return Api.Json(new SaveJobResponse { Status = Success, Message = "Job removed.", Data = job.Item.JobItemId });
        }));

        app.MapGet("jobs/v4/jobdetails", (HttpContext c) => store.Open(c, w =>
        {
            var job = Find(store, Api.Query(c, "jobItemID"));
            return job == null ? Api.NotFound("JOB_NOT_FOUND", "No such job.") : Api.Json(Details(job, w));
        }));

        app.MapGet("jobs/v4/jobquestions", (HttpContext c) => store.Open(c, w =>
        {
            var job = Find(store, Api.Query(c, "jobItemID"));
            return job == null
                ? Api.NotFound("JOB_NOT_FOUND", "No such job.")
                : Api.Json(new JobQuestionsResponse { Status = Success, ScreenQuestionModels = job.Questions });
        }));

        app.MapPost("jobs/v4/jobapplywithemail", async (HttpContext c) =>
        {
            var form = c.Request.HasFormContentType ? await c.Request.ReadFormAsync() : null;
            return store.Open(c, w => Apply(store, w, form));
        });

        app.MapPost("jobs/v4/searchbyjobid", async (HttpContext c) =>
        {
            var ids = await Api.Body<List<string>>(c) ?? new List<string>();
            return store.Open(c, w =>
            {
                var items = store.Countries.Values.SelectMany(k => k.Jobs).Where(j => ids.Contains(j.Item.JobId)).Select(j => Item(j, w)).ToList();
                return Api.Json(new SearchJobsModel { JobsItems = items, TotalNumberOfPosition = items.Count, Filters = new Filters { TotalCount = items.Count } });
            });
        });

        app.MapGet("jobs/v4/getdegreemasterdata", (HttpContext c) => store.Open(c, w =>
            store.Country(Store.CountryOf(c, w))?.Education is { } education ? Api.Json(education) : Api.NotFound("MASTERDATA_NOT_FOUND", "No degrees for this country.")));
        app.MapGet("jobs/v4/getMasterDataIncomeSupportList", (HttpContext c) => store.Open(c, w => MasterData(store.Country(Store.CountryOf(c, w))?.IncomeSupport)));
        app.MapGet("jobs/v4/getMasterDataProtectedCategoryList", (HttpContext c) => store.Open(c, w => MasterData(store.Country(Store.CountryOf(c, w))?.ProtectedCategory)));
        app.MapGet("jobs/v4/getMasterDataWorkingStatus", (HttpContext c) => store.Open(c, w => MasterData(store.Country(Store.CountryOf(c, w))?.WorkingStatus)));
        app.MapGet("jobs/v4/GetSkillsMasterdata", (HttpContext c) => store.Open(c, w =>
        {
            var skills = store.Country(Store.CountryOf(c, w))?.Skills;
            if (skills != null && Api.Query(c, "responseType") == "name")
            {
                skills = skills.Select(s => new MasterData { Id = s.Name, Name = s.Name }).ToList();
            }
            return MasterData(skills);
        }));

        app.MapPost("jobs/v4/sitecoremasterdata", async (HttpContext c) =>
        {
            var request = await Api.Body<PLMasterdataRequest>(c);
            return store.Open(c, w =>
            {
                var metadata = store.Country(Store.CountryOf(c, w))?.PolandMetadata ?? new JObject();
                var answer = new JObject();
                foreach (var wanted in request?.MasterData ?? new List<PLMasterData>())
                {
                    if (wanted.Url != null && metadata[wanted.Url] != null)
                    {
                        answer[wanted.Url] = metadata[wanted.Url];
                    }
                }
                return Results.Text(answer.ToString(Formatting.None), "application/json");
            });
        });

        app.MapGet("jobs/v4/GetAlerts", (HttpContext c) => store.Signed(c, w =>
            Api.Json(new Alert { ContactId = w.Identity.BullhornId, JobAlerts = w.JobAlerts.Count > 0 ? w.JobAlerts : null })));

        app.MapGet("jobs/v4/GetUserJobdata", (HttpContext c) => store.Signed(c, w =>
            Api.Json(new GetJobAlertCount { GetAlertCount = w.JobAlerts.Count })));

        app.MapPost("jobs/v4/CreateAlert", async (HttpContext c) =>
        {
            var request = await Api.Body<CreateJobAlert>(c);
            return store.Signed(c, w =>
            {
                if (string.IsNullOrWhiteSpace(request?.AlertName))
                {
                    return Api.Invalid("AlertName is required.");
                }
                var alert = new JobAlert { AlertID = store.NewId() };
                Fill(alert, request.AlertName, request.Frequency, request.Filter, request.QueryString);
                w.JobAlerts.Add(alert);
                return Api.Json(new CreateJobAlertResponse { Status = Success, Message = "Job alert created.", Data = alert.AlertID });
            });
        });

        app.MapPost("jobs/v4/UpdateAlerts", async (HttpContext c) =>
        {
            var request = await Api.Body<UpdateAlert>(c);
            return store.Signed(c, w =>
            {
                var changes = request?.JobAlerts ?? new List<JobAlert>();
                if (changes.Any(a => !w.JobAlerts.Exists(s => s.AlertID == a.AlertID)))
                {
                    return Api.NotFound("ALERT_NOT_FOUND", "No such job alert.");
                }
                foreach (var change in changes)
                {
                    Fill(w.JobAlerts.First(s => s.AlertID == change.AlertID), change.JobAlertName, change.FrequencyType, change.Filter, change.QueryString);
                }
                return Api.Json(new CreateJobAlertResponse { Status = Success, Message = "Job alerts updated.", Data = string.Join(",", changes.Select(a => a.AlertID)) });
            });
        });

        app.MapDelete("jobs/v4/DeleteAlert", async (HttpContext c) =>
        {
            var request = await Api.Body<DeleteAlert>(c);
            return store.Signed(c, w =>
            {
                var removed = w.JobAlerts.RemoveAll(a => a.AlertID == request?.AlertId);
                return removed == 0
                    ? Api.NotFound("ALERT_NOT_FOUND", "No such job alert.")
                    : Api.Json(new CreateJobAlertResponse { Status = Success, Message = "Job alert deleted.", Data = request.AlertId });
            });
        });
    }

    private static IResult MasterData(List<MasterData> list)
        => list != null && list.Count > 0 ? Api.Json(list) : Api.NotFound("MASTERDATA_NOT_FOUND", "No master data for this country.");

    private static JobSeed Find(Store store, string jobItemId)
        => store.Countries.Values.SelectMany(k => k.Jobs).FirstOrDefault(j => j.Item.JobItemId == jobItemId);

    /// <summary>
    /// The job as a list item, marked saved or applied for this worker.
    /// </summary>
    private static SearchJobModel Item(JobSeed job, Worker w)
    {
        var item = Api.Copy(job.Item);
        item.HasScreenerQuestion = job.Questions.Count > 0;
        var saved = w?.SavedJobs.FirstOrDefault(s => s.JobItemId == item.JobItemId);
        var applied = w?.AppliedJobs.FirstOrDefault(s => s.JobItemId == item.JobItemId);
        item.IsSaved = saved != null;
        item.IsApplied = applied != null;
        if (saved != null)
        {
            item.SavedDate = saved.Date;
        }
        item.Status = applied?.Status ?? item.Status;
        return item;
    }

    private static JobDetailsModel Details(JobSeed job, Worker w)
    {
        var item = Item(job, w);
        var details = job.Details.ToObject<JobDetailsModel>() ?? new JobDetailsModel();
        details.JobId = item.JobId;
        details.JobItemId = item.JobItemId;
        details.JobTitle = item.JobTitle;
        details.IsPublicPosition = item.IsPublicPosition;
        details.HasScreenerQuestion = item.HasScreenerQuestion;
        details.IsApplied = item.IsApplied;
        details.IsExpired = item.IsExpired;
        details.JobUrl = item.JobUrl;
        details.Domain = item.Domain;
        details.EmploymentType = item.EmploymentType;
        details.JobType = item.JobType;
        details.Education = item.Education?.Select(e => e?.ToString()).ToList();
        details.JobLocation = item.JobLocation;
        details.CompanyName = item.CompanyName;
        details.SalaryUnit = item.SalaryUnit;
        details.SalaryRate = item.SalaryRate;
        details.PositionId = item.PositionId?.ToString();
        details.ApplicationType = item.ApplicationType?.ToString();
        details.Latitude = item.Lattitude;
        details.Longitude = item.Longitude;
        details.RemoteJobs = item.RemoteJobs;
        return details;
    }

    /// <summary>
    /// The jobs that match the filter: keyword, place or distance, and the chosen categories;
    /// one page of them, newest first (or, sorted by relevance, those with the keyword in the
    /// title first), with the categories of the matches and their counts. A category's counts
    /// leave out its own choice, so that more of its items can be chosen; a search with a
    /// location also offers distances, with the jobs within each.
    /// </summary>
    private static SearchJobsModel Search(IEnumerable<JobSeed> jobs, JobFilter filter, Worker w)
    {
        filter ??= new JobFilter();
        var keyword = filter.SearchKeyword?.Trim();
        var found = jobs.Select(j => j.Item).Where(j =>
                (string.IsNullOrEmpty(keyword) || new[] { j.JobTitle, j.JobAdvertisementTeaser, j.CompanyName, j.Sector }.Any(t => t?.Contains(keyword, StringComparison.OrdinalIgnoreCase) == true)))
            .ToList();
        var categories = new (string Name, List<Category> Chosen, Func<SearchJobModel, string> Value)[]
        {
            ("Industries", filter.Industries, j => j.Sector), ("Sectors", filter.Sectors, j => j.Sector), ("JobTypes", filter.JobTypes, j => j.JobType),
            ("EmploymentType", filter.EmploymentType, j => j.EmploymentType), ("Cities", filter.Cities, j => j.JobLocation),
            ("RemoteJobs", filter.RemoteJobs, j => j.RemoteJobs), ("Company", filter.Company, j => j.CompanyName),
        };
        List<SearchJobModel> MatchesBut(string left) => found
            .Where(j => Near(j, filter) && categories.Where(k => k.Name != left).All(k => Chosen(k.Chosen, k.Value(j)))).ToList();
        var matches = MatchesBut(null);
        var limit = filter.Limit > 0 ? filter.Limit : PageSize;
        var offset = filter.Offset > 0 ? filter.Offset
            : int.TryParse(filter.Page, out var page) && page > 1 ? (page - 1) * limit : 0;
        var sorted = jobs.Where(j => matches.Contains(j.Item)).OrderByDescending(j => j.Item.PublishfromDate).ToList();
        if (filter.SelectedSortOrder == "relevance" && !string.IsNullOrEmpty(keyword))
        {
            sorted = sorted.OrderByDescending(j => j.Item.JobTitle?.Contains(keyword, StringComparison.OrdinalIgnoreCase) == true).ToList();
        }
        return new SearchJobsModel
        {
            JobsItems = sorted.Skip(offset).Take(limit).Select(j => Item(j, w)).ToList(),
            TotalNumberOfPosition = sorted.Count,
            Filters = new Filters
            {
                Industries = Facet(MatchesBut("Industries"), j => j.Sector, filter.Industries),
                JobTypes = Facet(MatchesBut("JobTypes"), j => j.JobType, filter.JobTypes),
                EmploymentType = Facet(MatchesBut("EmploymentType"), j => j.EmploymentType, filter.EmploymentType),
                Cities = Facet(MatchesBut("Cities"), j => j.JobLocation, filter.Cities),
                RemoteJobs = Facet(MatchesBut("RemoteJobs"), j => j.RemoteJobs, filter.RemoteJobs),
                LocationDistance = filter.HasLocation && filter.Latitude != null && filter.Longitude != null
                    ? new[] { 10, 25, 50, 150 }.Select(km => new Category
                    {
                        Key = $"{km} km",
                        Value = km.ToString(CultureInfo.InvariantCulture),
                        Count = found.Count(j => Near(j, new JobFilter { Latitude = filter.Latitude, Longitude = filter.Longitude, Radius = km })),
                        IsEnabled = true,
                    }).ToList()
                    : null,
                SortOrder = new List<SortOption>
                {
                    new() { Key = "date", Name = "Date", Value = "date" },
                    new() { Key = "relevance", Name = "Relevance", Value = "relevance" },
                },
                SearchKeyword = filter.SearchKeyword,
                Place = filter.Place,
                Latitude = filter.Latitude,
                Longitude = filter.Longitude,
                Radius = filter.Radius,
                HasLocation = filter.HasLocation,
                Offset = offset,
                Limit = limit,
                TotalCount = sorted.Count,
                TotalSavedJobs = w?.SavedJobs.Count ?? 0,
            },
        };
    }

    /// <summary>
    /// A category filter allows the jobs whose value is one of the chosen items (those marked
    /// IsSelected, or all items when none is marked); no items allow every job.
    /// </summary>
    private static bool Chosen(List<Category> categories, string value)
    {
        if (categories == null || categories.Count == 0)
        {
            return true;
        }
        var chosen = categories.Any(k => k.IsSelected) ? categories.Where(k => k.IsSelected) : categories;
        return chosen.Any(k => string.Equals(k.Key, value, StringComparison.OrdinalIgnoreCase) || string.Equals(k.Value, value, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Within the radius (km) of the filter's coordinates when it has them; else at the place
    /// named, when it names one.
    /// </summary>
    private static bool Near(SearchJobModel job, JobFilter filter)
    {
        if (filter.Latitude is { } lat && filter.Longitude is { } lon && filter.Radius > 0)
        {
            if (!double.TryParse(job.Lattitude, NumberStyles.Float, CultureInfo.InvariantCulture, out var jobLat)
                || !double.TryParse(job.Longitude, NumberStyles.Float, CultureInfo.InvariantCulture, out var jobLon))
            {
                return false;
            }
            var toRad = Math.PI / 180;
            var a = Math.Pow(Math.Sin((jobLat - lat) * toRad / 2), 2)
                + Math.Cos(lat * toRad) * Math.Cos(jobLat * toRad) * Math.Pow(Math.Sin((jobLon - lon) * toRad / 2), 2);
            return 2 * 6371 * Math.Asin(Math.Sqrt(a)) <= filter.Radius;
        }
        var place = filter.Place?.Split(',')[0].Trim();
        return string.IsNullOrEmpty(place) || job.JobLocation?.Contains(place, StringComparison.OrdinalIgnoreCase) == true;
    }

    private static List<Category> Facet(List<SearchJobModel> jobs, Func<SearchJobModel, string> value, List<Category> asked)
        => jobs.Select(value).Where(v => !string.IsNullOrEmpty(v)).GroupBy(v => v).OrderBy(g => g.Key).Select(g => new Category
        {
            Key = g.Key,
            Value = g.Key,
            Count = g.Count(),
            IsEnabled = true,
            IsSelected = asked?.Any(k => k.IsSelected && (k.Key == g.Key || k.Value == g.Key)) == true,
        }).ToList();

    /// <summary>
    /// The saved or applied jobs, newest first, a page of ten (pageNumber 0 and 1 are the first).
    /// </summary>
    private static SearchJobsModel Marked(Store store, Worker w, List<JobMark> marks, int page)
    {
        var jobs = marks.OrderByDescending(m => m.Date).Select(m => Find(store, m.JobItemId)).Where(j => j != null).ToList();
        var items = jobs.Skip(Math.Max(page - 1, 0) * PageSize).Take(PageSize).Select(j => Item(j, w)).ToList();
        return new SearchJobsModel
        {
            JobsItems = items,
            TotalNumberOfPosition = jobs.Count,
            Filters = new Filters { TotalCount = jobs.Count, TotalSavedJobs = w.SavedJobs.Count, Limit = PageSize },
        };
    }

    private static IResult Apply(Store store, Worker w, IFormCollection form)
    {
        if (form == null)
        {
            return Api.Invalid("A multipart form is required.");
        }
        JobDetails jobDetails;
        ProfileData profile;
        ScreenerQuestions answers;
        try
        {
            jobDetails = JsonConvert.DeserializeObject<JobDetails>(form["jobDetails"].ToString() is { Length: > 0 } d ? d : "null");
            profile = JsonConvert.DeserializeObject<ProfileData>(form["profileData"].ToString() is { Length: > 0 } p ? p : "null");
            answers = JsonConvert.DeserializeObject<ScreenerQuestions>(form["screenerQuestions"].ToString() is { Length: > 0 } s ? s : "null");
        }
        catch (JsonException)
        {
            return Api.Invalid("profileData, jobDetails and screenerQuestions must be JSON.");
        }
        var job = Find(store, jobDetails?.JobItemId);
        if (job == null)
        {
            return Api.NotFound("JOB_NOT_FOUND", "No such job.");
        }
        if (string.IsNullOrWhiteSpace(profile?.PersonalInfo?.Email))
        {
            return Api.Invalid("An e-mail address is required.");
        }
        var given = answers?.QuestionsAndAnswers ?? new List<QuestionAnswer>();
        var passed = job.Questions.Where(q => q.AutomaticRejection == "true" || q.AutomaticRejection == "1")
            .All(q => given.Any(a => a.Question == q.Question && string.Equals(a.Answer, q.ExpectedAnswer, StringComparison.OrdinalIgnoreCase)));
        if (w != null && !w.AppliedJobs.Any(a => a.JobItemId == job.Item.JobItemId))
        {
            w.AppliedJobs.Add(new JobMark { JobItemId = job.Item.JobItemId, Date = DateTime.Now, Status = "Applied" });
        }
        return Api.Json(new JobApplyResponse
        {
            Status = Success,
            Message = "Application received.",
            JobApplyResponseModel = new JobApplyResponseModel
            {
                HasCandidateDetails = profile.PersonalInfo != null,
                HasEducation = profile.Education != null,
                HasExperience = profile.Experience != null,
                HasResume = form.Files.GetFile("CV") != null,
                HasAttachments = form.Files.Count > 0,
                IsJobApplySuccess = true,
                HasScreenQuestion = job.Questions.Count > 0,
                IsScreenerPassed = passed,
                IsAuthenticatedUser = w != null,
                EntityId = w?.Identity.BullhornId ?? store.NewId(),
                IsNewUser = w == null,
            },
        });
    }

    private static void Fill(JobAlert alert, string name, string frequency, Filters filters, string queryString)
    {
        alert.JobAlertName = name ?? alert.JobAlertName;
        alert.FrequencyType = frequency ?? alert.FrequencyType ?? "1";
        alert.Filter = filters ?? alert.Filter;
        if (queryString != null)
        {
            alert.QueryString = queryString;
            var query = HttpUtility.ParseQueryString(queryString.TrimStart('?'));
            alert.SearchKeyword = query["searchKeyword"] ?? query["keyword"] ?? alert.SearchKeyword;
            alert.Place = query["place"] ?? alert.Place;
        }
    }
}
