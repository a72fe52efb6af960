namespace CalreTix.Core;

public static class OnboardingConstants
{
    public static readonly string BaseWindow = BusinessLogic.Constants.BaseWindow;
    public static readonly string Popup = BusinessLogic.Constants.Popup;
    public static readonly string IsDescendents = BusinessLogic.Constants.IsDescendents;
    public static readonly string IsAncestors = BusinessLogic.Constants.IsAncestors;
}
