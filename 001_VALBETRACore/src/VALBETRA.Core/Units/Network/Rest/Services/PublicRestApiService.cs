/*
 * Adapts IRestClientService to the TryApiResult shape. Every overload ends in one of three methods
 * that call PostAsync or GetAsync and convert the outcome with ToStatusResult or ToApiResult. The
 * overloads without a headers argument pass null headers.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Extensions;
using VALBETRA.Core.Units.Network.Interfaces;
using VALBETRA.Core.Units.Network.Rest.Interfaces;

namespace VALBETRA.Core.Units.Network.Rest.Services
{
    /// <summary>
    /// Calls the backend without a session: sign-in, token renewal and the other public commands.
    /// </summary>
    public class PublicRestApiService : IPublicRestApiService
    {
        private readonly IRestClientService _restClientService;

        public PublicRestApiService(IRestClientService restClientService)
        {
            _restClientService = restClientService;
        }

        public string ApiVersion => string.Empty;

        /// <summary>
        /// The four arguments select the overload that takes headers, not this one, so this call
        /// forwards rather than recursing.
        /// </summary>
        public Task<TryApiResult<TResponse>> TryPostAsync<TRequest, TResponse>(TRequest request, string url,
            string apiVersion = "") where TResponse : class =>
            TryPostAsync<TRequest, TResponse>(request, url, null, apiVersion);

        /// <summary>
        /// The same forwarding applies to posts that expect no response model.
        /// </summary>
        public Task<TryApiResult<ResponseStatus>> TryPostAsync<TRequest>(TRequest request, string url,
            string apiVersion = "") =>
            TryPostAsync(request, url, null, apiVersion);

        public Task<TryApiResult<TResponse>> TryGetAsync<TResponse>(string url, string apiVersion = "")
            where TResponse : class =>
            TryGetAsync<TResponse>(url, null, apiVersion);

        /// <summary>
        /// Posts with object as the response type, so no body is bound to a model. ToStatusResult
        /// reduces the outcome to a ResponseStatus.
        /// </summary>
        public async Task<TryApiResult<ResponseStatus>> TryPostAsync<TRequest>(TRequest request, string url,
            Dictionary<string, string> headers, string apiVersion = "") =>
            (await _restClientService.PostAsync<TRequest, object>(request, url, headers).ConfigureAwait(false))
               .ToStatusResult();

        /// <summary>
        /// ConfigureAwait(false) lets the conversion run off the caller's synchronization context.
        /// </summary>
        public async Task<TryApiResult<TResponse>> TryPostAsync<TRequest, TResponse>(TRequest request, string url,
            Dictionary<string, string> headers, string apiVersion = "") where TResponse : class =>
            (await _restClientService.PostAsync<TRequest, TResponse>(request, url, headers).ConfigureAwait(false))
               .ToApiResult();

        /// <summary>
        /// A GET sends no request body, and headers may be null, as the shorter overload passes
        /// them.
        /// </summary>
        public async Task<TryApiResult<TResponse>> TryGetAsync<TResponse>(string url,
            Dictionary<string, string> headers, string apiVersion = "") where TResponse : class =>
            (await _restClientService.GetAsync<TResponse>(url, headers).ConfigureAwait(false)).ToApiResult();
    }
}
