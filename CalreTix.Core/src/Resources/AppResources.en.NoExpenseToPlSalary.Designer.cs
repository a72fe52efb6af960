namespace CalreTix.Core.Resources {
    internal partial class AppResources_en {
        
        internal static string NoExpenseTitle {
            get {
                return ResourceManager.GetString("NoExpenseTitle", resourceCulture);
            }
        }
        
        internal static string NoHolidaysDescription {
            get {
                return ResourceManager.GetString("NoHolidaysDescription", resourceCulture);
            }
        }
        
        internal static string NoHolidaysHeader {
            get {
                return ResourceManager.GetString("NoHolidaysHeader", resourceCulture);
            }
        }
        
        internal static string NoHours {
            get {
                return ResourceManager.GetString("NoHours", resourceCulture);
            }
        }
        
        internal static string NoItemsAvailable {
            get {
                return ResourceManager.GetString("NoItemsAvailable", resourceCulture);
            }
        }
        
        internal static string NoJobAlert {
            get {
                return ResourceManager.GetString("NoJobAlert", resourceCulture);
            }
        }
        
        internal static string NoJobFound {
            get {
                return ResourceManager.GetString("NoJobFound", resourceCulture);
            }
        }
        
        internal static string NoJobsFoundText {
            get {
                return ResourceManager.GetString("NoJobsFoundText", resourceCulture);
            }
        }
        
        internal static string NoLocation_PopupText {
            get {
                return ResourceManager.GetString("NoLocation_PopupText", resourceCulture);
            }
        }
        
        internal static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        internal static string NoNotificationText {
            get {
                return ResourceManager.GetString("NoNotificationText", resourceCulture);
            }
        }
        
        internal static string NoPayrollTax {
            get {
                return ResourceManager.GetString("NoPayrollTax", resourceCulture);
            }
        }
        
        internal static string NoPayslipsDescription {
            get {
                return ResourceManager.GetString("NoPayslipsDescription", resourceCulture);
            }
        }
        
        internal static string NoPayslipsHeader {
            get {
                return ResourceManager.GetString("NoPayslipsHeader", resourceCulture);
            }
        }
        
        internal static string NoPreviousContracts {
            get {
                return ResourceManager.GetString("NoPreviousContracts", resourceCulture);
            }
        }
        
        internal static string NoRecommendedJobsAvailable {
            get {
                return ResourceManager.GetString("NoRecommendedJobsAvailable", resourceCulture);
            }
        }
        
        internal static string NoRecommendedJobsAvailableDescription {
            get {
                return ResourceManager.GetString("NoRecommendedJobsAvailableDescription", resourceCulture);
            }
        }
        
        internal static string NoReferralsDecription {
            get {
                return ResourceManager.GetString("NoReferralsDecription", resourceCulture);
            }
        }
        
        internal static string NoReferralsFound {
            get {
                return ResourceManager.GetString("NoReferralsFound", resourceCulture);
            }
        }
        
        internal static string NoResume {
            get {
                return ResourceManager.GetString("NoResume", resourceCulture);
            }
        }
        
        internal static string NoResumeNoProblemText {
            get {
                return ResourceManager.GetString("NoResumeNoProblemText", resourceCulture);
            }
        }
        
        internal static string NoResumeNoProblemTextAuth {
            get {
                return ResourceManager.GetString("NoResumeNoProblemTextAuth", resourceCulture);
            }
        }
        
        internal static string NoSavedHours {
            get {
                return ResourceManager.GetString("NoSavedHours", resourceCulture);
            }
        }
        
        internal static string NoSavedJobsFoundText {
            get {
                return ResourceManager.GetString("NoSavedJobsFoundText", resourceCulture);
            }
        }
        
        internal static string NoSavedJobsFoundTextDetails {
            get {
                return ResourceManager.GetString("NoSavedJobsFoundTextDetails", resourceCulture);
            }
        }
        
        internal static string NoSkillsFound {
            get {
                return ResourceManager.GetString("NoSkillsFound", resourceCulture);
            }
        }
        
        internal static string Notes {
            get {
                return ResourceManager.GetString("Notes", resourceCulture);
            }
        }
        
        internal static string NotesRequired {
            get {
                return ResourceManager.GetString("NotesRequired", resourceCulture);
            }
        }
        
        internal static string NotificaitonLinkErrormessage {
            get {
                return ResourceManager.GetString("NotificaitonLinkErrormessage", resourceCulture);
            }
        }
        
        internal static string Notification {
            get {
                return ResourceManager.GetString("Notification", resourceCulture);
            }
        }
        
        internal static string NotificationDeleteAll {
            get {
                return ResourceManager.GetString("NotificationDeleteAll", resourceCulture);
            }
        }
        
        internal static string NotificationDeleteMessge {
            get {
                return ResourceManager.GetString("NotificationDeleteMessge", resourceCulture);
            }
        }
        
        internal static string NotificationDelSuccess {
            get {
                return ResourceManager.GetString("NotificationDelSuccess", resourceCulture);
            }
        }
        
        internal static string NotificationDelSuccessSingle {
            get {
                return ResourceManager.GetString("NotificationDelSuccessSingle", resourceCulture);
            }
        }
        
        internal static string NotificationEnable {
            get {
                return ResourceManager.GetString("NotificationEnable", resourceCulture);
            }
        }
        
        internal static string NotificationEnabledText {
            get {
                return ResourceManager.GetString("NotificationEnabledText", resourceCulture);
            }
        }
        
        internal static string NotificationHeader {
            get {
                return ResourceManager.GetString("NotificationHeader", resourceCulture);
            }
        }
        
        internal static string NotificationLabel {
            get {
                return ResourceManager.GetString("NotificationLabel", resourceCulture);
            }
        }
        
        internal static string NotificationPermissionAlertHeader {
            get {
                return ResourceManager.GetString("NotificationPermissionAlertHeader", resourceCulture);
            }
        }
        
        internal static string NotificationPermissionAlertMessage {
            get {
                return ResourceManager.GetString("NotificationPermissionAlertMessage", resourceCulture);
            }
        }
        
        internal static string NotificationPermissionHeader {
            get {
                return ResourceManager.GetString("NotificationPermissionHeader", resourceCulture);
            }
        }
        
        internal static string NotificationPermissionMessage {
            get {
                return ResourceManager.GetString("NotificationPermissionMessage", resourceCulture);
            }
        }
        
        internal static string NotificationPermissionScreenTitle {
            get {
                return ResourceManager.GetString("NotificationPermissionScreenTitle", resourceCulture);
            }
        }
        
        internal static string Notificationslbl {
            get {
                return ResourceManager.GetString("Notificationslbl", resourceCulture);
            }
        }
        
        internal static string NotificationslblDescription {
            get {
                return ResourceManager.GetString("NotificationslblDescription", resourceCulture);
            }
        }
        
        internal static string NotificationTurnOn {
            get {
                return ResourceManager.GetString("NotificationTurnOn", resourceCulture);
            }
        }
        
        internal static string NoTimesheetsDescription {
            get {
                return ResourceManager.GetString("NoTimesheetsDescription", resourceCulture);
            }
        }
        
        internal static string NoTimesheetsHeader {
            get {
                return ResourceManager.GetString("NoTimesheetsHeader", resourceCulture);
            }
        }
        
        internal static string NotSubmittedTimesheetMessage {
            get {
                return ResourceManager.GetString("NotSubmittedTimesheetMessage", resourceCulture);
            }
        }
        
        internal static string NotSupportedFileType {
            get {
                return ResourceManager.GetString("NotSupportedFileType", resourceCulture);
            }
        }
        
        internal static string numberExample {
            get {
                return ResourceManager.GetString("numberExample", resourceCulture);
            }
        }
        
        internal static string numberWithCountry {
            get {
                return ResourceManager.GetString("numberWithCountry", resourceCulture);
            }
        }
        
        internal static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }
        
        internal static string Older {
            get {
                return ResourceManager.GetString("Older", resourceCulture);
            }
        }
        
        internal static string Onboarding {
            get {
                return ResourceManager.GetString("Onboarding", resourceCulture);
            }
        }
        
        internal static string OnboardingAccept {
            get {
                return ResourceManager.GetString("OnboardingAccept", resourceCulture);
            }
        }
        
        internal static string OnboardingDescription {
            get {
                return ResourceManager.GetString("OnboardingDescription", resourceCulture);
            }
        }
        
        internal static string OnboardingExitConfirmation {
            get {
                return ResourceManager.GetString("OnboardingExitConfirmation", resourceCulture);
            }
        }
        
        internal static string OnboardingHeaderRejectedMsg {
            get {
                return ResourceManager.GetString("OnboardingHeaderRejectedMsg", resourceCulture);
            }
        }
        
        internal static string OnboardingPending {
            get {
                return ResourceManager.GetString("OnboardingPending", resourceCulture);
            }
        }
        
        internal static string OnboardingRejectedMsg {
            get {
                return ResourceManager.GetString("OnboardingRejectedMsg", resourceCulture);
            }
        }
        
        internal static string OnboardingSpainConfirmation {
            get {
                return ResourceManager.GetString("OnboardingSpainConfirmation", resourceCulture);
            }
        }
        
        internal static string OnboardingSpainConfirmation1 {
            get {
                return ResourceManager.GetString("OnboardingSpainConfirmation1", resourceCulture);
            }
        }
        
        internal static string OnboardingSpainConfirmation2 {
            get {
                return ResourceManager.GetString("OnboardingSpainConfirmation2", resourceCulture);
            }
        }
        
        internal static string OnboardingSpainConfirmation3 {
            get {
                return ResourceManager.GetString("OnboardingSpainConfirmation3", resourceCulture);
            }
        }
        
        internal static string OnboardingSpainConfirmation4 {
            get {
                return ResourceManager.GetString("OnboardingSpainConfirmation4", resourceCulture);
            }
        }
        
        internal static string OnboardingSpainConfirmation5 {
            get {
                return ResourceManager.GetString("OnboardingSpainConfirmation5", resourceCulture);
            }
        }
        
        internal static string OnboardingSpainConfirmation6 {
            get {
                return ResourceManager.GetString("OnboardingSpainConfirmation6", resourceCulture);
            }
        }
        
        internal static string OnboardingStepHeader {
            get {
                return ResourceManager.GetString("OnboardingStepHeader", resourceCulture);
            }
        }
        
        internal static string OnboardingSubmissionDocumentsWarning1 {
            get {
                return ResourceManager.GetString("OnboardingSubmissionDocumentsWarning1", resourceCulture);
            }
        }
        
        internal static string OnboardingSubmissionDocumentsWarning2 {
            get {
                return ResourceManager.GetString("OnboardingSubmissionDocumentsWarning2", resourceCulture);
            }
        }
        
        internal static string OnboardingSubmissionMessage {
            get {
                return ResourceManager.GetString("OnboardingSubmissionMessage", resourceCulture);
            }
        }
        
        internal static string OnboardingSubmitConfirmation {
            get {
                return ResourceManager.GetString("OnboardingSubmitConfirmation", resourceCulture);
            }
        }
        
        internal static string OnNewJob {
            get {
                return ResourceManager.GetString("OnNewJob", resourceCulture);
            }
        }
        
        internal static string Oops {
            get {
                return ResourceManager.GetString("Oops", resourceCulture);
            }
        }
        
        internal static string OpenBrowser {
            get {
                return ResourceManager.GetString("OpenBrowser", resourceCulture);
            }
        }
        
        internal static string Organisation {
            get {
                return ResourceManager.GetString("Organisation", resourceCulture);
            }
        }
        
        internal static string Organization {
            get {
                return ResourceManager.GetString("Organization", resourceCulture);
            }
        }
        
        internal static string OrPlaceholder {
            get {
                return ResourceManager.GetString("OrPlaceholder", resourceCulture);
            }
        }
        
        internal static string otherResource {
            get {
                return ResourceManager.GetString("otherResource", resourceCulture);
            }
        }
        
        internal static string OurTurnNow {
            get {
                return ResourceManager.GetString("OurTurnNow", resourceCulture);
            }
        }
        
        internal static string Paid {
            get {
                return ResourceManager.GetString("Paid", resourceCulture);
            }
        }
        
        internal static string Payrollagreesigin {
            get {
                return ResourceManager.GetString("Payrollagreesigin", resourceCulture);
            }
        }
        
        internal static string PayrollCompleteSubmission {
            get {
                return ResourceManager.GetString("PayrollCompleteSubmission", resourceCulture);
            }
        }
        
        internal static string PayrollCurrent {
            get {
                return ResourceManager.GetString("PayrollCurrent", resourceCulture);
            }
        }
        
        internal static string PayrollDescription {
            get {
                return ResourceManager.GetString("PayrollDescription", resourceCulture);
            }
        }
        
        internal static string PayrollErrorHeading {
            get {
                return ResourceManager.GetString("PayrollErrorHeading", resourceCulture);
            }
        }
        
        internal static string PayrollErrorSubHeading {
            get {
                return ResourceManager.GetString("PayrollErrorSubHeading", resourceCulture);
            }
        }
        
        internal static string PayrollExitConfirmation {
            get {
                return ResourceManager.GetString("PayrollExitConfirmation", resourceCulture);
            }
        }
        
        internal static string PayrollNo {
            get {
                return ResourceManager.GetString("PayrollNo", resourceCulture);
            }
        }
        
        internal static string PayrollPageTitle {
            get {
                return ResourceManager.GetString("PayrollPageTitle", resourceCulture);
            }
        }
        
        internal static string PayrollStartDate {
            get {
                return ResourceManager.GetString("PayrollStartDate", resourceCulture);
            }
        }
        
        internal static string payrollSuccess {
            get {
                return ResourceManager.GetString("payrollSuccess", resourceCulture);
            }
        }
        
        internal static string PayrollTaxDetails {
            get {
                return ResourceManager.GetString("PayrollTaxDetails", resourceCulture);
            }
        }
        
        internal static string PayrollTaxPending {
            get {
                return ResourceManager.GetString("PayrollTaxPending", resourceCulture);
            }
        }
        
        internal static string PayrollTaxSubmit {
            get {
                return ResourceManager.GetString("PayrollTaxSubmit", resourceCulture);
            }
        }
        
        internal static string PayrollYes {
            get {
                return ResourceManager.GetString("PayrollYes", resourceCulture);
            }
        }
        
        internal static string Payslips {
            get {
                return ResourceManager.GetString("Payslips", resourceCulture);
            }
        }
        
        internal static string PayslipsAndPayments {
            get {
                return ResourceManager.GetString("PayslipsAndPayments", resourceCulture);
            }
        }
        
        internal static string PayslipsAndPaymentsMenuDescription {
            get {
                return ResourceManager.GetString("PayslipsAndPaymentsMenuDescription", resourceCulture);
            }
        }
        
        internal static string PayslipsDetailsInfo {
            get {
                return ResourceManager.GetString("PayslipsDetailsInfo", resourceCulture);
            }
        }
        
        internal static string Pending {
            get {
                return ResourceManager.GetString("Pending", resourceCulture);
            }
        }
        
        internal static string PendingActions {
            get {
                return ResourceManager.GetString("PendingActions", resourceCulture);
            }
        }
        
        internal static string PendingTimesheet {
            get {
                return ResourceManager.GetString("PendingTimesheet", resourceCulture);
            }
        }
        
        internal static string PersonalDetails {
            get {
                return ResourceManager.GetString("PersonalDetails", resourceCulture);
            }
        }
        
        internal static string PersonalInformation {
            get {
                return ResourceManager.GetString("PersonalInformation", resourceCulture);
            }
        }
        
        internal static string PhoneNumber {
            get {
                return ResourceManager.GetString("PhoneNumber", resourceCulture);
            }
        }
        
        internal static string PhoneNumberValid {
            get {
                return ResourceManager.GetString("PhoneNumberValid", resourceCulture);
            }
        }
        
        internal static string PhoneValidationErrorMessage {
            get {
                return ResourceManager.GetString("PhoneValidationErrorMessage", resourceCulture);
            }
        }
        
        internal static string PhotoLibrary {
            get {
                return ResourceManager.GetString("PhotoLibrary", resourceCulture);
            }
        }
        
        internal static string PickAnotherFile {
            get {
                return ResourceManager.GetString("PickAnotherFile", resourceCulture);
            }
        }
        
        internal static string Pin_ConfirmPin {
            get {
                return ResourceManager.GetString("Pin_ConfirmPin", resourceCulture);
            }
        }
        
        internal static string Pin_DoesntMatch {
            get {
                return ResourceManager.GetString("Pin_DoesntMatch", resourceCulture);
            }
        }
        
        internal static string Pin_EnterPin {
            get {
                return ResourceManager.GetString("Pin_EnterPin", resourceCulture);
            }
        }
        
        internal static string Pin_Match {
            get {
                return ResourceManager.GetString("Pin_Match", resourceCulture);
            }
        }
        
        internal static string PinCodeSet {
            get {
                return ResourceManager.GetString("PinCodeSet", resourceCulture);
            }
        }
        
        internal static string pkrFileIdIBAN {
            get {
                return ResourceManager.GetString("pkrFileIdIBAN", resourceCulture);
            }
        }
        
        internal static string pkrFileIDNI1 {
            get {
                return ResourceManager.GetString("pkrFileIDNI1", resourceCulture);
            }
        }
        
        internal static string pkrFileIDNI2 {
            get {
                return ResourceManager.GetString("pkrFileIDNI2", resourceCulture);
            }
        }
        
        internal static string pkrFileIdPic {
            get {
                return ResourceManager.GetString("pkrFileIdPic", resourceCulture);
            }
        }
        
        internal static string pkrFileIdSS {
            get {
                return ResourceManager.GetString("pkrFileIdSS", resourceCulture);
            }
        }
        
        internal static string pkrFileIdVL {
            get {
                return ResourceManager.GetString("pkrFileIdVL", resourceCulture);
            }
        }
        
        internal static string PlaceholderCopyFrom {
            get {
                return ResourceManager.GetString("PlaceholderCopyFrom", resourceCulture);
            }
        }
        
        internal static string PleaseAdjustYourKeywordAndSearchAgain {
            get {
                return ResourceManager.GetString("PleaseAdjustYourKeywordAndSearchAgain", resourceCulture);
            }
        }
        
        internal static string PleaseContactManpowerConsultant {
            get {
                return ResourceManager.GetString("PleaseContactManpowerConsultant", resourceCulture);
            }
        }
        
        internal static string PleaseEnter {
            get {
                return ResourceManager.GetString("PleaseEnter", resourceCulture);
            }
        }
        
        internal static string PleaseEnterFromDateInJobDuration {
            get {
                return ResourceManager.GetString("PleaseEnterFromDateInJobDuration", resourceCulture);
            }
        }
        
        internal static string PleaseEnterToDateInJobDuration {
            get {
                return ResourceManager.GetString("PleaseEnterToDateInJobDuration", resourceCulture);
            }
        }
        
        internal static string PleaseErrorMessages {
            get {
                return ResourceManager.GetString("PleaseErrorMessages", resourceCulture);
            }
        }
        
        internal static string pleaseSelectDocument {
            get {
                return ResourceManager.GetString("pleaseSelectDocument", resourceCulture);
            }
        }
        
        internal static string pleaseSelectFile {
            get {
                return ResourceManager.GetString("pleaseSelectFile", resourceCulture);
            }
        }
        
        internal static string PLElectronic {
            get {
                return ResourceManager.GetString("PLElectronic", resourceCulture);
            }
        }
        
        internal static string PLNormal {
            get {
                return ResourceManager.GetString("PLNormal", resourceCulture);
            }
        }
        
        internal static string PLPostalOrder {
            get {
                return ResourceManager.GetString("PLPostalOrder", resourceCulture);
            }
        }
        
        internal static string Position {
            get {
                return ResourceManager.GetString("Position", resourceCulture);
            }
        }
        
        internal static string PostalCodeAndPlace {
            get {
                return ResourceManager.GetString("PostalCodeAndPlace", resourceCulture);
            }
        }
        
        internal static string PoweredByGoogle {
            get {
                return ResourceManager.GetString("PoweredByGoogle", resourceCulture);
            }
        }
        
        internal static string Preview {
            get {
                return ResourceManager.GetString("Preview", resourceCulture);
            }
        }
        
        internal static string PreviewNotAvailable {
            get {
                return ResourceManager.GetString("PreviewNotAvailable", resourceCulture);
            }
        }
        
        internal static string PreviousContracts {
            get {
                return ResourceManager.GetString("PreviousContracts", resourceCulture);
            }
        }
        
        internal static string PreviousDay {
            get {
                return ResourceManager.GetString("PreviousDay", resourceCulture);
            }
        }
        
        internal static string PreviousWeek {
            get {
                return ResourceManager.GetString("PreviousWeek", resourceCulture);
            }
        }
        
        internal static string Price {
            get {
                return ResourceManager.GetString("Price", resourceCulture);
            }
        }
        
        internal static string Privacy_policy {
            get {
                return ResourceManager.GetString("Privacy_policy", resourceCulture);
            }
        }
        
        internal static string Privacy_statement {
            get {
                return ResourceManager.GetString("Privacy_statement", resourceCulture);
            }
        }
        
        internal static string PrivacyNotice {
            get {
                return ResourceManager.GetString("PrivacyNotice", resourceCulture);
            }
        }
        
        internal static string PrivacyPolicyAlert {
            get {
                return ResourceManager.GetString("PrivacyPolicyAlert", resourceCulture);
            }
        }
        
        internal static string PrivacyPolicyConsentPL {
            get {
                return ResourceManager.GetString("PrivacyPolicyConsentPL", resourceCulture);
            }
        }
        
        internal static string PrivacyPolicyNl {
            get {
                return ResourceManager.GetString("PrivacyPolicyNl", resourceCulture);
            }
        }
        
        internal static string PrivacyPolicyPL_1 {
            get {
                return ResourceManager.GetString("PrivacyPolicyPL_1", resourceCulture);
            }
        }
        
        internal static string PrivacyPolicyPL_2 {
            get {
                return ResourceManager.GetString("PrivacyPolicyPL_2", resourceCulture);
            }
        }
        
        internal static string PrivacyPolicyPL_3 {
            get {
                return ResourceManager.GetString("PrivacyPolicyPL_3", resourceCulture);
            }
        }
        
        internal static string PrivacyPolicyUS {
            get {
                return ResourceManager.GetString("PrivacyPolicyUS", resourceCulture);
            }
        }
        
        internal static string processing_of_my_data {
            get {
                return ResourceManager.GetString("processing_of_my_data", resourceCulture);
            }
        }
        
        internal static string Profile_BranchName {
            get {
                return ResourceManager.GetString("Profile_BranchName", resourceCulture);
            }
        }
        
        internal static string Profile_maintenance {
            get {
                return ResourceManager.GetString("Profile_maintenance", resourceCulture);
            }
        }
        
        internal static string ProfileNotLinkedErrorMessage {
            get {
                return ResourceManager.GetString("ProfileNotLinkedErrorMessage", resourceCulture);
            }
        }
        
        internal static string ProfileNotUpdated {
            get {
                return ResourceManager.GetString("ProfileNotUpdated", resourceCulture);
            }
        }
        
        internal static string ProfileUpdated {
            get {
                return ResourceManager.GetString("ProfileUpdated", resourceCulture);
            }
        }
        
        internal static string Project {
            get {
                return ResourceManager.GetString("Project", resourceCulture);
            }
        }
        
        internal static string ProjectRequired {
            get {
                return ResourceManager.GetString("ProjectRequired", resourceCulture);
            }
        }
        
        internal static string ProtectedCategory {
            get {
                return ResourceManager.GetString("ProtectedCategory", resourceCulture);
            }
        }
        
        internal static string Province {
            get {
                return ResourceManager.GetString("Province", resourceCulture);
            }
        }
        
        internal static string ProvisionsConsentPL {
            get {
                return ResourceManager.GetString("ProvisionsConsentPL", resourceCulture);
            }
        }
        
        internal static string PublicationDates {
            get {
                return ResourceManager.GetString("PublicationDates", resourceCulture);
            }
        }
        
        internal static string Quantity {
            get {
                return ResourceManager.GetString("Quantity", resourceCulture);
            }
        }
        
        internal static string QuestionIsMandatory {
            get {
                return ResourceManager.GetString("QuestionIsMandatory", resourceCulture);
            }
        }
        
        internal static string QuickApply {
            get {
                return ResourceManager.GetString("QuickApply", resourceCulture);
            }
        }
        
        internal static string rdbDegreeRecognizedDisabilityAsce {
            get {
                return ResourceManager.GetString("rdbDegreeRecognizedDisabilityAsce", resourceCulture);
            }
        }
        
        internal static string rdbDegreeRecognizedDisabilityAsceInfo {
            get {
                return ResourceManager.GetString("rdbDegreeRecognizedDisabilityAsceInfo", resourceCulture);
            }
        }
        
        internal static string rdbDegreeRecognizedDisabilityDesc {
            get {
                return ResourceManager.GetString("rdbDegreeRecognizedDisabilityDesc", resourceCulture);
            }
        }
        
        internal static string rdbDegreeRecognizedDisabilityDescInfo {
            get {
                return ResourceManager.GetString("rdbDegreeRecognizedDisabilityDescInfo", resourceCulture);
            }
        }
        
        internal static string rdbDescDisabilityDegree1 {
            get {
                return ResourceManager.GetString("rdbDescDisabilityDegree1", resourceCulture);
            }
        }
        
        internal static string rdbDescDisabilityDegree2 {
            get {
                return ResourceManager.GetString("rdbDescDisabilityDegree2", resourceCulture);
            }
        }
        
        internal static string rdbDisabilityDegree {
            get {
                return ResourceManager.GetString("rdbDisabilityDegree", resourceCulture);
            }
        }
        
        internal static string rdbFamilySituationId {
            get {
                return ResourceManager.GetString("rdbFamilySituationId", resourceCulture);
            }
        }
        
        internal static string ReadLess {
            get {
                return ResourceManager.GetString("ReadLess", resourceCulture);
            }
        }
        
        internal static string ReadMore {
            get {
                return ResourceManager.GetString("ReadMore", resourceCulture);
            }
        }
        
        internal static string ReceiveInfoConsentPL {
            get {
                return ResourceManager.GetString("ReceiveInfoConsentPL", resourceCulture);
            }
        }
        
        internal static string RecentJobText {
            get {
                return ResourceManager.GetString("RecentJobText", resourceCulture);
            }
        }
        
        internal static string RecommendedHeader {
            get {
                return ResourceManager.GetString("RecommendedHeader", resourceCulture);
            }
        }
        
        internal static string Recruiter {
            get {
                return ResourceManager.GetString("Recruiter", resourceCulture);
            }
        }
        
        internal static string Refer {
            get {
                return ResourceManager.GetString("Refer", resourceCulture);
            }
        }
        
        internal static string Refer_friend {
            get {
                return ResourceManager.GetString("Refer_friend", resourceCulture);
            }
        }
        
        internal static string ReferAFriend {
            get {
                return ResourceManager.GetString("ReferAFriend", resourceCulture);
            }
        }
        
        internal static string ReferalEmail {
            get {
                return ResourceManager.GetString("ReferalEmail", resourceCulture);
            }
        }
        
        internal static string ReferAndEarn {
            get {
                return ResourceManager.GetString("ReferAndEarn", resourceCulture);
            }
        }
        
        internal static string ReferFriendsEarn {
            get {
                return ResourceManager.GetString("ReferFriendsEarn", resourceCulture);
            }
        }
        
        internal static string Referrals {
            get {
                return ResourceManager.GetString("Referrals", resourceCulture);
            }
        }
        
        internal static string ReferralsFound {
            get {
                return ResourceManager.GetString("ReferralsFound", resourceCulture);
            }
        }
        
        internal static string ReferredOn {
            get {
                return ResourceManager.GetString("ReferredOn", resourceCulture);
            }
        }
        
        internal static string ReferrelDescription {
            get {
                return ResourceManager.GetString("ReferrelDescription", resourceCulture);
            }
        }
        
        internal static string ReferSuccessMsg {
            get {
                return ResourceManager.GetString("ReferSuccessMsg", resourceCulture);
            }
        }
        
        internal static string RegexValidation {
            get {
                return ResourceManager.GetString("RegexValidation", resourceCulture);
            }
        }
        
        internal static string RegisteredInfoErrorMessage {
            get {
                return ResourceManager.GetString("RegisteredInfoErrorMessage", resourceCulture);
            }
        }
        
        internal static string RegistrationErrorMessage_300_ES {
            get {
                return ResourceManager.GetString("RegistrationErrorMessage_300_ES", resourceCulture);
            }
        }
        
        internal static string RegistrationErrorMessage_300_NL {
            get {
                return ResourceManager.GetString("RegistrationErrorMessage_300_NL", resourceCulture);
            }
        }
        
        internal static string RegistrationErrorMessage_300_PL {
            get {
                return ResourceManager.GetString("RegistrationErrorMessage_300_PL", resourceCulture);
            }
        }
        
        internal static string RegistrationErrorMessage_406_ES {
            get {
                return ResourceManager.GetString("RegistrationErrorMessage_406_ES", resourceCulture);
            }
        }
        
        internal static string RegistrationErrorMessage_406_NL {
            get {
                return ResourceManager.GetString("RegistrationErrorMessage_406_NL", resourceCulture);
            }
        }
        
        internal static string RegistrationErrorMessage_406_PL {
            get {
                return ResourceManager.GetString("RegistrationErrorMessage_406_PL", resourceCulture);
            }
        }
        
        internal static string RegistrationErrorMessage_409_ES {
            get {
                return ResourceManager.GetString("RegistrationErrorMessage_409_ES", resourceCulture);
            }
        }
        
        internal static string RegistrationErrorMessage_409_NL {
            get {
                return ResourceManager.GetString("RegistrationErrorMessage_409_NL", resourceCulture);
            }
        }
        
        internal static string RegistrationErrorMessage_409_PL {
            get {
                return ResourceManager.GetString("RegistrationErrorMessage_409_PL", resourceCulture);
            }
        }
        
        internal static string RegistrationErrorMessage_417_ES {
            get {
                return ResourceManager.GetString("RegistrationErrorMessage_417_ES", resourceCulture);
            }
        }
        
        internal static string Rejected {
            get {
                return ResourceManager.GetString("Rejected", resourceCulture);
            }
        }
        
        internal static string RejectedHoursMessage {
            get {
                return ResourceManager.GetString("RejectedHoursMessage", resourceCulture);
            }
        }
        
        internal static string Reload {
            get {
                return ResourceManager.GetString("Reload", resourceCulture);
            }
        }
        
        internal static string RemainingLeavesMessage {
            get {
                return ResourceManager.GetString("RemainingLeavesMessage", resourceCulture);
            }
        }
        
        internal static string RemainingVacationDays {
            get {
                return ResourceManager.GetString("RemainingVacationDays", resourceCulture);
            }
        }
        
        internal static string RemainingVacationHours {
            get {
                return ResourceManager.GetString("RemainingVacationHours", resourceCulture);
            }
        }
        
        internal static string RemoteJobs {
            get {
                return ResourceManager.GetString("RemoteJobs", resourceCulture);
            }
        }
        
        internal static string RemoveHours {
            get {
                return ResourceManager.GetString("RemoveHours", resourceCulture);
            }
        }
        
        internal static string RequiredField {
            get {
                return ResourceManager.GetString("RequiredField", resourceCulture);
            }
        }
        
        internal static string resCA {
            get {
                return ResourceManager.GetString("resCA", resourceCulture);
            }
        }
        
        internal static string Reservations {
            get {
                return ResourceManager.GetString("Reservations", resourceCulture);
            }
        }
        
        internal static string Reset {
            get {
                return ResourceManager.GetString("Reset", resourceCulture);
            }
        }
        
        internal static string resItaly {
            get {
                return ResourceManager.GetString("resItaly", resourceCulture);
            }
        }
        
        internal static string resNetherlands {
            get {
                return ResourceManager.GetString("resNetherlands", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryBASE_RATE {
            get {
                return ResourceManager.GetString("ResPlSalaryBASE_RATE", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryCP_NAME {
            get {
                return ResourceManager.GetString("ResPlSalaryCP_NAME", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryCP_NIP {
            get {
                return ResourceManager.GetString("ResPlSalaryCP_NIP", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryEMPLOYEE {
            get {
                return ResourceManager.GetString("ResPlSalaryEMPLOYEE", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_1 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_1", resourceCulture);
            }
        }
        
        internal static string ResPlSalaryPL_UoP_10 {
            get {
                return ResourceManager.GetString("ResPlSalaryPL_UoP_10", resourceCulture);
            }
        }
    }
}
