/*
 * Backs a multi-select field that shows a read-only textbox; tapping its expand icon or its
 * placeholder opens a multiple-selection popup over DataSource. The popup reports back through
 * SelectionUpdatedCommand. That command rebuilds DisplayDataSource and SelectedValues from the
 * items marked selected, broadcasts an add or remove SkillsActionModel message when the selected
 * count changes, and passes the selection on to SelectedButtonCommand. CloseIconClickCommand
 * deselects a single item, drops its id and notifies CloseButtonUpdateCommand. UpdateProperies
 * builds DataSource from StaticData and pre-marks any ids already in SelectedValues, so
 * SelectedValues must be filled before it runs. DoNullValidation and ValidateFields turn Error
 * into the visible validation label.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CalreTix.BusinessLogic;
using CalreTix.BusinessLogic.Helpers;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Services;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

namespace CalreTix.Core.BlockModels
{
    public partial class MivarexSelectionViewBlockModel : BaseBlockModel
    {
        private INavigationService _navigationService;
        private ILogger _logger;
        private ILocalizationService _localizationService;
        private readonly IColors _colors;
        [ObservableProperty]
        private string? validationMessage;
       
        private bool _validationLabelIsVisible;

        private string? placeholderText;
        /// <summary>
        /// Only the exact value "PL" adds a clear callback to the popup parameters; a null or any
        /// other code opens the popup without one.
        /// </summary>
        private string _countryCode { get; set; }
        public MivarexSelectionViewBlockModel(IColors colors, ILocalizationService localizationService,
            INavigationService navigationService, ILogger logger, string CountryCode = null) : base(localizationService, logger)
        {
            _colors = colors;
            _navigationService = navigationService;
            _logger = logger;
            _localizationService = localizationService;
            _countryCode = CountryCode;

            // The textbox is read-only and disabled, so typing is impossible and the only way to
            // pick values is the popup. The icon and the placeholder tap each get their own
            // Command instance from the same getter, and both behave the same.
            TextboxControlBlockVm = new MivarexTextboxBlockModel(_colors, LocalizationService, Logger)
            {
                IsReadOnlyy = true,
                IsEnabled = false,
                GenericIconImageSource = "expand_more",
                IsGenericIconVisible = true,
                IsCloseIcon = false,
                ClearButtonVisibility = ClearButtonVisibility.Never,
                GenericIconCommand = Expand_moreIconClickCommand,
            };
            TextboxControlBlockVm.PlaceholderLabel_TappedCommand = Expand_moreIconClickCommand;
        }

        [ObservableProperty]
        private MivarexTextboxBlockModel textboxControlBlockVm;

        public bool ValidationLabelIsVisible
        {
            get { return _validationLabelIsVisible; }
            set
            {
                _validationLabelIsVisible = value;
                RaisePropertyChanged(nameof(ValidationLabelIsVisible));
            }
        }

        /// <summary>
        /// Defaults to 5; UpdateProperies replaces it with the parsed action of a "MaxSkillLimit"
        /// entry when one exists.
        /// </summary>
        [ObservableProperty]
        private int maxCount = 5;

        /// <summary>
        /// Holds the Id of the StaticData behind each selected item, in DataSource order after
        /// SelectionUpdatedCommand runs.
        /// </summary>
        [ObservableProperty]
        private List<string> selectedValues = new();

        [ObservableProperty]
        private ObservableCollection<ItemModel> dataSource;

        [ObservableProperty]
        private ObservableCollection<ItemModel> displayDataSource;
        public ICommand SelectedButtonCommand { get; set; }
        public ICommand CloseButtonUpdateCommand { get; set; }
        public string PlaceholderText
        {
            get
            {
                return placeholderText;
            }

            set
            {
                SetProperty(ref placeholderText, value);
                // IsMandatory is read at the moment of assignment, so it must be set before
                // PlaceholderText for the asterisk to show. The stored text keeps no asterisk;
                // only the textbox placeholder gets " *", e.g. "Skills" becomes "Skills *".
                if (IsMandatory)
                {
                    TextboxControlBlockVm.Placeholder = PlaceholderText + " *";
                }
                else
                {
                    TextboxControlBlockVm.Placeholder = value;
                }

            }
        }

        private bool _isDescriptionVisible = true;
        public string DescriptionText
        {
            get
            {
                return _localizationService.GetLocalizedString("lblSkillInfoMessage");
            }

        }

        /// <summary>
        /// Each read builds a new Command. It hides the keyboard when an IKeyboardService is
        /// registered and does nothing while DataSource is null. The popup receives the current
        /// DataSource and the textbox placeholder, and it calls SelectionUpdatedCommand with its
        /// result.
        /// </summary>
        public ICommand Expand_moreIconClickCommand
        {
            get
            {
                return new Command( async () =>
                {
                    var keyBoardService = MauiServiceProvider.GetService<IKeyboardService>();
                    if (keyBoardService != null)
                    {
                        keyBoardService.HideKeyboard();
                    }
                    if (DataSource != null)
                    {
                        MultipleSelectionParamModel parameter;
                        if (!string.IsNullOrEmpty(_countryCode) && _countryCode == "PL")
                        {
                           parameter = new MultipleSelectionParamModel()
                            {
                                DataSource = DataSource,
                                PlaceholderText = TextboxControlBlockVm.Placeholder,
                                CallBackCommand = SelectionUpdatedCommand,
                                ClearCallBackCommand = CloseIconClickCommand
                            };
                        }
                        else
                        {
                            parameter = new MultipleSelectionParamModel()
                            {
                                DataSource = DataSource,
                                PlaceholderText = TextboxControlBlockVm.Placeholder,
                                CallBackCommand = SelectionUpdatedCommand
                            };
                        }
                       await _navigationService.ShowPopupAsync<MultipleSelectionPopupViewModel>((viewModel) =>
                        {
                            viewModel.Prepare(parameter);
                        }, new PopupClear() { ReturnData = false });
                    }
                });
            }
        }
        public Command CloseIconClickCommand
        {
            get
            {
                // Ignores any argument that is not an ItemModel. The item is found in DataSource
                // by DisplayText, not by reference. Any exception from the lookup is caught and
                // ignored, so nothing else runs for that tap: for example, a missing match, or
                // SingleOrDefault finding two items with the same text.
                return new Command(async (object selectedData) =>
                {
                    try
                    {
                        if (selectedData is ItemModel selectedItem)
                        {
                            Error = string.Empty;
                            if (!string.IsNullOrEmpty(_countryCode))
                            {
                                DataSource.Where(x => x.DisplayText == selectedItem.DisplayText).SingleOrDefault().IsSelected = false;
                            }
                            else
                            {
                                DataSource.Where(x => x.DisplayText == selectedItem.DisplayText).SingleOrDefault().IsSelected = false;
                            }
                                
                            // The Remove message is sent on every close tap, whether or not an id
                            // is then found in SelectedValues.
                            WeakReferenceMessenger.Default.Send(new SkillsActionModel { ActionType = ListOperations.Remove });
                            var selectedItemData = selectedItem.Data as StaticData;
                            SelectedValues.Remove(selectedItemData?.Id);
                            if (CloseButtonUpdateCommand != null)
                            {
                                CloseButtonUpdateCommand.Execute(selectedItem);
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                        
                    }
                });
            }
        }
        public bool IsDescriptionVisible
        {
            get { return _isDescriptionVisible; }
            set
            {
                SetProperty(ref _isDescriptionVisible, value);
            }
        }
        /// <summary>
        /// Joins ids in list order, e.g. ids "a" and "b" give "a,b"; an empty list gives an empty
        /// string.
        /// </summary>
        public string SelectedValuesToCsV => string.Join(",", SelectedValues);
        private string _validationLabelText;
        public string ValidationLabelText
        {
            get
            {
                return _validationLabelText;
            }
            set
            {
                _validationLabelText = value;
                RaisePropertyChanged(nameof(ValidationLabelText));
            }
        }
        /// <summary>
        /// Expects an ObservableCollection&lt;ItemModel&gt; and adopts it as the new DataSource.
        /// Clearing SelectedValues first means the ids end up reflecting only the items now marked
        /// selected. The message depends only on counts. Two before and three after sends Add,
        /// three before and one after sends Remove, and an equal count sends nothing even if
        /// different items were picked.
        /// </summary>
        public Command SelectionUpdatedCommand
        {
            get
            {
                return new Command(async (object selectedData) =>
                {
                    SelectedValues?.Clear();
                    var dataSource = selectedData as ObservableCollection<ItemModel>;
                    DataSource = dataSource;
                    var prevDisplayDataSourceCount = DisplayDataSource?.Count ?? 0;
                    // A fresh collection is assigned before filling, so a view bound to
                    // DisplayDataSource first sees it empty and then gets one add notification per
                    // selected item.
                    DisplayDataSource = new ObservableCollection<ItemModel>();
                    foreach (var item in dataSource)
                    {
                        if (item.IsSelected)
                        {
                            DisplayDataSource.Add(item);
                            var itemData = item.Data as StaticData;
                            SelectedValues.Add(itemData?.Id);
                            Error = string.Empty;
                        }
                    }
                    if (prevDisplayDataSourceCount > DisplayDataSource?.Count)
                    {
                        WeakReferenceMessenger.Default.Send(new SkillsActionModel { ActionType = ListOperations.Remove });
                    }
                    else if (prevDisplayDataSourceCount < DisplayDataSource?.Count)
                    {
                        WeakReferenceMessenger.Default.Send(new SkillsActionModel { ActionType = ListOperations.Add});
                    }

                    if (SelectedButtonCommand != null)
                    {
                        SelectedButtonCommand.Execute(DisplayDataSource);
                    }
                });
            }
        }

        public bool IsMandatory { get; set; }

        /// <summary>
        /// A non-numeric MaxSkillLimit action makes int.Parse throw; the exception is logged and
        /// the rest of this method is skipped. Items are pre-selected by exact id match against
        /// SelectedValues. When any ids were present, SelectionUpdatedCommand runs to fill
        /// DisplayDataSource and rebuild SelectedValues from the new items.
        /// </summary>
        public override void UpdateProperies()
        {
            base.UpdateProperies();
            try
            {
                if (ResInterfaceList != null && ResInterfaceList.Count > 0)
                {
                    if (ResInterfaceList.Exists(x => x.Type == "MaxSkillLimit"))
                    {
                        var action = ResInterfaceList.Find(x => x.Type == "MaxSkillLimit")?.Action;
                        if(!string.IsNullOrEmpty(action))
                        {
                            MaxCount = int.Parse(action);
                        }
                    }
                }
                if (StaticData != null && StaticData.Count > 0)
                {
                    PlaceholderText = LocalizationService.GetLocalizedString(ResId);
                    DataSource = new ObservableCollection<ItemModel>();

                    foreach (var item in StaticData)
                    {
                        var model = new ItemModel()
                        {
                            Data = item,
                            DisplayText = item.Description,
                            IsSelected = CheckisSlected(item.Id, SelectedValues)
                        };
                        DataSource.Add(model);
                    }
                    if (SelectedValues?.Count > 0 && SelectionUpdatedCommand != null)
                    {
                        SelectionUpdatedCommand.Execute(DataSource);
                    }
                    PlaceholderText = LocalizationService.GetLocalizedString(ResId);
                }
                // The asterisk is appended to the stored text and then goes through the setter.
                // With ResId text "Skills" and IsRequired true, the stored text becomes "Skills
                // *". If IsMandatory is also true, the textbox shows "Skills * *".
                if (IsRequired)
                {
                    PlaceholderText += " *";
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
        }

        /// <summary>
        /// Reads Error as it stands after base.ValidateFields and after any earlier
        /// DoNullValidation call. A non-empty Error shows the label with that message; otherwise
        /// the message is cleared and the label hidden.
        /// </summary>
        public override void ValidateFields()
        {
            base.ValidateFields();
            if (!string.IsNullOrEmpty(Error))
            {
                ValidationMessage = Error;
                UpdateValidationLabelText(false);
            }
            else
            {
                ValidationMessage = string.Empty;
                UpdateValidationLabelText(true);
            }
        }

        /// <summary>
        /// The label text mirrors ValidationMessage when invalid and is set to an empty string when
        /// valid.
        /// </summary>
        private void UpdateValidationLabelText(bool isValid)
        {
            object charColor;
            if (isValid)
            {
                Microsoft.Maui.Controls.Application.Current.Resources.TryGetValue("Gray700", out charColor);

                ValidationLabelText = "";
                ValidationLabelIsVisible = false;
            }
            else
            {
                Microsoft.Maui.Controls.Application.Current.Resources.TryGetValue("LightError", out charColor);

                ValidationLabelText = ValidationMessage;
                ValidationLabelIsVisible = true;
            }
        }
        /// <summary>
        /// Only sets Error and returns the result; the label changes only when ValidateFields runs
        /// afterwards.
        /// </summary>
        public bool DoNullValidation()
        {
            if (SelectedValues.Count == 0)
            {
                Error = _localizationService.GetLocalizedString("SkillValidationMsg");
                return false;
            }
            else
            {
                Error = null;
                return true;
            }
        }
        /// <summary>
        /// Linear scan with ordinal string equality, so ids differing only in case do not match.
        /// </summary>
        private bool CheckisSlected(string id, List<string> selectedValues)
        {
            foreach (var item in selectedValues)
            {
                if (id == item)
                {
                    return true;
                }
            }
            return false;
        }

    }
}
