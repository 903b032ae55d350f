// Replacement of the MvvmCross package (Messenger plugin), written for this project: disposing the token
// ends the subscription; the token keeps a weakly held action alive.
using System;

namespace MvvmCross.Plugin.Messenger
{
    public sealed class MvxSubscriptionToken : IDisposable
    {
        private readonly Action _disposeMe;
        private readonly object[] _dependentObjects;

        public MvxSubscriptionToken(Guid id, Action disposeMe, params object[] dependentObjects)
        {
            Id = id;
            _disposeMe = disposeMe;
            _dependentObjects = dependentObjects;
        }

        public Guid Id { get; }

        public void Dispose()
        {
            _disposeMe();
            GC.KeepAlive(_dependentObjects);
        }
    }
}
