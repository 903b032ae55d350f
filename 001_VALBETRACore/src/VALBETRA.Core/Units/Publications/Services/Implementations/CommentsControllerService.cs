/*
 * Wraps the comments API for one publication's comments: it loads pages of comments, adds text or
 * photo comments, deletes them and likes them, and turns every failure into an unsucceeded
 * TryResult or false. A photo comment is first uploaded through the files service. Its link and
 * optional pixel size are then serialized to JSON and sent as the comment payload, through the
 * same private AddComment path that text comments use. After a successful add or delete, the
 * server's new comment count is pushed through the internal notification hub so listeners can
 * update the publication's counter. A delete also announces the removed comment id. The class
 * keeps no state beyond the injected services.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Units.Messenger.Models.FilePayloads;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.Publications.API.Interfaces;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Publications.Services.Abstractions;
using Newtonsoft.Json;

namespace VALBETRA.Core.Units.Publications.Services.Implementations
{
    public class CommentsControllerService : ICommentsControllerService
    {
        #region -- Private fields - creation, constructor --

        private readonly ICommentsApiService _commentsApiService;
        private readonly IInternalNotificationHubService _internalNotificationHubService;
        private readonly IProfileService _profileService;
        private readonly IFilesSendService _filesSendService;
        private readonly IImageSizeService _imageSizeService;

        #endregion

        #region -- Public properties - creation, constructor --

        public CommentsControllerService(ICommentsApiService commentsApiService,
                                         IInternalNotificationHubService internalNotificationHubService,
                                         IProfileService profileService,
                                         IFilesSendService filesSendService,
                                         IImageSizeService imageSizeService)
        {
            _commentsApiService = commentsApiService;
            _internalNotificationHubService = internalNotificationHubService;
            _profileService = profileService;
            _filesSendService = filesSendService;
            _imageSizeService = imageSizeService;
        }

        #endregion

        #region -- Public methods --

        /// <summary>
        /// A page counts as failed when the call fails, when the result is null or when its Content
        /// is null. An empty Content list still succeeds.
        /// </summary>
        public async Task<TryResult<PageableResponse<Comment>>> GetComments(string publicationId, int page, int size)
        {
            TryApiResult<PageableResponse<Comment>> response = await _commentsApiService.SyncComments(publicationId, page, size)
                                                                                        .ConfigureAwait(false);

            if (!response.OperationSucceeded || response.Result?.Content == null)
                return TryResult.Unsucceed<PageableResponse<Comment>>();

            return TryResult.Create(true, response.Result);
        }

        public Task<TryResult<Comment>> AddTextComment(string publicationId, string text) =>
            AddComment(publicationId, text, ContentType.TEXT);

        /// <summary>
        /// The photo must upload before any comment call is made. If the upload fails or returns no
        /// file, the comments API is never called.
        /// </summary>
        public async Task<TryResult<Comment>> AddPhotoComment(string publicationId, string pathToPhoto)
        {
            TryResult<Files.Models.File> upload = await _filesSendService.AttemptSendFileToServer(pathToPhoto)
                                                                         .ConfigureAwait(false);

            if (!upload.OperationSucceeded || upload.Result == null)
                return TryResult.Unsucceed<Comment>();

            // When GetImageSize returns null, Width and Height are left unset on the DTO.
            var photo = new PhotoPayloadDTO(upload.Result.Link);
            ImageSize size = _imageSizeService.GetImageSize(pathToPhoto);
            if (size != null)
            {
                photo.Width = size.Width;
                photo.Height = size.Height;
            }

            // The JSON of the photo DTO becomes the payload, so the locally built Comment carries
            // this same JSON string as its Payload.
            return await AddComment(publicationId, JsonConvert.SerializeObject(photo), ContentType.PHOTO).ConfigureAwait(false);
        }

        /// <summary>
        /// publicationId only labels the count update. The server delete is addressed by commentId
        /// alone.
        /// </summary>
        public async Task<bool> DeleteComment(string publicationId, string commentId)
        {
            TryApiResult<DeleteCommentResponse> response = await _commentsApiService.DeleteComment(commentId)
                                                                                    .ConfigureAwait(false);

            if (!response.OperationSucceeded)
                return false;

            // Both notifications happen only after the server confirms the delete. When the
            // response has no result, the count pushed is 0.
            _internalNotificationHubService.CommentDeleted(commentId);
            UpdatePublicationCommentsCount(new PublicationCommentsCount
            {
                PublicationId = publicationId,
                Count = response.Result?.CommentsCount ?? 0
            });

            return true;
        }

        /// <summary>
        /// The server's Likes for the comment is returned as is. A missing result counts as
        /// failure.
        /// </summary>
        public async Task<TryResult<Likes>> SetLike(string commentId)
        {
            TryApiResult<Likes> response = await _commentsApiService.SetLike(commentId).ConfigureAwait(false);

            if (!response.OperationSucceeded || response.Result == null)
                return TryResult.Unsucceed<Likes>();

            return TryResult.Create(true, response.Result);
        }

        /// <summary>
        /// Add and delete both route their count through this method, and callers can also push a
        /// count directly.
        /// </summary>
        public void UpdatePublicationCommentsCount(PublicationCommentsCount publicationCommentsCount) =>
            _internalNotificationHubService.UpdatePublicationComments(publicationCommentsCount);

        #endregion

        #region -- Private helpers --

        /// <summary>
        /// This path is shared by text and photo comments. It builds the new Comment locally from
        /// the server response and the current profile instead of reloading the list. It starts
        /// with an empty Likes.
        /// </summary>
        private async Task<TryResult<Comment>> AddComment(string publicationId, string payload, ContentType contentType)
        {
            TryApiResult<AddCommentResponse> response = await _commentsApiService.AddComment(publicationId, payload, contentType)
                                                                                 .ConfigureAwait(false);

            if (!response.OperationSucceeded || response.Result == null)
                return TryResult.Unsucceed<Comment>();

            // The profile may be null. Then Id and AvatarLink are null and ShortName trims to
            // empty. With Firstname "Ann" and Lastname null, "Ann " trims to "Ann".
            var profile = _profileService.Profile;
            var comment = new Comment
            {
                Id = response.Result.Id,
                CreateTime = response.Result.CreateTime,
                PublicationId = publicationId,
                MessageType = contentType,
                Payload = payload,
                CommentLikes = new Likes(),
                UserInfo = new CommentUser
                {
                    Id = profile?.Id,
                    AvatarLink = profile?.AvatarLink,
                    ShortName = $"{profile?.Firstname} {profile?.Lastname}".Trim(),
                    Line2 = response.Result.Line2
                }
            };

            // The count comes from the server response, not from adding one locally.
            UpdatePublicationCommentsCount(new PublicationCommentsCount
            {
                PublicationId = publicationId,
                Count = response.Result.CommentsCount
            });

            return TryResult.Create(true, comment);
        }

        #endregion
    }
}
