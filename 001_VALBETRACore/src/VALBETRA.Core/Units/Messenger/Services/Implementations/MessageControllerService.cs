/*
 * Sends, resends, edits, cancels and fails chat messages, keeping the local message store,
 * conversation notifications and server calls in step. Every send path first saves the message
 * locally and registers a cancellation source keyed by the message's CreateTime. For photos and
 * files with a local path it uploads first, reporting progress through ProgressChanged, and only
 * then sends the message request. SendMessageRequest finishes a send by marking the message SENT
 * with server data, and FailedMessageAsync marks it FAILED; both clear the shared tracking
 * dictionaries under one lock. Cancellation relies on the per-message token plus a direct call to
 * FailedMessageAsync.
 */
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Services;
using VALBETRA.Core.Helpers;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Units.Files.Models;
using VALBETRA.Core.Units.Messenger.API.Abstractions;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Exceptions;
using VALBETRA.Core.Units.Messenger.Factories;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Messenger.Models.FilePayloads;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.Publications.Models;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static MvvmCross.Mvx;

namespace VALBETRA.Core.Units.Messenger.Services.Implementations
{
    /// <summary>
    /// Holds the in-flight state of outgoing messages in two dictionaries guarded by _sendingLock,
    /// so cancel, progress and completion calls from different threads see a consistent view.
    /// </summary>
    internal class MessageControllerService : IMessageControllerService
    {
        /// <summary>
        /// Upload service that turns local photo or file payloads into uploaded results; the field
        /// name differs from its type, but it is used only for uploads.
        /// </summary>
        private readonly IPayloadUploadService _fileMessageService;
        private readonly IInternalNotificationHubService _internalNotificationHub;
        private readonly IConversationCacheService _conversationCacheService;
        private readonly IMessageCacheService _messageCacheService;
        private readonly ISyncDataContextService _syncDataContextService;
        private readonly IProfileService _profileService;
        private readonly IMessagingApiService _messagingApiService;
        private readonly IMessagesLineService _messagesLineService;

        /// <summary>
        /// Cancellation sources for messages being sent, keyed by CreateTime because a message's Id
        /// is only set from the server response in SendMessageRequest. TryAdd keeps an existing
        /// entry, so two messages with the same CreateTime would share the first source.
        /// </summary>
        private readonly Dictionary<long, CancellationTokenSource> ActiveSendingMessages = new Dictionary<long, CancellationTokenSource>();
        /// <summary>
        /// Messages whose upload is in progress, keyed by the local photo code or file path, so
        /// ProgressChanged can find the message from the progress Tag.
        /// </summary>
        private readonly Dictionary<string, MessageEntity> ProgressSendingMessages = new Dictionary<string, MessageEntity>();
        /// <summary>
        /// Guards both dictionaries and every rewrite of a tracked message's Payload, so upload
        /// progress updates and the final uploaded payload do not overwrite each other.
        /// </summary>
        private readonly object _sendingLock = new object();

        /// <summary>
        /// Takes all collaborators by injection; the logger, image size, preload, storage and file
        /// store services are resolved from the container at the point of use instead.
        /// </summary>
        public MessageControllerService(IPayloadUploadService fileMessageService,
                                        IInternalNotificationHubService internalNotificationHub,
                                        IConversationCacheService conversationCacheService,
                                        IMessageCacheService messageCacheService,
                                        ISyncDataContextService syncDataContextService,
                                        IProfileService profileService,
                                        IMessagingApiService messagingApiService,
                                        IMessagesLineService messagesLineService)
        {
            _fileMessageService = fileMessageService;
            _internalNotificationHub = internalNotificationHub;
            _conversationCacheService = conversationCacheService;
            _messageCacheService = messageCacheService;
            _syncDataContextService = syncDataContextService;
            _profileService = profileService;
            _messagingApiService = messagingApiService;
            _messagesLineService = messagesLineService;
        }

        /// <summary>
        /// Cancels the token of an active send, if one is registered, and then marks the message
        /// FAILED. The internal send paths return quietly when they see the cancelled token, so
        /// FailedMessageAsync here is what puts the message into its final state.
        /// </summary>
        public async Task CancelSendMessage(MessageEntity message)
        {
            CancellationTokenSource cancellationTokenSource;
            // The lookup happens under the lock, but Cancel runs outside it; a message that is not
            // in the dictionary is still marked failed.
            lock (_sendingLock)
                ActiveSendingMessages.TryGetValue(message.CreateTime, out cancellationTokenSource);
            cancellationTokenSource?.Cancel();
            await FailedMessageAsync(message);
        }

        /// <summary>
        /// Only a FAILED message can be resent; any other status returns an unsuccessful result
        /// with an explanatory text and nothing is changed.
        /// </summary>
        public async Task<TryDetailResult<IMessage>> ResendMessageAsync(MessageEntity message)
        {
            ConditionService.CheckIfNotNull(message);
            if (message.Status != MessageStatus.FAILED)
                return TryDetailResult.Unsucceed<IMessage>("Cannot resend not failed message");

            // Resets the status and stamps the current UTC time as ServerReceiveTime, then
            // notifies listeners so the message shows as pending again before the send starts.
            message.Status = MessageStatus.FORMED;
            message.ServerReceiveTime = DateConvertor.GetCurrentTimeInUtc;
            _internalNotificationHub.MessagesReceived(new[] { message });
            return await SendMessage(message);
        }

        /// <summary>
        /// Reuses the message's cancellation source if one is still registered, otherwise creates
        /// and registers a new one, then sends by content type. A successful result only means the
        /// send path ran to its end: the internal methods handle their own failures by calling
        /// FailedMessageAsync, so the message Status is what tells whether it was delivered.
        /// </summary>
        private async Task<TryDetailResult<IMessage>> SendMessage(MessageEntity message)
        {
            CancellationTokenSource cancellationTokenSource;
            lock (_sendingLock)
            {
                if (!ActiveSendingMessages.TryGetValue(message.CreateTime, out cancellationTokenSource))
                {
                    cancellationTokenSource = new CancellationTokenSource();
                    ActiveSendingMessages.TryAdd(message.CreateTime, cancellationTokenSource);
                }
            }

            switch (message.MessageType)
            {
                case ContentType.TEXT:
                    await SendMessageInternalAsync(message, cancellationTokenSource.Token).ConfigureAwait(false);
                    return TryDetailResult.Create<IMessage>(true, message);

                case ContentType.PHOTO:
                    await SendPhotoInternalAsync(message, cancellationTokenSource.Token).ConfigureAwait(false);
                    return TryDetailResult.Create<IMessage>(true, message);

                case ContentType.FILE:
                    await SendFileInternalAsync(message, cancellationTokenSource.Token).ConfigureAwait(false);
                    return TryDetailResult.Create<IMessage>(true, message);

                // Content types other than TEXT, PHOTO and FILE are not sent; their registered
                // cancellation source stays in the dictionary.
                default:
                    return TryDetailResult.Unsucceed<IMessage>();
            }
        }

        /// <summary>
        /// Creates a text message from the current profile's Id, saves it, registers its
        /// cancellation source and notifies listeners before sending, so the message appears
        /// locally right away. Any exception is logged and not rethrown.
        /// </summary>
        public async Task SendMessageAsync(string message, 
                                           string conversationId,
                                           ReplyToMessage replyToMessage = null)
        {
            ConditionService.CheckIfNotNull(message);
            ConditionService.CheckIfNotNull(conversationId);

            try
            {
                var messageObject = MessagesFactory.CreateTextMessage(message, 
                                                                      conversationId, 
                                                                      _profileService.Profile?.Id, 
                                                                      replyToMessage);
                // The message is stored before the cancellation source exists;
                // SendMessageInternalAsync stores it again before sending.
                await _syncDataContextService.MessageEntitySyncService.InsertOrUpdate(messageObject).ConfigureAwait(false);

                var cancellationTokenSource = new CancellationTokenSource();
                lock (_sendingLock)
                    ActiveSendingMessages.TryAdd(messageObject.CreateTime, cancellationTokenSource);

                _internalNotificationHub.MessagesReceived(new[] { messageObject });
                await SendMessageInternalAsync(messageObject, cancellationTokenSource.Token).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                IoCProvider.Resolve<ILogger<MessageControllerService>>().LogError(ex, nameof(SendMessageAsync));
            }
        }

        /// <summary>
        /// Edits on the server first and only then updates the local copy; if the server call
        /// fails, the cached message is left untouched and its ErrorKey, or "Message.Edit.Error"
        /// when that is null, is returned.
        /// </summary>
        public async Task<TryResult<string>> EditMessageAsync(string message, string messageId)
        {
            ConditionService.CheckIfNotNull(message);
            ConditionService.CheckIfNotNull(messageId);

            try
            {

                var response = await _messagingApiService.EditMessage(message, messageId);

                if (!response.OperationSucceeded)
                    return TryResult.Create(false, response.ErrorKey ?? "Message.Edit.Error");

                // Loads the cached entity by Id, replaces its Payload with the new text and stamps
                // EditTime with the current UTC time before saving and notifying.
                var messageObject = await _messageCacheService.GetMessage(messageId);

                messageObject.Payload = message;
                messageObject.EditTime = DateConvertor.GetCurrentTimeInUtc;
                await _syncDataContextService.MessageEntitySyncService.InsertOrUpdate(messageObject).ConfigureAwait(false);

                _internalNotificationHub.MessagesReceived(new[] { messageObject });

                // Success carries an empty string in place of an error key.
                return TryResult.Create(true, string.Empty);

            }
            catch (Exception ex)
            {
                IoCProvider.Resolve<ILogger<MessageControllerService>>().LogError(ex, nameof(EditMessageAsync));
            }

            // Reached only after an exception was logged; the caller gets the generic edit error
            // key.
            return TryResult.Create(false, "Message.Edit.Error");
        }
        /// <summary>
        /// Text send path: stops at once if the message was already cancelled, otherwise saves it,
        /// republishes its conversation and sends the request with retries.
        /// </summary>
        private async Task SendMessageInternalAsync(MessageEntity message, CancellationToken cancellationToken)
        {
            try
            {
                if (cancellationToken.IsCancellationRequested)
                    return;

                await _syncDataContextService.MessageEntitySyncService.InsertOrUpdate(message).ConfigureAwait(false);
                await UpdateConversation(message).ConfigureAwait(false);

                await SendMessageRequest(message, cancellationToken);
            }
            catch (NetworkSelectionException)
            {
                await FailedMessageAsync(message).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                IoCProvider.Resolve<ILogger<MessageControllerService>>().LogError(ex, nameof(SendMessageInternalAsync));
                await FailedMessageAsync(message).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Creates one photo message per path, with the description only on the first photo and an
        /// empty one on the rest. Each message is saved, registered and announced before any upload
        /// starts; then all uploads run at the same time.
        /// </summary>
        public async Task SendPhotosAsync(List<string> pathToPhotos,
                                          string conversationId,
                                          string description = null,
                                          ReplyToMessage replyToMessage = null)
        {
            ConditionService.CheckIfNotNull(pathToPhotos);
            ConditionService.CheckIfNotNull(conversationId);

            var messages = new List<MessageEntity>();

            for (var i = 0; i < pathToPhotos.Count; i++)
            {
                var photoPath = pathToPhotos[i];
                var payload = new PhotoPayloadDTO(photoPath, i == 0 ? description : string.Empty);
                // Reads the image dimensions from the path; if the size service returns null,
                // Height and Width keep their defaults.
                var size = IoCProvider.Resolve<IImageSizeService>().GetImageSize(payload.Code);
                if (size != null)
                {
                    payload.Height = size.Height;
                    payload.Width = size.Width;
                }

                var messageObject = MessagesFactory.CreatePhotoMessage(payload, 
                                                                       conversationId, 
                                                                       _profileService.Profile?.Id,
                                                                       replyToMessage);
                await _syncDataContextService.MessageEntitySyncService.InsertOrUpdate(messageObject).ConfigureAwait(false);

                var cancellationTokenSource = new CancellationTokenSource();
                lock (_sendingLock)
                    ActiveSendingMessages.TryAdd(messageObject.CreateTime, cancellationTokenSource);

                _internalNotificationHub.MessagesReceived(new[] { messageObject });
                messages.Add(messageObject);
            }

            // No explicit payload is passed, so each send reads the photo code back from the
            // stored message Payload. GetSendingToken needs the entry registered above to still
            // exist when the enumeration reaches that message.
            await Task.WhenAll(messages.Select(x => SendPhotoInternalAsync(x, GetSendingToken(x.CreateTime))));
        }

        /// <summary>
        /// Sends a single photo whose payload is already built, filling Height and Width from the
        /// image when a size is available. Exceptions are logged and not rethrown.
        /// </summary>
        public async Task SendPhotoAsync(PhotoPayloadDTO payload, 
                                         string conversationId,
                                         ReplyToMessage replyToMessage = null)
        {
            ConditionService.CheckIfNotNull(payload);
            ConditionService.CheckIfNotNull(conversationId);

            try
            {
                var size = IoCProvider.Resolve<IImageSizeService>().GetImageSize(payload.Code);
                if (size != null)
                {
                    payload.Height = size.Height;
                    payload.Width = size.Width;
                }
                var messageObject = MessagesFactory.CreatePhotoMessage(payload, 
                                                                       conversationId, 
                                                                       _profileService.Profile?.Id,
                                                                       replyToMessage);
                await _syncDataContextService.MessageEntitySyncService.InsertOrUpdate(messageObject).ConfigureAwait(false);

                var cancellationTokenSource = new CancellationTokenSource();
                lock (_sendingLock)
                    ActiveSendingMessages.TryAdd(messageObject.CreateTime, cancellationTokenSource);

                _internalNotificationHub.MessagesReceived(new[] { messageObject });
                // The payload object is passed on so the upload uses it directly instead of
                // deserializing the stored message Payload.
                await SendPhotoInternalAsync(messageObject, cancellationTokenSource.Token, payload).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                IoCProvider.Resolve<ILogger<MessageControllerService>>().LogError(ex, nameof(SendPhotoAsync));
            }
        }

        /// <summary>
        /// Builds a file payload from the path, its length in bytes and the description, then
        /// saves, registers and announces the message before uploading it. FileInfo.Length throws
        /// if the file does not exist; that exception is caught and logged here, and the message is
        /// not marked failed.
        /// </summary>
        public async Task SendFileAsync(string filePath, 
                                        string description, 
                                        string conversationId,
                                        ReplyToMessage replyToMessage = null)
        {
            ConditionService.CheckIfNotNull(filePath);
            ConditionService.CheckIfNotNull(conversationId);

            try
            {
                var fileInfo = new FileInfo(filePath);

                var payload = new FilePayloadDTO(filePath, fileInfo.Length, description);

                var messageObject = MessagesFactory.CreateFileMessage(payload, 
                                                                      conversationId, 
                                                                      _profileService.Profile?.Id,
                                                                      replyToMessage);
                await _syncDataContextService.MessageEntitySyncService.InsertOrUpdate(messageObject).ConfigureAwait(false);

                var cancellationTokenSource = new CancellationTokenSource();
                lock (_sendingLock)
                    ActiveSendingMessages.TryAdd(messageObject.CreateTime, cancellationTokenSource);

                _internalNotificationHub.MessagesReceived(new[] { messageObject });
                await SendFileInternalAsync(messageObject, cancellationTokenSource.Token, payload).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                IoCProvider.Resolve<ILogger<MessageControllerService>>().LogError(ex, nameof(SendFileAsync));
            }
        }

        /// <summary>
        /// Photo send path. The photo code comes from the explicit payload, else from the stored
        /// Payload; a code starting with "http" counts as already uploaded and goes straight to the
        /// message request, while anything else is a local path that is uploaded first.
        /// </summary>
        private async Task SendPhotoInternalAsync(MessageEntity message, 
                                                  CancellationToken cancellationToken,
                                                  PhotoPayloadDTO payload = null)
        {
            ConditionService.CheckIfNotNull(message);

            try
            {
                await _syncDataContextService.MessageEntitySyncService.InsertOrUpdate(message).ConfigureAwait(false);
                await UpdateConversation(message).ConfigureAwait(false);

                // Deserialization runs even when a payload is given; the stored Payload is the
                // fallback source of the code, for example on resend.
                var dto = JsonConvert.DeserializeObject<PhotoPayloadDTO>(message.Payload);
                var code = payload?.Code ?? dto?.Code ?? null;

                // With no code there is nothing to upload or send, so the message is failed at
                // once.
                if (string.IsNullOrEmpty(code))
                {
                    await FailedMessageAsync(message).ConfigureAwait(false);
                    return;
                }

                if (!code.StartsWith("http"))
                {//it is path
                    // Registers the message for progress updates under its path; if another
                    // message already holds the same path, that entry is kept and progress goes to
                    // the earlier message.
                    lock (_sendingLock)
                        if (!ProgressSendingMessages.TryGetValue(code, out _))
                            ProgressSendingMessages.TryAdd(code, message);

                    var uploadPhotoResult = await _fileMessageService.TryUploadPhotoAsync(payload ?? dto,
                                                                                          cancellationToken, 
                                                                                          ProgressChanged).ConfigureAwait(false);
                    // When the upload fails because of cancellation the method returns without
                    // failing the message, since CancelSendMessage does that itself; any other
                    // upload failure fails it here.
                    if (!uploadPhotoResult.OperationSucceeded)
                    {
                        if (cancellationToken.IsCancellationRequested)
                            return;

                        await FailedMessageAsync(message).ConfigureAwait(false);
                        return;
                    }

                    // Removes the progress entry only if it still points to this message, and
                    // swaps in the uploaded payload under the lock so a late ProgressChanged
                    // cannot write an old payload over it.
                    lock (_sendingLock)
                    {
                        if (ProgressSendingMessages.TryGetValue(code, out var progressEntry) && progressEntry == message)
                            ProgressSendingMessages.Remove(code);
                        message.Payload = JsonConvert.SerializeObject(uploadPhotoResult.Result);
                    }

                    // Warms the image cache with the middle-size address of the uploaded photo so
                    // the sent message can show it without a fresh download.
                    IoCProvider.Resolve<IPreloadImageService>().PreloadImage(uploadPhotoResult.Result.Code.GetImagesUri(PhotoSize.Middle));
                }

                // Saves the uploaded payload before the request, so a failed send later still
                // keeps the remote code and a resend skips the upload.
                await _syncDataContextService.MessageEntitySyncService.InsertOrUpdate(message).ConfigureAwait(false);
                await SendMessageRequest(message, cancellationToken);
            }
            catch (NetworkSelectionException)
            {
                await FailedMessageAsync(message);
            }
            catch (Exception ex)
            {
                IoCProvider.Resolve<ILogger<MessageControllerService>>().LogError(ex, nameof(SendPhotoInternalAsync));
                await FailedMessageAsync(message);
            }
        }

        /// <summary>
        /// File send path, built like the photo path: a Link starting with "http" is sent as is,
        /// and a local path is uploaded first, copied into the app's files folder and replaced by
        /// the uploaded result.
        /// </summary>
        private async Task SendFileInternalAsync(MessageEntity message, 
                                                 CancellationToken cancellationToken,
                                                 FilePayloadDTO payload = null)
        {
            ConditionService.CheckIfNotNull(message);

            try
            {
                await _syncDataContextService.MessageEntitySyncService.InsertOrUpdate(message).ConfigureAwait(false);
                await UpdateConversation(message).ConfigureAwait(false);

                var dto = JsonConvert.DeserializeObject<FilePayloadDTO>(message.Payload);
                // The file location comes from the explicit payload's Link, else from the stored
                // Payload.
                var filePath = payload?.Link ?? dto?.Link ?? null;

                if (string.IsNullOrEmpty(filePath))
                {
                    await FailedMessageAsync(message).ConfigureAwait(false);
                    return;
                }

                if (!filePath.StartsWith("http"))
                {//it is path
                    
                    lock (_sendingLock)
                        if (!ProgressSendingMessages.TryGetValue(filePath, out _))
                            ProgressSendingMessages.TryAdd(filePath, message);
                    var uploadFileResult = await _fileMessageService.TryUploadFileAsync(payload ?? dto,
                                                                                        cancellationToken, 
                                                                                        ProgressChanged).ConfigureAwait(false);
                    // As with photos, a cancelled upload returns silently and any other upload
                    // failure marks the message FAILED.
                    if (!uploadFileResult.OperationSucceeded)
                    {
                        if (cancellationToken.IsCancellationRequested)
                            return;
                        
                        await FailedMessageAsync(message).ConfigureAwait(false);
                        return;
                    }

                    // The local copy is named from the uploaded link without its extension, with
                    // the format taken from the uploaded file name, inside AppSettings.FilesPath.
                    var fileName = uploadFileResult.Result.Name;

                    var destinationPath = IoCProvider.Resolve<IStorageOperationService>()
                                                     .GetFilePath(fileName.GetFileNameWithoutExtension(uploadFileResult.Result.Link),
                                                                  fileName.GetFileFormat(),
                                                                  AppSettings.FilesPath);

                    // Copies the original file to that destination, overwriting any existing file;
                    // the result of TryCopy is not checked, so the send goes on either way.
                    IoCProvider.Resolve<IFileStoreService>().TryCopy(filePath, destinationPath, true);

                    // Same ownership check as for photos: only the entry that still belongs to
                    // this message is removed before its payload is replaced with the uploaded
                    // result.
                    lock (_sendingLock)
                    {
                        if (ProgressSendingMessages.TryGetValue(filePath, out var progressEntry) && progressEntry == message)
                            ProgressSendingMessages.Remove(filePath);
                        message.Payload = JsonConvert.SerializeObject(uploadFileResult.Result);
                    }
                }

                await _syncDataContextService.MessageEntitySyncService.InsertOrUpdate(message).ConfigureAwait(false);
                await SendMessageRequest(message, cancellationToken);
            }
            catch (NetworkSelectionException)
            {
                await FailedMessageAsync(message);
            }
            catch (Exception ex)
            {
                IoCProvider.Resolve<ILogger<MessageControllerService>>().LogError(ex, nameof(SendFileInternalAsync));
                await FailedMessageAsync(message);
            }
        }

        /// <summary>
        /// Sends the message to the server and retries by calling itself after a failure.
        /// attemptCount starts at 0 and the message is failed once a call fails with attemptCount
        /// equal to 3, so there are at most four requests: with counts 0, 1, 2 and 3.
        /// </summary>
        private async Task SendMessageRequest(MessageEntity message,
                                              CancellationToken cancellationToken, 
                                              int attemptCount = 0)
        {
            var sendMessageResult = await _messagingApiService.SendMessage(message, cancellationToken);

            if (!sendMessageResult.OperationSucceeded)
            {
                // A failure caused by cancellation stops the retries without marking the message,
                // leaving that to CancelSendMessage.
                if (cancellationToken.IsCancellationRequested)
                    return;

                if (attemptCount == 3)
                {
                    await FailedMessageAsync(message).ConfigureAwait(false);
                    return;
                }
                attemptCount++;
                await SendMessageRequest(message, cancellationToken, attemptCount);

                return;
            }

            // On success the message is no longer in flight: its cancellation source is dropped
            // and any progress entry pointing to it is found by value, because that dictionary is
            // keyed by path and not by CreateTime.
            lock (_sendingLock)
            {
                ActiveSendingMessages.Remove(message.CreateTime);

                // FirstOrDefault on a dictionary returns a default pair with a null Key when
                // nothing matches, which the next check relies on.
                var progressMessage = ProgressSendingMessages.FirstOrDefault(x => x.Value == message);
                if (progressMessage.Key != null)
                    ProgressSendingMessages.Remove(progressMessage.Key);
            }

            // Copies the server's Id, receive time and index onto the local entity, then marks it
            // SENT, saves it, updates the active message line and notifies listeners.
            var data = sendMessageResult.Result;

            message.Id = data.Id;
            message.ServerReceiveTime = data.ServerReceiveTime;
            message.MessageIndex = data.Index;

            message.Status = MessageStatus.SENT;
            await _syncDataContextService.MessageEntitySyncService.InsertOrUpdate(message).ConfigureAwait(false);
            await _messagesLineService.UpdateActiveLine(message);
            _internalNotificationHub.MessagesReceived(new[] { message });
        }

        /// <summary>
        /// Creates a message through the factory's local-message method and saves it without
        /// sending it to the server. Listeners receive the entity returned by InsertOrUpdate, and
        /// the conversation is republished afterwards.
        /// </summary>
        public async Task<MessageEntity> AddLocalMessage(string conversationId,
                                             string payload, 
                                             ContentType contentType,
                                             string description = null)
        {
            var messageObject = MessagesFactory.CreateLocalMessage(payload, 
                                                                   conversationId, 
                                                                   contentType,
                                                                   _profileService.Profile?.Id,
                                                                   description);
            var insertedMessage = await _syncDataContextService.MessageEntitySyncService.InsertOrUpdate(messageObject).ConfigureAwait(false);
            _internalNotificationHub.MessagesReceived(new[] { insertedMessage });
            await UpdateConversation(insertedMessage);

            return insertedMessage;
        }

        /// <summary>
        /// Puts a message into its final failed state: stops tracking it, sets Status to FAILED and
        /// MessageIndex to -1, clears upload progress from photo and file payloads, then saves and
        /// notifies.
        /// </summary>
        public async Task FailedMessageAsync(MessageEntity message)
        {
            ConditionService.CheckIfNotNull(message);
            
            // Both removals are safe to run when the message is not tracked; Remove on a missing
            // key does nothing.
            lock (_sendingLock)
            {
                ActiveSendingMessages.Remove(message.CreateTime);

                var progressMessage = ProgressSendingMessages.FirstOrDefault(x => x.Value == message);
                if (progressMessage.Key != null)
                    ProgressSendingMessages.Remove(progressMessage.Key);
            }

            message.Status = MessageStatus.FAILED;
            message.MessageIndex = -1;

            // Photo and file payloads carry upload progress, so it is reset to null before saving,
            // so a failed message does not show a stuck progress value. Text payloads are left as
            // they are.
            switch (message.MessageType)
            {
                case ContentType.PHOTO:
                    var photoMessageDTO = JsonConvert.DeserializeObject<PhotoPayloadDTO>(message.Payload);
                    photoMessageDTO.UpdateProgress(null); 
                    message.Payload = JsonConvert.SerializeObject(photoMessageDTO);
                    break;
                case ContentType.FILE:
                    var fileMessageDTO = JsonConvert.DeserializeObject<FilePayloadDTO>(message.Payload);
                    fileMessageDTO.UpdateProgress(null);
                    message.Payload = JsonConvert.SerializeObject(fileMessageDTO);
                    break;
            }

            await _syncDataContextService.MessageEntitySyncService.InsertOrUpdate(message).ConfigureAwait(false);

            _internalNotificationHub.MessagesReceived(new[] { message });
        }
        /// <summary>
        /// Loads the message's conversation from the cache and republishes it, so listeners refresh
        /// that conversation after a send.
        /// </summary>
        private async Task UpdateConversation(MessageEntity message)
        {
            ConditionService.CheckIfNotNull(message);

            var conversation = await _conversationCacheService.GetConversation(message.ConversationId);
            _internalNotificationHub.OnConversations(new List<Conversation> { conversation });
        }
        /// <summary>
        /// Sends a like for the given message Id and returns the server's Likes, or an unsuccessful
        /// result with no value when the call fails.
        /// </summary>
        public async Task<TryResult<Likes>> SetLike(string messageId)
        {
            var result = await _messagingApiService.SetLike(messageId);

            if (!result.OperationSucceeded)
                return TryResult.Unsucceed<Likes>();

            return TryResult.Create(true, result.Result);
        }
        /// <summary>
        /// Returns the token of a registered message. The entry must exist: the dictionary indexer
        /// throws KeyNotFoundException for a missing CreateTime.
        /// </summary>
        private CancellationToken GetSendingToken(long createTime)
        {
            lock (_sendingLock)
                return ActiveSendingMessages[createTime].Token;
        }
        /// <summary>
        /// Upload progress callback. It hands the work to the thread pool so the uploader is not
        /// blocked by the payload rewrite and database save.
        /// </summary>
        private void ProgressChanged(FileUploadProgress progress)
        {
            Task.Run(async () =>
            {
                try
                {
                    var tag = progress.Tag;
                    MessageEntity message;
                    lock (_sendingLock)
                    {
                        // Progress for a tag that is no longer tracked, because the upload
                        // finished, failed or was cancelled, is dropped.
                        if (!ProgressSendingMessages.TryGetValue(tag, out message))
                            return;

                        // The payload JSON is read, updated with the new progress and written back
                        // under the lock, the same lock the send paths use to replace the payload
                        // after upload.
                        switch (message.MessageType)
                        {
                            case ContentType.PHOTO:
                                var photoMessageDTO = JsonConvert.DeserializeObject<PhotoPayloadDTO>(message.Payload);
                                photoMessageDTO.UpdateProgress(progress);
                                message.Payload = JsonConvert.SerializeObject(photoMessageDTO);
                                break;
                            case ContentType.FILE:
                                var fileMessageDTO = JsonConvert.DeserializeObject<FilePayloadDTO>(message.Payload);
                                fileMessageDTO.UpdateProgress(progress);
                                message.Payload = JsonConvert.SerializeObject(fileMessageDTO);
                                break;
                        }
                    }

                    // The save and the progress event run outside the lock; the event is keyed by
                    // CreateTime, which is how the message is tracked until the server assigns an
                    // Id.
                    await _syncDataContextService.MessageEntitySyncService.InsertOrUpdate(message).ConfigureAwait(false);
                    _internalNotificationHub.MessageFileUploadProgressChanged(new MessageUploadingProgress
                    {
                        CreateTime = message.CreateTime,
                        Progress = progress,
                    });
                }
                catch (Exception ex)
                {
                    // The Task.Run result is never awaited, so errors are logged here instead of
                    // being lost.
                    IoCProvider.Resolve<ILogger<MessageControllerService>>().LogError(ex, nameof(ProgressChanged));
                }
            });
        }
    }
}
