using System.Net.Http;
using System.Threading;

namespace CalreTix.BusinessLogic.Services.Interfaces
{
    /// <summary>
    /// IRestApiClient
    /// </summary>
    public interface IRestApiClient
    {
        /// <summary>
        /// Adds the HTTP header.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        void AddHttpHeader(string key, string value);

        /// <summary>
        /// This overload adds several headers in one call.
        /// </summary>
        void AddHttpHeader(IDictionary<string, string> headers);

        /// <summary>
        /// Returns a string through an async call.
        /// </summary>
        Task<string> GetBaseUrlData();

        /// <summary>
        /// Gets the raw asynchronous.
        /// </summary>
        /// <param name="apiPath">The API path.</param>
        /// <param name="processmethod">The processmethod.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task<byte[]> GetRawAsync(string apiPath, string processmethod = "", CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the asynchronous.
        /// </summary>
        /// <typeparam name="TResponse">The type of the response.</typeparam>
        /// <param name="apiPath">The API path.</param>
        /// <param name="processmethod">The processmethod.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task<TResponse> GetAsync<TResponse>(string apiPath, string processmethod = "", CancellationToken cancellationToken = default) where TResponse : new();

        /// <summary>
        /// Gets the asynchronous.
        /// </summary>
        /// <typeparam name="TRequest">The type of the request.</typeparam>
        /// <typeparam name="TResponse">The type of the response.</typeparam>
        /// <param name="apiPath">The API path.</param>
        /// <param name="requestModel">The request model.</param>
        /// <param name="processmethod">The processmethod.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task<TResponse> GetAsync<TRequest, TResponse>(string apiPath, TRequest requestModel, string processmethod = "", CancellationToken cancellationToken = default) where TResponse : new();

        /// <summary>
        /// Posts the asynchronous.
        /// </summary>
        /// <typeparam name="TRequest">The type of the request.</typeparam>
        /// <param name="apiPath">The API path.</param>
        /// <param name="requestModel">The request model.</param>
        /// <param name="processmethod">The processmethod.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task<bool> PostAsync<TRequest>(string apiPath, TRequest requestModel, string processmethod = "", CancellationToken cancellationToken = default);

        /// <summary>
        /// Posts the data asynchronous.
        /// </summary>
        /// <typeparam name="TRequest">The type of the request.</typeparam>
        /// <param name="apiPath">The API path.</param>
        /// <param name="formDataContent">Content of the form data.</param>
        /// <param name="processmethod">The processmethod.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task<bool> PostDataAsync<TRequest>(string apiPath, MultipartFormDataContent formDataContent, string processmethod = "", CancellationToken cancellationToken = default);

        /// <summary>
        /// Posts the asynchronous.
        /// </summary>
        /// <typeparam name="TRequest">The type of the request.</typeparam>
        /// <typeparam name="TResponse">The type of the response.</typeparam>
        /// <param name="apiPath">The API path.</param>
        /// <param name="requestModel">The request model.</param>
        /// <param name="processmethod">The processmethod.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task<TResponse> PostAsync<TRequest, TResponse>(string apiPath, TRequest requestModel, string processmethod = "", CancellationToken cancellationToken = default);

        /// <summary>
        /// Posts the data asynchronous.
        /// </summary>
        /// <typeparam name="TRequest">The type of the request.</typeparam>
        /// <typeparam name="TResponse">The type of the response.</typeparam>
        /// <param name="apiPath">The API path.</param>
        /// <param name="formDataContent">Content of the form data.</param>
        /// <param name="processmethod">The processmethod.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task<TResponse> PostDataAsync<TRequest, TResponse>(string apiPath, MultipartFormDataContent formDataContent, string processmethod = "", CancellationToken cancellationToken = default);

        /// <summary>
        /// Puts the asynchronous.
        /// </summary>
        /// <typeparam name="TRequest">The type of the request.</typeparam>
        /// <param name="apiPath">The API path.</param>
        /// <param name="requestModel">The request model.</param>
        /// <param name="processmethod">The processmethod.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task<bool> PutAsync<TRequest>(string apiPath, TRequest requestModel, string processmethod = "", CancellationToken cancellationToken = default);

        /// <summary>
        /// Puts the asynchronous.
        /// </summary>
        /// <typeparam name="TRequest">The type of the request.</typeparam>
        /// <typeparam name="TResponse">The type of the response.</typeparam>
        /// <param name="apiPath">The API path.</param>
        /// <param name="requestModel">The request model.</param>
        /// <param name="processmethod">The processmethod.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task<TResponse> PutAsync<TRequest, TResponse>(string apiPath, TRequest requestModel, string processmethod = "", CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes the asynchronous.
        /// </summary>
        /// <typeparam name="TRequest">The type of the request.</typeparam>
        /// <param name="apiPath">The API path.</param>
        /// <param name="requestModel">The request model.</param>
        /// <param name="processmethod">The processmethod.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task DeleteAsync<TRequest>(string apiPath, TRequest requestModel, string processmethod = "", CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes the asynchronous.
        /// </summary>
        /// <typeparam name="TResponse">The type of the response.</typeparam>
        /// <param name="apiPath">The API path.</param>
        /// <param name="processmethod">The processmethod.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task<TResponse> DeleteAsync<TResponse>(string apiPath, string processmethod = "", CancellationToken cancellationToken = default) where TResponse : new();

        /// <summary>
        /// Deletes the asynchronous.
        /// </summary>
        /// <typeparam name="TRequest">The type of the request.</typeparam>
        /// <typeparam name="TResponse">The type of the response.</typeparam>
        /// <param name="apiPath">The API path.</param>
        /// <param name="requestModel">The request model.</param>
        /// <param name="processmethod">The processmethod.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task<TResponse> DeleteAsync<TRequest, TResponse>(string apiPath, TRequest requestModel, string processmethod = "", CancellationToken cancellationToken = default) where TResponse : new();

        /// <summary>
        /// Gets the response asynchronous.
        /// </summary>
        /// <param name="apiPath">The API path.</param>
        /// <param name="httpMethod">The HTTP method.</param>
        /// <param name="content">The content.</param>
        /// <param name="processmethod">The processmethod.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task<string?> GetResponseAsync(string apiPath, HttpMethod httpMethod, string? content = null, string processmethod = "", CancellationToken cancellationToken = default);
    }
}
