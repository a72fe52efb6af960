using CalreTix.Core.Services.Interfaces;

namespace CalreTix.Core.Services
{
    /// <summary>
    /// The theme the app shows: the one the user or the device asked for, light when unknown.
    /// </summary>
    public class Themes : IThemes
    {
        public AppTheme GetAppTheme()
        {
            var theme = Application.Current?.RequestedTheme ?? AppTheme.Unspecified;
            return theme == AppTheme.Unspecified ? AppTheme.Light : theme;
        }
    }
}
