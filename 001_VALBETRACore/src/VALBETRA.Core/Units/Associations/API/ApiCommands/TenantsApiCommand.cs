/*
 * Names the four tenant requests, matching ITenantsApiService method names.
 */
namespace VALBETRA.Core.Units.Associations.API.ApiCommands
{
    public enum TenantsApiCommand
    {
        ApproveUser,

        CheckUser,

        GetTenants,

        InviteUser
    }
}
