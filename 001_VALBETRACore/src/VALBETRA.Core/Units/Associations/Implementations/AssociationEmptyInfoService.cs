/*
 * Resolves the EmptyInfo record stored for an AssociationInfoType by searching dictionaries held
 * by the user address service, from the broadest scope to the narrowest. Each lookup keys those
 * dictionaries by the enum member's name, so an undefined enum value has no name and is looked up
 * under an empty key. Without an id, the lookups read the user-wide table. With an id, they try
 * the association's table and then an apartment's table, and return a new EmptyInfo when nothing
 * matches.
 */
using System;
using System.Linq;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Interfaces;
using Extend;

namespace VALBETRA.Core.Units.Associations.Implementations
{
    public class AssociationEmptyInfoService : IAssociationEmptyInfoService
    {
        private readonly IUserAddressService _userAddressService;

        public AssociationEmptyInfoService(IUserAddressService userAddressService)
        {
            _userAddressService = userAddressService;
        }

        /// <summary>
        /// For an empty id, the user-wide table is the only source. Otherwise the association's own
        /// entry wins. Failing that, the entry comes from the first apartment of that association
        /// that holds the key, so apartment order decides between several apartments.
        /// </summary>
        public EmptyInfo GetEmptyInfoByAssociation(string associationId, AssociationInfoType associationInfoType)
        {
            if (associationId.IsEmpty())
            {
                return _userAddressService.UserAddresses?.Empties?
                    .TryGetValue(Enum.GetName(typeof(AssociationInfoType), associationInfoType) ?? string.Empty, out var emptyCheckInfo) == true
                    ? emptyCheckInfo
                    : new EmptyInfo();
            }

            var association = _userAddressService.Associations.FirstOrDefault(x => x.Id == associationId);

            if (association?.Empties is not null &&
                association.Empties.TryGetValue(Enum.GetName(typeof(AssociationInfoType), associationInfoType) ?? string.Empty, out var emptyInfo))
            {
                return emptyInfo;
            }

            // Only apartments whose Empties contain the key can be picked, so the TryGetValue
            // below succeeds whenever an apartment is found.
            var apartment = association?.Apartments?.FirstOrDefault(x => x.Empties?.ContainsKey(Enum.GetName(typeof(AssociationInfoType), associationInfoType) ?? string.Empty) == true);

            var apartmentEmpties = apartment?.Empties;
            return apartmentEmpties is not null && apartmentEmpties.TryGetValue(Enum.GetName(typeof(AssociationInfoType), associationInfoType) ?? string.Empty, out var empties)
                ? empties ?? new EmptyInfo()
                : new EmptyInfo();
        }

        /// <summary>
        /// Follows the same fallback chain, keyed by apartment. The association that owns the
        /// apartment is checked before the apartment itself, so an association-level entry
        /// overrides the apartment's own.
        /// </summary>
        public EmptyInfo GetEmptyInfoByApartment(string apartmentId, AssociationInfoType associationInfoType)
        {
            if (apartmentId.IsEmpty())
            {
                return _userAddressService.UserAddresses?.Empties?
                    .TryGetValue(Enum.GetName(typeof(AssociationInfoType), associationInfoType) ?? string.Empty, out var emptyCheckInfo) == true
                    ? emptyCheckInfo
                    : new EmptyInfo();
            }

            var associationEmpties = _userAddressService.GetAssociationByApartment(apartmentId)?.Empties;
            if (associationEmpties is not null &&
                associationEmpties.TryGetValue(Enum.GetName(typeof(AssociationInfoType), associationInfoType) ?? string.Empty, out var emptyInfo))
            {
                return emptyInfo;
            }

            var apartmentEmpties = _userAddressService.GetApartment(apartmentId)?.Empties;
            return apartmentEmpties is not null &&
                   apartmentEmpties.TryGetValue(Enum.GetName(typeof(AssociationInfoType), associationInfoType) ?? string.Empty, out var empties)
                ? empties ?? new EmptyInfo()
                : new EmptyInfo();
        }
    }
}
