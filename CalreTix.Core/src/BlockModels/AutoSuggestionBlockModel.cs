/*
 * Drives a dropdown-style onboarding field: a read-only inner textbox shows the chosen text, and
 * the options come from a list the field builds itself. UpdateProperies builds DataSource, either
 * from StaticData or, for the "numberOfChildren" field, from a hard-coded list, and copies Text
 * into the textbox, cut to MaxLength. Tapping the placeholder or the expand icon opens
 * AutoCompletePopupViewModel, which is prepared with this instance, and typed text filters
 * DataSource into SortedList. Picking a suggestion sets SelectedData and forwards it to
 * ItemSelectedCommand or DropdownSelectedCommand. For the children count it rewrites the checkbox,
 * button list and card view fields of the form step whose WindowNo is 13. ValidateFields turns
 * Error into a border colour and a label.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.Core.Models.Bindable;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels;
using CalreTix.Core.ViewModels.Onboarding;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace CalreTix.Core.BlockModels
{
    public partial class AutoSuggestionBlockModel: BaseBlockModel
    {      
        /// <summary>
        /// Inner textbox model built in the constructor. Its text-change, clear and icon commands
        /// are wired back to this class, so user actions on the textbox end up here.
        /// </summary>
        [ObservableProperty]
        private MivarexTextboxBlockModel textboxControlBlockVm;  
        
        /// <summary>
        /// Full option list. UpdateProperies replaces it with a new collection on each visible
        /// refresh. When it is null or empty, TextChanged hides the suggestions and stops.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<ItemModel> dataSource;
        
        /// <summary>
        /// Suggestions currently offered. TextChanged replaces it with a filtered copy. The expand
        /// icon refills it with every DataSource item.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<ItemModel> sortedList;
        
        /// <summary>
        /// Copy of Error made by ValidateFields, then shown as the validation label text when
        /// invalid.
        /// </summary>
        [ObservableProperty]
        private string validationMessage;
       
        /// <summary>
        /// Whether the suggestion frame is shown. TextChanged sets it from the filter result and
        /// turns it off for empty text; a tapped suggestion also turns it off.
        /// </summary>
        [ObservableProperty]
        private bool suggestionsFrameVisibility;
        
        private bool _isDisabled;
       
        /// <summary>
        /// Set to true by UpdateProperies once the field is visible.
        /// </summary>
        private bool isDropDownEnabled;      
     
        private ItemModel _selectedData;

        private string placeholderText;

        private Color _borderColor;

        private Color _backgroundColor;

        private Color _textColor;

        private string _validationLabelText;

        private bool _validationLabelIsVisible;

        /// <summary>
        /// Starts as true, so both popup commands work until a caller disables the field.
        /// </summary>
        private bool isEnabled = true;

        /// <summary>
        /// Form model searched for the step with WindowNo 13 when the children count changes; if it
        /// is null, those dependent updates are skipped.
        /// </summary>
        private readonly CalreTix.Core.ViewModels.Onboarding.OnboardingFormViewModel _onboardingFormViewModel;
        /// <summary>
        /// Used only to open the autocomplete popup.
        /// </summary>
        private INavigationService _navigationService;

        private readonly IColors _colors;

        public AutoSuggestionBlockModel(IColors colors, OnboardingFormViewModel onboardingFormViewModel,
            ILocalizationService localizationService, ILogger logger, INavigationService navigationService):base(localizationService, logger)
        {
            _colors = colors;
            _onboardingFormViewModel = onboardingFormViewModel;
            _navigationService = navigationService;
            // The inner textbox is read-only and not editable, so its value comes from picking an
            // item rather than typing. The expand_more icon is shown and the clear button is
            // hidden. The command getters return a new Command on each read, so these are the
            // instances the textbox keeps.
            TextboxControlBlockVm = new MivarexTextboxBlockModel(_colors, LocalizationService, Logger)
            {
                IsEditableForDropdown = false,
                MaxLength = 200,
                IsEditable = false,
                IsReadOnlyy = true,
                IsEnabled = true,
                IsDisabled = false,
                GenericIconImageSource = "expand_more",
                IsGenericIconVisible = true,
                IsCloseIcon = false,
                ClearButtonVisibility = ClearButtonVisibility.Never,
                TextBoxChangeCommand = TextChanged,
                ClearTextCommand = ClearIconClickCommand,
                GenericIconCommand = Expand_moreIconClickCommand
            };
            // Tapping the placeholder opens the popup the same way focus does.
            TextboxControlBlockVm.PlaceholderLabel_TappedCommand = FocusChangedCommand;
        }

        public ICommand PickerSelectedCommand { get; set; }
     
        /// <summary>
        /// Pushes the flag to the inner textbox; when disabled, the close icon is also hidden so
        /// the value cannot be cleared.
        /// </summary>
        public bool IsEnabled
        {
            get => isEnabled;
            set
            {
                SetProperty(ref isEnabled, value, nameof(IsEnabled));

                if (TextboxControlBlockVm is not null)
                {
                    TextboxControlBlockVm.IsEnabled = value;
                    if (!TextboxControlBlockVm.IsEnabled)
                        TextboxControlBlockVm.IsCloseIcon = false;
                }
            }
        }

        /// <summary>
        /// Mirrors the flag onto the inner textbox. DropIconVisibilility reads it to decide whether
        /// a filled field shows the close icon.
        /// </summary>
        public bool IsDisabled
        {
            get => _isDisabled;
            set
            {
                SetProperty(ref _isDisabled, value, nameof(IsDisabled));

                if (TextboxControlBlockVm is not null)
                    TextboxControlBlockVm.IsDisabled = value;

                RaisePropertyChanged(nameof(IsDisabled));
            }
        }

        public bool IsDropDownEnabled
        {
            get => isDropDownEnabled;
            set => SetProperty(ref isDropDownEnabled, value, nameof(IsDropDownEnabled));
        }
       
        /// <summary>
        /// Setting an item copies its DisplayText into Text and the inner textbox, but only when it
        /// differs from the current Text, so reselecting the same text changes nothing. A null
        /// value is stored but leaves the text alone.
        /// </summary>
        public ItemModel SelectedData
        {
            get { return _selectedData; }
            set
            {
                SetProperty(ref _selectedData, value, nameof(SelectedData));
                RaisePropertyChanged(nameof(SelectedData));
                if(SelectedData != null)
                {
                    if (SelectedData.DisplayText != Text)
                    {                  
                        Text = SelectedData.DisplayText;

                        // The error is cleared only when one was set and the new text is
                        // non-empty.
                        if (!string.IsNullOrEmpty(Text) && Error != null)
                        {
                            Error = string.Empty;
                        }
                        // MaxLength is a numeric string; int.Parse throws on text that is not a
                        // number. Example: MaxLength "5" with DisplayText "Netherlands" puts
                        // "Nethe" in the textbox, while Text keeps the full name.
                        if (!string.IsNullOrEmpty(MaxLength) && int.Parse(MaxLength) > 0)
                        {
                            TextboxControlBlockVm.MaxLength = int.Parse(MaxLength);
                            if (!string.IsNullOrEmpty(SelectedData.DisplayText) && SelectedData.DisplayText.Length > int.Parse(MaxLength))
                            {
                                TextboxControlBlockVm.Text = SelectedData.DisplayText.Substring(0, int.Parse(MaxLength));
                                return;
                            }

                            TextboxControlBlockVm.Text = SelectedData.DisplayText;
                        }
                        else
                        {
                            TextboxControlBlockVm.Text = SelectedData.DisplayText;
                        }
                    }
                }
            }
        }     
       
        /// <summary>
        /// Forwards the placeholder to the inner textbox, which the constructor has already
        /// created.
        /// </summary>
        public string PlaceholderText
        {
            get => placeholderText;
            set
            {
                SetProperty(ref placeholderText, value, nameof(PlaceholderText));
                TextboxControlBlockVm.Placeholder = value;
            }
        }
       
        /// <summary>
        /// This and the following colour and label properties notify on every set, even when the
        /// value is unchanged; UpdateValidationLabelText is what sets them.
        /// </summary>
        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {                
                 _borderColor = value; RaisePropertyChanged(nameof(BorderColor));
            }
        }
       
        public Color BackgroundColor
        {
            get { return _backgroundColor; }
            set
            {
                _backgroundColor = value; RaisePropertyChanged(nameof(BackgroundColor));
            }
        }
      
        public Color TextColor
        {
            get { return _textColor; }
            set { _textColor = value; RaisePropertyChanged(nameof(TextColor)); }
        }
       
        public string ValidationLabelText
        {
            get { return _validationLabelText; }
            set { _validationLabelText = value; RaisePropertyChanged(nameof(ValidationLabelText)); }
        }
      
        public bool ValidationLabelIsVisible
        {
            get { return _validationLabelIsVisible; }
            set { _validationLabelIsVisible = value; RaisePropertyChanged(nameof(ValidationLabelIsVisible)); }
        }

        /// <summary>
        /// Picks one of three icon states. Empty text shows the expand icon. Text on an enabled
        /// field shows the close icon, so it can be cleared. Text on a disabled field shows neither
        /// icon.
        /// </summary>
        public void DropIconVisibilility()
        {
            if (string.IsNullOrEmpty(TextboxControlBlockVm?.Text))
            {
                TextboxControlBlockVm.IsGenericIconVisible = true;
                TextboxControlBlockVm.IsCloseIcon = false;
            }
            else if (!IsDisabled)
            {
                TextboxControlBlockVm.IsGenericIconVisible = false;
                TextboxControlBlockVm.IsCloseIcon = true;
            }
            else
            {
                TextboxControlBlockVm.IsGenericIconVisible = false;
                TextboxControlBlockVm.IsCloseIcon = false;
            }
        }

        /// <summary>
        /// Runs a command if it exists and can run. CanExecute is asked with null, while Execute
        /// gets the given parameter.
        /// </summary>
        public static void Execute(ICommand command, object customPickerParams)
        {
            if (command is null)
            {
                return;
            }

            if (command.CanExecute(null))
            {
                command.Execute(customPickerParams);
            }
        }
        /// <summary>
        /// Each read builds a new Command. It first refreshes the icons, then filters only while
        /// the inner textbox has focus, matching DisplayText as a case-insensitive substring.
        /// Example: "ne" matches "Netherlands" and "Kenya". The parameter is cast to string, so it
        /// must be a string or null.
        /// </summary>
        public ICommand TextChanged
        {
            get
            {
                return new Command((text) =>
                {
                    DropIconVisibilility();
                    if (DataSource == null || !DataSource.Any())
                    {
                        SuggestionsFrameVisibility = false;
                        return;
                    }
                    if (TextboxControlBlockVm.IsFocused)
                    {
                        var SortList = DataSource.Where(s => s.DisplayText.ToLower().Contains(((string)text).ToLower())).ToList();
                        SuggestionsFrameVisibility = SortList.Any();

                        SortedList = new ObservableCollection<ItemModel>(SortList);
                    }
                    // An empty string matches every item, so the frame is hidden afterwards even
                    // though the filter found matches.
                    if (string.IsNullOrEmpty((string)text))
                    {
                        SuggestionsFrameVisibility = false;
                    }
                });
            }
        }
        /// <summary>
        /// Refills SortedList with every DataSource item, so the popup starts unfiltered. It then
        /// opens the popup, passing this model to Prepare, with ReturnData set to false. Nothing
        /// happens when the field is disabled or has no data source.
        /// </summary>
        public ICommand Expand_moreIconClickCommand 
        { 
            get 
            {
                return new Command(async () => 
                { 
                    if (DataSource != null && IsEnabled)
                        {
                        if (SortedList == null)
                        {
                            SortedList = new ObservableCollection<ItemModel>();
                        }

                        SortedList?.Clear();

                        foreach (var item in DataSource)
                        {
                            SortedList.Add(item);
                        }

                        await _navigationService.ShowPopupAsync<AutoCompletePopupViewModel>(onPresenting: viewMOdel => viewMOdel.Prepare(this), popupClear: new PopupClear { ReturnData = false });

                    }
                });
            }
        }
        /// <summary>
        /// Opens the same popup but leaves SortedList as it is, and passes ReturnData as null
        /// instead of false.
        /// </summary>
        public ICommand FocusChangedCommand 
        { 
            get 
            {
                return new Command(async () => 
        {
                    if (IsEnabled)
                    {
                        await _navigationService.ShowPopupAsync<AutoCompletePopupViewModel>(onPresenting: viewMOdel => viewMOdel.Prepare(this), popupClear: new PopupClear { ReturnData = null });

                    }
                });
            } 
        }     
        /// <summary>
        /// Empties both Text and the textbox, then tells ItemSelectedCommand that nothing is picked
        /// by sending SelectedIndex -1 and a null item. SelectedData keeps its previous value.
        /// </summary>
        public ICommand ClearIconClickCommand
        {
            get
            {
                return new Command(() =>
                {                    
                    Text = string.Empty;
                    TextboxControlBlockVm.Text = string.Empty;
                    var returnData = new CustomPickerParams { SelectedIndex = -1, SelectedItem = null };
                    AutoSuggestionBlockModel.Execute(ItemSelectedCommand, returnData);
                });
            }
        }
        /// <summary>
        /// Handles a picked suggestion. It sets SelectedData, whose setter may already have updated
        /// the text, and applies the MaxLength cut again. It then hides the suggestions, notifies
        /// listeners and runs the dependent-field updates. The parameter must be an ItemModel or
        /// null.
        /// </summary>
        public ICommand SuggetionTappedCommand {
            get
            {
                return new Command((selectedItem) =>
                {
                    SelectedData = (ItemModel)selectedItem;
                    if (SelectedData is not null)
                    {
                        Text = SelectedData.DisplayText;
                        if (!string.IsNullOrEmpty(MaxLength) && int.Parse(MaxLength) > 0)
                        {
                            TextboxControlBlockVm.MaxLength = int.Parse(MaxLength);
                            if (!string.IsNullOrEmpty(SelectedData.DisplayText) && SelectedData.DisplayText.Length > int.Parse(MaxLength))
                            {
                                TextboxControlBlockVm.Text = SelectedData.DisplayText.Substring(0, int.Parse(MaxLength));
                            }
                            else
                            {
                                TextboxControlBlockVm.Text = SelectedData.DisplayText;
                            }
                        }
                        SuggestionsFrameVisibility = false;
                        // Forwards the item's Data only when the item is found in DataSource.
                        if (DataSource.IndexOf(SelectedData) >= 0)
                        {
                            var returnData = new CustomPickerParams { SelectedItem = SelectedData.Data };
                            AutoSuggestionBlockModel.Execute(ItemSelectedCommand, returnData);
                        }

                        // For these location fields, the pick is also sent to
                        // DropdownSelectedCommand as StaticData. This needs Data to be a string
                        // and the command to be a Command instance.
                        if (ResId == "ddlNationality"
                            || ResId == "ddlCountry"
                            || ResId == "ddlProvince"
                            || ResId == "ddlCity")
                        {
                            var selectedStaticData = new StaticData()
                            {
                                Id = (string)SelectedData.Data,
                                Description = SelectedData.DisplayText
                            };

                            var commandParameter = new DependentFieldParameterModel()
                            {
                                DropdownSelectedItem = selectedStaticData
                            };

                            ((Command)DropdownSelectedCommand).Execute(commandParameter);
                        }

                        // A change in the children count updates the descendant fields on step 13.
                        if(MappingField == "numberOfChildren")
                        {
                            EnableDependentFieldsOfChildren();
                        }
                    }
                });
            }
        }
      
        /// <summary>
        /// Set by the owner; it receives CustomPickerParams on a pick or a clear.
        /// </summary>
        public ICommand ItemSelectedCommand { get; set; }

        public ICommand ClearTextCommand { get; set; }
        public ICommand GenericIconCommand { get; set; }

        /// <summary>
        /// Runs the base refresh first; an invisible field stops there and keeps its old
        /// DataSource. For "numberOfChildren" the hard-coded list replaces any list built from
        /// StaticData, because it runs second. Finally it copies Text into the textbox, cut to
        /// MaxLength in the same way as the SelectedData setter.
        /// </summary>
        public override void UpdateProperies()
        {
            base.UpdateProperies();

            if (!IsVisible)
            {
                return;
            }

            if (StaticData != null && StaticData.Count > 0)
            {
                DataSource = new ObservableCollection<ItemModel>();
                foreach (var item in StaticData)
                {
                    var ItemModel = new ItemModel
                    {
                        Data = item.Id,
                        DisplayText = item.Description
                    };
                    DataSource.Add(ItemModel);
                }
            }
            // For static data like number of children
            if(MappingField == "numberOfChildren")
            {
                DataSource = new ObservableCollection<ItemModel>();
                var itemSource = GetChildrenItemSource();
                foreach (var item in itemSource)
                {
                    var ItemModel = new ItemModel
                    {
                        Data = item.Id,
                        DisplayText = item.Description
                    };
                    DataSource.Add(ItemModel);
                }
            }
            IsDropDownEnabled = true;

            if (!string.IsNullOrEmpty(Text))
            {
                if (!string.IsNullOrEmpty(MaxLength) && int.Parse(MaxLength) > 0)
                {
                    TextboxControlBlockVm.MaxLength = int.Parse(MaxLength);
                    if (!string.IsNullOrEmpty(Text) && Text.Length > int.Parse(MaxLength))
                    {
                        TextboxControlBlockVm.Text = Text.Substring(0, int.Parse(MaxLength));
                        return;
                    }

                    TextboxControlBlockVm.Text = Text;
                }
                else
                {
                    TextboxControlBlockVm.Text = Text;
                }
            }
        }

        /// <summary>
        /// After the base validation, a non-empty Error switches the field to the error style and
        /// an empty one restores the normal style.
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
        /// Reads the "Gray700" or "LightError" colour from the application resources and applies it
        /// to this model and the inner textbox. Any exception is logged, and the previous styling
        /// then stays.
        /// </summary>
        private void UpdateValidationLabelText(bool isValid)
        {
            try
            {
                if (isValid)
                {
                    Application.Current.Resources.TryGetValue("Gray700", out var colorValue);
                    BorderColor = (Color)colorValue;
                    TextboxControlBlockVm.BorderColor = (Color)colorValue;
                    ValidationLabelText = "";
                    ValidationLabelIsVisible = false;
                }
                else
                {
                    Application.Current.Resources.TryGetValue("LightError", out var colorValue);
                    BorderColor = (Color)colorValue;
                    TextboxControlBlockVm.BorderColor = (Color)colorValue;
                    ValidationLabelText = ValidationMessage;
                    ValidationLabelIsVisible = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Builds the hard-coded children options from the Action of the first "HardCoded" entry,
        /// splitting it on the separator. Ids are 1-based positions and Descriptions are the split
        /// pieces. Example: "0$MIVAREX$1$MIVAREX$2" gives (1,"0"), (2,"1"), (3,"2"). With no such
        /// entry, an empty list is returned.
        /// </summary>
        public List<StaticData> GetChildrenItemSource()
        {
            List<StaticData> itemSource = new List<StaticData>();
            if (ResInterfaceList != null && ResInterfaceList.Count > 0)
            {
                if (ResInterfaceList.Exists(x => x.Type == "HardCoded"))
                {
                    string hardCodedItems = ResInterfaceList.Find(x => x.Type == "HardCoded")?.Action;
                    if (hardCodedItems is not null && hardCodedItems.Count() > 0)
                    {
                        var hardCodedItemList = hardCodedItems.Split("$MIVAREX$").ToList();
                        if (hardCodedItemList != null && hardCodedItemList.Count > 0)
                        {
                            for (int i = 1; i <= hardCodedItemList.Count; i++)
                            {
                                StaticData staticData = new StaticData
                                {
                                    Id = i.ToString(),
                                    Description = hardCodedItemList[i - 1]
                                };
                                itemSource.Add(staticData);
                            }
                        }
                    }
                }
            }
            return itemSource;
        }

        /// <summary>
        /// Acts only when the form model and step 13 with fields exist. The "IsChecked" and
        /// "IsSelected" entries are checked separately, so both updates can run on one pick.
        /// </summary>
        public void EnableDependentFieldsOfChildren()
        {
            if (_onboardingFormViewModel is not null)
            {
                OnboardingStepBindableModel currentWindowData = _onboardingFormViewModel.Steps.Where(x => x.WindowNo == 13).FirstOrDefault();
                if (currentWindowData is not null && currentWindowData.Fields != null && currentWindowData.Fields.Count > 0)
                {
                    if (MappingField == "numberOfChildren" && ResInterfaceList != null && ResInterfaceList.Count > 0)
                    {
                        if (ResInterfaceList.Exists(x => x.Type == "IsChecked"))
                        {
                            BindDescedentCheckbox(currentWindowData);
                        }

                        if (ResInterfaceList.Exists(x => x.Type == "IsSelected"))
                        {
                            BindDescedentData(currentWindowData);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The piece after the first separator in the "IsChecked" Action is matched against each
        /// field's No. The matched field is marked checked, and checkbox models are also marked
        /// selected. Action must contain the separator, or indexing piece 1 throws.
        /// </summary>
        public void BindDescedentCheckbox(OnboardingStepBindableModel currentWindowData)
        {
            var chkDescendantsInterface = ResInterfaceList.Find(x => x.Type == "IsChecked").Action;
            if(!string.IsNullOrEmpty(chkDescendantsInterface))
            {
                var chkDescendantsMappingFieldId = chkDescendantsInterface.Split("$MIVAREX$")[1];
                var chkDescendantFirstArray = currentWindowData.Fields.Where(x => x.No.ToString() == chkDescendantsMappingFieldId).FirstOrDefault();
                if(chkDescendantFirstArray != null)
                {
                    if(chkDescendantFirstArray is MivarexCheckboxBlockModel chkDescendantFirstArrayCurrent)
                    {
                        chkDescendantFirstArrayCurrent.IsCheckboxSelected = true;
                    }
                    chkDescendantFirstArray.IsChecked = true;
                }
            }          
        }

        /// <summary>
        /// A count of zero clears the card view and the add-child buttons, then rebinds the
        /// buttons, which hides them. Any other count, including no selection, either rebuilds the
        /// card view from its existing entries or, when it has none, rebinds the add-child buttons.
        /// Exceptions are logged.
        /// </summary>
        public void BindDescedentData(OnboardingStepBindableModel currentWindowData)
        {
            try
            {
                var arrayDataList = string.Empty;
                var btnAddChildInterface = ResInterfaceList.Find(x => x.Type == "IsSelected").Action;
                if (!string.IsNullOrEmpty(btnAddChildInterface))
                {
                    // DisplayText must be numeric; int.Parse throws otherwise, which the catch
                    // below logs.
                    if (SelectedData != null && int.Parse(SelectedData.DisplayText) == 0)
                    {
                        ClearCardViewArrayData(currentWindowData);
                        ClearButtonListArrayData(currentWindowData, btnAddChildInterface);
                        BindAddChildButtonsIfNoArrayData(currentWindowData,btnAddChildInterface);
                    }
                    else
                    {
                        var cardViewArrayData = currentWindowData.Fields.Where(x => x.MappingField == "childDetails").FirstOrDefault();
                        if (cardViewArrayData is not null && cardViewArrayData.ArrayData != null && cardViewArrayData.ArrayData.Count > 0)
                        {
                            if (cardViewArrayData is DynamicCardViewListBlockModel cardViewCurrent)
                            {
                                if(cardViewCurrent.ArrayData != null && cardViewCurrent.ArrayData.Count > 0)
                                {
                                    // The entries are serialized before ArrayData is set to null,
                                    // so the rebuild works on fresh dictionaries deserialized from
                                    // this snapshot.
                                    arrayDataList = JsonConvert.SerializeObject(cardViewCurrent.ArrayData);
                                    cardViewCurrent.ArrayData = null;
                                    BindChildrenCardViewData(SelectedData, _onboardingFormViewModel.Steps, arrayDataList);
                                }
                            }
                        }
                        else
                        {
                            BindAddChildButtonsIfNoArrayData(currentWindowData,btnAddChildInterface);
                        }
                    }
                   
                }
            }
            catch(Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        /// <summary>
        /// Empties the buttons of the field whose ResId is "btnAddChild", which must be a
        /// MivarexButtonListBlockModel or the cast throws. It also empties the "childDetails" card
        /// entries when there are any.
        /// </summary>
        public void ClearCardViewArrayData(OnboardingStepBindableModel currentWindowData)
        {
            var btnAddChild = currentWindowData.Fields.Where(x => x.ResId == "btnAddChild").FirstOrDefault();
            if(btnAddChild is not null)
            {
                ((MivarexButtonListBlockModel)btnAddChild).MivarexButtonBlockModelList = new ObservableCollection<BaseBlockModel>();
            }

            var cardViewArrayData = currentWindowData.Fields.Where(x => x.MappingField == "childDetails").FirstOrDefault();
            if (cardViewArrayData is not null && cardViewArrayData.ArrayData != null && cardViewArrayData.ArrayData.Count > 0)
            {
                if (cardViewArrayData is DynamicCardViewListBlockModel cardViewCurrent)
                {
                    if (cardViewCurrent.ArrayData != null && cardViewCurrent.ArrayData.Count > 0)
                    {
                        cardViewCurrent.ArrayData = new ObservableCollection<Dictionary<string, string>>();                            
                    }
                }
            }
        }

        /// <summary>
        /// Finds the button list by the field No taken from the piece after the first separator,
        /// and empties its entries when it has any.
        /// </summary>
        public void ClearButtonListArrayData(OnboardingStepBindableModel currentWindowData, string btnAddChildInterface)
        {
            var btnAddChildMappingFieldId = btnAddChildInterface.Split("$MIVAREX$")[1];
            var btnAddChild = currentWindowData.Fields.Where(x => x.No.ToString() == btnAddChildMappingFieldId).FirstOrDefault();
            if (btnAddChild is not null)
            {
                if (btnAddChild is MivarexButtonListBlockModel btnAddChildCurrent)
                {
                    if(btnAddChildCurrent.ArrayData != null && btnAddChildCurrent.ArrayData.Count>0)
                    {
                        btnAddChildCurrent.ArrayData = new ObservableCollection<Dictionary<string, string>>();
                    }
                }
            }
        }

        /// <summary>
        /// The SelectedData parameter hides the property of the same name. The "hdrDescendents"
        /// field must be a MivarexButtonListBlockModel. For a positive count it gets a one-item
        /// ChildrenItemSource and is refreshed. It is then always made visible, its error is
        /// cleared and its entries are emptied before the saved entries are restored.
        /// </summary>
        public void BindChildrenCardViewData(ItemModel SelectedData, ObservableCollection<OnboardingStepBindableModel> stepCollection, string arrayDataList)
        {
            var currentWindowData = stepCollection.Where(x => x.WindowNo == 13).FirstOrDefault();
            if (currentWindowData != null && currentWindowData.Fields != null && currentWindowData.Fields.Count > 0)
            {
                var hearder = currentWindowData.Fields.Where(x => x.MappingField == "hdrDescendents").FirstOrDefault();
                if (hearder != null)
                {
                    var hearderCurrentArray = (MivarexButtonListBlockModel)hearder;
                    if (SelectedData != null && int.Parse(SelectedData.DisplayText) > 0)
                    {
                        hearderCurrentArray.ChildrenItemSource = new List<StaticData>() { 
                            new StaticData 
                            { 
                                Id = (string)SelectedData.Data,
                                Description = SelectedData.DisplayText
                            } 
                        };
                        hearderCurrentArray.IsVisible = true;
                        hearderCurrentArray.ArrayData = null;
                        hearderCurrentArray.UpdateProperies();
                    }
                    hearderCurrentArray.Error = string.Empty;
                    hearderCurrentArray.IsVisible = true;
                    hearderCurrentArray.ArrayData = new ObservableCollection<Dictionary<string, string>>();
                    // If the count exceeds the number of saved entries, all of them are kept.
                    // Otherwise only entries with ChildIndex up to the count are kept. Example:
                    // saved ChildIndex 1, 2, 3 with count 2 keeps 1 and 2; with count 4 all three
                    // are kept.
                    if (!string.IsNullOrEmpty(arrayDataList))
                    {
                        var cardViewList = JsonConvert.DeserializeObject<ObservableCollection<Dictionary<string, string>>>(arrayDataList);
                        if (int.Parse(SelectedData.DisplayText) > cardViewList.Count)
                        {
                            hearderCurrentArray.ArrayData = cardViewList;
                        }
                        else
                        {
                            foreach (var item in cardViewList)
                            {
                                // Every saved entry needs a numeric "ChildIndex" value, because
                                // int.Parse runs on it.
                                if (int.Parse(item.Where(x => x.Key == "ChildIndex")?.FirstOrDefault().Value) <= int.Parse(SelectedData.DisplayText))
                                {
                                    hearderCurrentArray.ArrayData.Add(item);
                                }
                            }
                            hearderCurrentArray.UpdateProperies();
                        }

                        // Applies the same trimming to the "childDetails" field, so it matches the
                        // header list.
                        var hearderSecondArray = currentWindowData.Fields.Where(x => x.MappingField == "childDetails").FirstOrDefault();
                        if (hearderSecondArray != null)
                        {
                            hearderSecondArray.ArrayData = new ObservableCollection<Dictionary<string, string>>();
                            if (int.Parse(SelectedData.DisplayText) > cardViewList.Count)
                            {
                                hearderSecondArray.ArrayData = cardViewList;
                            }
                            else
                            {
                                foreach (var item in cardViewList)
                                {
                                    if (int.Parse(item.Where(x => x.Key == "ChildIndex")?.FirstOrDefault().Value) <= int.Parse(SelectedData.DisplayText))
                                    {
                                        hearderSecondArray.ArrayData.Add(item);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false and sets a localized "PleaseEnter" + "DropJobType" message when nothing is
        /// selected; otherwise it clears Error and returns true.
        /// </summary>
        public bool DoNullValidation()
        {
            if (SelectedData is null)
            {
                Error = LocalizationService.GetLocalizedString("PleaseEnter") + " " + LocalizationService.GetLocalizedString("DropJobType");
                return false;
            }
            else
            {
                Error = null;
            }

            return true;
        }

        /// <summary>
        /// Finds the button list by the field No taken from Action. A positive count shows it with
        /// a one-item ChildrenItemSource and refreshes it. Zero or no selection hides it and clears
        /// its entries and source. The field must be a MivarexButtonListBlockModel or the cast
        /// throws.
        /// </summary>
        public void BindAddChildButtonsIfNoArrayData(OnboardingStepBindableModel currentWindowData, string btnAddChildInterface)
        {
            var btnAddChildMappingFieldId = btnAddChildInterface.Split("$MIVAREX$")[1];
            var btnAddChild = currentWindowData.Fields.Where(x => x.No.ToString() == btnAddChildMappingFieldId).FirstOrDefault();
            if (btnAddChild != null)
            {
                var btnAddChildCurrent = (MivarexButtonListBlockModel)btnAddChild;
                if (SelectedData != null && int.Parse(SelectedData.DisplayText) > 0)
                {
                    btnAddChildCurrent.ChildrenItemSource = new List<StaticData>() {
                        new StaticData
                        {
                            Id = (string)SelectedData.Data,
                            Description = SelectedData.DisplayText
                        }
                    };
                    btnAddChildCurrent.IsVisible = true;
                    btnAddChildCurrent.ArrayData = null;
                    btnAddChildCurrent.UpdateProperies();
                }
                else
                {
                    btnAddChildCurrent.IsVisible = false;
                    btnAddChildCurrent.ArrayData = null;
                    btnAddChildCurrent.ChildrenItemSource = null;
                }
            }
        }
    }
}
