/*
 * Hides the soft keyboard for whatever view holds focus in the current activity, then clears focus
 * from the window's decor view so no field keeps it.
 */
using Android.Content;
using Android.Views.InputMethods;
using CalreTix.Core.Services.Interfaces;
using Microsoft.Maui.ApplicationModel;

namespace CalreTix.Core.Platforms
{
    public class KeyboardService : IKeyboardService
    {
        public void HideKeyboard()
        {
            var inputManager = Platform.AppContext.GetSystemService(Context.InputMethodService) as InputMethodManager;

            if (inputManager != null)
            {
                var currentActivity = Platform.CurrentActivity;
                // CurrentFocus is null when no view has focus, so the token passed on may be null.
                var windowToken = currentActivity.CurrentFocus?.WindowToken;
                inputManager.HideSoftInputFromWindow(windowToken, HideSoftInputFlags.None);

                currentActivity.Window.DecorView.ClearFocus();
            }
        }
    }
}
