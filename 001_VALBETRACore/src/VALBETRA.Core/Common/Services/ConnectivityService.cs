/*
 * Wraps the Xamarin.Essentials connectivity API. It raises each connectivity change again as its
 * own Connected event, with this service as the sender, and reports whether Internet access is
 * available now.
 */
namespace VALBETRA.Core.Common.Services
{
	using System;
	using VALBETRA.Core.Common.Interfaces;
	using Microsoft.Extensions.Logging;

	using Xamarin.Essentials;

	internal class ConnectivityService : IConnectivityService
	{
		public event EventHandler<ConnectivityChangedEventArgs> Connected;

		public ConnectivityService()
		{
			Connectivity.ConnectivityChanged += ConnectivityChanged;
		}

		public bool IsConnected => Connectivity.NetworkAccess == NetworkAccess.Internet;

		private void ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
		{
			Connected?.Invoke(this, e);
		}
	}
}
