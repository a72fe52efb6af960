/*
 * Gathers the app's shared literal values in one static class, grouped by nested static classes:
 * API route fragments, storage and settings key texts, metadata field and event tags, date
 * patterns, feature and module names, and enums for dialog results, pages and control kinds. Const
 * members are compile-time values copied into every caller. Static readonly members are computed
 * once, in textual order, when their own class is first touched. Three static fields are not
 * readonly and can be reassigned at run time; every other value stays fixed after initialization.
 * GetDateFormats is the only method and returns a fresh array of patterns for a caller to try in
 * order.
 */
using System;
using System.Text;

namespace CalreTix.BusinessLogic
{
    /// <summary>
    /// Only a field's text or number reaches run time, never its name, so renaming a field changes
    /// nothing that is compared, looked up or sent, while editing a value changes all of those. An
    /// edited const takes effect only in assemblies rebuilt against it, because the value is copied
    /// into each caller at compile time. A static readonly field is read at run time and cannot
    /// appear in a case label. Many names here differ from their text, and that text is what
    /// counts.
    /// </summary>
    public static class Constants
    {
        //URLActions
        public const string ManpowerSpainUrl = "https://jobs-es.example/web/#/signup";
        /// <summary>
        /// Sign-up pages, one per country. The Spain address carries a '#' fragment, so the part
        /// after it is a client-side route that is never sent to the server.
        /// </summary>
        public const string ManpowerNlUrl = "https://www.jobs-nl.example";

        /// <summary>
        /// Static terms pages, one per country, whose addresses differ only in the country suffix
        /// of the file name.
        /// </summary>
        public const string ManpowerSpainTermsAndConditionUrl = "https://layouts.example/aadb2c-layouts/termsAndConditions_spain.html";
        public const string ManpowerNlTermsAndConditionUrl = "https://layouts.example/aadb2c-layouts/termsAndConditions_netherlands.html";

        //Login Cancel Strings
        public const string AuthenticationCanceled = "authentication_canceled";
        /// <summary>
        /// These three texts all mean the sign-in did not finish, but only two of them contain
        /// "cancel". A check for an aborted login has to list each one rather than match a shared
        /// word.
        /// </summary>
        public const string UserCancelledLogin = "user_cancelled_login";
        public const string AccessDenied = "access_denied";

        /// <summary>
        /// Store listing addresses are static readonly rather than const, so callers read the
        /// current text from this assembly at run time instead of a copy taken at compile time.
        /// </summary>
        public static readonly string AppStoreUrl = "https://apps.apple.com/es/app/staffing-app/id0000000000?l=en";

        public static readonly string PlayStoreUrl = "https://play.google.com/store/apps/details?id=com.example.staffingapp";

        /// <summary>
        /// SixWeeks is 6 × 7 = 42 days. PreviousWeek is one week of 7 days, so a date with
        /// PreviousWeek taken away falls on the same weekday one week earlier.
        /// </summary>
        public const int SixWeeks = 42;

        public const int PreviousWeek = 7;

        public const string AppSchemeId = "mycalretix://";

        public const string DeviceId = "device_id";

        /// <summary>
        /// These texts equal the names of ReturnButton members, so parsing "Submit", "Save" or
        /// "AcceptAndSubmit" as a ReturnButton yields 50, 47 and 16.
        /// </summary>
        public const string RegistrationErrorMessage = "RegistrationErrorMessage";

        public const string Submit = "Submit";

        public const string Save = "Save";

        public const string AcceptAndSubmit = "AcceptAndSubmit";

        /// <summary>
        /// Holds the same text as SpainPrivacyEmail, so both fields produce identical output
        /// wherever either is used.
        /// </summary>
        public const string PrivacyId = "privacy@jobs-es.example";

        /// <summary>
        /// The id is the text "100", not a number, so it equals only a string holding exactly those
        /// three digits.
        /// </summary>
        public const string NoneRadioButtonId = "100";

        /// <summary>
        /// A document source tag, written in upper case like DocumentSourceApplication.Bullhorn,
        /// but declared at the top level as static readonly rather than const.
        /// </summary>
        public static readonly string SpainDocumentSourceApplication = "SPAINAPI";

        /// <summary>
        /// StatusCode400 is an int to compare against numeric codes, while StatusCode312 further
        /// down is the text "312". Each must be compared against a value of its own type.
        /// </summary>
        public static readonly int StatusCode400 = 400;

        public static readonly int FileLength15 = 15;

        public static readonly int FileLength10 = 10;

        public static readonly int FileLength20 = 20;

        public const string Large = "Large";

        public const string Medium = "Medium";

        public const string Small = "Small";

        /// <summary>
        /// 7 × 1,048,576 = 7,340,032 bytes, which is FileSizeSevenMb multiplied by
        /// FileLengthInBytes.
        /// </summary>
        public static readonly int MaxUploadFileSizeSevenMegabytes = 7340032;

        /// <summary>
        /// Bytes in one binary megabyte, 1024 × 1024. Dividing a byte count by it gives megabytes,
        /// e.g. 3,145,728 / 1,048,576 = 3.
        /// </summary>
        public static readonly int FileLengthInBytes = 1048576;

        /// <summary>
        /// These limits are in whole megabytes, not bytes. Multiplying by FileLengthInBytes gives
        /// 2,097,152 bytes for two megabytes and 4,194,304 bytes for four.
        /// </summary>
        public static readonly int FileSizeSevenMb = 7;

        public static readonly int FileSizeTwoMb = 2;

        public static readonly int ImageSizeFourMb = 4;

        /// <summary>
        /// Kept as text rather than an int, unlike StatusCode400 above.
        /// </summary>
        public const string StatusCode312 = "312";

        public const string ResxLanguage = "ResxLanguage";

        public const string SpainPrivacyEmail = "privacy@jobs-es.example";

        public const int DatabaseVersion = 10;

        public const string MaliciousFile = "MaliciousFile";

        /// <summary>
        /// The field names mention SSO use, but the stored texts are "SSOLogout" and
        /// "SSOLogoutTime". Any lookup sees only those texts.
        /// </summary>
        public const string IsSSOUsed = "SSOLogout";

        public const string LoginDateTime = "LoginDateTime";

        public const string IsAppStarted = "IsAppStarted";

        public const string IsSSOUsedDateTime = "SSOLogoutTime";

        /// <summary>
        /// CurentUser and PreviousUser are a pair of distinct texts. The spelling "Curent" is part
        /// of the text itself, so it must not be corrected in the value alone.
        /// </summary>
        public const string CurentUser = "CurentSSOUser";

        public const string PreviousUser = "PreviousSSOUser";

        public const string IsLogoutCompleted = "IsLogoutCompleted";

        public const string OnSleepDateTime = "OnSleepDateTime";

        /// <summary>
        /// Starts with a lower-case letter, unlike its neighbours. Any case-sensitive comparison
        /// needs that exact casing.
        /// </summary>
        public const string AppConfigVersion = "appConfigVersion";

        public const string AdvancePaymentPopupName = "advancepayment";

        public const string CurrentDeviceLanguage = "CurrentDeviceLanguage";

        public const string SelectedLanguage = "SelectedLanguage";

        public const string SelectedCountry = "SelectedCountry";

        public const string IgnorePinLogin = "IgnorePinLogin";

        /// <summary>
        /// Holds the same text as AppCountryInterfaceType.SmartNudgeVersion, so the two fields are
        /// interchangeable wherever only their text is compared.
        /// </summary>
        public const string SmartNudgeVersion = "SmartNudgeVersion";

        public const string SmartNudgeEnabled = "SmartNudgeEnabled";

        public const string SmartNudgeShow = "SmartNudgeShow";

        /// <summary>
        /// "CoolOfPeriod" and "NetworkCoolOffPeriod" differ in spelling as well as prefix ("Of"
        /// against "Off"). They are separate keys, and neither is derived from the other.
        /// </summary>
        public const string CoolOfPeriod = "CoolOfPeriod";

        public const string RatingShown = "RatingShown";

        public const string IdpLocal = "local";

        public const string IsSignalRConnected = "IsSignalRConnected";

        /// <summary>
        /// Matched as the whole text, including its inner space and lower-case second word.
        /// </summary>
        public const string UZContractType = "Umowa zlecenie";

        public const string NetworkCoolOffPeriod = "NetworkCoolOffPeriod";

        /// <summary>
        /// These three keys are upper-case texts without separators and are static readonly, so
        /// they cannot serve as case labels.
        /// </summary>
        public static readonly string RexHashKey = "REXHASHKEY";

        public static readonly string RexRefresheLastDate = "REXREFRESHELASTDATE";

        public static readonly string RexLangLastCode = "REXLANGLASTCODE";

        /// <summary>
        /// A suffix joined onto another key: a key "X" becomes "X_flag".
        /// </summary>
        public static readonly string FlagExt = "_flag";

        /// <summary>
        /// These are lower-camel property names ("error", "statusCode", "isSuccessful", "value"),
        /// so a case-sensitive lookup has to use exactly this casing.
        /// </summary>
        public static readonly string Error = "error";

        public static readonly string StatusCode = "statusCode";

        public static readonly string IsSuccessful = "isSuccessful";

        public static readonly string Value = "value";

        public static readonly string Set = "Set";

        public static readonly string ValidateOnly = "ValidateOnly";

        public static readonly string Wadres = "WADRES";

        /// <summary>
        /// Value is the lower-case "value", while Values is the capitalised "Values". The two
        /// differ in case as well as plural.
        /// </summary>
        public static readonly string Id = "Id";

        public static readonly string Values = "Values";

        public static readonly string Resourceapp = "RESOURCEAPP";

        /// <summary>
        /// The text is the plural "basewindows", unlike the singular field name.
        /// </summary>
        public static readonly string BaseWindow = "basewindows";

        public static readonly string Popup = "popup";

        public static readonly string HdrCardView = "hdrCardView";

        public static readonly string LblEmergencyContact = "lblEmergencyContact";

        public static readonly string BtnEmergencyContact = "btnEmergencyContact";

        public static readonly string HdrEmergencyContact = "hdrEmergencyContact";

        public static readonly string BtnAddMore = "btnAddMore";

        public static readonly string BtnPhotoUpload = "btnPhotoUpload";

        /// <summary>
        /// These texts spell "DNI" and "SSN" in upper case, unlike the field names. Element lookups
        /// use the text.
        /// </summary>
        public static readonly string BtnDniFrontUpload = "btnDNIFrontUpload";

        public static readonly string BtnDniBackUpload = "btnDNIBackUpload";

        public static readonly string BtnBankCertificateUpload = "btnBankCertificateUpload";

        public static readonly string BtnSsnUpload = "btnSSNUpload";

        public static readonly string BtnLaboralFileUpload = "btnLaboralFileUpload";

        public static readonly string HdrMyDocuments = "hdrMyDocuments";

        public static readonly string TxtFirstName = "txtFirstName";

        /// <summary>
        /// Unlike the other Txt ids, this text has no "txt" prefix. It is just "location".
        /// </summary>
        public static readonly string TxtLocation = "location";

        /// <summary>
        /// Same text as FieldInterfaceType.Concatinate and FieldInterfaceType.ConcatinateDetails,
        /// so all three match the same tag.
        /// </summary>
        public static readonly string Concatinate = "Concatinate";

        /// <summary>
        /// Multi-part token delimiter. Data joined with it can only be split back correctly if no
        /// part itself contains "$MIVAREX$".
        /// </summary>
        public static readonly string MivarexSeparator = "$MIVAREX$";

        /// <summary>
        /// A separate token is used so that a comma-level split can be told apart from the "$MIVAREX$"
        /// split.
        /// </summary>
        public static readonly string MivarexCommaSeparator = "$MPGCOM$";

        public static readonly string BtnAddChild = "btnAddChild";

        public static readonly string BtnAddressHistory = "btnAddressHistory";

        public static readonly string HdrAddress = "hdrAddress";

        public static readonly string HdrAddAddress = "hdrAddAddress";

        public static readonly string Address = "Address";

        /// <summary>
        /// The texts start with "DocUpload" while the field names do not. TakePhoto here is
        /// "DocUploadphoto", which differs from AppConfig.Features.TakePhoto ("takePhoto").
        /// </summary>
        public static readonly string FileUpload = "DocUploadfile";

        public static readonly string UploadOr = "DocUploadOr";

        public static readonly string TakePhoto = "DocUploadphoto";

        public static readonly string PreviewLabel = "Preview";

        public static readonly string UploadText1 = "UploadText1";

        public static readonly string UploadText2 = "UploadText2";

        public static readonly string UploadText3 = "UploadText3";

        /// <summary>
        /// CardViewHeader has the same text as FieldInterfaceType.CardViewHeader.
        /// </summary>
        public static readonly string Cardview = "Cardview";

        public static readonly string CardViewHeader = "CardViewHeader";

        public static readonly string NumberOfChildren = "NumberOfChildren";

        /// <summary>
        /// Begins with a space, so appending it to a label "Name" gives "Name *" without any extra
        /// spacing.
        /// </summary>
        public static readonly string Asterisk = " *";

        public static readonly string HdrDescendents = "hdrDescendents";

        public static readonly string HdrAncestors = "hdrAncestors";

        public static readonly string ChildIndex = "ChildIndex";

        public static readonly int MaxMobileNoLength = 15;

        /// <summary>
        /// A numeric code kept as text, so it equals only the string "3002".
        /// </summary>
        public static readonly string TypeCode3002 = "3002";

        /// <summary>
        /// Settings for the PIN lock. The storage keys here are lower-case with underscores, unlike
        /// most top-level keys.
        /// </summary>
        public static class PinCode
        {
            /// <summary>
            /// A PIN is five characters long.
            /// </summary>
            public const int Length = 5;

            public const string IsFileUploaded = "file_uploaded";

            public const string IsFilePicker = "file_picker";

            public const string StorageKey = "pincode";

            public const string PinLockCounterStorageKey = "pincode_lock_counter";

            public const string PinLockTimestampStorageKey = "pincode_lock_timestamp";

            /// <summary>
            /// The PIN lock allows three attempts.
            /// </summary>
            public const int MaximumTrialAttempts = 3;

            /// <summary>
            /// 30 minutes × 60 s × 1000 = 1,800,000 ms, well within int range. This is static
            /// readonly because a method call cannot form a const.
            /// </summary>
            public static readonly int PinLockDurationMilliseconds = (int)TimeSpan.FromMinutes(30).TotalMilliseconds;

            public const string SentToBackgroundOrLockedKey = "SentToBackgroundOrLockedKey";

            public const string NewPasswordUpdated = "NewPasswordUpdated";

            /// <summary>
            /// Same text as AppConfig.Features.BiometricAuthentication.
            /// </summary>
            public const string BiometricAuthentication = "BiometricAuthentication";

            public const string BiometricResetRequestConfirmation = "BiometricResetRequestConfirmation";
        }

        /// <summary>
        /// .NET custom date patterns. "MM" is the month and "mm" the minutes; "HH" is a 24-hour
        /// clock and "hh" or "h" a 12-hour clock. "MMM" and "MMMM" give abbreviated and full month
        /// names in the current culture.
        /// </summary>
        public static class DateFormats
        {
            public const string DayMonthYear = "dd-MM-yyyy";

            public const string DayMonthNameYear = "dd MMMM yyyy";

            public const string MonthName = "MMMM";

            /// <summary>
            /// Gives the full weekday name, a comma, the short month name and a two-digit day.
            /// Month and weekday names come from the culture in use.
            /// </summary>
            public const string AlphaDayAlphaMonthDay = "dddd, MMM dd";

            public const string TwentyFourHoursMinutes = "HH:mm";

            public const string TwentyFourHoursMinutesSeconds = "HH:mm:ss";

            /// <summary>
            /// MonthYearName and MonthNameSpaceYear hold the same pattern, "MMMM yyyy".
            /// </summary>
            public const string MonthYearName = "MMMM yyyy";

            public const string ShortMonthNameYear = "MMM yyyy";

            /// <summary>
            /// Despite its name, this pattern gives the two-digit month first, e.g. "03-2024".
            /// </summary>
            public const string YearMonthName = "MM-yyyy";

            public const string MonthNameSpaceYear = "MMMM yyyy";

            public const string DayMonthName3Year = "dd MMM yyyy";

            public const string MonthDayYear = "MMMM dd, yyyy";

            public const string DayMonthYearWithBackSlash = "dd/MM/yyyy";

            /// <summary>
            /// The 'T' is not a format specifier, so it appears literally. The pattern is the same
            /// as YearMonthDayWithTime4.
            /// </summary>
            public const string DayMonthYearWithTime = "yyyy-MM-ddTHH:mm:ss";

            public const string YearMonthDay = "yyyy-MM-dd";

            /// <summary>
            /// "M" accepts a one- or two-digit month, while "dd" needs two digits, e.g.
            /// "3/04/2024".
            /// </summary>
            public const string MDDYYYY = "M/dd/yyyy"; //For the salaryslip api response s

            public const string MMDDYYYY = "MM/dd/yyyy";

            public const string MDYYYY = "M/d/yyyy";

            public const string MMDYYYY = "MM/d/yyyy";

            /// <summary>
            /// Month/day/year with a 12-hour clock; "tt" needs an AM/PM designator.
            /// </summary>
            public const string MonthDayYearWithTime = "MM/dd/yyyy hh:mm:ss tt";

            public const string MonthDayYearWithTime1 = "M/dd/yyyy hh:mm:ss tt";

            public const string MonthDayYearWithTime2 = "M/d/yyyy hh:mm:ss tt";

            /// <summary>
            /// ".fff" takes exactly three fraction digits and ".ff" exactly two, so a value
            /// carrying milliseconds matches only the pattern with the matching digit count.
            /// </summary>
            public const string YearMonthDayWithTime3 = "yyyy-MM-ddTHH:mm:ss.fff";

            public const string YearMonthDayWithTime4 = "yyyy-MM-ddTHH:mm:ss";

            public const string YearMonthDayWithTime5 = "yyyy-MM-ddTHH:mm:ss.ff";

            /// <summary>
            /// With no space before "tt", this pattern fits text like "04/03/2024 10:00:00AM". The
            /// WITHSPACE variant needs "10:00:00 AM".
            /// </summary>
            public const string DDMMYYYYHHMMSSTT = "dd/MM/yyyy hh:mm:sstt";

            public const string DDMMYYYYHHMMSSTTWITHSPACE = "dd/MM/yyyy hh:mm:ss tt";

            /// <summary>
            /// A single "h" accepts a one- or two-digit hour, e.g. "9:05:00PM".
            /// </summary>
            public const string DDMMYYYYHMMSSTT = "dd/MM/yyyy h:mm:sstt";

            public const string MMDDYYYYHMMSSTT = "MM/dd/yyyy h:mm:sstt";

            public const string MMDDYYYYHMMSSTTWITHSPACE = "MM/dd/yyyy h:mm:ss tt";

            public const string MMDDYYYYHHMMSS = "MM/dd/yyyy hh:mm:ss";

            public const string MMDDYYYYHMMSS = "MM/dd/yyyy h:mm:ss";

            public const string DDMMYYYYHHMMSS = "dd/MM/yyyy hh:mm:ss";

            public const string DDMMYYYYHMMSS = "dd/MM/yyyy h:mm:ss";

            /// <summary>
            /// Uses dashes and a 24-hour clock, so there is no AM/PM part, e.g. "04-03-2024
            /// 22:00:00".
            /// </summary>
            public const string ddMMyyyyHHmmss = "dd-MM-yyyy HH:mm:ss";

            public const string dMyyyy = "d/M/yyyy";

            public const string ddMMyyyyWithDots = "dd.MM.yyyy";

            /// <summary>
            /// The ddMyyyy... names suggest a single M, but every one of these patterns uses "MM".
            /// ddMyyyyhmmsstt is the same text as DDMMYYYYHMMSSTT.
            /// </summary>
            public const string ddMyyyyhmmsstt = "dd/MM/yyyy h:mm:sstt";

            public const string ddMyyyyhhmmsstt = "dd/MM/yyyy hh:mm:sstt";

            public const string ddMyyyyhmmssttSpace = "dd/MM/yyyy h:mm:ss tt";

            public const string ddMyyyyhhmmssttSpace = "dd/MM/yyyy hh:mm:ss tt";

            /// <summary>
            /// The MMdyyyy... and MMddyyyy... variants also repeat patterns declared above;
            /// MMddyyyyhhmmssttSpace equals MonthDayYearWithTime.
            /// </summary>
            public const string MMdyyyyhmmsstt = "MM/d/yyyy h:mm:sstt";

            public const string MMddyyyyhhmmsstt = "MM/dd/yyyy hh:mm:sstt";

            public const string MMdyyyyhmmssttSpace = "MM/d/yyyy h:mm:ss tt";

            public const string MMddyyyyhhmmssttSpace = "MM/dd/yyyy hh:mm:ss tt";

            public const string DayMonthName3YearWithComma = "dd MMM, yyyy";

            /// <summary>
            /// A new array is built on each call, so a caller can reorder or change the one it
            /// receives without affecting any other caller.
            /// </summary>
            public static string[] GetDateFormats()
            {
                // When tried in order, as DateTime.ParseExact does with a format array, the first
                // matching entry decides the reading. "03/04/2024 10:00:00 AM" matches the first
                // entry and reads as 4 March. "03/04/2024" fails that entry and matches
                // "dd/MM/yyyy" as 3 April. dMyyyy, ddMMyyyyWithDots, MonthDayYear and
                // DayMonthName3YearWithComma are not listed, so text in only those shapes matches
                // nothing. Entries that repeat an earlier pattern never match anything the earlier
                // copy did not.
                var dateFormats = new string[] { MonthDayYearWithTime, DayMonthYearWithBackSlash, MonthDayYearWithTime1, MonthDayYearWithTime2, YearMonthDayWithTime4, DayMonthYear,
                AlphaDayAlphaMonthDay, DayMonthName3Year, DayMonthNameYear, MonthName, "MMMM yyyy", MonthNameSpaceYear, ShortMonthNameYear, TwentyFourHoursMinutes, TwentyFourHoursMinutesSeconds,
                YearMonthDay, YearMonthName, YearMonthDayWithTime3, YearMonthDayWithTime4, YearMonthDayWithTime5, MMDDYYYY, MMDYYYY, MDDYYYY, MDYYYY,
                DDMMYYYYHHMMSSTT, DDMMYYYYHHMMSSTTWITHSPACE, DDMMYYYYHMMSSTT, MMDDYYYYHMMSSTT, MMDDYYYYHMMSSTTWITHSPACE, MMDDYYYYHHMMSS, MMDDYYYYHMMSS, DDMMYYYYHHMMSS, DDMMYYYYHMMSS, ddMMyyyyHHmmss, ddMyyyyhmmsstt, ddMyyyyhhmmsstt, ddMyyyyhhmmssttSpace, ddMyyyyhmmssttSpace, MMdyyyyhmmsstt, MMddyyyyhhmmsstt, MMdyyyyhmmssttSpace, MonthDayYearWithTime };
                return dateFormats;
            }
        }

        /// <summary>
        /// Certificate and encoding inputs kept as constant texts and byte arrays.
        /// </summary>
        public static class Certificate
        {
            public const string CertificatePassphrase = "CERTIFICATE_PASSPHRASE_PLACEHOLDER";

            public const string CertificateRawData = "CERTIFICATE_RAW_DATA_PLACEHOLDER";

            /// <summary>
            /// UTF-8 bytes of the text, computed once when Certificate is first used. Every reader
            /// gets the same array instance, so writing into its elements changes it for all
            /// readers.
            /// </summary>
            public static readonly byte[] EncodeSalt = Encoding.UTF8.GetBytes("ENCODE_SALT_PLACEHOLDER");

            public static readonly byte[] EncodePassword = Encoding.UTF8.GetBytes("ENCODE_PASSWORD_PLACEHOLDER");
        }

        /// <summary>
        /// Relative request paths, each made of a versioned base plus a suffix. The private const
        /// bases are compile-time values, so their position does not matter. The public static
        /// readonly bases are initialized in textual order, so each must stay above the fields that
        /// build on it. Otherwise concatenation meets null and the path loses its base, e.g.
        /// "/config" instead of "config/v5/config".
        /// </summary>
        public static class ApiConstants
        {
            public const int ApiTimeOut = 90;

            private const string ProfileBaseUrl = "profile/v4";

            private const string TimesheetBaseUrl = "timesheets/v3";

            private const string PayslipBaseUrl = "payslips/v3";

            /// <summary>
            /// A bare segment with no base, unlike DocumentBaseUrl's own "/download" path further
            /// down, so a caller has to combine it with a base itself.
            /// </summary>
            public const string PayslipDownloadPath = "download";

            private const string DocumentBaseUrl = "documents/v4";

            private const string ExpensesBaseUrl = "expenses";

            private const string AzurePush = "azurepush";

            /// <summary>
            /// The first static readonly base. GetAppConfigPath and the other config paths below
            /// read it during initialization.
            /// </summary>
            public static readonly string GetAppConfigBaseUrl = "config/v5";

            public static readonly string GetAppConfigPath = GetAppConfigBaseUrl + "/config";

            /// <summary>
            /// Built exactly like GetAppConfigPath, so both hold "config/v5/config".
            /// </summary>
            public static readonly string DynamicDashboardConfigPath = GetAppConfigBaseUrl + "/config";

            public static readonly string GetFaqPath = GetAppConfigBaseUrl + "/faq";

            /// <summary>
            /// Built on GetAppConfigPath rather than the base, giving
            /// "config/v5/config/app-version-check". It has to stay below that field.
            /// </summary>
            public static readonly string GetAppVersionCheckPath = GetAppConfigPath + "/app-version-check";

            public static readonly string GetRexLangPath = GetAppConfigBaseUrl + "/rexsource";

            public static readonly string GetOnboardingPath = GetAppConfigBaseUrl + "/OnboardingMetaData";

            public static readonly string GetAppCountries = GetAppConfigBaseUrl + "/AppCountries";

            public static readonly string GetSmartNudges = GetAppConfigBaseUrl + "/SmartNudges";

            public static readonly string GetCachesettings = GetAppConfigBaseUrl + "/Cachesettings";

            /// <summary>
            /// Another static readonly base. Both feedback paths below it need it initialized
            /// first.
            /// </summary>
            public static readonly string GetFeedbackBaseUrl = "feedback/v3";

            public static readonly string GetFeedbackTopicsPath = GetFeedbackBaseUrl + "/feedbacktopic";

            public static readonly string SubmitFeedbackPath = GetFeedbackBaseUrl + "/SubmitFeedback";

            /// <summary>
            /// The onboarding paths that follow all start with "onboarding/v3".
            /// </summary>
            public static readonly string GetOnboardingBaseUrl = "onboarding/v3";

            public static readonly string GetStaticDataPath = GetOnboardingBaseUrl + "/staticdata";

            public static readonly string GetRegisteredInfoPath = GetOnboardingBaseUrl + "/registeredinfo";

            public static readonly string StartOnboarding = GetOnboardingBaseUrl + "/StartOnboarding";

            public static readonly string EndOnboarding = GetOnboardingBaseUrl + "/endonboarding";

            public static readonly string UploadOnboardingData = GetOnboardingBaseUrl + "/uploadonboarding";

            public static readonly string DownloadOnboardingData = GetOnboardingBaseUrl + "/downloadonboarding";

            public static readonly string AddressHistory = GetOnboardingBaseUrl + "/Addresshistory";

            public static readonly string SaveAddress = GetOnboardingBaseUrl + "/SaveAddress";

            public static readonly string RegisterDocument = GetOnboardingBaseUrl + "/registerdocument";

            public static readonly string GenerateDocument = GetOnboardingBaseUrl + "/generatedocument";

            public static readonly string ApproveDocument = GetOnboardingBaseUrl + "/approvedocument";

            public static readonly string RegisterSalaryData = GetOnboardingBaseUrl + "/registersalarydata";

            public static readonly string GetSalaryData = GetOnboardingBaseUrl + "/salarydata";

            public static readonly string DeleteEmergencyContact = GetOnboardingBaseUrl + "/DeleteEmergencyContact";

            /// <summary>
            /// Built on the private const ProfileBaseUrl, e.g. "profile/v4/putProfile".
            /// </summary>
            public static readonly string GetPutProfilePath = ProfileBaseUrl + "/putProfile";

            public static readonly string GetProfilePath = ProfileBaseUrl + "/profile";

            public static readonly string NationalIdPostPath = ProfileBaseUrl + "/azure-link";

            public static readonly string GetCountriesPath = ProfileBaseUrl + "/countries";

            public static readonly string GetProvincesPath = ProfileBaseUrl + "/provinces";

            public static readonly string GetCandidateConsentPath = ProfileBaseUrl + "/candidateconsent";

            public static readonly string GetCitiesPath = ProfileBaseUrl + "/cities";

            /// <summary>
            /// Same text as GetProfilePath ("profile/v4/profile"). Only what the caller does with
            /// the path tells the two apart.
            /// </summary>
            public static readonly string DeleteProfilePath = ProfileBaseUrl + "/profile";

            public static readonly string RegisterCandidatePath = ProfileBaseUrl + "/register";

            public static readonly string GetReferralsPath = ProfileBaseUrl + "/getreferrals";

            /// <summary>
            /// The route text is spelled "postrefferals", and the request goes to that exact path.
            /// </summary>
            public static readonly string PostReferralPath = ProfileBaseUrl + "/postrefferals";

            public static readonly string CandidateDetails = ProfileBaseUrl + "/candidatedetails";

            public static readonly string LogoutCanidate = ProfileBaseUrl + "/logout";

            public static readonly string GetContractsPath = TimesheetBaseUrl + "/contracts";

            public static readonly string GetTimesheetsPath = TimesheetBaseUrl + "/timesheets";

            public static readonly string CreateTimesheetPath = TimesheetBaseUrl + "/timesheet";

            /// <summary>
            /// Built on GetTimesheetsPath, giving "timesheets/v3/timesheets/day-details". It must
            /// stay below that field.
            /// </summary>
            public static readonly string GetTimesheetDayPath = GetTimesheetsPath + "/day-details";

            public static readonly string GetTimeSheetDocument = TimesheetBaseUrl + "/timeSheetDocuments";

            public static readonly string GetPayslipsAssociateTypePath = PayslipBaseUrl + "/payslips/AssociateType";

            public static readonly string GetPayslipsPath = PayslipBaseUrl + "/payslips";

            public static readonly string GetSalarySlipPath = PayslipBaseUrl + "/salarylist";

            /// <summary>
            /// Ends with "?", so whatever a caller appends becomes the query string.
            /// </summary>
            public static readonly string GetSalaryPath = PayslipBaseUrl + "/salarydetails?";

            /// <summary>
            /// Split over two lines only for layout. The value is
            /// "payslips/v3/maximumadvancerequestamount".
            /// </summary>
            public static readonly string GetMaximumAdvanceRequestAmountPath = PayslipBaseUrl +
                                                                               "/maximumadvancerequestamount";

            public static readonly string GetAdvancePaymentRequestList = PayslipBaseUrl + "/GetAdvancePayments";

            public static readonly string CreateAdvancePaymentRequest = PayslipBaseUrl + "/CreateAdvancePayment";

            public static readonly string DeleteAdvancePaymentRequest = PayslipBaseUrl + "/DeleteAdvancePayment";

            public static readonly string GetHolidaysPath = PayslipBaseUrl + "/holidaydetails";

            public static readonly string GetReservationsPath = PayslipBaseUrl + "/GetReservations";        
                       
            /// <summary>
            /// Declared in the middle of the class, but still above every path that uses it, which
            /// keeps the initialization order valid.
            /// </summary>
            public static readonly string SearchJobBaseUrl = "jobs/v4";

            public static readonly string GetSearchJobListPath = SearchJobBaseUrl + "/searchjobs";

            public static readonly string Getsitecoremasterdata = SearchJobBaseUrl + "/sitecoremasterdata";

            public static readonly string GetRecommendedJobListPath = SearchJobBaseUrl + "/RecommendedJobs";

            public static readonly string GetAppliedJobListPath = SearchJobBaseUrl + "/AppliedJobs";

            public static readonly string SaveJobPath = SearchJobBaseUrl + "/savejob";

            public static readonly string RemoveSaveJobPath = SearchJobBaseUrl + "/deletejob";

            public static readonly string GetSaveJobListPath = SearchJobBaseUrl + "/getsavedjobs";

            public static readonly string GetJobDetailsPath = SearchJobBaseUrl + "/jobdetails";

            public static readonly string GetJobQuestionsPath = SearchJobBaseUrl + "/jobquestions";

            public static readonly string ApplyJobPath = SearchJobBaseUrl + "/jobapplywithemail";

            public static readonly string GetEducationDataPath = SearchJobBaseUrl + "/getdegreemasterdata";

            public static readonly string GetMasterDataIncomePath = SearchJobBaseUrl + "/getMasterDataIncomeSupportList";

            public static readonly string GetMasterDataProtectedCategoryPath = SearchJobBaseUrl + "/getMasterDataProtectedCategoryList";

            public static readonly string GetMasterDataWorkingStatusPath = SearchJobBaseUrl + "/getMasterDataWorkingStatus";

            public static readonly string GetSkillsMasterdataPath = SearchJobBaseUrl + "/GetSkillsMasterdata";

            public static readonly string GetAlertsUrl = SearchJobBaseUrl + "/GetAlerts";

            public static readonly string CreateAlertsUrl = SearchJobBaseUrl + "/CreateAlert";

            public static readonly string UpdateAlertssUrl = SearchJobBaseUrl + "/UpdateAlerts";

            public static readonly string DeleteAlertsUrl = SearchJobBaseUrl + "/DeleteAlert";

            public static readonly string GetJobAlertsCountUrl = SearchJobBaseUrl + "/GetUserJobdata";

            public static readonly string GetSearchByIdsPath = SearchJobBaseUrl + "/searchbyjobid";

            /// <summary>
            /// Uses the config base, not DocumentBaseUrl, so it resolves to
            /// "config/v5/documentCategories".
            /// </summary>
            public static readonly string GetDocumentCategory = GetAppConfigBaseUrl + "/documentCategories";

            /// <summary>
            /// The route text is cased "upLoadDocument". A case-sensitive server needs exactly this
            /// text.
            /// </summary>
            public static readonly string UploadDocument = DocumentBaseUrl + "/upLoadDocument";

            public static readonly string GetDocumentList = DocumentBaseUrl + "/DocumentList";

            public static readonly string DownloadDocument = DocumentBaseUrl + "/download";

            public static readonly string DeleteDocument = DocumentBaseUrl + "/deleteDocument";

            public static readonly string GetUplodedCv = DocumentBaseUrl + "/latestcv";

            /// <summary>
            /// The expenses paths have no version segment, e.g. "expenses/contracts".
            /// </summary>
            public static readonly string GetExpensesContractsPath = ExpensesBaseUrl + "/contracts";

            public static readonly string GetExpensesDeclarationEntitiesPath = ExpensesBaseUrl + "/entitiesbydate";

            public static readonly string SaveExpenseDeclaration = ExpensesBaseUrl + "/savedeclaration";

            public static readonly string GetExpenseDeclarationListPath = ExpensesBaseUrl + "/declarationslist";

            public static readonly string GetExpenseDeclaration = ExpensesBaseUrl + "/getdeclaration";

            public static readonly string GetExpenseDeclarationDeletePath = ExpensesBaseUrl + "/deletedeclaration";

            public static readonly string GetDocumentDownloadPath = ExpensesBaseUrl + "/downloaddocument";

            public static readonly string GetOpenDeclarationCountPath = ExpensesBaseUrl +
                                                                        "/getopendeclarationscount";

            /// <summary>
            /// Built on the private const AzurePush, giving "azurepush/GetNotificationMessages".
            /// </summary>
            public static readonly string GetNotificationMessages = AzurePush + "/GetNotificationMessages";

            /// <summary>
            /// The three SignalR paths differ in case ("SignalR/v5" against "SIGNALR/V5").
            /// SignalRConnect also carries its own query, "?hub=serverless".
            /// </summary>
            public static readonly string GetUnProcessedEvents = "SignalR/v5/FetchUnprocessedEvents";

            public static readonly string SignalRConnect = "SIGNALR/V5/?hub=serverless";

            public static readonly string ProcessDataBackground = "SignalR/v5/publishevent";
        }

        public static class SearchJob
        {
            /// <summary>
            /// Not readonly, so any code can reassign it at run time. It also cannot be used as a
            /// case label.
            /// </summary>
            public static string SeusecureStorage = "store_job_last_date";

            /// <summary>
            /// Filter key texts, mostly lower camel case. Default, SortBy and SearchBy hold
            /// capitalised words, and the last two contain spaces.
            /// </summary>
            public static class Filter
            {
                public const string Cities = "cities";

                public const string Company = "company";

                public const string ContractType = "contractType";

                public const string County = "county";

                public const string Education = "education";

                public const string EmploymentType = "employmentType";

                public const string ExperienceLevel = "experienceLevel";

                public const string Industries = "industries";

                public const string JobOfferType = "jobOfferType";

                public const string JobTypes = "jobTypes";

                public const string LocationDistance = "locationDistance";

                public const string ManagementLevel = "managementLevel";

                public const string Municipality = "municipality";

                public const string SalaryRange = "salaryRange";

                public const string SalaryRangeLevels = "salaryRangeLevels";

                public const string SortOrder = "sortOrder";

                public const string Specialization = "specialization";

                public const string WorkingHours = "workingHours";

                public const string Radius = "radius";

                public const string Default = "Default";

                public const string SortBy = "Sort by";

                public const string SearchBy = "Search by";

                public const string ShowDisabilityIcon = "showDisabilityIcon";
            }
        }

        public static class WindowInterfaceType
        {
            public const string NoTop = "NoTop";

            public const string NoBottom = "NoBottom";

            public const string TitleChange = "TitleChange";

            public const string DynamicTitleChange = "DynamicTitleChange";

            /// <summary>
            /// The text is "ExectureInterface", so only metadata spelled that way matches it.
            /// </summary>
            public const string ExecuteInterface = "ExectureInterface";

            public const string BaseWindowId = "BaseWindowId";

            public const string SaveData = "SaveData";

            /// <summary>
            /// This "SaveAll" equals SaveEventType.SaveAllWindowsDetails, not
            /// SaveEventType.SaveAll, whose text is "GenralSave".
            /// </summary>
            public const string SaveAll = "SaveAll";

            public const string LoadData = "LoadData";

            public const string BottomButton = "BottomButton";

            public const string ButtonType = "ButtonType";

            public const string ButtonText = "ButtonText";

            public const string ButtonIcon = "ButtonIcon";

            public const string LoadStatic = "LoadStatic";

            public const string NavigateToView = "NavigateToView";

            public const string GenericSave = "GenericSave";

            public const string CancelButtonText = "CancelButtonText";

            public const string SubmitButtonText = "SubmitButtonText";

            public const string DataWindowId = "DataWindowId";

            /// <summary>
            /// Same text as LoadEventType.LoadSkillsDropdown.
            /// </summary>
            public const string LoadSkillsDropdown = "LoadSkillsDropdown";

            /// <summary>
            /// These two, like SearchJob.SeusecureStorage, are plain static fields. They can be
            /// reassigned at run time and cannot appear in case labels.
            /// </summary>
            public static string SubmitLoginData = "SubmitLoginData";

            public static string RequestAdvancePayment = "RequestAdvancePayment";
        }

        /// <summary>
        /// Condition names as lower-camel texts.
        /// </summary>
        public static class AdditionalInfoConditions
        {
            public const string InvalidNif = "invalidNif";

            public const string BullhornIdNotFound = "bullhornIdNotFound";

            public const string ConsentsVersionUpdate = "consentsVersionUpdate";
        }

        /// <summary>
        /// Feature and module names as they are written in the app configuration.
        /// </summary>
        public static class AppConfig
        {
            public static class Features
            {
                public const string ContractList = "contractList";

                public const string CreateTimeSheet = "createTimesheet";

                public const string Timetable = "timetable";

                public const string UploadDocument = "uploadDocument";

                public const string UpdateProfile = "updateProfile";

                public const string DobVisible = "dobVisible";

                public const string BranchDetails = "branchDetails";

                /// <summary>
                /// Unlike most feature texts, this one starts with a capital letter, so it needs
                /// that exact casing.
                /// </summary>
                public const string IsGetCountriesEnabled = "IsGetCountriesEnabled";

                public const string PayslipDetails = "payslipsDetails";

                public const string PayslipDownload = "payslipsDownload";

                public const string ContactDetails = "contactDetails";

                public const string CountryList = "countryList";

                public const string NationalIdTypes = "nationalIdTypes";

                public const string ShowNationalIdTypes = "showNationalIdTypes";

                public const string NationalIdValidation = "nationalIdValidation";

                public const string ConsentsNl = "consentsNl";

                public const string ConsentsEs = "consentsEs";

                public const string ShowJobCompanyName = "showJobCompanyName";

                public const string ResumeDropdown = "resumeDropdown";

                public const string ResumeMandatory = "resumeMandatory";

                public const string SecondSurname = "secondSurname";

                public const string ShowMasterdataIncome = "ShowMasterdataIncome";

                public const string ShowMasterDataProtectedCategory = "ShowMasterDataProtectedCategory";

                public const string ShowMasterDataWorkingStatus = "ShowMasterDataWorkingStatus";

                public const string ShowSkillSelect = "ShowSkillSelect";

                public const string EnableRecommendedJobs = "EnableRecommendedJobs";

                public const string CandidateConsent = "candidateConsent";

                public const string ReEnterEmail = "reEnterEmail";

                public const string IsProfileDataVisible = "IsProfileDataVisible";

                public const string IsConsentVisible = "IsConsentVisible";

                public const string IsLocationLink = "IsLocationLink";

                public const string LoginPopup = "loginpopup";

                public const string TakePhoto = "takePhoto";

                public const string DisplaySalaryCard = "displaySalaryCard";

                public const string SmartNudges = "smartNudges";
                /// <summary>
                /// Same text as PinCode.BiometricAuthentication.
                /// </summary>
                public const string BiometricAuthentication = "BiometricAuthentication";

                public const string CopyTimesheetWeek = "CopyTimesheetWeek";

                public const string CopyDayTimesheet = "CopyDayTimesheet";

                /// <summary>
                /// The text "ProcessSaveDeclaration" does not follow the field name, and lookups
                /// see only the text.
                /// </summary>
                public const string ExpensesSubmit = "ProcessSaveDeclaration";

                public const string FetchUnprocessedEvent = "FetchUnprocessedEvent";

                public const string IsWebViewLoginBlocked = "IsWebViewLoginBlocked";

                public const string IsSocialLogin = "IsSocialLogin";
            }

            /// <summary>
            /// Module texts are mostly lower case. Notification, APILogs and AppRating are
            /// capitalised, and BackgroundProcess is "backgroundProcessing".
            /// </summary>
            public static class Modules
            {
                public const string Timesheet = "timesheets";

                public const string Profile = "profile";

                public const string Payslips = "payslips";

                public const string Holidays = "holidays";

                public const string Dashboard = "dashboard";

                public const string JobSearch = "jobs";

                public const string Expenses = "expenses";

                public const string DocumentManagement = "documents";

                public const string SelmeTec = "selmeTec";

                public const string Login = "login";

                public const string Notification = "Notification";

                public const string APILogs = "APILogs";

                public const string AppRating = "AppRating";

                public const string BackgroundProcess = "backgroundProcessing";

            }
        }

        // App Interface Types

        public static class AppCountryInterfaceType
        {
            // Sitecore Url
            public const string SitecoreUrl = "sitecoreUrl";

            // Conditions For Additonal Info
            public const string ConditionsForAdditionalInfo = "conditionsForAdditionalInfo";

            // Default Language
            public const string DefaultLanguage = "defaultLanguage";

            // Supported Languages
            public const string SupportedLanguages = "supportedLanguages";

            // Force logout interval
            public const string ForceLogoutInterval = "ForceLogoutInterval";

            // Logout Behaviour interface type
            public const string ForceLogoutType = "ForceLogoutType";

            /// <summary>
            /// Same text as the top-level SmartNudgeVersion key.
            /// </summary>
            public const string SmartNudgeVersion = "SmartNudgeVersion";
        }

        /// <summary>
        /// NL and PL here have the same texts as Country.IsoNl and Country.IsoPl, so either pair
        /// compares equal.
        /// </summary>
        public static class AppCountryCode
        {
            public const string US = "US";

            public const string CA = "CA";

            public const string PL = "PL";

            public const string NL = "NL";
        }

        public static class AppRatingEvents
        {
            public const string JobApplySubmission = "JobApplySubmission";

            public const string TimesheetSubmission = "TimesheetSubmission";

            public const string ExpenseSubmission = "ExpenseSubmission";

            public const string JobAlertCreation = "JobAlertCreation";
            
            public const string SalarySlipViewed = "SalarySlipViewed";

            public const string HolidayTabViewed = "HolidayTabViewed";

            public const string PaySlipViewed = "PaySlipViewed";
        }

        /// <summary>
        /// All is 0, so an unset AuthenticationType field reads as All.
        /// </summary>
        public enum AuthenticationType
        {
            All = 0,

            Auth = 1,

            UnUauth = 2
        }

        public static class AzureAdb2C
        {
            /// <summary>
            /// The keychain group is the single character "*".
            /// </summary>
            public const string IosKeyChainGroup = "*";

            /// <summary>
            /// These are Azure AD B2C error codes, held as the bare "AADB2C" code text.
            /// </summary>
            public const string RequestForgotPasswordExceptionCode = "AADB2C90118";

            public const string ChangePasswordRetryExceededExceptionCode = "AADB2C90157";
        }

        public static class CacheInValidate
        {
            public const string AppStart = "AppStart";

            public const string Reload = "Reload";

            public const string Login = "Login";

            public const string ForceUpgrade = "ForceUpgrade";

            public const string Retain = "Retain";

            public const string AppVersion = "AppVersion";
        }

        /// <summary>
        /// Single-letter unit codes. "M" means minutes here, not months.
        /// </summary>
        public static class CachePeriodType
        {
            public const string Hours = "H";

            public const string Minutes = "M";

            public const string Days = "D";
        }

        /// <summary>
        /// Each layout has an even value for its modifiable form and the next odd value for its
        /// fixed form (0/1, 2/3, 4/5). An even value is therefore always a modifiable layout.
        /// </summary>
        public enum CardViewType
        {
            ThreeDetailsHorizontalModifiable = 0,

            ThreeDetailsHorizontal = 1,

            ThreeDetailsVerticalModifiable = 2,

            ThreeDetailsVertical = 3,

            TwoDetailsModifiable = 4,

            TwoDetails = 5
        }

        public static class Common
        {
            /// <summary>
            /// A const may be built from another const, so this is fixed at compile time to
            /// "UNKNOWN_USER_TYPE".
            /// </summary>
            public const string Unknown = UserTypeStatus.UnknownUserType;

            /// <summary>
            /// Menu types shown only to workers whose profile allows them (see GetMenuItems).
            /// </summary>
            public const int TripMenuType = 3;

            /// <summary>
            /// The same number as FeatureIndex.Holidays, 23.
            /// </summary>
            public const int HolidayMenuType = 23;
        }

        /// <summary>
        /// The number is the control's identity when cast from int, so new types go at the end and
        /// existing numbers must not move.
        /// Each screen spells the field types of the metadata in its own dialect (the popups
        /// TEXT_BOX, the onboarding form InputText, the profile DECIMAL, the step windows Textbox):
        /// a name is an alias of its control kind's number, so the block model one switch creates
        /// for a field is the one another switch casts it to, and no switch names one kind twice.
        /// ToString of a kind gives one of its names, not necessarily the one written.
        /// </summary>
        public enum ControlTypes
        {
            /// <summary>
            /// Hidden is 0, so a default or unset ControlTypes value reads as Hidden.
            /// </summary>
            Hidden = 0,

            Text = 1,

            Option = 2,

            Checkbox = 3,

            Numeric = 4,

            Date = 5,

            Upload = 6,

            Email = 7,

            Url = 8,

            PhoneNo = 9,

            RadioGroup = 10,

            ContactList = 11,

            Year = 12,

            Label = 13,

            Cardview = 14,

            Button = 15,

            HiddenArray = 16,

            SelectedFileView = 17,

            Divider = 18,

            MaskedText = 19,

            CheckboxWithLink = 20,

            SkillSelect = 21,

            ZipCode = 22,

            /// <summary>
            /// After ZipCode the members run in name order. Each kind of its own takes its
            /// zero-based position in the list as its value: ArrayFieldWindow is the 27th member,
            /// so it is 26, and Validator is 101. Numbers such as 23 to 25 belong to no member, so
            /// (ControlTypes)23 has no name and ToString gives "23".
            /// </summary>
            AUTOSUGGESTIONS = Option,

            AddCardButton = Cardview,

            ArrayField = HiddenArray,

            ArrayFieldWindow = 26,

            Autocomplete = Option,

            BUTTON = Button,

            ButtonListBox = RadioGroup,

            CHECKBOX = Checkbox,

            CHECK_BOX = Checkbox,

            CONTACTPICKER = ContactList,

            CONTACT_PICKER = ContactList,

            Calendar = Date,

            Calender = Date,

            CardView = Cardview,

            CardViewChips = RadioGroup,

            /// <summary>
            /// An alias may name a member declared later, as long as no cycle forms. CarretDownIcon
            /// therefore takes DIVIDER's 47.
            /// </summary>
            CarretDownIcon = DIVIDER,

            CheckBox = Checkbox,

            CheckboxButton = Checkbox,

            ContactListBox = ContactList,

            ContactPicker = ContactList,

            CustomCardView = 43,

            DATEPICKER = Date,

            DATE_PICKER = Date,

            DECIMAL = Numeric,

            /// <summary>
            /// DIVIDER is 47, a different kind from Divider, which is 18. A case-sensitive
            /// Enum.Parse picks by the exact casing in the metadata.
            /// </summary>
            DIVIDER = 47,

            DROPDOWN = Option,

            DYNAMIC_CARDVIEW = SkillSelect,

            DYNAMIC_CARD_VIEW_LIST = Cardview,

            DYNAMIC_LABEL = Divider,

            DashedBorderButton = 52,

            DatePicker = Date,

            DateTime = Date,

            Datepicker = Date,

            DividerView = DIVIDER,

            Dropdown = Option,

            DynamicCardView = Cardview,

            /// <summary>
            /// DynamicLabel maps to MIVAREX_LABEL (77), while DYNAMIC_LABEL maps to Divider (18),
            /// so these two similar names are different kinds.
            /// </summary>
            DynamicLabel = MIVAREX_LABEL,

            EditText = Text,

            Entry = Text,

            FILE_UPLOAD = Upload,

            FilePicker = Upload,

            FileUploadButton = Button,

            HORIZONTALLABEL = Divider,

            Header = 66,

            /// <summary>
            /// Image maps to LABEL (73), not to Label (13).
            /// </summary>
            Image = LABEL,

            /// <summary>
            /// Information and InputFocus are aliases of Numeric (4), so they create the same block
            /// as DECIMAL.
            /// </summary>
            Information = Numeric,

            Input = Text,

            InputButton = Button,

            InputFocus = Numeric,

            InputText = Text,

            /// <summary>
            /// LABEL is 73 while Label is 13. Names differing only in case can be different kinds
            /// here.
            /// </summary>
            LABEL = 73,

            LabelDetail = Divider,

            LabelText = LABEL,

            MIVAREXButtonControl = Button,

            MIVAREX_LABEL = 77,

            MessageBox = 78,

            /// <summary>
            /// NONE is 0, the same value as Hidden and the default.
            /// </summary>
            NONE = Hidden,

            NUMERIC_FIELD = Numeric,

            NumberRange = Numeric,

            /// <summary>
            /// PhoneNumber maps to ContactList (11), not to PhoneNo (9).
            /// </summary>
            PhoneNumber = ContactList,

            ProgressLine = DIVIDER,

            PtDropdownList = RadioGroup,

            RADIO = RadioGroup,

            RADIOBUTTON = RadioGroup,

            RADIO_COLLECTION = 87,

            REPEATER = Cardview,

            RadioButton = RadioGroup,

            SEARCH_CONSENT = CheckboxWithLink,

            SearchConsent = CheckboxWithLink,

            /// <summary>
            /// SecuredTextBox maps to MaskedText (19).
            /// </summary>
            SecuredTextBox = MaskedText,

            SelectButton = RadioGroup,

            SelectionView = SkillSelect,

            StaticTextbox = Divider,

            TEXT_BOX = Text,

            TITLE = 97,

            TextView = LABEL,

            Textbox = Text,

            UploadButton = Upload,

            Validator = 101,

            ZIPCODE = ZipCode
        }

        public static class Country
        {
            public const string IsoSpain = "ES";

            public const string IsoNl = "NL";

            public const string IsoPl = "PL";

            public const string IsoItaly = "IT";

            public const string IsoUs = "US";

            public const string IsoCa = "CA";
        }

        public static class DefinedErrorTypes
        {
            public const string ProfileNotUpdated = "PROFILE_NOT_UPDATED";

            public const string UserAlreadyFoud = "USER_FOUND";
        }

        public static class DeleteEventType
        {
            public const string DeletePersonalContact = "DeletePersonalContact";
        }

        public static class DeviceFamily
        {
            public const string Samsung = "samsung";
        }

        public static class DevicePlatformInfo
        {
            public const string AndroidDevice = "Android";

            public const string IosDevice = "iOS";
        }

        public static class DocumentSourceApplication
        {
            public const string Bullhorn = "BULLHORN";
        }

        public static class Expense
        {
            public const string WorkRegistrationType = "Amount";
        }

        /// <summary>
        /// The texts differ from the field names: Initiated is "Initial" and Rejected is
        /// "Disapproved".
        /// </summary>
        public static class ExpenseDeclarationStatus
        {
            public const string Initiated = "Initial";

            public const string Submitted = "Submitted";

            public const string Approved = "Approved";

            public const string Rejected = "Disapproved";
        }

        /// <summary>
        /// Numbers run from 1 to 24 with 21 unused, and FeatureIndex.Holidays shares 23 with
        /// Common.HolidayMenuType.
        /// </summary>
        public static class FeatureIndex
        {
            public const int SearchJobDashboard = 1;

            public const int Expenses = 2;

            public const int Timesheets = 3;

            public const int Payslips = 4;

            public const int Faq = 5;

            public const int Logout = 6;

            public const int MyInfo = 7;

            public const int MyEmpInfo = 8;

            public const int SettingsAndPreferences = 9;

            public const int Feedback = 10;
            /// <summary>
            /// Document Dashboard
            /// </summary>
            public const int DocumentDashboard = 11;

            public const int ContactList = 12;

            public const int Salaryslips = 13;

            public const int LogoutByClearCache = 14;

            public const int MyJob = 15;

            /// <summary>
            /// Referer A Friend
            /// </summary>
            public const int RefereAFriend = 16;
            /// <summary>
            /// Document Manpower
            /// </summary>
            public const int DocumentManpower = 17;

            public const int JobAlerts = 18;

            public const int AssociateInformation = 19;

            public const int BranchDetails = 20;

            public const int MyJobAssociate = 22;

            public const int Holidays = 23;

            public const int SmartNudges = 24;
        }

        /// <summary>
        /// Several fields share one text: Concatinate and ConcatinateDetails are both
        /// "Concatinate", and ButtonIcon and Icon are both "Icon". A single switch cannot list both
        /// members of such a pair, because duplicate case label values do not compile.
        /// </summary>
        public static class FieldInterfaceType
        {
            public const string LabelTopNBottom = "TopNBottom";

            public const string BottomLabelLink = "BottomLabelLink";

            /// <summary>
            /// The text is just "Type", so it matches any tag written exactly "Type".
            /// </summary>
            public const string ButtonType = "Type";

            public const string AddButtonText = "AddText";

            public const string ButtonIcon = "Icon";

            public const string LabelColanSep = "Colansep";

            public const string PopUpWindowId = "PopUpWindowId";

            public const string Numeric = "Numeric";

            public const string PhoneNumber = "PhoneNumber";

            public const string Email = "Email";

            public const string UploadButton = "UploadButton";

            public const string Tooltip = "Tooltip";

            public const string EnableField = "EnableField";

            public const string LabelTopNBottomArray = "TopNBottomArray";

            public const string LabelMessage = "LabelMessage";

            public const string DocumentHiddenArray = "DocumentHiddenArray";

            public const string DocumentType = "DocumentType";

            public const string ShowHeader = "ShowHeader";

            public const string HardCoded = "HardCoded";

            public const string HardCodedRex = "HardCodedRex";

            public const string HardCodedStaticData = "HardCodedStaticData";

            public const string DashedBorderButton = "DashedBorderButton";

            public const string IsChecked = "IsChecked";

            public const string IsIndentedChild = "IsIndentedChild";

            public const string HeaderText = "HeaderText";

            /// <summary>
            /// The texts begin with a digit, "3Details" and "2Details".
            /// </summary>
            public const string ThreeDetails = "3Details";

            public const string TwoDetails = "2Details";

            public const string BankDetails = "BankDetails";

            public const string ReloadScreen = "ReloadScreen";

            public const string IsCardViewType = "CardViewType";

            /// <summary>
            /// The item texts are lower case ("item1" to "item3").
            /// </summary>
            public const string Item1 = "item1";

            public const string Item2 = "item2";

            public const string Item3 = "item3";

            public const string Edit = "Edit";

            public const string Delete = "Delete";

            public const string ConcatinateDetails = "Concatinate";

            public const string SpainConcatinate = "SpainConcatinate";

            public const string FirstNameLastName = "FirstNameLastName";

            public const string NoData = "NoData";

            public const string Validator = "Validator";

            public const string MaxLength = "MaxLength";

            public const string DependentField = "DependentField";

            public const string GreaterThanEqual = "GreaterThanEqual";

            public const string DeleteData = "DeleteData";

            public const string DropdownLoad = "DropdownLoad";

            public const string DropdownFilldata = "DropdownFilldata";

            public const string Condition = "Condition";

            public const string MaximumDate = "MaximumDate";

            public const string MinimumDate = "MinimumDate";

            public const string DependentMappingFieldId = "DependentMappingFieldId";

            public const string CardViewFillData = "CardViewFillData";

            public const string ArrayDataIndex = "ArrayDataIndex";

            public const string HideWhenNoData = "HideWhenNoData";

            public const string HideFields = "HideFields";

            public const string ShowField = "ShowField";

            public const string RemoveEntry = "RemoveEntry";

            public const string MaskCharacters = "MaskCharacters";

            public const string InputType = "InputType";

            public const string Header = "Header";

            public const string Upload = "Upload";

            public const string IsSelected = "IsSelected";

            public const string CardViewHeader = "CardViewHeader";

            public const string Concatinate = "Concatinate";

            public const string MaxSkillLimit = "MaxSkillLimit";

            public const string FileSize = "FileSize";

            public const string FileType = "FileType";

            public const string Link = "Link";

            public const string LinkType = "LinkType";

            public const string Icon = "Icon";

            public const string Links = "Links";

            public const string FontFamily = "FontFamily";

            public const string FontSize = "FontSize";

            public const string TextColor = "TextColor";

            public const string LabelStyle = "LabelStyle";
            
            public const string ShowWhenConsentVersionUpdated = "ShowWhenConsentVersionUpdated";
            
            public const string ShowWhenTCPPVersionUpdated = "ShowWhenTCPPVersionUpdated";

            public const string Placeholder = "Placeholder";

            public const string Visibility = "Visibility";

            public const string Additional_Zipcode = "Additional_Zipcode";

            public const string SingleLineBlueLabel = "SingleLineBlueLabel";

            public const string Accountnumberlabel = "Accountnumberlabel";
        }

        public static class FilterControl
        {
            public const int CheckboxWithCount = 0;

            public const int CheckboxWithoutCount = 1;

            public const int RadioButton = 2;

            public const int RadioButtonWithCount = 3;

            public const int Slider = 4;
        }

        /// <summary>
        /// Most of these are upper-snake error codes. SomethingWentWrong is camel case, and
        /// InternetNotAvailable is a whole sentence compared as text.
        /// </summary>
        public static class HttpErrorTypes
        {
            public const string ProfileNotLinked = "PROFILE_ID_NOT_LINKED";

            public const string ProfileNotFound = "USER_NOT_FOUND";

            public const string OperationNotSupported = "OPERATION_NOT_SUPPORTED";

            public const string FieldValidationError = "FIELD_VALIDATION_ERROR";

            public const string SomethingWentWrong = "SomethingWentWrong";

            public const string AppConfigDetailsNotFound = "APPCONFIG_URL_NOT_FOUND";

            public const string DeclarationsNotFound = "DECLARATIONS_NOT_FOUND";

            public const string TokenIsRequired = "TOKEN_IS_REQUIRED";

            public const string ResponseManipulate = "RESPONSE_MANIPULATE";

            public const string InternetNotAvailable = "The Internet connection appears to be offline.";
        }

        /// <summary>
        /// Job alert result codes, 1000 to 1004, with SUCCESS at 1000.
        /// </summary>
        public static class JobAlertResponse
        {
            public const int SUCCESS = 1000;

            public const int AlreadyExists = 1001;

            public const int ERROR = 1002;

            public const int NotFound = 1003;

            public const int LimitExceeded = 1004;
        }

        public static class JobApply
        {
            public const string QuickApply = "Quick Apply";

            public const string StandardApply = "Standard Apply";

            public const string UtmSource = "AMA";

            public const string Referer = "direct";

            public const string Upload = "upload";

            public const string WorkingStatusYes = "Yes";

            public const string LatestCvInvalidate = "LatestCvInvalidate";

            public static class IdType
            {
                public const string Nie = "NIE";

                public const string Nif = "NIF";
            }

            public static class ConsentAnswer
            {
                public const string Yes = "YES";

                public const string No = "NO";
            }
        }

        /// <summary>
        /// 00 is just 0, since a leading zero does not make the literal octal in C#. Save is also
        /// the default value.
        /// </summary>
        public enum JobCommandType
        {
            Save = 00,

            Recommended = 1,

            Applied = 2,

            Saved = 3,

            History = 4,

            FavouriteJobs = 5,

            MyJob = 6,

            ReEngageJobs = 7,

            SelmeTec = 8,

            Unknown = 9
        }

        public static class JobSearchAlertMessage
        {
            public const string AlreadyApplied = "AlreadyApplied";

            public const string NoJobFound = "NoJobFound";

            public const string KoError = "KOError";

            public const string AlreadyAppliedKoError = "AlreadyAppliedKOError";

            public const string DataError = "DataError";

            public const string NieAlreadyUsed = "NIEAlreadyUsed";

            /// <summary>
            /// The text "1", compared as a string.
            /// </summary>
            public const string KillerQuestionIncorrect = "1";
        }

        public enum JobSpecialization
        {
            None = 0, //To Represent there is no value present.

            All = 1, //Both Human Resource and Engineering.

            Manpower = 2, //For Human Resource.

            ManpowerEngineering = 3 //For Engineering.
        }

        public static class LabelStyle
        {
            public const string Bold = "Bold";

            public const string Italic = "Italic";

            public const string BoldItalic = "BoldItalic";
        }

        /// <summary>
        /// Values are implicit, from Default = 0 to Normal = 6. Inserting a member renumbers every
        /// member after it.
        /// </summary>
        public enum LabelType
        {
            Default,

            Star,

            Information,

            ImagedFollowed,

            Link,

            UploadDetails,

            Normal
        }

        public static class LoadEventType
        {
            public const string HistoryAdress = "ADDRESSESAPP";

            public const string LoadData = "LoadData";

            public const string LoadStepData = "LoadStepData";

            public const string SpainAddressData = "SpainAddressData";

            public const string PlConstactInfo = "PLConstactInfo";

            public const string PlOtherInfo = "PLOtherInfo";

            public const string PayrollTaxData = "PayrollTaxData";

            public const string LoadSpainCity = "LoadSpainCity";

            public const string LoadSpainProvinces = "LoadSpainProvinces";

            public const string LoadSpainCountry = "LoadSpainCountry";

            public const string LoadSkillsDropdown = "LoadSkillsDropdown";

            /// <summary>
            /// The text is "PLOtherTaxInfo", which differs from the field name.
            /// </summary>
            public const string PLTaxtherInfo = "PLOtherTaxInfo";
        }

        public static class LoadStaticData
        {
            public const string NlStaticData = "NlStaticData";

            public const string EsStaticData = "EsStaticData";
        }

        /// <summary>
        /// Values jump from 2 to 6, and 0 has no name. A default NationalIdTypeSpain is therefore
        /// none of the three.
        /// </summary>
        public enum NationalIdTypeSpain
        {
            Dni = 1,

            Passport = 2,

            Nie = 6
        }

        /// <summary>
        /// A leading zero does not change a value: 01 is 1 and 02 is 2. Members after DashBoardPage
        /// continue implicitly from 4, so Saved is 5 and DeepLink is 12. Dashboard (7) is not
        /// DashBoardPage (4).
        /// </summary>
        public enum NavigationPages
        {
            RecommendedJobsPage = 0,

            SavedJobsPage = 01,

            SearchSetViewPage = 02,

            NotificationPage = 3,

            DashBoardPage = 4,

            Saved,

            History,

            Dashboard,

            Notification,

            Notifications,

            DetailsViewRecPage,

            DetailsViewSavePage,

            DeepLink
        }

        public static class NotificationHub
        {
            public const string NotificationStatus = "NotificationStatus";

            public const string NotificationHubStatus = "NotificationHubStatus";

            public const string DelayedRegistration = "DelayedRegistration";

            public const string TemplateNameiOs = "ios-simple-template";

            public const string TemplateNameAndroid = "android-simple-template";

            public const int MinimumOSiOs = 0;

            public const int MaximumOSiOs = 8;
        }

        /// <summary>
        /// Polish mapping field texts, mostly lower case. Taxoffice ("taxoffice") and Taxofffice
        /// ("taxofffice") are different texts, and EmergencyContactButton equals the top-level
        /// BtnEmergencyContact.
        /// </summary>
        public static class PlMappingFeilds
        {
            public const string PhoneNumber = "mobileNumber";

            public const string EmailAddress = "email";

            public const string ResidenceAddress = "residenceaddress";

            public const string CorrespondeanceAddress = "correspondeanceaddress";

            public const string BirthDate = "birthdate";

            public const string BankAccount = "bankaccount";

            public const string Taxoffice = "taxoffice";

            public const string FamilyMembers = "familymembers";

            /// <summary>
            /// The text is "studentExpiredate", with only the first word break capitalised.
            /// </summary>
            public const string StudentExpireDate = "studentExpiredate";

            public const string ChildCare = "childcare";

            public const string DateGeographicalMobility = "dategeographicalmobility";

            public const string EmergencyContactButton = "btnEmergencyContact";

            public const string Validityofmedicalexaminations = "validityofmedicalexaminations";

            public const string Validityofpsychotestexaminations = "validityofpsychotestexaminations";

            public const string Residencepermitdocument = "residencepermitdocument";

            public const string Validityofresidencepermitdocument = "validityofresidencepermitdocument";

            public const string Validityofsanitaryexaminations = "validityofsanitaryexaminations";

            public const string Workpermitdocument = "workpermitdocument";

            public const string Validityofworkpermitdocument = "validityofworkpermitdocument";

            public const string Taxrelief = "taxrelief";

            public const string Costofgettingincome = "costofgettingincome";

            public const string Retunrsforseniors = "retunrsforseniors";

            public const string Retunrstoreturntothecountry = "retunrstoreturntothecountry";

            public const string Reliefoftaxdeclaration = "reliefoftaxdeclaration";

            public const string Reliefforafamilyof4plus = "reliefforafamilyof4plus";

            public const string Taxofffice = "taxofffice";

            public const string Taxsettlementaddress = "taxsettlementaddress";

            public const string Taxmodenormal = "Normal";

            public const string ActiveBenefits = "activebenefits";

            public const string Activebenefitscardview = "activebenefitscardview";

            public const string ZeroBankAccountNumber = "00000000000000000000000000";
        }

        public static class PostalCode
        {
            public const int MaxLength = 5;
        }

        /// <summary>
        /// Explicit values run from 0 to 58 with no gaps. Similar names are still distinct values,
        /// e.g. OK is 36, Ok is 39 and OkButton is 40, so they never compare equal.
        /// </summary>
        public enum ReturnButton
        {
            RespondedSubmit = 0,

            RespondedCancelled = 1,

            RespondedDelete = 2,

            RespondedExit = 3,

            RespondAcceptSubmit = 4,

            RespondFeedBackSubmit = 5,

            RespondedSubmitAndRefresh = 6,

            RespondedCompress = 7,

            RespondedTakePhoto = 8,

            ReloadScreen = 9,

            RespondedUpdateAlert = 10,

            RespondedLogout = 11,

            RespondedAppliedJobs = 12,

            RespondedSignIn = 13,

            RespondedDisableScreenLock = 14,

            CloseDueBackToForground = 15,

            AcceptAndSubmit = 16,

            Action = 17,

            Alert = 18,

            Cancel = 19,

            CancelAndOk = 20,

            Clear = 21,

            Close = 22,

            Compress = 23,

            Confirm = 24,

            Continue = 25,

            Delete = 26,

            Done = 27,

            EmptyAlert = 28,

            Exit = 29,

            GoBack = 30,

            IntialResult = 31,

            LaunchSignpadControl = 32,

            Leave = 33,

            No = 34,

            None = 35,

            OK = 36,

            OKAction = 37,

            OK_Submit = 38,

            Ok = 39,

            OkButton = 40,

            OkJob = 41,

            OkSuccess = 42,

            One = 43,

            Proceed = 44,

            RefreshBase = 45,

            SameDayAlert = 46,

            Save = 47,

            SecondaryButtonClicked = 48,

            SilentCancel = 49,

            Submit = 50,

            Success = 51,

            Update = 52,

            UploadCVSuccessConfirmation = 53,

            ViewAppliedJob = 54,

            Yes = 55,

            YesDelete = 56,

            OK_Cancel = 57,

            Ownbutton = 58
        }

        /// <summary>
        /// HistoryAdress has the same text as LoadEventType.HistoryAdress, "ADDRESSESAPP".
        /// </summary>
        public static class SaveEventType
        {
            public const string HistoryAdress = "ADDRESSESAPP";

            public const string SaveAddress = "WIJZIGADRESAPP";

            public const string SaveEmergencyContact = "SaveEmergencyContact";

            public const string SpainUpload = "SpainUpload";

            public const string SpainEndOnBoarding = "SpainEndOnBoarding";

            public const string SpainDownload = "SpainDownload";

            /// <summary>
            /// The text is "GenralSave", not "SaveAll". The "SaveAll" text belongs to
            /// SaveAllWindowsDetails.
            /// </summary>
            public const string SaveAll = "GenralSave";

            public const string SaveAllWindowsDetails = "SaveAll";

            public const string SpainAllWindow = "SpainAllWindows";

            public const string NlAllWindow = "NlAllWindows";
        }

        /// <summary>
        /// Question type texts, compared as whole strings including their spaces and hyphens.
        /// </summary>
        public static class ScreenQuestionType
        {
            public const string RadioType = "radio button";
            
            public const string MultipleChoice = "multiple choice";
            
            public const string SingleSelect = "single-select";
            
            public const string MultiType = "multi-select";
            
            public const string TextType = "freetext";
            
            public const string OpenText = "open text";
            
            public const string TestChoice = "test choice";
            
            public const string Date = "date";
        }

        /// <summary>
        /// These texts are lower case, while bool.ToString() gives "True" and "False". bool.Parse
        /// accepts either casing.
        /// </summary>
        public static class SecureStorageBool
        {
            public const string True = "true";

            public const string False = "false";
        }

        /// <summary>
        /// Numeric (1) and Number (4) are separate values.
        /// </summary>
        public enum TextInputType
        {
            Text = 0,
            Numeric = 1,
            PhoneNumber = 2,
            Email = 3,
            Number = 4
        }

        public static class TimesheetPeriod
        {
            public const string Weekly = "weekly";

            public const string Monthly = "monthly";
        }

        /// <summary>
        /// These status texts are lower case, unlike the capitalised ExpenseDeclarationStatus
        /// texts.
        /// </summary>
        public static class TimesheetStatus
        {
            public const string Pending = "pending";

            public const string Submitted = "submitted";

            public const string Approved = "approved";

            public const string Rejected = "rejected";
        }

        public static class TimesheetStatusUpdate
        {
            public const string ShowToast = "ShowToast";
        }

        /// <summary>
        /// Values are implicit, starting with DocumentSubmit = 0. The 138 members run up to
        /// ShowRetryConfirm = 137. Inserting a member shifts every later value.
        /// </summary>
        public enum TypeButton
        {
            DocumentSubmit,

            DocumentDeleteConfirm,

            DeleteSuccess,

            SubmitConfirm,

            SubmitConfirmNl,

            ExitConfirm,

            PayrollExitConfirm,

            ESignature,

            CardViewDelete,

            OnboardingSuccess,

            OnboardingSuccessNl,

            FeedBackSubmit,

            PayrollSubmit,

            PayrollCancel,

            AddressChange,

            NotificationDeleteConfirm,

            Compress,

            ExpenseSubmit,

            LoginPopup,

            LoginSearchTextEmpty,

            SaveAlert,

            LimitExceed,

            JobApplicationSubmit,

            AccountDeleteConfirm,

            LocationPermission,

            Logout,

            AlreadyApplied,

            UpdateAlert,

            DeleteAlert,

            SavedJob,

            ReferFriendSubmit,

            ContactsPermission,

            StoragePermission,

            CameraPermission,

            UserALreadyExists,

            AccountCreated,

            SessionExpired,

            SaveJobError,

            DenyAdvancePaymentRequest,

            DisbleScreenLock,

            AccountUpdateSuccess,

            Action,

            ActionTakenSuccess,

            AddPostalAddress,

            AddressChangeSuccess,

            Alert,

            ApplicationFailText,

            ApprovedJobSuccess,

            CancelAndConfirm,

            CancelAndOk,

            CancelConfirmation,

            CancelPopUp,

            Cancel_Submit,

            ConfirmCancel,

            ConfirmationPopUp,

            ContactPermission,

            CreateSearchJobAlert,

            Delete,

            DeleteAccountConfirm,

            DeleteAllNotificationConfirm,

            DeleteCancel,

            DeleteConfirm,

            DeleteNotificationConfirm,

            DeviceOffAlert,

            DisableBiometric,

            Disclaimer,

            DisplayConfirmationButton,

            DocumentDelete,

            Double,

            EditJobAlert,

            Error,

            ErrorPopUpQuestion,

            ErrorPopUpWarning,

            EvenOk,

            ExitAppConfirm,

            ExitPopUp,

            ExpenseSaved,

            FeedbackSubmitted,

            FullFilledButton,

            GuestUserSubmissionError,

            Information,

            InformationConfirmation,

            InformationShow,

            JobAlertDelete,

            LocalNotification,

            Login_signup,

            LongLoader,

            LongMessage,

            NotificationPermission,

            OKAndLater,

            OK_Cancel,

            Ok,

            OkCancel,

            OkCancelWarning,

            OkFooter,

            OkGoBack,

            OkSuccess,

            OkWarning,

            OkayMessage,

            OnBoardTapCancelPopup,

            OnboardingExpirySuccess,

            One,

            OneButton,

            OnlyCloseButton,

            OtpScreen4,

            OwnText,

            PopupButton,

            PopupTwoButton,

            Primary,

            Recentsearch,

            SaveExpense,

            SettingsOnly,

            SingleButton,

            StayOrLeaveConfirm,

            Submit,

            Success,

            SuccessFail,

            Sucess,

            TaskReminder,

            ToastOk,

            ToastRetry,

            TwoButton,

            TwoButtonAndBack,

            TwoButtonCloseRight,

            TwoOptions,

            UploadMore,

            Warning,

            WarningMessage,

            YesNo,

            YesOrNo,

            Zero,

            ShowSubmitConfirm,

            ShowCompressConfirm,

            ShowExitConfirmOption,

            ShowESignatureConfirmOption,

            ShowCloseConfirmOption,

            ShowDiscardConfirm,

            ShowRetryConfirm
        }

        /// <summary>
        /// LoginPopup has the same text as AppConfig.Features.LoginPopup, and Profile the same as
        /// AppConfig.Modules.Profile.
        /// </summary>
        public static class TypeOfOnboarding
        {
            public const string Onboarding = "onboarding";

            public const string Profile = "profile";

            public const string SalarySlipUz = "salaryuz";

            public const string SalarySlipUop2 = "salaryuop2";

            public const string LoginPopup = "loginpopup";

            public const string AssociateInformation = "associateInformation";
        }

        /// <summary>
        /// Update check results, including "updateAvailable" in camel case.
        /// </summary>
        public static class UpdateStatus
        {
            public const string Ok = "ok";

            public const string UpdateAvailable = "updateAvailable";
            
            public const string Blocked = "blocked";
        }

        /// <summary>
        /// CANDIDATE, INACTIVE_ASSOCIATE, ASSOCIATE and UNKNOWN_USER_TYPE are distinct upper-case
        /// texts; UnknownUserType also feeds Common.Unknown.
        /// </summary>
        public static class UserTypeStatus
        {
            public const string Candidate = "CANDIDATE";

            public const string InactiveAssociate = "INACTIVE_ASSOCIATE";

            public const string Associate = "ASSOCIATE";

            public const string UnknownUserType = "UNKNOWN_USER_TYPE";
        }

        /// <summary>
        /// GreaterThanEqual has the same text as FieldInterfaceType.GreaterThanEqual. The country
        /// validators use upper-case code parts, e.g. "SpainIBAN".
        /// </summary>
        public static class ValidatorEventType
        {
            public const string YearNotGreaterThanThisYear = "YearNotGreaterThanThisYear";

            public const string GreaterThanEqual = "GreaterThanEqual";

            public const string SpainIban = "SpainIBAN";

            public const string SpainSsn = "SpainSSN";

            public const string SpainNif = "SpainNIF";

            public const string NlIban = "NLIBAN";

            public const string NlCsn = "NLCSN";
        }

        public static class WorkTypes
        {
            public const string Hour = "hour";

            public const string Project = "project";
        }
    }
}
