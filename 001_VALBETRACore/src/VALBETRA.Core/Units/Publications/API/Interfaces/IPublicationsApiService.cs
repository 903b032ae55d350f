using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Publications.API.Interfaces
{
    using VALBETRA.Core.Common.Models;
    using VALBETRA.Core.Units.Publications.DTO;
    using VALBETRA.Core.Units.Network.Enums;
    using VALBETRA.Core.Units.Publications.Enums;
    using VALBETRA.Core.Units.Publications.Models;

    /// <summary>
    /// Raw publication endpoints. SearchPublications is paged by page and size and filtered by
    /// group ids and PublicationsType. SyncPublications takes only a lastUpdate timestamp and a
    /// page size and returns a plain list rather than a PageableResponse. With no page argument,
    /// changes beyond one page can only be reached by moving lastUpdate forward.
    /// AnswerOnPublication takes a list of apartmentIds, so one answer can cover several
    /// apartments. Its result carries the variant counts and the voting status. RatePublication
    /// accepts any RateType, including UNDEFINED.
    /// </summary>
    public interface IPublicationsApiService
    {
        /// <summary>
        ///     Search for publications by filter
        /// </summary>
        /// <param name="groupIds">Filter by groups which owner this</param>
        /// <param name="types">Filter by publication types</param>
        /// <param name="page">Page number to load</param>
        /// <param name="size">Page size to load</param>
        /// <returns> <see cref="TryApiResult{Publication}" /> contains paged publications or error code</returns>
        Task<TryApiResult<PageableResponse<Publication>>> SearchPublications(List<string> groupIds,
            List<PublicationsType> types, int page, int size);

        /// <summary>
        ///     Loads publications from server, that was updated after `lastUpdate`
        /// </summary>
        /// <param name="lastUpdate">Get publications after this timestamp</param>
        /// <param name="pageSize">Page size to load</param>
        /// <returns>List<see cref="Publication" /> >> or error code</returns>
        Task<TryApiResult<List<Publication>>> SyncPublications(long lastUpdate, int pageSize);

        /// <summary>
        ///     Loads publication by id
        /// </summary>
        /// <param name="publicationId">Loaded publication id</param>
        /// <returns><see cref="TryApiResult{Publication}" /> contains publication data or error code</returns>
        Task<TryApiResult<Publication>> GetPublication(string publicationId);

        /// <summary>
        ///     Adding publication to server
        /// </summary>
        /// <param name="addPublicationData">Collected data from publication screen</param>
        /// <returns><see cref="TryApiResult{Publication}" /> contains added publication data or error code</returns>
        Task<TryApiResult<Publication>> AddPublication(AddPublicationData addPublicationData);

        /// <summary>
        ///     Updating publication 
        /// </summary>
        /// <param name="publication">Edited publication</param>
        /// <returns><see cref="TryApiResult{Publication}" /> contains updated publication data or error code</returns>
        Task<TryApiResult<Publication>> EditPublication(EditPublicationData publication);

        /// <summary>
        ///     Publication status change
        /// </summary>
        /// <param name="publicationId">Updated publication id</param>
        /// <param name="status">New publication status</param>
        /// <returns><see cref="TryApiResult{ResponseStatus}" /> update request status or error code</returns>
        Task<TryApiResult<ResponseStatus>> ChangePublicationStatus(string publicationId, PublicationStatus status);

        /// <summary>
        ///     Answer to a publication
        /// </summary>
        /// <param name="publicationId">Id of answered publication</param>
        /// <param name="publicationVariantId">Id of picked publication variant</param>
        /// <param name="apartmentIds">Answers apartment's id list</param>
        /// <returns><see cref="TryApiResult{PublicationAnswersData}" /> result counts publication variants and voting status or error code</returns>
        Task<TryApiResult<PublicationAnswersData>> AnswerOnPublication(string publicationId,
            string publicationVariantId, List<string> apartmentIds);
        
        /// <summary>
        /// Lists the members who voted for one variant of a publication. Like the liked and viewed
        /// user lists, page and count default to 0 and 20.
        /// </summary>
        Task<TryApiResult<PageableResponse<VotedMember>>> GetPublicationReactions(string publicationId,
            string publicationVariantId,
            int page = 0, int count = 20);
        
        /// <summary>
        ///     Viewed publication request
        /// </summary>
        /// <param name="publicationId">Unique publication ID</param>
        /// <returns><see cref="TryApiResult{string}" /> contains status object or error</returns>
        Task<TryApiResult<ViewPublicationResponse>> ViewPublication(string publicationId);
        
        /// <summary>
        ///     Rate publication request
        /// </summary>
        /// <param name="publicationId">Unique publication ID</param>
        /// <returns><see cref="TryApiResult{string}" /> contains status object or error</returns>
        Task<TryApiResult<RatePublicationResponse>> RatePublication(string publicationId, RateType rateType);
        
        /// <summary>
        ///     Get liked user list
        /// </summary>
        /// <param name="publicationId"></param>
        /// <param name="page"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        Task<TryApiResult<PageableResponse<PublicationLikedUser>>> GetPublicationLikedUsers(string publicationId,
            int page = 0, int count = 20);

        /// <summary>
        ///     Get viewed user list
        /// </summary>
        /// <param name="publicationId"></param>
        /// <param name="page"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        Task<TryApiResult<PageableResponse<PublicationViewedUser>>> GetPublicationViewedUsers(string publicationId,
            int page = 0, int count = 20);
    }
}
