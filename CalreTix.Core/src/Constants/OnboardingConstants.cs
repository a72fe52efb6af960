/*
 * Re-exposes four BusinessLogic.Constants values in this namespace; BaseWindow is the same member
 * BaseConstants exposes.
 */
namespace CalreTix.Core;

public static class OnboardingConstants
{
    public static readonly string BaseWindow = BusinessLogic.Constants.BaseWindow;
    public static readonly string Popup = BusinessLogic.Constants.Popup;
    public static readonly string HdrDescendents = BusinessLogic.Constants.HdrDescendents;
    public static readonly string HdrAncestors = BusinessLogic.Constants.HdrAncestors;
}
