/*
 * Registers a view of a publication with the server and, when the call succeeds, publishes the
 * returned views count inside the app. Both outcomes return the response's error key as the value,
 * so callers must check the success flag first.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Publications.API.Interfaces;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Publications.Services.Abstractions;

namespace VALBETRA.Core.Units.Publications.Services.Implementations
{
    public class PublicationViewService : IPublicationViewService
    {
        #region -- Private fields - creation, constructor --

        private readonly IPublicationsApiService _publicationsApiService;
        private readonly IInternalNotificationHubService _internalNotificationHubService;

        #endregion

        #region -- Public properties - creation, constructor --

        public PublicationViewService(IPublicationsApiService publicationsApiService,
                                      IInternalNotificationHubService internalNotificationHubService)
        {
            _publicationsApiService = publicationsApiService;
            _internalNotificationHubService = internalNotificationHubService;
        }

        #endregion

        #region -- Public methods --

        public async Task<TryResult<string>> ViewPublication(string publicationId)
        {
            // Because of ConfigureAwait(false), the notification below can run on a thread-pool
            // thread.
            TryApiResult<ViewPublicationResponse> response = await _publicationsApiService.ViewPublication(publicationId)
                                                                                           .ConfigureAwait(false);

            // On failure no notification is sent, and the error key is passed back to the caller.
            if (!response.OperationSucceeded)
                return TryResult.Create(false, response.ErrorKey);

            // The count is the server's value, not a local increment. If the server returns 42,
            // listeners see 42 even if the app last showed 40.
            PublicationViews publicationViewsCountModel = new()
            {
                PublicationId = publicationId,
                ViewsCount = response.Result.ViewsCount
            };

            _internalNotificationHubService.PublicationViewsCountChanged(publicationViewsCountModel);

            // A successful result also carries response.ErrorKey as its value, not a count or an
            // ID.
            return TryResult.Create(true, response.ErrorKey);
        }

        #endregion
    }
}
