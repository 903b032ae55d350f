/*
 * Wraps the private REST service for user endpoints. Each method builds a URL through
 * ServerUrlFactory from the Users API type and a command, then returns the REST call's
 * TryApiResult task without awaiting it. Any failure handling therefore rests with TryPostAsync,
 * TryGetAsync and the caller.
 */
namespace VALBETRA.Core.Units.Users.API.Implementations
{
    public class UsersApiService : Interfaces.IUsersApiService
    {
        private readonly Network.Rest.Interfaces.IPrivateRestApiService _privateRestApiService;

        public UsersApiService(Network.Rest.Interfaces.IPrivateRestApiService privateRestAttemptService)
        {
            _privateRestApiService = privateRestAttemptService;
        }

        public System.Threading.Tasks.Task<Common.Models.TryApiResult<Common.Models.PageableResponse<Models.User>>>
            GetUsers(System.Collections.Generic.List<string> userIds)
        {
            // The id list travels in a POST body as the userIds array, so a batch of users needs
            // one request.
            DTO.GetUsersData? usersData = new(userIds);
            string url = Network.Factories.ServerUrlFactory.CreatePrivateRestUrl(Network.Enums.ApiType.Users,
                UsersApiCommand.GetUsers);
            return _privateRestApiService.TryPostAsync<DTO.GetUsersData, Common.Models.PageableResponse<Models.User>>(
                usersData, url);
        }

        public System.Threading.Tasks.Task<Common.Models.TryApiResult<DTO.OpenUserProfile>> GetUserProfile(string userId)
        {
            // The user id is passed to the URL factory as an extra argument; the GET carries no
            // body.
            string url =
                Network.Factories.ServerUrlFactory.CreatePrivateRestUrl(Network.Enums.ApiType.Users,
                    UsersApiCommand.Profile, userId);
            return _privateRestApiService.TryGetAsync<DTO.OpenUserProfile>(url);
        }
    }
}
