/*
 * Decides whether a version needs a critical update. The first time one is found, it navigates to
 * the version screen with the update marked critical.
 */
namespace VALBETRA.Core.Common.Services
{
	using System.Threading.Tasks;
	using VALBETRA.Core.Common.Interfaces;
	using VALBETRA.Core.PlatformAbstractions;
	using VALBETRA.Core.ViewModels.Abstract;
	using VALBETRA.Core.ViewModels.Notifications;
	using MvvmCross.Navigation;

	public class ApplicationUpdateService : IApplicationUpdateService
	{
		private readonly IMvxNavigationService _navigationService;
		private readonly IPlatformService _platformService;

		/// <summary>
		/// Once set it is never cleared here. Every later call returns true without checking the
		/// version or navigating again.
		/// </summary>
		private bool _isUpdating;

		public ApplicationUpdateService(IMvxNavigationService navigationService, IPlatformService platformService)
		{
			_navigationService = navigationService;
			_platformService = platformService;
		}

		public async Task<bool> NeedCriticalVersionUpdate(string version)
		{
			if (_isUpdating)
			{
				return true;
			}

			if (!_platformService.IsNewVersion(version))
			{
				return false;
			}

			_isUpdating = true;

			await _navigationService.Navigate<VersionViewModel, ViewModelParameter>(new ViewModelParameter(new Units.Notifications.Models.ViewModelParameters.VersionViewModelParameter
			{
				Version = version,
				Critical = true
			}));

			return true;
		}
	}
}
