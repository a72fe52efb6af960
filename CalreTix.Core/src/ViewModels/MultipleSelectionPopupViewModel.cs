/*
 * Backs a searchable multi-select popup. Prepare copies the caller's DataSource into new ItemModel
 * objects in ItemSource, so selection toggles change only these copies. SortedList holds the items
 * matching the search text, and DisplayList holds the visible slice of it: the first page is
 * filled by UpdateCollection, and LoadMoreDetails appends further pages. Setting Text runs the
 * prefix filter, which rebuilds both lists. Closing with SelectpCommand hands ItemSource to the
 * callback in DialogParameter, and the clear action deselects every item, reporting each
 * previously selected one through a second callback.
 */
using CalreTix.Core.Models;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.Core.BlockModels;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using CalreTix.BusinessLogic.Services.Interfaces;

namespace CalreTix.Core.ViewModels;

public partial class MultipleSelectionPopupViewModel : BaseViewModel<MultipleSelectionParamModel>
{
    /// <summary>
    /// Page size for DisplayList, used for both the first page and each later page.
    /// </summary>
    const int allowedCount = 15;
    public delegate void FocusChange();
    public event FocusChange DoFocusChanged;
    private readonly IColors _colors;

    #region PROPERTIES

    public MultipleSelectionPopupViewModel(IColors colors, IServiceProvider serviceProvider) : base(colors, serviceProvider)
    {
        _colors = colors;
        DisplayList = new ObservableCollection<ItemModel>();

        IsAovidDeeplinking = true;
    }


    /// <summary>
    /// Holds the callback commands used on select and on clear.
    /// </summary>
    public MultipleSelectionParamModel DialogParameter { get; set; }

    [ObservableProperty]
    ObservableCollection<ItemModel> sortedList;

    [ObservableProperty]
    ObservableCollection<ItemModel> displayList;

    [ObservableProperty]
    ObservableCollection<ItemModel> itemSource;

    [ObservableProperty]
    Microsoft.Maui.ClearButtonVisibility clearButtonVisibility = Microsoft.Maui.ClearButtonVisibility.WhileEditing;

    [ObservableProperty]
    int? maxCount;

    private string placeholderText;
    public string PlaceholderText
    {
        get => placeholderText;
        set => SetProperty(ref placeholderText, value);
    }

    private bool _isCloseIcon = false;
    /// <summary>
    /// Setting true forces the clear button to Never; setting false does not restore the
    /// WhileEditing default.
    /// </summary>
    public bool IsCloseIcon
    {
        get { return _isCloseIcon; }
        set
        {
            _isCloseIcon = value;

            if (_isCloseIcon)
            {
                ClearButtonVisibility = Microsoft.Maui.ClearButtonVisibility.Never;
            }
            RaisePropertyChanged("IsCloseIcon");
        }
    }

    bool isListEmpty;
    public bool IsListEmpty
    {
        get => isListEmpty;
        set => SetProperty(ref isListEmpty, value);
    }

    private string _text;
    /// <summary>
    /// Every assignment, including an empty string, reruns the filter, so clearing the text lists
    /// all items again.
    /// </summary>
    public string Text
    {
        get
        {
            return _text;
        }
        set
        {

            SetProperty(ref _text, value);
            RaisePropertyChanged("Text");
            TextChanged.Execute(_text);

        }
    }
    #endregion

    #region ICOMMANDS

    /// <summary>
    /// Case-insensitive prefix match: "ja" matches "Java" but not "Ninja"; a non-string parameter
    /// is treated as empty and matches everything. DisplayList is reset to the first page of the
    /// new results.
    /// </summary>
    public ICommand TextChanged =>
       new Command((text) =>
       {
           if (ItemSource == null || !ItemSource.Any())
               return;

           var searchText = text is string ? ((string)text).ToLower() :
           string.Empty;

           List<ItemModel> list = ItemSource.Where(s => s.DisplayText.ToLower().StartsWith(searchText)).ToList();

           SortedList = new ObservableCollection<ItemModel>(list);
           DisplayList.Clear();
           UpdateCollection();
       });

    public ICommand ClosePopupCommand =>
       new Command(async () =>
       {
           IsClosePopup = true;
       });

    /// <summary>
    /// Passes the whole ItemSource, selected and unselected, so the callback must read each item's
    /// IsSelected.
    /// </summary>
    public ICommand SelectpCommand =>
       new Command(async () =>
       {
           IsClosePopup = true;
           Execute(DialogParameter?.CallBackCommand, ItemSource);
       });

    public ICommand CheckboxButtonClicCommand =>
       new Command<object>((data) =>
       {
           if (data is ItemModel)
           {
               CheckboxButtonClickAction(data as ItemModel);
           }
       });

    /// <summary>
    /// Setting Text first rebuilds SortedList and the first page; SortedList is then refilled with
    /// all items deselected, and ClearCallBackCommand receives only the items that were selected
    /// before.
    /// </summary>
    public ICommand ClearIconClickCommand =>
       new Command(() =>
       {
           Text = string.Empty;
           SortedList.Clear();
           if (ItemSource != null && ItemSource.Count > 0)
           {
               foreach (var ite in ItemSource)
               {
                   bool isSection = ite.IsSelected;
                   ite.IsSelected = false;

                   SortedList.Add(ite);
                   if (isSection)
                   {
                       Execute(DialogParameter?.ClearCallBackCommand, ite as ItemModel);
                   }
               }
           }
       });

    /// <summary>
    /// CanExecute is asked with null rather than with the parameter actually passed to Execute.
    /// </summary>
    public static void Execute(ICommand command, object customPickerParams)
    {
        if (command == null)
            return;

        if (command.CanExecute(null))
        {
            command.Execute(customPickerParams);
        }
    }
    #endregion

    #region FUNCTIONS

    /// <summary>
    /// Matches by DisplayText, so all items sharing the clicked item's text toggle together.
    /// </summary>
    private void CheckboxButtonClickAction(ItemModel selectedItem)
    {
        foreach (var item in ItemSource)
        {
            if (item.DisplayText == selectedItem.DisplayText)
            {
                item.IsSelected = !item.IsSelected;
            }
        }
    }

    /// <summary>
    /// Appends without clearing, so callers clear DisplayList first. With 40 sorted items it adds
    /// the first 15; with 10 it adds all 10. IsListEmpty follows the result.
    /// </summary>
    void UpdateCollection()
    {

        try
        {
            if (SortedList.Count > allowedCount)
            {
                for (int i = 0; i < allowedCount; i++)
                {
                    DisplayList.Add(SortedList[i]);
                }
            }
            else
            {
                foreach (var item in SortedList)
                {
                    DisplayList.Add(item);
                }
            }
            if (DisplayList.Count > 0)
            {
                IsListEmpty = false;
            }
            else
            {
                IsListEmpty = true;
            }
        }
        catch (Exception ex)
        {
            Logger.Log(ex.Message, nameof(UpdateCollection));
        }

    }

    /// <summary>
    /// Exceptions are only logged, so a failure partway leaves the lists partly built.
    /// </summary>
    public override void Prepare(MultipleSelectionParamModel parameter)
    {
        try
        {
            DialogParameter = parameter;
            MaxCount = parameter?.SkillMaxCount;
            ItemSource = new ObservableCollection<ItemModel>();
            foreach (var item in parameter?.DataSource)
            {
                ItemSource.Add(new ItemModel()
                {
                    DisplayText = item.DisplayText,
                    Data = item.Data,
                    IsSelected = item.IsSelected
                });
            }
            if (parameter.PlaceholderText != null)
            {
                // Keeps only the text before the first '*', so "Skills*" becomes "Skills".
                PlaceholderText = parameter.PlaceholderText.Contains('*') ? parameter.PlaceholderText.Split('*')[0] : parameter.PlaceholderText;
            }
            SortedList = new ObservableCollection<ItemModel>();
            if (ItemSource != null && ItemSource.Count > 0)
            {
                foreach (var items in ItemSource)
                {
                    SortedList.Add(items);
                }
                DisplayList.Clear();
                UpdateCollection();
            }
        }
        catch (Exception ex)
        {
            Logger.Log(ex.Message, nameof(Prepare));
        }
    }
    /// <summary>
    /// With 40 sorted items and 15 shown, this adds indexes 15 to 29, then 30 to 39 on the next
    /// call; when 15 or fewer match, the first page already holds them all.
    /// </summary>
    public void LoadMoreDetails()
    {
        if (SortedList.Count > allowedCount)
        {
            int count = DisplayList.Count;
            for (int i = count; i < (count + allowedCount > SortedList.Count ? SortedList.Count : count + allowedCount); i++)
            {
                DisplayList.Add(SortedList[i]);
            }
        }
    }

    /// <summary>
    /// Clearing the text refilters to the full list, and the event then lets the view change focus.
    /// </summary>
    public ICommand ClearTextIconTappedCommand =>
       new Command(() =>
       {
           Text = string.Empty;

           DoFocusChanged?.Invoke();
       });


    #endregion
}
