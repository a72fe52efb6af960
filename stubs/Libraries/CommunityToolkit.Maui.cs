// Stands in for the CommunityToolkit.Maui package (not served here): the members the app calls,
// and the popup machinery behind IPopupService. There is no screen here, so a shown popup is
// kept in PopupService.OpenPopups until it closes; the device's host reads it from there.
using System.Collections.ObjectModel;
using System.ComponentModel;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using Microsoft.Extensions.DependencyInjection;

namespace CommunityToolkit.Maui
{
    public static class AppBuilderExtensions
    {
        public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder)
        {
            builder.Services.AddSingleton<IPopupService, PopupService>();
            return builder;
        }
    }

    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Registers a popup view for its view model, so that IPopupService can show it.
        /// </summary>
        public static IServiceCollection AddTransientPopup<TPopupView, TPopupViewModel>(this IServiceCollection services)
            where TPopupView : Popup
            where TPopupViewModel : class, INotifyPropertyChanged
        {
            PopupService.Register(typeof(TPopupViewModel), typeof(TPopupView));
            return services.AddTransient<TPopupView>().AddTransient<TPopupViewModel>();
        }
    }

    /// <summary>
    /// Shows the popup view registered for a view model, with the view model as its binding
    /// context, and answers the result the popup closes with.
    /// </summary>
    public class PopupService(IServiceProvider services) : IPopupService
    {
        private static readonly Dictionary<Type, Type> Views = new();

        public static ObservableCollection<Popup> OpenPopups { get; } = new();

        public static void Register(Type viewModelType, Type viewType) => Views[viewModelType] = viewType;

        public async Task<object?> ShowPopupAsync<TViewModel>(Action<TViewModel>? onPresenting = null, CancellationToken token = default) where TViewModel : INotifyPropertyChanged
        {
            var popup = (Popup)services.GetRequiredService(Views[typeof(TViewModel)]);
            var viewModel = services.GetRequiredService<TViewModel>();
            popup.BindingContext = viewModel;
            onPresenting?.Invoke(viewModel);
            OpenPopups.Add(popup);
            popup.OnOpened();
            try
            {
                return await popup.Result.WaitAsync(token);
            }
            finally
            {
                OpenPopups.Remove(popup);
            }
        }
    }
}

namespace CommunityToolkit.Maui.Views
{
    /// <summary>
    /// A view shown over the page; Close hands its result to whoever showed it.
    /// </summary>
    public class Popup : ContentView
    {
        private readonly TaskCompletionSource<object?> _result = new();

        public event EventHandler? Opened;

        public event EventHandler<object?>? Closed;

        public Task<object?> Result => _result.Task;

        public void OnOpened() => Opened?.Invoke(this, EventArgs.Empty);

        public void Close(object? result = null)
        {
            if (_result.TrySetResult(result))
            {
                Closed?.Invoke(this, result);
            }
        }
    }
}

namespace CommunityToolkit.Maui.Core
{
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
