using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Messenger.API.Abstractions;
using VALBETRA.Core.Units.Messenger.DbViews;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;

namespace VALBETRA.Core.Units.Messenger.Services.Implementations
{
    /// <summary>
    /// Whether a conversation notifies: read locally, changed on the server and then locally.
    /// </summary>
    public class ConversationNotificationSettingsService : IConversationNotificationSettingsService
    {
        private readonly IGroupSettingsApiService _groupSettingsApiService;
        private readonly IDataContextService _dataContextService;

        public ConversationNotificationSettingsService(IGroupSettingsApiService groupSettingsApiService, IDataContextService dataContextService)
        {
            _groupSettingsApiService = groupSettingsApiService;
            _dataContextService = dataContextService;
        }

        public async Task<bool> GetConversationNotification(string conversationId)
        {
            using var context = _dataContextService.CreateContext();
            var view = await context.Conversations
                .Where(x => x.ConversationId == conversationId)
                .Select(x => new ConversationNotificationView { Notification = x.Notification })
                .FirstOrDefaultAsync()
                .ConfigureAwait(false);
            return view?.Notification ?? true;
        }

        public async Task<bool> UpdateNotificationInConversation(string conversationId, bool enabled)
        {
            var response = await _groupSettingsApiService.ChangeConversationNotificationSettings(conversationId, enabled);
            if (!response.OperationSucceeded)
            {
                return false;
            }

            await UpdateLocalConversationNotificationSettings(new ConversationNotificationSettingsData
            {
                ConversationId = conversationId,
                Notification = enabled
            });
            return true;
        }

        public async Task UpdateLocalConversationNotificationSettings(ConversationNotificationSettingsData conversationNotificationSettingsData)
        {
            using var context = _dataContextService.CreateContext();
            var conversation = await context.Conversations
                .FirstOrDefaultAsync(x => x.ConversationId == conversationNotificationSettingsData.ConversationId)
                .ConfigureAwait(false);
            if (conversation == null)
            {
                return;
            }

            conversation.Notification = conversationNotificationSettingsData.Notification;
            await context.SaveChangesAsync().ConfigureAwait(false);
        }
    }
}
