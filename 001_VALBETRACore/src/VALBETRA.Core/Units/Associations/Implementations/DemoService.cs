/*
 * Wraps the demo API so that joining, leaving and hiding demo associations also refresh local
 * state. Each call forwards to the API and, on failure, returns the API's success flag and error
 * key unchanged. On success, join and leave request a forced resync of user addresses. Hiding
 * instead updates the profile and raises an apartments refresh notification. CanAddDemo answers
 * from the associations already loaded and never calls the API.
 */
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;

namespace VALBETRA.Core.Units.Associations.Implementations
{
    public class DemoService : IDemoService
    {
        private readonly IDemoApiService _demoApiService;
        private readonly IProfileService _profileService;
        private readonly IInternalNotificationHubService _internalNotificationHubService;
        private readonly IUserAddressService _userAddressService;

        public DemoService(
            IDemoApiService demoApiService,
            IProfileService profileService,
            IInternalNotificationHubService internalNotificationHubService,
            IUserAddressService userAddressService)
        {
            _demoApiService = demoApiService;
            _profileService = profileService;
            _internalNotificationHubService = internalNotificationHubService;
            _userAddressService = userAddressService;
        }

        /// <summary>
        /// On success the result still carries the response's ErrorKey rather than an empty string.
        /// </summary>
        public async Task<TryResult<string>> JoinDemo(AssociationsType associationsType)
        {
            var response = await _demoApiService.JoinDemo(associationsType);

            if (response.OperationSucceeded == false)
            {
                return TryResult.Create(response.OperationSucceeded, response.ErrorKey);
            }

            // A forced sync brings Associations up to date with the joined demo, and CanAddDemo
            // reads that list.
            _userAddressService.SyncUserAddresses(true);
            return TryResult.Create(response.OperationSucceeded, response.ErrorKey);
        }

        public async Task<TryResult<string>> LeaveDemo(AssociationsType associationsType)
        {
            var response = await _demoApiService.LeaveDemo(associationsType);

            if (response.OperationSucceeded == false)
            {
                return TryResult.Create(response.OperationSucceeded, response.ErrorKey);
            }

            _userAddressService.SyncUserAddresses(true);
            return TryResult.Create(response.OperationSucceeded, response.ErrorKey);
        }

        /// <summary>
        /// Allows a demo only when no loaded association is a demo of the requested type. Example:
        /// with one demo association of type A loaded, type A gives false and type B gives true. A
        /// null or empty list gives true.
        /// </summary>
        public bool CanAddDemo(AssociationsType associationsType)
        {
            var associations = _userAddressService.Associations;
            if (associations is null || associations.Any() == false)
            {
                return true;
            }

            if (associations.Any(x => x.Demo && x.Type == associationsType) == false)
            {
                return true;
            }

            return false;
        }

        public async Task<TryResult<string>> HideDemo()
        {
            var response = await _demoApiService.HideDemo();

            if (response.OperationSucceeded == false)
            {
                return TryResult.Create(response.OperationSucceeded, response.ErrorKey);
            }

            // The profile changes only after the server has confirmed the hide, and listeners are
            // then told to reload apartments.
            _profileService.HideDemo();
            _internalNotificationHubService.RefreshApartments();

            return TryResult.Create(response.OperationSucceeded, response.ErrorKey);
        }
    }
}
