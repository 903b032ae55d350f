/*
 * UI-facing result types that stand apart from the Try hierarchy. TryResultUI holds a success flag
 * and payload that are fixed once built. The two TryDetailResultUI variants add a public, writable
 * ErrorMessage field, typed either as string or as a caller-chosen TMessage. The static class
 * supplies the Create and Unsucceed factories.
 */
namespace VALBETRA.Core.Common.Models
{
    public static class TryDetailResultUI
    {
        public static TryDetailResultUI<TResult> Create<TResult>(
            bool operationSucceeded,
            TResult result,
            string message = null) =>
            new TryDetailResultUI<TResult>(operationSucceeded, result, message);

        /// <summary>
        /// Unsucceed only builds the string-message variant, with default(TResult) as the payload.
        /// </summary>
        public static TryDetailResultUI<TResult> Unsucceed<TResult>(string message = null) =>
            new TryDetailResultUI<TResult>(false, default, message);

        /// <summary>
        /// When the message is a string, overload resolution picks the Create above, because string
        /// is more specific than TMessage. Give the type arguments explicitly to get the
        /// two-parameter type with a string message.
        /// </summary>
        public static TryDetailResultUI<TResult, TMessage> Create<TResult, TMessage>(
            bool operationSucceeded,
            TResult result,
            TMessage message) =>
            new TryDetailResultUI<TResult, TMessage>(operationSucceeded, result, message);
    }

    public class TryResultUI<TResult>
    {
        public bool OperationSucceeded { get; private set; }
        public TResult Result { get; private set; }

        /// <summary>
        /// Result defaults to default(TResult), so a failure can be built from the flag alone.
        /// </summary>
        public TryResultUI(bool operationSucceeded, TResult result = default)
        {
            OperationSucceeded = operationSucceeded;
            Result = result;
        }
    }

    public class TryDetailResultUI<TResult, TMessage> : TryResultUI<TResult>
    {
        public TMessage ErrorMessage;

        public TryDetailResultUI(bool operationSucceeded, TResult result, TMessage message)
            : base(operationSucceeded, result)
        {
            ErrorMessage = message;
        }
    }

    public class TryDetailResultUI<TResult> : TryResultUI<TResult>
    {
        public string ErrorMessage;

        public TryDetailResultUI(bool operationSucceeded, TResult result, string message = null)
            : base(operationSucceeded, result)
        {
            ErrorMessage = message;
        }
    }
}
