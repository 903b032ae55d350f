/*
 * TryResult that also carries an error key, fixed after construction, and an HTTP status code that
 * callers can still overwrite through its public setter.
 */
using System.Net;

namespace VALBETRA.Core.Common.Models
{
    public class TryApiResult<TResult> : TryResult<TResult>
    {
        public TryApiResult(
            bool operationSucceeded,
            TResult result,
            string errorKey,
            HttpStatusCode statusCode)
            : base(operationSucceeded, result)
        {
            ErrorKey = errorKey;
            StatusCode = statusCode;
        }

        public string ErrorKey { get; private set; }
        public HttpStatusCode StatusCode { get; set; }
    }
}
