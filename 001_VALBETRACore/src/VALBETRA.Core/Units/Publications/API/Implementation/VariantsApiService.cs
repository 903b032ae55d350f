/*
 * Maps adding, editing and deleting publication variants onto the private REST service. Each
 * address is built with ServerUrlFactory.CreatePrivateRestUrl under ApiType.Publications and a
 * VariantsApiCommand. Adding is keyed by the parent publication id, while editing and deleting are
 * keyed by the variant id.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Rest.Interfaces;
using VALBETRA.Core.Units.Publications.API.Interfaces;
using VALBETRA.Core.Units.Publications.DTO;

namespace VALBETRA.Core.Units.Publications.API.Implementation
{
    public class VariantsApiService : IVariantsApiService
    {
        private readonly IPrivateRestApiService _privateRestApiService;

        public VariantsApiService(IPrivateRestApiService privateRestAttemptService) =>
            _privateRestApiService = privateRestAttemptService;

        /// <summary>
        /// POSTs the variant data to the publication's URL; the reply is read as an IdDTO.
        /// </summary>
        public Task<TryApiResult<IdDTO>> AddPublicationVariant(string publicationId,
                                                               AddEditPublicationVariantData variant) =>
            _privateRestApiService
               .TryPostAsync<AddEditPublicationVariantData, IdDTO>(variant, ServerUrlFactory
                                                                               .CreatePrivateRestUrl(ApiType
                                                                                 .Publications,
                                                                                 VariantsApiCommand
                                                                                   .AddPublicationVariant,
                                                                                 publicationId));

        /// <summary>
        /// A PUT with the same data type used for adding; the result is only a response status,
        /// with no updated variant returned.
        /// </summary>
        public Task<TryApiResult<ResponseStatus>> EditPublicationVariant(string variantId,
                                                                         AddEditPublicationVariantData variant) =>
            _privateRestApiService
               .TryPutAsync(variant, ServerUrlFactory
                                    .CreatePrivateRestUrl(ApiType.Publications,
                                                          VariantsApiCommand
                                                             .EditPublicationVariant,
                                                          variantId));

        /// <summary>
        /// The DELETE sends an empty object as its body, the same way the publication calls without
        /// a payload do.
        /// </summary>
        public Task<TryApiResult<ResponseStatus>> DeletePublicationVariant(string variantId) =>
            _privateRestApiService.TryDeleteAsync(new object(),
                                                  ServerUrlFactory.CreatePrivateRestUrl(ApiType
                                                                   .Publications,
                                                    VariantsApiCommand.DeletePublicationVariant,
                                                    variantId));
    }
}
