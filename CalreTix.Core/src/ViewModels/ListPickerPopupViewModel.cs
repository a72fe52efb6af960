/*
 * Backs a single-choice list picker popup. Prepare must run first: it stores the dialog parameter,
 * builds the Apply button model, and copies the data source into DisplayList, marking the item
 * whose text equals the current selection. Tapping an item marks only matching entries as selected
 * and enables Apply only when the choice differs from the selection the dialog opened with. Apply
 * closes the popup and passes the chosen item to the caller's callback command, while Cancel only
 * closes.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Enums;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace CalreTix.Core.ViewModels
{

    public partial class ListPickerPopupViewModel : BaseViewModel<MultipleSelectionParamModel>
    {
        private readonly IColors _colors;
        #region Variable
        #endregion

        #region Constructor
        public ListPickerPopupViewModel(IColors colors, IServiceProvider serviceProvider) : base(colors, serviceProvider)
        {
            _colors = colors;
            IsAovidDeeplinking = true;
        }
        #endregion
        public override void Prepare(MultipleSelectionParamModel parameter)
        {
            base.Prepare();
            SelectedItem = null;
            DialogParameter = parameter;
            PopupTitle = parameter.PlaceholderText;
            DisplayList = new ObservableCollection<ItemModel>();
            // ApplyClickCommand builds a new Command on every read, so the button keeps the
            // instance read here; it starts with the disabled look until an item is picked.
            ApplyButtonBlockModelVm = new MivarexButtonControlBlockModel(_colors, null, LocalizationService, Logger)
            {
                ButtonName = LocalizationService.GetLocalizedString("JobApply"),
                PrimaryButtonTapCommand = ApplyClickCommand,
                ButtonType = ButtonType.ListPickerDisabledButton,
            };
            foreach (var item in parameter.DataSource)
            {
                // The parameter's SelectedItem must be a string or null, or the cast throws; with
                // selection "Weekly" and items "Daily" and "Weekly", only "Weekly" starts
                // selected.
                item.IsSelected = item.DisplayText == (string)parameter.SelectedItem ? true : false;
                DisplayList.Add(item);
            }
        }

        #region Properties

        [ObservableProperty]
        private MivarexButtonControlBlockModel applyButtonBlockModelVm;

        [ObservableProperty]
        private ObservableCollection<ItemModel> displayList;

        [ObservableProperty]
        private string popupTitle;

        public MultipleSelectionParamModel DialogParameter { get; set; }

        public ItemModel SelectedItem { get; set; }

        private bool _isEnableApplyButton;

        public bool IsEnableApplyButton
        {
            get { return _isEnableApplyButton; }
            set
            {
                // The button model is updated on every set, even when the value is unchanged, so
                // it depends on Prepare having created ApplyButtonBlockModelVm.
                SetProperty(ref _isEnableApplyButton, value);
                if (value)
                {
                    ApplyButtonBlockModelVm.IsPrimaryButtonVisible = true;
                    ApplyButtonBlockModelVm.ButtonType = ButtonType.ListPickerPrimaryOrangeButton;
                }
                else
                {
                    ApplyButtonBlockModelVm.IsPrimaryButtonVisible = false;
                    ApplyButtonBlockModelVm.ButtonType = ButtonType.ListPickerDisabledButton;
                }
            }
        }

        public ICommand ItemSelecteedCommand
        {
            get
            {
                return new Command((object data) =>
                {
                    // Clearing the pending choice first means a null or non-ItemModel argument
                    // leaves Apply disabled with nothing to send.
                    SelectedItem = null;
                    IsEnableApplyButton = false;
                    var selectedItem = data as ItemModel;
                    if (selectedItem != null)
                    {
                        DoSelectedItemVisibility(selectedItem);
                        // Re-tapping the originally selected entry still highlights it but keeps
                        // Apply disabled, so the unchanged value is never sent back.
                        if (selectedItem.DisplayText != (string)DialogParameter.SelectedItem)
                        {
                            SelectedItem = selectedItem;
                            IsEnableApplyButton = true;
                        }
                    }
                });
            }
        }

        public ICommand ApplyClickCommand
        {
            get
            {
                return new Command(() =>
                {
                    // The same check is repeated here, so the command does nothing if it runs
                    // without a changed choice.
                    if (SelectedItem != null && SelectedItem.DisplayText != (string)DialogParameter.SelectedItem)
                    {
                        IsClosePopup = true;
                        Execute(DialogParameter?.CallBackCommand, SelectedItem);
                    }
                });
            }
        }

        private ICommand _cancelCommand;
        /// <summary>
        /// Unlike the other two commands, this one is created once and cached on first read.
        /// </summary>
        public ICommand CancelCommand => _cancelCommand ??= new Command(() =>
        {
            IsClosePopup = true;
        });

        public static void Execute(ICommand command, object customPickerParams)
        {
            if (command == null)
            {
                return;
            }

            // CanExecute is queried with null rather than with the value that is then passed to
            // Execute.
            if (command.CanExecute(null))
            {
                command.Execute(customPickerParams);
            }
        }

        private void DoSelectedItemVisibility(ItemModel selectedItem)
        {
            foreach (var item in DisplayList)
            {
                // Matching is by DisplayText, so entries sharing the same text are all marked
                // selected together.
                if (item.DisplayText == selectedItem.DisplayText)
                {
                    item.IsSelected = true;
                }
                else
                {
                    item.IsSelected = false;
                }
            }
        }
        #endregion
    }
}
