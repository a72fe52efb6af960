/*
 * Builds four chains of responsibility (background copy, onboarding load, onboarding save and
 * onboarding validation) and returns the first handler of each. Each chain is made of handler
 * objects linked with SetSuccessor. The constructor only stores the injected services, and each
 * factory method hands every handler just the services its constructor takes. Every call creates
 * new handler instances, so callers never share a chain. The order of the links fixes the order in
 * which a request reaches the handlers.
 */
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.BackgroundProcess.Handler;
using CalreTix.Core.ViewModels.Onboarding.Handler.LoadHandler;
using CalreTix.Core.ViewModels.Onboarding.Handler.SaveHandler;
using CalreTix.Core.ViewModels.Onboarding.Handler.ValidatorHandler;

namespace CalreTix.Core.Services;

public class LoadHandlerService : ILoadHandlerService
{
    private readonly IOnboardingService _onboardingService;
    private readonly IUserProfileService _userProfileService;
    /// <summary>
    /// Passed on only to the NL load handler and the NL and Spain all-windows save handlers.
    /// </summary>
    private readonly ILogger? _logger;
    private readonly ILocalizationService _localizationService;
    private readonly ISqLiteService _sqLiteService;
    private readonly ISearchJobService _searchJobService;
    /// <summary>
    /// Used only by the Spain all-windows save handler.
    /// </summary>
    private readonly IServiceProvider _serviceProvider;
    private readonly IEssentialsService _essentialsService;
    private readonly IMainThreadInvoker _mainThreadInvoker;
    private readonly INavigationService _navigationService;


    public LoadHandlerService(IOnboardingService onboardingService,
    IUserProfileService userProfileService,
    ILogger logger,
    ISqLiteService sqLiteService,
    ILocalizationService localizationService,
    ISearchJobService searchJobService,
    IServiceProvider serviceProvider,
    IEssentialsService essentialsService,
    IMainThreadInvoker mainThreadInvoker,
    INavigationService navigationService)
    {
        _onboardingService = onboardingService;
        _userProfileService = userProfileService;
        _logger = logger;
        _localizationService = localizationService;
        _sqLiteService = sqLiteService;
        _searchJobService = searchJobService;
        _serviceProvider = serviceProvider;
        _essentialsService = essentialsService;
        _mainThreadInvoker = mainThreadInvoker;
        _navigationService = navigationService;
    }

    /// <summary>
    /// The chain runs week copy, then day copy, then expense, and the week handler is returned as
    /// its entry point. All three handlers get the same four services.
    /// </summary>
    public BackgroundProcessHandler BackgroundProcessHandler()
    {
        var weekCopyHandler = new WeekCopyHandler(_mainThreadInvoker, _sqLiteService, _localizationService, _navigationService); //week copy handler
        var dayCopyHandler = new DayCopyHandler(_mainThreadInvoker, _sqLiteService, _localizationService, _navigationService); //day copy handler
        var expenseCopyHandler = new ExpenseHandler(_mainThreadInvoker, _sqLiteService, _localizationService, _navigationService); //expense copy handler

        weekCopyHandler.SetSuccessor(dayCopyHandler);
        dayCopyHandler.SetSuccessor(expenseCopyHandler);

        return weekCopyHandler;
    }

    /// <summary>
    /// The resulting order is history, payroll tax, PL other tax info, PL other info, PL contact
    /// info, NL, step, Spain, Spain country, Spain city, Spain province, skills. History is the
    /// head that is returned.
    /// </summary>
    public LoadHandler OnboardingLoadHandler()
    {
        var historyLoadHandler = new HistoryLoadHandler(_onboardingService);
        var payrollTaxLoadHandler = new PayrollTaxLoadHandler(_onboardingService);
        var plOtherInfoLoadHandler = new PlOtherInfoLoadHandler(_userProfileService, _localizationService);
        var plConstactInfoLoadHandler = new PlConstactInfoLoadHandler(_userProfileService);
        var plOtherTaxInfoLoadHandler = new PLOtherTaxInfoLoadHandler(_userProfileService, _essentialsService, _localizationService);
        var nlLoadHandler = new NlLoadHandler(_onboardingService, _logger, _sqLiteService);
        var stepLoadHandler = new StepLoadHandler(_onboardingService);

        var spainLoadHandler = new SpainLoadHandler(_onboardingService, _localizationService, _sqLiteService, _essentialsService);
        var spainCountryLoadHandler = new SpainCountryLoadHandler(_userProfileService);
        var spainCityLoadHandler = new SpainCityLoadHandler(_userProfileService);
        var spainProvinceLoadHandler = new SpainProvinceLoadHandler(_userProfileService);
        var skillsLoadHandler = new SkillsLoadHandler(_searchJobService);

        // This block links from the tail back toward the head. Step gets Spain as its successor,
        // and each earlier handler is then pointed at the one linked just before it, ending with
        // history pointing at payroll tax.
        stepLoadHandler.SetSuccessor(spainLoadHandler);
        nlLoadHandler.SetSuccessor(stepLoadHandler);
        plConstactInfoLoadHandler.SetSuccessor(nlLoadHandler);
        plOtherInfoLoadHandler.SetSuccessor(plConstactInfoLoadHandler);
        plOtherTaxInfoLoadHandler.SetSuccessor(plOtherInfoLoadHandler);
        payrollTaxLoadHandler.SetSuccessor(plOtherTaxInfoLoadHandler);
        historyLoadHandler.SetSuccessor(payrollTaxLoadHandler);

        // This block continues the chain past Spain. Skills is the last handler and gets no
        // successor.
        spainLoadHandler.SetSuccessor(spainCountryLoadHandler);
        spainCountryLoadHandler.SetSuccessor(spainCityLoadHandler);
        spainCityLoadHandler.SetSuccessor(spainProvinceLoadHandler);
        spainProvinceLoadHandler.SetSuccessor(skillsLoadHandler);

        return historyLoadHandler;
    }

    /// <summary>
    /// The save chain runs emergency contact, address, onboarding, NL all windows, Spain all
    /// windows, upload file, Spain end of onboarding, and then the download-file handler. Emergency
    /// contact is returned as the head.
    /// </summary>
    public SaveHandler OnboardingSaveHandler()
    {

        // The variable named spainFileHandler holds a DownloadFileHandler, which becomes the tail
        // of the save chain.
        var spainFileHandler = new DownloadFileHandler(_onboardingService);
        var onboardingSaveHandler = new OnboardingSaveHandler(_onboardingService);
        var spainEndOnBoardingSaveHandler = new SpainEndOnBoardingSaveHandler(_onboardingService);
        var uploadFileSaveHandler = new UploadFileSaveHandler(_onboardingService);
        var nlAllWindowsSaveHandler = new NlAllWindowsSaveHandler(_onboardingService, _logger);
        var spainAllWindowsSaveHandler = new SpainAllWindowsSaveHandler(_onboardingService, _logger, _serviceProvider);
        var addressSaveHandler = new AddressSaveHandler(_onboardingService);
        var emergencyContactSaveHandler = new EmergencyContactSaveHandler(_onboardingService);

        emergencyContactSaveHandler.SetSuccessor(addressSaveHandler);
        addressSaveHandler.SetSuccessor(onboardingSaveHandler);
        onboardingSaveHandler.SetSuccessor(nlAllWindowsSaveHandler);
        nlAllWindowsSaveHandler.SetSuccessor(spainAllWindowsSaveHandler);
        spainAllWindowsSaveHandler.SetSuccessor(uploadFileSaveHandler);
        uploadFileSaveHandler.SetSuccessor(spainEndOnBoardingSaveHandler);
        spainEndOnBoardingSaveHandler.SetSuccessor(spainFileHandler);

        return emergencyContactSaveHandler;

    }

    /// <summary>
    /// The validator chain runs year-not-greater-than-this-year, greater-than-or-equal, Spain IBAN,
    /// Spain NIF, Spain SSN, NL IBAN, then NL CSN. The year check is returned as the head, and
    /// every validator gets only the localization service.
    /// </summary>
    public ValidatorHandler OnboardingValidatorHandler()
    {
        var yearNotGreaterThanThisYear = new YearNotGreaterThanThisYear(_localizationService);
        var greaterThanEqual = new GreaterThanEqual(_localizationService);
        var spainIban = new SpainIban(_localizationService);
        var spainNif = new SpainNif(_localizationService);
        var spainSsn = new SpainSsn(_localizationService);
        var nlIban = new NlIban(_localizationService);
        var nlCsn = new NlCsn(_localizationService);

        yearNotGreaterThanThisYear.SetSuccessor(greaterThanEqual);
        greaterThanEqual.SetSuccessor(spainIban);
        spainIban.SetSuccessor(spainNif);
        spainNif.SetSuccessor(spainSsn);
        spainSsn.SetSuccessor(nlIban);
        nlIban.SetSuccessor(nlCsn);

        return yearNotGreaterThanThisYear;
    }
}
