/*
 * Wraps the user-apartment endpoints of the private REST API. Each method builds a URL with
 * ServerUrlFactory under the Users API type and the matching ApartmentsApiCommand, passes it to
 * the injected IPrivateRestApiService, and returns that task as is. The service is the only state
 * held, so the methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.API.ApiCommands;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Models.Apartments;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Rest.Interfaces;

namespace VALBETRA.Core.Units.Associations.API.Implementation
{
    public class ApartmentsApiService : IApartmentsApiService
    {
        private readonly IPrivateRestApiService _privateRestApiService;

        public ApartmentsApiService(IPrivateRestApiService privateRestApiService)
        {
            _privateRestApiService = privateRestApiService;
        }

        public Task<TryApiResult<List<UserApartment>>> GetUserApartments()
        {
			string url = ServerUrlFactory.CreatePrivateRestUrl(ApiType.Users, ApartmentsApiCommand.UserApartments);
            return _privateRestApiService.TryGetAsync<List<UserApartment>>(url);
        }

        public Task<TryApiResult<object>> AddToApartment(string apartmentId, RoleInApartment role)
        {
            // The role travels as its enum member name from Enum.GetName, so a member named X
            // appears in the URL as the text X. For a value not defined in RoleInApartment,
            // Enum.GetName gives null.
            string url = ServerUrlFactory.CreatePrivateRestUrl(
                ApiType.Users,
                ApartmentsApiCommand.AddToApartment,
                apartmentId, Enum.GetName(typeof(RoleInApartment), role));
            // Joining is a GET, and its payload is read as a plain object.
            return _privateRestApiService.TryGetAsync<object>(url);
        }

        public Task<TryApiResult<ResponseStatus>> DeleteUserFromAssociation(string associationId)
        {
            string url = ServerUrlFactory.CreatePrivateRestUrl(
                ApiType.Users,
                ApartmentsApiCommand.DeleteFromAssociation,
                associationId);
            // Removal is a POST whose body is an empty object, so the association id in the URL is
            // the only thing that names the target.
            return _privateRestApiService.TryPostAsync(new object(), url);
        }
        
        public Task<TryApiResult<ResponseStatus>> DeleteUserFromBuilding(string buildingId)
        {
            string url = ServerUrlFactory.CreatePrivateRestUrl(
                ApiType.Users,
                ApartmentsApiCommand.DeleteFromBuilding,
                buildingId);
            return _privateRestApiService.TryPostAsync(new object(), url);
        }
    }
}
