/*
 * Collects event and property names as const strings. Most values are lowercase snake_case built
 * from a module, an object and an action, for example documents_profile_list_view or
 * timesheets_hours_add. A few, such as forceLogout, errorOccured, ContinueCommand and Search_text,
 * use other casing. Values are compared as exact ordinal strings, so the spelling and case of each
 * value count, not the C# member name, and the two often differ. Being const, values are baked
 * into callers at compile time.
 */
namespace CalreTix.Core.Helpers
{
    public static class GoogleAnalyticsConstant
    {
        public const string UserProfile = "user_profile";
        public const string Appusername = "appusername";
        public const string Eventbackgrounduse = "event_backgrounduser";

        public const string Analyticsusername = "analytics_username";

        //// analytics Logged in user
        public const string Loggedinusername = "login_username";
        public const string Eventloginusername = "event_loginusername";

        //// Job search
        public const string Searchtext = "Search_text";

        ////Applied job
        public const string Appiledjob = "appiled_job";
        /// <summary>
        /// A generic "text" value listed with the applied-job names.
        /// </summary>
        public const string Text = "text";
        public const string Viewedjobid = "viewed_jobid";

        ////Job details
        public const string Jobid = "job_id";
        public const string Isexpired = "isexpired";
        /// <summary>
        /// Eventjobapplybycontract and Paramjobapplybycontract hold the same string, so by value
        /// they are interchangeable and cannot be told apart.
        /// </summary>
        public const string Eventjobapplybycontract = "jobapplybycontract";
        public const string Paramjobapplybycontract = "jobapplybycontract";
        /// <summary>
        /// Here the Event and Param members differ: "exitpage" versus "back_exitpage".
        /// </summary>
        public const string Eventexitpage = "exitpage";
        public const string Paramexitpage = "back_exitpage";
        /// <summary>
        /// These three values use camelCase or a single word rather than snake_case.
        /// </summary>
        public const string ForceLogout = "forceLogout";
        public const string ErrorOccured = "errorOccured";
        public const string Restricted = "restricted";

        /// <summary>
        /// Values from here to OnboardingFailed are snake_case; the notification trio shares the
        /// notifications_ prefix and ends in _enable, _disable or _skip.
        /// </summary>
        public const string ViewScreen = "view_screen";
        public const string B2CUserLogin = "b2c_user_login";
        public const string B2CUserLogout = "b2c_user_logout";
        public const string NotificationsEnabled = "notifications_enable";
        public const string NotificationsDisabled = "notifications_disable";
        public const string NotificationsSkip = "notifications_skip";
        public const string B2CNewUserRegistration = "b2c_new_user_registration";
        public const string OnboardingComplete = "onboarding_complete";
        public const string HomeScreenButtonClick = "homescreen_button_click";
        public const string CountrySelect = "country_select";
        public const string GetRegisteredInfoFailed = "getregisteredinfo_failed";
        public const string OnboardingFailed = "onboarding_failed";

        public const string WhatsNewTabClick = "whats_new_tab_click";
        public const string GetStartedButtonClick = "get_started_button_click";
        /// <summary>
        /// Expense values are expences_ plus list or details view, or new or edit with submit or
        /// save, and each combination is its own string.
        /// </summary>
        public const string ExpencesListView = "expences_list_view";
        public const string ExpencesDetailsView = "expences_details_view";
        public const string ExpencesNewSubmit = "expences_new_submit";
        public const string ExpencesNewSave = "expences_new_save";
        public const string ExpencesEditSubmit = "expences_edit_submit";
        public const string ExpencesEditSave = "expences_edit_save";
        public const string ExpencesDelete = "expences_delete";
        /// <summary>
        /// Document values are split by area (profile, office, certificates) into list_view and
        /// details_view variants; Documents_Download names no area.
        /// </summary>
        public const string DocumentsProfileListview = "documents_profile_list_view";
        public const string DocumentsProfileAdd = "documents_profile_add";
        public const string DocumentsProfileDelete = "documents_profile_delete";
        public const string DocumentsProfileDetailsview = "documents_profile_details_view";
        public const string Documents_Download = "documents_download";
        public const string DocumentsOfficeListview = "documents_office_list_view";
        public const string DocumentsOfficeSign = "documents_office_sign";
        public const string DocumentsOfficeDetailsview = "documents_office_details_view";
        public const string DocumentsCertificatesListview = "documents_certificates_list_view";
        public const string DocumentsCertificatesDetailsview = "documents_certificates_details_view";
        /// <summary>
        /// Timesheet values mix the timesheets_ and timesheet_ prefixes, for example timesheets_add
        /// and timesheet_submit, so each must be copied exactly.
        /// </summary>
        public const string TimesheetsContractsListview = "timesheets_contracts_list_view";
        public const string TimesheetsWeeksListview = "timesheets_weeks_list_view";
        public const string TimesheetsMonthsListview = "timesheets_months_list_view";
        public const string TimesheetsAdd = "timesheets_add";
        public const string TimesheetsView = "timesheets_view";
        public const string TimesheetSubmit = "timesheet_submit";
        public const string TimesheetHoursView = "timesheet_hours_view";
        public const string TimesheetsHoursAdd = "timesheets_hours_add";
        public const string TimesheetsHoursConfirm = "timesheets_hours_confirm";
        public const string TimesheetsHoursDelete = "timesheets_hours_delete";
        public const string PayslipsListView = "payslips_list_view";
        public const string PayslipsDetailsView = "payslips_details_view";
        public const string PayslipsDownload = "payslips_download";

        /// <summary>
        /// The member name and the value differ in form; the value is "payrolltax_submit".
        /// </summary>
        public const string Payroll_tax_submission = "payrolltax_submit";
        public const string ProfileFeedbackSubmit = "profile_feedback_submit";

        /// <summary>
        /// view_item_list through purchase, and add_to_wishlist below, match the recommended
        /// e-commerce event names of Google Analytics 4; job_share is not one of them.
        /// </summary>
        public const string ViewItemList = "view_item_list";
        public const string SelectItem = "select_item";
        public const string ViewItem = "view_item";
        public const string AddToCart = "add_to_cart";
        public const string BeginCheckout = "begin_checkout";
        public const string Purchase = "purchase";
        public const string JobShare = "job_share";

        public const string AddToWishlist = "add_to_wishlist";
        public const string MyJobsListView = "myjobs_list_view";
        public const string MyJobsListClick = "myjobs_list_click";
        public const string JobAlertsListView = "jobalerts_list_view";
        public const string JobAlertsAdd = "jobalerts_add";
        public const string JobAlertsCreationSucess = "jobalertscreation_sucess";
        public const string JobAlertsDelete = "jobalerts_delete";
        public const string JobAlertsJobsView = "jobalerts_jobs_view";
        public const string NotificationsListView = "notifications_list_view";
        public const string NotificationsClick = "notifications_click";
        public const string NotificationsDelete = "notifications_delete";
        public const string NotificationsDeleteAll = "notifications_delete_all";
        public const string ReferralsAdd = "referrals_add";
        public const string ReferralsListView = "referrals_list_view";
        public const string AssociateInfoListView = "associateinfo_list_view";
        public const string AssociateInfoClick = "associateinfo_click";

        public const string UserProfileScreenButtonClick = "userprofilescreen_button_click";
        /// <summary>
        /// Same value as GaEventParameters.View_Holiday_Info.
        /// </summary>
        public const string ViewHolidayInfo = "holidays_info_view";
        /// <summary>
        /// The value is PascalCase, unlike the snake_case values around it.
        /// </summary>
        public const string ContinueCommand = "ContinueCommand";
        public const string ViewReservationButtonClick = "view_reservation_button_click";
        /// <summary>
        /// Settings values share the settings_ prefix; the biometrics trio ends in _on, _off and
        /// _skip.
        /// </summary>
        public const string BiometricEnabled = "settings_biometrics_on";
        public const string BiometricDisabled = "settings_biometrics_off";
        public const string BiometricSkip = "settings_biometrics_skip";
        public const string LanguageChange = "settings_language_change";

        /// <summary>
        /// Payslip-area values start with payslips_ except AdvancePaymentClick, whose value begins
        /// with advance_payments_.
        /// </summary>
        public const string ViewReservation = "payslips_reservations_list_view";
        public const string AdvancePaymentClick = "advance_payments_click";
        public const string AdvancePaymentListView = "payslips_advpayments_list_view";
        public const string AdvancePaymentCreate = "payslips_advpayments_request_add";
        public const string AdvancePaymentDelete = "payslips_advpayments_request_delete";

        public const string SmartNudgesClick = "smartnuges_click";
        public const string SmartNudgesView = "smartnuges_view";

        /// <summary>
        /// Connect and disconnect values that differ only in their final word.
        /// </summary>
        public const string SignalRConnected = "signalr_connected";
        public const string SignalRSDisconnected = "signalr_disconnected";
        /// <summary>
        /// PendingActions maps to a homescreen_ value, sharing that prefix with
        /// HomeScreenButtonClick.
        /// </summary>
        public const string PendingActions = "homescreen_pendingactions_click";





        /// <summary>
        /// Each of these five is a separate snake_case value; timesheet_weekcopy and
        /// timesheet_daycopy differ only in week and day.
        /// </summary>
        public const string ExpenseBackgroundProcess = "expense_background_process";
        public const string TimesheetWeekCopy = "timesheet_weekcopy";
        public const string TimesheetDayCopy = "timesheet_daycopy";
        public const string JailBroken = "jail_broken";
        public const string DocumentsOfficeSignInit = "documents_office_sign_init";


    }
}
