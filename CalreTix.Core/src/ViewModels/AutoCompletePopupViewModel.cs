/*
 * Backs a searchable suggestion popup over the block model's items. Prepare copies DataSource into
 * SortedList and shows a first page in DisplayList. Each assignment to Text runs TextChanged,
 * which filters DataSource by prefix into a fresh SortedList, rebuilds DisplayList and raises
 * ScrollToTopInvoke. LoadMoreDetails appends later pages on request. Tapping a suggestion writes
 * the choice back to AutoSuggestionBlock, runs its commands and sets IsClosePopup, so the other
 * commands expect Prepare to have set SortedList and AutoSuggestionBlock first.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.BusinessLogic.Models.Onboarding;
using CalreTix.Core.BlockModels;
using CalreTix.Core.Models.Parameters;
using CalreTix.Core.Resources;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace CalreTix.Core.ViewModels;
public partial class AutoCompletePopupViewModel : BaseViewModel<AutoSuggestionBlockModel>
{
    private readonly IColors _colors;
    /// <summary>
    /// Page size: the first fill of DisplayList and each LoadMoreDetails call add at most this many
    /// items.
    /// </summary>
    private const int allowedCount = 15;

    /// <summary>
    /// Raised after every refilter so the view can return to the top of the new list.
    /// </summary>
    public event ScrollToTop ScrollToTopInvoke;

    /// <summary>
    /// Raised only by ClearTextIconTappedCommand after the text is emptied.
    /// </summary>
    public event FocusChange DoFocusChanged;
    public delegate void FocusChange();

    public delegate void ScrollToTop();

    [ObservableProperty]
    AutoSuggestionBlockModel autoSuggestionBlock;
    [ObservableProperty]
    ObservableCollection<ItemModel> dataSource;
    [ObservableProperty]
    ObservableCollection<ItemModel> sortedList;
    /// <summary>
    /// Visible slice of SortedList, created in the constructor and only cleared or appended to,
    /// never replaced here; it stays a prefix of SortedList, which LoadMoreDetails relies on.
    /// </summary>
    [ObservableProperty]
    ObservableCollection<ItemModel> displayList;
    [ObservableProperty]
    ClearButtonVisibility clearButtonVisibility = ClearButtonVisibility.WhileEditing;

    string placeholderText;
    bool _listData;
    bool _isCloseIcon;
    bool _noListData;
    string _text;

    public AutoCompletePopupViewModel(IColors colors, IServiceProvider serviceProvider) : base(colors, serviceProvider)
    {
        _colors = colors;
        IsAovidDeeplinking = true;
        displayList = new ObservableCollection<ItemModel>();
    }
    public string PlaceholderText
    {
        get => placeholderText;
        set => SetProperty(ref placeholderText, value);
    }
    public bool ListData
    {
        get => _listData;
        set
        {
            SetProperty(ref _listData, value);
            RaisePropertyChanged(nameof(ListData));
        }
    }
    /// <summary>
    /// Setting true hides the entry's clear button; setting false later does not bring it back.
    /// </summary>
    public bool IsCloseIcon
    {
        get => _isCloseIcon;
        set
        {
            _isCloseIcon = value;
            if (_isCloseIcon)
            {
                ClearButtonVisibility = ClearButtonVisibility.Never;
            }
            RaisePropertyChanged(nameof(IsCloseIcon));
        }
    }
    public bool NoListData
    {
        get => _noListData;
        set
        {
            SetProperty(ref _noListData, value);
            RaisePropertyChanged(nameof(NoListData));
        }
    }

    /// <summary>
    /// A new Command is built on every get. A null or empty DataSource leaves all lists unchanged.
    /// A non-string parameter such as null becomes an empty search, which matches every item.
    /// Otherwise, "ca" keeps "Canada" and "Cameroon" but drops "Africa".
    /// </summary>
    public ICommand TextChanged
    {
        get => new Command((object text) =>
        {
            if (DataSource == null || !DataSource.Any())
            {
                return;
            }

            string searchText = text is string ? text.ToString().ToLower() : string.Empty;
            var filteredList = DataSource.Where(s => s.DisplayText.ToLower().StartsWith(searchText))?.ToList();

            SortedList = new ObservableCollection<ItemModel>(filteredList);
            // Emptied first because UpdateCollection only appends and would otherwise duplicate
            // entries.
            DisplayList.Clear();
            UpdateCollection();
            ScrollToTopInvoke?.Invoke();
        });
    }

    /// <summary>
    /// Setting Text already refilters with an empty search. SortedList is then refilled from
    /// DataSource, and the block is told of a deselection through index -1 and a null item.
    /// </summary>
    public ICommand ClearIconClickCommand
    {
        get => new Command(() =>
        {
            Text = string.Empty;
            SortedList.Clear();
            if (DataSource != null && DataSource.Count > 0)
            {
                foreach (var d in DataSource)
                {
                    SortedList.Add(d);
                }
            }
            var customPickerParams = new CustomPickerParams
            {
                SelectedIndex = -1,
                SelectedItem = null
            };
            Execute(AutoSuggestionBlock.ItemSelectedCommand, customPickerParams);
        });
    }

    /// <summary>
    /// A null command is ignored. CanExecute is asked with null, not with the parameter that is
    /// then passed to Execute.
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

    public string Text
    {
        get => _text;
        set
        {
            // The filter runs on every assignment, even when the value is unchanged and
            // SetProperty raises nothing.
            SetProperty(ref _text, value);
            RaisePropertyChanged(nameof(Text));
            TextChanged.Execute(_text);
        }
    }
    public ICommand ClosePopupCommand => new Command(() =>
    {
        IsClosePopup = true;
    });

    public ICommand SuggetionTappedCommand => new Command(async (selectedItem) =>
    {
        AutoSuggestionBlock.SelectedData = (ItemModel)selectedItem;
        // The matching entry is found by comparing each StaticData Id with the tapped item's Data
        // as a string; no match yields null.
        if (AutoSuggestionBlock.StaticData != null && selectedItem != null)
            AutoSuggestionBlock.DropdownSelectedItem = AutoSuggestionBlock.StaticData.Where(x => x.Id == ((ItemModel)selectedItem).Data.ToString())?.FirstOrDefault();
        if (AutoSuggestionBlock.SelectedData != null)
        {

            // Assigning Text refilters the list down to items starting with the chosen text.
            Text = AutoSuggestionBlock.SelectedData.DisplayText;
            // The selection command runs only when the tapped object is found in DataSource by
            // IndexOf.
            if (DataSource.IndexOf(AutoSuggestionBlock.SelectedData) >= 0)
            {
                var customPickerParams = new CustomPickerParams
                {
                    SelectedItem = AutoSuggestionBlock.SelectedData.Data
                };
                Execute(AutoSuggestionBlock.ItemSelectedCommand, customPickerParams);

            }
            // For these four fields, the choice is also passed on as a StaticData to
            // DropdownSelectedCommand. The Data cast here requires a string.
            if (AutoSuggestionBlock.ResId == nameof(Strings.ddlNationality) || AutoSuggestionBlock.ResId == nameof(Strings.ddlCountry) || AutoSuggestionBlock.ResId == nameof(Strings.ddlProvince) || AutoSuggestionBlock.ResId == nameof(Strings.ddlCity))
            {
                StaticData staticdata = new StaticData() { Id = (string)AutoSuggestionBlock.SelectedData.Data, Description = AutoSuggestionBlock.SelectedData.DisplayText };
                DependentFieldParameterModel dependentFieldParameterModel = new DependentFieldParameterModel() { DropdownSelectedItem = staticdata };
                AutoSuggestionBlock.DropdownSelectedCommand.Execute(dependentFieldParameterModel);
            }

            if (AutoSuggestionBlock.MappingField == "numberOfChildren")
            {
                AutoSuggestionBlock.EnableDependentFieldsOfChildren();
            }

        }
        // Reached even when the tapped item is null, so the popup always closes.
        IsClosePopup = true;
    });

    /// <summary>
    /// Appends the first min(SortedList.Count, 15) items: 40 items add indices 0–14, and 7 items
    /// add all 7. Callers clear DisplayList first. Exceptions are only logged.
    /// </summary>
    private void UpdateCollection()
    {
        try
        {
            if (SortedList.Count > allowedCount)
            {
                for (var i = 0; i < allowedCount; i++)
                {
                    DisplayList.Add(SortedList[i]);
                }
            }
            else
            {
                foreach (var s in SortedList)
                {
                    DisplayList.Add(s);
                }
            }
        }
        catch (Exception ex)
        {
            Logger.Log(ex.Message, nameof(UpdateCollection));
        }
    }

    public override void Prepare(AutoSuggestionBlockModel blockModel)
    {
        try
        {
            AutoSuggestionBlock = blockModel;
            DataSource = blockModel?.DataSource;
            if (blockModel.PlaceholderText != null)
            {
                // Keeps the text before the first '*', so "Country*" becomes "Country".
                PlaceholderText = blockModel.PlaceholderText.Contains('*') ? blockModel.PlaceholderText.Split('*')[0] : blockModel.PlaceholderText;
            }
            SortedList = new ObservableCollection<ItemModel>();
            if (DataSource != null && DataSource.Count > 0)
            {
                foreach (var d in DataSource)
                {
                    SortedList.Add(d);
                }
                DisplayList.Clear();
                UpdateCollection();
                NoListData = false;
                ListData = true;
            }
            else
            {
                // With no data, the flags switch to the empty state and DisplayList is left as it
                // was.
                NoListData = true;
                ListData = false;
            }
        }
        catch (Exception ex)
        {
            Logger.Log(ex.Message, nameof(Prepare));
        }
    }

    /// <summary>
    /// Grows DisplayList by one page. With 40 sorted items and 15 shown, the bound is min(15+15,
    /// 40) = 30, so indices 15–29 are added. The next call adds 30–39, and any later call adds
    /// nothing. Lists of 15 or fewer are already fully shown.
    /// </summary>
    public void LoadMoreDetails()
    {
        if (SortedList.Count > allowedCount)
        {
            int total_avalable = DisplayList.Count;
            var currentCount = total_avalable;
            while (currentCount < (total_avalable + allowedCount > SortedList.Count ? SortedList.Count : total_avalable + allowedCount))
            {
                DisplayList.Add(SortedList[currentCount]);
                currentCount++;
            }
        }
    }

    /// <summary>
    /// Emptying Text restores the full list through TextChanged. The event then lets the view move
    /// focus.
    /// </summary>
    public ICommand ClearTextIconTappedCommand => new Command(() =>
    {
        Text = string.Empty;
        DoFocusChanged?.Invoke();
    });

}
