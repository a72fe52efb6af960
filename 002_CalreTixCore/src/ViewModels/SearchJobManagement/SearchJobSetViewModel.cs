using CommunityToolkit.Mvvm.ComponentModel;
using CalreTix.BusinessLogic.Models.SearchJob;
using CalreTix.Core.Services.Interfaces;
using CalreTix.Core.ViewModels.Base;
using System.Windows.Input;

namespace CalreTix.Core.ViewModels.SearchJobManagement;

/// <summary>
/// Job search: a keyword and a location, the results with their filters.
/// </summary>
public partial class SearchJobSetViewModel : BaseViewModel<string>
{
    public SearchJobSetViewModel(IColors colors, IServiceProvider serviceProvider) : base(colors, serviceProvider)
    {
    }

    [ObservableProperty] private string country;
    [ObservableProperty] private SearchJobsModel searchJobsModel;
    [ObservableProperty] private Filters filters;
    [ObservableProperty] private int defaultRadius;
    [ObservableProperty] private string locationText;
    [ObservableProperty] private bool hasLocation;
    [ObservableProperty] private double selectedLocationLatitude;
    [ObservableProperty] private double selectedLocationLongitude;
    [ObservableProperty] private double latitude1;
    [ObservableProperty] private double longitude1;
    [ObservableProperty] private double latitude2;
    [ObservableProperty] private double longitude2;
    [ObservableProperty] private Color searchColor;
    [ObservableProperty] private Color searchTextColor;

    public ICommand SearchJobCommand { get; }

    public Tuple<SearchJobSetViewModel, string> UpdateFilters { get; }

    public override void Prepare(string parameter) => Country = parameter;

    public int GetDefaultRadius() => DefaultRadius;

    public Task RefreshResults(Tuple<Filters, string, string> filters) => Task.CompletedTask;
}
