/*
 * Both calls return only a ResponseStatus inside TryApiResult, so a caller learns the outcome but
 * gets no updated settings back.
 */
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Network.Enums;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.API.Abstractions
{
    /// <summary>
    /// Методы обновления настроек группы
    /// </summary>
    public interface IGroupSettingsApiService
    {
        Task<TryApiResult<ResponseStatus>> UpdateConversationSettings(UpdateConversationSettingsData updateConversationSettingsData);

        /// <summary>
        /// Notifications are set with one bool per conversation rather than with separate enable
        /// and disable calls.
        /// </summary>
        Task<TryApiResult<ResponseStatus>> ChangeConversationNotificationSettings(string conversationId, bool notification);
    }
}
