/*
 * View model for a home menu screen. Initialize loads the user's profile and the configured menu
 * items, then the avatar, and takes the country from the authentication user context. A tapped
 * menu item goes to ExecuteSelectedFeature, which logs an analytics event and runs one of the
 * lazily created navigation or logout commands. There are two sign-out paths. One shows a
 * confirmation dialog and then runs the base LogoutCommand. The other signs out at once, wipes the
 * database, PIN data and secure storage, and clears navigation back to app configuration. The
 * static SelmeTecRefreshAfterNationalIdLinked flag is checked on every ViewAppearing to reload the
 * profile once.
 */
using Acr.UserDialogs;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Models.AzureB2C;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Models.Profile;
using CalreTix.BusinessLogic.Models.SmartNudges;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Enums;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CalreTix.Core.ViewModels.DocumentManagement;
using CalreTix.Core.ViewModels.Faq;
using CalreTix.Core.ViewModels.Profile;
using CalreTix.Core.ViewModels.SearchJobManagement;
using CalreTix.Core.ViewModels.SmartNudges;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Command = Microsoft.Maui.Controls.Command;

namespace CalreTix.Core.ViewModels
{
	/// <summary>
	/// SelmeTecViewModel Class
	/// </summary>
	/// <seealso cref="BaseViewModel" />
	public class SelmeTecViewModel : BaseViewModel
	{
		private readonly IUserProfileService _userProfileService;
		private readonly IAuthenticationService _authenticationService;
		private readonly IPinCodeService _pinCodeService;
		private readonly IAppConfigService _appConfigService;
		private readonly IDataBaseService _dataBaseService;
		private readonly ISecureStorage _secureStorageService;
		private readonly ISqLiteService _sqLiteService;
		/// <summary>
		/// Public static flag shared by all instances. RefreshList reloads the profile only while
		/// it is true and then clears it. LoadProfileData shows its SomethingWentWrong alert only
		/// while it is set.
		/// </summary>
		public static bool SelmeTecRefreshAfterNationalIdLinked;
		/// <summary>
		/// Country code taken from the user context in Initialize, and null before that. It is
		/// passed to the feedback, job alerts and document pages. A value of "US" or "CA" lets
		/// profile navigation skip the ProfileViewModel step.
		/// </summary>
		private string? _countryIso;
		private readonly IColors? _colors;
		private ProfileModel? _profile;
		private byte[]? _imageSource;
		private bool _isUnLinkAccount = false;
		private bool _isDashboardLogoutButtonTapped = false;
		private string? _firstName;
		private string? _lastNameWithPrefix;
		private ICommand? _navigateToUserProfileCommand;
		private ICommand? _navigateToSettingsCommand;
		private ICommand? _navigateToFaqCommand;
		private ICommand? _navigateToJFeedbackCommand;
		private Command? _selmeTecLogoutCommand;
		private Command<AppModuleMenuItem> _selectedFeatureCommand;
		private Command? _navigateToSavedJobsCommand;
		private Command? _navigateToJobAlertsCommand;
		private Command? _navigateToDocumentCommand;
		private Command? _navigateToSmartNudgesCommand;

		/// <summary>
		/// Starts as an empty list rather than null. The finally block in LoadProfileData treats
		/// null or empty as "no menu yet" and retries with an empty user type.
		/// </summary>
		private List<AppModuleMenuItem>? _featuresList = new List<AppModuleMenuItem>();

		/// <summary>
		/// Initializes a new instance of the <see cref="SelmeTecViewModel" /> class.
		/// </summary>
		/// <param name="colors">The colors.</param>
		/// <param name="userProfileService">The user profile service.</param>
		/// <param name="authenticationService">The authentication service.</param>
		/// <param name="pinCodeService">The pin code service.</param>
		/// <param name="appConfigService">The application configuration service.</param>
		/// <param name="dataBaseService">The data base service.</param>
		/// <param name="secureStorageService">The secure storage service.</param>
		/// <param name="serviceProvider">The service provider.</param>
		public SelmeTecViewModel(IColors colors, IUserProfileService userProfileService, IAuthenticationService authenticationService, IPinCodeService pinCodeService, IAppConfigService appConfigService, IDataBaseService dataBaseService, ISecureStorage secureStorageService, IServiceProvider serviceProvider, ISqLiteService sqLiteService) : base(colors, serviceProvider)
		{
			_colors = colors;
			_authenticationService = authenticationService;
			_userProfileService = userProfileService;
			_pinCodeService = pinCodeService;
			_appConfigService = appConfigService;
			_dataBaseService = dataBaseService;
			_secureStorageService = secureStorageService;
			_sqLiteService = sqLiteService;
		}

		/// <summary>
		/// Gets the profile model.
		/// </summary>
		public ProfileModel? Profile
		{
			get => _profile;
			private set
			{
				SetProperty(ref _profile, value);
				// Every bound value here depends on the profile, so a change notifies all
				// properties, not just Profile.
				RaiseAllPropertiesChanged();
			}
		}

		/// <summary>
		/// Gets the logo image source.
		/// </summary>
		public byte[]? ImageSource
		{
			get { return _imageSource; }
			private set
			{
				SetProperty(ref _imageSource, value);
				// UserAvatarAvailable is computed from ImageSource and has no setter, so its
				// change is raised here.
				RaisePropertyChanged(nameof(UserAvatarAvailable));
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is un link account.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is un link account; otherwise, <c>false</c>.
		/// </value>
		public bool IsUnLinkAccount
		{
			get { return _isUnLinkAccount; }
			set { SetProperty(ref _isUnLinkAccount, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the dashboard logout button has been tapped.
		/// </summary>
		/// <value>
		///   <c>true</c> if the logout button has been tapped; otherwise, <c>false</c>.
		/// </value>
		public bool IsDashboardLogoutButtonTapped
		{
			get { return _isDashboardLogoutButtonTapped; }
			set { SetProperty(ref _isDashboardLogoutButtonTapped, value); }
		}

		/// <summary>
		/// Gets a value indicating whether [user avatar available].
		/// </summary>
		public bool UserAvatarAvailable
		{
			// True only for a non-empty array. A null array gives a null length, which compares as
			// false.
			get { return ImageSource?.Length > 0; }
		}

		/// <summary>
		/// Gets the user's first name.
		/// </summary>
		public string? FirstName
		{
			get => _firstName;
			private set
			{
				SetProperty(ref _firstName, value);
			}
		}

		/// <summary>
		/// Gets the user's last name.
		/// </summary>
		public string? LastNameWithPrefix
		{
			get => _lastNameWithPrefix;
			private set
			{
				SetProperty(ref _lastNameWithPrefix, value);
			}
		}

		/// <summary>
		/// Gets the user's initial.
		/// </summary>
		public string? NameInitials => string.IsNullOrEmpty(FirstName) ? "" : FirstName[..1];

		public List<AppModuleMenuItem>? FeaturesList
		{
			// The whole list is assigned first, and LoadFeaturesList then rewrites the items'
			// headers, descriptions and icons inside the list already set.
			get => _featuresList;
			set
			{
				SetProperty(ref _featuresList, value);
			}
		}

		/// <summary>
		/// Gets the navigate to user profile command.
		/// </summary>
		public ICommand? NavigateToUserProfileCommand => _navigateToUserProfileCommand ??= new Command(async () =>
		{
			// Does nothing when no profile is cached in the service or the "profile" module is
			// blocked in app config.
			if (_userProfileService.UserProfile != null && !UserProfileBlocked)
			{
				// Candidates and US or CA users open UserProfileViewModel directly. Everyone else
				// first opens ProfileViewModel with true, and continues only if that page returns
				// true.
				if (_userProfileService.UserProfile?.UserType == UserTypes.CANDIDATE || _countryIso == "US" || _countryIso == "CA")
				{
					await NavigationService.Navigate<UserProfileViewModel>();
				}
				else
				{
					if (await NavigationService.Navigate<ProfileViewModel, bool, bool>(true))
					{
						await NavigationService.Navigate<UserProfileViewModel>();
					}
				}
			}
		});

		/// <summary>
		/// Gets the user profile is blocked.
		/// </summary>
		public bool UserProfileBlocked => AppConfigService.IsModuleBlocked(AppConfigModel, "profile");

		/// <summary>
		/// Gets the navigate to settings command.
		/// </summary>
		public ICommand? NavigateToSettingsCommand => _navigateToSettingsCommand ??= new Command(async () =>
		{
			await NavigationService.Navigate<SettingsViewModel>();
		});

		/// <summary>
		/// Gets the navigate to faq command.
		/// </summary>
		public ICommand? NavigateToFaqCommand => _navigateToFaqCommand ??= new Command(async () =>
		{
			await NavigationService.Navigate<FaqViewModel>();
		});

		/// <summary>
		/// Gets the navigate to feedback command.
		/// </summary>
		public ICommand? NavigateToFeedbackCommand => _navigateToJFeedbackCommand ??= new Command(async () =>
		{
			// Passes _countryIso, which is null if Initialize has not yet set it.
			await NavigationService.Navigate<FeedbackViewModel, string>(_countryIso);
		});

		/// <summary>
		/// Gets the selmetec logout command.
		/// </summary>
		public Command? SelmeTecLogoutCommand => _selmeTecLogoutCommand ??= new Command(async () =>
			{
				try
				{
					// Repeated taps are ignored while the flag is set; it is raised before the
					// dialog opens.
					if (!IsDashboardLogoutButtonTapped)
					{
						IsDashboardLogoutButtonTapped = true;

						string? logoutContent = await GetLogoutWarningMessage();

						// Defaults to Cancel, and Cancel is also handed to the popup as its
						// ReturnData.
						ReturnButton? result = ReturnButton.Cancel;
						DialogViewParameterModel model = new(null, TypeButton.Double, LocalizationService.GetLocalizedString("ConfirmLogout"), logoutContent, string.Empty);
						result = (ReturnButton)await NavigationService.ShowPopupAsync<DialogViewModel>(viewModel =>
						{
							viewModel.Prepare(model);
						}, new PopupClear() { ReturnData = result });
						// The one-second wait keeps the guard up briefly after the popup closes,
						// so a tap right after closing is still ignored.
						await Task.Delay(1000);
						IsDashboardLogoutButtonTapped = false;
						// Only Ok runs the base LogoutCommand, with false. Any other result leaves
						// the user signed in.
						if (result == ReturnButton.Ok)
						{
							LogoutCommand.Execute(false);
							return;
						}
					}
				}
				catch (Exception ex)
				{
					// Reset here too, so a failure while building or showing the dialog does not
					// leave the button blocked.
					IsDashboardLogoutButtonTapped = false;
					Logger.LogException(ex);
				}
			});

		/// <summary>
		/// Gets the selected feature command.
		/// </summary>
		public Command<AppModuleMenuItem> SelectedFeatureCommand => _selectedFeatureCommand ??= new Command<AppModuleMenuItem>((selectedFeature) =>
		{
			ExecuteSelectedFeature(selectedFeature);
		});

		private void ExecuteSelectedFeature(AppModuleMenuItem selectedFeature)
		{
			// Each listed MenuType logs analytics and then runs its command. Unlisted types do
			// nothing. A null selectedFeature throws when MenuType is read.
			switch (selectedFeature.MenuType)
			{
				case MenuType.FAQ:
					LogAnalytics("Faq");
					NavigateToFaqCommand.Execute(null);
					break;
				case MenuType.Settings:
					LogAnalytics("Settings");
					NavigateToSettingsCommand.Execute(null);
					break;
				case MenuType.Signout:
					LogAnalytics("Logout");
					SelmeTecLogoutCommand.Execute(null);
					break;
				// Unlike Signout, this path shows no confirmation and goes straight to the full
				// cache wipe.
				case MenuType.SignoutWithCache:
					LogAnalytics("Logout");
					LogoutWithCache.Execute(null);
					break;
				case MenuType.MyInformation:
					// My Information logs its own event with the user's region instead of the
					// homescreen_button_click event.
					Analytics.LogAnalytics("My Information", new Dictionary<string, object>
				{
					{ "Country", Analytics.UserRegion },
					{ "My Information", "1" }
				});
					NavigateToUserProfileCommand.Execute(null);
					break;
				case MenuType.Feedback:
					LogAnalytics("Feedback");
					NavigateToFeedbackCommand.Execute(null);
					break;
				case MenuType.DocumentManagement:
					LogAnalytics("Documents");
					NavigateToDocumentCommand.Execute(null);
					break;
				case MenuType.JobAlerts:
					LogAnalytics("Job Alerts");
					NavigateToJobAlertsCommand.Execute(null);
					break;
				case MenuType.MyJob:
					LogAnalytics("My Jobs");
					NavigateToSavedJobsCommand.Execute(null);
					break;
				case MenuType.SmartNudges:
					LogAnalytics("Samrt Nudges");
					NavigateToSmartNudgesCommand.Execute(null);
					break;
			}
		}

		/// <summary>
		/// Gets the navigate to saved jobs command.
		/// </summary>
		public Command? NavigateToSavedJobsCommand => _navigateToSavedJobsCommand ??= new Command(async () =>
		{
			// Opens the saved jobs page in MyJob mode.
			SavedJobsParameterModel jobCommandType = new SavedJobsParameterModel(JobCommandType.MyJob);
			await NavigationService.Navigate<SavedJobViewModel, SavedJobsParameterModel>(jobCommandType);
		});

		/// <summary>
		/// Gets the navigate to job alerts command.
		/// </summary>
		public Command? NavigateToJobAlertsCommand => _navigateToJobAlertsCommand ??= new Command(() =>
		{
			// The navigation task is not awaited, so the command returns before navigation
			// finishes.
			NavigationService.Navigate<JobAlertsViewModel, string, ReturnButton>(_countryIso);
		});
		/// <summary>
		/// Gets the navigate to document command.
		/// </summary>
		public Command? NavigateToDocumentCommand => _navigateToDocumentCommand ??= new Command(() =>
							 {
								 NavigationService.Navigate<DocumentCategoryViewModel, string>(_countryIso);
							 });

		public Command? NavigateToSmartNudgesCommand => _navigateToSmartNudgesCommand ??= new Command(async () =>
		{
			// Payload for the smart nudges page. From this screen IsInDirect is always true.
			bool isFromSelmeTecScreen = true;
			SmartNudgeEssential smartNudgeEssential = new SmartNudgeEssential();
			smartNudgeEssential.IsInDirect = true;
			try
			{
				// If the smartNudges feature under "login" is not blocked, a SmartNudgeShow entry
				// equal to "True" requests Reload. Any other value, including a missing entry,
				// requests Retain.
				if (!AppConfigService.IsFeatureBlocked(AppConfigService.AppConfigModel, "login", "smartNudges"))
				{
					string smartNudgeShowStatus = await SecureStorageService.GetAsync(ServiceConstants.SmartNudgeShow) == bool.TrueString ? UserActionTypes.Reload : UserActionTypes.Retain;
					// Reads Profile.UserType directly. If Profile is null this throws, and the
					// catch below still opens the page.
					var smartNudges = await AppConfigService.GetSmartNudgeList(AppVersion, this.Profile.UserType, smartNudgeShowStatus);
					// Only a non-empty list clears IsEmptySmartNudgeList and supplies the data.
					// Otherwise the flag keeps its default.
					if (smartNudges != null && smartNudges.SmartNudges != null && smartNudges.SmartNudges.Count > 0)
					{
						smartNudgeEssential.IsEmptySmartNudgeList = false;
						smartNudgeEssential.SmartNudgeData = smartNudges;
					}
				}
				else
				{
					smartNudgeEssential.IsEmptySmartNudgeList = true;
				}
				smartNudgeEssential.IsNavigatedFromSelmeTec = isFromSelmeTecScreen;
				smartNudgeEssential.IsNavigatedToSmartNudges = true;
				smartNudgeEssential.FirstName = this.Profile?.FirstName;
				await NavigationService.Navigate<SmartNudgesViewModel, SmartNudgeEssential>(smartNudgeEssential);
			}
			catch (Exception ex)
			{
				// Any failure still opens the smart nudges page, marked empty and from this
				// screen. The exception is logged after that navigation.
				IsBusy = false;
				smartNudgeEssential.IsEmptySmartNudgeList = true;
				smartNudgeEssential.IsNavigatedFromSelmeTec = true;
				await NavigationService.Navigate<SmartNudgesViewModel, SmartNudgeEssential>(smartNudgeEssential);
				Logger.LogException(ex);
			}
		});

		/// <summary>
		/// Sends a homescreen_button_click event with the button label under button_text.
		/// </summary>
		private void LogAnalytics(string text)
		{
			Dictionary<string, object> value = new()
			{
				{ "button_text" ,text}
			};
			Analytics.LogAnalytics("homescreen_button_click", value);
		}

		/// <summary>
		/// Handles the LogoutWithCache
		/// </summary>
		public ICommand? LogoutWithCache => new Command(async () =>
		{
			await LogoutFromAdb2CWithCache();
		});

		/// <summary>
		/// Handles the logout from ADB2C
		/// </summary>
		private async Task LogoutFromAdb2CWithCache()
		{
			// Read before signing out so it can be reported in the b2c_user_logout event that
			// ClearAllStoredData sends.
			var loginMethodName = await GetLoginMethodName();
			await _authenticationService.LogoutAsync();
			// Local database rows, resources and country data are deleted before storage is
			// cleared and navigation resets.
			await _dataBaseService.DeleteAll();
			_dataBaseService.DeleteAllResx();
			await _dataBaseService.DeleteAppCountryDataAsync();
			await _dataBaseService.DelteCountryDataAsync();
			// Passing true ends on the app configuration page instead of login.
			await ClearAllStoredData(true, loginMethodName);
		}

		/// <summary>
		/// Clears the all stored data.
		/// </summary>
		/// <param name="isAllCacheData">Flag to pass whether to clear all cache</param>
		/// <param name="loginMethodName">The login method name.</param>
		/// <returns></returns>
		private async Task<bool> ClearAllStoredData(bool isAllCacheData, string loginMethodName)
		{
			// These steps run outside the try. If one throws, the exception leaves the method
			// without navigating.
			await NotificationService.Unregister();
			await _secureStorageService.SetAsync("NotificationStatus", "false");
			await _secureStorageService.SetAsync("DelayedRegistration", "false");
			_pinCodeService.ClearAllPinData();
			_userProfileService.UserProfile = null;
			await _sqLiteService.ClearBullhornIdData();
			// A failure in the analytics call or in SecureStorage.RemoveAll is swallowed, and both
			// paths end on the same navigation.
			try
			{
				Dictionary<string, object> value = new()
				{
						{ "method" , loginMethodName}
				};
				Analytics.LogAnalytics("b2c_user_logout", value);
				SecureStorage.RemoveAll();
			}
			catch (Exception ex)
			{
				return await ReturnToFirstPage(isAllCacheData);
			}
			return await ReturnToFirstPage(isAllCacheData);
		}

		/// <summary>
		/// Handles return to first page.
		/// </summary>
		/// <param name="isAllCacheData">Flag to pass whether to clear all cache</param>
		/// <returns></returns>
		private Task<bool> ReturnToFirstPage(bool isAllCacheData)
		{
			// True opens AppConfigurationViewModel and false opens LoginViewModel, both through
			// NavigateClear.
			if (isAllCacheData)
			{
				return NavigationService.NavigateClear<AppConfigurationViewModel>();
			}
			else
			{
				return NavigationService.NavigateClear<LoginViewModel>();
			}
		}

		/// <summary>
		/// Initialize data
		/// </summary>
		public override async Task Initialize()
		{
			await base.Initialize();

			IsBusy = true;
			IsFooterVisible = false;
			// The profile is loaded first, so the name fields come from the fresh profile, or
			// become null when loading fails.
			await LoadProfileData();
			var userContext = await _authenticationService.GetUserContextAsync();
			FirstName = this.Profile?.FirstName;
			LastNameWithPrefix = this.Profile?.LastName;
			// A null user context leaves the country null.
			_countryIso = userContext?.Country;
			try
			{
				ImageSource = await _userProfileService.GetUserAvatarAsync();
			}
			catch (Exception ex)
			{
				// Avatar failures go to HandleTokenRequiredException, and ImageSource keeps its
				// previous value.
				await HandleTokenRequiredException(ex);
			}
			await _secureStorageService.SetAsync("NewPasswordUpdated", "false");
			// NameInitials and UserAvatarAvailable are computed values, so they are raised
			// explicitly once the names and avatar are set.
			await RaisePropertyChanged(nameof(NameInitials));
			await RaisePropertyChanged(nameof(UserAvatarAvailable));
			IsBusy = false;
		}

		/// <summary>
		/// Loads the profile data.
		/// </summary>
		private async Task LoadProfileData()
		{
			try
			{
				// Fetches with Retain, then loads the menu for the profile's user type.
				this.Profile = await _userProfileService.GetUserProfileAsync(UserActionTypes.Retain);
				await LoadFeaturesList(this.Profile.UserType);
			}
			catch (CustomHttpRequestException ex)
			{
				// When token handling takes over, both the cached and the local profile are
				// cleared. The early return skips the IsUnLinkAccount update, though the finally
				// block still runs.
				if (await HandleTokenRequiredException(ex))
				{
					_userProfileService.UserProfile = null;
					this.Profile = null;
					return;
				}
				else
				{
					// PROFILE_ID_NOT_LINKED clears the profile silently. SomethingWentWrong also
					// clears it but alerts only during a refresh after linking. Other types keep
					// the current Profile.
					if (ex.Type == CustomExceptionTypes.PROFILE_ID_NOT_LINKED)
					{
						this.Profile = null;
					}
					else if (ex.Type == CustomExceptionTypes.SomethingWentWrong)
					{
						this.Profile = null;
						if (SelmeTecRefreshAfterNationalIdLinked)
						{
							await ShowAlert(LocalizationService.GetLocalizedString("AlertError"), LocalizationService.GetLocalizedString("AlertErrorDescription"), ex);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// For other exceptions an alert is shown unless token handling took over. In that
				// case the early return skips the IsUnLinkAccount update.
				IsBusy = false;
				if (await HandleTokenRequiredException(ex))
				{
					return;
				}
				await ShowAlert(LocalizationService.GetLocalizedString("AlertError"), LocalizationService.GetLocalizedString("AlertErrorDescription"), ex);
			}
			finally
			{
				IsBusy = false;
				// Fallback menu with an empty user type, for example when the profile fetch failed
				// before LoadFeaturesList ran. A list from an earlier call is kept instead.
				if (FeaturesList == null || FeaturesList.Count <= 0)
				{
					await LoadFeaturesList(string.Empty);
				}
			}
			// The unlinked state is true whenever no profile was obtained.
			IsUnLinkAccount = Profile == null;
		}

		private async Task LoadFeaturesList(string userType)
		{
			// Requests the menu for the "selmeTec" module, passing app version, platform, config,
			// user type and OS version.
			FeaturesList = await _appConfigService.GetMenuItems(AppVersion, MobilePlatform, _appConfigService.AppConfigModel, "selmeTec", userType, OsVersion);
			if (FeaturesList != null)
			{
				foreach (var item in FeaturesList)
				{
					// Headers are always localized. Descriptions are localized only when non-empty
					// and otherwise set to an empty string.
					item.CellHeader = LocalizationService.GetLocalizedString(item.CellHeader);
					item.CellDescription = !string.IsNullOrEmpty(item.CellDescription) ? LocalizationService.GetLocalizedString(item.CellDescription) : string.Empty;
					// Three icon names are swapped for screen-specific variants; all others are
					// left unchanged.
					if (item.ImageResource == "myInformation_Icon")
					{
						item.ImageResource = "myinformation_icon";
					}
					if (item.ImageResource == "document_management_icon")
					{
						item.ImageResource = "document_management_selmetec";
					}
					if (item.ImageResource == "myjobs_icon")
					{
						item.ImageResource = "myjobs_mpgicon";
					}
				}
			}
		}

		/// <summary>
		/// Perform action to reload list if user returns to this screen after National Iqama Linked Successfully
		/// </summary>
		public async void RefreshList()
		{
			// ViewAppearing calls this async void method without waiting for it. The flag is
			// cleared only after LoadProfileData finishes, so its SomethingWentWrong alert can
			// show during this reload.
			if (SelmeTecRefreshAfterNationalIdLinked)
			{
				await LoadProfileData();
				SelmeTecRefreshAfterNationalIdLinked = false;
			}
		}

		/// <summary>
		/// Reload data
		/// </summary>
		protected override async Task ReloadAsync()
		{
			// A reload reruns the whole Initialize, including the profile, menu, avatar and busy
			// flags.
			await Initialize();
		}

		/// <summary>
		/// Perform action on page appearing
		/// </summary>
		public override void ViewAppearing()
		{
			base.ViewAppearing();
			// Module and footer tab are set every time the page appears.
			ModuleName = ModuleNames.Home;
			SelectedFooterTab = MivarexFooter.SelmeTec;
			RefreshList();
		}

		/// <summary>
		/// Update data on Return from other view
		/// </summary>
		/// <param name="query">The query.</param>
		public override void ApplyQueryAttributes(IDictionary<string, object?> query)
		{
			try
			{
				base.ApplyQueryAttributes(query);
				// Acts only when the query has both the ReturnValue and ReturnFrom keys.
				if (query != null && query.Count > 0 && query.ContainsKey(ReturnValue) && query.ContainsKey(ReturnFrom))
				{
					var from = query[ReturnFrom];
					if (from != null && from.ToString() == nameof(UserProfileViewModel))
					{
						// On return from UserProfileViewModel, takes the service's cached profile
						// and copies the names only when either one differs.
						this.Profile = UserProfileService.UserProfile;
						if (FirstName != this.Profile?.FirstName || LastNameWithPrefix != this.Profile?.LastName)
						{
							FirstName = this.Profile?.FirstName;
							LastNameWithPrefix = this.Profile?.LastName;
						}
					}
				}
			}
			catch (CustomHttpRequestException ex)
			{
				// Both handlers log the message with the method name and do not rethrow.
				Logger.Log(ex.Message, nameof(ApplyQueryAttributes));
			}
			catch (Exception ex)
			{
				Logger.Log(ex.Message, nameof(ApplyQueryAttributes));
			}
		}
	}
}
