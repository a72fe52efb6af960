/*
 * Builds the app's MAUI host in one pass. It sets up the app class and the Community Toolkit, then
 * registers the shared services, then each screen as a view model, a page and a Shell route, then
 * the popups, and last whatever the platform adds. Every service here is a singleton, so one
 * instance, and whatever it keeps, serves every screen for the app's life; screens and popups are
 * transient and built anew on each request. The platform callback runs after all shared
 * registrations, and for a service asked for singly the container returns the last registration,
 * so the platform can supply or replace one.
 */
using CalreTix.BusinessLogic;
using CalreTix.BusinessLogic.Helpers;
using CalreTix.BusinessLogic.Helpers.Interfaces;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Services;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.BusinessLogic.Services.Interfaces.Azure;
using CalreTix.Core.Services;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels;
using CalreTix.Core.ViewModels.AssociateInfo;
using CalreTix.Core.ViewModels.BackgroundProcess;
using CalreTix.Core.ViewModels.DocumentManagement;
using CalreTix.Core.ViewModels.Expenses;
using CalreTix.Core.ViewModels.Faq;
using CalreTix.Core.ViewModels.Holidays;
using CalreTix.Core.ViewModels.Notifications;
using CalreTix.Core.ViewModels.Onboarding;
using CalreTix.Core.ViewModels.PayRoll;
using CalreTix.Core.ViewModels.Payslips;
using CalreTix.Core.ViewModels.PinManagement;
using CalreTix.Core.ViewModels.Profile;
using CalreTix.Core.ViewModels.Referrals;
using CalreTix.Core.ViewModels.Salaryslips;
using CalreTix.Core.ViewModels.SearchJobManagement;
using CalreTix.Core.ViewModels.SmartNudges;
using CalreTix.Core.ViewModels.Timesheets;
using CalreTix.Core.Views;
using CalreTix.Core.Views.AssociateInfo;
using CalreTix.Core.Views.BackgroundProcess;
using CalreTix.Core.Views.DocumentManagement;
using CalreTix.Core.Views.Expenses;
using CalreTix.Core.Views.Faq;
using CalreTix.Core.Views.Holidays;
using CalreTix.Core.Views.Incentives;
using CalreTix.Core.Views.Notifications;
using CalreTix.Core.Views.Onboading;
using CalreTix.Core.Views.PayRoll;
using CalreTix.Core.Views.PinManagement;
using CalreTix.Core.Views.Popup;
using CalreTix.Core.Views.Profile;
using CalreTix.Core.Views.Referrals;
using CalreTix.Core.Views.Salaryslips;
using CalreTix.Core.Views.SearchJobManagement;
using CalreTix.Core.Views.SmartNudges;
using CalreTix.Core.Views.Timesheets;
using CommunityToolkit.Maui;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Hosting;
using ILogger = CalreTix.BusinessLogic.Services.Interfaces.ILogger;

namespace CalreTix.Core;

/// <summary>
/// The app's start: its services, screens and routes. The platform's own services (alerts,
/// analytics, files, images, keyboard, root check, push notifications, biometrics, the sign-in
/// window) come from the platform through platformServices.
/// </summary>
public static class MauiProgram
{
    /// <summary>
    /// A null platformServices skips the platform step through ?.Invoke, which leaves the
    /// platform-only interfaces unregistered, so a type whose constructor needs one of them can't
    /// be resolved.
    /// </summary>
    public static MauiApp CreateMauiApp(Action<IServiceCollection> platformServices = null)
    {
        var builder = MauiApp.CreateBuilder();
        // The toolkit is set up here because the popups registered further down are toolkit
        // popups.
        builder.UseMauiApp<App>().UseMauiCommunityToolkit();
        // services is the builder's own collection, so every Add below lands in the container that
        // Build creates.
        var services = builder.Services;

        // From here on each service is a singleton: the container builds it once, on first
        // request, and hands that same instance to every view model that asks.
        services.AddSingleton<IConfigurationService, ConfigurationService>();
        services.AddSingleton<ILogger, Logger>();
        services.AddSingleton<IRestApiClient, RestApiClient>();
        services.AddSingleton<IJwtTokenParser, JwtTokenParser>();
        services.AddSingleton<IAzureB2CPublicClientProvider, AzureB2CPublicClientProvider>();
        services.AddSingleton<IAzureB2CPublicClientService, AzureB2CPublicClientService>();
        services.AddSingleton<IAuthenticationService, AuthenticationService>();
        services.AddSingleton<IAppConfigService, AppConfigService>();
        services.AddSingleton<IAppUpdateService, AppUpdateService>();
        services.AddSingleton<IAzurePushService, AzurePushService>();
        services.AddSingleton<IDocumentService, DocumentService>();
        services.AddSingleton<IExpensesService, ExpensesService>();
        services.AddSingleton<IFaqService, FaqService>();
        services.AddSingleton<IFeedbackService, FeedbackService>();
        services.AddSingleton<IOnboardingService, OnboardingService>();
        services.AddSingleton<IPayslipService, PayslipService>();
        services.AddSingleton<IReferelService, ReferelService>();
        services.AddSingleton<ISearchJobService, SearchJobsService>();
        services.AddSingleton<ITimesheetService, TimesheetService>();
        services.AddSingleton<IUserProfileService, UserProfileService>();
        services.AddSingleton<IBackgroundThreadService, BackgroundThreadService>();
        // SpainData has no interface, so it is registered, and must be requested, by its class
        // type.
        services.AddSingleton<SpainData>();

        // Themes reads Application.Current on each GetAppTheme call, so a single instance still
        // follows later theme changes.
        services.AddSingleton<IThemes, Themes>();
        // The Services prefix names this app's Colors class by its namespace, keeping it apart
        // from any other Colors type in scope.
        services.AddSingleton<IColors, Services.Colors>();
        // The platform's secure storage itself: MAUI makes the ISecureStorage it finds here the
        // platform's default, so SecureStorageService, which reads that default, can't stand here.
        services.AddSingleton<ISecureStorage>(_ => SecureStorage.Default);
        services.AddSingleton<IDataBaseService, DataBaseService>();
        // SavedJobViewModel reads the app's country through this service when it has none yet, so
        // every screen shares this one instance.
        services.AddSingleton<ISqLiteService, SqLiteService>();
        services.AddSingleton<ICacheService, CacheService>();
        // SavedJobViewModel creates EmptyViewBlockModel with new and hands it this shared
        // LocalizationService and the logger, so block models use the same instances as the
        // screens.
        services.AddSingleton<ILocalizationService, LocalizationService>();
        services.AddSingleton<IEssentialsService, EssentialsService>();
        services.AddSingleton<IPinCodeService, PinCodeService>();
        services.AddSingleton<IAppLinkService, AppLinkService>();
        services.AddSingleton<IAppRatingService, AppRatingService>();
        // AppUtilitiesFunction asks MauiServiceProvider for this service rather than taking it as
        // a parameter.
        services.AddSingleton<INavigationService, NavigationService>();
        services.AddSingleton<ILoadHandlerService, LoadHandlerService>();
        services.AddSingleton<ISignalRConnection, SignalRConnection>();
        services.AddSingleton<IGlobalStoreageService, GlobalStoreageService>();
        // The class is MainThreadService, but only the interface name IMainThreadInvoker can be
        // injected.
        services.AddSingleton<IMainThreadInvoker, MainThreadService>();
        services.AddSingleton<INetworkConnectivity, NetworkConnectivity>();
        services.AddSingleton<IGetUserDetailSql, GetUserDetailSql>();

        // There is one AppShell for the app's life, unlike the transient pages it navigates
        // between.
        services.AddSingleton<AppShell>();
        // Each AddPage gives a screen transient view model and page registrations plus a route;
        // for example, the route "DashboardViewModel" leads to DashboardPage.
        AddPage<AdvancePaymentsViewModel, AdvancePaymentsPage>(services);
        AddPage<AppConfigurationViewModel, AppConfigurationPage>(services);
        AddPage<AssociateInfoDetailPageViewModel, AssociateInfoDetailPagePage>(services);
        AddPage<BiometricLoginViewModel, BiometricLoginPage>(services);
        AddPage<BiometricSetViewModel, BiometricSetPage>(services);
        AddPage<ContractsViewModel, ContractsPage>(services);
        AddPage<CountrySelectionViewModel, CountrySelectionPage>(services);
        AddPage<DashboardViewModel, DashboardPage>(services);
        AddPage<DocumentCategoryViewModel, DocumentCategoryPage>(services);
        AddPage<DocumentPreviewViewModel, DocumentPreviewPage>(services);
        AddPage<DocumentTypeViewModel, DocumentTypePage>(services);
        AddPage<ExpenseAddViewModel, ExpenseAddPage>(services);
        AddPage<ExpenseDetailsViewModel, ExpenseDetailsPage>(services);
        AddPage<ExpenseFilterViewModel, ExpenseFilterPage>(services);
        AddPage<ExpensesHomeViewModel, ExpensesHomePage>(services);
        AddPage<FaqCategoryDetailViewModel, FaqCategoryDetailPage>(services);
        AddPage<FaqCategoryViewModel, FaqCategoryPage>(services);
        AddPage<FaqViewModel, FaqPage>(services);
        AddPage<FeedbackViewModel, FeedbackPage>(services);
        AddPage<HolidaysViewModel, HolidaysPage>(services);
        AddPage<JobAlertsViewModel, JobAlertsPage>(services);
        AddPage<LoginViewModel, LoginPage>(services);
        AddPage<LogoutViewModel, LogoutPage>(services);
        AddPage<NotificationPageViewModel, NotificationPagePage>(services);
        AddPage<OnboardingFormViewModel, OnboardingFormPage>(services);
        AddPage<OnboardingPopupConfirmViewModel, OnboardingPopupConfirmPage>(services);
        AddPage<OnboardingStepFragmentViewModel, OnboardingStepFragmentPage>(services);
        AddPage<OnboardingStepViewModel, OnboardingStepPage>(services);
        AddPage<PayrollTaxAddViewModel, PayrollTaxAddPage>(services);
        AddPage<PayslipDetailsViewModel, PayslipDetailsPage>(services);
        AddPage<PayslipReservationViewModel, PayslipReservationPage>(services);
        AddPage<PayslipsViewModel, PayslipsPage>(services);
        AddPage<PendindActionsViewModel, PendindActionsPage>(services);
        AddPage<PhotoCompressionPopupViewModel, PhotoCompressionPopupPage>(services);
        AddPage<PinForgottenViewModel, PinForgottenPage>(services);
        AddPage<PinLockViewModel, PinLockPage>(services);
        AddPage<PinLoginViewModel, PinLoginPage>(services);
        AddPage<PinSetViewModel, PinSetPage>(services);
        AddPage<ProfileViewModel, ProfilePage>(services);
        AddPage<QuickApplyViewModel, QuickApplyPage>(services);
        AddPage<ReferralFormViewViewModel, ReferralFormViewPage>(services);
        AddPage<ReferralHomeViewViewModel, ReferralHomeViewPage>(services);
        AddPage<SalarySlipViewModel, SalarySlipPage>(services);
        // Because it is transient, each visit builds a new SavedJobViewModel, which registers
        // itself again with WeakReferenceMessenger for SavedJobActionModel. The weak reference
        // lets earlier instances be collected.
        AddPage<SavedJobViewModel, SavedJobPage>(services);
        AddPage<ScreenQuestionsViewModel, ScreenQuestionsPage>(services);
        AddPage<SearchJobDetailFilterViewModel, SearchJobDetailFilterPage>(services);
        // SavedJobViewModel's JobSelectedCommand opens this screen by naming
        // SearchJobDetailViewModel, whose class name is its route.
        AddPage<SearchJobDetailViewModel, SearchJobDetailPage>(services);
        AddPage<SearchJobSetViewModel, SearchJobSetPage>(services);
        AddPage<SelmeTecViewModel, SelmeTecPage>(services);
        AddPage<SettingsViewModel, SettingsPage>(services);
        AddPage<SetupDoneViewModel, SetupDonePage>(services);
        AddPage<SmartNudgesViewModel, SmartNudgesPage>(services);
        AddPage<TimesheetDayViewModel, TimesheetDayPage>(services);
        AddPage<TimesheetDetailsViewModel, TimesheetDetailsPage>(services);
        AddPage<TimesheetsViewModel, TimesheetsPage>(services);
        AddPage<TimesheetUploadAttachmentViewModel, TimesheetUploadAttachmentPage>(services);
        AddPage<UploadDocumentViewModel, UploadDocumentPage>(services);
        AddPage<UserProfileViewModel, UserProfilePage>(services);

        // AddTransientPopup registers each popup view and its view model as transient and pairs
        // them in the toolkit, so a popup can be requested by its view model type, as
        // ShowPopupAsync<ListPickerPopupViewModel> does in AppUtilitiesFunction.
        services.AddTransientPopup<AddLanguagePopup, AddLanguageViewModel>();
        services.AddTransientPopup<AlertPopup, AlertPopUpViewModel>();
        services.AddTransientPopup<AppUpdatePopup, AppUpdateViewModel>();
        services.AddTransientPopup<AutoCompletePopup, AutoCompletePopupViewModel>();
        services.AddTransientPopup<CopyTimesheetPopup, CopyTimesheetViewModel>();
        services.AddTransientPopup<CountrySelectionPopup, CountrySelectionPopupViewModel>();
        services.AddTransientPopup<CreateTimesheetPopup, CreateTimesheetViewModel>();
        services.AddTransientPopup<DefaultPopup, DefaultPopupViewModel>();
        services.AddTransientPopup<DialogPopup, DialogViewModel>();
        services.AddTransientPopup<GenericErrorPopup, GenericErrorPopupViewModel>();
        services.AddTransientPopup<JobAlertPopup, JobAlertPopupViewModel>();
        // AppUtilitiesFunction.PickListPopupShow shows this popup and prepares its view model with
        // the items and the placeholder text.
        services.AddTransientPopup<ListPickerPopup, ListPickerPopupViewModel>();
        services.AddTransientPopup<LoginErrorPopup, LoginErrorPopupViewModel>();
        services.AddTransientPopup<MultipleSelectionPopup, MultipleSelectionPopupViewModel>();
        services.AddTransientPopup<PhotoCompressionPopup, PhotoCompressionPopupViewModel>();
        services.AddTransientPopup<PhotoPopup, PhotoPopupViewModel>();
        services.AddTransientPopup<TimesheetAddHoursPopup, TimesheetAddHoursViewModel>();
        services.AddTransientPopup<TimesheetSubmissionPopup, TimesheetSubmissionViewModel>();
        services.AddTransientPopup<TimesheetsDocumentListPopup, TimesheetsDocumentListViewModel>();
        // SavedJobViewModel shows this toast once a remove request has answered, whether or not
        // Status came back as 1000, with a DialogViewParameterModel built for either case.
        services.AddTransientPopup<ToastPopup, ToastPopupViewModel>();
        services.AddTransientPopup<ToolTipPagePopup, ToolTipPageViewModel>();

        // This runs after every shared registration so the platform's additions come last, and
        // before Build, after which new registrations are no longer used.
        platformServices?.Invoke(services);
        // Build creates the service provider from the collection and returns the app that holds
        // it.
        return builder.Build();
    }

    /// <summary>
    /// A screen is reached by the name of its view model (see NavigationService).
    /// </summary>
    private static void AddPage<TViewModel, TPage>(IServiceCollection services) where TViewModel : class where TPage : Page
    {
        // Both are transient, so every navigation gets a fresh view model and page, and a screen's
        // own fields start over on each visit.
        services.AddTransient<TViewModel>();
        services.AddTransient<TPage>();
        // Routing is static, so the route lasts for the whole process. For TViewModel =
        // SavedJobViewModel the route string is "SavedJobViewModel", mapped to SavedJobPage. Name
        // drops the namespace, so view model class names have to be unique across namespaces.
        Routing.RegisterRoute(typeof(TViewModel).Name, typeof(TPage));
    }
}
