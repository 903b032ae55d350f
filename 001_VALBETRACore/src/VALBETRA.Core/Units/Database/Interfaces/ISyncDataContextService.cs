/*
 * Exposes the sync services for users, messages and conversations as read-only properties, taken
 * from the Users and Messenger units.
 */
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.Users.Services.Abstractions;

namespace VALBETRA.Core.Units.Database.Interfaces
{
    public interface ISyncDataContextService
    {
        IUsersEntitySyncService UsersEntitySyncService { get; }
        IMessageEntitySyncService MessageEntitySyncService { get; }
        IConversationEntitySyncService ConversationEntitySyncService { get; }
    }
}
