/*
 * Defines key names as const strings, almost all lowercase snake_case, covering device and user
 * context, search, vacancy details, e-commerce item fields, reservation clicks and language
 * change. Keys are matched as exact strings, so renaming a value changes the key that everything
 * using these constants produces.
 */
namespace CalreTix.Core.Helpers
{
    public static class GaEventParameters
    {
        public const string DeviceId = "device_id";
        public const string UserStatus = "user_status";
        public const string UserRegion = "user_region";
        public const string ModuleName = "module_name";
        public const string ScreenName = "screen_name";
        public const string Method = "method";
        public const string ButtonText = "button_text";
        public const string CountrySelected = "country_selected";
        /// <summary>
        /// The three search keys share the search_ prefix, and the vacancy keys below share
        /// vacancy_.
        /// </summary>
        public const string SearchKeywords = "search_keywords";
        public const string SearchLocation = "search_location";
        public const string SearchFilters = "search_filters";
        public const string ProjectName = "project_name";
        public const string Attachment = "attachment";
        public const string DocumentType = "document_type";
        public const string FeedbackTopic = "feedback_topic";
        public const string VacancyId = "vacancy_id";
        public const string VacancyTitle = "vacancy_title";
        public const string VacancyIndustry = "vacancy_industry";
        public const string VacancyEmployer = "vacancy_employer";
        public const string VacancyEmploymentType = "vacancy_employment_type";
        public const string VacancyPayRate = "vacancy_pay_rate";
        public const string VacancyDetails = "vacancy_details";
        public const string VacancyLocation = "vacancy_location";
        public const string VacancyEducation = "vacancy_education";
        public const string VacancySalary = "vacancy_salary";
        public const string VacancyHours = "vacancy_hours";
        public const string ApplyResume = "apply_resume";
        /// <summary>
        /// From here to Price the values match the standard e-commerce parameter names of Google
        /// Analytics 4, such as item_id, item_name and transaction_id.
        /// </summary>
        public const string ItemListName = "item_list_name";
        public const string Currency = "currency";
        public const string Value = "value";
        public const string TransactionId = "transaction_id";
        public const string Affiliation = "affiliation";
        public const string Tax = "tax";
        public const string Shipping = "shipping";
        public const string Items = "items";
        public const string ItemId = "item_id";
        public const string ItemName = "item_name";
        public const string Index = "index";
        public const string ItemBrand = "item_brand";
        public const string ItemCategory = "item_category";
        public const string ItemVariant = "item_variant";
        public const string Price = "price";
        /// <summary>
        /// Plain "category", separate from the item-level ItemCategory above.
        /// </summary>
        public const string Category = "category";
        public const string JobAlertInterval = "jobalert_interval";
        /// <summary>
        /// Three click keys, each ending in "_click".
        /// </summary>
        public const string AccruedReservationBalanceClick = "accrued_reservation_balance_click";
        public const string AccruedReservationHoursClick = "accrued_reservation_hours_click";
        public const string ViewReservationsButtonClick = "view_reservations_button_click";
        /// <summary>
        /// Paired keys that differ only in their current and changed prefixes.
        /// </summary>
        public const string CurrentLanguage = "current_language";
        public const string ChangedLanguage = "changed_language";
        public const string User_type = "user_type";
        /// <summary>
        /// The only value in this class with a capital letter; keys are case-sensitive, so
        /// "Logged_usertype" and "logged_usertype" would be different keys.
        /// </summary>
        public const string Logged_usertype = "Logged_usertype";
        /// <summary>
        /// Same text as GoogleAnalyticsConstant.ViewHolidayInfo, so both constants yield the
        /// identical string.
        /// </summary>
        public const string View_Holiday_Info = "holidays_info_view";
    }
}
