/*
 * Exception for an unregistered service key, whose message is built from the key name each time it
 * is read.
 */
using System;
namespace VALBETRA.Core.Common.Exceptions
{
    /// <summary>
    /// Service locator key not found exception.
    /// </summary>
    public class ServiceLocatorKeyNotFoundException : Exception
    {
        #region -- Private fields --

        private string _keyName;

        #endregion

        #region -- Ctor --

        public ServiceLocatorKeyNotFoundException(string keyName)
        {
            _keyName = keyName;
        }

        #endregion

        #region -- Overrides --

        /// <inheritdoc />
        public override string Message
        {
            // A key of "IFoo" gives "IFoo service is not registered"; a null key leaves just "
            // service is not registered".
            get => $"{_keyName} service is not registered";
        }

        #endregion
    }
}
