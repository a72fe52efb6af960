/*
 * Backs the app-update prompt. The update model given to Prepare decides whether a cancel button
 * is shown, and the store command clears cached update details before opening the platform's store
 * page. Appearing marks the update status as already checked in the update service.
 */
using CalreTix.BusinessLogic;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Services;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Services;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace CalreTix.Core.ViewModels
{
    public class AppUpdateViewModel : BaseViewModel<AppUpdateModel>
    {
        AppUpdateModel _appUpdateModel;
        private readonly IAppUpdateService _appUpdateService;
        private readonly ICacheService _cacheService;
		private readonly IColors _colors;
        private ICommand _closeAppUpdateViewCommand;
        private ICommand _openStoreCommand;

        /// <summary>
        /// Hidden only when a model is present and its status is "blocked" in any letter case, so
        /// "Blocked" gives false. With no model the button shows.
        /// </summary>
        public bool ShowCancelButton
		{
			get
			{
				if(_appUpdateModel != null && _appUpdateModel.UpdateStatus.ToLower() == "blocked")
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// "Android" gives the Play Store URL; any other platform gives the App Store URL.
		/// </summary>
		string StoreUrl
		{
			get
			{
				if (EssentialLocalService.GetDevicePlatform() == "Android")
				{
					return Constants.PlayStoreUrl; 
				}
				else
				{
					return Constants.AppStoreUrl;
				}
			}
   
		}

		public AppUpdateViewModel(IColors colors, IAppUpdateService appUpdateService, ICacheService cacheService, IServiceProvider serviceProvider) : base(colors, serviceProvider)
        {
			_colors = colors;
			_appUpdateService = appUpdateService;
            IsAovidDeeplinking = true;
			_cacheService = cacheService;
        }

		/// <summary>
		/// Each command is built on first access and reused afterwards.
		/// </summary>
		public ICommand CloseAppUpdateViewCommand =>
			_closeAppUpdateViewCommand ?? (_closeAppUpdateViewCommand = new Command(() =>
			{
                IsClosePopup = true;
			}));

		public ICommand OpenStoreCommand =>
			_openStoreCommand ?? (_openStoreCommand = new Command(async () =>
			{ 
				// Update cache details are cleared before the store opens.
				await _cacheService.ClearAppUpdateCacheDetails(); 
				Browser.OpenAsync(StoreUrl); 
			}));

        protected override async Task ReloadAsync()
        {
            await Initialize();
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
			_appUpdateService.IsAppUpdateStatusChecked = true;
        }

		/// <summary>
		/// ShowCancelButton is computed from this model and has no setter, so the change
		/// notification is what refreshes bound views.
		/// </summary>
		public override void Prepare(AppUpdateModel updateModel)
		{
			_appUpdateModel = updateModel;
			RaisePropertyChanged(nameof(ShowCancelButton));
		}
    }
}
