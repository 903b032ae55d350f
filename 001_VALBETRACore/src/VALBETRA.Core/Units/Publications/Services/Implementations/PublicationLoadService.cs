/*
 * Loads publications from the server using the current filter, and keeps the storage service's
 * list and the loading state in step. Both methods ask the filter service for group ids and types
 * on every call, so a filter change applies on the next sync or load. SyncPublications brackets
 * its request with StartPartialSync and EndPartialSync. LoadPublications only ends the sync, and
 * only when it loads the first page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Publications.API.Interfaces;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Publications.Services.Abstractions;

namespace VALBETRA.Core.Units.Publications.Services.Implementations
{
    public class PublicationLoadService : IPublicationLoadService
    {
        private readonly IPublicationFilterService _publicationFilterService;
        private readonly IPublicationStorageService _publicationStorageService;
        private readonly IPublicationsApiService _publicationsApiService;
        private readonly IInternalNotificationHubService _internalNotificationHubService;
        private readonly ILoadingStateService _loadingStateService;

        public PublicationLoadService(IPublicationFilterService publicationFilterService,IPublicationsApiService publicationsApiService,
            IPublicationStorageService publicationStorageService, IInternalNotificationHubService internalNotificationHubService,
            ILoadingStateService loadingStateService)
        {
            _publicationFilterService = publicationFilterService;
            _publicationsApiService = publicationsApiService;
            _publicationStorageService = publicationStorageService;
            _internalNotificationHubService = internalNotificationHubService;
            _loadingStateService = loadingStateService;
        }

        /// <summary>
        /// Returns false on API failure, after ending the partial sync as unsuccessful. On success
        /// the stored list is replaced before listeners are notified.
        /// </summary>
        public async Task<bool> SyncPublications()
        {
            _loadingStateService.StartPartialSync(LoadingViewType.Publications);

            // Requests page 0 with size 20. A null group list from the filter service is passed
            // through as is.
            var data = await _publicationsApiService.SearchPublications(await _publicationFilterService.GetFilteredPublicationGroups(), _publicationFilterService.GetFilteredPublicationTypes().ToList(), 0, 20);

            if (!data.OperationSucceeded)
            {
                _loadingStateService.EndPartialSync(LoadingViewType.Publications, false);
                return false;
            }
            
            // Replaces the stored list rather than merging, so storage holds only this first page.
            _publicationStorageService.Publications = data.Result.Content;

            _internalNotificationHubService.PublicationsSynced(data.Result.Content);
            _loadingStateService.EndPartialSync(LoadingViewType.Publications, true);

            return true;
        }

        /// <summary>
        /// Later pages are returned to the caller without touching storage; only page 0 replaces
        /// the stored publications. A failed request changes no state.
        /// </summary>
        public async Task<TryResult<List<Publication>>> LoadPublications(int page, int size)
        {
            var data = await _publicationsApiService.SearchPublications(await _publicationFilterService.GetFilteredPublicationGroups(), _publicationFilterService.GetFilteredPublicationTypes().ToList(), page, size);

            if (!data.OperationSucceeded)
            {
                return TryResult.Unsucceed<List<Publication>>();
            }

            // The first page resets storage and marks the publications partial sync as finished
            // successfully, as SyncPublications does after its own StartPartialSync call.
            if (page == 0)
            {
                _publicationStorageService.Publications = data.Result.Content;
                _loadingStateService.EndPartialSync(LoadingViewType.Publications, true);
            }

            return TryResult.Create(true, data.Result.Content);
        }
    }
}
