using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Associations.API.ApiCommands;
using VALBETRA.Core.Units.Associations.API.Interfaces;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Rest.Interfaces;
using System;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Associations.API.Implementation
{
    /// <summary>
    /// Client for the demo endpoints of the Users API.
    /// </summary>
    public class DemoApiService : IDemoApiService
    {
        /// <summary>
        /// a private instance of the <see cref="IPrivateRestApiService"/>
        /// </summary>
        private readonly IPrivateRestApiService _restAttemptService;

        /// <summary>
        /// Constructor function
        /// </summary>
        /// <param name="restAttemptService"></param>
        public DemoApiService(IPrivateRestApiService restAttemptService)
        {
            _restAttemptService = restAttemptService;
        }

        /// <summary>
        /// Join demo client API method
        /// </summary>
        /// <param name="associationsType">Service type</param>
        /// <returns><see cref="Task{TResult}"/> type <see cref="TryApiResult{TResult}"/> without value</returns>
        public Task<TryApiResult<object>> JoinDemo(AssociationsType associationsType)
        {
            // Enum.GetName puts the member's identifier text into the URL, so renaming an
            // AssociationsType member changes the request path. A value with no named member
            // yields null.
            return _restAttemptService.TryGetAsync<object>(
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Users, DemoApiCommand.JoinDemo, Enum.GetName(typeof(AssociationsType), associationsType)), string.Empty);
        }

        /// <summary>
        /// Leave demo client API method
        /// </summary>
        /// <param name="associationsType">Service type</param>
        /// <returns><see cref="Task{TResult}"/> type <see cref="TryApiResult{TResult}"/> with server response</returns>
        public Task<TryApiResult<ResponseStatus>> LeaveDemo(AssociationsType associationsType)
        {
            // Same path segment rules as JoinDemo. An empty object is sent as the DELETE body.
            return _restAttemptService.TryDeleteAsync<object>(new object(),
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Users, DemoApiCommand.LeaveDemo, Enum.GetName(typeof(AssociationsType), associationsType)), string.Empty);
        }

        /// <summary>
        /// Hide demo client API method
        /// </summary>
        /// <returns><see cref="Task{TResult}"/> type <see cref="TryApiResult{TResult}"/> with server response</returns>
        public Task<TryApiResult<ResponseStatus>> HideDemo()
        {
            // This call takes no service type, so the URL carries the command alone.
            return _restAttemptService.TryDeleteAsync<object>(new object(),
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Users, DemoApiCommand.HideDemo), string.Empty);
        }
    }
}
