namespace VALBETRA.Core.Units.Publications.API.Interfaces
{
    using System.Threading.Tasks;
    using VALBETRA.Core.Common.Models;
    using VALBETRA.Core.Units.Files.Enums;
    using VALBETRA.Core.Units.Publications.DTO;
    using VALBETRA.Core.Units.Publications.Models;
    using VALBETRA.Core.Units.Users.Models;

    /// <summary>
    /// Raw comment endpoints. AddComment sends the payload together with a ContentType, so one call
    /// serves every content type. SetLike takes no like or dislike argument and returns a Likes
    /// object. SyncComments and GetCommentedUsers are paged by page and size.
    /// </summary>
    public interface ICommentsApiService
    {
        /// <summary>
        ///     Adding comment to publication
        /// </summary>
        /// <param name="publicationId"></param>
        /// <param name="payload"></param>
        /// <param name="messageType"></param>
        /// <returns></returns>
        Task<TryApiResult<AddCommentResponse>> AddComment(string publicationId, string payload,
            ContentType messageType);
        
        /// <summary>
        ///     Delete comment from publication
        /// </summary>
        /// <param name="commentId"></param>
        /// <returns></returns>
        Task<TryApiResult<DeleteCommentResponse>> DeleteComment(string commentId);

        /// <summary>
        ///     Downloading publication comments
        /// </summary>
        /// <param name="publicationId"></param>
        /// <param name="page"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        Task<TryApiResult<PageableResponse<Comment>>> SyncComments(string publicationId,
            int page,
            int size);


        /// <summary>
        ///     Opinion upvote or downvote
        /// </summary>
        /// <param name="commentId"></param>
        /// <returns></returns>
        Task<TryApiResult<Likes>> SetLike(string commentId);
        
        /// <summary>
        ///     Get commented users
        /// </summary>
        /// <param name="commentId"></param>
        /// <param name="page"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        Task<TryApiResult<PageableResponse<CommentedUser>>> GetCommentedUsers(string commentId,
            int page,
            int size);
    }
}
