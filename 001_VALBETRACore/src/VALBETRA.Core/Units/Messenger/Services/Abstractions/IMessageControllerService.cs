/*
 * Declares the message actions behind sending. Text, one or several photos, and files go to a
 * conversation id with an optional ReplyToMessage. Editing, resending, cancelling, failing, likes
 * and local inserts work on existing MessageEntity values or on ids. Sends return nothing, edit
 * and like use TryResult, and resend uses TryDetailResult.
 */
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Messenger.Models.FilePayloads;
using VALBETRA.Core.Units.Publications.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Services.Abstractions
{
    public interface IMessageControllerService
    {
        /// <summary>
        /// Takes the whole MessageEntity, as ResendMessageAsync and FailedMessageAsync also do.
        /// </summary>
        Task CancelSendMessage(MessageEntity message);

        Task SendMessageAsync(string message, string conversationId, ReplyToMessage replyToMessage = null);

        Task<TryResult<string>> EditMessageAsync(string message, string messageId);

        /// <summary>
        /// Photos come as file paths; description and reply are optional and stay null when
        /// omitted.
        /// </summary>
        Task SendPhotosAsync(List<string> pathToPhotos, string conversationId,
                             string description = null, ReplyToMessage replyToMessage = null);

        /// <summary>
        /// The single-photo form takes a PhotoPayloadDTO rather than a path.
        /// </summary>
        Task SendPhotoAsync(PhotoPayloadDTO payload, string conversationId, ReplyToMessage replyToMessage = null);

        Task SendFileAsync(string filePath, string description, string conversationId, ReplyToMessage replyToMessage = null);

        /// <summary>
        /// The result carries an IMessage, the read-only message shape, inside TryDetailResult.
        /// </summary>
        Task<TryDetailResult<IMessage>> ResendMessageAsync(MessageEntity message);

        /// <summary>
        /// Returns the created MessageEntity; description is optional.
        /// </summary>
        Task<MessageEntity> AddLocalMessage(string conversationId, string payload,
                                            ContentType contentType, string description = null);

        Task FailedMessageAsync(MessageEntity message);

        Task<TryResult<Likes>> SetLike(string messageId);
    }
}
