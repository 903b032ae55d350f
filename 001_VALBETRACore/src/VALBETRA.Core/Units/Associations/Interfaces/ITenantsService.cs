/*
 * Invites a user to an apartment by phone number and role, checks a login, and deletes a tenant by
 * user-apartment id.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.DTO.Tenants;
using VALBETRA.Core.Units.Associations.Enums;

namespace VALBETRA.Core.Units.Associations.Interfaces
{
    public interface ITenantsService
    {
        /// <summary>
        /// Last and first names are optional and default to null.
        /// </summary>
        Task<TryResult<string>> InviteUser(string apartmentId, RoleInApartment roleInApartment, string phoneNumber,
            string lastName = null, string firstName = null);

        Task<TryApiResult<CheckUserResponse>> CheckUser(string login);
        Task<TryResult<string>> DeleteTenant(string userApartmentId);
    }
}
