// Stands in for the B2C sign-in (a sign-in service: its pages need a browser and its server can't
// be had). Signing in signs in a worker of the API stand-in's list (workers.json): the one the
// setting CALRETIX_WORKER names, else the one of the country the sign-in asks for. Its ID token
// carries the worker's entry as claims; the token is not signed.
using System.Text;
using System.Text.Json.Nodes;
using CalreTix.BusinessLogic.Services.Interfaces.Azure;
using Microsoft.Identity.Client;

namespace CalreTix.Stubs.Host;

public class SignIn : IAzureB2CPublicClientService
{
    private static readonly JsonArray Workers = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "workers.json")))!.AsArray();
    private string _countryCode;
    private AuthenticationResult _signedIn;

    public Task SetPublicClientApplication(string countryCode)
    {
        _countryCode = countryCode;
        return Task.CompletedTask;
    }

    public void StartLogin()
    {
    }

    public Task AcquireTokenAsync(string authority, string twoLetterISOLanguageName, bool isSocialLogin = false) => SignInAsync(authority);

    public Task AcquireTokenWhileLoginAsync(string authority, string twoLetterISOLanguageName, bool isSocialLogin = false, string domain = "") => SignInAsync(authority);

    public Task<AuthenticationResult> AcquireTokenSilentAsync() => Task.FromResult(_signedIn);

    public Task ClearCacheAsync()
    {
        _signedIn = null;
        return Task.CompletedTask;
    }

    /// <summary>
    /// The authority's policy ends with the country ("…_ES", "…_ES_Social").
    /// </summary>
    private Task SignInAsync(string authority)
    {
        var country = authority?.Split('_').FirstOrDefault(part => part.Length == 2) ?? _countryCode;
        var name = Environment.GetEnvironmentVariable("CALRETIX_WORKER");
        var worker = Workers.FirstOrDefault(w => name is { Length: > 0 } ? (string)w!["oid"] == name : (string)w!["country"] == country)
            ?? throw new MsalClientException("authentication_canceled", $"No worker to sign in for {country}.");
        var token = $"{Part("{\"alg\":\"none\"}")}.{Part(worker.ToJsonString())}.";
        _signedIn = new AuthenticationResult(token, false, (string)worker["oid"], DateTimeOffset.Now.AddHours(1), DateTimeOffset.Now.AddHours(1), "tenant", null, token, ["openid"], Guid.Empty);
        Device.Show($"[signed in as {worker["given_name"]} {worker["family_name"]} ({worker["oid"]})]");
        return Task.CompletedTask;
    }

    private static string Part(string json) => Convert.ToBase64String(Encoding.UTF8.GetBytes(json)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
}
