// Replacement of the MvvmCross package (Messenger plugin), written for this project: disposing the token
// ends the subscription; the token keeps a weakly held action alive.
using System;

namespace MvvmCross.Plugin.Messenger
{
    public sealed class MvxSubscriptionToken : IDisposable
    {
        private readonly Action _disposeMe;
        private readonly object[] _dependentObjects;

        public MvxSubscriptionToken(Action disposeMe, params object[] dependentObjects)
        {
            _disposeMe = disposeMe;
            _dependentObjects = dependentObjects;
        }

        public void Dispose()
        {
            _disposeMe();
            GC.KeepAlive(_dependentObjects);
        }
    }
}
