/*
 * Reads a conversation's notification flag and changes it with a bool result. It also applies a
 * ConversationNotificationSettingsData to the local copy without returning a result.
 */
using VALBETRA.Core.Units.Messenger.DTO;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Services.Abstractions
{
    public interface IConversationNotificationSettingsService
    {
        Task<bool> GetConversationNotification(string conversationId);

        Task<bool> UpdateNotificationInConversation(string conversationId, bool enabled);

        Task UpdateLocalConversationNotificationSettings(ConversationNotificationSettingsData conversationNotificationSettingsData);
    }
}
