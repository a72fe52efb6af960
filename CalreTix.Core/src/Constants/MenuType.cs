namespace CalreTix.Core;

/// <summary>
/// Codes of the menu entries (AppModuleMenuItem.MenuType) of the account screen; the dashboard's
/// codes share the numbering (11 documents, 15 my jobs).
/// </summary>
public static class MenuType
{
    public const int MyInformation = 5;
    public const int Settings = 6;
    public const int FAQ = 7;
    public const int Feedback = 8;
    public const int Signout = 9;
    public const int SignoutWithCache = 10;
    public const int DocumentManagement = 11;
    public const int JobAlerts = 12;
    public const int SmartNudges = 14;
    public const int MyJob = 15;
}
