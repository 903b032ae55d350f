/*
 * Names the three saved-address requests, matching IUserAddressApiService method names.
 */
namespace VALBETRA.Core.Units.Associations.API.ApiCommands
{
    public enum UserAddressApiCommand
    {
        AddRequestedAddress,

        DeleteRequestedAddress,

        GetUserAddresses
    }
}
