/*
 * Sends text, photo and file messages for the current profile and records the server's answer
 * locally. Each public method builds an entity with MessagesFactory. The photo and file paths
 * first upload their payload through IPayloadUploadService when needed and replace the entity's
 * payload with the upload result. All paths end in SendMessageRequest, which retries the API call.
 * On success it copies the server-assigned ID, time and index onto the entity, marks it SENT,
 * stores it and moves the conversation's active line. Most failures come back as false.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Services;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.Messenger.API.Abstractions;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Factories;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.Messenger.Models.FilePayloads;
using VALBETRA.Core.Units.Files.Models;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Settings;
using VALBETRA.Core.Common.Extensions;
using Newtonsoft.Json;
using MvvmCross;

namespace VALBETRA.Core.Units.Messenger.Services.Implementations
{
    public class ShareMessageService : IShareMessageService
    {
        private readonly IProfileService _profileService;
        private readonly ISyncDataContextService _syncDataContextService;
        private readonly IMessagingApiService _messagingApiService;
		private readonly IMessagesLineService _messagesLineService;
		private readonly IPayloadUploadService _payloadUploadService;
        
        public ShareMessageService(
            IProfileService profileService,
            ISyncDataContextService syncDataContextService,
            IMessagingApiService messagingApiService,
			IMessagesLineService messagesLineService,
            IPayloadUploadService payloadUploadService
        )
        {
            _profileService = profileService;
            _syncDataContextService = syncDataContextService;
			_messagingApiService = messagingApiService;
			_messagesLineService = messagesLineService;
            _payloadUploadService = payloadUploadService;
		}

        /// <summary>
        /// The null checks run inside the try, so a null message or conversation ID returns false
        /// instead of throwing. When there is no profile, a null sender ID is passed to the
        /// factory.
        /// </summary>
        public async Task<bool> SendTextMessageAsync(string message, string conversationId, CancellationToken token)
        {
            try
            {
                ConditionService.CheckIfNotNull(message);
                ConditionService.CheckIfNotNull(conversationId);

                var newMessage = MessagesFactory.CreateTextMessage(message, conversationId, _profileService.Profile?.Id);

                return await SendMessageRequest(newMessage, token).ConfigureAwait(false);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<bool> SendPhotoAsync(
            string photoUrl,
            string conversationId,
            CancellationToken token,
            Action<FileUploadProgress> progress
        )
        {
            // Unlike the text path, these checks sit outside the try, so any exception they raise
            // reaches the caller instead of becoming false.
            ConditionService.CheckIfNotNull(photoUrl);
            ConditionService.CheckIfNotNull(conversationId);

            try
            {
                var payload = new PhotoPayloadDTO(photoUrl);
                var newMessage = MessagesFactory.CreatePhotoMessage(payload, conversationId, _profileService.Profile?.Id);

                return await SendPhotoInternalAsync(newMessage, payload, token, progress).ConfigureAwait(false);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private async Task<bool> SendPhotoInternalAsync(
            MessageEntity message,
            PhotoPayloadDTO payload,
            CancellationToken token,
            Action<FileUploadProgress> progress
        )
        {
            ConditionService.CheckIfNotNull(message);

            var photoUrl = payload.Code;

            if (string.IsNullOrEmpty(photoUrl))
            {
                return false;
            }

            // A Code containing a slash triggers an upload first. On success, the message payload
            // is replaced with the serialized upload result. An upload failure returns false
            // without calling the messaging API. A Code without a slash is sent as the factory
            // built it.
            if (photoUrl.Contains("/"))
            {
                var result = await _payloadUploadService.TryUploadPhotoAsync(payload, token, progress).ConfigureAwait(false);

                if (!result.OperationSucceeded)
                {
                    return false;
                }

                message.Payload = JsonConvert.SerializeObject(result.Result);
            }

            // Unlike the file path, the photo message is not stored locally before sending; it is
            // stored only after a successful send.
            return await SendMessageRequest(message, token);
        }

        public async Task<bool> SendFileAsync(FilePayloadDTO filePayload, string conversationId, CancellationToken token, Action<FileUploadProgress> progress)
        {
            // These checks also run outside the try block, so their exceptions propagate.
            ConditionService.CheckIfNotNull(filePayload);
            ConditionService.CheckIfNotNull(conversationId);

            try
            {
                var newMessage = MessagesFactory.CreateFileMessage(filePayload, conversationId, _profileService.Profile?.Id);

                return await SendFileInternalAsync(newMessage, filePayload, token, progress).ConfigureAwait(false);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private async Task<bool> SendFileInternalAsync(
            MessageEntity message,
            FilePayloadDTO payload,
            CancellationToken token,
            Action<FileUploadProgress> progress
        )
        {
            ConditionService.CheckIfNotNull(message);

            var filePath = payload?.Link;

            if (string.IsNullOrEmpty(filePath))
            {
                return false;
            }

            // Links that do not start with "http" are uploaded. After the upload, the source file
            // is copied into AppSettings.FilesPath, overwriting any existing copy, under a name
            // built from the upload result's Name and Link. The payload is then replaced with the
            // serialized result.
            if (!filePath.StartsWith("http"))
            {
                var result = await _payloadUploadService.TryUploadFileAsync(payload, token, progress).ConfigureAwait(false);

                if (!result.OperationSucceeded)
                {
                    return false;
                }

                var fileName = result.Result.Name;
                var fileDestination = Mvx.IoCProvider.Resolve<IStorageOperationService>().GetFilePath(
                    fileName.GetFileNameWithoutExtension(result.Result.Link),
                    fileName.GetFileFormat(),
                    AppSettings.FilesPath
                );

                Mvx.IoCProvider.Resolve<IFileStoreService>().TryCopy(filePath, fileDestination, true);

                message.Payload = JsonConvert.SerializeObject(result.Result);
            }

            // Stores the entity before sending, so a file message exists locally even if every
            // send attempt fails. SendMessageRequest overwrites it with the server's values on
            // success.
            await _syncDataContextService.MessageEntitySyncService.InsertOrUpdate(message).ConfigureAwait(false);

            return await SendMessageRequest(message, token);
        }

        /// <summary>
        /// Retries recursively on failure until attemptCount reaches 3. Starting from 0, calls are
        /// made with counts 0, 1, 2 and 3, so at most four requests are sent before returning
        /// false. Every attempt uses the same token, with no delay between tries.
        /// </summary>
        private async Task<bool> SendMessageRequest(MessageEntity message, CancellationToken cancellationToken, int attemptCount = 0)
        {
            var result = await _messagingApiService.SendMessage(message, cancellationToken);

            if (!result.OperationSucceeded)
            {
                if (attemptCount == 3)
                {
                    return false;
                }

                attemptCount++;

                return await SendMessageRequest(message, cancellationToken, attemptCount);
            }
            else
            {
                // The server's Id, ServerReceiveTime and Index replace the local values, so the
                // stored entity matches the server's record before the active line is updated with
                // it.
                var response = result.Result;

                message.Id = response.Id;
                message.ServerReceiveTime = response.ServerReceiveTime;
                message.MessageIndex = response.Index;
                message.Status = MessageStatus.SENT;

                await _syncDataContextService.MessageEntitySyncService.InsertOrUpdate(message).ConfigureAwait(false);
                await _messagesLineService.UpdateActiveLine(message);

                return true;
            }
        }
    }
}
