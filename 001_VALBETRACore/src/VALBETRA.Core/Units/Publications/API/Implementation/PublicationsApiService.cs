/*
 * Maps publication operations onto REST calls through the private REST service. Each method builds
 * its address with ServerUrlFactory.CreatePrivateRestUrl, passing ApiType.Publications, a
 * PublicationsApiCommand, and any path or paging arguments in order. It then issues a GET, POST or
 * PUT and returns the TryApiResult task without awaiting it, so errors arrive through the result
 * type of the REST service. Where a call has no payload, a new empty object is sent as the body.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Rest.Interfaces;
using VALBETRA.Core.Units.Publications.API.Interfaces;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Models;
using MvvmCross;

namespace VALBETRA.Core.Units.Publications.API.Implementation
{
    internal class PublicationsApiService : IPublicationsApiService
    {
        private readonly IPrivateRestApiService _privateRestApiService;

        public PublicationsApiService(IPrivateRestApiService privateRestAttemptService) =>
            _privateRestApiService = privateRestAttemptService;

        /// <summary>
        /// Posts the caller's data as the body, and the response is read as a Publication.
        /// </summary>
        public Task<TryApiResult<Models.Publication>> AddPublication(AddPublicationData addPublicationData) =>
            _privateRestApiService.TryPostAsync<AddPublicationData, Models.Publication>(addPublicationData,
                                                                                        ServerUrlFactory
                                                                                           .CreatePrivateRestUrl(ApiType
                                                                                            .Publications,
                                                                                            PublicationsApiCommand
                                                                                               .AddPublication));

        /// <summary>
        /// The publication id goes into the URL, and no body is sent.
        /// </summary>
        public Task<TryApiResult<Models.Publication>> GetPublication(string publicationId) =>
            _privateRestApiService.TryGetAsync<Models.Publication>(ServerUrlFactory
                                                                      .CreatePrivateRestUrl(ApiType.Publications,
                                                                                            PublicationsApiCommand
                                                                                               .GetPublication,
                                                                                            publicationId));

        /// <summary>
        /// The group and type filters travel in the body, while page and size are URL arguments.
        /// For example, page 2 and size 20 are passed to the URL factory in that order after the
        /// command.
        /// </summary>
        public Task<TryApiResult<PageableResponse<Models.Publication>>> SearchPublications(
            List<string> groupIds, List<PublicationsType> types, int page, int size) =>
            _privateRestApiService
               .TryPostAsync<SearchPublicationsData, PageableResponse<Models.Publication>>(
                    new SearchPublicationsData(groupIds, types), ServerUrlFactory
                                                                   .CreatePrivateRestUrl(ApiType.Publications,
                                                                     PublicationsApiCommand.SearchPublications,
                                                                        page, size));

        /// <summary>
        /// Only lastUpdate goes in the body, and pageSize is a URL argument. The result is a plain
        /// list, not a pageable response.
        /// </summary>
        public Task<TryApiResult<List<Models.Publication>>> SyncPublications(long lastUpdate, int pageSize) =>
            _privateRestApiService.TryPostAsync<SyncPublicationsData, List<Models.Publication>>(
                new SyncPublicationsData(lastUpdate), ServerUrlFactory.CreatePrivateRestUrl(ApiType.Publications,
                    PublicationsApiCommand.SyncPublications, pageSize));

        /// <summary>
        /// The status enum goes into the URL as its member name through ToString, after the
        /// publication id. The body is an empty object.
        /// </summary>
        public Task<TryApiResult<ResponseStatus>> ChangePublicationStatus(string publicationId,
                                                                          PublicationStatus status) =>
            _privateRestApiService.TryPutAsync(new object(),
                                               ServerUrlFactory.CreatePrivateRestUrl(ApiType.Publications,
                                                                                     PublicationsApiCommand
                                                                                        .ChangeStatus,
                                                                                     publicationId,
                                                                                     status.ToString()));

        /// <summary>
        /// As in ChangePublicationStatus, the rate type goes into the URL as its member name and
        /// the body is empty. The reply is read as a RatePublicationResponse.
        /// </summary>
        public Task<TryApiResult<RatePublicationResponse>> RatePublication(string publicationId, RateType rateType) =>
            _privateRestApiService.TryPostAsync<object, RatePublicationResponse>(new object(),
                                                                                 ServerUrlFactory
                                                                                    .CreatePrivateRestUrl(ApiType
                                                                                      .Publications,
                                                                                      PublicationsApiCommand
                                                                                         .RatePublication,
                                                                                      publicationId,
                                                                                      rateType.ToString()));

        /// <summary>
        /// Uses the AnswerOnPublicationPercentage command. The publication id, variant id and
        /// apartment ids all travel in the body rather than the URL.
        /// </summary>
        public Task<TryApiResult<PublicationAnswersData>> AnswerOnPublication(string publicationId,
            string publicationVariantId, List<string> apartmentIds) =>
            _privateRestApiService.TryPostAsync<ActionPublicationData, PublicationAnswersData>(
                new ActionPublicationData(apartmentIds, publicationId, publicationVariantId),
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Publications,
                    PublicationsApiCommand.AnswerOnPublicationPercentage));

        /// <summary>
        /// A PUT with the edit data as its body; the reply is read as a Publication.
        /// </summary>
        public Task<TryApiResult<Models.Publication>> EditPublication(EditPublicationData publication) =>
            _privateRestApiService.TryPutAsync<EditPublicationData, Models.Publication>(publication,
                                                                                        ServerUrlFactory
                                                                                           .CreatePrivateRestUrl(ApiType
                                                                                            .Publications,
                                                                                            PublicationsApiCommand
                                                                                               .EditPublication));

        /// <summary>
        /// The ids go in the body through the ActionPublicationData constructor that takes no
        /// apartment ids. Paging defaults to page 0 with 20 items and goes in the URL.
        /// </summary>
        public Task<TryApiResult<PageableResponse<VotedMember>>> GetPublicationReactions(string publicationId,
            string publicationVariantId, int page = 0, int count = 20) =>
            _privateRestApiService.TryPostAsync<ActionPublicationData, PageableResponse<VotedMember>>(
                new ActionPublicationData(publicationId, publicationVariantId),
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Publications,
                    PublicationsApiCommand.GetPublicationReactions, page, count));

        /// <summary>
        /// A GET whose only argument is the publication id in the URL.
        /// </summary>
        public Task<TryApiResult<ViewPublicationResponse>> ViewPublication(string publicationId) =>
            _privateRestApiService.TryGetAsync<ViewPublicationResponse>(
                ServerUrlFactory.CreatePrivateRestUrl(
                    ApiType.Publications, PublicationsApiCommand.ViewPublication, publicationId));

        /// <summary>
        /// Unlike reactions, the publication id and paging all go into the URL of a GET, in the
        /// order id, page, count, with defaults of page 0 and 20 items.
        /// </summary>
        public Task<TryApiResult<PageableResponse<PublicationLikedUser>>> GetPublicationLikedUsers(
            string publicationId, int page = 0, int count = 20) =>
            _privateRestApiService.TryGetAsync<PageableResponse<PublicationLikedUser>>(
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Publications,
                    PublicationsApiCommand.GetPublicationLikedUsers, publicationId, page, count));

        /// <summary>
        /// Same shape as GetPublicationLikedUsers, using the viewed-users command.
        /// </summary>
        public Task<TryApiResult<PageableResponse<PublicationViewedUser>>> GetPublicationViewedUsers(
            string publicationId, int page = 0, int count = 20) =>
            _privateRestApiService.TryGetAsync<PageableResponse<PublicationViewedUser>>(
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Publications,
                    PublicationsApiCommand.GetPublicationViewedUsers, publicationId, page, count));
    }
}
