/*
 * Declares the service contracts that view models and platform code are written against: local
 * table storage, device and file access, preferences, navigation and popups, notifications, PIN
 * and biometric locking, a SignalR connection, localization, text lookup and theming. Callers
 * depend only on these shapes, so any implementation matching them can be supplied.
 * IDataBaseService works table by table, while ISqLiteService offers broader operations over the
 * same record types, such as SqlData, AppCountries, UserPinDetails and BackgroundProcessDetails.
 * Many contracts mix synchronous checks with Task-returning work, and the Task members must be
 * awaited before their effects can be relied on.
 */
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Models.Expenses;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Models.Timesheets;
using CalreTix.Core.Models;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.BackgroundProcess.Handler;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.Onboarding.Handler.LoadHandler;
using CalreTix.Core.ViewModels.Onboarding.Handler.SaveHandler;
using CalreTix.Core.ViewModels.Onboarding.Handler.ValidatorHandler;
using Microsoft.Maui.Controls;
using System.ComponentModel;
using AttachmentModel = CalreTix.BusinessLogic.Models.Timesheets.TimesheetDay.AttachmentModel;
namespace CalreTix.Core.Services.Interfaces
{
    /// <summary>
    /// Most members come in per-table groups: a synchronous Check...Exist probe, an awaited
    /// Create..., then Save, Get, Update or Delete over one record type. A caller can therefore
    /// test for a table without awaiting before it creates one.
    /// </summary>
    public interface IDataBaseService
    {
        bool CreateDataBase();
        bool CheckDataBaseExist();
        bool CheckTableExist();
        bool CheckCountryTableExist();
        bool CheckNotificationTableExist();
        bool CheckSearchCriteriaTableExist();
        bool CheckUploadDocumentTableExist();
        /// <summary>
        /// Table creation returns Task&lt;bool&gt;, so the caller must await it before saving into
        /// that table. The bool is the only success signal this contract exposes.
        /// </summary>
        Task<bool> CreateTable();
        Task<bool> CreateTableForLanguageResource();
        Task<bool> CreateTableForCountrySelection();
        Task<List<SqlData>> GetDataAsync();
        Task<bool> CreateTableForNotification();
        Task<bool> CreateTableForSearchCriteria();
        Task<bool> CreateTableForUploadDocument();
        Task<AppCountries> GetCountryDataAsync();
        Task<List<NotificationSqlData>> GetNotificationDataAsync();
        Task<JobSearchCriteriaSqlData> GetSearchCriteria();
        Task<UploadDocumentDataModel> GetUploadDocumentDataAsync();
        /// <summary>
        /// Save, update and delete members return Task&lt;int&gt;. The contract does not say what
        /// the int counts.
        /// </summary>
        Task<int> SaveDataAsync(SqlData data);
        Task<int> SaveCountryDataAsync(AppCountries data);
        Task<int> SaveNotificationDataAsync(NotificationSqlData data);
        Task<int> SaveSaveSearchCriteriaDataAsync(JobSearchCriteriaSqlData data);
        Task<int> SaveUploadDocumentDataAsync(UploadDocumentDataModel data);
        Task<int> UpdateDataAsync(SqlData data);
        Task<int> DeleteDataAsync(SqlData data);
        Task<int> DeleteAll();
        /// <summary>
        /// DeleteAllResx is synchronous and blocks the caller, like SaveAllLanguageData,
        /// GetLanguageData and GetResxDataByKey below. Most neighbouring members are asynchronous.
        /// </summary>
        int DeleteAllResx();
        Task<int> DeleteCountryData();
        /// <summary>
        /// The notification argument is optional and defaults to null, so a call with no argument
        /// is legal. What null selects is left to the implementation.
        /// </summary>
        Task<int> DeleteNotificationData(NotificationSqlData notificationId = null);
        Task<int> UpdateNotificationData(NotificationSqlData notification);
        Task<int> DeleteSearchCriteriaData();
        Task<int> DeleteUploadDocumentData();
        /// <summary>
        /// Takes the whole resource list in one synchronous call rather than one save per entry.
        /// </summary>
        int SaveAllLanguageData(List<LanguageResourceDataModel> resxList);
        bool CheckTableForLanguageResourceExists();
        List<LanguageResourceDataModel> GetLanguageData();
        /// <summary>
        /// Looks up one resource string by key. The contract does not say what comes back for an
        /// unknown key.
        /// </summary>
        string GetResxDataByKey(string key);
        Task<bool> CreateAppCountryTable();
        bool CheckAppCountryCodeExist();
        Task<List<AppCountries>> GetAppCountryDataAsync();
        /// <summary>
        /// Returns only a Task&lt;bool&gt; availability flag. GetAppCountryDataAsync returns the
        /// rows themselves as a list.
        /// </summary>
        Task<bool> GetAppCountryDataAvailble();
        Task<int> SaveAppCountryDataAsync(AppCountries data);
        Task<int> DeleteAppCountryDataAsync();
        bool CheckForceLogoutConfigTableExist();
        Task<bool> CreateForceLogoutConfigTable();
        Task<int> SaveForceLogoutConfigDataAsync(ForceLogoutConfigModel data);
        Task<int> DeleteForceLogoutConfigDataAsync();
        Task<ForceLogoutConfigModel> GetForceLogoutConfigDataAsync();
        Task<int> DelteCountryDataAsync();
        Task<bool> CreateConsentsVersionTable();
        bool CheckConsentsVersionTableExist();
        Task<List<ConsentsVersionSqlData>> GetConsentsVersionDataAsync();
        Task<int> SaveConsentsVersionAsync(ConsentsVersionSqlData data);
        /// <summary>
        /// Deletes entries for one user object id string. DeleteAllConsentsVersionAsync takes no
        /// key.
        /// </summary>
        Task<int> DeleteConsentsVersionAsync(string azureB2CObjectId);
        Task<int> DeleteAllConsentsVersionAsync();
        Task<bool> CreateBullhornIdTable();
        bool CheckBullhornIdTableExist();
        Task<List<BhIdSqlData>> GetBullhornIdDataAsync();
        Task<int> SaveBullhornIdAsync(BhIdSqlData data);
        Task<int> DeleteBullhornIdAsync();
        /// <summary>
        /// UpdateDatabaseAsync and MigrateOldDataIfAny return a plain Task with no result, so any
        /// failure can only surface through the awaited Task.
        /// </summary>
        Task UpdateDatabaseAsync();
        Task MigrateOldDataIfAny();
        Task<bool> CreateSiteCoreUserDetailsTable();
        bool CheckSiteCoreUserDetailsTableExist();
        Task<List<SiteCoreUserSqlData>> GetSiteCoreUserDetailsAsync();
        Task<int> SaveSiteCoreUserDetailsAsync(SiteCoreUserSqlData data);
        Task<int> DeleteSiteCoreUserDetailsAsync();
        Task<int> UpdateSiteCoreUserDetailsAsync(SiteCoreUserSqlData siteCoreUserSqlData);
        Task<bool> CreateUserPinDetailsTable();
        bool CheckUserPinDetailsTableExist();
        Task<List<UserPinDetails>> GetUserPinDetailsAsync();
        Task<int> SaveUserPinDetailsAsync(UserPinDetails data);
        Task<int> DeleteAllUserPinDetailsAsync();
        Task<int> UpdateUserPinDetailsAsync(UserPinDetails data);
        bool CheckEventTableExist();
        Task<bool> CreateTableForEvent();
        /// <summary>
        /// Saves an event from its name alone, and GetEvent looks it up by that same name, so the
        /// name acts as the key. Deletion instead takes a whole EventSqlData, such as the one
        /// GetEvent returns.
        /// </summary>
        Task<int> SaveEventAsync(string eventName);
        /// <summary>
        /// Synchronous: returns the entity directly.
        /// </summary>
        EventSqlData GetEvent(string eventName);
        Task<int> DeleteEventAsync(EventSqlData eventSqlData);
        Task<bool> CreateBackgroundProcessTable();
        bool CheckBackgroundProcessTableExist();
        Task<List<BackgroundProcessDetails>> GetBackgroundProcessListAsync();
        Task<int> SaveBackgroundProcessAsync(BackgroundProcessDetails data);
        Task<int> DeleteAllBackgroundProcessAsync();
        Task<int> UpdateBackgroundProcessAsync(BackgroundProcessDetails data);
        Task<int> DeleteBackgroundProcessAsync(BackgroundProcessDetails data);
        bool CheckCacheconfigTableExist();
        Task<bool> CreateCacheconfigTable();
        /// <summary>
        /// The cache-config group follows the same per-table pattern. Reading returns a list, and
        /// an update takes a whole CacheConfigSqlData record.
        /// </summary>
        Task<int> SaveCacheconfigsync(CacheConfigSqlData data);
        Task<int> ClearCacheconfigAsync();
        Task<List<CacheConfigSqlData>> GetCacheconfigDataAsync();
        Task<int> UpdateCacheconfigData(CacheConfigSqlData data);
    }

    /// <summary>
    /// Groups device details, bool preferences, reverse geocoding, and file, photo and contact
    /// picking behind one contract. The picking members return the aliased timesheet
    /// AttachmentModel.
    /// </summary>
    public interface IEssentialsService
    {
        string GetDevicePlatform();
        string GetDeviceOsVersion();
        Task<string> GetDeviceLanguage();
        /// <summary>
        /// Preferences here store only bool values. GetPreferences also takes a fallback bool, and
        /// both calls must use the same key.
        /// </summary>
        void SetPreferences(string key, bool defaultValue);
        bool GetPreferences(string key, bool defaultValue);
        string GetAppVersion();
        /// <summary>
        /// The picking and photo members share optional trailing parameters. isFromTimesheet
        /// defaults to true, and maxFileSize and uploadFileType default to null when the caller
        /// passes nothing.
        /// </summary>
        Task<AttachmentModel> PickFileAsync(string pickerSource, bool isFromTimesheet = true, int? maxFileSize = null, string uploadFileType = null);
        Task<AttachmentModel> PickFileResultAsync(string pickerSource, bool onlyPdfDoc = false, bool isFromTimesheet = true, int? maxFileSize = null, string uploadFileType = null);
        Task<AttachmentModel> TakePhotoAsync(bool isFromTimesheet = true, int? maxFileSize = null, string uploadFileType = null);
        Microsoft.Maui.Devices.DevicePlatform GetPlatform();
        /// <summary>
        /// On top of the shared options, this adds two int parameters, compressionRatio and
        /// customPhotoSize, each defaulting to 90.
        /// </summary>
        Task<AttachmentModel> TakePhotoMediaPlugin(bool isFromTimesheet = true, int? maxFileSize = null, string? uploadFileType = null, int compressionRatio = 90, int customPhotoSize = 90);
        string GetDeviceName();
        string GetDeviceManufacturer();
        bool IsPermissionPopupAllowed();
        Task<IEnumerable<Microsoft.Maui.Devices.Sensors.Placemark>> GetPlaceMarkDetail(double lat, double longt);
        /// <summary>
        /// Takes the raw file bytes rather than a length, together with a nullable limit.
        /// </summary>
        bool IsFileSizeExceed(byte[] fileSizeInByte, int?
            maxFileSize);
        bool ValidateDocTypes(string uploadFileType, string fileExtension);
        Task<MobilePhoneContactModel> GetSelectedMobileContact();
    }

    /// <summary>
    /// Each value has a get-only property and a separate Set method, so writes go only through the
    /// setter calls.
    /// </summary>
    public interface IGlobalStoreageService
    {
        public string LastSelectedJobId { get; }
        public void SetLastSelectedJobId(string lastSelectedJobId);
        public DateTime LastSelectedApplicationDeadlineDate { get; }
        public void SetLastSelectedApplicationDeadlineDate(DateTime lastSelectedApplicationDeadlineDate);
        public bool LastSelectedJobIsExpiredDetail { get; }
        public void SetLastSelectedJobIsExpiredDetail(bool setLastSelectedJobIsExpiredDetail);
        public string AnalyticsUserName { get; }
        public void SetAnalyticsUserName(string analyticsUserName);
    }

    public interface IImageResizeService
    {
        /// <summary>
        /// ResizeImage and CompressImage both take and return byte arrays. GetDimensionsFrom reads
        /// a SizeModel from bytes without changing them.
        /// </summary>
        byte[] ResizeImage(byte[] imageData, float width, float height, string extension);
        public SizeModel GetDimensionsFrom(byte[] bytes);
        byte[] CompressImage(byte[] byteArray, int maxFileSizeInKb);
    }

    public interface IJailBreakService
    {
        bool IsDeviceRooted();
    }

    public interface IKeyboardService
    {
        void HideKeyboard();
    }

    /// <summary>
    /// Each call returns one handler object: the onboarding load, save and validator handlers, or
    /// the background-process handler.
    /// </summary>
    public interface ILoadHandlerService
    {
        LoadHandler OnboardingLoadHandler();
        SaveHandler OnboardingSaveHandler();
        ValidatorHandler OnboardingValidatorHandler();
        BackgroundProcessHandler BackgroundProcessHandler();
    }

    public interface ILocalizationService
    {
        string GetLocalizedString(string key);
        /// <summary>
        /// The country argument is optional and defaults to null.
        /// </summary>
        Task<string> GetLanguageCodeSelectedCountry(AppCountries appCountries = null);
    }

    /// <summary>
    /// Navigation is keyed by view-model type. The four Navigate overloads differ in whether a
    /// parameter is passed in and whether a TResult is awaited back, and each constrains its
    /// view-model type to a class.
    /// </summary>
    public interface INavigationService
    {
        Task Navigate<TViewModel>()
            where TViewModel : class;

        /// <summary>
        /// Returns Task&lt;TResult&gt;. This pairs with Close&lt;TResult&gt; and
        /// CloseModelPage&lt;TResult&gt;, which take an IViewModelResult and the result value.
        /// </summary>
        Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter parameter)
            where TViewModel : class;

        Task Navigate<TViewMode, TParameter>(TParameter parameter)
            where TViewMode : class;

        Task<TResult> Navigate<TViewModel, TResult>()
            where TViewModel : class;

        Task<bool> NavigateClear<TViewModel>() where TViewModel : class;

        Task<bool> NavigateClearWithReload<TViewModel>() where TViewModel : class;

        /// <summary>
        /// Close takes the view model instance itself, so the caller names which page to close.
        /// CloseCurrentPage needs no instance.
        /// </summary>
        Task<bool> Close(IViewModel viewModel, CancellationToken cancellationToken = default);

        Task<bool> Close<TResult>(IViewModelResult<TResult> viewModel, TResult result, CancellationToken cancellationToken = default);

        /// <summary>
        /// Unlike Close&lt;TResult&gt;, this returns the TResult rather than a bool.
        /// </summary>
        Task<TResult> CloseModelPage<TResult>(IViewModelResult<TResult> viewModel, TResult result, CancellationToken cancellationToken = default);

        Task<bool> CloseToRoot<TViewModel>() where TViewModel : class;

        Task<bool> CloseCurrentPage(CancellationToken cancellationToken = default);

        /// <summary>
        /// Nullable and settable. ShowPopupAsync takes the same PopupClear type as an argument.
        /// </summary>
        PopupClear? PopupCancelToken { get; set; }

        Page CurrentPage();

        Page[] GetNavigationStack();

        /// <summary>
        /// The onPresenting callback receives a TViewModel instance. The result comes back as a
        /// plain object, so callers must cast it.
        /// </summary>
        Task<object> ShowPopupAsync<TViewModel>(Action<TViewModel> onPresenting, PopupClear popupClear, CancellationToken token = default)
            where TViewModel : INotifyPropertyChanged;
    }

    /// <summary>
    /// General registration and email registration each have their own teardown, Unregister and
    /// UnregisterEmail. IsEmailRegistered reports the latter.
    /// </summary>
    public interface INotificationService
    {
        Task SetupNotificationHub(string country);
        bool IsNotificationHubEnabled();
        bool GetAndUpdateNotificationPermissionStatus();
        void GoToNotificationSetting();
        Task<bool> UpdateEmailTags();
        Task Unregister();
        void RequestNotificationPermission();
        bool IsNotificationEnabledOnDevice();
        Task UnregisterEmail();
        bool IsEmailRegistered();
    }

    /// <summary>
    /// Pairs a hashed PIN with lock state: a lock counter and a timestamp that are saved and read
    /// separately, each with its own Clear.
    /// </summary>
    public interface IPinCodeService
    {
        bool IsNumeric(string pinCode);
        /// <summary>
        /// The PIN goes in as a string, so IsNumeric lets callers check it before
        /// SaveHashedPinAsync or VerifyAsync.
        /// </summary>
        Task SaveHashedPinAsync(string pinCode);
        Task<bool> VerifyAsync(string pinCode);
        Task<bool> IsPinSavedAsync();
        Task SavePinLockCounterAsync(int pinLockCounter);
        Task<int> GetPinLockCounterAsync();
        Task SavePinLockTimestampAsync();
        /// <summary>
        /// The lock timestamp comes back as a long, not a DateTime.
        /// </summary>
        Task<long> GetPinLockTimestampAsync();
        Task<bool> IsPinLockedAsync();
        /// <summary>
        /// The Clear members are synchronous void, unlike the asynchronous Save and Get members
        /// they pair with.
        /// </summary>
        void ClearPinLockCounter();
        void ClearPinLockTimestamp();
        void ClearAllPinData();
        Task<bool> ShouldUserEnterPinAsync();
        Task SaveSentToBackgroundOrLockedFlagAsync(bool sentToBackgroundOrLockedFlag);
        void ClearSentToBackgroundOrLockedFlag();
        /// <summary>
        /// Enabling biometrics takes a user object id, but IsBiometricEnabled takes none, so the
        /// reading side does not select a user.
        /// </summary>
        public Task SetBiometricEnabled(bool isEnabled, string azureB2CObjectId);
        bool IsBiometricEnabled();
    }

    /// <summary>
    /// OnMessageReceived delivers an untyped object, so subscribers must cast it. PendingDetails is
    /// a settable list of objects.
    /// </summary>
    public interface ISignalRConnection
    {
        public Task ConnectAsync();
        public Task DisconnectAsync();
        public event Action<object> OnMessageReceived;
        /// <summary>
        /// Takes an AckID string and returns its result as a string rather than as typed events.
        /// </summary>
        public Task<string> FetchUnprocessedEvents(string AckID);
        public void HandleUnProcessedSignalREvents();
        /// <summary>
        /// Takes both the expense upload model and its BackgroundProcessDetails, the same record
        /// type IDataBaseService stores.
        /// </summary>
        public void ProcessExpenseBackgroundProcess(DeclarationUploadModel declarationUploadModel, BackgroundProcessDetails backgroundProcessDetails);
        List<object> PendingDetails { get; set; }
    }

    /// <summary>
    /// Operates on the same record types as IDataBaseService. Several members take plain values
    /// such as country code, app version, device language or object id instead of model objects.
    /// </summary>
    public interface ISqLiteService
    {
        /// <summary>
        /// Get-only on this contract, and no member here sets it directly.
        /// </summary>
        bool DataSavedFromDoneViewmodel { get; }
        Task<bool> CheckDataAlredayInserted();
        Task<List<SqlData>> GetDataFromDb();
        bool ClearAllData();
        bool ClearData(string tableName);
        /// <summary>
        /// SaveDataToSqlLiteDb, SaveDataToSqlLiteDbFromDashboardView and SaveStaticDataToDb return
        /// void, so callers cannot await them or observe failures.
        /// SaveLanguageResourceDataToSqlLiteDb returns Task&lt;int&gt;.
        /// </summary>
        void SaveDataToSqlLiteDb(string countrycode, bool doneViewmodel, string appVersion, string deviceLanguage);
        void SaveDataToSqlLiteDbFromDashboardView(string countrycode, string appVersion, string devicelanguage);
        Task<int> SaveLanguageResourceDataToSqlLiteDb(string appVersion,string countryCode, string deviceLanguage);
        Task SaveCountrySelectionDataToSqlLiteDb(AppCountries selectedCountryItem);
        Task SaveNotificationDataToSqlLiteDb(NotificationSqlData notificationSqlData);
        Task<AppCountries> GetCountryDataFromDb();
        Task<List<NotificationSqlData>> GetNotificationDataFromDb();
        Task SaveSearchCriteria(JobSearchCriteriaSqlData jobSearchCriteriaSqlData);
        Task<JobSearchCriteriaSqlData> GetSearchCriteria();
        Task SaveUploadDocumentData(UploadDocumentDataModel uploadData);
        Task<UploadDocumentDataModel> GetUploadDocumentData();
        Task DeleteUploadDocumentData();
        Task<bool> CheckCountryCodeIsSaved();
        Task SaveAppCountryDataAsync(AppCountries appCountry);
        Task<AppCountries> GetSelectedAppCountry();
        Task SaveMetadataToDb(string countrycode, string appVersion);
        void SaveStaticDataToDb(string countrycode, bool isFromDoneViewModel, string deviceLanguage);
        Task SaveForceLogoutConfigData(ForceLogoutConfigModel forceLogoutConfigModel);
        Task<ForceLogoutConfigModel> GetForceLogoutConfigData();
        Task SaveEventToSqlLiteDb(string eventName);
        EventSqlData GetEventFromSqlLiteDb(string eventName);
        Task<int> DeleteEventAsync(EventSqlData eventSqlData);
        Task SaveConsentsVersionAsync(string azureB2CObjectId, string consentsVersion);
        /// <summary>
        /// Consents versions and user PIN details are read per user object id. The Bullhorn id and
        /// site-core user details are read without a key.
        /// </summary>
        Task<ConsentsVersionSqlData> GetSavedConsentsVersion(string azureB2CObjectId);
        Task DeleteAllConsentsVersionAsync();
        Task SaveBullhornIdAsync(string bullhornId);
        Task ClearBullhornIdData();
        /// <summary>
        /// Returns the id as a string. SaveBullhornIdAsync likewise takes a plain string instead of
        /// BhIdSqlData.
        /// </summary>
        Task<string> GetBullhornId();
        Task SaveSiteCoreUserDetailsAsync(string userDetails);
        Task ClearSiteCoreUserDetails();
        Task<List<SiteCoreUserSqlData>> GetSiteCoreUserDetails();
        Task SaveUserPinDetailsAsync(UserPinDetails userDetails);
        Task ClearAllUserPinDetailDetails();
        Task<UserPinDetails> GetUserPinDetails(string azureB2CObjectId);
        Task SaveBackgroundProcessDetailsAsync(BackgroundProcessDetails data);
        Task ClearAllBackgroundProcessDetails();
        Task<List<BackgroundProcessDetails>> GetBackgroundProcessDetailsList();
        /// <summary>
        /// Looks up one record by its tokenID string, while deletion takes the whole record.
        /// </summary>
        Task<BackgroundProcessDetails> GetBackgroundProcessDetail(string tokenID);
        Task DeleteBackgroundProcessDetail(BackgroundProcessDetails data);
        Task SaveCacheConfigAsync(CacheConfigSqlData data);
        Task ClearAllCacheConfigDetails();
        /// <summary>
        /// Returns a single CacheConfigSqlData, whereas IDataBaseService.GetCacheconfigDataAsync
        /// returns a list.
        /// </summary>
        Task<CacheConfigSqlData> GetCacheConfig();
    }

    /// <summary>
    /// Text is addressed by three string parts: namespaceKey, typeKey and name. The formatArgs
    /// overloads add params values, and the TryGetText forms put the text in the out parameter and
    /// return a bool instead.
    /// </summary>
    public interface ITextProvider
    {
        string GetText(string namespaceKey, string typeKey, string name);
        string GetText(string namespaceKey, string typeKey, string name, params object[] formatArgs);
        bool TryGetText(out string textValue, string namespaceKey, string typeKey, string name);
        bool TryGetText(out string textValue,string namespaceKey, string typeKey, string name, params object[] formatArgs);
    }

    public interface IThemes
    {
        Microsoft.Maui.ApplicationModel.AppTheme GetAppTheme();
    }
}
