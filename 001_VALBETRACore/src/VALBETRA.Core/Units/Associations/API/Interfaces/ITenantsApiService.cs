/*
 * Manages the people linked to an apartment: lists tenants, checks a login, invites a user by
 * phone and name with a role, and decides on a pending link.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.DTO.Tenants;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Models;

namespace VALBETRA.Core.Units.Associations.API.Interfaces
{
    public interface ITenantsApiService
    {
        /// <summary>
        /// The default page size here is 50, not the 20 used by the other services.
        /// </summary>
        Task<TryApiResult<PageableResponse<Tenant>>> GetTenants(string apartmentId, int page = 0, int count = 50);

        Task<TryApiResult<CheckUserResponse>> CheckUser(string login);

        Task<TryApiResult<NotApprovedUserResponse>> InviteUser(string apartmentId,
                                                               RoleInApartment roleInApartment,
                                                               string phoneNumber,
                                                               string lastName,
                                                               string firstName);

        /// <summary>
        /// Takes the user-apartment link id rather than a user id; approve carries the decision.
        /// </summary>
        Task<TryApiResult<NotApprovedUserResponse>> ApproveUser(string userApartmentId, bool approve);
    }
}
