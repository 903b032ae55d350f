/*
 * Names the association requests; all but GetApartmentInfo match IAssociationsApiService methods.
 */
namespace VALBETRA.Core.Units.Associations.API.ApiCommands
{
    public enum AssociationsApiCommand
    {
        GetApartmentInfo,

        GetCharacteristics,

        GetInfoDesk,

        GetPositions
    }
}
