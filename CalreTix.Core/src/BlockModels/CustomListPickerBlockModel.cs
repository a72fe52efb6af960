/*
 * Lets the user choose an entry from a popup list and passes the choice to a command set by the
 * owner. DataSource holds the entries. ItemClickCommand opens the list picker popup with those
 * entries, TitleText as placeholder, the current SelctedItemText and SelectionChangedCommand as
 * callback. Picks then go through Execute to ItemSelectedCommand.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels;
using Microsoft.Maui.Controls;
using CalreTix.Core.Models.Parameters;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CalreTix.BusinessLogic.Services.Interfaces;

namespace CalreTix.Core.BlockModels
{
    public partial class CustomListPickerBlockModel : BaseBlockModel
    {
        /// <summary>
        /// Used only by ItemClickCommand to show the list picker popup.
        /// </summary>
        private INavigationService _navigationService;
        private ILogger _logger;
        private ILocalizationService _localizationService;

        private string selctedItemText;
        private string titleText;

        /// <summary>
        /// The generated DataSource property raises change events; ItemClickCommand reads it at
        /// each tap, so a replaced collection is used from the next tap on.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<ItemModel> dataSource;

        public CustomListPickerBlockModel(ILocalizationService localizationService, INavigationService navigationService, ILogger logger) : base(localizationService, logger)
        {
            _navigationService = navigationService;
            _logger = logger;
            _localizationService = localizationService;
        }

        public string SelctedItemText
        {
            get => selctedItemText;
            set
            {
                // The extra raise after SetProperty also notifies when the same text is assigned
                // again, so a binding refreshes even without a change.
                SetProperty(ref selctedItemText, value);
                RaisePropertyChanged(nameof(SelctedItemText));
            }
        }

        public string TitleText
        {
            get => titleText;
            set
            {
                SetProperty(ref titleText, value);
            }
        }

        public ICommand ItemSelectedCommand { get; set; }

        /// <summary>
        /// The popup opens only with two or more entries; with zero or one, a tap does nothing.
        /// </summary>
        public Command ItemClickCommand => new Command(async () =>
        {
            if (DataSource != null && DataSource.Count > 1)
            {
                // The current selection text goes along so the popup can start from it; TitleText
                // serves as the popup's placeholder.
                MultipleSelectionParamModel parameer = new MultipleSelectionParamModel
                {
                    DataSource = DataSource,
                    PlaceholderText = TitleText,
                    CallBackCommand = SelectionChangedCommand,
                    SelectedItem = SelctedItemText
                };

                // The awaited popup result is discarded, so a selection is handled only through
                // the CallBackCommand passed in the parameter.
                await _navigationService.ShowPopupAsync<ListPickerPopupViewModel>((viewModel) =>
                {
                    viewModel.Prepare(parameer);
                }, new PopupClear
                {
                    ReturnData = SelctedItemText
                });
            }

        });
        /// <summary>
        /// Picks from the popup are forwarded to ItemSelectedCommand with the selected data.
        /// </summary>
        public Command SelectionChangedCommand => new Command(async (selectedData) =>
        {
            Execute(ItemSelectedCommand, selectedData);
        });


        /// <summary>
        /// Null commands are ignored; CanExecute is asked with null, not with the payload passed to
        /// Execute.
        /// </summary>
        public static void Execute(ICommand command, object customPickerParams)
        {
            if (command == null)
                return;

            if (command.CanExecute(null))
                command.Execute(customPickerParams);
        }
    }
}
