/*
 * Shows a list of pending actions built from the stored background-process records. Prepare logs
 * an analytics click and Initialize loads every record in reverse store order, while ViewAppeared
 * marks all records as read in the background.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CalreTix.Core.Models;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;

namespace CalreTix.Core.ViewModels.BackgroundProcess
{
    public class PendindActionsViewModel : BaseViewModel<bool>
    {
        private readonly ISqLiteService _sqLiteService;
        private ObservableCollection<BindableBackgroundProcessDetails> _backgroundProcessData = new ObservableCollection<BindableBackgroundProcessDetails>();

        public PendindActionsViewModel(IColors colors, ISqLiteService sqLiteService, IServiceProvider serviceProvider) : base(
            colors, serviceProvider)
        {
            _sqLiteService = sqLiteService;
        }

        public string Header
        {
            get
            {
                // The string is looked up on every read, so it follows the current localization.
                return LocalizationService.GetLocalizedString("PendingActions");
            }
        }

        public ObservableCollection<BindableBackgroundProcessDetails> BackgroundProcessData
        {
            get => _backgroundProcessData;
            set => SetProperty(ref _backgroundProcessData, value);
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            // The marking runs on a pool thread and is not awaited, so the view can appear before
            // any record is saved. Only records still unread are written back.
            Task.Run(async () =>
            {
                var listItems = await _sqLiteService.GetBackgroundProcessDetailsList();
                if (listItems != null && listItems.Count > 0)
                {
                    foreach (var item in listItems)
                    {
                        if (!item.IsRead)
                        {
                            item.IsRead = true;
                            await _sqLiteService.SaveBackgroundProcessDetailsAsync(item);
                        }
                    }
                }
            });
        }

        public override void Prepare(bool isFailed)
        {
            base.Prepare();
            ModuleName = "Pending Actions";
            var moduleClickParameters = new Dictionary<string, object>();
            // A true parameter logs category "error"; false logs "processing".
            var category = isFailed ? "error" : "processing";
            moduleClickParameters.Add("category", category);
            Analytics.LogAnalytics("homescreen_pendingactions_click", moduleClickParameters);
        }

        public override async Task Initialize()
        {
            try
            {
                IsBusy = true;
                var data = new List<BindableBackgroundProcessDetails>();
                var listItems = await _sqLiteService.GetBackgroundProcessDetailsList();
                // A null or empty result leaves BackgroundProcessData as it was rather than
                // clearing it.
                if (listItems != null && listItems.Count > 0)
                {
                    foreach (var item in listItems)
                    {
                        data.Add(new BindableBackgroundProcessDetails(LocalizationService, NavigationService)
                        {
                            BackgroundProcessDetail = item
                        });
                    }
                    // Reversed so that the record the store returns last is shown first.
                    data.Reverse();
                    // The whole collection is replaced rather than edited item by item.
                    BackgroundProcessData = new ObservableCollection<BindableBackgroundProcessDetails>(data);
                }
                IsBusy = false;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }
    }
}
