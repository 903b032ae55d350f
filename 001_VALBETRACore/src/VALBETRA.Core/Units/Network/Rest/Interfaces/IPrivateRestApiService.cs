/*
 * Declares the REST calls beyond IRestApiService: PUT and DELETE, each in a status-only form
 * returning ResponseStatus and in a typed form, plus a POST that accepts a CancellationToken.
 * Every method returns TryApiResult and takes an optional apiVersion last. The typed forms require
 * TResponse to be a reference type.
 */
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Network.Enums;
using System.Threading;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Network.Rest.Interfaces
{
    public interface IPrivateRestApiService : IRestApiService
    {
        /// <summary>
        /// TRequest is inferred from the request argument, so this form can be called without type
        /// arguments; the typed overload needs both spelled out because TResponse cannot be
        /// inferred.
        /// </summary>
        Task<TryApiResult<ResponseStatus>> TryPutAsync<TRequest>(TRequest request,
                                                                 string url,
                                                                 string apiVersion = "");

        Task<TryApiResult<TResponse>> TryPutAsync<TRequest, TResponse>(TRequest request,
                                                                       string url,
                                                                       string apiVersion = "") where TResponse : class;

        /// <summary>
        /// Mirrors TryPutAsync: it returns status only, with TRequest inferred from the request.
        /// </summary>
        Task<TryApiResult<ResponseStatus>> TryDeleteAsync<TRequest>(TRequest request,
                                                                            string url,
                                                                            string apiVersion = "");

        Task<TryApiResult<TResponse>> TryDeleteAsync<TRequest, TResponse>(TRequest request,
                                                                          string url,
                                                                          string apiVersion = "") where TResponse : class;

        /// <summary>
        /// The token comes third, before apiVersion, so a CancellationToken in that place selects
        /// this overload and a string selects the inherited TryPostAsync.
        /// </summary>
        Task<TryApiResult<TResponse>> TryPostAsync<TRequest, TResponse>(TRequest request,
                                                                        string url,
                                                                        CancellationToken cancellationToken,
                                                                        string apiVersion = "") where TResponse : class;
    }
}
