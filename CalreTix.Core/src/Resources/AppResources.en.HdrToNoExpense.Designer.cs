#pragma warning disable 1591

namespace CalreTix.Core.Resources {
    internal partial class AppResources_en {
        
        internal static string hdrUploadPhoto {
            get {
                return ResourceManager.GetString("hdrUploadPhoto", resourceCulture);
            }
        }
        
        internal static string hdrUploadSSN {
            get {
                return ResourceManager.GetString("hdrUploadSSN", resourceCulture);
            }
        }
        
        internal static string HeaderCopyHours {
            get {
                return ResourceManager.GetString("HeaderCopyHours", resourceCulture);
            }
        }
        
        internal static string HelpUsIdentifyYou {
            get {
                return ResourceManager.GetString("HelpUsIdentifyYou", resourceCulture);
            }
        }
        
        internal static string Here {
            get {
                return ResourceManager.GetString("Here", resourceCulture);
            }
        }
        
        internal static string HintPayroll {
            get {
                return ResourceManager.GetString("HintPayroll", resourceCulture);
            }
        }
        
        internal static string Holidays {
            get {
                return ResourceManager.GetString("Holidays", resourceCulture);
            }
        }
        
        internal static string Home {
            get {
                return ResourceManager.GetString("Home", resourceCulture);
            }
        }
        
        internal static string HourLongText {
            get {
                return ResourceManager.GetString("HourLongText", resourceCulture);
            }
        }
        
        internal static string Hours {
            get {
                return ResourceManager.GetString("Hours", resourceCulture);
            }
        }
        
        internal static string Hours_ {
            get {
                return ResourceManager.GetString("Hours*", resourceCulture);
            }
        }
        
        internal static string HoursAgo {
            get {
                return ResourceManager.GetString("HoursAgo", resourceCulture);
            }
        }
        
        internal static string HoursHigh {
            get {
                return ResourceManager.GetString("HoursHigh", resourceCulture);
            }
        }
        
        internal static string HourShortText {
            get {
                return ResourceManager.GetString("HourShortText", resourceCulture);
            }
        }
        
        internal static string HoursLongText {
            get {
                return ResourceManager.GetString("HoursLongText", resourceCulture);
            }
        }
        
        internal static string HoursRequired {
            get {
                return ResourceManager.GetString("HoursRequired", resourceCulture);
            }
        }
        
        internal static string HoursShortText {
            get {
                return ResourceManager.GetString("HoursShortText", resourceCulture);
            }
        }
        
        internal static string HoursSummary {
            get {
                return ResourceManager.GetString("HoursSummary", resourceCulture);
            }
        }
        
        internal static string HourTypeRequired {
            get {
                return ResourceManager.GetString("HourTypeRequired", resourceCulture);
            }
        }
        
        internal static string HowManyHoursAndMinutes {
            get {
                return ResourceManager.GetString("HowManyHoursAndMinutes", resourceCulture);
            }
        }
        
        internal static string IconNoResume {
            get {
                return ResourceManager.GetString("IconNoResume", resourceCulture);
            }
        }
        
        internal static string IconResume {
            get {
                return ResourceManager.GetString("IconResume", resourceCulture);
            }
        }
        
        internal static string Id {
            get {
                return ResourceManager.GetString("Id", resourceCulture);
            }
        }
        
        internal static string Id_mandatory {
            get {
                return ResourceManager.GetString("Id_mandatory", resourceCulture);
            }
        }
        
        internal static string IdType {
            get {
                return ResourceManager.GetString("IdType", resourceCulture);
            }
        }
        
        internal static string IdType_mandatory {
            get {
                return ResourceManager.GetString("IdType_mandatory", resourceCulture);
            }
        }
        
        internal static string In {
            get {
                return ResourceManager.GetString("In", resourceCulture);
            }
        }
        
        internal static string InactiveDetails {
            get {
                return ResourceManager.GetString("InactiveDetails", resourceCulture);
            }
        }
        
        internal static string InactiveHeader {
            get {
                return ResourceManager.GetString("InactiveHeader", resourceCulture);
            }
        }
        
        internal static string IncomeSupport {
            get {
                return ResourceManager.GetString("IncomeSupport", resourceCulture);
            }
        }
        
        internal static string Incoming {
            get {
                return ResourceManager.GetString("Incoming", resourceCulture);
            }
        }
        
        internal static string Industries {
            get {
                return ResourceManager.GetString("Industries", resourceCulture);
            }
        }
        
        internal static string Initial {
            get {
                return ResourceManager.GetString("Initial", resourceCulture);
            }
        }
        
        internal static string InProgress {
            get {
                return ResourceManager.GetString("InProgress", resourceCulture);
            }
        }
        
        internal static string Institue_University {
            get {
                return ResourceManager.GetString("Institue_University", resourceCulture);
            }
        }
        
        internal static string Institue_University_Mandatory {
            get {
                return ResourceManager.GetString("Institue_University_Mandatory", resourceCulture);
            }
        }
        
        internal static string InvalidFileType {
            get {
                return ResourceManager.GetString("InvalidFileType", resourceCulture);
            }
        }
        
        internal static string InvalidFirstName {
            get {
                return ResourceManager.GetString("InvalidFirstName", resourceCulture);
            }
        }
        
        internal static string InvalidLastName {
            get {
                return ResourceManager.GetString("InvalidLastName", resourceCulture);
            }
        }
        
        internal static string InvalidLocation {
            get {
                return ResourceManager.GetString("InvalidLocation", resourceCulture);
            }
        }
        
        internal static string InvalidPinMessage {
            get {
                return ResourceManager.GetString("InvalidPinMessage", resourceCulture);
            }
        }
        
        internal static string InvalidZipcode {
            get {
                return ResourceManager.GetString("InvalidZipcode", resourceCulture);
            }
        }
        
        internal static string IsItDescription {
            get {
                return ResourceManager.GetString("IsItDescription", resourceCulture);
            }
        }
        
        internal static string job_title_key_word_industry {
            get {
                return ResourceManager.GetString("job_title_key_word_industry", resourceCulture);
            }
        }
        
        internal static string jobaAlertAvailable {
            get {
                return ResourceManager.GetString("jobaAlertAvailable", resourceCulture);
            }
        }
        
        internal static string jobaAlertNoJobsFoundMessage {
            get {
                return ResourceManager.GetString("jobaAlertNoJobsFoundMessage", resourceCulture);
            }
        }
        
        internal static string JobAlertDaily {
            get {
                return ResourceManager.GetString("JobAlertDaily", resourceCulture);
            }
        }
        
        internal static string JobAlertDeleted {
            get {
                return ResourceManager.GetString("JobAlertDeleted", resourceCulture);
            }
        }
        
        internal static string JobAlertEmailFrequency {
            get {
                return ResourceManager.GetString("JobAlertEmailFrequency", resourceCulture);
            }
        }
        
        internal static string JobAlertFilters {
            get {
                return ResourceManager.GetString("JobAlertFilters", resourceCulture);
            }
        }
        
        internal static string JobAlertNoFilter {
            get {
                return ResourceManager.GetString("JobAlertNoFilter", resourceCulture);
            }
        }
        
        internal static string JobAlertPlaceholder {
            get {
                return ResourceManager.GetString("JobAlertPlaceholder", resourceCulture);
            }
        }
        
        internal static string JobAlerts {
            get {
                return ResourceManager.GetString("JobAlerts", resourceCulture);
            }
        }
        
        internal static string JobAlertsDesc {
            get {
                return ResourceManager.GetString("JobAlertsDesc", resourceCulture);
            }
        }
        
        internal static string JobAlertSetAlert {
            get {
                return ResourceManager.GetString("JobAlertSetAlert", resourceCulture);
            }
        }
        
        internal static string JobAlertUpdated {
            get {
                return ResourceManager.GetString("JobAlertUpdated", resourceCulture);
            }
        }
        
        internal static string JobAlertValidName {
            get {
                return ResourceManager.GetString("JobAlertValidName", resourceCulture);
            }
        }
        
        internal static string JobAlertWeekly {
            get {
                return ResourceManager.GetString("JobAlertWeekly", resourceCulture);
            }
        }
        
        internal static string jobAlertWithQuestion {
            get {
                return ResourceManager.GetString("jobAlertWithQuestion", resourceCulture);
            }
        }
        
        internal static string JobApplicationSent {
            get {
                return ResourceManager.GetString("JobApplicationSent", resourceCulture);
            }
        }
        
        internal static string JobApplicationSentUS {
            get {
                return ResourceManager.GetString("JobApplicationSentUS", resourceCulture);
            }
        }
        
        internal static string JobApplied {
            get {
                return ResourceManager.GetString("JobApplied", resourceCulture);
            }
        }
        
        internal static string JobApply {
            get {
                return ResourceManager.GetString("JobApply", resourceCulture);
            }
        }
        
        internal static string JobApply_Status_Applied {
            get {
                return ResourceManager.GetString("JobApply_Status_Applied", resourceCulture);
            }
        }
        
        internal static string JobApply_Status_Received {
            get {
                return ResourceManager.GetString("JobApply_Status_Received", resourceCulture);
            }
        }
        
        internal static string JobApply_Status_Submitted {
            get {
                return ResourceManager.GetString("JobApply_Status_Submitted", resourceCulture);
            }
        }
        
        internal static string JobApplyDetailPage {
            get {
                return ResourceManager.GetString("JobApplyDetailPage", resourceCulture);
            }
        }
        
        internal static string JobCompany {
            get {
                return ResourceManager.GetString("JobCompany", resourceCulture);
            }
        }
        
        internal static string JobDescriptionTitle {
            get {
                return ResourceManager.GetString("JobDescriptionTitle", resourceCulture);
            }
        }
        
        internal static string JobEducation {
            get {
                return ResourceManager.GetString("JobEducation", resourceCulture);
            }
        }
        
        internal static string JobEducationHeader {
            get {
                return ResourceManager.GetString("JobEducationHeader", resourceCulture);
            }
        }
        
        internal static string JobEmploymentFrom {
            get {
                return ResourceManager.GetString("JobEmploymentFrom", resourceCulture);
            }
        }
        
        internal static string JobHoursHeader {
            get {
                return ResourceManager.GetString("JobHoursHeader", resourceCulture);
            }
        }
        
        internal static string JobIndustry {
            get {
                return ResourceManager.GetString("JobIndustry", resourceCulture);
            }
        }
        
        internal static string JobIndustryHeader {
            get {
                return ResourceManager.GetString("JobIndustryHeader", resourceCulture);
            }
        }
        
        internal static string JobLocation {
            get {
                return ResourceManager.GetString("JobLocation", resourceCulture);
            }
        }
        
        internal static string JobLocationHeader {
            get {
                return ResourceManager.GetString("JobLocationHeader", resourceCulture);
            }
        }
        
        internal static string JobMoreDetails {
            get {
                return ResourceManager.GetString("JobMoreDetails", resourceCulture);
            }
        }
        
        internal static string JobName {
            get {
                return ResourceManager.GetString("JobName", resourceCulture);
            }
        }
        
        internal static string JobNew {
            get {
                return ResourceManager.GetString("JobNew", resourceCulture);
            }
        }
        
        internal static string JobOfferDescription {
            get {
                return ResourceManager.GetString("JobOfferDescription", resourceCulture);
            }
        }
        
        internal static string JobOfferHeader {
            get {
                return ResourceManager.GetString("JobOfferHeader", resourceCulture);
            }
        }
        
        internal static string JobOfferOverlayDescription {
            get {
                return ResourceManager.GetString("JobOfferOverlayDescription", resourceCulture);
            }
        }
        
        internal static string JobOfferOverlayHeader {
            get {
                return ResourceManager.GetString("JobOfferOverlayHeader", resourceCulture);
            }
        }
        
        internal static string JobOfferType {
            get {
                return ResourceManager.GetString("JobOfferType", resourceCulture);
            }
        }
        
        internal static string JobPostade {
            get {
                return ResourceManager.GetString("JobPostade", resourceCulture);
            }
        }
        
        internal static string JobPostedDateHeader {
            get {
                return ResourceManager.GetString("JobPostedDateHeader", resourceCulture);
            }
        }
        
        internal static string JobReference {
            get {
                return ResourceManager.GetString("JobReference", resourceCulture);
            }
        }
        
        internal static string JobReferenceHeader {
            get {
                return ResourceManager.GetString("JobReferenceHeader", resourceCulture);
            }
        }
        
        internal static string JobRequirmentsHeader {
            get {
                return ResourceManager.GetString("JobRequirmentsHeader", resourceCulture);
            }
        }
        
        internal static string JobRequirmentsTitle {
            get {
                return ResourceManager.GetString("JobRequirmentsTitle", resourceCulture);
            }
        }
        
        internal static string Jobs {
            get {
                return ResourceManager.GetString("Jobs", resourceCulture);
            }
        }
        
        internal static string Jobs_JobAlert_message {
            get {
                return ResourceManager.GetString("Jobs_JobAlert_message", resourceCulture);
            }
        }
        
        internal static string Jobs_JobAlert_title {
            get {
                return ResourceManager.GetString("Jobs_JobAlert_title", resourceCulture);
            }
        }
        
        internal static string Jobs_NewJob_message {
            get {
                return ResourceManager.GetString("Jobs_NewJob_message", resourceCulture);
            }
        }
        
        internal static string Jobs_NewJob_title {
            get {
                return ResourceManager.GetString("Jobs_NewJob_title", resourceCulture);
            }
        }
        
        internal static string jobs_sorted_by {
            get {
                return ResourceManager.GetString("jobs_sorted_by", resourceCulture);
            }
        }
        
        internal static string JobSalaryRate {
            get {
                return ResourceManager.GetString("JobSalaryRate", resourceCulture);
            }
        }
        
        internal static string JobSalaryRateHeader {
            get {
                return ResourceManager.GetString("JobSalaryRateHeader", resourceCulture);
            }
        }
        
        internal static string JobSearchDefaultNoDataMessage {
            get {
                return ResourceManager.GetString("JobSearchDefaultNoDataMessage", resourceCulture);
            }
        }
        
        internal static string JobsFor {
            get {
                return ResourceManager.GetString("JobsFor", resourceCulture);
            }
        }
        
        internal static string JobsForInSortedBy {
            get {
                return ResourceManager.GetString("JobsForInSortedBy", resourceCulture);
            }
        }
        
        internal static string JobsForSortedBy {
            get {
                return ResourceManager.GetString("JobsForSortedBy", resourceCulture);
            }
        }
        
        internal static string JobsIn {
            get {
                return ResourceManager.GetString("JobsIn", resourceCulture);
            }
        }
        
        internal static string JobsSortedBy {
            get {
                return ResourceManager.GetString("JobsSortedBy", resourceCulture);
            }
        }
        
        internal static string JobSuccessMessage {
            get {
                return ResourceManager.GetString("JobSuccessMessage", resourceCulture);
            }
        }
        
        internal static string JobType {
            get {
                return ResourceManager.GetString("JobType", resourceCulture);
            }
        }
        
        internal static string JobTypeHeader {
            get {
                return ResourceManager.GetString("JobTypeHeader", resourceCulture);
            }
        }
        
        internal static string JobTypes {
            get {
                return ResourceManager.GetString("JobTypes", resourceCulture);
            }
        }
        
        internal static string JustNow {
            get {
                return ResourceManager.GetString("JustNow", resourceCulture);
            }
        }
        
        internal static string KillerQuestionIncorrect {
            get {
                return ResourceManager.GetString("KillerQuestionIncorrect", resourceCulture);
            }
        }
        
        internal static string KOError {
            get {
                return ResourceManager.GetString("KOError", resourceCulture);
            }
        }
        
        internal static string Languages {
            get {
                return ResourceManager.GetString("Languages", resourceCulture);
            }
        }
        
        internal static string LastMonth {
            get {
                return ResourceManager.GetString("LastMonth", resourceCulture);
            }
        }
        
        internal static string LastName {
            get {
                return ResourceManager.GetString("LastName", resourceCulture);
            }
        }
        
        internal static string LastName_ {
            get {
                return ResourceManager.GetString("LastName*", resourceCulture);
            }
        }
        
        internal static string LastNameRequired {
            get {
                return ResourceManager.GetString("LastNameRequired", resourceCulture);
            }
        }
        
        internal static string LastNameTxt {
            get {
                return ResourceManager.GetString("LastNameTxt", resourceCulture);
            }
        }
        
        internal static string LastQuarter {
            get {
                return ResourceManager.GetString("LastQuarter", resourceCulture);
            }
        }
        
        internal static string LastWeek {
            get {
                return ResourceManager.GetString("LastWeek", resourceCulture);
            }
        }
        
        internal static string LastYear {
            get {
                return ResourceManager.GetString("LastYear", resourceCulture);
            }
        }
        
        internal static string lblAcquisitionPayement {
            get {
                return ResourceManager.GetString("lblAcquisitionPayement", resourceCulture);
            }
        }
        
        internal static string LblAdvancePayments {
            get {
                return ResourceManager.GetString("LblAdvancePayments", resourceCulture);
            }
        }
        
        internal static string lblAverage {
            get {
                return ResourceManager.GetString("lblAverage", resourceCulture);
            }
        }
        
        internal static string lblBankAccount {
            get {
                return ResourceManager.GetString("lblBankAccount", resourceCulture);
            }
        }
        
        internal static string lblBankAccountCertificate {
            get {
                return ResourceManager.GetString("lblBankAccountCertificate", resourceCulture);
            }
        }
        
        internal static string lblBankAccountValidationError {
            get {
                return ResourceManager.GetString("lblBankAccountValidationError", resourceCulture);
            }
        }
        
        internal static string lblChangeBankDetailsWarning {
            get {
                return ResourceManager.GetString("lblChangeBankDetailsWarning", resourceCulture);
            }
        }
        
        internal static string lblCompress {
            get {
                return ResourceManager.GetString("lblCompress", resourceCulture);
            }
        }
        
        internal static string lblCompressionPercentage {
            get {
                return ResourceManager.GetString("lblCompressionPercentage", resourceCulture);
            }
        }
        
        internal static string lblCompressionWarningMessage {
            get {
                return ResourceManager.GetString("lblCompressionWarningMessage", resourceCulture);
            }
        }
        
        internal static string lblCompressPhoto {
            get {
                return ResourceManager.GetString("lblCompressPhoto", resourceCulture);
            }
        }
        
        internal static string lblDNIBack {
            get {
                return ResourceManager.GetString("lblDNIBack", resourceCulture);
            }
        }
        
        internal static string lblDNIFront {
            get {
                return ResourceManager.GetString("lblDNIFront", resourceCulture);
            }
        }
        
        internal static string lblEmergencyContact {
            get {
                return ResourceManager.GetString("lblEmergencyContact", resourceCulture);
            }
        }
        
        internal static string lblFair {
            get {
                return ResourceManager.GetString("lblFair", resourceCulture);
            }
        }
        
        internal static string lblFileSizeExceed {
            get {
                return ResourceManager.GetString("lblFileSizeExceed", resourceCulture);
            }
        }
        
        internal static string lblFileSizeExceedWarningMessage {
            get {
                return ResourceManager.GetString("lblFileSizeExceedWarningMessage", resourceCulture);
            }
        }
        
        internal static string lblGeographical {
            get {
                return ResourceManager.GetString("lblGeographical", resourceCulture);
            }
        }
        
        internal static string lblGood {
            get {
                return ResourceManager.GetString("lblGood", resourceCulture);
            }
        }
        
        internal static string lblLarge {
            get {
                return ResourceManager.GetString("lblLarge", resourceCulture);
            }
        }
        
        internal static string lblLoboralFile {
            get {
                return ResourceManager.GetString("lblLoboralFile", resourceCulture);
            }
        }
        
        internal static string lblLow {
            get {
                return ResourceManager.GetString("lblLow", resourceCulture);
            }
        }
        
        internal static string lblMedium {
            get {
                return ResourceManager.GetString("lblMedium", resourceCulture);
            }
        }
        
        internal static string lblPhoto {
            get {
                return ResourceManager.GetString("lblPhoto", resourceCulture);
            }
        }
        
        internal static string lblPhotoSize {
            get {
                return ResourceManager.GetString("lblPhotoSize", resourceCulture);
            }
        }
        
        internal static string LblRequest {
            get {
                return ResourceManager.GetString("LblRequest", resourceCulture);
            }
        }
        
        internal static string lblSkillInfoMessage {
            get {
                return ResourceManager.GetString("lblSkillInfoMessage", resourceCulture);
            }
        }
        
        internal static string lblSmall {
            get {
                return ResourceManager.GetString("lblSmall", resourceCulture);
            }
        }
        
        internal static string lblSSN {
            get {
                return ResourceManager.GetString("lblSSN", resourceCulture);
            }
        }
        
        internal static string lblSSNValidationError {
            get {
                return ResourceManager.GetString("lblSSNValidationError", resourceCulture);
            }
        }
        
        internal static string LearnMore {
            get {
                return ResourceManager.GetString("LearnMore", resourceCulture);
            }
        }
        
        internal static string Legal {
            get {
                return ResourceManager.GetString("Legal", resourceCulture);
            }
        }
        
        internal static string Less {
            get {
                return ResourceManager.GetString("Less", resourceCulture);
            }
        }
        
        internal static string LetsDothisText {
            get {
                return ResourceManager.GetString("LetsDothisText", resourceCulture);
            }
        }
        
        internal static string LetsGetStarted {
            get {
                return ResourceManager.GetString("LetsGetStarted", resourceCulture);
            }
        }
        
        internal static string LimitExceeded {
            get {
                return ResourceManager.GetString("LimitExceeded", resourceCulture);
            }
        }
        
        internal static string LimitExceededDescription {
            get {
                return ResourceManager.GetString("LimitExceededDescription", resourceCulture);
            }
        }
        
        internal static string LimitExceededMessage {
            get {
                return ResourceManager.GetString("LimitExceededMessage", resourceCulture);
            }
        }
        
        internal static string LoadingMessage {
            get {
                return ResourceManager.GetString("LoadingMessage", resourceCulture);
            }
        }
        
        internal static string Location {
            get {
                return ResourceManager.GetString("Location", resourceCulture);
            }
        }
        
        internal static string Location_PostalCode {
            get {
                return ResourceManager.GetString("Location_PostalCode", resourceCulture);
            }
        }
        
        internal static string Location_Zip {
            get {
                return ResourceManager.GetString("Location_Zip", resourceCulture);
            }
        }
        
        internal static string LocationpermissionText {
            get {
                return ResourceManager.GetString("LocationpermissionText", resourceCulture);
            }
        }
        
        internal static string LocationpermissionText2 {
            get {
                return ResourceManager.GetString("LocationpermissionText2", resourceCulture);
            }
        }
        
        internal static string LockedPinDescription {
            get {
                return ResourceManager.GetString("LockedPinDescription", resourceCulture);
            }
        }
        
        internal static string LockedPinTitle {
            get {
                return ResourceManager.GetString("LockedPinTitle", resourceCulture);
            }
        }
        
        internal static string LogIn {
            get {
                return ResourceManager.GetString("LogIn", resourceCulture);
            }
        }
        
        internal static string Login_PopupText {
            get {
                return ResourceManager.GetString("Login_PopupText", resourceCulture);
            }
        }
        
        internal static string Login_signup {
            get {
                return ResourceManager.GetString("Login_signup", resourceCulture);
            }
        }
        
        internal static string Login_signupText {
            get {
                return ResourceManager.GetString("Login_signupText", resourceCulture);
            }
        }
        
        internal static string LoginAnyway {
            get {
                return ResourceManager.GetString("LoginAnyway", resourceCulture);
            }
        }
        
        internal static string LogInDescription {
            get {
                return ResourceManager.GetString("LogInDescription", resourceCulture);
            }
        }
        
        internal static string LogInDescription2 {
            get {
                return ResourceManager.GetString("LogInDescription2", resourceCulture);
            }
        }
        
        internal static string LogInDescriptionBold {
            get {
                return ResourceManager.GetString("LogInDescriptionBold", resourceCulture);
            }
        }
        
        internal static string LogInExplainationDescription {
            get {
                return ResourceManager.GetString("LogInExplainationDescription", resourceCulture);
            }
        }
        
        internal static string LogInExplainationDescriptionBold {
            get {
                return ResourceManager.GetString("LogInExplainationDescriptionBold", resourceCulture);
            }
        }
        
        internal static string loginpopup_lblInfoMessage {
            get {
                return ResourceManager.GetString("loginpopup_lblInfoMessage", resourceCulture);
            }
        }
        
        internal static string loginpopup_skills {
            get {
                return ResourceManager.GetString("loginpopup_skills", resourceCulture);
            }
        }
        
        internal static string LogInSignUp {
            get {
                return ResourceManager.GetString("LogInSignUp", resourceCulture);
            }
        }
        
        internal static string LoginSignupLinkDescription {
            get {
                return ResourceManager.GetString("LoginSignupLinkDescription", resourceCulture);
            }
        }
        
        internal static string LoginSignupLinkText {
            get {
                return ResourceManager.GetString("LoginSignupLinkText", resourceCulture);
            }
        }
        
        internal static string Logout {
            get {
                return ResourceManager.GetString("Logout", resourceCulture);
            }
        }
        
        internal static string LogoutCache {
            get {
                return ResourceManager.GetString("LogoutCache", resourceCulture);
            }
        }
        
        internal static string LogoutDescription {
            get {
                return ResourceManager.GetString("LogoutDescription", resourceCulture);
            }
        }
        
        internal static string MachingJobs {
            get {
                return ResourceManager.GetString("MachingJobs", resourceCulture);
            }
        }
        
        internal static string MaliciousFile {
            get {
                return ResourceManager.GetString("MaliciousFile", resourceCulture);
            }
        }
        
        internal static string ManagementLevel {
            get {
                return ResourceManager.GetString("ManagementLevel", resourceCulture);
            }
        }
        
        internal static string ManageProfile {
            get {
                return ResourceManager.GetString("ManageProfile", resourceCulture);
            }
        }
        
        internal static string MandatoryInformation {
            get {
                return ResourceManager.GetString("MandatoryInformation", resourceCulture);
            }
        }
        
        internal static string MandatoryKnockoutAnswer {
            get {
                return ResourceManager.GetString("MandatoryKnockoutAnswer", resourceCulture);
            }
        }
        
        internal static string Manpower {
            get {
                return ResourceManager.GetString("Manpower", resourceCulture);
            }
        }
        
        internal static string MaximumHours {
            get {
                return ResourceManager.GetString("MaximumHours", resourceCulture);
            }
        }
        
        internal static string MaximumMinutes {
            get {
                return ResourceManager.GetString("MaximumMinutes", resourceCulture);
            }
        }
        
        internal static string MaxLengthFailed {
            get {
                return ResourceManager.GetString("MaxLengthFailed", resourceCulture);
            }
        }
        
        internal static string MaybeLater {
            get {
                return ResourceManager.GetString("MaybeLater", resourceCulture);
            }
        }
        
        internal static string MinLongText {
            get {
                return ResourceManager.GetString("MinLongText", resourceCulture);
            }
        }
        
        internal static string MinShortText {
            get {
                return ResourceManager.GetString("MinShortText", resourceCulture);
            }
        }
        
        internal static string MinsLongText {
            get {
                return ResourceManager.GetString("MinsLongText", resourceCulture);
            }
        }
        
        internal static string MinsShortText {
            get {
                return ResourceManager.GetString("MinsShortText", resourceCulture);
            }
        }
        
        internal static string Minutes {
            get {
                return ResourceManager.GetString("Minutes", resourceCulture);
            }
        }
        
        internal static string Minutes_ {
            get {
                return ResourceManager.GetString("Minutes*", resourceCulture);
            }
        }
        
        internal static string MinutesAgo {
            get {
                return ResourceManager.GetString("MinutesAgo", resourceCulture);
            }
        }
        
        internal static string MinutesRequired {
            get {
                return ResourceManager.GetString("MinutesRequired", resourceCulture);
            }
        }
        
        internal static string MobileNumber {
            get {
                return ResourceManager.GetString("MobileNumber", resourceCulture);
            }
        }
        
        internal static string MobileNumber_ {
            get {
                return ResourceManager.GetString("MobileNumber*", resourceCulture);
            }
        }
        
        internal static string MondayShort {
            get {
                return ResourceManager.GetString("MondayShort", resourceCulture);
            }
        }
        
        internal static string More {
            get {
                return ResourceManager.GetString("More", resourceCulture);
            }
        }
        
        internal static string Municipality {
            get {
                return ResourceManager.GetString("Municipality", resourceCulture);
            }
        }
        
        internal static string MyCV {
            get {
                return ResourceManager.GetString("MyCV", resourceCulture);
            }
        }
        
        internal static string MyInfo {
            get {
                return ResourceManager.GetString("MyInfo", resourceCulture);
            }
        }
        
        internal static string MyInfoDescription {
            get {
                return ResourceManager.GetString("MyInfoDescription", resourceCulture);
            }
        }
        
        internal static string MyJobs {
            get {
                return ResourceManager.GetString("MyJobs", resourceCulture);
            }
        }
        
        internal static string MyJobsDec {
            get {
                return ResourceManager.GetString("MyJobsDec", resourceCulture);
            }
        }
        
        internal static string MyJobsHeader {
            get {
                return ResourceManager.GetString("MyJobsHeader", resourceCulture);
            }
        }
        
        internal static string SelmeTec {
            get {
                return ResourceManager.GetString("SelmeTec", resourceCulture);
            }
        }
        
        internal static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        internal static string NationalIdDescription {
            get {
                return ResourceManager.GetString("NationalIdDescription", resourceCulture);
            }
        }
        
        internal static string NationalIdField {
            get {
                return ResourceManager.GetString("NationalIdField", resourceCulture);
            }
        }
        
        internal static string NavigationBackExitConfirmation {
            get {
                return ResourceManager.GetString("NavigationBackExitConfirmation", resourceCulture);
            }
        }
        
        internal static string NeedLocationpermission {
            get {
                return ResourceManager.GetString("NeedLocationpermission", resourceCulture);
            }
        }
        
        internal static string NewSearchNL {
            get {
                return ResourceManager.GetString("NewSearchNL", resourceCulture);
            }
        }
        
        internal static string NewUserCountrySelect {
            get {
                return ResourceManager.GetString("NewUserCountrySelect", resourceCulture);
            }
        }
        
        internal static string NewUserCountrySelectText {
            get {
                return ResourceManager.GetString("NewUserCountrySelectText", resourceCulture);
            }
        }
        
        internal static string NewUserSearch {
            get {
                return ResourceManager.GetString("NewUserSearch", resourceCulture);
            }
        }
        
        internal static string NewUserSearch_Style {
            get {
                return ResourceManager.GetString("NewUserSearch_Style", resourceCulture);
            }
        }
        
        internal static string Next {
            get {
                return ResourceManager.GetString("Next", resourceCulture);
            }
        }
        
        internal static string NextDay {
            get {
                return ResourceManager.GetString("NextDay", resourceCulture);
            }
        }
        
        internal static string NextStep {
            get {
                return ResourceManager.GetString("NextStep", resourceCulture);
            }
        }
        
        internal static string NextWeek {
            get {
                return ResourceManager.GetString("NextWeek", resourceCulture);
            }
        }
        
        internal static string NIE {
            get {
                return ResourceManager.GetString("NIE", resourceCulture);
            }
        }
        
        internal static string NieNifValidation {
            get {
                return ResourceManager.GetString("NieNifValidation", resourceCulture);
            }
        }
        
        internal static string NIF {
            get {
                return ResourceManager.GetString("NIF", resourceCulture);
            }
        }
        
        internal static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        internal static string NoAddress {
            get {
                return ResourceManager.GetString("NoAddress", resourceCulture);
            }
        }
        
        internal static string NoAppliedJobsFoundText {
            get {
                return ResourceManager.GetString("NoAppliedJobsFoundText", resourceCulture);
            }
        }
        
        internal static string NoAppliedJobsFoundTextDetails {
            get {
                return ResourceManager.GetString("NoAppliedJobsFoundTextDetails", resourceCulture);
            }
        }
        
        internal static string NoBalance {
            get {
                return ResourceManager.GetString("NoBalance", resourceCulture);
            }
        }
        
        internal static string NoClientAddressAvailableMessage {
            get {
                return ResourceManager.GetString("NoClientAddressAvailableMessage", resourceCulture);
            }
        }
        
        internal static string NoConnection {
            get {
                return ResourceManager.GetString("NoConnection", resourceCulture);
            }
        }
        
        internal static string NoConnectionMsg {
            get {
                return ResourceManager.GetString("NoConnectionMsg", resourceCulture);
            }
        }
        
        internal static string NoContactDetailsAvailableMessage {
            get {
                return ResourceManager.GetString("NoContactDetailsAvailableMessage", resourceCulture);
            }
        }
        
        internal static string NoCurrentContracts {
            get {
                return ResourceManager.GetString("NoCurrentContracts", resourceCulture);
            }
        }
        
        internal static string NoEmergencyContacts {
            get {
                return ResourceManager.GetString("NoEmergencyContacts", resourceCulture);
            }
        }
        
        internal static string NoExpenseMessage {
            get {
                return ResourceManager.GetString("NoExpenseMessage", resourceCulture);
            }
        }
    }
}
