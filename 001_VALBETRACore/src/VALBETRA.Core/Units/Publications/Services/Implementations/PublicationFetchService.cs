/*
 * Fetches one publication by id from the server. If it exists and is not deleted, it is added
 * locally through PublicationCreationService.LocalAddPublication, the same hub notification used
 * for newly created publications.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Publications.API.Interfaces;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Publications.Services.Abstractions;

namespace VALBETRA.Core.Units.Publications.Services.Implementations
{
    public class PublicationFetchService : IPublicationFetchService
    {
        private readonly IPublicationsApiService _publicationsApiService;
        private readonly IPublicationCreationService _publicationCreationService;

        public PublicationFetchService(IPublicationsApiService publicationsApiService, IPublicationCreationService publicationCreationService)
        {
            _publicationsApiService = publicationsApiService;
            _publicationCreationService = publicationCreationService;
        }

        /// <summary>
        /// Returns the publication on success. An API failure and a DELETED publication both give
        /// the same unsucceeded result, so callers cannot tell the two apart.
        /// </summary>
        public async Task<TryResult<Publication>> FetchPublication(string publicationId)
        {
            var data = await _publicationsApiService.GetPublication(publicationId);

            if (!data.OperationSucceeded)
            {
                return TryResult.Unsucceed<Publication>();
            }

            // Deleted publications are not added locally, so they never reach listeners through
            // this path.
            if (data.Result.Status == PublicationStatus.DELETED)
            {
                return TryResult.Unsucceed<Publication>();
            }

            _publicationCreationService.LocalAddPublication(data.Result);

            return TryResult.Create(true, data.Result);
        }
    }
}
