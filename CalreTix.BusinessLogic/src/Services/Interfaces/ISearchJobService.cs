using CalreTix.BusinessLogic.Models.SearchJob;
using CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay;

namespace CalreTix.BusinessLogic.Services.Interfaces
{
    /// <summary>
    /// ISearchJobService
    /// </summary>
    public interface ISearchJobService
    {
        /// <summary>
        /// Searches the job list.
        /// </summary>
        /// <param name="fiterRequest">The filter request.</param>
        /// <returns></returns>
        Task<SearchJobsModel?> GetSearchJobListAsync(JobRequest fiterRequest);
        /// <summary>
        /// Unlike the plain search, this takes a clearPage value.
        /// </summary>
        Task<SearchJobsModel?> GetRecommendedJobListAsync(JobRequest fiterRequest,string clearPage);

        /// <summary>
        /// Takes no paging or filter parameters.
        /// </summary>
        Task<SearchJobsModel?> GetAppliedJobListAsync();

        /// <summary>
        /// Gets the saved job list asynchronous.
        /// </summary>
        /// <param name="pageNumber">The page number.</param>
        /// <returns></returns>
        Task<SearchJobsModel?> GetSavedJobListAsync(int pageNumber);

        /// <summary>
        /// Gets the save job asynchronous.
        /// </summary>
        /// <param name="jobItemId">The job item identifier.</param>
        /// <param name="countryCode">The country code.</param>
        /// <returns></returns>
        Task<SaveJobResponse> GetSaveJobAsync(string jobItemId, string countryCode);

        /// <summary>
        /// Removes the save job asynchronous.
        /// </summary>
        /// <param name="jobItemId">The job item identifier.</param>
        /// <param name="countryCode">The country code.</param>
        /// <returns></returns>
        Task<SaveJobResponse> RemoveSaveJobAsync(string jobItemId, string countryCode);

        /// <summary>
        /// Gets the details asynchronous.
        /// </summary>
        /// <param name="jobItemId">The job item identifier.</param>
        /// <param name="countryCode">The country code.</param>
        /// <returns></returns>
        Task<JobDetailsModel?> GetJobDetailsAsync(string jobItemId, string countryCode);

        /// <summary>
        /// Gets the search job questions asynchronous.
        /// </summary>
        /// <param name="jobItemId">The job item identifier.</param>
        /// <param name="countryCode">The country code.</param>
        /// <returns></returns>
        Task<JobQuestionsResponse> GetSearchJobQuestionsAsync(string jobItemId, string countryCode);

        /// <summary>
        /// Applies the job asynchronous.
        /// </summary>
        /// <param name="jobApplyModel">The job apply model.</param>
        /// <param name="countryCode">The country code.</param>
        /// <param name="resume">The resume.</param>
        /// <param name="coverLetter">The cover letter.</param>
        /// <returns></returns>
        Task<JobApplyResponse> ApplyJobAsync(JobApplyModel jobApplyModel, string countryCode, AttachmentModel resume, AttachmentModel coverLetter);

        /// <summary>
        /// Gets the education data asynchronous.
        /// </summary>
        /// <param name="countryCode">The country code.</param>
        /// <param name="clearPage">The clearPage.</param>
        /// <returns></returns>
        Task<EducationDataModel?> GetEducationDataAsync(string countryCode, string clearPage);

        /// <summary>
        /// Gets the master data income support list asynchronous.
        /// </summary>
        /// <param name="countryCode">The country code.</param>
        /// <param name="clearPage">The clearPage.</param>
        /// <returns></returns>
        Task<List<MasterData?>> GetMasterDataIncomeSupportListAsync(string countryCode, string clearPage);

        /// <summary>
        /// Gets the master data protected category list asynchronous.
        /// </summary>
        /// <param name="countryCode">The country code.</param>
        /// <param name="clearPage">The clearPage.</param>
        /// <returns></returns>
        Task<List<MasterData?>> GetMasterDataProtectedCategoryListAsync(string countryCode, string clearPage);
        /// <summary>
        /// Uses the same shape as the other master-data lists and may contain null entries.
        /// </summary>
        Task<List<MasterData?>> GetMasterDataWorkingStatusAsync(string countryCode, string clearPage);

        /// <summary>
        /// Gets the poland metadata asynchronous.
        /// </summary>
        /// <param name="lanuagecode">The lanuagecode.</param>
        /// <returns></returns>
        Task<JobApplyPolandMetadata> GetPolandMetadataAsync(string lanuagecode, string clearpage);

        /// <summary>
        /// Gets the skills masterdata asynchronous.
        /// </summary>
        /// <param name="countryCode">The country code.</param>
        /// <param name="isName">if set to <c>true</c> [is name].</param>
        /// <param name="clearPage">The clear page.</param>
        /// <returns></returns>
        Task<List<MasterData>> GetSkillsMasterdataAsync(string countryCode, bool isName, string clearPage);

        /// <summary>
        /// These alert operations take no country code, unlike the save and apply calls.
        /// </summary>
        Task<Alert> GetJobAlerts();
        Task<CreateJobAlertResponse> CreateJobAlertsAsync(CreateJobAlert createJobAlert);
        Task<CreateJobAlertResponse> UpdateJobAlertsAsync(UpdateAlert createJobAlert);

        /// <summary>
        /// The alert to delete is passed as a DeleteAlert model.
        /// </summary>
        Task<CreateJobAlertResponse> DeleteJobAlertsAsync(DeleteAlert alertId);

        /// <summary>
        /// Returns the count as a model, not a plain number.
        /// </summary>
        Task<GetJobAlertCount> GetJobAlertsCount();

        /// <summary>
        /// The result is nullable, like the other job-list calls.
        /// </summary>
        Task<SearchJobsModel?> GetSearchByJobIdsAsync(List<string> jobIds);
    }
}
