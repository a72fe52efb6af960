using Microsoft.Extensions.DependencyInjection;

namespace CalreTix.Core.Services
{
    public static class MauiServiceProvider
    {
        public static TService GetService<TService>() => Current.GetService<TService>();
        public static IServiceProvider Current =>
#if ANDROID
                MauiApplication.Current.Services;
#elif IOS || MACCATALYST
                MauiUIApplicationDelegate.Current.Services;
#else
            IPlatformApplication.Current?.Services;
#endif
    }
}
