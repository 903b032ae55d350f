/*
 * Wraps the tenant-related backend calls. Each method asks ServerUrlFactory for a private REST URL
 * built from an API area, a command and arguments, then hands it, with any request body, to
 * IPrivateRestApiService. The resulting TryApiResult task is returned without being awaited, so
 * callers handle completion and the result. The class holds no state beyond the injected service.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.API.ApiCommands;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.DTO.Tenants;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Models;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Rest.Interfaces;

namespace VALBETRA.Core.Units.Associations.API.Implementation
{
    public class TenantsApiService : ITenantsApiService
    {
        private readonly IPrivateRestApiService _privateRestApiService;

        public TenantsApiService(IPrivateRestApiService privateRestApiService)
        {
            _privateRestApiService = privateRestApiService;
        }

        public Task<TryApiResult<PageableResponse<Tenant>>> GetTenants(string apartmentId, int page = 0, int count = 50)
        {
            // The apartment id, page and count all go into the URL, and the defaults ask for page
            // 0 with 50 tenants.
            return _privateRestApiService.TryGetAsync<PageableResponse<Tenant>>(
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Users, TenantsApiCommand.GetTenants, apartmentId, page, count));
        }

        public Task<TryApiResult<CheckUserResponse>> CheckUser(string login)
        {
            // The login travels in a CheckUserData POST body instead of the URL.
            return _privateRestApiService.TryPostAsync<CheckUserData, CheckUserResponse>(
                new CheckUserData(login), ServerUrlFactory.CreatePrivateRestUrl(ApiType.Users, TenantsApiCommand.CheckUser));
        }

        public Task<TryApiResult<NotApprovedUserResponse>> InviteUser(string apartmentId,
                                                                      RoleInApartment roleInApartment,
                                                                      string phoneNumber,
                                                                      string lastName,
                                                                      string firstName)
        {
            // All invite details are packed into one InviteUserData body. The response describes
            // the not-yet-approved user.
            return _privateRestApiService.TryPostAsync<InviteUserData, NotApprovedUserResponse>(
                new InviteUserData(apartmentId, roleInApartment, phoneNumber, lastName, firstName),
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Users, TenantsApiCommand.InviteUser));
        }

        public Task<TryApiResult<NotApprovedUserResponse>> ApproveUser(string userApartmentId, bool approve)
        {
            // Approval is a GET under the Organization area, unlike the Users-area calls above,
            // and the approve flag is passed as a URL argument rather than in a body.
            return _privateRestApiService.TryGetAsync<NotApprovedUserResponse>(
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Organization, TenantsApiCommand.ApproveUser, userApartmentId, approve));
        }
    }
}
