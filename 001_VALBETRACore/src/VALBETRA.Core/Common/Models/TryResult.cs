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
}
