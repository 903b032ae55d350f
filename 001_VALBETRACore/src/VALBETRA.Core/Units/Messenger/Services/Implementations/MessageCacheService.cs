/*
 * Runs read-only queries for messages in the local database. Each method creates its own
 * DatabaseContext and disposes it when the method ends, so no entities are tracked between calls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Services;
using VALBETRA.Core.Units.Database.Context;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using Microsoft.EntityFrameworkCore;
using MvvmCross;

namespace VALBETRA.Core.Units.Messenger.Services.Implementations
{
    public class MessageCacheService : IMessageCacheService
    {
        private readonly IDataContextService _dataContextService;

        public MessageCacheService(IDataContextService dataContextService)
        {
            _dataContextService = dataContextService;
        }

        /// <summary>
        /// Returns at most 100 unread messages newer than lastViewedIndex, newest first; for
        /// example, with lastViewedIndex 10, only indexes 11 and above qualify.
        /// </summary>
        public async Task<List<MessageEntity>> GetAllUnreadMessages(string conversationId, long lastViewedIndex)
        {
            using DatabaseContext context = _dataContextService.CreateContext();
            // The current user's id is resolved from the IoC container at call time, so a profile
            // must already be loaded when this runs.
            var ownId = Mvx.IoCProvider.Resolve<IProfileService>().Profile.Id;
            // A message counts as unread when its status is below VIEWED or is REMOVED, and when
            // it was sent by someone else or is a system message, so the user's own ordinary
            // messages never count.
            return await context.Messages
                .Where(x => x.ConversationId == conversationId
                            && (x.Status < MessageStatus.VIEWED || x.Status == MessageStatus.REMOVED)
                            && x.MessageIndex > lastViewedIndex
                            && (x.SenderId != ownId || x.MessageType == ContentType.SYSTEM))
                .OrderByDescending(x => x.MessageIndex)
                .Take(100)
                .ToListAsync()
                .ConfigureAwait(false);
        }

        public async Task<List<MessageEntity>> GetMessages(
            string conversationId,
            long serverReceiveTime,
            int limit = 20)
        {
            ConditionService.CheckIfNotNull(conversationId);

            using DatabaseContext context = _dataContextService.CreateContext();
            // A serverReceiveTime of 0 asks for the newest page; any other value pages backwards.
            // Passing the oldest ServerReceiveTime of the previous page returns up to limit
            // messages strictly older than it, so that boundary message is not returned again.
            return serverReceiveTime == 0
                ? await context.Messages
                    .Where(x => x.ConversationId == conversationId)
                    .OrderByDescending(x => x.ServerReceiveTime)
                    .Take(limit)
                    .ToListAsync()
                    .ConfigureAwait(false)
                : await context.Messages
                    .Where(x => x.ConversationId == conversationId && x.ServerReceiveTime < serverReceiveTime)
                    .OrderByDescending(x => x.ServerReceiveTime)
                    .Take(limit)
                    .ToListAsync()
                    .ConfigureAwait(false);
        }

        public async Task<List<MessageEntity>> GetMessages(string conversationId)
        {
            using DatabaseContext context = _dataContextService.CreateContext();
            
            // Loads every message of the conversation with no ordering and no limit.
            return await context.Messages
                .Where(x => x.ConversationId == conversationId)
                .ToListAsync()
                .ConfigureAwait(false);
        }

        public async Task<MessageEntity> GetMessage(string messageId)
        {
            await using DatabaseContext context = _dataContextService.CreateContext();
            // Returns null when no message has this id.
            return await context.Messages.FirstOrDefaultAsync(x => x.Id == messageId);
        }
    }
}
