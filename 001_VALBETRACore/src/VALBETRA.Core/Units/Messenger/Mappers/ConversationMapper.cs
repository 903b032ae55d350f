/*
 * Converts conversation response data into ConversationEntity objects, one at a time through
 * ToEntity or as a list through ToEntities, which calls ToEntity for each item.
 */
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Entities;
using System.Collections.Generic;
using System.Linq;

namespace VALBETRA.Core.Units.Messenger.Mappers
{
    public static class ConversationMapper
    {
        /// <summary>
        /// Copies each field one to one. Two source properties map under other names: TotalUnread
        /// becomes UnreadCount, and ConversationOwnderId becomes ConversationOwnerId.
        /// </summary>
        public static ConversationEntity ToEntity(this GetConversationResponseData conversationSettingsData) => new ConversationEntity()
        {
            AdminUserId = conversationSettingsData.AdminUserId,
            IsAdmin = conversationSettingsData.IsAdmin,
            ConversationId = conversationSettingsData.ConversationId,
            Logo = conversationSettingsData.Logo,
            Name = conversationSettingsData.Name,
            StartMessageIndex = conversationSettingsData.StartMessageIndex,
            Type = conversationSettingsData.Type,
            LastSendMessageIndex = conversationSettingsData.LastSendMessageIndex,
            LastDeliveredMessageIndex = conversationSettingsData.LastDeliveredMessageIndex,
            LastMessageIndex = conversationSettingsData.LastMessageIndex,
            LastViewMessageIndex = conversationSettingsData.LastViewMessageIndex,
            UnreadCount = conversationSettingsData.TotalUnread,
            Notification = conversationSettingsData.Notification,
            ConversationOwnerType = conversationSettingsData.ConversationOwnerType,
            ConversationOwnerId = conversationSettingsData.ConversationOwnderId,
            Index = conversationSettingsData.Index,
            UpdateTime = conversationSettingsData.UpdateTime,
            InterlocutorId = conversationSettingsData.InterlocutorId,
            MembersCount = conversationSettingsData.MembersCount,
            Active = conversationSettingsData.Active
        };

        public static List<ConversationEntity> ToEntities(this IEnumerable<GetConversationResponseData> conversations)
        {
            // Reuses the input when it is already an array and otherwise buffers it once, so the
            // emptiness check and the Select below never enumerate a lazy sequence twice.
            var conversationArray = conversations as GetConversationResponseData[] ?? conversations.ToArray();
            // An empty input gives a new empty list rather than null, so callers can iterate the
            // result without a null check.
            if (!conversationArray.Any())
                return new List<ConversationEntity>();

            return conversationArray.Select(x => x.ToEntity()).ToList();
        }
    }
}
