namespace CalreTix.Core;

/// <summary>
/// Names of form fields (their ResId) compared with nameof.
/// </summary>
public static class Strings
{
    public const string ddlNationality = nameof(ddlNationality);
    public const string ddlCountry = nameof(ddlCountry);
    public const string ddlProvince = nameof(ddlProvince);
    public const string ddlCity = nameof(ddlCity);
}
