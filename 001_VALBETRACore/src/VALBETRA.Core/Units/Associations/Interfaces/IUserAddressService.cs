/*
 * Holds the user's associations and address cards and answers lookups from apartment, building or
 * group ids to associations, apartments, association types and building names. SyncUserAddresses
 * is the asynchronous update step and returns a bool. Requested addresses are added or deleted
 * through calls that return TryResult<string>. LogOut belongs to the same contract.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Models.UserAddresses;

namespace VALBETRA.Core.Units.Associations.Interfaces
{
    public interface IUserAddressService
    {
        List<Association> Associations { get; }

        UserCards UserAddresses { get; }

        Apartment GetApartment(string apartmentId);

        bool IsActiveApartment(string apartmentId);

        Association GetAssociation(string associationId);

        Association GetAssociationByApartment(string apartmentId);
        Association GetAssociationByBuilding(string buildingId);
        Association GetAssociationByGroup(string groupId);
        AssociationsType GetApartmentAssociationType(string apartmentId);

        List<Apartment> GetApartmentsByBuilding(string buildingId);

        List<Apartment> GetApartmentsByAssociation(string associationId);

        /// <summary>
        /// reloadPublications defaults to true, so callers must pass false to leave publications
        /// out of the sync.
        /// </summary>
        Task<bool> SyncUserAddresses(bool reloadPublications = true);
        Task<TryResult<string>> DeleteRequestedAddress(string id);
        /// <summary>
        /// Building and apartment numbers are optional and default to null.
        /// </summary>
        Task<TryResult<string>> AddRequestedAddress(string address, string buildingNumber = null,
            string apartmentNumber = null);

        string GetBuildingName(string buildingId);
        void LogOut();
    }
}
