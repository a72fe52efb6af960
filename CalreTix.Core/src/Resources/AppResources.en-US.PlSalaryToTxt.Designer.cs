namespace CalreTix.Core.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class AppResources_en_US {
        

        internal static string ResPlSalaryPL_UoP_96 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_96", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_97 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_97", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_98 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_98", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_99 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_99", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPOSITION {
            get {
                return ResourceManager.GetString("ResPlSalaryPOSITION", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPU {
            get {
                return ResourceManager.GetString("ResPlSalaryPU", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryTAX_PRC {
            get {
                return ResourceManager.GetString("ResPlSalaryTAX_PRC", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryWORK_TIME {
            get {
                return ResourceManager.GetString("ResPlSalaryWORK_TIME", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryYEAR_MONTH {
            get {
                return ResourceManager.GetString("ResPlSalaryYEAR_MONTH", resourceCulture);
            }
        }
        
        internal static string ResPluzSalary12012 {
            get {
                return ResourceManager.GetString("ResPluzSalary12012", resourceCulture);
            }
        }
        
        internal static string ResPluzSalary12013 {
            get {
                return ResourceManager.GetString("ResPluzSalary12013", resourceCulture);
            }
        }
        
        internal static string ResPluzSalary12014 {
            get {
                return ResourceManager.GetString("ResPluzSalary12014", resourceCulture);
            }
        }
        
        internal static string ResPluzSalary12015 {
            get {
                return ResourceManager.GetString("ResPluzSalary12015", resourceCulture);
            }
        }

        internal static string ResPluzSalary12016 {
            get {
                return ResourceManager.GetString("ResPluzSalary12016", resourceCulture);
            }
        }
        
        internal static string ResPluzSalary12017 {
            get {
                return ResourceManager.GetString("ResPluzSalary12017", resourceCulture);
            }
        }
        
        internal static string ResPluzSalary12021 {
            get {
                return ResourceManager.GetString("ResPluzSalary12021", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryCOMPANY {
            get {
                return ResourceManager.GetString("ResPluzSalaryCOMPANY", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryDATE_CONTRACT_FROM {
            get {
                return ResourceManager.GetString("ResPluzSalaryDATE_CONTRACT_FROM", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryDATE_CONTRACT_FROM2 {
            get {
                return ResourceManager.GetString("ResPluzSalaryDATE_CONTRACT_FROM2", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryDATE_CONTRACT_TO_ {
            get {
                return ResourceManager.GetString("ResPluzSalaryDATE_CONTRACT_TO ", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryEMPLOYEE {
            get {
                return ResourceManager.GetString("ResPluzSalaryEMPLOYEE", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryOCCUPATION_VALUE_ {
            get {
                return ResourceManager.GetString("ResPluzSalaryOCCUPATION_VALUE ", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryPAY_NET_VALUE {
            get {
                return ResourceManager.GetString("ResPluzSalaryPAY_NET_VALUE", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryPL_UZ_1 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_1", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryPL_UZ_10 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_10", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryPL_UZ_11 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_11", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryPL_UZ_12 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_12", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryPL_UZ_13 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_13", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryPL_UZ_14 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_14", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryPL_UZ_15 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_15", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryPL_UZ_16 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_16", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryPL_UZ_17 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_17", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryPL_UZ_18 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_18", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryPL_UZ_19 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_19", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryPL_UZ_2 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_2", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryPL_UZ_20 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_20", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryPL_UZ_21 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_21", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryPL_UZ_22 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_22", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryPL_UZ_23 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_23", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryPL_UZ_3 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_3", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryPL_UZ_4 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_4", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryPL_UZ_5 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_5", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryPL_UZ_6 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_6", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryPL_UZ_7 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_7", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryPL_UZ_8 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_8", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryPL_UZ_9 {
            get {
                return ResourceManager.GetString("ResPluzSalaryPL_UZ_9", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryRATE {
            get {
                return ResourceManager.GetString("ResPluzSalaryRATE", resourceCulture);
            }
        }
        
        internal static string ResPluzSalaryTAX_PREPAYMENT {
            get {
                return ResourceManager.GetString("ResPluzSalaryTAX_PREPAYMENT", resourceCulture);
            }
        }
        
        internal static string resPoland {
            get {
                return ResourceManager.GetString("resPoland", resourceCulture);
            }
        }
        
        internal static string resSpain {
            get {
                return ResourceManager.GetString("resSpain", resourceCulture);
            }
        }
        
        internal static string resSWISS {
            get {
                return ResourceManager.GetString("resSWISS", resourceCulture);
            }
        }
        
        internal static string Rest {
            get {
                return ResourceManager.GetString("Rest", resourceCulture);
            }
        }
        
        internal static string Resume {
            get {
                return ResourceManager.GetString("Resume", resourceCulture);
            }
        }
        
        internal static string resUS {
            get {
                return ResourceManager.GetString("resUS", resourceCulture);
            }
        }
        
        internal static string ReviewDocument {
            get {
                return ResourceManager.GetString("ReviewDocument", resourceCulture);
            }
        }
        
        internal static string ReviewPayrollDoc {
            get {
                return ResourceManager.GetString("ReviewPayrollDoc", resourceCulture);
            }
        }
        
        internal static string RootedDeviceAlert {
            get {
                return ResourceManager.GetString("RootedDeviceAlert", resourceCulture);
            }
        }
        
        internal static string SalaryRange {
            get {
                return ResourceManager.GetString("SalaryRange", resourceCulture);
            }
        }
        
        internal static string SalaryRangeLevels {
            get {
                return ResourceManager.GetString("SalaryRangeLevels", resourceCulture);
            }
        }
        
        internal static string Salaryslips {
            get {
                return ResourceManager.GetString("Salaryslips", resourceCulture);
            }
        }
        
        internal static string SaturdayShort {
            get {
                return ResourceManager.GetString("SaturdayShort", resourceCulture);
            }
        }
        
        internal static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        internal static string SaveAndApply {
            get {
                return ResourceManager.GetString("SaveAndApply", resourceCulture);
            }
        }
        
        internal static string SaveAndNext {
            get {
                return ResourceManager.GetString("SaveAndNext", resourceCulture);
            }
        }
        
        internal static string Saved {
            get {
                return ResourceManager.GetString("Saved", resourceCulture);
            }
        }
        
        internal static string Saved_ {
            get {
                return ResourceManager.GetString("Saved!", resourceCulture);
            }
        }
        
        internal static string SavedHeader {
            get {
                return ResourceManager.GetString("SavedHeader", resourceCulture);
            }
        }
        
        internal static string SavedJobMessage {
            get {
                return ResourceManager.GetString("SavedJobMessage", resourceCulture);
            }
        }
        
        internal static string SavedJobs {
            get {
                return ResourceManager.GetString("SavedJobs", resourceCulture);
            }
        }
        
        internal static string SavedSearch {
            get {
                return ResourceManager.GetString("SavedSearch", resourceCulture);
            }
        }
        
        internal static string SaveExpenseFor {
            get {
                return ResourceManager.GetString("SaveExpenseFor", resourceCulture);
            }
        }
        
        internal static string Savehours {
            get {
                return ResourceManager.GetString("Savehours", resourceCulture);
            }
        }
        
        internal static string SaveJobErrorMessage {
            get {
                return ResourceManager.GetString("SaveJobErrorMessage", resourceCulture);
            }
        }
        
        internal static string ScheduledHours {
            get {
                return ResourceManager.GetString("ScheduledHours", resourceCulture);
            }
        }
        
        internal static string ScheduledPerMonth {
            get {
                return ResourceManager.GetString("ScheduledPerMonth", resourceCulture);
            }
        }
        
        internal static string ScheduledThisMonth {
            get {
                return ResourceManager.GetString("ScheduledThisMonth", resourceCulture);
            }
        }
        
        internal static string ScheduleType {
            get {
                return ResourceManager.GetString("ScheduleType", resourceCulture);
            }
        }
        
        internal static string ScreenQuestionTitle {
            get {
                return ResourceManager.GetString("ScreenQuestionTitle", resourceCulture);
            }
        }
        
        internal static string ScreenQuestionTitleMessage {
            get {
                return ResourceManager.GetString("ScreenQuestionTitleMessage", resourceCulture);
            }
        }
        
        internal static string SearchDistance {
            get {
                return ResourceManager.GetString("SearchDistance", resourceCulture);
            }
        }
        
        internal static string SearchDocumentPlaceHolder {
            get {
                return ResourceManager.GetString("SearchDocumentPlaceHolder", resourceCulture);
            }
        }
        
        internal static string SearchFilterText {
            get {
                return ResourceManager.GetString("SearchFilterText", resourceCulture);
            }
        }
        
        internal static string SearchJob {
            get {
                return ResourceManager.GetString("SearchJob", resourceCulture);
            }
        }
        
        internal static string SearchJobAlert {
            get {
                return ResourceManager.GetString("SearchJobAlert", resourceCulture);
            }
        }

        internal static string SearchJobDashboard {
            get {
                return ResourceManager.GetString("SearchJobDashboard", resourceCulture);
            }
        }
        
        internal static string SearchJobs {
            get {
                return ResourceManager.GetString("SearchJobs", resourceCulture);
            }
        }
        
        internal static string SecondSurNameTxt {
            get {
                return ResourceManager.GetString("SecondSurNameTxt", resourceCulture);
            }
        }
        
        internal static string Sectors {
            get {
                return ResourceManager.GetString("Sectors", resourceCulture);
            }
        }
        
        internal static string SecureStorageUnavailable {
            get {
                return ResourceManager.GetString("SecureStorageUnavailable", resourceCulture);
            }
        }
        
        internal static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }
        
        internal static string SelectAWeek {
            get {
                return ResourceManager.GetString("SelectAWeek", resourceCulture);
            }
        }
        
        internal static string SelectCountry {
            get {
                return ResourceManager.GetString("SelectCountry", resourceCulture);
            }
        }

        internal static string SelectCountryDescription {
            get {
                return ResourceManager.GetString("SelectCountryDescription", resourceCulture);
            }
        }
        
        internal static string SelectCountryText {
            get {
                return ResourceManager.GetString("SelectCountryText", resourceCulture);
            }
        }
        
        internal static string SelectDates {
            get {
                return ResourceManager.GetString("SelectDates", resourceCulture);
            }
        }
        
        internal static string SelectFile {
            get {
                return ResourceManager.GetString("SelectFile", resourceCulture);
            }
        }
        
        internal static string SelectFile_ {
            get {
                return ResourceManager.GetString("SelectFile_", resourceCulture);
            }
        }
        
        internal static string SelectMndatoryConsent {
            get {
                return ResourceManager.GetString("SelectMndatoryConsent", resourceCulture);
            }
        }
        
        internal static string SelectResume {
            get {
                return ResourceManager.GetString("SelectResume", resourceCulture);
            }
        }
        
        internal static string SelectTheWeekText {
            get {
                return ResourceManager.GetString("SelectTheWeekText", resourceCulture);
            }
        }
        
        internal static string SelectType {
            get {
                return ResourceManager.GetString("SelectType", resourceCulture);
            }
        }
        
        internal static string Sensitive_Data {
            get {
                return ResourceManager.GetString("Sensitive_Data", resourceCulture);
            }
        }
        
        internal static string SessionExpireConfirm {
            get {
                return ResourceManager.GetString("SessionExpireConfirm", resourceCulture);
            }
        }
        
        internal static string SessionExpired {
            get {
                return ResourceManager.GetString("SessionExpired", resourceCulture);
            }
        }

        internal static string SessionExpiredMessage {
            get {
                return ResourceManager.GetString("SessionExpiredMessage", resourceCulture);
            }
        }
        
        internal static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        internal static string SettingsAndPreferences {
            get {
                return ResourceManager.GetString("SettingsAndPreferences", resourceCulture);
            }
        }
        
        internal static string SettingsChangeMessage {
            get {
                return ResourceManager.GetString("SettingsChangeMessage", resourceCulture);
            }
        }
        
        internal static string SettingsChangePasswordMessage {
            get {
                return ResourceManager.GetString("SettingsChangePasswordMessage", resourceCulture);
            }
        }
        
        internal static string SettingsMenuDescription {
            get {
                return ResourceManager.GetString("SettingsMenuDescription", resourceCulture);
            }
        }
        
        internal static string SetUpDate {
            get {
                return ResourceManager.GetString("SetUpDate", resourceCulture);
            }
        }
        
        internal static string SetupDone {
            get {
                return ResourceManager.GetString("SetupDone", resourceCulture);
            }
        }
        
        internal static string SetupDoneDescription {
            get {
                return ResourceManager.GetString("SetupDoneDescription", resourceCulture);
            }
        }
        
        internal static string SetupDoneHeader {
            get {
                return ResourceManager.GetString("SetupDoneHeader", resourceCulture);
            }
        }
        
        internal static string SetupDoneMessage {
            get {
                return ResourceManager.GetString("SetupDoneMessage", resourceCulture);
            }
        }
        
        internal static string SetYourPinCode {
            get {
                return ResourceManager.GetString("SetYourPinCode", resourceCulture);
            }
        }
        
        internal static string ShowDisabilityIcon {
            get {
                return ResourceManager.GetString("ShowDisabilityIcon", resourceCulture);
            }
        }
        
        internal static string ShowHourEntriesUpdatedWarning {
            get {
                return ResourceManager.GetString("ShowHourEntriesUpdatedWarning", resourceCulture);
            }
        }
        
        internal static string Sign {
            get {
                return ResourceManager.GetString("Sign", resourceCulture);
            }
        }
        
        internal static string SignIn {
            get {
                return ResourceManager.GetString("SignIn", resourceCulture);
            }
        }
        
        internal static string SignOutAndResetPin {
            get {
                return ResourceManager.GetString("SignOutAndResetPin", resourceCulture);
            }
        }
        
        internal static string SignUp {
            get {
                return ResourceManager.GetString("SignUp", resourceCulture);
            }
        }
        
        internal static string SkillLimit {
            get {
                return ResourceManager.GetString("SkillLimit", resourceCulture);
            }
        }
        
        internal static string SkillValidationMsg {
            get {
                return ResourceManager.GetString("SkillValidationMsg", resourceCulture);
            }
        }
        
        internal static string SmartNudgesSignUp {
            get {
                return ResourceManager.GetString("SmartNudgesSignUp", resourceCulture);
            }
        }
        
        internal static string SorryNoResultsFound {
            get {
                return ResourceManager.GetString("SorryNoResultsFound", resourceCulture);
            }
        }
        
        internal static string SortBy {
            get {
                return ResourceManager.GetString("SortBy", resourceCulture);
            }
        }
        
        internal static string SortedBy {
            get {
                return ResourceManager.GetString("SortedBy", resourceCulture);
            }
        }
        
        internal static string SortOrder {
            get {
                return ResourceManager.GetString("SortOrder", resourceCulture);
            }
        }
        
        internal static string Specialization {
            get {
                return ResourceManager.GetString("Specialization", resourceCulture);
            }
        }
        
        internal static string StandardApply {
            get {
                return ResourceManager.GetString("StandardApply", resourceCulture);
            }
        }
        
        internal static string StartAndEndTime {
            get {
                return ResourceManager.GetString("StartAndEndTime", resourceCulture);
            }
        }
        
        internal static string StartDate {
            get {
                return ResourceManager.GetString("StartDate", resourceCulture);
            }
        }
        
        internal static string Starts {
            get {
                return ResourceManager.GetString("Starts", resourceCulture);
            }
        }
        
        internal static string StartTime {
            get {
                return ResourceManager.GetString("StartTime", resourceCulture);
            }
        }
        
        internal static string StartTimeIsRequired {
            get {
                return ResourceManager.GetString("StartTimeIsRequired", resourceCulture);
            }
        }
        
        internal static string State {
            get {
                return ResourceManager.GetString("State", resourceCulture);
            }
        }
        
        internal static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        internal static string StoragePermissionNeed {
            get {
                return ResourceManager.GetString("StoragePermissionNeed", resourceCulture);
            }
        }
        
        internal static string StoragepermissionText {
            get {
                return ResourceManager.GetString("StoragepermissionText", resourceCulture);
            }
        }
        
        internal static string StoragepermissionText2 {
            get {
                return ResourceManager.GetString("StoragepermissionText2", resourceCulture);
            }
        }
        
        internal static string Street {
            get {
                return ResourceManager.GetString("Street", resourceCulture);
            }
        }
        
        internal static string Submit {
            get {
                return ResourceManager.GetString("Submit", resourceCulture);
            }
        }
        
        internal static string SubmitAddPayroll {
            get {
                return ResourceManager.GetString("SubmitAddPayroll", resourceCulture);
            }
        }
        
        internal static string SubmitExpenseFor {
            get {
                return ResourceManager.GetString("SubmitExpenseFor", resourceCulture);
            }
        }
        
        internal static string SubmitMoreFeedback {
            get {
                return ResourceManager.GetString("SubmitMoreFeedback", resourceCulture);
            }
        }
        
        internal static string SubmitNewInformation {
            get {
                return ResourceManager.GetString("SubmitNewInformation", resourceCulture);
            }
        }
        
        internal static string SubmitNIF {
            get {
                return ResourceManager.GetString("SubmitNIF", resourceCulture);
            }
        }
        
        internal static string Submitted {
            get {
                return ResourceManager.GetString("Submitted", resourceCulture);
            }
        }
        
        internal static string SubmitTimesheet {
            get {
                return ResourceManager.GetString("SubmitTimesheet", resourceCulture);
            }
        }
        
        internal static string Submitting {
            get {
                return ResourceManager.GetString("Submitting", resourceCulture);
            }
        }
        
        internal static string Success {
            get {
                return ResourceManager.GetString("Success", resourceCulture);
            }
        }
        
        internal static string SuccessText {
            get {
                return ResourceManager.GetString("SuccessText", resourceCulture);
            }
        }
        
        internal static string SundayShort {
            get {
                return ResourceManager.GetString("SundayShort", resourceCulture);
            }
        }
        
        internal static string SurnameTxt {
            get {
                return ResourceManager.GetString("SurnameTxt", resourceCulture);
            }
        }
        
        internal static string TakeAPhoto {
            get {
                return ResourceManager.GetString("TakeAPhoto", resourceCulture);
            }
        }
        
        internal static string TakePhoto {
            get {
                return ResourceManager.GetString("TakePhoto", resourceCulture);
            }
        }
        
        internal static string TaskRequired {
            get {
                return ResourceManager.GetString("TaskRequired", resourceCulture);
            }
        }
        
        internal static string TaxDetailsNotAvab {
            get {
                return ResourceManager.GetString("TaxDetailsNotAvab", resourceCulture);
            }
        }
        
        internal static string TermsAndCondition {
            get {
                return ResourceManager.GetString("TermsAndCondition", resourceCulture);
            }
        }
        
        internal static string TermsCondationPL_1 {
            get {
                return ResourceManager.GetString("TermsCondationPL_1", resourceCulture);
            }
        }
        
        internal static string TermsCondationPL_2 {
            get {
                return ResourceManager.GetString("TermsCondationPL_2", resourceCulture);
            }
        }
        
        internal static string TermsCondationPL_3 {
            get {
                return ResourceManager.GetString("TermsCondationPL_3", resourceCulture);
            }
        }
        
        internal static string TextPhone {
            get {
                return ResourceManager.GetString("TextPhone", resourceCulture);
            }
        }
        
        internal static string Thankyou {
            get {
                return ResourceManager.GetString("Thankyou", resourceCulture);
            }
        }
        
        internal static string ThisAndLast2Weeks {
            get {
                return ResourceManager.GetString("ThisAndLast2Weeks", resourceCulture);
            }
        }
        
        internal static string ThisAndLastMonth {
            get {
                return ResourceManager.GetString("ThisAndLastMonth", resourceCulture);
            }
        }
        
        internal static string ThisAndLastQuarter {
            get {
                return ResourceManager.GetString("ThisAndLastQuarter", resourceCulture);
            }
        }
        
        internal static string ThisAndLastWeek {
            get {
                return ResourceManager.GetString("ThisAndLastWeek", resourceCulture);
            }
        }
        
        internal static string ThisAndLastYear {
            get {
                return ResourceManager.GetString("ThisAndLastYear", resourceCulture);
            }
        }
        
        internal static string ThisMonth {
            get {
                return ResourceManager.GetString("ThisMonth", resourceCulture);
            }
        }
        
        internal static string ThisMonthText {
            get {
                return ResourceManager.GetString("ThisMonthText", resourceCulture);
            }
        }
        
        internal static string ThisPositionWith {
            get {
                return ResourceManager.GetString("ThisPositionWith", resourceCulture);
            }
        }
        
        internal static string ThisQuarter {
            get {
                return ResourceManager.GetString("ThisQuarter", resourceCulture);
            }
        }
        
        internal static string ThisWeek {
            get {
                return ResourceManager.GetString("ThisWeek", resourceCulture);
            }
        }
        
        internal static string ThisWeekText {
            get {
                return ResourceManager.GetString("ThisWeekText", resourceCulture);
            }
        }
        
        internal static string ThisYear {
            get {
                return ResourceManager.GetString("ThisYear", resourceCulture);
            }
        }
        
        internal static string ThursdayShort {
            get {
                return ResourceManager.GetString("ThursdayShort", resourceCulture);
            }
        }
        
        internal static string Timesheet_Approved_message {
            get {
                return ResourceManager.GetString("Timesheet_Approved_message", resourceCulture);
            }
        }
        
        internal static string Timesheet_Approved_title {
            get {
                return ResourceManager.GetString("Timesheet_Approved_title", resourceCulture);
            }
        }
        
        internal static string Timesheet_Reminder_message {
            get {
                return ResourceManager.GetString("Timesheet_Reminder_message", resourceCulture);
            }
        }
        
        internal static string Timesheet_Reminder_title {
            get {
                return ResourceManager.GetString("Timesheet_Reminder_title", resourceCulture);
            }
        }
        
        internal static string TimesheetAddHours {
            get {
                return ResourceManager.GetString("TimesheetAddHours", resourceCulture);
            }
        }
        
        internal static string TimesheetApproved {
            get {
                return ResourceManager.GetString("TimesheetApproved", resourceCulture);
            }
        }
        
        internal static string TimesheetCloseHourWarningMessage {
            get {
                return ResourceManager.GetString("TimesheetCloseHourWarningMessage", resourceCulture);
            }
        }
        
        internal static string TimesheetCloseSubmitWarningMessage {
            get {
                return ResourceManager.GetString("TimesheetCloseSubmitWarningMessage", resourceCulture);
            }
        }
        
        internal static string TimesheetCopied {
            get {
                return ResourceManager.GetString("TimesheetCopied", resourceCulture);
            }
        }
        
        internal static string TimesheetCopyDayFailureMessage {
            get {
                return ResourceManager.GetString("TimesheetCopyDayFailureMessage", resourceCulture);
            }
        }
        
        internal static string TimesheetCopyFailureMessage {
            get {
                return ResourceManager.GetString("TimesheetCopyFailureMessage", resourceCulture);
            }
        }
        
        internal static string TimesheetCopySuccessMessage {
            get {
                return ResourceManager.GetString("TimesheetCopySuccessMessage", resourceCulture);
            }
        }
        
        internal static string TimesheetNotCopied {
            get {
                return ResourceManager.GetString("TimesheetNotCopied", resourceCulture);
            }
        }
        
        internal static string TimesheetPending {
            get {
                return ResourceManager.GetString("TimesheetPending", resourceCulture);
            }
        }
        
        internal static string TimesheetRejected {
            get {
                return ResourceManager.GetString("TimesheetRejected", resourceCulture);
            }
        }
        
        internal static string Timesheets {
            get {
                return ResourceManager.GetString("Timesheets", resourceCulture);
            }
        }
        
        internal static string TimesheetsMenuDescription {
            get {
                return ResourceManager.GetString("TimesheetsMenuDescription", resourceCulture);
            }
        }
        
        internal static string TimesheetSubmitted {
            get {
                return ResourceManager.GetString("TimesheetSubmitted", resourceCulture);
            }
        }
        
        internal static string TimesheetSubmittedSuccessfully {
            get {
                return ResourceManager.GetString("TimesheetSubmittedSuccessfully", resourceCulture);
            }
        }
        
        internal static string To {
            get {
                return ResourceManager.GetString("To", resourceCulture);
            }
        }
        
        internal static string To_mandatory {
            get {
                return ResourceManager.GetString("To_mandatory", resourceCulture);
            }
        }
        
        internal static string ToDateCannotBeLessThanFromDate {
            get {
                return ResourceManager.GetString("ToDateCannotBeLessThanFromDate", resourceCulture);
            }
        }
        
        internal static string ToDateCannotBeLessThanFromDateInEducationDuration {
            get {
                return ResourceManager.GetString("ToDateCannotBeLessThanFromDateInEducationDuration", resourceCulture);
            }
        }
        
        internal static string ToDateCannotBeLessThanFromDateInJobDuration {
            get {
                return ResourceManager.GetString("ToDateCannotBeLessThanFromDateInJobDuration", resourceCulture);
            }
        }
        
        internal static string Today {
            get {
                return ResourceManager.GetString("Today", resourceCulture);
            }
        }
        
        internal static string TotalAmount {
            get {
                return ResourceManager.GetString("TotalAmount", resourceCulture);
            }
        }
        
        internal static string Totals {
            get {
                return ResourceManager.GetString("Totals", resourceCulture);
            }
        }
        
        internal static string ToValidationText {
            get {
                return ResourceManager.GetString("ToValidationText", resourceCulture);
            }
        }
        
        internal static string ToWithSpaces {
            get {
                return ResourceManager.GetString("ToWithSpaces", resourceCulture);
            }
        }
        
        internal static string TrackingApplication {
            get {
                return ResourceManager.GetString("TrackingApplication", resourceCulture);
            }
        }

        internal static string Training_Activities {
            get {
                return ResourceManager.GetString("Training_Activities", resourceCulture);
            }
        }
        
        internal static string TuesdayShort {
            get {
                return ResourceManager.GetString("TuesdayShort", resourceCulture);
            }
        }
        
        internal static string TwoWeeksAgo {
            get {
                return ResourceManager.GetString("TwoWeeksAgo", resourceCulture);
            }
        }
        
        internal static string txtAccountHolderName {
            get {
                return ResourceManager.GetString("txtAccountHolderName", resourceCulture);
            }
        }
        
        internal static string txtactivebenefits {
            get {
                return ResourceManager.GetString("txtactivebenefits", resourceCulture);
            }
        }
        
        internal static string txtAddHouseNumber {
            get {
                return ResourceManager.GetString("txtAddHouseNumber", resourceCulture);
            }
        }
        
        internal static string txtAddress1 {
            get {
                return ResourceManager.GetString("txtAddress1", resourceCulture);
            }
        }
        
        internal static string txtAddress2 {
            get {
                return ResourceManager.GetString("txtAddress2", resourceCulture);
            }
        }
        
        internal static string txtAscBirthYear1 {
            get {
                return ResourceManager.GetString("txtAscBirthYear1", resourceCulture);
            }
        }
        
        internal static string txtBankAccount {
            get {
                return ResourceManager.GetString("txtBankAccount", resourceCulture);
            }
        }
        
        internal static string txtBankNumber {
            get {
                return ResourceManager.GetString("txtBankNumber", resourceCulture);
            }
        }
        
        internal static string txtBenefitName {
            get {
                return ResourceManager.GetString("txtBenefitName", resourceCulture);
            }
        }

        internal static string txtBirth {
            get {
                return ResourceManager.GetString("txtBirth", resourceCulture);
            }
        }
        
        internal static string txtChildCare {
            get {
                return ResourceManager.GetString("txtChildCare", resourceCulture);
            }
        }
        
        internal static string txtCity {
            get {
                return ResourceManager.GetString("txtCity", resourceCulture);
            }
        }
        
        internal static string txtContactPerson {
            get {
                return ResourceManager.GetString("txtContactPerson", resourceCulture);
            }
        }
        
        internal static string txtCorrespondeanceAddress {
            get {
                return ResourceManager.GetString("txtCorrespondeanceAddress", resourceCulture);
            }
        }
    }
}
