namespace CalreTix.Core.Resources {
    public partial class AppResources {
        
        public static string SelectTheWeekText {
            get {
                return ResourceManager.GetString("SelectTheWeekText", resourceCulture);
            }
        }
        
        public static string Sensitive_Data {
            get {
                return ResourceManager.GetString("Sensitive_Data", resourceCulture);
            }
        }
        
        public static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        public static string SettingsAndPreferences {
            get {
                return ResourceManager.GetString("SettingsAndPreferences", resourceCulture);
            }
        }
        
        public static string SettingsMenuDescription {
            get {
                return ResourceManager.GetString("SettingsMenuDescription", resourceCulture);
            }
        }
        
        public static string SetUpDate {
            get {
                return ResourceManager.GetString("SetUpDate", resourceCulture);
            }
        }
        
        public static string SetupDone {
            get {
                return ResourceManager.GetString("SetupDone", resourceCulture);
            }
        }
        
        public static string SetupDoneDescription {
            get {
                return ResourceManager.GetString("SetupDoneDescription", resourceCulture);
            }
        }
        
        public static string SetupDoneHeader {
            get {
                return ResourceManager.GetString("SetupDoneHeader", resourceCulture);
            }
        }
        
        public static string SetupDoneMessage {
            get {
                return ResourceManager.GetString("SetupDoneMessage", resourceCulture);
            }
        }
        
        public static string SetYourPinCode {
            get {
                return ResourceManager.GetString("SetYourPinCode", resourceCulture);
            }
        }
        
        public static string ShowDisabilityIcon {
            get {
                return ResourceManager.GetString("ShowDisabilityIcon", resourceCulture);
            }
        }
        
        public static string ShowHourEntriesUpdatedWarning {
            get {
                return ResourceManager.GetString("ShowHourEntriesUpdatedWarning", resourceCulture);
            }
        }
        
        public static string Sign {
            get {
                return ResourceManager.GetString("Sign", resourceCulture);
            }
        }
        
        public static string SignOutAndResetPin {
            get {
                return ResourceManager.GetString("SignOutAndResetPin", resourceCulture);
            }
        }
        
        public static string SignUp {
            get {
                return ResourceManager.GetString("SignUp", resourceCulture);
            }
        }
        
        public static string SorryNoResultsFound {
            get {
                return ResourceManager.GetString("SorryNoResultsFound", resourceCulture);
            }
        }
        
        public static string SortBy {
            get {
                return ResourceManager.GetString("SortBy", resourceCulture);
            }
        }
        
        public static string SortOrder {
            get {
                return ResourceManager.GetString("SortOrder", resourceCulture);
            }
        }
        
        public static string Specialization {
            get {
                return ResourceManager.GetString("Specialization", resourceCulture);
            }
        }
        
        public static string StandardApply {
            get {
                return ResourceManager.GetString("StandardApply", resourceCulture);
            }
        }
        
        public static string StartAndEndTime {
            get {
                return ResourceManager.GetString("StartAndEndTime", resourceCulture);
            }
        }
        
        public static string StartDate {
            get {
                return ResourceManager.GetString("StartDate", resourceCulture);
            }
        }
        
        public static string Starts {
            get {
                return ResourceManager.GetString("Starts", resourceCulture);
            }
        }
        
        public static string StartTime {
            get {
                return ResourceManager.GetString("StartTime", resourceCulture);
            }
        }
        
        public static string StartTimeIsRequired {
            get {
                return ResourceManager.GetString("StartTimeIsRequired", resourceCulture);
            }
        }
        
        public static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        public static string Street {
            get {
                return ResourceManager.GetString("Street", resourceCulture);
            }
        }
        
        public static string Submit {
            get {
                return ResourceManager.GetString("Submit", resourceCulture);
            }
        }
        
        public static string SubmitAddPayroll {
            get {
                return ResourceManager.GetString("SubmitAddPayroll", resourceCulture);
            }
        }
        
        public static string SubmitMoreFeedback {
            get {
                return ResourceManager.GetString("SubmitMoreFeedback", resourceCulture);
            }
        }
        
        public static string SubmitNewInformation {
            get {
                return ResourceManager.GetString("SubmitNewInformation", resourceCulture);
            }
        }
        
        public static string SubmitNIF {
            get {
                return ResourceManager.GetString("SubmitNIF", resourceCulture);
            }
        }
        
        public static string Submitted {
            get {
                return ResourceManager.GetString("Submitted", resourceCulture);
            }
        }
        
        public static string Submitting {
            get {
                return ResourceManager.GetString("Submitting", resourceCulture);
            }
        }
        
        public static string Success {
            get {
                return ResourceManager.GetString("Success", resourceCulture);
            }
        }
        
        public static string SuccessText {
            get {
                return ResourceManager.GetString("SuccessText", resourceCulture);
            }
        }
        
        public static string SundayShort {
            get {
                return ResourceManager.GetString("SundayShort", resourceCulture);
            }
        }
        
        public static string TakeAPhoto {
            get {
                return ResourceManager.GetString("TakeAPhoto", resourceCulture);
            }
        }
        
        public static string TakePhoto {
            get {
                return ResourceManager.GetString("TakePhoto", resourceCulture);
            }
        }
        
        public static string LimitExceededDescription {
            get {
                return ResourceManager.GetString("LimitExceededDescription", resourceCulture);
            }
        }
        
        public static string TaskRequired {
            get {
                return ResourceManager.GetString("TaskRequired", resourceCulture);
            }
        }
        
        public static string TaxDetailsNotAvab {
            get {
                return ResourceManager.GetString("TaxDetailsNotAvab", resourceCulture);
            }
        }
        
        public static string TermsAndCondition {
            get {
                return ResourceManager.GetString("TermsAndCondition", resourceCulture);
            }
        }
        
        public static string TermsCondationPL_1 {
            get {
                return ResourceManager.GetString("TermsCondationPL_1", resourceCulture);
            }
        }
        
        public static string TermsCondationPL_2 {
            get {
                return ResourceManager.GetString("TermsCondationPL_2", resourceCulture);
            }
        }
        
        public static string TermsCondationPL_3 {
            get {
                return ResourceManager.GetString("TermsCondationPL_3", resourceCulture);
            }
        }
        
        public static string Thankyou {
            get {
                return ResourceManager.GetString("Thankyou", resourceCulture);
            }
        }
        
        public static string ThisAndLast2Weeks {
            get {
                return ResourceManager.GetString("ThisAndLast2Weeks", resourceCulture);
            }
        }
        
        public static string ThisAndLastMonth {
            get {
                return ResourceManager.GetString("ThisAndLastMonth", resourceCulture);
            }
        }
        
        public static string ThisAndLastQuarter {
            get {
                return ResourceManager.GetString("ThisAndLastQuarter", resourceCulture);
            }
        }
        
        public static string ThisAndLastWeek {
            get {
                return ResourceManager.GetString("ThisAndLastWeek", resourceCulture);
            }
        }
        
        public static string ThisAndLastYear {
            get {
                return ResourceManager.GetString("ThisAndLastYear", resourceCulture);
            }
        }
        
        public static string ThisMonth {
            get {
                return ResourceManager.GetString("ThisMonth", resourceCulture);
            }
        }
        
        public static string ThisMonthText {
            get {
                return ResourceManager.GetString("ThisMonthText", resourceCulture);
            }
        }
        
        public static string ThisPositionWith {
            get {
                return ResourceManager.GetString("ThisPositionWith", resourceCulture);
            }
        }
        
        public static string ThisQuarter {
            get {
                return ResourceManager.GetString("ThisQuarter", resourceCulture);
            }
        }
        
        public static string ThisWeek {
            get {
                return ResourceManager.GetString("ThisWeek", resourceCulture);
            }
        }
        
        public static string ThisWeekText {
            get {
                return ResourceManager.GetString("ThisWeekText", resourceCulture);
            }
        }
        
        public static string ThisYear {
            get {
                return ResourceManager.GetString("ThisYear", resourceCulture);
            }
        }
        
        public static string ThursdayShort {
            get {
                return ResourceManager.GetString("ThursdayShort", resourceCulture);
            }
        }
        
        public static string TimesheetApproved {
            get {
                return ResourceManager.GetString("TimesheetApproved", resourceCulture);
            }
        }
        
        public static string TimesheetPending {
            get {
                return ResourceManager.GetString("TimesheetPending", resourceCulture);
            }
        }
        
        public static string TimesheetRejected {
            get {
                return ResourceManager.GetString("TimesheetRejected", resourceCulture);
            }
        }
        
        public static string Timesheets {
            get {
                return ResourceManager.GetString("Timesheets", resourceCulture);
            }
        }
        
        public static string TimesheetsMenuDescription {
            get {
                return ResourceManager.GetString("TimesheetsMenuDescription", resourceCulture);
            }
        }
        
        public static string TimesheetSubmitted {
            get {
                return ResourceManager.GetString("TimesheetSubmitted", resourceCulture);
            }
        }
        
        public static string To {
            get {
                return ResourceManager.GetString("To", resourceCulture);
            }
        }
        
        public static string To_mandatory {
            get {
                return ResourceManager.GetString("To_mandatory", resourceCulture);
            }
        }
        
        public static string TotalAmount {
            get {
                return ResourceManager.GetString("TotalAmount", resourceCulture);
            }
        }
        
        public static string Totals {
            get {
                return ResourceManager.GetString("Totals", resourceCulture);
            }
        }
        
        public static string TrackingApplication {
            get {
                return ResourceManager.GetString("TrackingApplication", resourceCulture);
            }
        }
        
        public static string Training_Activities {
            get {
                return ResourceManager.GetString("Training_Activities", resourceCulture);
            }
        }
        
        public static string TuesdayShort {
            get {
                return ResourceManager.GetString("TuesdayShort", resourceCulture);
            }
        }
        
        public static string TwoWeeksAgo {
            get {
                return ResourceManager.GetString("TwoWeeksAgo", resourceCulture);
            }
        }
        
        public static string txtAccountHolderName {
            get {
                return ResourceManager.GetString("txtAccountHolderName", resourceCulture);
            }
        }
        
        public static string txtAddHouseNumber {
            get {
                return ResourceManager.GetString("txtAddHouseNumber", resourceCulture);
            }
        }
        
        public static string MyJobs {
            get {
                return ResourceManager.GetString("MyJobs", resourceCulture);
            }
        }
        
        public static string txtAddress1 {
            get {
                return ResourceManager.GetString("txtAddress1", resourceCulture);
            }
        }
        
        public static string txtAddress2 {
            get {
                return ResourceManager.GetString("txtAddress2", resourceCulture);
            }
        }
        
        public static string txtAscBirthYear1 {
            get {
                return ResourceManager.GetString("txtAscBirthYear1", resourceCulture);
            }
        }
        
        public static string txtBankAccount {
            get {
                return ResourceManager.GetString("txtBankAccount", resourceCulture);
            }
        }
        
        public static string txtBankNumber {
            get {
                return ResourceManager.GetString("txtBankNumber", resourceCulture);
            }
        }
        
        public static string txtBirth {
            get {
                return ResourceManager.GetString("txtBirth", resourceCulture);
            }
        }
        
        public static string txtChildCare {
            get {
                return ResourceManager.GetString("txtChildCare", resourceCulture);
            }
        }
        
        public static string txtCity {
            get {
                return ResourceManager.GetString("txtCity", resourceCulture);
            }
        }
        
        public static string txtContactPerson {
            get {
                return ResourceManager.GetString("txtContactPerson", resourceCulture);
            }
        }
        
        public static string txtCorrespondeanceAddress {
            get {
                return ResourceManager.GetString("txtCorrespondeanceAddress", resourceCulture);
            }
        }
        
        public static string txtDescAdopYear1 {
            get {
                return ResourceManager.GetString("txtDescAdopYear1", resourceCulture);
            }
        }
        
        public static string txtDescYear1 {
            get {
                return ResourceManager.GetString("txtDescYear1", resourceCulture);
            }
        }
        
        public static string txtECFirstName {
            get {
                return ResourceManager.GetString("txtECFirstName", resourceCulture);
            }
        }
        
        public static string txtEmail {
            get {
                return ResourceManager.GetString("txtEmail", resourceCulture);
            }
        }
        
        public static string txtEmergencyPhone {
            get {
                return ResourceManager.GetString("txtEmergencyPhone", resourceCulture);
            }
        }
        
        public static string txtFamilyMembers {
            get {
                return ResourceManager.GetString("txtFamilyMembers", resourceCulture);
            }
        }
        
        public static string txtFemale {
            get {
                return ResourceManager.GetString("txtFemale", resourceCulture);
            }
        }
        
        public static string txtFirstName {
            get {
                return ResourceManager.GetString("txtFirstName", resourceCulture);
            }
        }
        
        public static string txtHouseNumber {
            get {
                return ResourceManager.GetString("txtHouseNumber", resourceCulture);
            }
        }
        
        public static string txtIBAN {
            get {
                return ResourceManager.GetString("txtIBAN", resourceCulture);
            }
        }
        
        public static string txtInitialsName {
            get {
                return ResourceManager.GetString("txtInitialsName", resourceCulture);
            }
        }
        
        public static string txtLandline {
            get {
                return ResourceManager.GetString("txtLandline", resourceCulture);
            }
        }
        
        public static string txtLandlineNo {
            get {
                return ResourceManager.GetString("txtLandlineNo", resourceCulture);
            }
        }
        
        public static string txtLastName {
            get {
                return ResourceManager.GetString("txtLastName", resourceCulture);
            }
        }
        
        public static string txtMale {
            get {
                return ResourceManager.GetString("txtMale", resourceCulture);
            }
        }
        
        public static string txtMessage {
            get {
                return ResourceManager.GetString("txtMessage", resourceCulture);
            }
        }
        
        public static string txtMiddleName {
            get {
                return ResourceManager.GetString("txtMiddleName", resourceCulture);
            }
        }
        
        public static string txtMobile {
            get {
                return ResourceManager.GetString("txtMobile", resourceCulture);
            }
        }
        
        public static string txtMobileNumber {
            get {
                return ResourceManager.GetString("txtMobileNumber", resourceCulture);
            }
        }
        
        public static string txtMobilePhone {
            get {
                return ResourceManager.GetString("txtMobilePhone", resourceCulture);
            }
        }
        
        public static string txtNatinality {
            get {
                return ResourceManager.GetString("txtNatinality", resourceCulture);
            }
        }
        
        public static string txtNickName {
            get {
                return ResourceManager.GetString("txtNickName", resourceCulture);
            }
        }
        
        public static string txtOnboardingEmail {
            get {
                return ResourceManager.GetString("txtOnboardingEmail", resourceCulture);
            }
        }
        
        public static string txtPlace {
            get {
                return ResourceManager.GetString("txtPlace", resourceCulture);
            }
        }
        
        public static string txtPostalCod {
            get {
                return ResourceManager.GetString("txtPostalCod", resourceCulture);
            }
        }
        
        public static string txtPostalCode {
            get {
                return ResourceManager.GetString("txtPostalCode", resourceCulture);
            }
        }
        
        public static string txtPrefiexes {
            get {
                return ResourceManager.GetString("txtPrefiexes", resourceCulture);
            }
        }
        
        public static string txtResidenceAddress {
            get {
                return ResourceManager.GetString("txtResidenceAddress", resourceCulture);
            }
        }
        
        public static string txtResourceID {
            get {
                return ResourceManager.GetString("txtResourceID", resourceCulture);
            }
        }
        
        public static string txtSecurityNumber {
            get {
                return ResourceManager.GetString("txtSecurityNumber", resourceCulture);
            }
        }
        
        public static string txtServiceName {
            get {
                return ResourceManager.GetString("txtServiceName", resourceCulture);
            }
        }
        
        public static string txtShortName {
            get {
                return ResourceManager.GetString("txtShortName", resourceCulture);
            }
        }
        
        public static string txtSpouseNationalID {
            get {
                return ResourceManager.GetString("txtSpouseNationalID", resourceCulture);
            }
        }
        
        public static string txtStreet {
            get {
                return ResourceManager.GetString("txtStreet", resourceCulture);
            }
        }
        
        public static string txtStudentCard {
            get {
                return ResourceManager.GetString("txtStudentCard", resourceCulture);
            }
        }
        
        public static string txtSurname {
            get {
                return ResourceManager.GetString("txtSurname", resourceCulture);
            }
        }
        
        public static string txtTaxOffice {
            get {
                return ResourceManager.GetString("txtTaxOffice", resourceCulture);
            }
        }
        
        public static string txtWorkPhone {
            get {
                return ResourceManager.GetString("txtWorkPhone", resourceCulture);
            }
        }
        
        public static string TypeAndAmountOfHours {
            get {
                return ResourceManager.GetString("TypeAndAmountOfHours", resourceCulture);
            }
        }
        
        public static string TypeLabel {
            get {
                return ResourceManager.GetString("TypeLabel", resourceCulture);
            }
        }
        
        public static string TypeOfIdentification {
            get {
                return ResourceManager.GetString("TypeOfIdentification", resourceCulture);
            }
        }
        
        public static string TypeSomething {
            get {
                return ResourceManager.GetString("TypeSomething", resourceCulture);
            }
        }
        
        public static string UG_PG_Diploma {
            get {
                return ResourceManager.GetString("UG_PG_Diploma", resourceCulture);
            }
        }
        
        public static string UG_PG_Diploma_Mandatory {
            get {
                return ResourceManager.GetString("UG_PG_Diploma_Mandatory", resourceCulture);
            }
        }
        
        public static string UGPG {
            get {
                return ResourceManager.GetString("UGPG", resourceCulture);
            }
        }
        
        public static string UnhandledError {
            get {
                return ResourceManager.GetString("UnhandledError", resourceCulture);
            }
        }
        
        public static string University {
            get {
                return ResourceManager.GetString("University", resourceCulture);
            }
        }
        
        public static string UnRegisteredDetails1 {
            get {
                return ResourceManager.GetString("UnRegisteredDetails1", resourceCulture);
            }
        }
        
        public static string UnRegisteredDetails2 {
            get {
                return ResourceManager.GetString("UnRegisteredDetails2", resourceCulture);
            }
        }
        
        public static string UnregisteredHeader {
            get {
                return ResourceManager.GetString("UnregisteredHeader", resourceCulture);
            }
        }
        
        public static string UpdateApp {
            get {
                return ResourceManager.GetString("UpdateApp", resourceCulture);
            }
        }
        
        public static string Upload {
            get {
                return ResourceManager.GetString("Upload", resourceCulture);
            }
        }
        
        public static string UploadAttachment {
            get {
                return ResourceManager.GetString("UploadAttachment", resourceCulture);
            }
        }
        
        public static string UploadedMessage {
            get {
                return ResourceManager.GetString("UploadedMessage", resourceCulture);
            }
        }
        
        public static string UploadingDataConsentPL {
            get {
                return ResourceManager.GetString("UploadingDataConsentPL", resourceCulture);
            }
        }
        
        public static string UploadMore {
            get {
                return ResourceManager.GetString("UploadMore", resourceCulture);
            }
        }
        
        public static string UploadResume {
            get {
                return ResourceManager.GetString("UploadResume", resourceCulture);
            }
        }
        
        public static string UploadText1 {
            get {
                return ResourceManager.GetString("UploadText1", resourceCulture);
            }
        }
        
        public static string UploadText2 {
            get {
                return ResourceManager.GetString("UploadText2", resourceCulture);
            }
        }
        
        public static string UploadText3 {
            get {
                return ResourceManager.GetString("UploadText3", resourceCulture);
            }
        }
        
        public static string UpNext {
            get {
                return ResourceManager.GetString("UpNext", resourceCulture);
            }
        }
        
        public static string UseYourPin {
            get {
                return ResourceManager.GetString("UseYourPin", resourceCulture);
            }
        }
        
        public static string ValidationFailed {
            get {
                return ResourceManager.GetString("ValidationFailed", resourceCulture);
            }
        }
        
        public static string VersionHeader {
            get {
                return ResourceManager.GetString("VersionHeader", resourceCulture);
            }
        }
        
        public static string VersionMessage {
            get {
                return ResourceManager.GetString("VersionMessage", resourceCulture);
            }
        }
        
        public static string ViewDetails {
            get {
                return ResourceManager.GetString("ViewDetails", resourceCulture);
            }
        }
        
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        public static string WBS {
            get {
                return ResourceManager.GetString("WBS", resourceCulture);
            }
        }
        
        public static string WeAreCheckingNationalId {
            get {
                return ResourceManager.GetString("WeAreCheckingNationalId", resourceCulture);
            }
        }
        
        public static string Website {
            get {
                return ResourceManager.GetString("Website", resourceCulture);
            }
        }
        
        public static string WednesdayShort {
            get {
                return ResourceManager.GetString("WednesdayShort", resourceCulture);
            }
        }
        
        public static string Week {
            get {
                return ResourceManager.GetString("Week", resourceCulture);
            }
        }
        
        public static string Withheld {
            get {
                return ResourceManager.GetString("Withheld", resourceCulture);
            }
        }
        
        public static string WorkBreakdownStructure {
            get {
                return ResourceManager.GetString("WorkBreakdownStructure", resourceCulture);
            }
        }
        
        public static string WorkingHours {
            get {
                return ResourceManager.GetString("WorkingHours", resourceCulture);
            }
        }
        
        public static string WrongNationalIdSubmitted {
            get {
                return ResourceManager.GetString("WrongNationalIdSubmitted", resourceCulture);
            }
        }
        
        public static string WrongPinConfirmation {
            get {
                return ResourceManager.GetString("WrongPinConfirmation", resourceCulture);
            }
        }
        
        public static string WrongPinLogin {
            get {
                return ResourceManager.GetString("WrongPinLogin", resourceCulture);
            }
        }
        
        public static string YearGreaterThan1900 {
            get {
                return ResourceManager.GetString("YearGreaterThan1900", resourceCulture);
            }
        }
        
        public static string YearGreaterThanTodayYear {
            get {
                return ResourceManager.GetString("YearGreaterThanTodayYear", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        public static string YouCanChangeSettings {
            get {
                return ResourceManager.GetString("YouCanChangeSettings", resourceCulture);
            }
        }
        
        public static string Your {
            get {
                return ResourceManager.GetString("Your", resourceCulture);
            }
        }
        
        public static string YourBases {
            get {
                return ResourceManager.GetString("YourBases", resourceCulture);
            }
        }
        
        public static string YourManpower {
            get {
                return ResourceManager.GetString("YourManpower", resourceCulture);
            }
        }
        
        public static string YouWillFindShortcuts {
            get {
                return ResourceManager.GetString("YouWillFindShortcuts", resourceCulture);
            }
        }
        
        public static string YouWillUseYourPinCode {
            get {
                return ResourceManager.GetString("YouWillUseYourPinCode", resourceCulture);
            }
        }
        
        public static string ZipCodeMandatory {
            get {
                return ResourceManager.GetString("ZipCodeMandatory", resourceCulture);
            }
        }
        
        public static string ZipCodeValid {
            get {
                return ResourceManager.GetString("ZipCodeValid", resourceCulture);
            }
        }
        
        public static string LetsGetStarted {
            get {
                return ResourceManager.GetString("LetsGetStarted", resourceCulture);
            }
        }
        
        public static string LogInSignUp {
            get {
                return ResourceManager.GetString("LogInSignUp", resourceCulture);
            }
        }
        
        public static string Pin_EnterPin {
            get {
                return ResourceManager.GetString("Pin_EnterPin", resourceCulture);
            }
        }
        
        public static string Pin_ConfirmPin {
            get {
                return ResourceManager.GetString("Pin_ConfirmPin", resourceCulture);
            }
        }
        
        public static string Pin_Match {
            get {
                return ResourceManager.GetString("Pin_Match", resourceCulture);
            }
        }
        
        public static string Pin_DoesntMatch {
            get {
                return ResourceManager.GetString("Pin_DoesntMatch", resourceCulture);
            }
        }
        
        public static string JobPostedDateHeader {
            get {
                return ResourceManager.GetString("JobPostedDateHeader", resourceCulture);
            }
        }
        
        public static string AnnouncementHeader {
            get {
                return ResourceManager.GetString("AnnouncementHeader", resourceCulture);
            }
        }
        
        public static string NoOfPositionsHeader {
            get {
                return ResourceManager.GetString("NoOfPositionsHeader", resourceCulture);
            }
        }
        
        public static string JobWorkLocation {
            get {
                return ResourceManager.GetString("JobWorkLocation", resourceCulture);
            }
        }
        
        public static string JobIndustryHeader {
            get {
                return ResourceManager.GetString("JobIndustryHeader", resourceCulture);
            }
        }
        
        public static string JobEducationHeader {
            get {
                return ResourceManager.GetString("JobEducationHeader", resourceCulture);
            }
        }
        
        public static string JobFunctionalAreasHeader {
            get {
                return ResourceManager.GetString("JobFunctionalAreasHeader", resourceCulture);
            }
        }
        
        public static string JobReferenceHeader {
            get {
                return ResourceManager.GetString("JobReferenceHeader", resourceCulture);
            }
        }
        
        public static string JobTypeHeader {
            get {
                return ResourceManager.GetString("JobTypeHeader", resourceCulture);
            }
        }
        
        public static string EmployementTypeHeader {
            get {
                return ResourceManager.GetString("EmployementTypeHeader", resourceCulture);
            }
        }
        
        public static string JobHoursHeader {
            get {
                return ResourceManager.GetString("JobHoursHeader", resourceCulture);
            }
        }
        
        public static string JobSalaryRateHeader {
            get {
                return ResourceManager.GetString("JobSalaryRateHeader", resourceCulture);
            }
        }
        
        public static string JobLocationHeader {
            get {
                return ResourceManager.GetString("JobLocationHeader", resourceCulture);
            }
        }
        
        public static string JobRequirmentsHeader {
            get {
                return ResourceManager.GetString("JobRequirmentsHeader", resourceCulture);
            }
        }
        
        public static string JobApplied {
            get {
                return ResourceManager.GetString("JobApplied", resourceCulture);
            }
        }
        
        public static string AppConfigurationLoadingMessage {
            get {
                return ResourceManager.GetString("AppConfigurationLoadingMessage", resourceCulture);
            }
        }
        
        public static string SelectCountryDescription {
            get {
                return ResourceManager.GetString("SelectCountryDescription", resourceCulture);
            }
        }
        
        public static string SearchDocumentPlaceHolder {
            get {
                return ResourceManager.GetString("SearchDocumentPlaceHolder", resourceCulture);
            }
        }
        
        public static string SelectCountryText {
            get {
                return ResourceManager.GetString("SelectCountryText", resourceCulture);
            }
        }
        
        public static string FileHeader {
            get {
                return ResourceManager.GetString("FileHeader", resourceCulture);
            }
        }
        
        public static string NavigationBackExitConfirmation {
            get {
                return ResourceManager.GetString("NavigationBackExitConfirmation", resourceCulture);
            }
        }
        
        internal static string FaqHelpMessage {
            get {
                return ResourceManager.GetString("FaqHelpMessage", resourceCulture);
            }
        }
        
        public static string NoExpenseTitle {
            get {
                return ResourceManager.GetString("NoExpenseTitle", resourceCulture);
            }
        }
        
        public static string NoExpenseMessage {
            get {
                return ResourceManager.GetString("NoExpenseMessage", resourceCulture);
            }
        }
        
        public static string NoPayrollTax {
            get {
                return ResourceManager.GetString("NoPayrollTax", resourceCulture);
            }
        }
        
        public static string SurnameTxt {
            get {
                return ResourceManager.GetString("SurnameTxt", resourceCulture);
            }
        }
        
        public static string LastNameTxt {
            get {
                return ResourceManager.GetString("LastNameTxt", resourceCulture);
            }
        }
        
        public static string RemoteJobs {
            get {
                return ResourceManager.GetString("RemoteJobs", resourceCulture);
            }
        }
        
        public static string Sectors {
            get {
                return ResourceManager.GetString("Sectors", resourceCulture);
            }
        }
        
        public static string PublicationDates {
            get {
                return ResourceManager.GetString("PublicationDates", resourceCulture);
            }
        }
        
        public static string ValidationErrorMessage {
            get {
                return ResourceManager.GetString("ValidationErrorMessage", resourceCulture);
            }
        }
        
        public static string RegistrationErrorMessage_300_ES {
            get {
                return ResourceManager.GetString("RegistrationErrorMessage_300_ES", resourceCulture);
            }
        }
        
        public static string RegistrationErrorMessage_300_NL {
            get {
                return ResourceManager.GetString("RegistrationErrorMessage_300_NL", resourceCulture);
            }
        }
        
        public static string RegistrationErrorMessage_300_PL {
            get {
                return ResourceManager.GetString("RegistrationErrorMessage_300_PL", resourceCulture);
            }
        }
        
        public static string RegistrationErrorMessage_409_ES {
            get {
                return ResourceManager.GetString("RegistrationErrorMessage_409_ES", resourceCulture);
            }
        }
        
        public static string RegistrationErrorMessage_409_NL {
            get {
                return ResourceManager.GetString("RegistrationErrorMessage_409_NL", resourceCulture);
            }
        }
        
        public static string RegistrationErrorMessage_409_PL {
            get {
                return ResourceManager.GetString("RegistrationErrorMessage_409_PL", resourceCulture);
            }
        }
        
        public static string RegistrationErrorMessage_406_ES {
            get {
                return ResourceManager.GetString("RegistrationErrorMessage_406_ES", resourceCulture);
            }
        }
        
        public static string RegistrationErrorMessage_406_NL {
            get {
                return ResourceManager.GetString("RegistrationErrorMessage_406_NL", resourceCulture);
            }
        }
        
        public static string RegistrationErrorMessage_406_PL {
            get {
                return ResourceManager.GetString("RegistrationErrorMessage_406_PL", resourceCulture);
            }
        }
        
        public static string CrossCountryLoginError {
            get {
                return ResourceManager.GetString("CrossCountryLoginError", resourceCulture);
            }
        }
        
        public static string AdditionalInformation {
            get {
                return ResourceManager.GetString("AdditionalInformation", resourceCulture);
            }
        }
        
        public static string PleaseEnter {
            get {
                return ResourceManager.GetString("PleaseEnter", resourceCulture);
            }
        }
        
        public static string EducationValidationText {
            get {
                return ResourceManager.GetString("EducationValidationText", resourceCulture);
            }
        }
        
        public static string FromValidationText {
            get {
                return ResourceManager.GetString("FromValidationText", resourceCulture);
            }
        }
        
        public static string ToValidationText {
            get {
                return ResourceManager.GetString("ToValidationText", resourceCulture);
            }
        }
        
        public static string resUS {
            get {
                return ResourceManager.GetString("resUS", resourceCulture);
            }
        }
        
        public static string resCanada {
            get {
                return ResourceManager.GetString("resCanada", resourceCulture);
            }
        }
        
        public static string resItaly {
            get {
                return ResourceManager.GetString("resItaly", resourceCulture);
            }
        }
        
        public static string resSWISS {
            get {
                return ResourceManager.GetString("resSWISS", resourceCulture);
            }
        }
        
        public static string TypeofHours {
            get {
                return ResourceManager.GetString("TypeofHours", resourceCulture);
            }
        }
        
        public static string Savehours {
            get {
                return ResourceManager.GetString("Savehours", resourceCulture);
            }
        }
        
        public static string Viewhours {
            get {
                return ResourceManager.GetString("Viewhours", resourceCulture);
            }
        }
        
        public static string DocumentNotFound {
            get {
                return ResourceManager.GetString("DocumentNotFound", resourceCulture);
            }
        }
        
        public static string Login_signup {
            get {
                return ResourceManager.GetString("Login_signup", resourceCulture);
            }
        }
        
        public static string Login_signupText {
            get {
                return ResourceManager.GetString("Login_signupText", resourceCulture);
            }
        }
        
        public static string Login_PopupText {
            get {
                return ResourceManager.GetString("Login_PopupText", resourceCulture);
            }
        }
        
        public static string JobAlert {
            get {
                return ResourceManager.GetString("JobAlert", resourceCulture);
            }
        }
        
        public static string NoLocation_PopupText {
            get {
                return ResourceManager.GetString("NoLocation_PopupText", resourceCulture);
            }
        }
        
        public static string SubmitTimesheet {
            get {
                return ResourceManager.GetString("SubmitTimesheet", resourceCulture);
            }
        }
        
        public static string AddAttachment {
            get {
                return ResourceManager.GetString("AddAttachment", resourceCulture);
            }
        }
        
        public static string NoItemsAvailable {
            get {
                return ResourceManager.GetString("NoItemsAvailable", resourceCulture);
            }
        }
        
        public static string DeleteTimeshhetEntryConfirmMessage {
            get {
                return ResourceManager.GetString("DeleteTimeshhetEntryConfirmMessage", resourceCulture);
            }
        }
    }
}
