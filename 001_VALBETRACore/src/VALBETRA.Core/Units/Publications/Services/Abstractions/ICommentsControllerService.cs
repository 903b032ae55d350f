using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Publications.Services.Abstractions
{
    using VALBETRA.Core.Common.Models;
    using VALBETRA.Core.Units.Publications.Models;

    public interface ICommentsControllerService
    {

        /// <summary>
        ///     Gets comments from server
        /// </summary>
        /// <param name="publicationId">Publication id</param>
        /// <param name="page">Page to be loaded</param>
        /// <param name="size">Page size</param>
        /// <returns>Method call result, comments list</returns>
        Task<TryResult<PageableResponse<Comment>>> GetComments(string publicationId, int page, int size);
        /// <summary>
        /// Returns the created Comment inside TryResult rather than a bare flag.
        /// </summary>
        Task<TryResult<Comment>> AddTextComment(string publicationId, string text);
        /// <summary>
        /// Takes the path of a local photo, not its contents.
        /// </summary>
        Task<TryResult<Comment>> AddPhotoComment(string publicationId, string pathToPhoto);

        /// <summary>
        ///     Delete comment
        /// </summary>
        /// <param name="publicationId">Publication id</param>
        /// <param name="commentId">Comment, that will be deleted</param>
        /// <returns>Method call result</returns>
        Task<bool> DeleteComment(string publicationId, string commentId);

        /// <summary>
        ///     Like comment
        /// </summary>
        /// <param name="commentId"></param>
        /// <returns></returns>
        Task<TryResult<Likes>> SetLike(string commentId);

        /// <summary>
        /// Synchronous and returns nothing. It applies a PublicationCommentsCount outside the
        /// server calls above.
        /// </summary>
        void UpdatePublicationCommentsCount(PublicationCommentsCount publicationCommentsCount);

    }
}
