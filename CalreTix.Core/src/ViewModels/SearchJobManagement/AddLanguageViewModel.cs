/*
 * Backs a popup where the user picks one language and one proficiency level. Prepare builds the
 * Save button and the language dropdown, then loads metadata through the search-job service and
 * fills both the level list and the dropdown from it. Tapping a level and picking a language each
 * write into the shared _currentSelectedLanguageLevel and then call EnableSaveButton, which
 * enables Save only once both ids are set. Save copies the highlighted level again, sets
 * IsSaveClicked and closes the popup, while Cancel only closes it. Setupcontrol has to run before
 * SetUpLanuageDropDown, because the latter writes into the Selectlanugage block model that
 * Setupcontrol creates.
 */
using CalreTix.BusinessLogic.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using CalreTix.Core.Enums;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.ViewModels.Base;
using CalreTix.BusinessLogic.Models.Profile;
using System.Linq;
using CalreTix.BusinessLogic.Models.SearchJob;
using CalreTix.BusinessLogic.Models.Document;
using CalreTix.Core.Services.Interfaces;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.Core.BlockModels;
using CommunityToolkit.Maui.Core.Extensions;

namespace CalreTix.Core.ViewModels.SearchJobManagement
{
    public partial class AddLanguageViewModel : BaseViewModel
    {
        private bool _languageAndLevelIsSelected;

        public bool LanguageAndLevelIsSelected
        {
            get { return _languageAndLevelIsSelected; }
            set
            {
                // Raises the change notification only when the value actually differs.
                if (_languageAndLevelIsSelected != value)
                {
                    _languageAndLevelIsSelected = value;
                    OnPropertyChanged(nameof(LanguageAndLevelIsSelected));
                }
            }
        }

        /// <summary>
        /// Holds one item per proficiency level from the metadata; Setuplanguagelevellist replaces
        /// the whole collection, and the setter's notification makes the view rebind.
        /// </summary>
        private ObservableCollection<SelectLanguageLevel> _selectLanugagelevels;
        public ObservableCollection<SelectLanguageLevel> SelectLanugagelevels
        {
            get { return _selectLanugagelevels; }
            set
            {
                if (_selectLanugagelevels != value)
                {
                    _selectLanugagelevels = value;
                    RaisePropertyChanged(nameof(SelectLanugagelevels));
                }
            }
        }

        /// <summary>
        /// Shared selection record: LevelButtonTapped and SaveAction write the level id and name,
        /// SelectLanugageCommand writes the language id and name, and EnableSaveButton reads both
        /// ids; it is created in the constructor so the handlers can write into it before any pick.
        /// </summary>
        public SelectedLanugage _currentSelectedLanguageLevel;

        /// <summary>
        /// Set when Save closes the popup, whose view then answers the chosen language and level.
        /// </summary>
        public bool IsSaveClicked { get; private set; }
        public ICommand LevelButtonTappedCommand { get; }
        public ICommand CancelCommand { get; }
        public ICommand SaveCommand { get; }
        
        /// <summary>
        /// The CommunityToolkit source generator turns these fields into the
        /// MivarexButtonControlBlockModelVm and Selectlanugage properties, which is why the class
        /// is partial.
        /// </summary>
        [ObservableProperty]
        private MivarexButtonControlBlockModel mivarexButtonControlBlockModelVm;
        [ObservableProperty]
        public AutoSuggestionBlockModel selectlanugage;
        public IAddLanguageService _languageService;
        public ISearchJobService _searchJobService;
        public IColors _colors;

        public AddLanguageViewModel(IColors colors, IServiceProvider serviceProvider, ISearchJobService searchJobService) : base(colors, serviceProvider)
        {
            _searchJobService = searchJobService;
            _colors = colors;
            // The generic command hands the tapped SelectLanguageLevel item to LevelButtonTapped.
            LevelButtonTappedCommand = new Command<SelectLanguageLevel>(LevelButtonTapped);
            SaveCommand = new Command(SaveAction);
            CancelCommand = new Command(CancelAction);
            _currentSelectedLanguageLevel = new SelectedLanugage();
        }

        public override Task Initialize()
        {
            return base.Initialize();
        }

        /// <summary>
        /// Falls back to white both when the key is absent from the application resources and when
        /// its value is not a Color.
        /// </summary>
        public Color GetDynamicResourceColor(string resourceKey)
        {
            if (Application.Current.Resources.TryGetValue(resourceKey, out var color) && color is Color resourceColor)
            {
                return resourceColor;
            }
            return Colors.White;
        }

        private void CancelAction()
        {
            // IsSaveClicked is left as it is, so closing here does not count as a save.
            IsClosePopup = true;
        }

        private void SaveAction()
        {
            try
            {
                // Takes the first highlighted level; with none highlighted, indexing the empty
                // list throws, the catch below logs it, and the popup stays open.
                var language = this.SelectLanugagelevels.Where(s => s.IsSelected).ToList()[0];
                _currentSelectedLanguageLevel.SelectedLanguageLevelid = ((GetLanguageProficiencyLevelMasterDatum)language.Data).Id;
                _currentSelectedLanguageLevel.SelectedLanguageLevelName = ((GetLanguageProficiencyLevelMasterDatum)language.Data).Name;
                // Set before IsClosePopup, so it is already true when the close takes effect.
                IsSaveClicked = true;
                IsClosePopup = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

        }

        private void Setupcontrol()
        {
            try
            {
                // The Save button starts disabled and is bound to SaveCommand; EnableSaveButton
                // later switches its ButtonType.
                this.MivarexButtonControlBlockModelVm = new(_colors, null, LocalizationService, Logger)
                {
                    ButtonName = this.LocalizationService.GetLocalizedString("Save"),
                    PrimaryButtonTapCommand = this.SaveCommand,
                    ButtonType = ButtonType.DisabledButton
                };

                // Wires the dropdown to SelectLanugageCommand; because that getter builds a new
                // Command on each read, this keeps the one instance created here.
                this.Selectlanugage = new(_colors, null, LocalizationService, Logger, NavigationService)
                {
                    IsDropDownEnabled = true,
                    PlaceholderText = this.LocalizationService.GetLocalizedString("SelectLanguage"),
                    ItemSelectedCommand = SelectLanugageCommand,
                };
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Declared async void, so failures are caught and logged here, and IsBusy is reset on both
        /// the success and the failure path.
        /// </summary>
        public override async void Prepare()
        {
            base.Prepare();
            try
            {
                this.Setupcontrol();
                IsBusy = true;
                // One metadata response, fetched for the selected country code, supplies both the
                // proficiency levels and the language list.
                var getJoblocationData = await _searchJobService.GetPolandMetadataAsync(this.GetSelectedCountrycode, "Retain");
                this.Setuplanguagelevellist(getJoblocationData.GetLanguageProficiencyLevelMasterData);
                this.SetUpLanuageDropDown(getJoblocationData.GetlanguagePolandMasterData);
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                Logger.Log(ex);
            }
        }

        /// <summary>
        /// IndexOf finds the item by equality; a parameter not in the collection yields -1, and the
        /// indexer then throws into the caller's catch.
        /// </summary>
        private void SelectedLevelToTrue(SelectLanguageLevel parameter)
        {
            var index=this.SelectLanugagelevels.IndexOf(parameter);
            this.SelectLanugagelevels[index].IsSelected = true;
            this.SelectLanugagelevels[index].SelectedBackgroundColor = GetDynamicResourceColor("SelectedLanugageLevel");
            this.SelectLanugagelevels[index].SelectedTextColor = GetDynamicResourceColor("SelectedLanugageTextColor");
        }

        /// <summary>
        /// Keeps at most one level highlighted. Example: with A highlighted, tapping B restores A
        /// to the white background and level-coloured text, highlights B and records B's id and
        /// name.
        /// </summary>
        private void LevelButtonTapped(SelectLanguageLevel parameter)
        {
            try
            {
                var level = (GetLanguageProficiencyLevelMasterDatum)parameter.Data;
                // Tapping the level already recorded does nothing, so a level cannot be toggled
                // off.
                if (_currentSelectedLanguageLevel.SelectedLanguageLevelid != level.Id)
                {
                    var isSelectedLevel = this.SelectLanugagelevels.Where(s => s.IsSelected).ToList();
                    if (isSelectedLevel.Count == 0)
                    {
                        SelectedLevelToTrue(parameter);
                    }
                    else
                    {
                        // Clearing only the first highlighted item is enough, since this method
                        // highlights one item at a time.
                        var item = isSelectedLevel[0];
                        item.IsSelected = false;
                        item.SelectedBackgroundColor = GetDynamicResourceColor("White");
                        item.SelectedTextColor = GetDynamicResourceColor("SelectedLanugageLevel");
                        SelectedLevelToTrue(parameter);
                    }

                    _currentSelectedLanguageLevel.SelectedLanguageLevelid = level.Id;
                    _currentSelectedLanguageLevel.SelectedLanguageLevelName = level.Name;
                    // Save becomes active only if a language has also been picked.
                    EnableSaveButton();
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
        }

        /// <summary>
        /// Builds one unhighlighted item per level in the order received: a white background with
        /// level-coloured text, the reverse of the colours SelectedLevelToTrue applies.
        /// </summary>
        private void Setuplanguagelevellist(List<GetLanguageProficiencyLevelMasterDatum> getLanguageProficiencyLevelMasterData)
        {
            List<SelectLanguageLevel> items = new List<SelectLanguageLevel>();
            for (int i = 0; i < getLanguageProficiencyLevelMasterData.Count; i++)
            {
                items.Add(new SelectLanguageLevel() { Data = getLanguageProficiencyLevelMasterData[i], Selectlevel = getLanguageProficiencyLevelMasterData[i].Name, IsSelected = false, SelectedBackgroundColor = GetDynamicResourceColor("White"), SelectedTextColor = GetDynamicResourceColor("SelectedLanugageLevel") });
            }

            SelectLanugagelevels = new ObservableCollection<SelectLanguageLevel>(items);
        }

        /// <summary>
        /// Each language becomes an item showing its Name and keeping the whole datum in Data.
        /// </summary>
        private void SetUpLanuageDropDown(List<GetlanguagePolandMasterDatum> getlanguagePolandMasterData)
        {
            ObservableCollection<CalreTix.Core.BlockModels.ItemModel> items = new ();
            foreach (var item in getlanguagePolandMasterData)
            {
                items.Add(new()
                {
                    DisplayText = item.Name,
                    Data = item
                });
            }
            this.Selectlanugage.DataSource = items;
        }

        /// <summary>
        /// Example: a level is set but the language was cleared through a negative index, so the
        /// language id is null and the button stays disabled.
        /// </summary>
        private void EnableSaveButton()
        {
            if (_currentSelectedLanguageLevel.SelectedLanguageid != null && _currentSelectedLanguageLevel.SelectedLanguageLevelid != null)
            {
                this.MivarexButtonControlBlockModelVm.ButtonType = ButtonType.PrimaryOrangeButton;
            }
            else
            {
                this.MivarexButtonControlBlockModelVm.ButtonType = ButtonType.DisabledButton;
            }
        }

        /// <summary>
        /// Each read of this property returns a new Command wrapping the same handler.
        /// </summary>
        public Command SelectLanugageCommand
        {
            get
            {
                return new Command(selectedItem =>
                {
                    try
                    {
                        if (selectedItem is null) return;


                        // A negative SelectedIndex is treated as a cleared pick: the dropdown's
                        // SelectedData and the recorded language are reset, so Save disables
                        // again.
                        if (((CustomPickerParams)selectedItem)?.SelectedIndex < 0)
                        {
                            Selectlanugage.SelectedData = null;
                            _currentSelectedLanguageLevel.SelectedLanguageid = _currentSelectedLanguageLevel.SelectedLanguageName = null;
                        }
                        else
                        {
                            // The picked item is cast to the language datum, whose id and name
                            // become the recorded language.
                            var item = (GetlanguagePolandMasterDatum)((CustomPickerParams)selectedItem).SelectedItem;
                            _currentSelectedLanguageLevel.SelectedLanguageid = item.Id;
                            _currentSelectedLanguageLevel.SelectedLanguageName = item.Name;
                        }
                        this.EnableSaveButton();
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(ex);
                    }
                });
            }
        }

    }
}
