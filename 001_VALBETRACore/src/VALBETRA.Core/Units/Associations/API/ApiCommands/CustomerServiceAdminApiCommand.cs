/*
 * Names the five admin-side task requests, matching ICustomerServiceAdminApiService method names
 * one to one.
 */
namespace VALBETRA.Core.Units.Associations.API.ApiCommands
{
    public enum CustomerServiceAdminApiCommand
    {
        CreateTask,

        EditTask,

        GetApartments,

        GetBuildings,

        GetResponsibleUsers
    }
}
