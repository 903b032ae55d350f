/*
 * Changes the user's apartment memberships through the apartments and tenants APIs and keeps the
 * cached addresses in step. Each method makes one API call. On failure it returns false with the
 * API's ErrorKey. On success it runs SyncUserAddresses with its default arguments before returning
 * true. The sync result is not checked, so a success here only means the API accepted the change,
 * even if the refresh did not complete.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Interfaces;

namespace VALBETRA.Core.Units.Associations.Implementations
{
    public class UserApartmentsService : IUserApartmentsService
    {
        private readonly IApartmentsApiService _apartmentsApiService;
        private readonly ITenantsApiService _tenantsApiService;
        private readonly IUserAddressService _userAddressService;

        public UserApartmentsService(
            IApartmentsApiService apartmentsApiService,
            ITenantsApiService tenantsApiService,
            IUserAddressService userAddressService)
        {
            _apartmentsApiService = apartmentsApiService;
            _tenantsApiService = tenantsApiService;
            _userAddressService = userAddressService;
        }

        public async Task<TryResult<string>> AddApartment(string apartmentId, RoleInApartment role)
        {
            var operationResult = await _apartmentsApiService.AddToApartment(apartmentId, role);
            if (!operationResult.OperationSucceeded)
            {
                return TryResult.Create(false, operationResult.ErrorKey);
            }

            await _userAddressService.SyncUserAddresses();
            // On success the API result's ErrorKey is still returned as the payload, unlike the
            // two delete methods below, which return an empty string.
            return TryResult.Create(true, operationResult.ErrorKey);
        }

        public async Task<TryResult<string>> RemoveApartment(string userApartmentId)
        {
            // Removal is sent as a tenant approval with approved set to false, which is the same
            // request ApproveInviteToApartment makes when an invite is declined.
            var operationResult = await _tenantsApiService.ApproveUser(
                userApartmentId,
                false);

            if (!operationResult.OperationSucceeded)
            {
                return TryResult.Create(false, operationResult.ErrorKey);
            }

            await _userAddressService.SyncUserAddresses();
            return TryResult.Create(true, operationResult.ErrorKey);
        }

        public async Task<TryResult<string>> ApproveInviteToApartment(string userApartmentId, bool approved)
        {
            var operationResult = await _tenantsApiService.ApproveUser(userApartmentId, approved);
            if (!operationResult.OperationSucceeded)
            {
                return TryResult.Create(false, operationResult.ErrorKey);
            }

            await _userAddressService.SyncUserAddresses();
            return TryResult.Create(true, operationResult.ErrorKey);
        }

        /// <summary>
        /// One call keyed only by the association id covers the whole association. The building
        /// variant below follows the same steps with a building id.
        /// </summary>
        public async Task<TryResult<string>> DeleteAllApartmentsFromAssociation(string associationId)
        {
            var result = await _apartmentsApiService.DeleteUserFromAssociation(associationId);
            if (!result.OperationSucceeded)
            {
                return TryResult.Create(false, result.ErrorKey);
            }

            await _userAddressService.SyncUserAddresses();
            // Success carries an empty string here rather than the API result's ErrorKey.
            return TryResult.Create(true, string.Empty);
        }

        public async Task<TryResult<string>> DeleteAllApartmentsFromBuilding(string buildingId)
        {
            var result = await _apartmentsApiService.DeleteUserFromBuilding(buildingId);
            if (!result.OperationSucceeded)
            {
                return TryResult.Create(false, result.ErrorKey);
            }

            await _userAddressService.SyncUserAddresses();
            return TryResult.Create(true, string.Empty);
        }
    }
}
