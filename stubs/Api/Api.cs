using System.Text;
using CalreTix.BusinessLogic.Exceptions;
using Newtonsoft.Json;

namespace CalreTix.Stubs.Api;

/// <summary>
/// How the stand-in answers: JSON written with Newtonsoft (the names of the app's models), errors
/// as the app's CustomError body {Type, Message, TypeCode}, and request bodies read with
/// Newtonsoft too.
/// </summary>
public static class Api
{
    /// <summary>
    /// Objects are told apart by reference: some of the app's models override Equals with a cast
    /// that throws for other types, which Newtonsoft's reference-loop check would call.
    /// </summary>
    public static readonly JsonSerializerSettings Settings = new() { EqualityComparer = ReferenceEqualityComparer.Instance };

    public static IResult Json(object value, int status = 200)
        => Results.Text(JsonConvert.SerializeObject(value, Settings), "application/json", Encoding.UTF8, status);

    public static IResult Text(string text)
        => Results.Text(text, "text/plain", Encoding.UTF8);

    public static IResult Ok() => Results.Ok();

    public static IResult Error(int status, string type, string message)
        => Json(new CustomError { Type = type, Message = message, TypeCode = status.ToString() }, status);

    public static IResult NotFound(string type, string message) => Error(404, type, message);

    /// <summary>
    /// The error the onboarding handlers parse: status 400, Type FIELD_VALIDATION_ERROR.
    /// </summary>
    public static IResult Invalid(string message) => Error(400, "FIELD_VALIDATION_ERROR", message);

    /// <summary>
    /// A signed-in call without a known token; the app logs out on 401.
    /// </summary>
    public static IResult Unauthorized() => Error(401, "TOKEN_IS_REQUIRED", "A valid bearer token is required.");

    public static string Query(HttpContext context, string name) => context.Request.Query[name].FirstOrDefault();

    public static async Task<string> BodyText(HttpContext context)
    {
        using var reader = new StreamReader(context.Request.Body, Encoding.UTF8);
        return await reader.ReadToEndAsync();
    }

    /// <summary>
    /// The request body as T; an empty or unreadable body gives default.
    /// </summary>
    public static async Task<T> Body<T>(HttpContext context)
    {
        var text = await BodyText(context);
        if (string.IsNullOrWhiteSpace(text))
        {
            return default;
        }
        try
        {
            return JsonConvert.DeserializeObject<T>(text);
        }
        catch (JsonException)
        {
            return default;
        }
    }

    /// <summary>
    /// A deep copy through JSON, so an answer never shares objects with the stored data.
    /// </summary>
    public static T Copy<T>(T value) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value, Settings));
}
