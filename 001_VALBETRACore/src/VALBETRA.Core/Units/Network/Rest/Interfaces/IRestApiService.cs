/*
 * Base REST contract: a read-only ApiVersion plus POST in typed and status-only forms and a typed
 * GET. Each call returns TryApiResult and takes an optional apiVersion argument.
 */
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Network.Enums;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Network.Rest.Interfaces
{
    public interface IRestApiService
    {
        string ApiVersion { get; }

        /// <summary>
        /// Typed POST; TResponse must be a reference type and cannot be inferred, so callers give
        /// both type arguments.
        /// </summary>
        Task<TryApiResult<TResponse>> TryPostAsync<TRequest, TResponse>(TRequest request,
                                                                        string url,
                                                                        string apiVersion = "") where TResponse : class;

        /// <summary>
        /// Status-only POST, callable without type arguments because TRequest comes from the
        /// request.
        /// </summary>
        Task<TryApiResult<ResponseStatus>> TryPostAsync<TRequest>(TRequest request,
                                                                  string url,
                                                                  string apiVersion = "");

        /// <summary>
        /// GET has no request body, so only TResponse is given.
        /// </summary>
        Task<TryApiResult<TResponse>> TryGetAsync<TResponse>(string url,
                                                             string apiVersion = "") where TResponse : class;
    }
}
