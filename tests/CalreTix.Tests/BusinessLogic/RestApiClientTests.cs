using System.Net;
using System.Net.Sockets;
using System.Text;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Helpers;
using CalreTix.BusinessLogic.Models.Configuration;
using CalreTix.BusinessLogic.Models.Feedback;
using CalreTix.BusinessLogic.Services;
using CalreTix.BusinessLogic.Services.Interfaces;
using CalreTix.BusinessLogic.Services.Interfaces.Azure;
using Microsoft.Identity.Client;
using Newtonsoft.Json.Linq;

namespace CalreTix.Tests.BusinessLogic;

/// <summary>
/// The services of BusinessLogic through RestApiClient to a loopback HTTP listener and back.
/// </summary>
public class RestApiClientTests : IDisposable
{
    private readonly HttpListener _listener = new();
    private readonly SignedInUser _user = new();
    private readonly RestApiClient _client;

    public RestApiClientTests()
    {
        var port = FreePort();
        _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        _listener.Start();
        Environment.SetEnvironmentVariable(RestApiClient.ApiUrlSetting, $"http://127.0.0.1:{port}");
        var configuration = new ConfigurationService();
        var authentication = new AuthenticationService(_user, configuration, new JwtTokenParser(), new Logger());
        _client = new RestApiClient(configuration, authentication, _user, new Logger());
        RestApiClient.LoginedDateTime = string.Empty;
    }

    public void Dispose() => _listener.Close();

    [Fact]
    public async Task A_service_call_sends_its_request_and_reads_the_answer()
    {
        var feedback = new FeedbackService(_client, new ConfigurationService());
        var answer = Answer(HttpStatusCode.OK, "{\"inlineMessage\":\"Thank you\"}");

        var response = await feedback.SubmitFeedback(new FeedbackRequest { Country = "ES", FeedbackDescription = "Fine" });

        var request = await answer;
        Assert.Equal("POST", request.Method);
        Assert.Equal("/feedback/v3/SubmitFeedback", request.Path);
        Assert.Equal("Bearer access-token", request.Authorization);
        Assert.Equal("ES", request.CountryCode);
        Assert.Equal("Fine", (string)JObject.Parse(request.Body)["mp_app_feedback_description"]);
        Assert.Equal("Thank you", response.InlineMessage);
    }

    [Fact]
    public async Task An_error_answer_becomes_the_exception_its_callers_catch()
    {
        var timesheets = new TimesheetService(_client, new ConfigurationService());

        _ = Answer(HttpStatusCode.BadRequest, "{\"Type\":\"FIELD_VALIDATION_ERROR\",\"Message\":\"Too many hours\",\"TypeCode\":\"3002\"}");
        var badRequest = await Assert.ThrowsAsync<CustomHttpRequestException>(() => timesheets.GetContractsOverviewAsync());
        Assert.Equal(HttpStatusCode.BadRequest, badRequest.HttpCode);
        Assert.Equal("FIELD_VALIDATION_ERROR", badRequest.Type);
        Assert.Equal("3002", badRequest.TypeCode);
        Assert.Contains("Too many hours", badRequest.Message);

        _ = Answer(HttpStatusCode.NotFound, "not here");
        var notFound = await Assert.ThrowsAsync<CustomHttpRequestException>(() => timesheets.GetContractsOverviewAsync());
        Assert.Equal(HttpStatusCode.NotFound, notFound.HttpCode);

        _ = Answer(HttpStatusCode.Unauthorized, "TOKEN_IS_REQUIRED");
        await Assert.ThrowsAsync<ServiceAuthenticationException>(() => timesheets.GetContractsOverviewAsync());
    }

    [Fact]
    public async Task A_raw_call_hands_back_the_text_and_the_verb_it_was_given()
    {
        var onboarding = new OnboardingService(_client, new ConfigurationService(), new Logger(), null);
        var answer = Answer(HttpStatusCode.OK, "{\"Id\":\"7\"}");

        var response = await onboarding.GenerateDocument("7");

        Assert.Equal(("GET", "/onboarding/v3/generatedocument"), ((await answer).Method, (await answer).Path));
        Assert.Equal("{\"Id\":\"7\"}", response);
    }

    [Fact]
    public async Task A_session_older_than_the_force_logout_interval_is_ended_before_any_call()
    {
        _user.ForceLogout = new ForceLogoutConfigModel { ForceLogoutInterval = "2", ForceLogoutType = "H" };
        var feedback = new FeedbackService(_client, new ConfigurationService());

        RestApiClient.LoginedDateTime = DateTime.Now.AddHours(-3).ToString("yyyy-MM-ddTHH:mm:ss");
        await Assert.ThrowsAsync<ServiceAuthenticationException>(() => feedback.GetFeedbackTopics());

        RestApiClient.LoginedDateTime = DateTime.Now.AddHours(-1).ToString("yyyy-MM-ddTHH:mm:ss");
        _ = Answer(HttpStatusCode.OK, "{\"options\":[{\"label\":\"App\",\"value\":\"app\"}]}");
        Assert.Equal("app", (await feedback.GetFeedbackTopics()).Options[0].Value);
    }

    private record Received(string Method, string Path, string Authorization, string CountryCode, string Body);

    private async Task<Received> Answer(HttpStatusCode status, string body)
    {
        var context = await _listener.GetContextAsync();
        using var reader = new StreamReader(context.Request.InputStream);
        var received = new Received(context.Request.HttpMethod, context.Request.Url!.AbsolutePath,
            context.Request.Headers["Authorization"], context.Request.Headers["CountryCode"], await reader.ReadToEndAsync());
        context.Response.StatusCode = (int)status;
        var bytes = Encoding.UTF8.GetBytes(body);
        await context.Response.OutputStream.WriteAsync(bytes);
        context.Response.Close();
        return received;
    }

    private static int FreePort()
    {
        var socket = new TcpListener(IPAddress.Loopback, 0);
        socket.Start();
        var port = ((IPEndPoint)socket.LocalEndpoint).Port;
        socket.Stop();
        return port;
    }

    /// <summary>
    /// The signed-in Spanish worker the calls are made for.
    /// </summary>
    private class SignedInUser : IAzureB2CPublicClientService, IGetUserDetailSql
    {
        public ForceLogoutConfigModel ForceLogout { get; set; }

        public Task<AuthenticationResult> AcquireTokenSilentAsync() => Task.FromResult(new AuthenticationResult(
            "access-token", false, "oid", DateTimeOffset.Now.AddHours(1), DateTimeOffset.Now.AddHours(1), "tenant", null, "id-token", new[] { "scope" }, Guid.Empty));
        public Task<string> GetCountryCodeAsync() => Task.FromResult("ES");
        public Task<string> GetBullhornId() => Task.FromResult("1001");
        public Task<ForceLogoutConfigModel> GetForceLogoutConfigData() => Task.FromResult(ForceLogout);
        public Task AcquireTokenAsync(string authority, string twoLetterISOLanguageName, bool isSocialLogin = false) => Task.CompletedTask;
        public Task AcquireTokenWhileLoginAsync(string authority, string twoLetterISOLanguageName, bool isSocialLogin = false, string domain = "") => Task.CompletedTask;
        public Task ClearCacheAsync() => Task.CompletedTask;
        public void StartLogin() { }
        public Task SetPublicClientApplication(string countryCode) => Task.CompletedTask;
    }
}
