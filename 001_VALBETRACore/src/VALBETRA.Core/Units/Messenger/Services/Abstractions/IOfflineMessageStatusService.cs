/*
 * Holds message statuses while offline: adding and clearing are synchronous, and uploading is
 * asynchronous with a bool result.
 */
using VALBETRA.Core.Units.Messenger.Enums;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Services.Abstractions
{
    public interface IOfflineMessageStatusService
    {
        /// <summary>
        /// Each entry carries a conversation id, an index, a message id and a MessageStatus.
        /// </summary>
        void AddMessageStatusToOffline(string conversationId, long messageIndex, string messageId, MessageStatus status);

        Task<bool> UploadOfflineMessageStatuses();

        void ClearOfflineMessageStatuses();
    }
}
