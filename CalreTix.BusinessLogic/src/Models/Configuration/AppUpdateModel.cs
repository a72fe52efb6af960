namespace CalreTix.BusinessLogic.Models.Configuration
{
    /// <summary>
    /// The answer of the app-version check, with the current versions of the server-side settings.
    /// </summary>
    public class AppUpdateModel
    {
        /// <summary>
        /// "ok", or a state that asks for an update ("blocked" allows no other way).
        /// </summary>
        public string UpdateStatus { get; set; }
        public bool ForceLogin { get; set; }
        public string AppConfigVersion { get; set; }
        public string SmartNudgeVersion { get; set; }
        public string CacheSettingsVersion { get; set; }
    }
}
