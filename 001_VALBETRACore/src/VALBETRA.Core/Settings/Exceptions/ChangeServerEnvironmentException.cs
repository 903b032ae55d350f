/*
 * Defines a parameterless ApplicationException subtype that carries no message or extra data.
 */
using System;

namespace VALBETRA.Core.Settings.Exceptions
{
    public class ChangeServerEnvironmentException : ApplicationException
    {
        public ChangeServerEnvironmentException()
        {
        }
    }
}
