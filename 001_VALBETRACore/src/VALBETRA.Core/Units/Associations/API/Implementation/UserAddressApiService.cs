/*
 * A thin client for the user's address requests: listing, deleting and adding. Each call builds a
 * Users-area private URL through ServerUrlFactory and delegates to IPrivateRestApiService, which
 * returns the resulting UserCards wrapped in a TryApiResult task that is not awaited here.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.API.ApiCommands;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.DTO.UserAddresses;
using VALBETRA.Core.Units.Associations.Models.UserAddresses;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Rest.Interfaces;

namespace VALBETRA.Core.Units.Associations.API.Implementation
{
    public class UserAddressApiService : IUserAddressApiService
    {
        private readonly IPrivateRestApiService _privateRestApiService;

        public UserAddressApiService(IPrivateRestApiService privateRestApiService)
        {
            _privateRestApiService = privateRestApiService;
        }

        public Task<TryApiResult<UserCards>> GetUserAddresses()
        {
            return _privateRestApiService.TryGetAsync<UserCards>(
                ServerUrlFactory.CreatePrivateRestUrl(
                    ApiType.Users,
                    UserAddressApiCommand.GetUserAddresses));
        }

        public Task<TryApiResult<UserCards>> DeleteRequestedAddress(string userAddressId)
        {
            // The delete helper is generic over a request body, so an empty object is passed as
            // one. The address id travels in the URL.
            return _privateRestApiService.TryDeleteAsync<object, UserCards>(new object(),
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Users,
                    UserAddressApiCommand.DeleteRequestedAddress,
                    userAddressId));
        }

        public Task<TryApiResult<UserCards>> AddRequestedAddress(string address,
                                                                 string? buildingNumber = null,
                                                                 string? apartmentNumber = null)
        {
            // The building and apartment numbers are optional, and when omitted, nulls pass
            // straight into AddAddressRequestData.
            return _privateRestApiService.TryPostAsync<AddAddressRequestData, UserCards>(
                new AddAddressRequestData(address, buildingNumber, apartmentNumber),
                ServerUrlFactory.CreatePrivateRestUrl(
                    ApiType.Users,
                    UserAddressApiCommand.AddRequestedAddress));
        }
    }
}
