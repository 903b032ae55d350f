using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;

namespace VALBETRA.Core.Units.Messenger.Services.Implementations
{
    /// <summary>
    /// Counts the unread messages of the active conversations and tells the main screen.
    /// </summary>
    public class UnreadMessageService : IUnreadMessageService
    {
        private readonly IDataContextService _dataContextService;
        private readonly IInternalNotificationHubService _internalNotificationHubService;

        public UnreadMessageService(IDataContextService dataContextService, IInternalNotificationHubService internalNotificationHubService)
        {
            _dataContextService = dataContextService;
            _internalNotificationHubService = internalNotificationHubService;
        }

        public async Task UpdateCount()
        {
            _internalNotificationHubService.OnMessageCountChanged(await GetCountAsync().ConfigureAwait(false));
        }

        public async Task<long> GetCountAsync()
        {
            using var context = _dataContextService.CreateContext();
            return await context.Conversations
                .Where(x => x.Active && x.UnreadCount > 0)
                .SumAsync(x => (long)x.UnreadCount)
                .ConfigureAwait(false);
        }
    }
}
