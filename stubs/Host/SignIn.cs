// Stands in for the B2C sign-in (a sign-in service: its pages need a browser and its server can't
// be had). Signing in signs in a worker of the API stand-in's list (workers.json): the one the
// setting CALRETIX_WORKER names, else the one of the country the sign-in asks for. Its ID token
// carries the worker's entry as claims; the token is not signed. As the sign-in library's token
// cache does on a phone, the session outlives the app: it is kept in the phone's folder.
using System.Text;
using System.Text.Json.Nodes;
using CalreTix.BusinessLogic.Services.Interfaces.Azure;
using Microsoft.Identity.Client;

namespace CalreTix.Stubs.Host;

public class SignIn(string folder) : IAzureB2CPublicClientService
{
    private static readonly JsonArray Workers = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "workers.json")))!.AsArray();
    private readonly string _session = Path.Combine(folder, "signin.txt");
    private string _countryCode;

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

    public Task<AuthenticationResult> AcquireTokenSilentAsync()
        => Task.FromResult(File.Exists(_session) && Workers.FirstOrDefault(w => (string)w!["oid"] == File.ReadAllText(_session)) is { } worker ? Token(worker) : null);

    public Task ClearCacheAsync()
    {
        File.Delete(_session);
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
        File.WriteAllText(_session, (string)worker["oid"]);
        Device.Show($"[signed in as {worker["given_name"]} {worker["family_name"]} ({worker["oid"]})]");
        return Task.CompletedTask;
    }

    private static AuthenticationResult Token(JsonNode worker)
    {
        var token = $"{Part("{\"alg\":\"none\"}")}.{Part(worker.ToJsonString())}.";
        return new AuthenticationResult(token, false, (string)worker["oid"], DateTimeOffset.Now.AddHours(1), DateTimeOffset.Now.AddHours(1), "tenant", null, token, ["openid"], Guid.Empty);
    }

    private static string Part(string json) => Convert.ToBase64String(Encoding.UTF8.GetBytes(json)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
}
