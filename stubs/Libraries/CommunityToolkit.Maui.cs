// Stands in for the CommunityToolkit.Maui package (not served here): the members the app calls.
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace CommunityToolkit.Maui.Core
{
    /// <summary>
    /// Shows the popup view registered for a view model and answers the result the popup closes
    /// with.
    /// </summary>
    public interface IPopupService
    {
        Task<object?> ShowPopupAsync<TViewModel>(Action<TViewModel>? onPresenting = null, CancellationToken token = default) where TViewModel : INotifyPropertyChanged;
    }
}

namespace CommunityToolkit.Maui.Core.Extensions
{
    public static class ObservableCollectionExtensions
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> items) => new(items);
    }

    public static class ColorExtensions
    {
        public static Color WithRed(this Color color, double red) => new((float)red, color.Green, color.Blue, color.Alpha);

        public static Color WithGreen(this Color color, double green) => new(color.Red, (float)green, color.Blue, color.Alpha);

        public static Color WithBlue(this Color color, double blue) => new(color.Red, color.Green, (float)blue, color.Alpha);
    }
}
