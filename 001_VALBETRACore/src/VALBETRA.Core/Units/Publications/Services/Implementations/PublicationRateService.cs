/*
 * Sends a publication rating to the server and, when the call succeeds, broadcasts the new like
 * and dislike totals inside the app through the internal notification hub. Failure is silent: the
 * caller gets no result and no notification goes out.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Publications.API.Interfaces;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Services.Abstractions;

namespace VALBETRA.Core.Units.Publications.Services.Implementations
{
    public class PublicationRateService : IPublicationRateService
    {
        #region -- Private fields - creation, constructor --

        private readonly IPublicationsApiService _publicationsApiService;
        private readonly IInternalNotificationHubService _internalNotificationHubService;

        #endregion

        #region -- Public methods --

        public PublicationRateService(IPublicationsApiService publicationsApiService,
                                      IInternalNotificationHubService internalNotificationHubService)
        {
            _publicationsApiService = publicationsApiService;
            _internalNotificationHubService = internalNotificationHubService;
        }

        /// <summary>
        /// Awaits the API with ConfigureAwait(false), so the hub call after it can run away from
        /// the calling thread.
        /// </summary>
        public async Task RatePublication(string publicationId, RateType rateType)
        {
            TryApiResult<RatePublicationResponse> response =
                await _publicationsApiService.RatePublication(publicationId, rateType)
                                             .ConfigureAwait(false);

            // Returning early here means listeners never receive counts from a failed request.
            if (!response.OperationSucceeded)
                return;

            // The totals come from the server response, while Value is the rate that was sent.
            // Listeners therefore see the server's counts paired with the requested rate.
            var publicationRateDto = new PublicationRateData
            {
                DislikeCount = response.Result.DislikeCount,
                LikeCount = response.Result.LikeCount,
                PublicationId = publicationId,
                Value = rateType
            };

            _internalNotificationHubService.PublicationRateChanged(publicationRateDto);
        }

        #endregion
    }
}
