/*
 * Names the six address-search and apply requests; AddRequest has no IPropertyApplyApiService
 * method.
 */
namespace VALBETRA.Core.Units.Associations.API.ApiCommands
{
    public enum PropertyApplyApiCommand
    {
        AddRequest,

        SearchApartments,

        SearchAssociations,

        SearchBuildings,

        SearchCities,

        SearchStreets
    }
}
