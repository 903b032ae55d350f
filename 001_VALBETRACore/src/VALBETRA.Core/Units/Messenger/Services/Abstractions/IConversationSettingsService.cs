/*
 * Group settings: an update by id, logo id and name that returns bool, local application of
 * UpdateConversationSettingsData and GroupAdminsChangedData, and two bool permission checks.
 */
using VALBETRA.Core.Units.Messenger.DTO;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Services.Abstractions
{
    public interface IConversationSettingsService
    {
        Task<bool> UpdateConversationSettings(string conversationId, string logoId, string name);

        Task UpdateLocalConversationSettings(UpdateConversationSettingsData updateConversationSettingsData);

        Task UpdateGroupAdmin(GroupAdminsChangedData adminsChangedData);

        /// <summary>
        /// The permission checks take only a conversation id and answer asynchronously.
        /// </summary>
        Task<bool> CanDeleteGroup(string conversationId);

        Task<bool> CanEditGroup(string conversationId);
    }
}
