/*
 * Factory helpers for TryApiResult<TResult>. Create wraps any outcome, and Unsucceed builds a
 * failure whose payload is default(TResult). Both default the error key to an empty string and the
 * status code to the zero enum value.
 */
using System.Net;

namespace VALBETRA.Core.Common.Models
{
    public static class TryApiResult
    {
        public static TryApiResult<TResult> Create<TResult>(
            bool operationSucceeded,
            TResult result,
            string errorKey = "",
            HttpStatusCode statusCode = default)
        {
            return new TryApiResult<TResult>(operationSucceeded, result, errorKey, statusCode);
        }

        public static TryApiResult<TResult> Unsucceed<TResult>(string errorKey = "", HttpStatusCode statusCode = default)
        {
            return new TryApiResult<TResult>(false, default, errorKey, statusCode);
        }
    }
}
