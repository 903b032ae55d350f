using System;

namespace VALBETRA.Core.Units.Messenger.Exceptions
{
    /// <summary>
    /// A message could not go out because no network is available; the message is marked failed and can be resent.
    /// </summary>
    public class NetworkSelectionException : Exception
    {
        public NetworkSelectionException()
        {
        }

        public NetworkSelectionException(string message) : base(message)
        {
        }
    }
}
