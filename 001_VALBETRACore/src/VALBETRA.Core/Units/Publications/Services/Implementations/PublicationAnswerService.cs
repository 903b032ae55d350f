/*
 * Sends the user's answer on a publication to the server. On success it broadcasts the updated
 * answer data through the internal notification hub. Nothing is broadcast unless the API call
 * succeeds, and failed results are returned unchanged to the caller.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Publications.API.Interfaces;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Publications.Services.Abstractions;

namespace VALBETRA.Core.Units.Publications.Services.Implementations
{
    public class PublicationAnswerService : IPublicationAnswerService
    {
        private readonly IPublicationsApiService _publicationsApiService;
        private readonly IInternalNotificationHubService _internalNotificationHubService;

        public PublicationAnswerService(IPublicationsApiService publicationsApiService, IInternalNotificationHubService internalNotificationHubService)
        {
            _publicationsApiService = publicationsApiService;
            _internalNotificationHubService = internalNotificationHubService;
        }

        /// <summary>
        /// publicationsType is not passed to the API. apartmentIds defaults to null and is
        /// forwarded exactly as given.
        /// </summary>
        public async Task<TryApiResult<PublicationAnswersData>> AnswerOnPublication(string publicationId, string publicationVariantId, PublicationsType publicationsType, List<string> apartmentIds = null)
        {
            var result = await _publicationsApiService.AnswerOnPublication(publicationId, publicationVariantId, apartmentIds).ConfigureAwait(false);

            if (!result.OperationSucceeded)
            {
                return result;
            }
            
            // Records the chosen variant as the user's own answer on the returned data before
            // broadcasting, so listeners receive it with the rest of the answers.
            result.Result.OwnAnswer = publicationVariantId;

            UpdatePublicationAnswers(publicationId, result.Result);

            return result;
        }

        /// <summary>
        /// Wraps the publication id and the answer data in one UpdatePublicationAnswers message.
        /// Being public, it can also broadcast answer data without any API call.
        /// </summary>
        public void UpdatePublicationAnswers(string publicationId, PublicationAnswersData answers)
		{
			_internalNotificationHubService.UpdatePublicationAnswers(new UpdatePublicationAnswers
				{
					PublicationId = publicationId, 
					AnswersData = answers
				}
			);
		}
    }
}
