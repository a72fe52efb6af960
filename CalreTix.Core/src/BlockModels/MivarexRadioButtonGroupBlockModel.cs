/*
 * Drives one radio-button group in the onboarding form. When the block is visible, it builds its
 * item list from the block's static data. A tap runs these steps in order: flip IsRadioSelected,
 * store the tapped item, mark the item with the matching Id as selected, show or hide a dependent
 * text box on the form step whose WindowNo is 12, and pass the item to the optional
 * SelecionChangedCommand. Validation turns the base Error into a message, a border color and label
 * visibility. The info icon opens a tooltip popup that shows InfoPopupMessage.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using static CalreTix.BusinessLogic.Constants;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Resources;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels;
using CalreTix.Core.ViewModels.Onboarding;

namespace CalreTix.Core.BlockModels
{
    public partial class MivarexRadioButtonGroupBlockModel : BaseBlockModel
    {
        //Services
        private readonly IColors _colors;
        /// <summary>
        /// Shared form view model. Its Steps are searched for the step with WindowNo 12, which
        /// holds the dependent field; when this is null, that step is skipped.
        /// </summary>
        private readonly OnboardingFormViewModel _onboardingFormViewModel;
        private readonly INavigationService _navigationService;
        private bool _isRadioSelected;

        /// <summary>
        /// Holds the base Error after ValidateFields, or an empty string when valid. When invalid,
        /// it is copied into ValidationLabelText.
        /// </summary>
        [ObservableProperty]
        private string validationMessage;

        [ObservableProperty]
        private string radioHeader;

        [ObservableProperty]
        private bool isRadioHeaderVisible;

        [ObservableProperty]
        private StaticData selectedItem;

        /// <summary>
        /// Replaced with a new collection instead of being edited in place, so that bound views get
        /// a property change and redraw the selection state.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<StaticData> dataSource;

        /// <summary>
        /// Set to MappingField, so the radios of one block share a group name.
        /// </summary>
        [ObservableProperty]
        private string groupName;

        [ObservableProperty]
        private string labelText;

        [ObservableProperty]
        private bool isInfoIconVisible;

        [ObservableProperty]
        private string infoPopupMessage;

        [ObservableProperty]
        private Thickness infoIconMargin;

        private Color _borderColor;
        private Color _textColor;
        private Color _layoutBackgroundColor;
        private string _validationLabelText;
        private bool _validationLabelIsVisible;

        public MivarexRadioButtonGroupBlockModel(IColors colors, OnboardingFormViewModel onboardingFormViewModel, INavigationService navigationService, ILocalizationService localizationService, ILogger logger)
            : base(localizationService, logger)
        {
            _onboardingFormViewModel = onboardingFormViewModel;
            _navigationService = navigationService;
            _colors = colors;
            // Starts with the standard background; UpdateProperies switches it to white for the
            // two disability-degree fields.
            LayoutBackgroundColor = _colors.BgColor;
        }

        public bool IsRadioSelected
        {
            get => _isRadioSelected;
            set
            {
                if (_isRadioSelected != value)
                {
                    // SetProperty already raises the change notification; the outer check skips
                    // both notifications when the value is unchanged.
                    SetProperty(ref _isRadioSelected, value);
                    RaisePropertyChanged(nameof(IsRadioSelected));

                }
            }
        }

        public Color BorderColor
        {
            get => _borderColor;
            set
            {
                _borderColor = value;
                RaisePropertyChanged(nameof(BorderColor));
            }
        }

        public Color TextColor
        {
            get => _textColor;
            set
            {
                _textColor = value;
                RaisePropertyChanged(nameof(TextColor));
                // After the change is announced, the stored value is replaced by the Black
                // resource when IsEditable is true, or by Gray75 otherwise, so the getter returns
                // that resource color rather than the value that was assigned.
                Application.Current.Resources.TryGetValue("Black", out var black);
                Application.Current.Resources.TryGetValue("Gray75", out var gray75);
                _textColor = IsEditable ? (Color)black : (Color)gray75;
            }
        }

        public Color LayoutBackgroundColor
        {
            get => _layoutBackgroundColor;
            set
            {
                SetProperty(ref _layoutBackgroundColor, value);
            }
        }

        public string ValidationLabelText
        {
            get => _validationLabelText;
            set
            {
                _validationLabelText = value;
                RaisePropertyChanged(nameof(ValidationLabelText));
            }
        }

        public bool ValidationLabelIsVisible
        {
            get => _validationLabelIsVisible;
            set
            {
                _validationLabelIsVisible = value;
                RaisePropertyChanged(nameof(ValidationLabelIsVisible));
            }
        }

        /// <summary>
        /// Set from outside and handed the selected StaticData item after each tap; when it is
        /// null, nothing is forwarded.
        /// </summary>
        public ICommand SelecionChangedCommand { get; set; }

        public ICommand RadioButtonClickCommand
        {
            get
            {
                // A new command is built on each read of this property. The tap parameter is cast
                // straight to StaticData, so it must be one of the group's items.
                return new Command((data) =>
                {
                    // Flips on every tap, whichever item was tapped, so moving from one item to
                    // another also toggles it.
                    IsRadioSelected = !IsRadioSelected;
                    SelectedItem = (StaticData)data;
                    UpdateRadioButtonSelection(SelectedItem);

                    //Enable/Disable FamilySituationDependField
                    EnableFamilySituationDependField();

                    //ViewModel call
                    if (SelecionChangedCommand != null)
                    {
                        // CanExecute is asked with null, while Execute receives the selected item.
                        if (SelecionChangedCommand.CanExecute(null))
                        {
                            SelecionChangedCommand.Execute(SelectedItem);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Compares Ids as strings and sets IsSelected on every item. For example, with Ids "1",
        /// "2" and "3", tapping "2" leaves only "2" true; items that share an Id are all selected.
        /// Both DataSource and selectedItem must be non-null.
        /// </summary>
        public void UpdateRadioButtonSelection(StaticData selectedItem)
        {
            // Update the IsSelected property for the items in the data source
            foreach (var item in DataSource)
            {
                if (item.Id == selectedItem.Id)
                {
                    item.IsSelected = true;
                }
                else
                {
                    item.IsSelected = false;
                }
            }

            // The new collection holds the same StaticData objects, so IsSelected values set above
            // carry over into it.
            var updatedCollection = DataSource;

            // Reassign the collection to refresh the view
            DataSource = new ObservableCollection<StaticData>(updatedCollection);
        }

        //Icon to show info Popup
        public ICommand InfoIconClickCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // The message is captured when the icon is tapped, so the popup shows the
                    // current InfoPopupMessage.
                    var parameter = new ToolTipViewParameterModel(InfoPopupMessage);

                    // Prepare runs in onPresenting, so the tooltip view model has its text before
                    // it is displayed.
                    await _navigationService.ShowPopupAsync<ToolTipPageViewModel>(onPresenting: viewModel =>
                    {
                        viewModel.Prepare(parameter);
                    }, new PopupClear { ReturnData = ReturnButton.Cancel });
                });
            }
        }

        /// <summary>
        /// The base update runs first, so IsVisible, MappingField, ResId and StaticData are
        /// current. Hidden blocks keep their previous header and items.
        /// </summary>
        public override void UpdateProperies()
        {
            base.UpdateProperies();

            if (IsVisible)
            {
                // The family-situation header gets a trailing " *"; for example, a localized text
                // "Family situation" becomes "Family situation *".
                if (MappingField == "familySituationId")
                {
                    IsRadioHeaderVisible = true;
                    RadioHeader = LocalizationService.GetLocalizedString(ResId) + " *";
                    LayoutBackgroundColor = _colors.BgColor;
                }
                else if (MappingField == "descDisabilityDegree")
                {
                    IsRadioHeaderVisible = true;
                    RadioHeader = LocalizationService.GetLocalizedString(ResId);
                    LayoutBackgroundColor = _colors.White;
                }
                else if (MappingField == "ascDisabilityDegree")
                {
                    IsRadioHeaderVisible = true;
                    RadioHeader = LocalizationService.GetLocalizedString(ResId);
                    LayoutBackgroundColor = _colors.White;
                }
                else
                {
                    // Other fields hide the header, and the background color stays as it was.
                    IsRadioHeaderVisible = false;
                    RadioHeader = string.Empty;
                }

                // Null or empty StaticData leaves the previous DataSource and GroupName in place.
                if (StaticData != null && StaticData.Count > 0)
                {
                    //Trigger Collectionview to Refresh
                    DataSource = new ObservableCollection<StaticData>(StaticData);
                    GroupName = MappingField;
                }
            }
        }

        //FamilySituation Status Enable/Disable Dependent Field
        public void EnableFamilySituationDependField()
        {
            // Applies only when this block maps familySituationId and the step with WindowNo 12
            // has fields. StaticData is read for the selection, which works because DataSource
            // holds the same objects, so taps are already reflected there.
            if (_onboardingFormViewModel != null)
            {
                var window12 = _onboardingFormViewModel.Steps.Where(x => x.WindowNo == 12).FirstOrDefault();

                if (window12 != null && window12.Fields != null && window12.Fields.Count > 0 && MappingField == "familySituationId")
                {
                    //Get FamilySituation status
                    bool isFamilySituationSelected = StaticData.Exists(x => x.IsSelected == true && x.Id == "2");

                    // The dependent field's mapping id is the Action of the first ResInterfaceList
                    // entry whose Type is "EnableField". An empty Action means there is nothing to
                    // update.
                    if (ResInterfaceList != null && ResInterfaceList.Count > 0)
                    {
                        if (ResInterfaceList.Exists(x => x.Type == "EnableField"))
                        {
                            string dependentFieldMappingId = ResInterfaceList.Find(x => x.Type == "EnableField").Action;

                            if (!string.IsNullOrEmpty(dependentFieldMappingId))
                            {
                                //Get the Dependent field block
                                var dependentTextBox = window12.Fields.Where(x => x.MappingField == dependentFieldMappingId).FirstOrDefault();

                                if (dependentTextBox != null)
                                {
                                    // The direct cast requires the dependent block to be a
                                    // MivarexTextboxBlockModel; any other block type throws
                                    // InvalidCastException.
                                    MivarexTextboxBlockModel dependentField = (MivarexTextboxBlockModel)dependentTextBox;
                                    // When the item with Id "2" is selected, the field becomes
                                    // visible, editable and writable, with a Gray75 border and
                                    // black text. Any other choice hides it, locks it and sets its
                                    // text color to its Gray75 border color.
                                    dependentField.IsVisible = (isFamilySituationSelected) ? true : false;
                                    dependentField.IsEditable = (isFamilySituationSelected) ? true : false;
                                    dependentField.IsReadOnlyy = (isFamilySituationSelected) ? false : true;

                                    if (!dependentField.IsReadOnlyy)
                                    {
                                        Application.Current.Resources.TryGetValue("Gray75", out var gray75);
                                        Application.Current.Resources.TryGetValue("Black", out var black);
                                        dependentField.BorderColor = (Color)gray75;
                                        dependentField.TextColor = (Color)black;
                                    }
                                    else
                                    {
                                        Application.Current.Resources.TryGetValue("Gray75", out var gray75);
                                        dependentField.BorderColor = (Color)gray75;
                                        dependentField.TextColor = dependentField.BorderColor;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The base validation fills Error; a non-empty Error marks the group invalid.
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
        /// Valid input gives a Gray700 border and a cleared, hidden label. Invalid input gives a
        /// LightError border and shows ValidationMessage in the label.
        /// </summary>
        private void UpdateValidationLabelText(bool isValid)
        {
            if (isValid)
            {
                Application.Current.Resources.TryGetValue("Gray700", out var gray700);
                BorderColor = (Color)gray700;
                ValidationLabelText = "";
                ValidationLabelIsVisible = false;
            }
            else
            {
                Application.Current.Resources.TryGetValue("LightError", out var lightError);
                BorderColor = (Color)lightError;
                ValidationLabelText = ValidationMessage;
                ValidationLabelIsVisible = true;
            }
        }
    }
}
