/*
 * Handles login, logout and lifecycle calls by passing them to the authorization and lifecycle
 * services. Login gives every concurrent caller the same in-flight MakeLogin task. MakeLogin
 * stores success in _loggedIn, so later logins return true without calling Initialize. LogOut
 * clears both, so the next Login starts again.
 */
namespace VALBETRA.Core.Common.Services
{
	using System;
	using VALBETRA.Core.Common.Interfaces;
	using System.Threading.Tasks;
	using VALBETRA.Core.Units.Messenger.Services.Abstractions;
	using Microsoft.Extensions.Logging;

	public class ApplicationTokenCoreService : IApplicationTokenCoreService
	{
		private readonly IApplicationAuthorizationService _applicationAuthorizationService;
		private readonly IApplicationLifecycleManagerService _applicationLifecycleManagerService;
		private readonly IMessageLocalStatusService _messageLocalStatusService;
		private readonly ILogger<ApplicationTokenCoreService> _logger;
		private bool _loggedIn = false;
		private Task<bool> _loginTask;

		public ApplicationTokenCoreService(
			IApplicationAuthorizationService applicationAuthorizationService,
			IApplicationLifecycleManagerService applicationLifecycleManagerService,
			IMessageLocalStatusService messageLocalStatusService,
			ILogger<ApplicationTokenCoreService> logger)
		{
			_applicationAuthorizationService = applicationAuthorizationService;
			_applicationLifecycleManagerService = applicationLifecycleManagerService;
			_messageLocalStatusService = messageLocalStatusService;
			_logger = logger;
		}

		public Task<bool> Login()
		{
			// True when no task exists yet (null?.IsCompleted is null, which is not equal to
			// false) or when the previous task has finished. A task that is still running is
			// handed to every caller.
			if (_loginTask?.IsCompleted != false)
			{
				_loginTask = MakeLogin();
			}

			return _loginTask;
		}

		public async Task<bool> MakeLogin()
		{
			if (_loggedIn)
			{
				return true;
			}

			try
			{
				// Failed messages are updated before authorization. If this throws, Initialize is
				// not called and false is returned after a warning is logged.
				await _messageLocalStatusService.UpdateFailedMessages();
				bool result = await _applicationAuthorizationService.Initialize().ConfigureAwait(false);

				// A false result leaves _loggedIn false, so the next Login tries again.
				return _loggedIn = result;
			}
			catch (Exception ex)
			{
				_logger.LogWarning(ex, nameof(MakeLogin));
			}

			return false;
		}

		public async Task LogOut()
		{
			await _applicationAuthorizationService.LogoutAsync();
			_loginTask = null;
			_loggedIn = false;
		}

		public Task Pause()
		{
			return _applicationLifecycleManagerService.Pause();
		}

		public async Task Resume()
		{
			await _applicationLifecycleManagerService.Resume();
		}

		public Task ResumeIfNotOpened()
		{
			return _applicationLifecycleManagerService.ResumeIfNotOpened();
		}
	}
}
