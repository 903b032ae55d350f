/*
 * Sync entry points plus two settable flags that any holder of the service can read and change.
 */
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Services.Abstractions
{
    public interface IConversationSyncService
    {
        /// <summary>
        /// force is true unless a caller passes false.
        /// </summary>
        Task SyncConversations(bool force = true);

        /// <summary>
        /// Takes three long message indexes (last, start and last viewed) and returns a bool.
        /// </summary>
        Task<bool> SyncMessages(string conversationId,
                                long lastMessageIndex,
                                long startMessageIndex,
                                long lastViewedMessageIndex);

        bool IsSyncing { get; set; }

        bool NeedConversationsCheck { get; set; }
    }
}
