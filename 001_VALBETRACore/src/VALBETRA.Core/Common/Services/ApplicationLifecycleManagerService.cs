/*
 * Keeps the socket connection and device synchronization in step with app lifecycle and network
 * changes. Resume and ResumeIfNotOpened do nothing when the authorization status is Unauthorized
 * or DeviceExpired. Otherwise they run device synchronization and socket opening together, then
 * subscribe to socket reconnects. Pause closes the socket through the background task service and
 * then unsubscribes. Connectivity changes call Resume or Pause automatically.
 */
namespace VALBETRA.Core.Common.Services
{
	using System.Threading.Tasks;
	using VALBETRA.Core.Common.Interfaces;
	using VALBETRA.Core.PlatformAbstractions;
	using VALBETRA.Core.Units.Network.Enums;
	using VALBETRA.Core.Units.Network.Interfaces;
	using Xamarin.Essentials;

	internal class ApplicationLifecycleManagerService : IApplicationLifecycleManagerService
	{
		private readonly ISocketAdapterService _socketAdapterService;
		private readonly IApplicationAuthorizationStatusService _applicationAuthStatusService;
		private readonly IBackgroundTaskService _backgroundService;
		private readonly ISynchronizeService _synchronizeService;

		public ApplicationLifecycleManagerService(
			IBackgroundTaskService backgroundService,
			ISocketAdapterService socketAdapterService,
			IApplicationAuthorizationStatusService iApplicationAuthStatusService,
			IConnectivityService iConnectivityService,
			ISynchronizeService synchronizeService)
		{
			_backgroundService = backgroundService;
			_socketAdapterService = socketAdapterService;
			_applicationAuthStatusService = iApplicationAuthStatusService;
			_synchronizeService = synchronizeService;

			// Subscribed in the constructor, so connectivity events reach this instance as soon as
			// it is built.
			iConnectivityService.Connected += Connected;
		}

		public async Task<bool> Resume()
		{
			if (_applicationAuthStatusService.Status is AuthStatus.Unauthorized or AuthStatus.DeviceExpired)
			{
				return false;
			}

			// Both tasks start together. WhenAll waits for both and rethrows if either fails, and
			// in that case the reconnect subscription below is not made.
			await Task.WhenAll(
				_synchronizeService.SynchronizeDevice(),
				_socketAdapterService.OpenAsync()
			);

			_synchronizeService.SubscribeSocketReconnect();

			return true;
		}

		public async Task<bool> ResumeIfNotOpened()
		{
			if (_applicationAuthStatusService.Status is AuthStatus.Unauthorized or AuthStatus.DeviceExpired)
			{
				return false;
			}

			// Returns false both when the socket is already open and when the app is unauthorized,
			// so the result alone does not tell the two apart.
			if (_socketAdapterService.IsOpened)
			{
				return false;
			}

			await Task.WhenAll(
				_synchronizeService.SynchronizeDevice(),
				_socketAdapterService.OpenAsync()
			);

			_synchronizeService.SubscribeSocketReconnect();

			return true;
		}

		public async Task Pause()
		{
			await _backgroundService.RunTaskInBackground(
				_socketAdapterService.CloseAsync
			);

			_synchronizeService.UnsubscribeSocketReconnect();
		}

		/// <summary>
		/// Declared async void because it is an event handler, so the code that raises the event
		/// cannot await Resume or Pause or observe their exceptions.
		/// </summary>
		private async void Connected(object sender, ConnectivityChangedEventArgs e)
		{
			if (_applicationAuthStatusService.Status is AuthStatus.Unauthorized or AuthStatus.DeviceExpired)
			{
				return;
			}

			// Only full Internet access counts as connected. Any other NetworkAccess value, such
			// as ConstrainedInternet or None, leads to Pause.
			if (e.NetworkAccess == NetworkAccess.Internet)
			{
				await Resume().ConfigureAwait(false);
			}
			else
			{
				await Pause().ConfigureAwait(false);
			}
		}
	}
}
