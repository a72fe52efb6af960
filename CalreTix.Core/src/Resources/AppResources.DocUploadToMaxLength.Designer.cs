namespace CalreTix.Core.Resources {
    public partial class AppResources {

        public static string DocUploadSelect {
            get {
                return ResourceManager.GetString("DocUploadSelect", resourceCulture);
            }
        }

        public static string DocUploadSuccess {
            get {
                return ResourceManager.GetString("DocUploadSuccess", resourceCulture);
            }
        }

        public static string Done {
            get {
                return ResourceManager.GetString("Done", resourceCulture);
            }
        }

        public static string DontAllow {
            get {
                return ResourceManager.GetString("DontAllow", resourceCulture);
            }
        }

        public static string Download {
            get {
                return ResourceManager.GetString("Download", resourceCulture);
            }
        }

        public static string DownloadErrorMsg {
            get {
                return ResourceManager.GetString("DownloadErrorMsg", resourceCulture);
            }
        }

        public static string DownloadErrorTitle {
            get {
                return ResourceManager.GetString("DownloadErrorTitle", resourceCulture);
            }
        }

        public static string dtpBirth {
            get {
                return ResourceManager.GetString("dtpBirth", resourceCulture);
            }
        }

        public static string dtpDateGeographicalMobility {
            get {
                return ResourceManager.GetString("dtpDateGeographicalMobility", resourceCulture);
            }
        }

        public static string dtpEntryDateCountry {
            get {
                return ResourceManager.GetString("dtpEntryDateCountry", resourceCulture);
            }
        }

        public static string Duration {
            get {
                return ResourceManager.GetString("Duration", resourceCulture);
            }
        }

        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }

        public static string EditDetails {
            get {
                return ResourceManager.GetString("EditDetails", resourceCulture);
            }
        }

        public static string EditExpenseDetails {
            get {
                return ResourceManager.GetString("EditExpenseDetails", resourceCulture);
            }
        }

        public static string EditHours {
            get {
                return ResourceManager.GetString("EditHours", resourceCulture);
            }
        }

        public static string EditTimesheet {
            get {
                return ResourceManager.GetString("EditTimesheet", resourceCulture);
            }
        }

        public static string Education {
            get {
                return ResourceManager.GetString("Education", resourceCulture);
            }
        }

        public static string EducationMandatory {
            get {
                return ResourceManager.GetString("EducationMandatory", resourceCulture);
            }
        }

        public static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }

        public static string EmailAddress {
            get {
                return ResourceManager.GetString("EmailAddress", resourceCulture);
            }
        }

        public static string EmailAddress_ {
            get {
                return ResourceManager.GetString("EmailAddress*", resourceCulture);
            }
        }

        public static string EmailValid {
            get {
                return ResourceManager.GetString("EmailValid", resourceCulture);
            }
        }

        public static string EmploymentType {
            get {
                return ResourceManager.GetString("EmploymentType", resourceCulture);
            }
        }

        public static string EnableNotifications {
            get {
                return ResourceManager.GetString("EnableNotifications", resourceCulture);
            }
        }

        public static string EndDate {
            get {
                return ResourceManager.GetString("EndDate", resourceCulture);
            }
        }

        public static string EndTime {
            get {
                return ResourceManager.GetString("EndTime", resourceCulture);
            }
        }

        public static string EndTimeCannotBeBeforeStartTime {
            get {
                return ResourceManager.GetString("EndTimeCannotBeBeforeStartTime", resourceCulture);
            }
        }

        public static string EndTimeCannotBeTheSameAsStartTime {
            get {
                return ResourceManager.GetString("EndTimeCannotBeTheSameAsStartTime", resourceCulture);
            }
        }

        public static string EndTimeIsRequired {
            get {
                return ResourceManager.GetString("EndTimeIsRequired", resourceCulture);
            }
        }

        public static string EnterYourPinCode {
            get {
                return ResourceManager.GetString("EnterYourPinCode", resourceCulture);
            }
        }

        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }

        public static string ErrorDescription {
            get {
                return ResourceManager.GetString("ErrorDescription", resourceCulture);
            }
        }

        public static string ErrorHeader {
            get {
                return ResourceManager.GetString("ErrorHeader", resourceCulture);
            }
        }

        public static string ErrorText {
            get {
                return ResourceManager.GetString("ErrorText", resourceCulture);
            }
        }

        public static string ESignDescription {
            get {
                return ResourceManager.GetString("ESignDescription", resourceCulture);
            }
        }

        public static string ESignInfo {
            get {
                return ResourceManager.GetString("ESignInfo", resourceCulture);
            }
        }

        public static string Euro {
            get {
                return ResourceManager.GetString("Euro", resourceCulture);
            }
        }

        public static string Exit {
            get {
                return ResourceManager.GetString("Exit", resourceCulture);
            }
        }

        public static string ConfirmExit {
            get {
                return ResourceManager.GetString("ConfirmExit", resourceCulture);
            }
        }

        public static string ConfirmLogout {
            get {
                return ResourceManager.GetString("ConfirmLogout", resourceCulture);
            }
        }

        public static string ExpandAll {
            get {
                return ResourceManager.GetString("ExpandAll", resourceCulture);
            }
        }

        public static string ExpenseAlert {
            get {
                return ResourceManager.GetString("ExpenseAlert", resourceCulture);
            }
        }

        public static string ExpenseDelete {
            get {
                return ResourceManager.GetString("ExpenseDelete", resourceCulture);
            }
        }

        public static string ExpenseDeleteHeader {
            get {
                return ResourceManager.GetString("ExpenseDeleteHeader", resourceCulture);
            }
        }

        public static string ExpenseDetails {
            get {
                return ResourceManager.GetString("ExpenseDetails", resourceCulture);
            }
        }

        public static string ExpenseFilter {
            get {
                return ResourceManager.GetString("ExpenseFilter", resourceCulture);
            }
        }

        public static string Expenses {
            get {
                return ResourceManager.GetString("Expenses", resourceCulture);
            }
        }

        public static string ExpenseSaved {
            get {
                return ResourceManager.GetString("ExpenseSaved", resourceCulture);
            }
        }

        public static string ExpensesDashboard {
            get {
                return ResourceManager.GetString("ExpensesDashboard", resourceCulture);
            }
        }

        public static string ExpenseSearchHint {
            get {
                return ResourceManager.GetString("ExpenseSearchHint", resourceCulture);
            }
        }

        public static string ExpenseSubmitted {
            get {
                return ResourceManager.GetString("ExpenseSubmitted", resourceCulture);
            }
        }

        public static string ExpenseSuccess {
            get {
                return ResourceManager.GetString("ExpenseSuccess", resourceCulture);
            }
        }

        public static string Experience {
            get {
                return ResourceManager.GetString("Experience", resourceCulture);
            }
        }

        public static string ExperienceLevel {
            get {
                return ResourceManager.GetString("ExperienceLevel", resourceCulture);
            }
        }

        public static string FailedText {
            get {
                return ResourceManager.GetString("FailedText", resourceCulture);
            }
        }

        public static string FaqMenuDescription {
            get {
                return ResourceManager.GetString("FaqMenuDescription", resourceCulture);
            }
        }

        public static string FaqMenuTitle {
            get {
                return ResourceManager.GetString("FaqMenuTitle", resourceCulture);
            }
        }

        public static string featureResource {
            get {
                return ResourceManager.GetString("featureResource", resourceCulture);
            }
        }

        public static string Feedback {
            get {
                return ResourceManager.GetString("Feedback", resourceCulture);
            }
        }

        public static string FeedbackContact {
            get {
                return ResourceManager.GetString("FeedbackContact", resourceCulture);
            }
        }

        public static string FeedbackDescription {
            get {
                return ResourceManager.GetString("FeedbackDescription", resourceCulture);
            }
        }

        public static string FeedbackEditHintText {
            get {
                return ResourceManager.GetString("FeedbackEditHintText", resourceCulture);
            }
        }

        public static string FeedbackSubmit {
            get {
                return ResourceManager.GetString("FeedbackSubmit", resourceCulture);
            }
        }

        public static string FeedbackSuccess {
            get {
                return ResourceManager.GetString("FeedbackSuccess", resourceCulture);
            }
        }

        public static string FeedbackSupport {
            get {
                return ResourceManager.GetString("FeedbackSupport", resourceCulture);
            }
        }

        public static string FeedbackTypeHintText {
            get {
                return ResourceManager.GetString("FeedbackTypeHintText", resourceCulture);
            }
        }

        public static string File {
            get {
                return ResourceManager.GetString("File", resourceCulture);
            }
        }

        public static string FileDetails {
            get {
                return ResourceManager.GetString("FileDetails", resourceCulture);
            }
        }

        public static string FileNotSupported {
            get {
                return ResourceManager.GetString("FileNotSupported", resourceCulture);
            }
        }

        public static string FileSizeExceedMessage {
            get {
                return ResourceManager.GetString("FileSizeExceedMessage", resourceCulture);
            }
        }

        public static string FileSizeExceeds {
            get {
                return ResourceManager.GetString("FileSizeExceeds", resourceCulture);
            }
        }

        public static string FillMandatoryFields {
            get {
                return ResourceManager.GetString("FillMandatoryFields", resourceCulture);
            }
        }

        public static string filter {
            get {
                return ResourceManager.GetString("filter", resourceCulture);
            }
        }

        public static string filterjob {
            get {
                return ResourceManager.GetString("filterjob", resourceCulture);
            }
        }

        public static string FilterJobs {
            get {
                return ResourceManager.GetString("FilterJobs", resourceCulture);
            }
        }

        public static string findajob {
            get {
                return ResourceManager.GetString("findajob", resourceCulture);
            }
        }

        public static string FindDistance {
            get {
                return ResourceManager.GetString("FindDistance", resourceCulture);
            }
        }

        public static string FindTheJobThatSuits {
            get {
                return ResourceManager.GetString("FindTheJobThatSuits", resourceCulture);
            }
        }

        public static string FirstGreaterThanSecond {
            get {
                return ResourceManager.GetString("FirstGreaterThanSecond", resourceCulture);
            }
        }

        public static string FirstName {
            get {
                return ResourceManager.GetString("FirstName", resourceCulture);
            }
        }

        public static string FirstName_ {
            get {
                return ResourceManager.GetString("FirstName*", resourceCulture);
            }
        }

        public static string FirstNameRequired {
            get {
                return ResourceManager.GetString("FirstNameRequired", resourceCulture);
            }
        }

        public static string For {
            get {
                return ResourceManager.GetString("For", resourceCulture);
            }
        }

        public static string ForgotPassword {
            get {
                return ResourceManager.GetString("ForgotPassword", resourceCulture);
            }
        }

        public static string ForgotPIN {
            get {
                return ResourceManager.GetString("ForgotPIN", resourceCulture);
            }
        }

        public static string ForgotPinCode {
            get {
                return ResourceManager.GetString("ForgotPinCode", resourceCulture);
            }
        }

        public static string ForgotPinCodeDescription {
            get {
                return ResourceManager.GetString("ForgotPinCodeDescription", resourceCulture);
            }
        }

        public static string FridayShort {
            get {
                return ResourceManager.GetString("FridayShort", resourceCulture);
            }
        }

        public static string From {
            get {
                return ResourceManager.GetString("From", resourceCulture);
            }
        }

        public static string From_mandatory {
            get {
                return ResourceManager.GetString("From_mandatory", resourceCulture);
            }
        }

        public static string GetStarted {
            get {
                return ResourceManager.GetString("GetStarted", resourceCulture);
            }
        }

        public static string Goodafternoon {
            get {
                return ResourceManager.GetString("Goodafternoon", resourceCulture);
            }
        }

        public static string Goodevening {
            get {
                return ResourceManager.GetString("Goodevening", resourceCulture);
            }
        }

        public static string Goodmorning {
            get {
                return ResourceManager.GetString("Goodmorning", resourceCulture);
            }
        }

        public static string Goodnight {
            get {
                return ResourceManager.GetString("Goodnight", resourceCulture);
            }
        }

        public static string GoToHomescreen {
            get {
                return ResourceManager.GetString("GoToHomescreen", resourceCulture);
            }
        }

        public static string GoToManpowerWebsite {
            get {
                return ResourceManager.GetString("GoToManpowerWebsite", resourceCulture);
            }
        }

        public static string Graduated {
            get {
                return ResourceManager.GetString("Graduated", resourceCulture);
            }
        }

        public static string GreatThanZero {
            get {
                return ResourceManager.GetString("GreatThanZero", resourceCulture);
            }
        }

        public static string gross {
            get {
                return ResourceManager.GetString("gross", resourceCulture);
            }
        }

        public static string hdnDMSContractAssignments {
            get {
                return ResourceManager.GetString("hdnDMSContractAssignments", resourceCulture);
            }
        }

        public static string hdnDMSOffice {
            get {
                return ResourceManager.GetString("hdnDMSOffice", resourceCulture);
            }
        }

        public static string hdnDMSProfile {
            get {
                return ResourceManager.GetString("hdnDMSProfile", resourceCulture);
            }
        }

        public static string hdnPersonalContactLineNo {
            get {
                return ResourceManager.GetString("hdnPersonalContactLineNo", resourceCulture);
            }
        }

        public static string hdnRelationType {
            get {
                return ResourceManager.GetString("hdnRelationType", resourceCulture);
            }
        }

        public static string hdrAddAddress {
            get {
                return ResourceManager.GetString("hdrAddAddress", resourceCulture);
            }
        }

        public static string hdrAddEmergencyContact {
            get {
                return ResourceManager.GetString("hdrAddEmergencyContact", resourceCulture);
            }
        }

        public static string hdrAddress {
            get {
                return ResourceManager.GetString("hdrAddress", resourceCulture);
            }
        }

        public static string hdrAncestors {
            get {
                return ResourceManager.GetString("hdrAncestors", resourceCulture);
            }
        }

        public static string hdrBankDetails {
            get {
                return ResourceManager.GetString("hdrBankDetails", resourceCulture);
            }
        }

        public static string hdrContactInfo {
            get {
                return ResourceManager.GetString("hdrContactInfo", resourceCulture);
            }
        }

        public static string hdrContractInfo {
            get {
                return ResourceManager.GetString("hdrContractInfo", resourceCulture);
            }
        }

        public static string hdrDescendents {
            get {
                return ResourceManager.GetString("hdrDescendents", resourceCulture);
            }
        }

        public static string hdrEditContactInfo {
            get {
                return ResourceManager.GetString("hdrEditContactInfo", resourceCulture);
            }
        }

        public static string hdrEditPersonalInfo {
            get {
                return ResourceManager.GetString("hdrEditPersonalInfo", resourceCulture);
            }
        }

        public static string hdrEducation {
            get {
                return ResourceManager.GetString("hdrEducation", resourceCulture);
            }
        }

        public static string hdrEmergencyContact {
            get {
                return ResourceManager.GetString("hdrEmergencyContact", resourceCulture);
            }
        }

        public static string hdrFamilySituation {
            get {
                return ResourceManager.GetString("hdrFamilySituation", resourceCulture);
            }
        }

        public static string hdrGeneralInfo {
            get {
                return ResourceManager.GetString("hdrGeneralInfo", resourceCulture);
            }
        }

        public static string hdrMyDocuments {
            get {
                return ResourceManager.GetString("hdrMyDocuments", resourceCulture);
            }
        }

        public static string hdrOtherInfo {
            get {
                return ResourceManager.GetString("hdrOtherInfo", resourceCulture);
            }
        }

        public static string hdrPayrollTax {
            get {
                return ResourceManager.GetString("hdrPayrollTax", resourceCulture);
            }
        }

        public static string hdrPayrollTaxDetails {
            get {
                return ResourceManager.GetString("hdrPayrollTaxDetails", resourceCulture);
            }
        }

        public static string hdrPersonalInfo {
            get {
                return ResourceManager.GetString("hdrPersonalInfo", resourceCulture);
            }
        }

        public static string hdrRecuritmentInfo {
            get {
                return ResourceManager.GetString("hdrRecuritmentInfo", resourceCulture);
            }
        }

        public static string hdrUploadBankAccountCertificate {
            get {
                return ResourceManager.GetString("hdrUploadBankAccountCertificate", resourceCulture);
            }
        }

        public static string hdrUploadDNIBack {
            get {
                return ResourceManager.GetString("hdrUploadDNIBack", resourceCulture);
            }
        }

        public static string hdrUploadDNIFront {
            get {
                return ResourceManager.GetString("hdrUploadDNIFront", resourceCulture);
            }
        }

        public static string hdrUploadLaboralFile {
            get {
                return ResourceManager.GetString("hdrUploadLaboralFile", resourceCulture);
            }
        }

        public static string hdrUploadPhoto {
            get {
                return ResourceManager.GetString("hdrUploadPhoto", resourceCulture);
            }
        }

        public static string hdrUploadSSN {
            get {
                return ResourceManager.GetString("hdrUploadSSN", resourceCulture);
            }
        }

        public static string HelpUsIdentifyYou {
            get {
                return ResourceManager.GetString("HelpUsIdentifyYou", resourceCulture);
            }
        }

        public static string Here {
            get {
                return ResourceManager.GetString("Here", resourceCulture);
            }
        }

        public static string HintPayroll {
            get {
                return ResourceManager.GetString("HintPayroll", resourceCulture);
            }
        }

        public static string Home {
            get {
                return ResourceManager.GetString("Home", resourceCulture);
            }
        }

        public static string HourLongText {
            get {
                return ResourceManager.GetString("HourLongText", resourceCulture);
            }
        }

        public static string Hours {
            get {
                return ResourceManager.GetString("Hours", resourceCulture);
            }
        }

        public static string HoursHigh {
            get {
                return ResourceManager.GetString("HoursHigh", resourceCulture);
            }
        }

        public static string HourShortText {
            get {
                return ResourceManager.GetString("HourShortText", resourceCulture);
            }
        }

        public static string HoursLongText {
            get {
                return ResourceManager.GetString("HoursLongText", resourceCulture);
            }
        }

        public static string HoursShortText {
            get {
                return ResourceManager.GetString("HoursShortText", resourceCulture);
            }
        }

        public static string HoursSummary {
            get {
                return ResourceManager.GetString("HoursSummary", resourceCulture);
            }
        }

        public static string HourTypeRequired {
            get {
                return ResourceManager.GetString("HourTypeRequired", resourceCulture);
            }
        }

        public static string HowManyHoursAndMinutes {
            get {
                return ResourceManager.GetString("HowManyHoursAndMinutes", resourceCulture);
            }
        }

        public static string IconNoResume {
            get {
                return ResourceManager.GetString("IconNoResume", resourceCulture);
            }
        }

        public static string IconResume {
            get {
                return ResourceManager.GetString("IconResume", resourceCulture);
            }
        }

        public static string Id {
            get {
                return ResourceManager.GetString("Id", resourceCulture);
            }
        }

        public static string Id_mandatory {
            get {
                return ResourceManager.GetString("Id_mandatory", resourceCulture);
            }
        }

        public static string IdType {
            get {
                return ResourceManager.GetString("IdType", resourceCulture);
            }
        }

        public static string IdType_mandatory {
            get {
                return ResourceManager.GetString("IdType_mandatory", resourceCulture);
            }
        }

        public static string InactiveDetails {
            get {
                return ResourceManager.GetString("InactiveDetails", resourceCulture);
            }
        }

        public static string InactiveHeader {
            get {
                return ResourceManager.GetString("InactiveHeader", resourceCulture);
            }
        }

        public static string Incoming {
            get {
                return ResourceManager.GetString("Incoming", resourceCulture);
            }
        }

        public static string Industries {
            get {
                return ResourceManager.GetString("Industries", resourceCulture);
            }
        }

        public static string Initial {
            get {
                return ResourceManager.GetString("Initial", resourceCulture);
            }
        }

        public static string Institue_University {
            get {
                return ResourceManager.GetString("Institue_University", resourceCulture);
            }
        }

        public static string Institue_University_Mandatory {
            get {
                return ResourceManager.GetString("Institue_University_Mandatory", resourceCulture);
            }
        }

        public static string InvalidFileType {
            get {
                return ResourceManager.GetString("InvalidFileType", resourceCulture);
            }
        }

        public static string InvalidLocation {
            get {
                return ResourceManager.GetString("InvalidLocation", resourceCulture);
            }
        }

        public static string InvalidFirstName {
            get {
                return ResourceManager.GetString("InvalidFirstName", resourceCulture);
            }
        }

        public static string InvalidLastName {
            get {
                return ResourceManager.GetString("InvalidLastName", resourceCulture);
            }
        }

        public static string IsItDescription {
            get {
                return ResourceManager.GetString("IsItDescription", resourceCulture);
            }
        }

        public static string job_title_key_word_industry {
            get {
                return ResourceManager.GetString("job_title_key_word_industry", resourceCulture);
            }
        }

        public static string JobApplicationSent {
            get {
                return ResourceManager.GetString("JobApplicationSent", resourceCulture);
            }
        }

        public static string JobApply {
            get {
                return ResourceManager.GetString("JobApply", resourceCulture);
            }
        }

        public static string JobApplyDetailPage {
            get {
                return ResourceManager.GetString("JobApplyDetailPage", resourceCulture);
            }
        }

        public static string JobCompany {
            get {
                return ResourceManager.GetString("JobCompany", resourceCulture);
            }
        }

        public static string JobDescriptionTitle {
            get {
                return ResourceManager.GetString("JobDescriptionTitle", resourceCulture);
            }
        }

        public static string JobEducation {
            get {
                return ResourceManager.GetString("JobEducation", resourceCulture);
            }
        }

        public static string JobEmploymentFrom {
            get {
                return ResourceManager.GetString("JobEmploymentFrom", resourceCulture);
            }
        }

        public static string JobIndustry {
            get {
                return ResourceManager.GetString("JobIndustry", resourceCulture);
            }
        }

        public static string JobLocation {
            get {
                return ResourceManager.GetString("JobLocation", resourceCulture);
            }
        }

        public static string JobMoreDetails {
            get {
                return ResourceManager.GetString("JobMoreDetails", resourceCulture);
            }
        }

        public static string JobName {
            get {
                return ResourceManager.GetString("JobName", resourceCulture);
            }
        }

        public static string JobNew {
            get {
                return ResourceManager.GetString("JobNew", resourceCulture);
            }
        }

        public static string JobOfferDescription {
            get {
                return ResourceManager.GetString("JobOfferDescription", resourceCulture);
            }
        }

        public static string JobOfferHeader {
            get {
                return ResourceManager.GetString("JobOfferHeader", resourceCulture);
            }
        }

        public static string JobOfferOverlayDescription {
            get {
                return ResourceManager.GetString("JobOfferOverlayDescription", resourceCulture);
            }
        }

        public static string JobOfferOverlayHeader {
            get {
                return ResourceManager.GetString("JobOfferOverlayHeader", resourceCulture);
            }
        }

        public static string JobOfferType {
            get {
                return ResourceManager.GetString("JobOfferType", resourceCulture);
            }
        }

        public static string JobPostade {
            get {
                return ResourceManager.GetString("JobPostade", resourceCulture);
            }
        }

        public static string JobReference {
            get {
                return ResourceManager.GetString("JobReference", resourceCulture);
            }
        }

        public static string JobRequirmentsTitle {
            get {
                return ResourceManager.GetString("JobRequirmentsTitle", resourceCulture);
            }
        }

        public static string jobs_sorted_by {
            get {
                return ResourceManager.GetString("jobs_sorted_by", resourceCulture);
            }
        }

        public static string JobSalaryRate {
            get {
                return ResourceManager.GetString("JobSalaryRate", resourceCulture);
            }
        }

        public static string JobSearchDefaultNoDataMessage {
            get {
                return ResourceManager.GetString("JobSearchDefaultNoDataMessage", resourceCulture);
            }
        }

        public static string JobsForInSortedBy {
            get {
                return ResourceManager.GetString("JobsForInSortedBy", resourceCulture);
            }
        }

        public static string JobsForSortedBy {
            get {
                return ResourceManager.GetString("JobsForSortedBy", resourceCulture);
            }
        }

        public static string JobsSortedBy {
            get {
                return ResourceManager.GetString("JobsSortedBy", resourceCulture);
            }
        }

        public static string JobType {
            get {
                return ResourceManager.GetString("JobType", resourceCulture);
            }
        }

        public static string JobTypes {
            get {
                return ResourceManager.GetString("JobTypes", resourceCulture);
            }
        }

        public static string KillerQuestionIncorrect {
            get {
                return ResourceManager.GetString("KillerQuestionIncorrect", resourceCulture);
            }
        }

        public static string KOError {
            get {
                return ResourceManager.GetString("KOError", resourceCulture);
            }
        }

        public static string Languages {
            get {
                return ResourceManager.GetString("Languages", resourceCulture);
            }
        }

        public static string LastMonth {
            get {
                return ResourceManager.GetString("LastMonth", resourceCulture);
            }
        }

        public static string LastName {
            get {
                return ResourceManager.GetString("LastName", resourceCulture);
            }
        }

        public static string LastName_ {
            get {
                return ResourceManager.GetString("LastName*", resourceCulture);
            }
        }

        public static string LastNameRequired {
            get {
                return ResourceManager.GetString("LastNameRequired", resourceCulture);
            }
        }

        public static string LastQuarter {
            get {
                return ResourceManager.GetString("LastQuarter", resourceCulture);
            }
        }

        public static string LastWeek {
            get {
                return ResourceManager.GetString("LastWeek", resourceCulture);
            }
        }

        public static string LastYear {
            get {
                return ResourceManager.GetString("LastYear", resourceCulture);
            }
        }

        public static string lblAcquisitionPayement {
            get {
                return ResourceManager.GetString("lblAcquisitionPayement", resourceCulture);
            }
        }

        public static string lblAverage {
            get {
                return ResourceManager.GetString("lblAverage", resourceCulture);
            }
        }

        public static string lblBankAccount {
            get {
                return ResourceManager.GetString("lblBankAccount", resourceCulture);
            }
        }

        public static string lblBankAccountCertificate {
            get {
                return ResourceManager.GetString("lblBankAccountCertificate", resourceCulture);
            }
        }

        public static string lblBankAccountValidationError {
            get {
                return ResourceManager.GetString("lblBankAccountValidationError", resourceCulture);
            }
        }

        public static string lblChangeBankDetailsWarning {
            get {
                return ResourceManager.GetString("lblChangeBankDetailsWarning", resourceCulture);
            }
        }

        public static string lblCompress {
            get {
                return ResourceManager.GetString("lblCompress", resourceCulture);
            }
        }

        public static string lblCompressionPercentage {
            get {
                return ResourceManager.GetString("lblCompressionPercentage", resourceCulture);
            }
        }

        public static string lblCompressionWarningMessage {
            get {
                return ResourceManager.GetString("lblCompressionWarningMessage", resourceCulture);
            }
        }

        public static string lblCompressPhoto {
            get {
                return ResourceManager.GetString("lblCompressPhoto", resourceCulture);
            }
        }

        public static string lblDNIBack {
            get {
                return ResourceManager.GetString("lblDNIBack", resourceCulture);
            }
        }

        public static string lblDNIFront {
            get {
                return ResourceManager.GetString("lblDNIFront", resourceCulture);
            }
        }

        public static string lblEmergencyContact {
            get {
                return ResourceManager.GetString("lblEmergencyContact", resourceCulture);
            }
        }

        public static string lblFair {
            get {
                return ResourceManager.GetString("lblFair", resourceCulture);
            }
        }

        public static string lblFileSizeExceed {
            get {
                return ResourceManager.GetString("lblFileSizeExceed", resourceCulture);
            }
        }

        public static string lblFileSizeExceedWarningMessage {
            get {
                return ResourceManager.GetString("lblFileSizeExceedWarningMessage", resourceCulture);
            }
        }

        public static string lblGeographical {
            get {
                return ResourceManager.GetString("lblGeographical", resourceCulture);
            }
        }

        public static string lblGood {
            get {
                return ResourceManager.GetString("lblGood", resourceCulture);
            }
        }

        public static string lblLarge {
            get {
                return ResourceManager.GetString("lblLarge", resourceCulture);
            }
        }

        public static string lblLoboralFile {
            get {
                return ResourceManager.GetString("lblLoboralFile", resourceCulture);
            }
        }

        public static string lblLow {
            get {
                return ResourceManager.GetString("lblLow", resourceCulture);
            }
        }

        public static string lblMedium {
            get {
                return ResourceManager.GetString("lblMedium", resourceCulture);
            }
        }

        public static string lblPhoto {
            get {
                return ResourceManager.GetString("lblPhoto", resourceCulture);
            }
        }

        public static string lblPhotoSize {
            get {
                return ResourceManager.GetString("lblPhotoSize", resourceCulture);
            }
        }

        public static string lblSmall {
            get {
                return ResourceManager.GetString("lblSmall", resourceCulture);
            }
        }

        public static string lblSSN {
            get {
                return ResourceManager.GetString("lblSSN", resourceCulture);
            }
        }

        public static string lblSSNValidationError {
            get {
                return ResourceManager.GetString("lblSSNValidationError", resourceCulture);
            }
        }

        public static string Legal {
            get {
                return ResourceManager.GetString("Legal", resourceCulture);
            }
        }

        public static string LoadingMessage {
            get {
                return ResourceManager.GetString("LoadingMessage", resourceCulture);
            }
        }

        public static string Location {
            get {
                return ResourceManager.GetString("Location", resourceCulture);
            }
        }

        public static string Location_Zip {
            get {
                return ResourceManager.GetString("Location_Zip", resourceCulture);
            }
        }

        public static string LockedPinDescription {
            get {
                return ResourceManager.GetString("LockedPinDescription", resourceCulture);
            }
        }

        public static string LockedPinTitle {
            get {
                return ResourceManager.GetString("LockedPinTitle", resourceCulture);
            }
        }

        public static string LogIn {
            get {
                return ResourceManager.GetString("LogIn", resourceCulture);
            }
        }

        public static string LoginAnyway {
            get {
                return ResourceManager.GetString("LoginAnyway", resourceCulture);
            }
        }

        public static string LogInDescription {
            get {
                return ResourceManager.GetString("LogInDescription", resourceCulture);
            }
        }

        public static string LogInDescription2 {
            get {
                return ResourceManager.GetString("LogInDescription2", resourceCulture);
            }
        }

        public static string LogInDescriptionBold {
            get {
                return ResourceManager.GetString("LogInDescriptionBold", resourceCulture);
            }
        }

        public static string LogInExplainationDescription {
            get {
                return ResourceManager.GetString("LogInExplainationDescription", resourceCulture);
            }
        }

        public static string LogInExplainationDescriptionBold {
            get {
                return ResourceManager.GetString("LogInExplainationDescriptionBold", resourceCulture);
            }
        }

        public static string Logout {
            get {
                return ResourceManager.GetString("Logout", resourceCulture);
            }
        }

        public static string LogoutDescription {
            get {
                return ResourceManager.GetString("LogoutDescription", resourceCulture);
            }
        }

        public static string ManagementLevel {
            get {
                return ResourceManager.GetString("ManagementLevel", resourceCulture);
            }
        }

        public static string MandatoryInformation {
            get {
                return ResourceManager.GetString("MandatoryInformation", resourceCulture);
            }
        }

        public static string MandatoryKnockoutAnswer {
            get {
                return ResourceManager.GetString("MandatoryKnockoutAnswer", resourceCulture);
            }
        }

        public static string Manpower {
            get {
                return ResourceManager.GetString("Manpower", resourceCulture);
            }
        }

        public static string MaximumHours {
            get {
                return ResourceManager.GetString("MaximumHours", resourceCulture);
            }
        }

        public static string MaximumMinutes {
            get {
                return ResourceManager.GetString("MaximumMinutes", resourceCulture);
            }
        }

        public static string MaxLengthFailed {
            get {
                return ResourceManager.GetString("MaxLengthFailed", resourceCulture);
            }
        }
    }
}
