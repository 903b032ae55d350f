// Replacement of the MvvmCross package, written for this project: raised when the container cannot build a type.
using System;

namespace MvvmCross.IoC
{
    public class MvxIoCResolveException : Exception
    {
        public MvxIoCResolveException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }
}
