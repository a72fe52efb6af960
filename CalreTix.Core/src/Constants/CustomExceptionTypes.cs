namespace CalreTix.Core;

/// <summary>
/// Error types the API answers with (CustomHttpRequestException.Type).
/// </summary>
public static class CustomExceptionTypes
{
    public const string PROFILE_ID_NOT_LINKED = nameof(PROFILE_ID_NOT_LINKED);
    public const string SomethingWentWrong = BusinessLogic.Constants.HttpErrorTypes.SomethingWentWrong;
}
