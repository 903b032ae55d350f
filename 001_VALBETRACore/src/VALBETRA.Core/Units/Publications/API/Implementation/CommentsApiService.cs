/*
 * Wraps the comment operations on publications as calls through the injected private REST service.
 * Each method builds its endpoint with ServerUrlFactory.CreatePrivateRestUrl, using
 * ApiType.Publications, a CommentsApiCommand value and any ids or paging values as extra URL
 * arguments. The HTTP task is returned without awaiting, so callers await it and read success or
 * failure from the TryApiResult. The class holds no state besides the service set in the
 * constructor.
 */
using System.Threading.Tasks;

using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Network.Factories;
using VALBETRA.Core.Units.Network.Rest.Interfaces;
using VALBETRA.Core.Units.Publications.API.Interfaces;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Models;

namespace VALBETRA.Core.Units.Publications.API.Implementation
{
	public class CommentsApiService : ICommentsApiService
	{
        private readonly IPrivateRestApiService _privateRestApiService;

        public CommentsApiService(IPrivateRestApiService privateRestAttemptService)
		{
            _privateRestApiService = privateRestAttemptService;
		}

        /// <summary>
        /// Sends a POST whose JSON body is an AddCommentData built from the publication id, the
        /// comment payload and its content type.
        /// </summary>
        public Task<TryApiResult<AddCommentResponse>> AddComment(string publicationId, string payload, ContentType messageType)
        {
            return _privateRestApiService.TryPostAsync<AddCommentData, AddCommentResponse>(
                new AddCommentData(publicationId, payload, messageType),
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Publications, CommentsApiCommand.Add));
        }

        public Task<TryApiResult<DeleteCommentResponse>> DeleteComment(string commentId)
        {
            // Sends an empty object as the DELETE body, because the comment id travels only in the
            // URL.
            return _privateRestApiService.TryDeleteAsync<object, DeleteCommentResponse>(new object(),
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Publications, CommentsApiCommand.Delete, commentId));
        }

        public Task<TryApiResult<PageableResponse<Comment>>> SyncComments(string publicationId, int page, int size)
        {
            // The publication id goes in the POST body, while page and size are passed to the URL
            // factory.
            return _privateRestApiService.TryPostAsync<SyncCommentsData, PageableResponse<Comment>>(
                new SyncCommentsData(publicationId),
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Publications, CommentsApiCommand.Sync, page, size));
        }

        public Task<TryApiResult<Likes>> SetLike(string commentId)
        {
            // Sends a PUT with an empty body to like the comment named in the URL, and returns the
            // updated Likes.
            return _privateRestApiService.TryPutAsync<object, Likes>(new object(),
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Publications, CommentsApiCommand.AddLikes, commentId));
        }

        public Task<TryApiResult<PageableResponse<CommentedUser>>> GetCommentedUsers(string commentId, int page, int size)
        {
            // A GET carries no body, so the comment id, page and size are all passed to the URL
            // factory.
            return _privateRestApiService.TryGetAsync<PageableResponse<CommentedUser>>(
                ServerUrlFactory.CreatePrivateRestUrl(ApiType.Publications, CommentsApiCommand.GetCommentedUsers, commentId, page, size));
        }
    }
}
