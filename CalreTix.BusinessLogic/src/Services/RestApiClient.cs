/*
 * Every public call goes through the private non-generic SendAsync, in a fixed order: the
 * force-logout check, then the address, the token, the headers, the send and the status check. A
 * successful response goes back to the typed wrappers, which either drop it or read its body as
 * bytes, a string or JSON. The static properties are shared by every instance and read on each
 * call. The instance header dictionary keeps its entries between calls, so a header added once
 * goes out on every later request from that instance.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using CalreTix.BusinessLogic.Exceptions;
using CalreTix.BusinessLogic.Services.Interfaces;
using Newtonsoft.Json;
using static CalreTix.BusinessLogic.Constants;

namespace CalreTix.BusinessLogic.Services
{
    /// <summary>
    /// The app's HTTP client for its API: JSON through Newtonsoft, the user's token and the app's
    /// headers on every call, and an answer other than success turned into the exception its
    /// callers catch (ServiceAuthenticationException for 401, else CustomHttpRequestException with
    /// the status code and the Type/TypeCode of the error body).
    /// </summary>
    public class RestApiClient : IRestApiClient
    {
        /// <summary>
        /// Where the API is when the configuration names no address for this build.
        /// </summary>
        public const string ApiUrlSetting = "CALRETIX_API_URL";

        /// <summary>
        /// An empty value here means the matching header is left off the request, because of the
        /// filter in SendAsync.
        /// </summary>
        public static string AcceptLanguage { get; set; } = string.Empty;
        public static string DeviceId { get; set; } = string.Empty;

        /// <summary>
        /// When the user signed in ("yyyy-MM-ddTHH:mm:ss"); the force-logout rule counts from it.
        /// </summary>
        public static string LoginedDateTime { get; set; } = string.Empty;
        /// <summary>
        /// Only the method, the path and the numeric status are logged, never the bodies.
        /// </summary>
        public static bool LogRestCall { get; set; }

        /// <summary>
        /// One client serves all instances, so they share one connection pool and one timeout,
        /// given in seconds by ApiConstants.ApiTimeOut.
        /// </summary>
        private static readonly HttpClient HttpClient = new() { Timeout = TimeSpan.FromSeconds(ApiConstants.ApiTimeOut) };
        /// <summary>
        /// Per-instance extra headers; the four per-call headers set in SendAsync replace any entry
        /// here with the same key.
        /// </summary>
        private readonly Dictionary<string, string> _headers = new();
        private readonly IConfigurationService _configurationService;
        private readonly IAuthenticationService _authenticationService;
        private readonly IGetUserDetailSql _getUserDetailSql;
        private readonly ILogger _logger;

        public RestApiClient(IConfigurationService configurationService, IAuthenticationService authenticationService, IGetUserDetailSql getUserDetailSql, ILogger logger)
        {
            _configurationService = configurationService;
            _authenticationService = authenticationService;
            _getUserDetailSql = getUserDetailSql;
            _logger = logger;
        }

        /// <summary>
        /// Setting through the indexer replaces an existing key instead of throwing on a duplicate.
        /// </summary>
        public void AddHttpHeader(string key, string value) => _headers[key] = value;

        /// <summary>
        /// Entries are applied in order, so a repeated key keeps the value that comes last.
        /// </summary>
        public void AddHttpHeader(IDictionary<string, string> headers)
        {
            foreach (var header in headers)
            {
                AddHttpHeader(header.Key, header.Value);
            }
        }

        /// <summary>
        /// The address of the configured build type, else the CALRETIX_API_URL setting; always
        /// ending with "/".
        /// </summary>
        public Task<string> GetBaseUrlData()
        {
            // A null configuration or list, or no entry for the build type, falls through to the
            // environment variable and then to an empty string.
            var configuration = _configurationService.Configuration;
            var url = configuration?.ApiBaseUrl?.Find(a => a.BuildType == configuration.BuildType)?.Url
                ?? Environment.GetEnvironmentVariable(ApiUrlSetting)
                ?? string.Empty;
            // The trailing slash matters when relative paths are resolved against the base: with
            // "host/api/", "users" becomes "host/api/users", but with "host/api" the "api" segment
            // would be replaced.
            return Task.FromResult(url.EndsWith('/') ? url : url + "/");
        }

        /// <summary>
        /// The response is disposed only after its bytes have been read.
        /// </summary>
        public async Task<byte[]> GetRawAsync(string apiPath, string processmethod = "", CancellationToken cancellationToken = default)
        {
            using var response = await SendAsync(HttpMethod.Get, apiPath, null, processmethod, cancellationToken);
            return await response.Content.ReadAsByteArrayAsync(cancellationToken);
        }

        public Task<TResponse> GetAsync<TResponse>(string apiPath, string processmethod = "", CancellationToken cancellationToken = default) where TResponse : new()
            => SendAsync<TResponse>(HttpMethod.Get, apiPath, null, processmethod, cancellationToken);

        public Task<TResponse> GetAsync<TRequest, TResponse>(string apiPath, TRequest requestModel, string processmethod = "", CancellationToken cancellationToken = default) where TResponse : new()
            => SendAsync<TResponse>(HttpMethod.Get, apiPath, JsonContent(requestModel), processmethod, cancellationToken);

        /// <summary>
        /// Returns true whenever it returns at all; any failed status comes out as an exception, so
        /// callers never see false.
        /// </summary>
        public async Task<bool> PostAsync<TRequest>(string apiPath, TRequest requestModel, string processmethod = "", CancellationToken cancellationToken = default)
        {
            using var response = await SendAsync(HttpMethod.Post, apiPath, JsonContent(requestModel), processmethod, cancellationToken);
            return true;
        }

        public async Task<bool> PostDataAsync<TRequest>(string apiPath, MultipartFormDataContent formDataContent, string processmethod = "", CancellationToken cancellationToken = default)
        {
            using var response = await SendAsync(HttpMethod.Post, apiPath, formDataContent, processmethod, cancellationToken);
            return true;
        }

        public Task<TResponse> PostAsync<TRequest, TResponse>(string apiPath, TRequest requestModel, string processmethod = "", CancellationToken cancellationToken = default)
            => SendAsync<TResponse>(HttpMethod.Post, apiPath, JsonContent(requestModel), processmethod, cancellationToken);

        public Task<TResponse> PostDataAsync<TRequest, TResponse>(string apiPath, MultipartFormDataContent formDataContent, string processmethod = "", CancellationToken cancellationToken = default)
            => SendAsync<TResponse>(HttpMethod.Post, apiPath, formDataContent, processmethod, cancellationToken);

        public async Task<bool> PutAsync<TRequest>(string apiPath, TRequest requestModel, string processmethod = "", CancellationToken cancellationToken = default)
        {
            using var response = await SendAsync(HttpMethod.Put, apiPath, JsonContent(requestModel), processmethod, cancellationToken);
            return true;
        }

        public Task<TResponse> PutAsync<TRequest, TResponse>(string apiPath, TRequest requestModel, string processmethod = "", CancellationToken cancellationToken = default)
            => SendAsync<TResponse>(HttpMethod.Put, apiPath, JsonContent(requestModel), processmethod, cancellationToken);

        public async Task DeleteAsync<TRequest>(string apiPath, TRequest requestModel, string processmethod = "", CancellationToken cancellationToken = default)
        {
            using var response = await SendAsync(HttpMethod.Delete, apiPath, JsonContent(requestModel), processmethod, cancellationToken);
        }

        public Task<TResponse> DeleteAsync<TResponse>(string apiPath, string processmethod = "", CancellationToken cancellationToken = default) where TResponse : new()
            => SendAsync<TResponse>(HttpMethod.Delete, apiPath, null, processmethod, cancellationToken);

        public Task<TResponse> DeleteAsync<TRequest, TResponse>(string apiPath, TRequest requestModel, string processmethod = "", CancellationToken cancellationToken = default) where TResponse : new()
            => SendAsync<TResponse>(HttpMethod.Delete, apiPath, JsonContent(requestModel), processmethod, cancellationToken);

        /// <summary>
        /// A null content sends no body; the answer comes back as its raw string, with no JSON
        /// reading.
        /// </summary>
        public async Task<string?> GetResponseAsync(string apiPath, HttpMethod httpMethod, string? content = null, string processmethod = "", CancellationToken cancellationToken = default)
        {
            var body = content is null ? null : new StringContent(content, Encoding.UTF8, "application/json");
            using var response = await SendAsync(httpMethod, apiPath, body, processmethod, cancellationToken);
            return await response.Content.ReadAsStringAsync(cancellationToken);
        }

        /// <summary>
        /// A string model is sent unchanged, so JSON that is already serialized is not wrapped in
        /// quotes a second time.
        /// </summary>
        private static StringContent JsonContent<TRequest>(TRequest requestModel)
            => new(requestModel is string text ? text : JsonConvert.SerializeObject(requestModel), Encoding.UTF8, "application/json");

        /// <summary>
        /// A string answer is handed back as it came; anything else is read as JSON, and an empty
        /// answer gives the type's default.
        /// </summary>
        private async Task<TResponse> SendAsync<TResponse>(HttpMethod method, string apiPath, HttpContent? content, string processmethod, CancellationToken cancellationToken)
        {
            using var response = await SendAsync(method, apiPath, content, processmethod, cancellationToken);
            var body = await response.Content.ReadAsStringAsync(cancellationToken);
            // When the caller asks for a string it gets the raw body, which avoids a JSON parse
            // that would fail on plain text.
            if (typeof(TResponse) == typeof(string))
            {
                return (TResponse)(object)body;
            }
            return JsonConvert.DeserializeObject<TResponse>(body);
        }

        private async Task<HttpResponseMessage> SendAsync(HttpMethod method, string apiPath, HttpContent? content, string processmethod, CancellationToken cancellationToken)
        {
            // The check runs first, so an expired session throws before any token is fetched or
            // any network call is made.
            await CheckForceLogoutAsync();
            var request = new HttpRequestMessage(method, new Uri(new Uri(await GetBaseUrlData()), apiPath)) { Content = content };
            // With no token the request still goes out, just without an Authorization header.
            var token = await _authenticationService.GetAccessTokenAsync();
            if (!string.IsNullOrEmpty(token))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }
            // The request builds a fresh copy, so these per-call values never land in _headers.
            var headers = new Dictionary<string, string>(_headers)
            {
                ["Accept-Language"] = AcceptLanguage,
                ["DeviceId"] = DeviceId,
                ["CountryCode"] = await _getUserDetailSql.GetCountryCodeAsync(),
                ["ProcessMethod"] = processmethod,
            };
            // Empty values are skipped; for example, the default processmethod "" means no
            // ProcessMethod header is sent.
            foreach (var header in headers.Where(h => !string.IsNullOrEmpty(h.Value)))
            {
                // Adding without validation stops the header parser from rejecting values that
                // don't match its expected format.
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            // Timeouts and cancellation come out of here as their own exceptions, without the
            // status handling below.
            var response = await HttpClient.SendAsync(request, cancellationToken);
            if (LogRestCall)
            {
                _logger.Log($"{method} {apiPath}: {(int)response.StatusCode}", nameof(RestApiClient));
            }
            if (response.IsSuccessStatusCode)
            {
                return response;
            }

            // The error body is read before the response is disposed; StatusCode is still read
            // afterwards for the choice of exception.
            var error = await response.Content.ReadAsStringAsync(cancellationToken);
            response.Dispose();
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new ServiceAuthenticationException(error);
            }
            // A body that is not JSON, or is empty, leaves customError null, so Type and TypeCode
            // are passed as empty strings.
            CustomError? customError = null;
            try
            {
                customError = JsonConvert.DeserializeObject<CustomError>(error);
            }
            catch (JsonException)
            {
            }
            throw new CustomHttpRequestException(response.StatusCode, error, null, customError?.Type ?? string.Empty, customError?.TypeCode ?? string.Empty);
        }

        /// <summary>
        /// The selected country's force-logout rule: once its interval (ForceLogoutType "D", "H" or
        /// "M", as the cache periods) has passed since LoginedDateTime, the session is over.
        /// </summary>
        private async Task CheckForceLogoutAsync()
        {
            var forceLogout = await _getUserDetailSql.GetForceLogoutConfigData();
            // No rule, a non-numeric interval, or a login time that can't be parsed all skip the
            // check, and the call goes ahead.
            if (forceLogout is null || !int.TryParse(forceLogout.ForceLogoutInterval, out var interval) || !DateTime.TryParse(LoginedDateTime, out var loginedAt))
            {
                return;
            }
            // An unrecognised type gives DateTime.MaxValue, so that rule never logs the user out.
            // For example, a login at 10:00 with the hours type and an interval of 8 ends the
            // session at 18:00.
            var endOfSession = forceLogout.ForceLogoutType switch
            {
                CachePeriodType.Days => loginedAt.AddDays(interval),
                CachePeriodType.Hours => loginedAt.AddHours(interval),
                CachePeriodType.Minutes => loginedAt.AddMinutes(interval),
                _ => DateTime.MaxValue
            };
            // Both sides are local times without a zone, so the comparison assumes LoginedDateTime
            // was written in device-local time.
            if (DateTime.Now > endOfSession)
            {
                // The same exception type as a 401 is thrown, so callers handle a forced logout
                // the way they handle a rejected token.
                throw new ServiceAuthenticationException("Force Logout");
            }
        }
    }
}
