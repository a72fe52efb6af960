/*
 * Wraps the job-search backend behind async methods that build a request path, often with query
 * parameters, and pass it to the inherited RestApiClient, returning the deserialized result
 * unchanged. Several lookups (recommended jobs, education, income support, protected category,
 * working status, skills and Poland metadata) first ask the injected cache service for a JSON
 * string under a fixed key, forwarding the caller's clearPage value. They call the API only when
 * that string is null or empty. Most of them then serialize a usable API result back under the
 * same key. Education data is also kept in a public property on the instance, so once it is
 * loaded, later calls skip both the cache and the API.
 */
using System.Net.Http.Headers;
using System.Web;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.BusinessLogic.Models.SearchJob;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;
using Newtonsoft.Json;
using static CalreTix.BusinessLogic.Constants.ApiConstants;
using System;

namespace CalreTix.BusinessLogic.Services;

public class SearchJobsService : BaseApiService, ISearchJobService
{
    /// <summary>
    /// Shared by every cached lookup below; entries are plain JSON strings addressed by a string
    /// key, so each reader must deserialize to the same type its writer serialized.
    /// </summary>
    private ICacheService _cacheService;

    public SearchJobsService(IRestApiClient restApiClient,
        IConfigurationService configurationService, ICacheService cacheService)
        : base(restApiClient, configurationService)
    {
        _cacheService = cacheService;
    }

    public async Task<SearchJobsModel> GetSearchJobListAsync(JobRequest fiterRequest)
    {
        var serchJobsModel = await RestApiClient.PostAsync<JobRequest, SearchJobsModel>(GetSearchJobListPath, fiterRequest);
        return serchJobsModel;
    }
    /// <summary>
    /// clearPage is forwarded unchanged to the cache lookup, and the cache service decides what it
    /// does; the JobRequest is used only on a cache miss, so a hit returns whatever was stored
    /// under "RecommendedJobs", whatever the filter.
    /// </summary>
    public async Task<SearchJobsModel> GetRecommendedJobListAsync(JobRequest fiterRequest, string clearPage)
    {
        var response = await _cacheService.GetCacheDetail("RecommendedJobs",clearPage);
        SearchJobsModel serchJobsModel = null;
        if (!string.IsNullOrEmpty(response))
        {
            serchJobsModel = JsonConvert.DeserializeObject<SearchJobsModel>(response);
        }
        else
        {
            serchJobsModel = await RestApiClient.PostAsync<JobRequest, SearchJobsModel>(GetRecommendedJobListPath, fiterRequest);
            // A result is stored only when JobsItems is present and holds at least one item. If
            // the API returns a model with zero JobsItems, nothing is cached and the next call
            // goes to the API again.
            if (serchJobsModel is not null && serchJobsModel.JobsItems is not null)
            {

                if (serchJobsModel.JobsItems?.Count > 0)
                {
                    var cachedata = JsonConvert.SerializeObject(serchJobsModel);
                    await _cacheService.SetCacheDetail("RecommendedJobs",cachedata);
                }
            }
        }
        return serchJobsModel;
    }
    

    public async Task<SearchJobsModel> GetAppliedJobListAsync()
    {
        // A null path constant falls back to an empty string rather than being passed on as null.
        var appliedJobsModel = await RestApiClient.GetAsync<SearchJobsModel>(GetAppliedJobListPath ?? "");
        
        return appliedJobsModel;
    }
    public async Task<SearchJobsModel> GetSavedJobListAsync(int pageNumber)
    {
        // The page number travels as a query parameter, so page 2 requests "<path>?pageNumber=2".
        var getSavedJobsUrl = $"{GetSaveJobListPath}?pageNumber={pageNumber}";
        var savedJobsModel = await RestApiClient.GetAsync<SearchJobsModel>(getSavedJobsUrl);

        return savedJobsModel;
    }
    public async Task<SaveJobResponse> GetSaveJobAsync(string jobItemId, string countryCode)
    {
        var saveJobUrl = $"{SaveJobPath}?jobItemID={jobItemId}&countryCode={countryCode}";

        var savedJobModel = await RestApiClient.GetAsync<SaveJobResponse>(saveJobUrl);

        return savedJobModel;
    }
    public async Task<SaveJobResponse> RemoveSaveJobAsync(string jobItemId, string countryCode)
    {
        var saveJobUrl = $"{RemoveSaveJobPath}?jobItemID={jobItemId}&countryCode={countryCode}";

        var savedJobModel = await RestApiClient.DeleteAsync<SaveJobResponse>(saveJobUrl);

        return savedJobModel;
    }

    public async Task<JobDetailsModel> GetJobDetailsAsync(string jobItemId, string countryCode)
    {
        var jobDetailsUrl = $"{GetJobDetailsPath}?jobItemID={jobItemId}&countryCode={countryCode}";

        var jobDetailsModel = await RestApiClient.GetAsync<JobDetailsModel>(jobDetailsUrl);

        return jobDetailsModel;
    }

    public async Task<JobQuestionsResponse?> GetSearchJobQuestionsAsync(string jobItemId, string countryCode)
    {
        var getJobQuestionsUrl = $"{GetJobQuestionsPath}?jobItemID={jobItemId}&countryCode={countryCode}";

        var jobQuestionsData = await RestApiClient.GetAsync<JobQuestionsResponse>(getJobQuestionsUrl);

        return jobQuestionsData;
    }

    /// <summary>
    /// The profile, job details and screener answers go as separate JSON string parts of one
    /// multipart form. Resume and cover letter go as optional file parts.
    /// </summary>
    public async Task<JobApplyResponse> ApplyJobAsync(JobApplyModel jobApplyModel, string countryCode, AttachmentModel? resume, AttachmentModel? coverLetter)
    {
        var applyJobUrl = $"{ApplyJobPath}?countryCode={countryCode}";

        // With a null jobApplyModel, each of these three serializations yields the JSON text
        // "null", so all three form parts are still sent.
        var profileData = JsonConvert.SerializeObject(jobApplyModel?.ProfileData);
        var jobDetails = JsonConvert.SerializeObject(jobApplyModel?.JobDetails);
        var screenerQuestions = JsonConvert.SerializeObject(jobApplyModel?.ScreenerQuestions);
        // This clears ScreenerQuestions on the caller's own object, so it must stay after the
        // serialization above or the screenerQuestions part would carry "null".
        if (jobApplyModel is not null)
            jobApplyModel.ScreenerQuestions = null;

        var multipartContent = new MultipartFormDataContent();

        multipartContent.Add(new StringContent(profileData), "profileData");
        multipartContent.Add(new StringContent(jobDetails), "jobDetails");
        multipartContent.Add(new StringContent(screenerQuestions), "screenerQuestions");

        // A file is attached only when its byte array exists and is non-empty; a null or
        // zero-length file is skipped without error.
        if (resume?.File?.Length > 0)
        {
            var contentRec = new ByteArrayContent(resume.File);
            contentRec.Headers.ContentType = new MediaTypeHeaderValue(resume.ContentType ?? string.Empty);
            // The form part is named "CV"; a missing file name becomes an empty string.
            multipartContent.Add(contentRec, "CV", resume.FileName ?? "");
        }

        if (coverLetter?.File?.Length > 0)
        {
            var contentRec = new ByteArrayContent(coverLetter.File);
            contentRec.Headers.ContentType = new MediaTypeHeaderValue(coverLetter.ContentType ?? string.Empty);
            // This part's name is "Cover Letter", with a space, which is what the server receives
            // as the field name.
            multipartContent.Add(contentRec, "Cover Letter", coverLetter.FileName ?? "");
        }

        var response = await RestApiClient.PostDataAsync<IRestApiClient, JobApplyResponse>(applyJobUrl, multipartContent);

        return response;
    }
    
    /// <summary>
    /// Acts as an in-memory memo for education data. Null means not loaded yet, and the public
    /// setter lets callers preset or reset it.
    /// </summary>
    public EducationDataModel EducationData { get; set; }
    
    public async Task<EducationDataModel> GetEducationDataAsync(string countryCode,string clearPage)
    {
        // Once set, this is returned for every later call whatever countryCode or clearPage is
        // passed.
        if(EducationData != null)
        {
            return EducationData;
        }
        // The cache key has no country code in it, so data stored for one country is served for
        // any other.
        var response = await _cacheService.GetCacheDetail(CacheMethods.DegreeMasterdata,clearPage);
        if (!string.IsNullOrEmpty(response))
        {
            EducationData = JsonConvert.DeserializeObject<EducationDataModel>(response);
        }
        else
        {
            var educationData = await RestApiClient.GetAsync<EducationDataModel>(GetEducationDataPath + "?countryCode=" + countryCode);
            EducationData = educationData;
            // A null API response is neither stored nor cached, so the next call retries the API.
            if (EducationData != null)
            {
                var cachedata = JsonConvert.SerializeObject(EducationData);
                await _cacheService.SetCacheDetail(CacheMethods.DegreeMasterdata,cachedata);
            }
        }
        return EducationData;
    }

    /// <summary>
    /// Cache-first lookup under "IncomeSupport". On a miss, the list is fetched for countryCode and
    /// cached only when non-null, and a null result is returned as null. The key ignores
    /// countryCode.
    /// </summary>
    public async Task<List<MasterData>> GetMasterDataIncomeSupportListAsync(string countryCode,string clearPage)
    {
        var response = await _cacheService.GetCacheDetail("IncomeSupport",clearPage); // get incomesupport
        List<MasterData>? incomeSupportData = null;
        if (string.IsNullOrEmpty(response))
        {
            incomeSupportData = await RestApiClient.GetAsync<List<MasterData>?>(GetMasterDataIncomePath + "?countryCode=" + countryCode);
            if (incomeSupportData != null)
            {
                await _cacheService.SetCacheDetail("IncomeSupport", JsonConvert.SerializeObject(incomeSupportData));// set incomesupport
            }
            return incomeSupportData;
        }
        else
        {
            incomeSupportData = JsonConvert.DeserializeObject<List<MasterData>>(response);
            return incomeSupportData;
        }
    }
        
    /// <summary>
    /// Same cache-first flow as the income-support lookup, under the "ProtectedCategory" key.
    /// </summary>
    public async Task<List<MasterData>> GetMasterDataProtectedCategoryListAsync(string countryCode,string clearPage)
    {
        var response = await _cacheService.GetCacheDetail("ProtectedCategory",clearPage);
        List<MasterData>? protectedCategoryData = null;
        if (string.IsNullOrEmpty(response))
        {
            protectedCategoryData = await RestApiClient.GetAsync<List<MasterData>?>(GetMasterDataProtectedCategoryPath + "?countryCode=" + countryCode);
            if (protectedCategoryData != null)
            {
                await _cacheService.SetCacheDetail("ProtectedCategory", JsonConvert.SerializeObject(protectedCategoryData));
            }
            return protectedCategoryData;
        }
        else
        {
            protectedCategoryData = JsonConvert.DeserializeObject<List<MasterData>>(response);
            return protectedCategoryData;
        }
    }

    /// <summary>
    /// Same cache-first flow as the income-support lookup, under the "WorkingStatus" key.
    /// </summary>
    public async Task<List<MasterData>> GetMasterDataWorkingStatusAsync(string countryCode,string clearPage)
    {
        var response = await _cacheService.GetCacheDetail("WorkingStatus",clearPage);
        List<MasterData>? workingStatusData = null;
        if (string.IsNullOrEmpty(response))
        {
            workingStatusData = await RestApiClient.GetAsync<List<MasterData>?>(GetMasterDataWorkingStatusPath + "?countryCode=" + countryCode);
            
            if (workingStatusData != null)
            {
                await _cacheService.SetCacheDetail("WorkingStatus", JsonConvert.SerializeObject(workingStatusData));
            }
            return workingStatusData;
        }
        else
        {
            workingStatusData = JsonConvert.DeserializeObject<List<MasterData>>(response);
            return workingStatusData;
        }
    }

    /// <summary>
    /// Reads the cache first. On a miss, it posts one batch request naming five master-data sources
    /// and returns the combined response. That response is not written back to the cache here, so
    /// every miss calls the API again. lanuagecode is not used in the request.
    /// </summary>
    public async Task<JobApplyPolandMetadata> GetPolandMetadataAsync(string lanuagecode,string clearpage)
    {
        var url = Getsitecoremasterdata;
        var valuetoverify = CacheMethods.PLMasterdata;
        var plMasterdata = await _cacheService.GetCacheDetail(valuetoverify,clearpage);
        if (!string.IsNullOrEmpty(plMasterdata))
        {
            return JsonConvert.DeserializeObject<JobApplyPolandMetadata>(plMasterdata);
        }
        // Each entry names one master-data source by method and name; capacity 5 matches the five
        // entries.
        var data = new List<PLMasterData>(5) {
            new PLMasterData {Method = "GET", Url = "GetJobTypeData"},
            new PLMasterData {Method = "GET", Url = "GetMobileLanguageMasterData"},
            new PLMasterData {Method = "GET", Url = "GetProfessionalPositionLevelMasterData"},
            new PLMasterData {Method = "GET", Url = "GetLanguageProficiencyLevelMasterData"},
            new PLMasterData {Method = "GET", Url = "GetProfessionalAreaAndSkillsMasterData"}
        };
        var request = new PLMasterdataRequest() { MasterData = data };
        var pLMasterdata = await RestApiClient.PostAsync<PLMasterdataRequest, JobApplyPolandMetadata>(url, request);
        return pLMasterdata;
    }

    /// <summary>
    /// isName switches both the URL and the cache key, so the two response shapes are cached
    /// separately. For example, countryCode "PL" with isName true requests
    /// "&lt;path&gt;?countryCode=PL&amp;responseType=name" and uses the SkillsMasterdataTypeName
    /// key.
    /// </summary>
    public async Task<List<MasterData>> GetSkillsMasterdataAsync(string countryCode, bool isName,string clearPage)
    {
        string url = GetSkillsMasterdataPath + "?countryCode=" + countryCode;
        string methodName = CacheMethods.SkillsMasterdata;
        if (isName)
        {
            url += "&responseType=name";
            methodName = CacheMethods.SkillsMasterdataTypeName;
        }
        var response = await _cacheService.GetCacheDetail(methodName,clearPage);
        List<MasterData>? SkillsData = null;
        if (!string.IsNullOrEmpty(response))
        {
            SkillsData = JsonConvert.DeserializeObject<List<MasterData>>(response);
        }
        else
        {
            // Only a non-null list is cached; an empty but non-null list is cached too.
            SkillsData = await RestApiClient.GetAsync<List<MasterData>?>(url);
            if (SkillsData != null)
            {
                var cachedata = JsonConvert.SerializeObject(SkillsData);
                await _cacheService.SetCacheDetail(methodName,cachedata);
            }
        }

        return SkillsData;
    }
    #region "Alerts"
    public async Task<Alert> GetJobAlerts()
    {
        // A null alerts URL constant falls back to an empty string.
        var appliedJobsModel = await RestApiClient.GetAsync<Alert>(GetAlertsUrl ?? "");
        
        return appliedJobsModel;
    }
    public async Task<CreateJobAlertResponse> CreateJobAlertsAsync(CreateJobAlert createJobAlert)
    { 
        var response = await RestApiClient.PostAsync<CreateJobAlert, CreateJobAlertResponse>(CreateAlertsUrl, createJobAlert);

        return response;
    }

    public async Task<CreateJobAlertResponse> UpdateJobAlertsAsync(UpdateAlert createJobAlert)
    {
        var response = await RestApiClient.PostAsync<UpdateAlert, CreateJobAlertResponse>(UpdateAlertssUrl, createJobAlert);

        return response;
    }

    public async Task<CreateJobAlertResponse> DeleteJobAlertsAsync(DeleteAlert alertId)
    {
        // The alert to delete is sent as the DELETE request's body, not in the URL.
        var response = await RestApiClient.DeleteAsync<DeleteAlert, CreateJobAlertResponse>(DeleteAlertsUrl, alertId);
        return response;
    }

    public async Task<GetJobAlertCount> GetJobAlertsCount()
    {
        var response = await RestApiClient.GetAsync<GetJobAlertCount>(GetJobAlertsCountUrl ?? "");
        return response;
    }
    
    #endregion

    public async Task<SearchJobsModel> GetSearchByJobIdsAsync(List<string> jobIds)
    {
        // The job ids are posted as a JSON array body, and matching jobs come back in the same
        // model used by search.
        var serchJobsModel = await RestApiClient.PostAsync<List<string>, SearchJobsModel>(GetSearchByIdsPath, jobIds);
        return serchJobsModel;
    }
}
