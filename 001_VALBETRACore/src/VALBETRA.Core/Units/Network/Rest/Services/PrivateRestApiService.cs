using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Extensions;
using VALBETRA.Core.Units.Network.Interfaces;
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.Network.Rest.Interfaces;

namespace VALBETRA.Core.Units.Network.Rest.Services
{
    /// <summary>
    /// Calls the backend with the session's token; when the server refuses the token it is renewed and the call made once more.
    /// </summary>
    public class PrivateRestApiService : IPrivateRestApiService
    {
        private readonly IRestClientService _restClientService;
        private readonly ITokenService _tokenService;

        public PrivateRestApiService(IRestClientService restClientService, ITokenService tokenService)
        {
            _restClientService = restClientService;
            _tokenService = tokenService;
        }

        public string ApiVersion => string.Empty;

        public async Task<TryApiResult<TResponse>> TryGetAsync<TResponse>(string url, string apiVersion = "")
            where TResponse : class =>
            (await SendAsync(headers => _restClientService.GetAsync<TResponse>(url, headers))).ToApiResult();

        public Task<TryApiResult<TResponse>> TryPostAsync<TRequest, TResponse>(TRequest request, string url,
            string apiVersion = "") where TResponse : class =>
            TryPostAsync<TRequest, TResponse>(request, url, CancellationToken.None, apiVersion);

        public async Task<TryApiResult<TResponse>> TryPostAsync<TRequest, TResponse>(TRequest request, string url,
            CancellationToken cancellationToken, string apiVersion = "") where TResponse : class =>
            (await SendAsync(headers =>
                _restClientService.PostAsync<TRequest, TResponse>(request, url, headers, null, cancellationToken)))
           .ToApiResult();

        public async Task<TryApiResult<ResponseStatus>> TryPostAsync<TRequest>(TRequest request, string url,
            string apiVersion = "") =>
            (await SendAsync(headers => _restClientService.PostAsync<TRequest, object>(request, url, headers)))
           .ToStatusResult();

        public async Task<TryApiResult<ResponseStatus>> TryPutAsync<TRequest>(TRequest request, string url,
            string apiVersion = "") =>
            (await SendAsync(headers => _restClientService.PutAsync<TRequest, object>(request, url, headers)))
           .ToStatusResult();

        public async Task<TryApiResult<TResponse>> TryPutAsync<TRequest, TResponse>(TRequest request, string url,
            string apiVersion = "") where TResponse : class =>
            (await SendAsync(headers => _restClientService.PutAsync<TRequest, TResponse>(request, url, headers)))
           .ToApiResult();

        public async Task<TryApiResult<ResponseStatus>> TryDeleteAsync<TRequest>(TRequest request, string url,
            string apiVersion = "") =>
            (await SendAsync(headers => _restClientService.DeleteAsync<TRequest, object>(request, url, headers)))
           .ToStatusResult();

        public async Task<TryApiResult<TResponse>> TryDeleteAsync<TRequest, TResponse>(TRequest request,
            string url, string apiVersion = "") where TResponse : class =>
            (await SendAsync(headers => _restClientService.DeleteAsync<TRequest, TResponse>(request, url, headers)))
           .ToApiResult();

        private async Task<TryHttpResult<TResponse>> SendAsync<TResponse>(
            Func<Dictionary<string, string>, Task<TryHttpResult<TResponse>>> send)
        {
            TryResult<JWToken> token = await _tokenService.RefreshToken().ConfigureAwait(false);
            if (!token.OperationSucceeded)
                return TryHttpResult.Unsucceed<TResponse>(HttpStatusCode.Unauthorized.GetStatusText(), null, HttpStatusCode.Unauthorized);

            TryHttpResult<TResponse> result = await send(token.Result.GetServerHeaders()).ConfigureAwait(false);
            if (result.StatusCode != HttpStatusCode.Unauthorized)
                return result;

            await _tokenService.RefreshAccessToken().ConfigureAwait(false);
            token = await _tokenService.RefreshToken().ConfigureAwait(false);
            if (!token.OperationSucceeded)
                return result;

            return await send(token.Result.GetServerHeaders()).ConfigureAwait(false);
        }
    }
}
