/*
 * Adds header-carrying forms of POST and GET to IRestApiService. The Dictionary<string, string> of
 * headers is required and comes before the optional apiVersion. Each method returns TryApiResult,
 * holding either a ResponseStatus or a typed result whose TResponse must be a reference type.
 */
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Network.Enums;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Network.Rest.Interfaces
{
    public interface IPublicRestApiService : IRestApiService
    {
        /// <summary>
        /// Status-only POST; TRequest is inferred from the request, so no type argument is needed.
        /// </summary>
        Task<TryApiResult<ResponseStatus>> TryPostAsync<TRequest>(TRequest request,
                                                                  string url,
                                                                  Dictionary<string, string> headers,
                                                                  string apiVersion = "");

        Task<TryApiResult<TResponse>> TryPostAsync<TRequest, TResponse>(TRequest request,
                                                                        string url,
                                                                        Dictionary<string, string> headers,
                                                                        string apiVersion = "") where TResponse : class;

        /// <summary>
        /// headers is the second argument here, where the inherited TryGetAsync takes apiVersion,
        /// so a string in that place picks the inherited form.
        /// </summary>
        Task<TryApiResult<TResponse>> TryGetAsync<TResponse>(string url,
                                                             Dictionary<string, string> headers,
                                                             string apiVersion = "") where TResponse : class;
    }
}
