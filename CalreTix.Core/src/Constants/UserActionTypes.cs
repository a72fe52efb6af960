namespace CalreTix.Core;

/// <summary>
/// How a load treats its cached data (the clearPage of the services).
/// </summary>
public static class UserActionTypes
{
    public const string Reload = BusinessLogic.Constants.CacheInValidate.Reload;
    public const string Retain = BusinessLogic.Constants.CacheInValidate.Retain;
}
