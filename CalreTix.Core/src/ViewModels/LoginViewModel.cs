/*
 * Drives the sign-in screen. It starts email or social sign-in through the authentication service.
 * On success it stores login timestamps in secure storage, decides whether to fetch candidate
 * details for the selected country, registers the candidate, syncs notification registration and
 * routes the user to PIN restore or PIN setup. When the view appears it first binds the public
 * client application to the stored country, then runs the rooted-device check, the app update
 * check and pending deep link handling, in that order. The selected country code, the busy flag
 * and the cached app config are shared state that these steps read and write, and a missing app
 * config is reloaded before a login attempt goes ahead.
 */
using CalreTix.Core.Resources;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.AzureB2C;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Models.Profile;
using CalreTix.BusinessLogic.Models.SmartNudges;
using CalreTix.BusinessLogic.Services;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.BusinessLogic.Services.Interfaces.Azure;
using CalreTix.Core.Models;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.Notifications;
using CalreTix.Core.ViewModels.PinManagement;
using CalreTix.Core.ViewModels.SearchJobManagement;
using CalreTix.Core.ViewModels.SmartNudges;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;

namespace CalreTix.Core.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        private readonly IAuthenticationService _authenticationService;
        private readonly IEssentialsService _essentialsService;
        private readonly IAppUpdateService _appUpdateService;
        private readonly IJailBreakService _jailBreakService;
        private readonly IAlertService _alertService;
        private readonly IAppLinkService _appLinkService;
        private readonly IDataBaseService _dataBaseService;
        private readonly Microsoft.Maui.Storage.ISecureStorage _secureStorageService;
        private readonly IAnalyticsService _analyticsService;
        private readonly IUserProfileService _userProfileService;
        private readonly ISqLiteService _sqlLiteService;
        private readonly IAzureB2CPublicClientService _azureB2CPublicClientService;
        private readonly ICacheService _cacheService;
        private readonly IAppConfigService _appConfigService;
        /// <summary>
        /// Set to true just before sign-in starts and reset in the finally of the dispatched login
        /// block. ViewAppeared reads it on Android to show the busy indicator when the screen
        /// reappears while a sign-in is still running.
        /// </summary>
        private bool _inSignUpSignInProcess = false;
        private readonly IOnboardingService _onboardingService;
        private readonly INavigationService _navigationService;
        private readonly IMainThreadInvoker _mainThreadInvoker;
        private readonly INetworkConnectivity _networkConnectivity;
        private readonly IColors _colors;

        /// <summary>
        /// Stores the injected services, tags the module as Login, and reads LogoutUrl and the
        /// social login flag once at construction. Initialize reads the social flag again later, so
        /// a changed config is picked up on each initialization.
        /// </summary>
        public LoginViewModel(
            IColors colors,
            IAuthenticationService authenticationService,
            IEssentialsService essentialsService,
            IAppUpdateService appUpdateService,
            IJailBreakService jailBreakService,
            IAlertService alertService,
            IAppLinkService appLinkService,
            IDataBaseService dataBaseService,
            Microsoft.Maui.Storage.ISecureStorage secureStorageService,
            IAnalyticsService analyticsService,
            IUserProfileService userProfileService,
            ISqLiteService sqlLiteService,
            IAzureB2CPublicClientService azureB2CPublicClientService,
            IServiceProvider serviceProvider,
            IOnboardingService onboardingService,
            INavigationService navigationService,
            ICacheService cacheService,
            IAppConfigService appConfigService,
            IMainThreadInvoker mainThreadInvoker,
            INetworkConnectivity networkConnectivity
        ) : base(colors, serviceProvider)
        {
            _colors = colors;
            _authenticationService = authenticationService;
            _essentialsService = essentialsService;
            _appUpdateService = appUpdateService;
            _jailBreakService = jailBreakService;
            _alertService = alertService;
            _appLinkService = appLinkService;
            ModuleName = "Login";
            _dataBaseService = dataBaseService;
            _secureStorageService = secureStorageService;
            _analyticsService = analyticsService;
            _userProfileService = userProfileService;
            _sqlLiteService = sqlLiteService;
            _azureB2CPublicClientService = azureB2CPublicClientService;
            _onboardingService = onboardingService;
            _navigationService = navigationService;
            _cacheService = cacheService;
            _appConfigService = appConfigService;
            _mainThreadInvoker = mainThreadInvoker;
            _networkConnectivity = networkConnectivity;

            // The null-conditional chain yields null when no config has been loaded yet. The check
            // below turns both null and empty into string.Empty, so LogoutUrl is empty rather than
            // null after construction.
            LogoutUrl = AppConfigService?.AppConfigModel?.LogoutUrl;

            if( string.IsNullOrEmpty( LogoutUrl ) )
            {
                LogoutUrl = string.Empty;
            }

            IsSocialLoginEnabled = GetSocialLoginStatus();
        }
        /// <summary>
        /// Written by GetSsoStatus and reset to false whenever the view appears.
        /// </summary>
        public bool IsLogout { get; set; }
        public string SelectedCountryCode { get; set; }

        private Microsoft.Maui.Controls.Command<bool> _signInCommand;
        /// <summary>
        /// Created lazily and cached in the backing field, so every read returns the same Command
        /// instance. Email sign-in keeps HandleLogin's defaults: the social flag is false and the
        /// domain is empty, and the empty domain is later recorded as the analytics method Email.
        /// </summary>
        public Microsoft.Maui.Controls.Command<bool> SignInCommand
        {
            get
            {
                return _signInCommand ??= new Microsoft.Maui.Controls.Command<bool>(
                async (isAppStarted) =>
                {
                    await HandleLogin(false); // Email Signin
                });
            }
        }

        private Microsoft.Maui.Controls.Command<bool> _googleSignInCommand;
        /// <summary>
        /// The domain string goes to SignInAsync as its domain argument. After a successful login
        /// it is reused as the analytics method value.
        /// </summary>
        public Microsoft.Maui.Controls.Command<bool> GoogleSignInCommand
        {
            get
            {
                return _googleSignInCommand ??= new Microsoft.Maui.Controls.Command<bool>(
                async (isAppStarted) =>
                {
                    await HandleLogin(isAppStarted, true, "google.com"); // google Signin
                });
            }
        }

        private Microsoft.Maui.Controls.Command<bool> _facebookSignInCommand;
        /// <summary>
        /// Same lazy pattern as the other sign-in commands; only the domain string differs.
        /// </summary>
        public Microsoft.Maui.Controls.Command<bool> FacebookSignInCommand
        {
            get
            {
                return _facebookSignInCommand ??= new Microsoft.Maui.Controls.Command<bool>(
                async (isAppStarted) =>
                {
                    await HandleLogin(isAppStarted, true, "facebook.com"); // Facebook Signin
                });
            }
        }

        private Microsoft.Maui.Controls.Command<bool> _linkedInSignInCommand;
        public Microsoft.Maui.Controls.Command<bool> LinkedInSignInCommand
        {
            get
            {
                return _linkedInSignInCommand ??= new Microsoft.Maui.Controls.Command<bool>(
                async (isAppStarted) =>
                {
                    await HandleLogin(isAppStarted, true, "linkedin.com"); // Linkedin Signin
                });
            }
        }

        public string LogoutUrl { get; set; }

        private bool _isSocialLoginEnabled = false;
        /// <summary>
        /// Raises property change notification through SetProperty, so bound views update when
        /// Initialize refreshes the flag.
        /// </summary>
        public bool IsSocialLoginEnabled
        {
            get { return _isSocialLoginEnabled; }
            set
            {
                SetProperty( ref _isSocialLoginEnabled, value, nameof( IsSocialLoginEnabled ) );
            }
        }

        /// <summary>
        /// Reports whether the SSO logout flag is still in effect. It reads the SSOLogout flag and
        /// the SSOLogoutTime stamp, and a missing stamp falls back to now, giving a zero
        /// difference. Within 30 minutes the result is true only if the flag equals bool.TrueString
        /// ("True") exactly. Past 30 minutes it is false regardless of the flag. Example: a True
        /// flag stamped 20 minutes ago gives true, while the same flag stamped 45 minutes ago gives
        /// false. The result is also stored in IsLogout.
        /// </summary>
        public async Task<bool> GetSsoStatus()
        {
            string isLoggedOut = await _secureStorageService.GetAsync( "SSOLogout" );
            var lastLoggedInDateTimeSettings = await _secureStorageService.GetAsync( "SSOLogoutTime" );
            var lastLoggedInDateTime = DateTime.Now;

            if( !string.IsNullOrEmpty( lastLoggedInDateTimeSettings ) )
            {
                // ParseExact accepts only this exact pattern and throws FormatException for any
                // other stored text. The null provider means the current culture's formatting info
                // is used.
                lastLoggedInDateTime = DateTime.ParseExact( lastLoggedInDateTimeSettings, "yyyy-MM-ddTHH:mm:ss", null );
            }

            IsLogout = false;

            // A stamp in the future gives a negative difference, which still counts as inside the
            // 30 minute window.
            TimeSpan timeDifference = DateTime.Now - lastLoggedInDateTime;
            double minutesDifference = timeDifference.TotalMinutes;

            if( minutesDifference <= 30)
            {
                IsLogout = isLoggedOut == bool.TrueString;
            }
            else
            {
                IsLogout = false;
            }

            return IsLogout;
        }

        /// <summary>
        /// A missing user context counts as an existing user, so a null context yields false rather
        /// than an error.
        /// </summary>
        private async Task<bool> CheckNewUser()
        {
            AzureB2CUserContext userContext = await _authenticationService.GetUserContextAsync();
            
            if (userContext != null && userContext.IsNewUser)
                return true;
            
            return false;
        }

        /// <summary>
        /// Runs the full sign-in flow. The app config is loaded first if it is absent, then the
        /// rest of the work is dispatched through the main thread invoker. Inside, the integer
        /// result of SignInAsync picks one of three branches: success registers and routes the
        /// user, a forced reload may show the social login error popup, and an error shows a
        /// generic alert. Any other result only logs the view_screen event. Errors inside the
        /// dispatched block go to HandleTokenRequiredException and then to the log.
        /// </summary>
        private async Task HandleLogin(bool isAppStarted, bool IsSocialLogin = false, string domain = "")
        {
            try
            {
                if ( AppConfigService.AppConfigModel == null )
                {
                    // Uses the stored country code and the Reload argument. If this load fails,
                    // the outer catch logs it and the dispatch below never runs, so no sign-in is
                    // attempted.
                    AppConfigService.AppConfigModel = await AppConfigService.GetAppConfigAsync( AppVersion, MobilePlatform, OsVersion, GetSelectedCountrycode, "Reload" );
                }

                _mainThreadInvoker.InvokeOnMainThread( async () =>
                {
                    try
                    {
                        // Offline devices stop here. The exception built with ServiceUnavailable
                        // is caught by the first inner catch below and routed to
                        // HandleTokenRequiredException, so SignInAsync is never reached.
                        if( !_networkConnectivity.HasInternetConnection() )
                        {
                            // Throw no internet connection
                            throw new CustomHttpRequestException( HttpStatusCode.ServiceUnavailable, "",
                            new Exception(),
                            "The Internet connection appears to be offline.", ""
                            );
                        }

                        // Getting device language
                        string deviceLanguage = await EssentialLocalService.GetDeviceLanguage();

                        // Raised before the awaited sign-in, so that if the screen reappears while
                        // sign-in is still running, ViewAppeared can show the busy indicator on
                        // Android.
                        _inSignUpSignInProcess = true;
                        await _cacheService.ClearCacheDetails( "Login" );

                        // Clear the existing cache from user profile service to reflect the correct user profile after logging in with different accounts
                        _userProfileService.UserProfile = null;

                        // The returned int is compared against AuthenticationResult values below.
                        // The selected country code and device language are passed along; for
                        // email sign-in the social flag is false and the domain is empty.
                        int result = await _authenticationService.SignInAsync( GetSelectedCountrycode, deviceLanguage, IsSocialLogin, domain );

                        IsBusy = true;
                        _inSignUpSignInProcess = true;

                        var analyticsEvent = new Dictionary<string, object>
                        {
                            { "screen_name", "Sign in" },
                        };

                        Analytics.LogAnalytics( "view_screen", analyticsEvent );
                        // Order matters in this branch. The SSO flag and timestamps are written
                        // first. The country code is resolved next, because analytics, metadata
                        // saving, the country switch and registration all read it. Candidate
                        // details are fetched before RegisterCandidate, which consumes them.
                        if( result == (int)AuthenticationResult.SignInSuccess )
                        {
                            // Writing False clears any earlier SSO logout, so GetSsoStatus returns
                            // false after a fresh login.
                            await SecureStorageService.SetAsync( "SSOLogout", bool.FalseString );
                            await _secureStorageService.SetAsync( "LoginDateTime", DateTime.Now.ToString( "yyyy-MM-ddTHH:mm:ss" ) );
                            // Store the value of "CoolOfPeriod" in secure storage only if it is not already there and update the date time
                            if( await _secureStorageService.GetAsync( "CoolOfPeriod" ) == null )
                            {
                                // Only the first successful login on the device sets this value;
                                // later logins keep the original timestamp. Unlike the other
                                // stamps, it is formatted with the invariant culture.
                                await _secureStorageService.SetAsync( "CoolOfPeriod", DateTime.Now.ToString( "yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture ) );
                            }
                            RestApiClient.LoginedDateTime = DateTime.Now.ToString( "yyyy-MM-ddTHH:mm:ss" );

                            RegistrationReturnParameterModel returnParameterModel;

                            // Ensure the value of GetSelectedCountrycode is populated with a non-null value
                            if( string.IsNullOrEmpty( GetSelectedCountrycode ) )
                            {
                                // Falls back to the country saved in SQLite when none is selected
                                // in memory. If that is also null, the code stays empty, the
                                // switch below takes its default case and the candidate decision
                                // stays at its starting value.
                                var countryData = await _sqlLiteService.GetSelectedAppCountry();

                                if( countryData != null )
                                {
                                    SelectedAppCountryData = countryData;
                                    GetSelectedCountrycode = countryData?.CountryCode;
                                }
                            }

                            // Update the cache for language and time zone settings
                            UpdateLanguageSettings();

                            // Cache the metadata
                            InsertMetadataIfNotInserted();

                            // Set the user state to enable proper event tracking in analytics.
                            Analytics.UserStatus = "logged in";
                            // Set after the fallback above, so analytics receives the resolved
                            // code.
                            Analytics.UserRegion = GetSelectedCountrycode;

                            // Check if an existing user is logging in or if the signup process is completed
                            bool isNewUser = await CheckNewUser();

                            // Check if the country is ES
                            // To call candidate details for this country ES, we need to pass the NIF correctly. 
                            // If it is new user, we don't need to call.
                            bool tocallCandidateDetails = !isNewUser;

                            // Decides whether candidate details are fetched. Existing users start
                            // at true and new users start at false. US and CA force true even for
                            // new users, while ES and every other country keep the starting value.
                            // ES is then refined by the NIF check below. Example: a new user in CA
                            // fetches details, but a new user in another non-ES country does not.
                            switch( GetSelectedCountrycode )
                            {
                                case "ES":
                                    break;
                                case "US":
                                    tocallCandidateDetails = true;
                                    break;
                                case "CA":
                                    tocallCandidateDetails = true;
                                    break;
                                default:
                                    break;
                            }

                            // For ES, the NIF decides when the user is new or has no NIF stored.
                            // In that case DniValidation's result sets both the fetch decision and
                            // IsValidNifEntered. The inner condition reduces to isNewUser or an
                            // empty NIF, so an existing user with a stored NIF keeps the default
                            // of true.
                            if ( GetSelectedCountrycode == "ES" )
                            {
                                // Support the case where the user registers after signing up, but the NIF is regiestered later
                                string nif = await GetUserNif();

                                // Validate the NIF for a new user or when no NIF has been registered yet
                                if (isNewUser || (!isNewUser && string.IsNullOrEmpty(nif)))
                                {
                                    tocallCandidateDetails = CalreTix.BusinessLogic.Helpers.Validation.DniValidation(nif);
                                    IsValidNifEntered = tocallCandidateDetails;
                                }
                            }

                            // Defaults used when details are not fetched or not found: no
                            // candidate, and duplicate checking on. Both values are passed to
                            // RegisterCandidate.
                            ResponseCandiateDetails candidateDetails = null;
                            bool isDuplicateCheckRequired = true;

                            if (tocallCandidateDetails)
                            {
                                try
                                {
                                    candidateDetails = await _userProfileService.CandiateDetails();
                                    // Only a positive Id counts as an existing candidate. In that
                                    // case the stored candidate id is cleared and saved again
                                    // rather than appended. The duplicate check is skipped unless
                                    // the response asks for the info popup, and the id is also
                                    // kept in secure storage under CurentSSOUser.
                                    if (candidateDetails != null && candidateDetails.Id > 0)
                                    {
                                        await _sqlLiteService.ClearBullhornIdData();
                                        await _sqlLiteService.SaveBullhornIdAsync(candidateDetails.Id.ToString());
                                        isDuplicateCheckRequired = !candidateDetails.IsInfoPopupRequired;
                                        await SecureStorageService.SetAsync("CurentSSOUser", candidateDetails.Id.ToString());
                                    }
                                }
                                catch (CustomHttpRequestException ex)
                                {
                                    IsBusy = false;
                                    Logger.LogException(ex);
                                    // Sorts failures of the details call. RESPONSE_MANIPULATE
                                    // hands off to HandleTokenRequiredException and ends the
                                    // login. A 404, or a 300, 409, 406 or 417, clears the
                                    // candidate so registration continues as a new user. Any other
                                    // HTTP error shows the generic alert and ends the login
                                    // without registering.
                                    if( ex.Type == "RESPONSE_MANIPULATE" )
                                    {
                                        await HandleTokenRequiredException( ex );
                                        return;
                                    }
                                    else if (ex.HttpCode == HttpStatusCode.NotFound)
                                    {
                                        candidateDetails = null;
                                    }
                                    else if (ex.HttpCode == HttpStatusCode.Ambiguous ||
                                        ex.HttpCode == HttpStatusCode.Conflict ||
                                        ex.HttpCode == HttpStatusCode.NotAcceptable ||
                                        ex.HttpCode == HttpStatusCode.ExpectationFailed)
                                    {
                                        // To continue registering as a new user.
                                        candidateDetails = null;
                                    }
                                    else
                                    {
                                        await ShowAlert( LocalizationService.GetLocalizedString( "AlertError" ),
                                        LocalizationService.GetLocalizedString( "AlertErrorDescription" ), null );

                                        return; // Throw the "Try again" message, when API on network error occurs                                        
                                    }
                                }
                                catch (Exception e)
                                {
                                    // Failures of the details call that are not HTTP errors also
                                    // stop the flow. The generic alert is shown with the exception
                                    // passed to ShowAlert.
                                    IsBusy = false;
                                    await ShowAlert(LocalizationService.GetLocalizedString("AlertError"),
                                                    LocalizationService.GetLocalizedString("AlertErrorDescription"),
                                                        e);
                                    return;
                                }
                            }

                            // RegisterCandidate receives the new-user flag, the fetched details
                            // (possibly null) and the duplicate flag. Its IsSuccess decides
                            // between completing the login and undoing the sign-in.
                            returnParameterModel = await RegisterCandidate(isNewUser, candidateDetails, isDuplicateCheckRequired);

                            if (returnParameterModel.IsSuccess)
                            {
                                // One event name covers both new registration and returning login,
                                // chosen by isNewUser. The method value is the social domain, or
                                // Email when the domain is empty.
                                string eventName = isNewUser ? "b2c_new_user_registration" : "b2c_user_login";
                                var analyticsCommonEvent = new Dictionary<string, object>()
                                {
                                    { "method", string.IsNullOrEmpty(domain) ? "Email" : domain},
                                };
                                Analytics.LogAnalytics(eventName, analyticsCommonEvent);

                                // Syncs notifications and routes to PIN restore or PIN setup.
                                // IsBusy is raised again afterwards because the profile fetch
                                // follows.
                                await ProcessAuthenticationResultAsync( true );
                                IsBusy = true;

                                var profileData = await _userProfileService.GetUserProfileAsync("Retain", false, false);

                                // The user type is lower-cased before matching, so values that
                                // differ only in case map to the same analytics property.
                                // Unmatched types set no property.
                                switch (profileData.UserType.ToLower())
                                {
                                    case "candidate":
                                        Analytics.LogUserProperties( "Candidate" );
                                        break;
                                    case "associate":
                                        Analytics.LogUserProperties( "Associate" );
                                        break;
                                    case "inactive_associate":
                                        Analytics.LogUserProperties( "InActiveAssociate" );
                                        break;
                                    case "unknown_user_type":
                                        Analytics.LogUserProperties( "UnknownUserType" );
                                        break;
                                    default:
                                        break;
                                }

                                IsBusy = false;

                                var analyticsLoginEvent = new Dictionary<string, object>()
                                {
                                    { "method", string.IsNullOrEmpty(domain) ? "Email" : domain},
                                };
                                Analytics.LogAnalytics(eventName, analyticsLoginEvent);
                            }
                            else
                            {
                                // Before the user registerd process was completed. If the user fails, the generated user will be removed.
                                if( returnParameterModel.ShouldDelete )
                                {
                                    await _userProfileService.DeleteUserAccount();
                                }

                                // Sign-out follows every failed registration, whether or not the
                                // account was deleted first.
                                await _authenticationService.LogoutAsync();
                            }
                        }
                        else if( result == (int)AuthenticationResult.AuthenticationCompletedForcedReload ) // Back is pressed in Login screen
                        {
                            IsBusy = false;

                            // Only social logins show the popup. For email sign-in a forced reload
                            // just clears the busy flag. Prepare(false) and the OkButton return
                            // data configure the popup.
                            if (IsSocialLogin)
                            {
                                //Added delay to handle while pressing back issue
                                await Task.Delay( 300 );
                                await NavigationService.ShowPopupAsync<LoginErrorPopupViewModel>(
                                (viewModel) =>
                                {
                                    viewModel.Prepare( false );
                                },
                                new PopupClear()
                                {
                                    ReturnData = ReturnButton.OkButton
                                } );
                            }
                        }
                        else if( result == (int)AuthenticationResult.Error )
                        {
                            IsBusy = false;
                            await ShowAlert( LocalizationService.GetLocalizedString( "AlertError" ),
                            LocalizationService.GetLocalizedString( "AlertErrorDescription" ), null );
                        }
                    }
                    catch (CustomHttpRequestException ex)
                    {
                        // Both catches clear the busy flag, pass the exception to
                        // HandleTokenRequiredException and then log its message with the
                        // HandleLogin tag. The offline exception thrown at the start of the block
                        // lands in the first catch.
                        IsBusy = false;
                        await HandleTokenRequiredException(ex);
                        Logger.Log(ex.Message, "HandleLogin");
                    }
                    catch (Exception e)
                    {
                        IsBusy = false;
                        await HandleTokenRequiredException(e);
                        Logger.Log(e.Message, "HandleLogin");
                    }
                    finally
                    {
                        // Runs on every exit from the dispatched block, including the early
                        // returns, so the Android busy check in ViewAppeared stops firing once the
                        // login ends.
                        _inSignUpSignInProcess = false;
                        IsBusy = false;
                    }
                } );
            }
            catch (Exception e)
            {
                // Catches failures of the config load or of the dispatch call. They are logged
                // without showing an alert.
                IsBusy = false;
                Logger.Log(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task<bool> GetUserContext()
        {
            AzureB2CUserContext userContext = await _authenticationService.GetUserContextAsync();
            if( userContext == null)
            {
                await ShowAlert( LocalizationService.GetLocalizedString( "AlertLogin" ),
                LocalizationService.GetLocalizedString( "AlertLoginSession" ), null );

                return false;
            }
            else if( userContext.Country == null )
            {
                var deviceLanguage = await EssentialLocalService.GetDeviceLanguage();
                return await _authenticationService.UpdateNameAsync(userContext.Country, deviceLanguage);
            }
            else
            {
                _analyticsService.UserRegion = userContext.Country;
                return true;
            }
        }

        private ICommand _searchJobCommand;

        /// <summary>
        /// Lets a user browse jobs without signing in. The country falls back to the database copy
        /// when none is selected. With a country, smart nudges data is fetched; if it asks for the
        /// nudges screen, that screen is shown first and job search follows only when it returns
        /// true. Otherwise job search opens directly. Without a country nothing is navigated and
        /// the failure is logged.
        /// </summary>
        public ICommand SearchJobCommand
        {
            get
            {
                return _searchJobCommand ??= new Microsoft.Maui.Controls.Command( async () =>
                {
                    Analytics?.LogAnalytics( "SearchJobCommand" );
                    IsBusy = true;
                    if (string.IsNullOrEmpty(GetSelectedCountrycode))
                    {
                        var countryData = await _sqlLiteService.GetCountryDataFromDb();
                        GetSelectedCountrycode = countryData?.CountryCode;
                    }

                    if( GetSelectedCountrycode != null )
                    {
                        // SmartNudges for unauthenticated user can see only for GB
                        SmartNudgeEssential smartNudgeEssential = await PopulateSmartNudgesUnAuthData(GetSelectedCountrycode);

                        // A null result, or one without IsNavigatedToSmartNudges, skips the nudges
                        // screen.
                        if (smartNudgeEssential != null && smartNudgeEssential.IsNavigatedToSmartNudges)
                        {
                            IsBusy = false;
                            var result = await NavigationService.Navigate<SmartNudgesViewModel, SmartNudgeEssential, bool>(smartNudgeEssential);
                            // A false result from the nudges screen ends the command without
                            // opening job search.
                            if(result)
                            {
                                IsBusy = false;
                                await NavigationService.Navigate<SearchJobSetViewModel, string>(GetSelectedCountrycode);
                            }
                        }
                        else
                        {
                            IsBusy = false;
                            await NavigationService.Navigate<SearchJobSetViewModel, string>(GetSelectedCountrycode);
                        }
                    }
                    else
                    {
                        Logger.Log( "Not able read the country from db", "SearchJobCommand" );
                    }
                    IsBusy = false;
                } );
            }
        }

        /// <summary>
        /// Runs after a successful registration. It stores the ForceLoginOut marker and looks up
        /// saved PIN details by the Azure B2C object id. It then syncs notification registration
        /// with the device setting. Finally it either restores the saved PIN and opens SetupDone,
        /// or clears background process details and opens PinSet. Every exception is swallowed, so
        /// a failure here lets the caller continue with its profile fetch.
        /// </summary>
        private async Task ProcessAuthenticationResultAsync( bool isLoggedIn )
        {
            _secureStorageService.SetAsync( "ForceLoginOut", "AlreadyDone" );
            try
            {
                var b2cObjectId = await GetAzureB2CObjectId();

                // Check if any user pin details are saved based on azureB2CObjectId
                var userPinDetails = await SqLiteService.GetUserPinDetails( b2cObjectId );

                if( isLoggedIn )
                {
                    var countryData = await SqLiteService.GetCountryDataFromDb();
                    var enableStatus = NotificationService.IsNotificationEnabledOnDevice();
                    var notificationHubEnabled = NotificationService.IsNotificationHubEnabled();
                    // When device notifications are on but the hub is not set up, the hub is
                    // registered for the stored country and email tags are updated; errors there
                    // are only logged. When device notifications are off, the registration is
                    // removed. When both are on, nothing changes.
                    if ( enableStatus && !notificationHubEnabled )
                    {
                        try
                        {
                            await NotificationService.SetupNotificationHub( countryData.CountryCode );
                            await NotificationService.UpdateEmailTags();
                        }
                        catch (Exception e)
                        {
                            Logger.LogException(e);
                        }
                    }
                    else if ( !enableStatus )
                    {
                        await NotificationService.Unregister();
                    }
                }

                // If the user skips the PIN process before logging in, clear the existing user PIN details, if any, from SQLite.
                if ( userPinDetails == null )
                    await SqLiteService.ClearAllUserPinDetailDetails();

                // If user pin code details are available, restore the difined PIN code details.
                if( userPinDetails != null && !string.IsNullOrEmpty( userPinDetails.PinCode ) && userPinDetails.AzureB2CObjectId == b2cObjectId )
                {
                    // Restoring requires saved details with a non-empty PinCode stored for this
                    // exact object id. The saved PIN is handed back to the PIN code service.
                    await PinCodeService.SaveHashedPinAsync( userPinDetails.PinCode );

                    // Update when the Azure B2C object ID changes or if the device is identified as a new user for the current Azure B2C object ID
                    if ( !userPinDetails.IsSameUser )
                    {
                        // The flag is written back, so later logins for the same object id skip
                        // this save. A short delay follows the write, before biometrics and
                        // navigation.
                        userPinDetails.IsSameUser = true;
                        await SqLiteService.SaveUserPinDetailsAsync( userPinDetails );
                        await Task.Delay( 100 );
                    }

                    // Set biometric according to the instruction provided by the platform SDK Biometric plugin that was used to implement biometric change detection.
                    if( userPinDetails.IsBiometricEnabled )
                    {
                        await PinCodeService.SetBiometricEnabled( userPinDetails.IsBiometricEnabled, b2cObjectId );
                    }

                    await NavigationService.Navigate<SetupDoneViewModel>();
                }
                else if( isLoggedIn ) // If it is a new UserPin (never defined for the current Azure B2C object ID), redirect to Pin Definition.
                {
                    // Both need to be cleared once the user logs in with a new ObjectId
                    await SqLiteService.ClearAllBackgroundProcessDetails();
                    // Reached for a user with no saved PIN, an empty PIN or a different object id.
                    // When isLoggedIn is false, neither navigation happens.
                    await NavigationService.Navigate<PinSetViewModel>();
                }
            }
            catch
            {
                // Nothing to do
            }
        }

        /// <summary>
        /// Declared async void, so every failure has to be caught inside it. The base call and the
        /// IsLogout reset run first. Then the country-specific public client is set, followed by
        /// the root check, the update check and deep link handling.
        /// </summary>
        public override async void ViewAppeared()
        {
            base.ViewAppeared();
            IsLogout = false;

            try
            {
                // Set Public Client Application 
                await SetPublicClientApplication(_sqlLiteService);

                // Make sure this call is executed before creating any other common request in a particular view model.
                await IsDeviceRooted();
                await CheckAppUpdateStatus();

                // Not awaited because it is async void; it handles its own errors and busy state.
                CheckDeeplinkInvoked();

                // On Android, reappearing in the middle of a sign-in keeps the spinner visible.
                // The finally in HandleLogin later clears both the flag and the busy state.
                if ( _essentialsService.GetPlatform() == Microsoft.Maui.Devices.DevicePlatform.Android && _inSignUpSignInProcess)
                {
                    IsBusy = true;
                }
            }
            catch(Exception e)
            {
                Logger.LogException( e );
            }
        }

        /// <summary>
        /// Only the update check is repeated on restart; the country, root and deep link steps do
        /// not run again.
        /// </summary>
        public override async void AppRestarted()
        {
            base.AppRestarted();
            await CheckAppUpdateStatus();
        }

        /// <summary>
        /// The invoked flag is cleared before processing, so a link is handled once even if
        /// processing fails. The link is processed only when CheckjoburlandLoggeduserCountryAreSame
        /// returns true for the selected code; otherwise the deep link error alert is shown.
        /// </summary>
        public async void CheckDeeplinkInvoked()
        {
            try
            {
                Logger.Log("Loginviewmodel: CheckDeeplinkInvoked", "CheckDeeplinkInvoked");

                if (_appLinkService.IsAppLinkInvoked)
                {
                    IsBusy = true;
                    _appLinkService.SetIsAppLinkInvoked(false);
                    var executionStatus = await _appLinkService.CheckjoburlandLoggeduserCountryAreSame(GetSelectedCountrycode, AppVersion);

                    if( executionStatus )
                    {
                        Logger.Log("LoginView : Enter Intialize CheckjoburlandLoggeduserCountryAreSame", "CheckDeeplinkInvoked");
                        await _appLinkService.ProcessAppLink( AppVersion, MobilePlatform, OsVersion );
                        IsBusy = false;
                    }
                    else
                    {
                        IsBusy = false;
                        Logger.Log("Loginviewmodel: ShowAlert", "CheckDeeplinkInvoked");
                        await ShowAlert(LocalizationService.GetLocalizedString("AlertMessage"),
                        LocalizationService.GetLocalizedString( "DeepLinkErrormessage" ), null );
                    }
                }
            }
            catch (Exception e)
            {
                IsBusy = false;
                Logger.Log(e);
            }
        }

        /// <summary>
        /// Binds the public client to the stored country and copies that country into
        /// SelectedAppCountryData and the selected code. With no stored country, the user is sent
        /// to app configuration and no client is set.
        /// </summary>
        private async Task SetPublicClientApplication( ISqLiteService sqLiteService )
        {
            var countryData = await sqLiteService.GetSelectedAppCountry();

            if( countryData != null )
            {
                SelectedAppCountryData = countryData;
                GetSelectedCountrycode = countryData.CountryCode;
                await _azureB2CPublicClientService.SetPublicClientApplication( GetSelectedCountrycode );
            }
            else
            {
                // Navigating to AppConfigurationView To Load AppConfigData And Show country Change Icon
                await NavigationService.Navigate<AppConfigurationViewModel>();
            }
        }

        /// <summary>
        /// Shows the rooted-device confirmation with LoginAnyway and Cancel buttons when the
        /// jailbreak service reports a rooted device; otherwise it returns at once.
        /// </summary>
        private async Task IsDeviceRooted()
        {
            // Check if the device is jailbroken using centralized code.
            if( _jailBreakService.IsDeviceRooted() )
            {
                await _alertService.ShowConfirmationDialog( AppResources.RootedDeviceAlert,
                    AppResources.DeviceSecurity,
                    AppResources.LoginAnyway, AppResources.Cancel);
            }
        }

        /// <summary>
        /// Asks the update service for the status of this app version, platform and OS version. A
        /// failed call is treated as status ok so the app stays usable, and the smart nudge version
        /// check still runs afterwards.
        /// </summary>
        private async Task CheckAppUpdateStatus()
        {
            try
            {
                IsBusy = true;
                string devicePlatform = _essentialsService.GetDevicePlatform();
                string deviceOsVersion = _essentialsService.GetDeviceOsVersion();
                string appVersion = _essentialsService.GetAppVersion();
                
                AppUpdateModel appUpdate = new AppUpdateModel();
                try
                {
                    appUpdate = await _appUpdateService.GetAppUpdateStatusAsync( appVersion, devicePlatform, deviceOsVersion, "Retain" );
                }
                catch( Exception )
                {
                    // When CheckAppUpdateStatus API is not working, we need to treat the app as a normal one.
                    appUpdate.UpdateStatus = "ok";
                }

                IsBusy = false;

                // If it is new Smart Nudges Version, then update in the settings 
                var currentVersion = await SecureStorageService.GetAsync("SmartNudgeVersion");
                // A new or changed smart nudge version re-enables nudges. For example, a stored 3
                // and a reported 4 set SmartNudgeShow to True and store 4, while equal versions
                // leave both keys unchanged.
                if (currentVersion == null || currentVersion != appUpdate?.SmartNudgeVersion)
                {
                    await SecureStorageService.SetAsync("SmartNudgeShow", bool.TrueString);
                    await SecureStorageService.SetAsync("SmartNudgeVersion", appUpdate?.SmartNudgeVersion);
                }

                // Any status other than ok, compared case-insensitively through ToLower, opens the
                // update popup. The popup is skipped when an update view is already on the stack,
                // so repeated appear or restart calls do not stack duplicates.
                if( appUpdate != null && appUpdate.UpdateStatus.ToLower() != "ok")
                {
                    if (!IsAppUpdateViewAvailableInStack())
                    {
                        await NavigationService.ShowPopupAsync<AppUpdateViewModel>(
                        (viewModel) =>
                        {
                            viewModel.Prepare(appUpdate);
                        },
                        new PopupClear()
                        {
                            ReturnData = null
                        });
                    }
                }
            }
            catch( Exception e)
            {
                Logger.Log( e );
            }
        }

        /// <summary>
        /// A reload reruns Initialize and nothing else.
        /// </summary>
        protected override async Task ReloadAsync()
        {
            await Initialize();
        }

        /// <summary>
        /// Called with a newly chosen country. It logs the selection, sets the analytics region,
        /// clears the cached config and fetches a fresh one with Retain. Because the cache is
        /// cleared first, a failed fetch leaves AppConfigModel null, which makes HandleLogin reload
        /// it before the next sign-in.
        /// </summary>
        public async Task InitAppConfig(string countryCode)
        {
            try
            {
                var analyticsEvent = new Dictionary<string, object>
                {
                    { "country_selected", countryCode },
                };

                Analytics.LogAnalytics( "country_select", analyticsEvent );
                Analytics.UserRegion = countryCode;

                // Clear existing cached AppConfigModel
                AppConfigService.AppConfigModel = null;

                // Call AppConfigService to get the data based on country code
                AppConfigService.AppConfigModel = await AppConfigService.GetAppConfigAsync( AppVersion, MobilePlatform, OsVersion, countryCode, "Retain" );

                // To prevent recursive calls if the configuration explicitly says to not store logs for this country
                RestApiClient.LogRestCall = !AppConfigService.IsModuleBlocked( AppConfigService.AppConfigModel, "APILogs" );
            }
            catch( CustomHttpRequestException exception )
            {
                // An APPCONFIG_URL_NOT_FOUND failure stays silent; every other failure shows the
                // generic alert.
                if( exception.Type != "APPCONFIG_URL_NOT_FOUND" )
                {
                    await ShowAlert(LocalizationService.GetLocalizedString("AlertError"),
                                    LocalizationService.GetLocalizedString("AlertErrorDescription"), null );
                }
            }
            catch(Exception)
            {
                await ShowAlert( LocalizationService.GetLocalizedString( "AlertError" ),
                                 LocalizationService.GetLocalizedString( "AlertErrorDescription" ), null );
            }
        }

        /// <summary>
        /// Marks SignalR as disconnected in secure storage and refreshes the social login flag. The
        /// 200 ms delay keeps the busy indicator up briefly before it is cleared.
        /// </summary>
        public async override Task Initialize()
        {
            try
            {
                IsBusy = true;
                await _secureStorageService.SetAsync( "IsSignalRConnected", false.ToString() );

                // Social Login Feature Flag
                IsSocialLoginEnabled = GetSocialLoginStatus();

                await Task.Delay( 200 );
                IsBusy = false;
            }
            catch( Exception e )
            {
                Logger.Log( e );
                IsBusy = false;
            }
        }

        /// <summary>
        /// To populate metadata to database
        /// </summary>
        private void InsertMetadataIfNotInserted()
        {
            // Runs on the thread pool without being awaited, so the login continues at once. The
            // country code is read when the task runs, which is after HandleLogin's fallback has
            // resolved it.
            Task.Run(() =>
            {
                string appVersion = EssentialLocalService.GetAppVersion();
                _sqlLiteService.SaveMetadataToDb(GetSelectedCountrycode, appVersion);
            });
        }

        private async Task<string> GetBullhornId(ResponseCandiateDetails candiateDetails)
        {
            if (candiateDetails == null)
            {
                AzureB2CUserContext userContext = await _authenticationService.GetUserContextAsync();
                return userContext?.BullhornId;
            }
            else
            {
                return candiateDetails.Id.ToString();
            }
        }
    }
}
