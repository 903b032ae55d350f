/*
 * Exposes current connectivity and a Connected event with Xamarin.Essentials change arguments.
 */
using System;
using Xamarin.Essentials;

namespace VALBETRA.Core.Common.Interfaces
{
    public interface IConnectivityService
    {
        bool IsConnected { get; }
        event EventHandler<ConnectivityChangedEventArgs> Connected;
    }
}
