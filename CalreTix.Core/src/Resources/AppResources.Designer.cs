namespace CalreTix.Core.Resources {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Build.Tasks.StronglyTypedResourceBuilder", "15.1.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public partial class AppResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CalreTix.Core.Resources.AppResources", typeof(AppResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Account.
        /// </summary>
        public static string Account {
            get {
                return ResourceManager.GetString("Account", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active Contract.
        /// </summary>
        public static string ActiveContract {
            get {
                return ResourceManager.GetString("ActiveContract", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Actual Hours.
        /// </summary>
        public static string ActualHours {
            get {
                return ResourceManager.GetString("ActualHours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Actual this month.
        /// </summary>
        public static string ActualThisMonth {
            get {
                return ResourceManager.GetString("ActualThisMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add.
        /// </summary>
        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add a new timesheet.
        /// </summary>
        public static string AddANewTimesheet {
            get {
                return ResourceManager.GetString("AddANewTimesheet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Details.
        /// </summary>
        public static string AddDetails {
            get {
                return ResourceManager.GetString("AddDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Expenses.
        /// </summary>
        public static string AddExpense {
            get {
                return ResourceManager.GetString("AddExpense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Hours.
        /// </summary>
        public static string AddHours {
            get {
                return ResourceManager.GetString("AddHours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Hours.
        /// </summary>
        public static string AddHour {
            get {
                return ResourceManager.GetString("AddHour", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 
        ///A line will be added in the payroll list to add this payment, and approve your timesheet.
        ///.
        /// </summary>
        public static string AddPayrollCheckbox {
            get {
                return ResourceManager.GetString("AddPayrollCheckbox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add a payment.
        /// </summary>
        public static string AddPayrollHeader {
            get {
                return ResourceManager.GetString("AddPayrollHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 
        ///You can view, print or save your payslip
        ///here.
        /// </summary>
        public static string AddPayslipHeader {
            get {
                return ResourceManager.GetString("AddPayslipHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job Specialisation.
        /// </summary>
        public static string JobSpecializationHeader {
            get {
                return ResourceManager.GetString("JobSpecializationHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Experience in Job.
        /// </summary>
        public static string JobExperienceHeader {
            get {
                return ResourceManager.GetString("JobExperienceHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Address.
        /// </summary>
        public static string Address {
            get {
                return ResourceManager.GetString("Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Address 2.
        /// </summary>
        public static string Address2 {
            get {
                return ResourceManager.GetString("Address2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your Address change request date is submitted. Please drop your address proof document in documents or you can wait till we process the request..
        /// </summary>
        public static string AddressChangeSubmissionMessage {
            get {
                return ResourceManager.GetString("AddressChangeSubmissionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your Address change request date is submitted. Our Team will call to you very soon..
        /// </summary>
        public static string AddressChangeSubmissionMessageDetailed {
            get {
                return ResourceManager.GetString("AddressChangeSubmissionMessageDetailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please update your Address in the &quot;Settings&quot; section to receive offers according to your new Address.
        ///We need your authorization to geocode your address so that we can personalize your experience. We will not process these data for any other purpose. Accept geocode and automatic chance to personalized experience..
        /// </summary>
        public static string AddressPrivacy_Policy {
            get {
                return ResourceManager.GetString("AddressPrivacy_Policy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job Specialisation.
        /// </summary>
        public static string AddTypeOfHours {
            get {
                return ResourceManager.GetString("AddTypeOfHours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Advanced Education.
        /// </summary>
        public static string AdvancedEducation {
            get {
                return ResourceManager.GetString("AdvancedEducation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alert.
        /// </summary>
        public static string AlertError {
            get {
                return ResourceManager.GetString("AlertError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The error could not be identified and corrected. We have been informed. Please accept our apologies..
        /// </summary>
        public static string AlertErrorDescription {
            get {
                return ResourceManager.GetString("AlertErrorDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User not found.. Please Login to proceed.
        /// </summary>
        public static string AlertLogin {
            get {
                return ResourceManager.GetString("AlertLogin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are not logged in! Please login to check your session..
        /// </summary>
        public static string AlertLoginSession {
            get {
                return ResourceManager.GetString("AlertLoginSession", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alert.
        /// </summary>
        public static string AlertMessage {
            get {
                return ResourceManager.GetString("AlertMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow.
        /// </summary>
        public static string Allow {
            get {
                return ResourceManager.GetString("Allow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Already Applied Successfully.
        /// </summary>
        public static string AlreadyApplied {
            get {
                return ResourceManager.GetString("AlreadyApplied", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You already Applied to Offer.
        /// </summary>
        public static string AlreadyAppliedKOError {
            get {
                return ResourceManager.GetString("AlreadyAppliedKOError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Amount.
        /// </summary>
        public static string AmountLabel {
            get {
                return ResourceManager.GetString("AmountLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Amount paid.
        /// </summary>
        public static string AmountPaid {
            get {
                return ResourceManager.GetString("AmountPaid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You cannot delete &quot;First Person Living Together&quot; from Person(Ascendant)..
        /// </summary>
        public static string AncestorDelete {
            get {
                return ResourceManager.GetString("AncestorDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to and.
        /// </summary>
        public static string And {
            get {
                return ResourceManager.GetString("And", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Annual Pay slip.
        /// </summary>
        public static string AnnualPayspill {
            get {
                return ResourceManager.GetString("AnnualPayspill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Application.
        /// </summary>
        public static string Application {
            get {
                return ResourceManager.GetString("Application", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Application Settings.
        /// </summary>
        public static string ApplicationSettings {
            get {
                return ResourceManager.GetString("ApplicationSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update user account information or language.
        /// </summary>
        public static string ApplicationSettingsDescription {
            get {
                return ResourceManager.GetString("ApplicationSettingsDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The payroll will be updated with this amount, that you can cancel!.
        /// </summary>
        public static string ApplyAddPayroll {
            get {
                return ResourceManager.GetString("ApplyAddPayroll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply Tax.
        /// </summary>
        public static string ApplyTax {
            get {
                return ResourceManager.GetString("ApplyTax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Approved.
        /// </summary>
        public static string Approved {
            get {
                return ResourceManager.GetString("Approved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Year of birth of the adopted descendant.
        /// </summary>
        public static string ascBirthYear {
            get {
                return ResourceManager.GetString("ascBirthYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Person 1. people living together with.
        /// </summary>
        public static string Ascendant1 {
            get {
                return ResourceManager.GetString("Ascendant1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Person 2. people living together with.
        /// </summary>
        public static string Ascendant2 {
            get {
                return ResourceManager.GetString("Ascendant2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attach Another Document.
        /// </summary>
        public static string AttachDocument {
            get {
                return ResourceManager.GetString("AttachDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attached Documents.
        /// </summary>
        public static string AttachedDocuments {
            get {
                return ResourceManager.GetString("AttachedDocuments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attached Files.
        /// </summary>
        public static string Attachments {
            get {
                return ResourceManager.GetString("Attachments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please upload file of size up to 30MB..
        /// </summary>
        public static string AttachmentSizeLimitMessage {
            get {
                return ResourceManager.GetString("AttachmentSizeLimitMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back.
        /// </summary>
        public static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bank Holiday.
        /// </summary>
        public static string BankHoliday {
            get {
                return ResourceManager.GetString("BankHoliday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to we found.
        /// </summary>
        public static string Wefound {
            get {
                return ResourceManager.GetString("Wefound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add ascendant.
        /// </summary>
        public static string btnAddAscedant {
            get {
                return ResourceManager.GetString("btnAddAscedant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Ascendant 1.
        /// </summary>
        public static string btnAddAscedant1 {
            get {
                return ResourceManager.GetString("btnAddAscedant1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Ascendant 2.
        /// </summary>
        public static string btnAddAscedant2 {
            get {
                return ResourceManager.GetString("btnAddAscedant2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add descendent.
        /// </summary>
        public static string btnAddChild {
            get {
                return ResourceManager.GetString("btnAddChild", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add more....
        /// </summary>
        public static string btnAddMore {
            get {
                return ResourceManager.GetString("btnAddMore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Address History.
        /// </summary>
        public static string btnAddressHistory {
            get {
                return ResourceManager.GetString("btnAddressHistory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload Bank Certificate.
        /// </summary>
        public static string btnBankCertificateUpload {
            get {
                return ResourceManager.GetString("btnBankCertificateUpload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close Documents.
        /// </summary>
        public static string btnCloseDocument {
            get {
                return ResourceManager.GetString("btnCloseDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload DVI Back.
        /// </summary>
        public static string btnDNIBackUpload {
            get {
                return ResourceManager.GetString("btnDNIBackUpload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload DVI Front.
        /// </summary>
        public static string btnDNIFrontUpload {
            get {
                return ResourceManager.GetString("btnDNIFrontUpload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit ascendant.
        /// </summary>
        public static string btnEditAscedant {
            get {
                return ResourceManager.GetString("btnEditAscedant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit descendents.
        /// </summary>
        public static string btnEditDescendents {
            get {
                return ResourceManager.GetString("btnEditDescendents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Emergency Contacts.
        /// </summary>
        public static string btnEmergencyContact {
            get {
                return ResourceManager.GetString("btnEmergencyContact", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload Laboral File.
        /// </summary>
        public static string btnLaboralFileUpload {
            get {
                return ResourceManager.GetString("btnLaboralFileUpload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload Photo.
        /// </summary>
        public static string btnPhotoUpload {
            get {
                return ResourceManager.GetString("btnPhotoUpload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview.
        /// </summary>
        public static string btnPreview {
            get {
                return ResourceManager.GetString("btnPreview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Request Address change.
        /// </summary>
        public static string btnRequestAddressChange {
            get {
                return ResourceManager.GetString("btnRequestAddressChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload SSN.
        /// </summary>
        public static string btnSSNUpload {
            get {
                return ResourceManager.GetString("btnSSNUpload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This feature is in progress and will be soon ready for you!!.
        /// </summary>
        public static string bugResource {
            get {
                return ResourceManager.GetString("bugResource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Business Unit.
        /// </summary>
        public static string BusinessUnit {
            get {
                return ResourceManager.GetString("BusinessUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Go back.
        /// </summary>
        public static string GoBack {
            get {
                return ResourceManager.GetString("GoBack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Don&apos;t add line in payroll.
        /// </summary>
        public static string CancelAddPayroll {
            get {
                return ResourceManager.GetString("CancelAddPayroll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I consent to the company processing my data for personnel selection. This involves obtaining my data to assess my suitability for job vacancies based on my experience, training, abilities, and personal attributes. The consent I give here relates to the processing of ordinary personal data only and does not authorize the processing of data categorized as sensitive under applicable regulations.
        ///
        ///The processing of my data is authorized under Polish Law: Articles 6(1)(b) and (a) in conjunction with Article 9(2)(a) GDPR..
        /// </summary>
        public static string CandidateDatabaseConsentPL {
            get {
                return ResourceManager.GetString("CandidateDatabaseConsentPL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Candidate Details.
        /// </summary>
        public static string CandidateDetails {
            get {
                return ResourceManager.GetString("CandidateDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 
        ///Please fill out the Candidate Details.
        ///.
        /// </summary>
        public static string CandidateHeader {
            get {
                return ResourceManager.GetString("CandidateHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change Hours.
        /// </summary>
        public static string ChangeHours {
            get {
                return ResourceManager.GetString("ChangeHours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change Password.
        /// </summary>
        public static string ChangePassword {
            get {
                return ResourceManager.GetString("ChangePassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change your account password.
        /// </summary>
        public static string ChangePasswordDescription {
            get {
                return ResourceManager.GetString("ChangePasswordDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check &amp; Confirm Timesheet Details.
        /// </summary>
        public static string CheckAndConfirmTimesheet {
            get {
                return ResourceManager.GetString("CheckAndConfirmTimesheet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check Your Document.
        /// </summary>
        public static string CheckYourDocument {
            get {
                return ResourceManager.GetString("CheckYourDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Descendent.
        /// </summary>
        public static string Child {
            get {
                return ResourceManager.GetString("Child", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I benefit from additional assistance provided by my local government authorities for persons in difficult life situations (e.g., urban-type municipality, rural municipality).
        /// </summary>
        public static string chkAdditionalHelpAccredited {
            get {
                return ResourceManager.GetString("chkAdditionalHelpAccredited", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I agree to the company processing my address data.
        /// </summary>
        public static string chkAgreeAddressData {
            get {
                return ResourceManager.GetString("chkAgreeAddressData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to
        ///You forgot to fill in the qualifiers for “People living together with” and income for this person. Add the remaining qualifiers or answer “No” to the question..
        /// </summary>
        public static string chkAsceFullyComputes1Info {
            get {
                return ResourceManager.GetString("chkAsceFullyComputes1Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Descendents.
        /// </summary>
        public static string chkDescendants {
            get {
                return ResourceManager.GetString("chkDescendants", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I provide regular care for my progeny.
        /// </summary>
        public static string chkDescFullyComputes1 {
            get {
                return ResourceManager.GetString("chkDescFullyComputes1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to
        ///You forgot to fill in the qualifiers for “I provide regular care for my progeny”. Add the remaining qualifiers or answer “No” to the question..
        /// </summary>
        public static string chkDescFullyComputes1Info {
            get {
                return ResourceManager.GetString("chkDescFullyComputes1Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to My child has a disability certificate.
        /// </summary>
        public static string chkDescHasDisabilityGrant1 {
            get {
                return ResourceManager.GetString("chkDescHasDisabilityGrant1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I’m enrolled in daytime, vocational or secondary school education (regardless of age), or I’m attending at least 8 hours per week school or evening education (regardless of age) and I’m no more than 24 years old, or I learn in other ways (e.g., at home) and I’m no more than 21 years old (I’m not working or doing another job or another school).
        /// </summary>
        public static string chkDeviantAspiration {
            get {
                return ResourceManager.GetString("chkDeviantAspiration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I’ve completed at least 8 hours per week of school, evening schooling, or learning through other means (such as at home) and I’ve exceeded the allowable age limit for being a minor, but I’m no older than 25 years old (I’m not working and I’m not doing any other job).
        /// </summary>
        public static string chkExtendsActivity65 {
            get {
                return ResourceManager.GetString("chkExtendsActivity65", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I have a valid certificate confirming my disability, disability, or incapacity.
        /// </summary>
        public static string chkHasDisability {
            get {
                return ResourceManager.GetString("chkHasDisability", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to My more elderly people have disability certificates.
        /// </summary>
        public static string chkHaveAncestorsWithDisabilities {
            get {
                return ResourceManager.GetString("chkHaveAncestorsWithDisabilities", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I consent to personal details such as spouse or next of kin being disclosed to according to my subscription.
        /// </summary>
        public static string chkICEContact {
            get {
                return ResourceManager.GetString("chkICEContact", resourceCulture);
            }
        }
        
        public static string chkIsCertifiedDisability {
            get {
                return ResourceManager.GetString("chkIsCertifiedDisability", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to I pay to live.
        /// </summary>
        public static string chkIsPayingResidence {
            get {
                return ResourceManager.GetString("chkIsPayingResidence", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pension.
        /// </summary>
        public static string chkPension {
            get {
                return ResourceManager.GetString("chkPension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Candidate Database is we are a database that we use to provide people with job offers, articles and training. [If you managed to see this in App or Web, please report a bug].
        /// </summary>
        public static string chkRequiredTransfer {
            get {
                return ResourceManager.GetString("chkRequiredTransfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to
        ///You have not marked any option as qualifying for persons living together with. Please check at least one or select the last option (I have no right to deduct for dependents)..
        /// </summary>
        public static string chkRequiredTransferInfo {
            get {
                return ResourceManager.GetString("chkRequiredTransferInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose a pin code that is easy to remember and hard for others to guess.
        ///Make sure you don&apos;t use:
        ///Repeated or consecutive numbers: such as 22222222 or 12345678
        ///Your birthdate
        ///Parts of your phone number
        ///The numbers on your car&apos;s license plate: so when you register your PIN number, use whole numbers chosen at random and avoid using parts of license plates..
        /// </summary>
        public static string ChooseDifferentPinCode {
            get {
                return ResourceManager.GetString("ChooseDifferentPinCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose your pin code and then re-enter it to verify..
        /// </summary>
        public static string ChoosePinCode {
            get {
                return ResourceManager.GetString("ChoosePinCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cities.
        /// </summary>
        public static string Cities {
            get {
                return ResourceManager.GetString("Cities", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to City.
        /// </summary>
        public static string City {
            get {
                return ResourceManager.GetString("City", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The payroll will be updated with this amount.
        /// </summary>
        public static string ClickAddPayroll {
            get {
                return ResourceManager.GetString("ClickAddPayroll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click Here.
        /// </summary>
        public static string Clickhere {
            get {
                return ResourceManager.GetString("Clickhere", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click On &quot;Add Residential adress&quot; to add an Address first.
        /// </summary>
        public static string ClickToAddAddress {
            get {
                return ResourceManager.GetString("ClickToAddAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click on Add Emergency Contact to add emergency contact.
        /// </summary>
        public static string ClickToAddEmergencyContacts {
            get {
                return ResourceManager.GetString("ClickToAddEmergencyContacts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close.
        /// </summary>
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Collapse All.
        /// </summary>
        public static string CollapseAll {
            get {
                return ResourceManager.GetString("CollapseAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I benefit from a pre-retirement benefit or disability pension from an organization other than the ZUS.
        /// </summary>
        public static string Commercial_Activity {
            get {
                return ResourceManager.GetString("Commercial_Activity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I consent to the company processing and using my data for marketing and advertising purposes related to its commercial activities.
        ///
        ///The processing of my data is authorised under Polish Law: Articles 6(1)(b) and (a) GDPR and validating my candidate profile..
        /// </summary>
        public static string CommercialActivity {
            get {
                return ResourceManager.GetString("CommercialActivity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Company.
        /// </summary>
        public static string Company {
            get {
                return ResourceManager.GetString("Company", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm And Submit.
        /// </summary>
        public static string ConfirmAndSubmit {
            get {
                return ResourceManager.GetString("ConfirmAndSubmit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm hours.
        /// </summary>
        public static string ConfirmHours {
            get {
                return ResourceManager.GetString("ConfirmHours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm pin code.
        /// </summary>
        public static string ConfirmPinCode {
            get {
                return ResourceManager.GetString("ConfirmPinCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter your pin code again to confirm your pin code..
        /// </summary>
        public static string ConfirmPinCodeDescription {
            get {
                return ResourceManager.GetString("ConfirmPinCodeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please confirm this is your timesheet and that no further hours are worked..
        /// </summary>
        public static string ConfirmText {
            get {
                return ResourceManager.GetString("ConfirmText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click here to confirm your identity by national number.
        /// </summary>
        public static string ConfirmYourIdentityByNationalNumber {
            get {
                return ResourceManager.GetString("ConfirmYourIdentityByNationalNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Congratulations!!.
        /// </summary>
        public static string Congratulations {
            get {
                return ResourceManager.GetString("Congratulations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I consent to the company processing and using my data for marketing and advertising purposes related to its commercial activities.
        ///
        ///The processing of my data is authorised under Polish Law: GDPR and changes to the augmented GDPR. (Polish text: Art. 8 par. 3 Prawa telekomunikacyjnego z 16.07.2004 r. (tj. Dz. U. z 2014 r. poz. 243 ze zm.)) Art. 10 Ustawy z dna 18.07.2002 r. o świadczeniu usług drogą elektroniczną (Dz. U. nr 144 poz. 1204)..
        /// </summary>
        public static string ConsentCommercialInformation {
            get {
                return ResourceManager.GetString("ConsentCommercialInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I consent to being informed about the employment opportunities in the company when it is necessary for employment or other lawful purpose. The consent I give here relates to the processing of ordinary personal data only and does not authorise the processing of data categorised as sensitive under applicable regulations.
        ///
        ///The processing of my data is authorised under Polish Law: Articles 6(1)(b) and (a) GDPR and changes to the augmented GDPR. (Polish text: Art. 8 par. 3 Prawa telekomunikacyjnego z 16.07.2004 r. (tj. Dz. U. z 2014 r. poz. 243 ze zm.)) Art. 10 Ustawy z dna 18.07.2002 r. o świadczeniu usług drogą elektroniczną (Dz. U. nr 144 poz. 1204)..
        /// </summary>
        public static string ConsentEmploymentOpportunities {
            get {
                return ResourceManager.GetString("ConsentEmploymentOpportunities", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I consent to the company processing and using my data for marketing and advertising purposes related to its commercial activities. This might include but is not limited to profiling based on data that is already available.
        ///
        ///The processing of my data is authorized under Polish Law: Articles 6(1)(b) and (a) GDPR..
        /// </summary>
        public static string ConsentPromotionalEmails {
            get {
                return ResourceManager.GetString("ConsentPromotionalEmails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I consent to the company processing and using my data for marketing and advertising purposes including the sending of communications and advertisements via email. The consent I give here relates to the processing of ordinary personal data only and does not authorize the processing of data categorized as sensitive under applicable regulations.
        ///
        ///The processing of my data is authorized under Polish Law: Articles 6(1)(b) and (a) GDPR and changes to the augmented GDPR. (Polish text: Art. 8 par. 3 Prawa telekomunikacyjnego z 16.07.2004 r. (tj. Dz. U. z 2014 r. poz. 243 ze zm.)) Art. 10 Ustawy z dna 18.07.2002 r. o świadczeniu usług drogą elektroniczną (Dz. U. nr 144 poz. 1204)..
        /// </summary>
        public static string ConsentPromotionalEmailsPl {
            get {
                return ResourceManager.GetString("ConsentPromotionalEmailsPl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I acknowledge that I have read the above.
        /// </summary>
        public static string ConsentReading {
            get {
                return ResourceManager.GetString("ConsentReading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I agree to the processing of my personal data by the company for the purpose of recruitment processes..
        /// </summary>
        public static string ConsentRecruiting {
            get {
                return ResourceManager.GetString("ConsentRecruiting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to .
        /// </summary>
        public static string ConsentRecruiting1Year {
            get {
                return ResourceManager.GetString("ConsentRecruiting1Year", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In the case of consent for a potential employer, if we wish to process personal data concerning your health, trade union membership or other personal data categorized as sensitive data, we will extend the consent to include your consent to the processing of such personal data.
        /// </summary>
        public static string ConsentSensitivePersonalData {
            get {
                return ResourceManager.GetString("ConsentSensitivePersonalData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I consent to the company processing and using my data for marketing and advertising purposes related to its commercial activities.
        ///
        ///The processing of my data is authorised under GDPR, Article 6..
        /// </summary>
        public static string ConsentTraningActivities {
            get {
                return ResourceManager.GetString("ConsentTraningActivities", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contact.
        /// </summary>
        public static string Contact {
            get {
                return ResourceManager.GetString("Contact", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contact Delete.
        /// </summary>
        public static string ContactDelete {
            get {
                return ResourceManager.GetString("ContactDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contact Details.
        /// </summary>
        public static string ContactDetails {
            get {
                return ResourceManager.GetString("ContactDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contact info.
        /// </summary>
        public static string ContactInformation {
            get {
                return ResourceManager.GetString("ContactInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Continue.
        /// </summary>
        public static string Continue {
            get {
                return ResourceManager.GetString("Continue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contract details.
        /// </summary>
        public static string ContractDetails {
            get {
                return ResourceManager.GetString("ContractDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contract Type.
        /// </summary>
        public static string ContractType {
            get {
                return ResourceManager.GetString("ContractType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy Contact details.
        /// </summary>
        public static string CopyContact {
            get {
                return ResourceManager.GetString("CopyContact", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy Location.
        /// </summary>
        public static string CopyLocation {
            get {
                return ResourceManager.GetString("CopyLocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Country.
        /// </summary>
        public static string Country {
            get {
                return ResourceManager.GetString("Country", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Country, Province, City and Address fields are required..
        /// </summary>
        public static string CountryProvinceCityAddressAreRequired {
            get {
                return ResourceManager.GetString("CountryProvinceCityAddressAreRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to County.
        /// </summary>
        public static string County {
            get {
                return ResourceManager.GetString("County", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cover Letter.
        /// </summary>
        public static string CoverLetter {
            get {
                return ResourceManager.GetString("CoverLetter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Timesheet.
        /// </summary>
        public static string CreateTimesheet {
            get {
                return ResourceManager.GetString("CreateTimesheet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current/Most Recent Job.
        /// </summary>
        public static string Current_MostRecentJob {
            get {
                return ResourceManager.GetString("Current_MostRecentJob", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current Contracts.
        /// </summary>
        public static string CurrentContracts {
            get {
                return ResourceManager.GetString("CurrentContracts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom.
        /// </summary>
        public static string Custom {
            get {
                return ResourceManager.GetString("Custom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Period.
        /// </summary>
        public static string CustomPeriod {
            get {
                return ResourceManager.GetString("CustomPeriod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload your updated and signed documents  to our secure server here.
        ///The documents are encrypted in this mobile App and are securely transferred to our secure server:.
        /// </summary>
        public static string DashboardLongText1 {
            get {
                return ResourceManager.GetString("DashboardLongText1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your documents are not stored on your phone or PC and are fully encrypted..
        /// </summary>
        public static string DashboardLongText2 {
            get {
                return ResourceManager.GetString("DashboardLongText2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Easy and User-Friendly. Documents can be uploaded by taking a picture, scanning a document or by uploading already stored documents..
        /// </summary>
        public static string DashboardLongText3 {
            get {
                return ResourceManager.GetString("DashboardLongText3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please update your address means, first update site address of contract from there ,after that you have to update your present address in portal(this letter will be your resident address).
        /// </summary>
        public static string DashboardLongText4 {
            get {
                return ResourceManager.GetString("DashboardLongText4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Error.
        /// </summary>
        public static string DataError {
            get {
                return ResourceManager.GetString("DataError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date.
        /// </summary>
        public static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date of Birth *.
        /// </summary>
        public static string DateOfBirth {
            get {
                return ResourceManager.GetString("DateOfBirth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date Range.
        /// </summary>
        public static string DateRange {
            get {
                return ResourceManager.GetString("DateRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date start of mutation.
        /// </summary>
        public static string DateStartMutation {
            get {
                return ResourceManager.GetString("DateStartMutation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to dd/MM/yyyy.
        /// </summary>
        public static string DayMonthYear
        {
            get
            {
                return ResourceManager.GetString("DayMonthYear", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select City.
        /// </summary>
        public static string ddlCity {
            get {
                return ResourceManager.GetString("ddlCity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Country.
        /// </summary>
        public static string ddlCountry {
            get {
                return ResourceManager.GetString("ddlCountry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Education Level *.
        /// </summary>
        public static string ddlEducationLevelId {
            get {
                return ResourceManager.GetString("ddlEducationLevelId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gender *.
        /// </summary>
        public static string ddlGender {
            get {
                return ResourceManager.GetString("ddlGender", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Nationality.
        /// </summary>
        public static string ddlNationality {
            get {
                return ResourceManager.GetString("ddlNationality", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number Of Children.
        /// </summary>
        public static string ddlNumberOfChildren {
            get {
                return ResourceManager.GetString("ddlNumberOfChildren", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Province.
        /// </summary>
        public static string ddlProvince {
            get {
                return ResourceManager.GetString("ddlProvince", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Approved.
        /// </summary>
        public static string DeclarationApproved {
            get {
                return ResourceManager.GetString("DeclarationApproved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rejected.
        /// </summary>
        public static string DeclarationRejected {
            get {
                return ResourceManager.GetString("DeclarationRejected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type of declaration.
        /// </summary>
        public static string DeclarationType {
            get {
                return ResourceManager.GetString("DeclarationType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This deep link is not present in AllowedDeepLinks list in app settings. Please check app settings..
        /// </summary>
        public static string DeepLinkErrormessage {
            get {
                return ResourceManager.GetString("DeepLinkErrormessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Document.
        /// </summary>
        public static string DeleteDocument {
            get {
                return ResourceManager.GetString("DeleteDocument", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delete Account.
        /// </summary>
        public static string DeleteAccount {
            get {
                return ResourceManager.GetString("DeleteAccount", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete this account? This account can be reactivated by logging in again..
        /// </summary>
        public static string DeleteAccountConfirmation {
            get {
                return ResourceManager.GetString("DeleteAccountConfirmation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Deleted.
        /// </summary>
        public static string Deleted {
            get {
                return ResourceManager.GetString("Deleted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You will not be able to undo this action..
        /// </summary>
        public static string DeleteDescription {
            get {
                return ResourceManager.GetString("DeleteDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to deleted successfully..
        /// </summary>
        public static string DeletedSuccessfully {
            get {
                return ResourceManager.GetString("DeletedSuccessfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Failed.
        /// </summary>
        public static string DeleteFailed {
            get {
                return ResourceManager.GetString("DeleteFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure that you want to delete this document?.
        /// </summary>
        public static string DeleteSuccessMessage {
            get {
                return ResourceManager.GetString("DeleteSuccessMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Year of adoption A.
        /// </summary>
        public static string descAdopYear {
            get {
                return ResourceManager.GetString("descAdopYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You cannot delete &quot;Descendent(Child)&quot;.
        /// </summary>
        public static string DescendentDelete {
            get {
                return ResourceManager.GetString("DescendentDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The year when the adopted party had disability certificate confirmed by the social welfare organization..
        /// </summary>
        public static string descYear {
            get {
                return ResourceManager.GetString("descYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Details.
        /// </summary>
        public static string Details {
            get {
                return ResourceManager.GetString("Details", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Details Updated.
        /// </summary>
        public static string DetailsUpdated {
            get {
                return ResourceManager.GetString("DetailsUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Security.
        /// </summary>
        public static string DeviceSecurity {
            get {
                return ResourceManager.GetString("DeviceSecurity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to [AdoptionYear] is year of the adopted party had disability certificate confirmed by the social welfare organization..
        /// </summary>
        public static string DisabilityDegreeText1 {
            get {
                return ResourceManager.GetString("DisabilityDegreeText1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to [BirthYear] is year of birth of the adopted descendant..
        /// </summary>
        public static string DisabilityDegreeText3 {
            get {
                return ResourceManager.GetString("DisabilityDegreeText3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If you are entitled to rebate on the grounds that you and/or your spouse and/or people living together with relative(s) have held disability certificates, you can add relevant informations to be entitled to rebate on its own and such declaration considers all income earned by the [spouse / person living together with] in the given moth.
        ///Please be aware that your salary (under the general rules) is processed as well..
        /// </summary>
        public static string disabilityinfo {
            get {
                return ResourceManager.GetString("disabilityinfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to My Certificates.
        /// </summary>
        public static string DMSCertificates {
            get {
                return ResourceManager.GetString("DMSCertificates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Certificate.
        /// </summary>
        public static string DMSCertificates_Singular {
            get {
                return ResourceManager.GetString("DMSCertificates_Singular", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Here you can upload completion certificates, graduation diplomas and any other certificates related to your career or personal development..
        /// </summary>
        public static string DMSCertificatesDescription {
            get {
                return ResourceManager.GetString("DMSCertificatesDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contract agreements, amendments and cancellations.
        /// </summary>
        public static string DMSContractAssignmentsDiscription {
            get {
                return ResourceManager.GetString("DMSContractAssignmentsDiscription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to My CVs.
        /// </summary>
        public static string DMSCV {
            get {
                return ResourceManager.GetString("DMSCV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CV.
        /// </summary>
        public static string DMSCV_Singular {
            get {
                return ResourceManager.GetString("DMSCV_Singular", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Here you can upload your current or updated CV..
        /// </summary>
        public static string DMSCVdescription {
            get {
                return ResourceManager.GetString("DMSCVdescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use this category for letters that do not fit into any of the more specific categories. This category is usually used for documents related to administrative, personal or professional matters that do not require classification under a specific topic. This promotes organization and makes it easier to find documents later..
        /// </summary>
        public static string dMSESCertificateDescription {
            get {
                return ResourceManager.GetString("dMSESCertificateDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other Documents.
        /// </summary>
        public static string dMSESCertificateDocumentType {
            get {
                return ResourceManager.GetString("dMSESCertificateDocumentType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cover Letters.
        /// </summary>
        public static string dMSESCertificateTypeCoverLetter {
            get {
                return ResourceManager.GetString("dMSESCertificateTypeCoverLetter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cover Letter.
        /// </summary>
        public static string dMSESCertificateTypeCoverLetter_Singular {
            get {
                return ResourceManager.GetString("dMSESCertificateTypeCoverLetter_Singular", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This category provides a central place to store all of your certificates or letters that are otherwise difficult to categorize. It ensures that certificates do not get mixed up with work-related documents and remain easy to find when needed..
        /// </summary>
        public static string dMSESCertificateTypeDescription {
            get {
                return ResourceManager.GetString("dMSESCertificateTypeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This category is for uploading cover letters or application letters, i.e. letters or emails that you send to a potential employer(s) along with your CV and other attachments, in order to apply for a particular job. A cover letter is a document which primarily motivates why you are the qualified candidate for a particular job..
        /// </summary>
        public static string dMSESCertificateTypeDescriptionCoverLetter {
            get {
                return ResourceManager.GetString("dMSESCertificateTypeDescriptionCoverLetter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This category is only for tax related documents (tax-related law) such as tax returns, PAYE tax documents (tax deductions, tax registrations), etc..
        /// </summary>
        public static string dMSESCertificateTypeDescriptionWithholding {
            get {
                return ResourceManager.GetString("dMSESCertificateTypeDescriptionWithholding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tax Documents.
        /// </summary>
        public static string dMSESCertificateTypeWithholding {
            get {
                return ResourceManager.GetString("dMSESCertificateTypeWithholding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contract Documents.
        /// </summary>
        public static string dMSOfficeDocuments {
            get {
                return ResourceManager.GetString("dMSOfficeDocuments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New contract.
        /// </summary>
        public static string dMSOfficeDocumentType {
            get {
                return ResourceManager.GetString("dMSOfficeDocumentType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mutation.
        /// </summary>
        public static string dMSOfficeDocumentTypeModification {
            get {
                return ResourceManager.GetString("dMSOfficeDocumentTypeModification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Termination.
        /// </summary>
        public static string dMSOfficeDocumentTypeTermination {
            get {
                return ResourceManager.GetString("dMSOfficeDocumentTypeTermination", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use this category for new contracts..
        /// </summary>
        public static string dMSOfficeTypeDiscription {
            get {
                return ResourceManager.GetString("dMSOfficeTypeDiscription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use this category for contract modifications..
        /// </summary>
        public static string dMSOfficeTypeDiscriptionModification {
            get {
                return ResourceManager.GetString("dMSOfficeTypeDiscriptionModification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use this category for contract termination..
        /// </summary>
        public static string dMSOfficeTypeDiscriptionTermination {
            get {
                return ResourceManager.GetString("dMSOfficeTypeDiscriptionTermination", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other Documents.
        /// </summary>
        public static string DMSOther {
            get {
                return ResourceManager.GetString("DMSOther", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other Documents.
        /// </summary>
        public static string DMSOther_Singular {
            get {
                return ResourceManager.GetString("DMSOther_Singular", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Things that you need to upload on your profile will be uploaded here.
        /// </summary>
        public static string DMSOtherDescription {
            get {
                return ResourceManager.GetString("DMSOtherDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to My profile documents.
        /// </summary>
        public static string DMSProfileDocuments {
            get {
                return ResourceManager.GetString("DMSProfileDocuments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This document can not be undone. Do you wish to continue?.
        /// </summary>
        public static string DocDeleteMessge {
            get {
                return ResourceManager.GetString("DocDeleteMessge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search by Document Number.
        /// </summary>
        public static string DocSearchText {
            get {
                return ResourceManager.GetString("DocSearchText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Document Type.
        /// </summary>
        public static string DocTypeHintText {
            get {
                return ResourceManager.GetString("DocTypeHintText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contact us directly to help you upload documents that are not within the documents types..
        /// </summary>
        public static string DocTypeNotFoundCallDesc {
            get {
                return ResourceManager.GetString("DocTypeNotFoundCallDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your Document Type was not found in the list.
        /// </summary>
        public static string DocTypeNotFoundDesc {
            get {
                return ResourceManager.GetString("DocTypeNotFoundDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document Type is not in the List.
        /// </summary>
        public static string DocTypeNotFoundHeader {
            get {
                return ResourceManager.GetString("DocTypeNotFoundHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document.
        /// </summary>
        public static string Document {
            get {
                return ResourceManager.GetString("Document", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document History.
        /// </summary>
        public static string DocumentDashboard {
            get {
                return ResourceManager.GetString("DocumentDashboard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Documenten.
        /// </summary>
        public static string DocumentHeaderNl {
            get {
                return ResourceManager.GetString("DocumentHeaderNl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Documents Management.
        /// </summary>
        public static string DocumentManagementDashboard {
            get {
                return ResourceManager.GetString("DocumentManagementDashboard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document Title.
        /// </summary>
        public static string DocumentTitle {
            get {
                return ResourceManager.GetString("DocumentTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please Select a Document type from the List.
        /// </summary>
        public static string DocumentTypeSelectMessage {
            get {
                return ResourceManager.GetString("DocumentTypeSelectMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload Certificate.
        /// </summary>
        public static string DocUploadCertificate {
            get {
                return ResourceManager.GetString("DocUploadCertificate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cover Letter.
        /// </summary>
        public static string DocUploadCoverletter {
            get {
                return ResourceManager.GetString("DocUploadCoverletter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upload CV.
        /// </summary>
        public static string DocUploadCV {
            get {
                return ResourceManager.GetString("DocUploadCV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diploma.
        /// </summary>
        public static string DocUploadDiploma {
            get {
                return ResourceManager.GetString("DocUploadDiploma", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select Country, State/Province, City to search document type..
        /// </summary>
        public static string DocUploadErorrMsg {
            get {
                return ResourceManager.GetString("DocUploadErorrMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Or Click Upload File to upload from Downloads or Pictures folder.
        /// </summary>
        public static string DocUploadfile {
            get {
                return ResourceManager.GetString("DocUploadfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Or.
        /// </summary>
        public static string DocUploadOr {
            get {
                return ResourceManager.GetString("DocUploadOr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other.
        /// </summary>
        public static string DocUploadOther {
            get {
                return ResourceManager.GetString("DocUploadOther", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click here to upload your photo from gallery. You can take a photo once validation on your candidate credential has been successfully completed..
        /// </summary>
        public static string DocUploadphoto {
            get {
                return ResourceManager.GetString("DocUploadphoto", resourceCulture);
            }
        }
    }
}
