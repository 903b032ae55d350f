/*
 * Tracks whether the application is authorized and ties that state to opening and closing the
 * socket adapter. Initialize and LogoutAsync take the same one-slot semaphore, so they never run
 * at the same time and Status changes one call at a time.
 */
namespace VALBETRA.Core.Common.Services
{
	using System;
	using System.Threading.Tasks;
	using VALBETRA.Core.Common.Interfaces;
	using Microsoft.Extensions.Logging;
	using System.Threading;
	using VALBETRA.Core.Units.Network.Enums;
	using VALBETRA.Core.Units.Network.Interfaces;

	internal class ApplicationAuthorizationService : IApplicationAuthorizationService, IApplicationAuthorizationStatusService
	{
		private readonly ILogger<ApplicationAuthorizationService> _logger;
		private readonly ISocketAdapterService _socketAdapterService;
		/// <summary>
		/// One-slot gate shared by Initialize and LogoutAsync. Both release it in finally, so an
		/// exception does not leave it held.
		/// </summary>
		private readonly SemaphoreSlim _blocker = new SemaphoreSlim(1, 1);

		public AuthStatus Status { get; private set; } = AuthStatus.Unauthorized;

		public ApplicationAuthorizationService(ILogger<ApplicationAuthorizationService> logger, ISocketAdapterService iSocketAdapterService)
		{
			_logger = logger;
			_socketAdapterService = iSocketAdapterService;
		}

		public async Task<bool> Initialize()
		{
			await _blocker.WaitAsync().ConfigureAwait(false);

			try
			{
				if (Status == AuthStatus.Authorized)
				{
					return true;
				}

				// Status becomes Authorized before the socket opens. It falls back to Disconnected
				// if OpenAsync returns false or throws, and a later Initialize then tries again
				// because only Authorized returns early.
				Status = AuthStatus.Authorized;

				if (!await _socketAdapterService.OpenAsync().ConfigureAwait(false))
				{
					Status = AuthStatus.Disconnected;

					return false;
				}

				return true;
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, nameof(Initialize));
				Status = AuthStatus.Disconnected;

				return false;
			}
			finally
			{
				_blocker.Release();
			}
		}

		public async Task LogoutAsync()
		{
			await _blocker.WaitAsync().ConfigureAwait(false);

			try
			{
				if (Status == AuthStatus.Unauthorized)
				{
					return;
				}

				await _socketAdapterService.CloseAsync();
			}
			catch (Exception e)
			{
				_logger.LogError(e, nameof(LogoutAsync));
			}
			finally
			{
				// Runs on every path, including the early return and a failed close, so Status
				// always ends as Unauthorized.
				Status = AuthStatus.Unauthorized;
				_blocker.Release();
			}
		}
	}
}
