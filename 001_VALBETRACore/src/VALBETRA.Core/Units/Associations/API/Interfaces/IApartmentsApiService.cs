/*
 * Changes a user's membership: adds them to an apartment with a role, or removes them from an
 * association or a building.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Network.Enums;

namespace VALBETRA.Core.Units.Associations.API.Interfaces
{
    public interface IApartmentsApiService
    {
        /// <summary>
        /// The payload type is object, so no typed data comes back.
        /// </summary>
        Task<TryApiResult<object>> AddToApartment(string apartmentId, RoleInApartment role);

        Task<TryApiResult<ResponseStatus>> DeleteUserFromAssociation(string associationId);

        Task<TryApiResult<ResponseStatus>> DeleteUserFromBuilding(string buildingId);
    }
}
