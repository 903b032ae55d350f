/*
 * Builds EmptyInfo for a given AssociationInfoType, looked up either by association id or by
 * apartment id.
 */
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.Enums;

namespace VALBETRA.Core.Units.Associations.Interfaces
{
    public interface IAssociationEmptyInfoService
    {
        EmptyInfo GetEmptyInfoByAssociation(string associationId, AssociationInfoType associationInfoType);

        EmptyInfo GetEmptyInfoByApartment(string apartmentId, AssociationInfoType associationInfoType);
    }
}
