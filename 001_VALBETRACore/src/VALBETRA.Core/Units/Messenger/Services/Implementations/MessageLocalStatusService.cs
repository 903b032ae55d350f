/*
 * Moves stored messages between statuses after delivery, read and delete events, using
 * MessageIndex as a watermark: each step changes every matching message of a conversation at or
 * below a given index. Each private step opens its own context and saves on its own, so a VIEWED
 * event is written in three separate saves. The current profile's Id separates the user's own
 * messages from others'. System messages count as others' when marking read and are excluded from
 * own-message steps. Delivery and read events end with a notification to the internal hub.
 */
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Services;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using System.Linq;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Services.Implementations
{
    internal class MessageLocalStatusService : IMessageLocalStatusService
    {
        private readonly IDataContextService _dataContextService;
        private readonly IInternalNotificationHubService _internalNotificationHub;
        private readonly IProfileService _profileService;

        public MessageLocalStatusService(
            IDataContextService dataContextService,
            IInternalNotificationHubService internalNotificationHub,
            IProfileService profileService)
        {
            _dataContextService = dataContextService;
            _internalNotificationHub = internalNotificationHub;
            _profileService = profileService;
        }

        public async Task UpdateMessageStatusAsync(ConversationMessageStatusData messageStatus)
        {
            ConditionService.CheckIfNotNull(messageStatus);

            // Only DELIVERED and VIEWED are handled; any other status returns before the hub call,
            // so it changes nothing and raises no event.
            switch (messageStatus.Status)
            {
                case MessageStatus.DELIVERED:
                    await UpdateDeliveredIfNeed(messageStatus);
                    break;
                case MessageStatus.VIEWED:
                    await UpdateUnreadIfNeed(messageStatus);
                    break;
                default:
                    return;
            }

            _internalNotificationHub.ConversationLineChanged(messageStatus);
        }

        private async Task UpdateDeliveredIfNeed(ConversationMessageStatusData messageStatus)
        {
            using var context = _dataContextService.CreateContext();

            // Promotes every SENT message of the conversation up to StatusMessageIndex, whoever
            // sent it; other statuses are skipped, so nothing moves backwards. Example: index 7
            // turns SENT messages 5 and 7 into DELIVERED and leaves SENT message 8 as it is.
            var queryableMessages = context
                .Messages
                .Where(x =>
                    x.ConversationId == messageStatus.ConversationId &&
                    x.Status == MessageStatus.SENT &&
                    x.MessageIndex <= messageStatus.StatusMessageIndex);

            foreach (var message in queryableMessages)
            {
                message.Status = MessageStatus.DELIVERED;
            }

            await context.SaveChangesAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// A VIEWED event carries three watermarks: StatusMessageIndex for incoming messages, plus
        /// SelfViewedMessageIndex and SelfDeliveredMessageIndex for the user's own.
        /// LocalUpdateReadMessages notifies the hub itself, so the caller's notification is a
        /// second one.
        /// </summary>
        private async Task UpdateUnreadIfNeed(ConversationMessageStatusData messageStatus)
        {
            await LocalUpdateReadMessages(messageStatus.ConversationId, messageStatus.StatusMessageIndex);
            await UpdateSelfMessagesViewedStatus(messageStatus);
            await UpdateSelfDeliverLine(messageStatus);
        }

        private async Task UpdateSelfDeliverLine(ConversationMessageStatusData messageStatus)
        {
            // Null when the profile service or its profile is missing.
            var profileId = _profileService?.Profile?.Id;

            using var context = _dataContextService.CreateContext();
            // Only SENT rows are touched, so own messages the previous step set to VIEWED keep
            // that status. Example: SelfViewed 5 and SelfDelivered 8 leave own messages up to 5
            // VIEWED and turn SENT ones from 6 to 8 into DELIVERED.
            var messages = context
                .Messages
                .Where(x =>
                    x.ConversationId == messageStatus.ConversationId &&
                    x.Status == MessageStatus.SENT &&
                    x.MessageIndex <= messageStatus.SelfDeliveredMessageIndex &&
                    x.SenderId == profileId &&
                    x.MessageType != ContentType.SYSTEM);
            foreach (var messageData in messages)
            {
                messageData.Status = MessageStatus.DELIVERED;
            }

            await context.SaveChangesAsync().ConfigureAwait(false);
       }

        private async Task UpdateSelfMessagesViewedStatus(ConversationMessageStatusData messageStatus)
        {
            var profileId = _profileService?.Profile?.Id;

            using var context = _dataContextService.CreateContext();
            var messages = context
                .Messages
                .Where(x =>
                    x.ConversationId == messageStatus.ConversationId &&
                    (x.Status == MessageStatus.SENT || x.Status == MessageStatus.DELIVERED) &&
                    x.MessageIndex <= messageStatus.SelfViewedMessageIndex &&
                    x.SenderId == profileId &&
                    x.MessageType != ContentType.SYSTEM);
            foreach (var messageData in messages)
            {
                messageData.Status = MessageStatus.VIEWED;
            }

            await context.SaveChangesAsync().ConfigureAwait(false);
        }


        /// <summary>
        /// Also callable on its own. Marks as VIEWED every SENT or DELIVERED message up to
        /// messageIndex that another user sent, plus system messages from any sender. It then
        /// raises a VIEWED line change at that index, even when no row changed.
        /// </summary>
        public async Task LocalUpdateReadMessages(string conversationId, long messageIndex)
        {
            var profileId = _profileService?.Profile?.Id;

            using var context = _dataContextService.CreateContext();

            var messages = context
                .Messages
                .Where(x =>
                    x.ConversationId == conversationId &&
                    x.MessageIndex <= messageIndex &&
                    (x.Status == MessageStatus.SENT || x.Status == MessageStatus.DELIVERED) &&
                    (x.SenderId != profileId || x.MessageType == ContentType.SYSTEM));
            foreach (var messageData in messages)
            {
                messageData.Status = MessageStatus.VIEWED;
            }

            await context.SaveChangesAsync().ConfigureAwait(false);

            _internalNotificationHub.ConversationLineChanged(new ConversationMessageStatusData
            {
                ConversationId = conversationId,
                Status = MessageStatus.VIEWED,
                StatusMessageIndex = messageIndex
            });
        }

        /// <summary>
        /// Keeps the deleted message as a REMOVED row with a null payload instead of removing it.
        /// It also clears the quoted payload in every reply to that message; one save covers both
        /// changes.
        /// </summary>
        public async Task UpdateDeletedMessageStatus(DeleteMessageData messageData)
        {
            using var context = _dataContextService.CreateContext();

            var entities = context
                .Messages
                .Where(x => x.ConversationId == messageData.ConversationId && x.Id == messageData.MessageId);
            foreach (var entity in entities)
            {
                entity.Status = MessageStatus.REMOVED;
                entity.Payload = null;
            }

            var replyEntities = context
                .Messages
                .Where(x => x.ConversationId == messageData.ConversationId && x.ReplyToMessageId == messageData.MessageId);
            foreach (var replyEntity in replyEntities)
            {
                replyEntity.ReplyToStatus = MessageStatus.REMOVED;
                replyEntity.ReplyToPayload = null;
            }

            await context.SaveChangesAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Turns every FORMED message in all conversations into FAILED. The batch InsertOrUpdate
        /// still pairs FAILED rows by CreateTime and ConversationId, so a later incoming copy
        /// overwrites such a row instead of adding another.
        /// </summary>
        public async Task UpdateFailedMessages()
        {
            using var context = _dataContextService.CreateContext();
            var messages = context
                .Messages
                .Where(x => x.Status == MessageStatus.FORMED);
            foreach (var messageData in messages)
            {
                messageData.Status = MessageStatus.FAILED;
            }

            await context.SaveChangesAsync().ConfigureAwait(false);
        }
    }
}
