/*
 * Routes tenant operations to the tenants API. The user check passes straight through. Inviting
 * and removing a tenant both await a forced resync of user addresses once the server succeeds.
 * Failures return the API's error key and successes return an empty error string, so callers read
 * the key only when the flag is false.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.DTO.Tenants;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Interfaces;

namespace VALBETRA.Core.Units.Associations.Implementations
{
    public class TenantsService : ITenantsService
    {
        private readonly ITenantsApiService _tenantsApiService;
        private readonly IUserAddressService _userAddressService;

        public TenantsService(ITenantsApiService tenantsApiService, IUserAddressService userAddressService)
        {
            _tenantsApiService = tenantsApiService;
            _userAddressService = userAddressService;
        }

        public Task<TryApiResult<CheckUserResponse>> CheckUser(string login)
        {
            return _tenantsApiService.CheckUser(login);
        }

        public async Task<TryResult<string>> InviteUser(string apartmentId, RoleInApartment roleInApartment,
            string phoneNumber, string lastName = null, string firstName = null)
        {
            var response =
                await _tenantsApiService.InviteUser(apartmentId, roleInApartment, phoneNumber, lastName, firstName);

            if (response.OperationSucceeded == false)
            {
                return TryResult.Create(response.OperationSucceeded, response.ErrorKey);
            }

            // Awaited, so the caller gets the result only after the refreshed addresses have been
            // loaded.
            await _userAddressService.SyncUserAddresses(true);
            return TryResult.Create(response.OperationSucceeded, string.Empty);
        }

        /// <summary>
        /// Removal is sent as ApproveUser with approval set to false for the given user-apartment
        /// id, followed by the same forced resync as an invite.
        /// </summary>
        public async Task<TryResult<string>> DeleteTenant(string userApartmentId)
        {
            var response = await _tenantsApiService.ApproveUser(userApartmentId, false);

            if (response.OperationSucceeded == false)
            {
                return TryResult.Create(response.OperationSucceeded, response.ErrorKey);
            }

            await _userAddressService.SyncUserAddresses(true);
            return TryResult.Create(response.OperationSucceeded, string.Empty);
        }
    }
}
