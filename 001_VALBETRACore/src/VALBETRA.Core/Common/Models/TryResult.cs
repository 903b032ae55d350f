/*
 * Base result hierarchy. Try records only whether an operation succeeded, and its parameterless
 * constructor means success. TryResult<TResult> adds a payload, and the static TryResult class
 * provides the factories. Both values are fixed once constructed.
 */
namespace VALBETRA.Core.Common.Models
{
    public class Try
    {
        public bool OperationSucceeded { get; }

        public Try() : this(true)
        {
        }

        public Try(bool operationSucceeded)
        {
            OperationSucceeded = operationSucceeded;
        }
    }

    public static class TryResult
    {
        public static TryResult<TResult> Create<TResult>(bool operationSucceeded, TResult result) =>
            new TryResult<TResult>(operationSucceeded, result);

        /// <summary>
        /// With no arguments the type must be given explicitly: TryResult.Unsucceed&lt;int&gt;()
        /// yields a failure whose Result is 0.
        /// </summary>
        public static TryResult<TResult> Unsucceed<TResult>() =>
            new TryResult<TResult>(false, default);
    }

    public class TryResult<TResult> : Try
    {
        public TryResult(bool operationSucceeded, TResult result = default) : base(operationSucceeded)
        {
            Result = result;
        }

        public TResult Result { get; private set; }
    }
}
