using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Publications.Services.Abstractions
{
    using VALBETRA.Core.Common.Models;
    using VALBETRA.Core.Units.Publications.DTO;
    using VALBETRA.Core.Units.Publications.Enums;

    /// <summary>
    ///     Service for answering publications
    /// </summary>
    public interface IPublicationAnswerService
    {
        /// <summary>
        ///     Answering a publication
        /// </summary>
        /// <param name="publicationId">Publication ID to answer</param>
        /// <param name="publicationVariantId">Variant ID to select</param>
        /// <param name="publicationsType">Publication type</param>
        /// <param name="apartmentIds">Apartment List</param>
        /// <returns>POCO object containing information about the result of the request</returns>
        Task<TryApiResult<PublicationAnswersData>> AnswerOnPublication(string publicationId,
            string publicationVariantId,
            PublicationsType publicationsType,
            List<string> apartmentIds = null);

        /// <summary>
        ///     Updates the answer on the publication
        /// </summary>
        /// <param name="answers">New comment information</param>
        /// <param name="publicationId">Publication ID to update response</param>
        void UpdatePublicationAnswers(string publicationId, PublicationAnswersData answers);
    }
}
