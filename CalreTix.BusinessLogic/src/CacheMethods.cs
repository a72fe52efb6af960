/*
 * Holds the string keys that services pass to ICacheService to read and write cached JSON, such as
 * the app config, country list, update status and nudge lists. Services that use the same key
 * share one cache entry.
 */
namespace CalreTix.BusinessLogic
{
    public static class CacheMethods
    {
        public const string AppCountries = "AppCountries";
        public const string RecommendedJobs = "RecommendedJobs";
        public const string UserProfile = "UserProfile";
        public const string LatestCv = "LatestCv";
        public const string IncomeSupport = "IncomeSupport";
        public const string ProtectedCategory = "ProtectedCategory";
        public const string WorkingStatus = "WorkingStatus";
        public const string AppConfig = "AppConfig";
        public const string AppUpdate = "AppUpdate";
        public const string SmartNudges = "smartNudges";
        public const string SmartNudgesUnAuth = "smartNudgesUnAuth";
        public const string StoreAppAndGetAppVersion = "StoreAppAndGetAppVersion";
        public const string CacheConfigurations = "CacheConfigurations";
        public const string BackgroundProcess = "backgroundProcessing";
        /// <summary>
        /// Unlike the constants above, these four are mutable static fields, so code can reassign
        /// them at run time, and C# will not accept them where a constant is required, such as a
        /// switch case label or an attribute argument.
        /// </summary>
        public static string DegreeMasterdata ="DegreeMasterdata";
        public static string SkillsMasterdata = "SkillsMasterdata";
        public static string PLMasterdata = "PLMasterdata";
        public static  string SkillsMasterdataTypeName = "SkillsMasterdataTypeName";
    }
}
