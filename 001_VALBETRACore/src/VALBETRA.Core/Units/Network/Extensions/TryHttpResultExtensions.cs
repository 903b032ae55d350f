using System;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Network.Enums;

namespace VALBETRA.Core.Units.Network.Extensions
{
    public static class TryHttpResultExtensions
    {
        /// <summary>
        /// The API's view of an HTTP result: the server's error key (or the status text) when it failed.
        /// </summary>
        public static TryApiResult<TResult> ToApiResult<TResult>(this TryHttpResult<TResult> result) =>
            TryApiResult.Create(result.OperationSucceeded, result.Result,
                result.OperationSucceeded ? string.Empty : result.Status?.Message ?? result.Message ?? string.Empty,
                result.StatusCode);

        /// <summary>
        /// The result of a call whose answer has no body: the status it ended with.
        /// </summary>
        public static TryApiResult<ResponseStatus> ToStatusResult<TResult>(this TryHttpResult<TResult> result)
        {
            ResponseStatus status = result.OperationSucceeded ? ResponseStatus.Success
                : result.StatusCode == default ? ResponseStatus.Offline
                : Enum.IsDefined(typeof(ResponseStatus), (int)result.StatusCode) ? (ResponseStatus)(int)result.StatusCode
                : ResponseStatus.Unsucced;

            TryApiResult<TResult> apiResult = result.ToApiResult();
            return TryApiResult.Create(apiResult.OperationSucceeded, status, apiResult.ErrorKey, apiResult.StatusCode);
        }
    }
}
