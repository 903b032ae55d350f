/*
 * Result wrapper for HTTP calls that adds a ServerStatus object and the HTTP status code to the
 * success flag, payload and message handled by TryDetailResult. The static TryHttpResult class
 * offers Create and Unsucceed shortcuts with the same defaults as the constructor.
 */
using System.Net;
using VALBETRA.Core.Units.Network.Models;

namespace VALBETRA.Core.Common.Models
{
    public static class TryHttpResult
    {
        public static TryHttpResult<TResult> Create<TResult>(
            bool operationSucceeded,
            TResult result,
            string message = null,
            ServerStatus status = null,
            HttpStatusCode statusCode = default)
        {
            return new TryHttpResult<TResult>(operationSucceeded, result, message, status, statusCode);
        }

        public static TryHttpResult<TResult> Unsucceed<TResult>(string message = null, ServerStatus status = null,
            HttpStatusCode statusCode = default)
        {
            // A failure carries default(TResult), so reference payloads are null and value
            // payloads are zero.
            return new TryHttpResult<TResult>(false, default, message, status, statusCode);
        }
    }

    public class TryHttpResult<TResult> : TryDetailResult<TResult>
    {
        /// <summary>
        /// The message is passed to the base class. Unlike in TryApiResult, Status and StatusCode
        /// here cannot change after construction.
        /// </summary>
        public TryHttpResult(bool operationSucceeded, TResult result, string message = null,
            ServerStatus status = null, HttpStatusCode statusCode = default) : base(operationSucceeded, result,
            message)
        {
            Status = status;
            StatusCode = statusCode;
        }

        public ServerStatus Status { get; private set; }
        public HttpStatusCode StatusCode { get; private set; }
    }
}
