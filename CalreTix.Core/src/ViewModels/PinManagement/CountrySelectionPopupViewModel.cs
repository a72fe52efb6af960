using System.Collections.ObjectModel;
using System.Windows.Input;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using CommunityToolkit.Mvvm.ComponentModel;

namespace CalreTix.Core.ViewModels.PinManagement;

/// <summary>
/// Country Selection PopupView VM Class
/// </summary>
public partial class CountrySelectionPopupViewModel : BaseViewModel<Tuple<CountrySelectionViewModel, string>, bool>
{

    private readonly IColors _colors;

    /// <summary>
    /// Initializes a new instance of the <see cref="CountrySelectionPopupViewModel"/> class.
    /// </summary>
    /// <param name="colors">The colors service.</param>
    public CountrySelectionPopupViewModel(IColors colors,IServiceProvider serviceProvider) : base(colors,serviceProvider)
    {
        IsAovidDeeplinking = true;
    }

    #region Prepare

    /// <summary>
    /// Prepares the view model with the given tuple.
    /// </summary>
    /// <param name="tuple">The tuple containing CountrySelectionViewModel and selected country code.</param>
    public override void Prepare(Tuple<CountrySelectionViewModel, string> tuple)
    {
        // The parent view model is kept so that a pick here is passed back through its
        // CountrySelectionCommand rather than stored in this popup.
        Tuple1 = tuple;
        // The list and selection are shared with the parent, not copied, so the parent's items are
        // the ones shown.
        CountryList = tuple.Item1.CountryList;
        SelectedCountryItem = tuple.Item1.SelectedCountryItem;
        // Reset on every prepare so a reused instance does not close again straight away.
        IsClosePopup = false;

    }
    public Tuple<CountrySelectionViewModel, string> Tuple1;

    #endregion

    #region ICommands
    /// <summary>
    /// Command to close the popup.
    /// </summary>
    private ICommand _closeCommand;
    public ICommand CloseCommand => _closeCommand ??= new Command(() =>
    {
        IsClosePopup = true;
    });
    /// <summary>
    /// Command to select a country item.
    /// </summary>
    public ICommand SelectItemCommand => new Command<object>((selectedItem) =>
    {
        // A null tap leaves the parent's selection unchanged, but the popup still closes.
        if (selectedItem != null)
        {
            Tuple1.Item1.CountrySelectionCommand.Execute(selectedItem);
        }
        IsClosePopup = true;
    });
    #endregion

    #region Properties
    /// <summary>
    /// The selected country item.
    /// </summary>
    private AppCountries _selectedCountryItem;
    public AppCountries SelectedCountryItem
    {
        get => _selectedCountryItem;
        set
        {
            _selectedCountryItem = value;
            RaisePropertyChanged("SelectedCountryItem");
        }
    }
    /// <summary>
    /// The list of countries.
    /// </summary>
    private ObservableCollection<AppCountries> _countryList;
    public ObservableCollection<AppCountries> CountryList
    {
        get => _countryList;
        set
        {
            _countryList = value;
            RaisePropertyChanged("CountryList");
        }
    }

    #endregion
}
