/*
 * Names the apartment requests; the first three match IApartmentsApiService methods.
 */
namespace VALBETRA.Core.Units.Associations.API.ApiCommands
{
    public enum ApartmentsApiCommand
    {
        AddToApartment,

        DeleteFromAssociation,

        DeleteFromBuilding,

        UserApartments
    }
}
