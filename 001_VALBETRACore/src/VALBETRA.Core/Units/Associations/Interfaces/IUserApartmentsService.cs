/*
 * Adds an apartment with a role, removes one or answers an invitation by user-apartment id, and
 * deletes all apartments of a building or an association.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Enums;

namespace VALBETRA.Core.Units.Associations.Interfaces
{
    public interface IUserApartmentsService
    {
        Task<TryResult<string>> AddApartment(string apartmentId, RoleInApartment role);

        Task<TryResult<string>> RemoveApartment(string userApartmentId);

        /// <summary>
        /// The approved flag carries the answer to the invitation.
        /// </summary>
        Task<TryResult<string>> ApproveInviteToApartment(string userApartmentId, bool approved);

        Task<TryResult<string>> DeleteAllApartmentsFromBuilding(string buildingId);

        Task<TryResult<string>> DeleteAllApartmentsFromAssociation(string associationId);
    }
}
