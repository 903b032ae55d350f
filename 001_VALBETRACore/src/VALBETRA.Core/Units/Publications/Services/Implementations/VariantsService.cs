/*
 * Adds, edits and deletes publication variants through the variants API and, after each successful
 * call, notifies the rest of the app through the internal notification hub. The Local methods only
 * send the notification, so they can be called alone to update listeners without a server request.
 * When the API call fails, each remote method returns a false TryResult with the response's error
 * key and broadcasts nothing.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Publications.API.Interfaces;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Publications.Services.Abstractions;

namespace VALBETRA.Core.Units.Publications.Services.Implementations
{
    public class VariantsService : IVariantsService
    {
        #region -- Private fields - creation, constructor --

        private readonly IVariantsApiService _variantsApiService;
        private readonly IInternalNotificationHubService _internalNotificationHubService;

        #endregion

        #region -- Public properties - creation, constructor --

        public VariantsService(IVariantsApiService variantsApiService,
                               IInternalNotificationHubService internalNotificationHubService)
        {
            _variantsApiService = variantsApiService;
            _internalNotificationHubService = internalNotificationHubService;
        }

        #endregion

        #region -- Public methods --

        /// <summary>
        /// Sends the variant data without its Id. It then stores the server-assigned Id on the
        /// passed variant before broadcasting, so the caller's object is changed in place.
        /// </summary>
        public async Task<TryResult<string>> AddVariant(string publicationId, Variant variant)
        {
            TryApiResult<IdDTO> response = await _variantsApiService.AddPublicationVariant(publicationId,
                                                                                           variant.ToAddEditPublicationVariantData())
                                                                    .ConfigureAwait(false);

            if (!response.OperationSucceeded)
                return TryResult.Create(false, response.ErrorKey);

            // Must run before LocalAddVariant so that listeners receive the new Id. On success,
            // that Id is also the result value.
            variant.Id = response.Result.Id;

            LocalAddVariant(new PublicationVariantData(publicationId, variant));

            return TryResult.Create(true, variant.Id);
        }

        /// <summary>
        /// Addresses the server by variant.Id, so the variant must already have an Id;
        /// publicationId is used only in the local notification.
        /// </summary>
        public async Task<TryResult<string>> EditVariant(string publicationId, Variant variant)
        {
            TryApiResult<ResponseStatus> response = await _variantsApiService.EditPublicationVariant(variant.Id,
                                                                                                     variant.ToAddEditPublicationVariantData())
                                                                             .ConfigureAwait(false);

            if (!response.OperationSucceeded)
                return TryResult.Create(false, response.ErrorKey);

            LocalEditVariant(new PublicationVariantData(publicationId, variant));

            // Unlike AddVariant, a successful edit carries the response's error key as its value
            // rather than an ID.
            return TryResult.Create(true, response.ErrorKey);
        }

        /// <summary>
        /// Takes only the variant ID, so the delete notification carries no publication ID.
        /// </summary>
        public async Task<TryResult<string>> DeleteVariant(string variantId)
        {
            TryApiResult<ResponseStatus> response = await _variantsApiService.DeletePublicationVariant(variantId)
                                                                             .ConfigureAwait(false);

            if (!response.OperationSucceeded)
                return TryResult.Create(false, response.ErrorKey);

            LocalDeleteVariant(variantId);

            return TryResult.Create(true, response.ErrorKey);
        }

        /// <summary>
        /// Only notifies; nothing is sent to the server, so the data must already be saved or be
        /// meant as local only.
        /// </summary>
        public void LocalAddVariant(PublicationVariantData variantData) =>
            _internalNotificationHubService.VariantAdded(variantData);

        public void LocalEditVariant(PublicationVariantData variantData) =>
            _internalNotificationHubService.VariantChanged(variantData);

        public void LocalDeleteVariant(string variantId) =>
            _internalNotificationHubService.VariantDeleted(variantId);

        #endregion
    }
}
