/*
 * Builds results that carry a success flag, a result value and an optional message. Create passes
 * all three through to the TryDetailResult constructor, and Unsucceed builds a failed result with
 * no value.
 */
namespace VALBETRA.Core.Common.Models
{
    public static class TryDetailResult
    {
        public static TryDetailResult<TResult> Create<TResult>(
            bool operationSucceeded,
            TResult result,
            string message = null) =>
            new TryDetailResult<TResult>(operationSucceeded, result, message);

        /// <summary>
        /// The result is default(TResult): null for reference types and zero or false for value
        /// types.
        /// </summary>
        public static TryDetailResult<TResult> Unsucceed<TResult>(string message = null) =>
            new TryDetailResult<TResult>(false, default, message);
    }

    /// <summary>
    /// A result that also says why an operation failed.
    /// </summary>
    public class TryDetailResult<TResult> : TryResult<TResult>
    {
        public TryDetailResult(bool operationSucceeded, TResult result, string message = null)
            : base(operationSucceeded, result)
        {
            Message = message;
        }

        /// <summary>
        /// Settable only inside the class, so it stays as the constructor set it; it is null when
        /// no message was given.
        /// </summary>
        public string Message { get; private set; }
    }
}
