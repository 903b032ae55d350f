/*
 * Writes conversation entities to the local database: a bulk delete of conversations together with
 * their messages, and an upsert that updates existing rows by ConversationId and inserts the rest.
 * Upserts are serialized by a single-slot semaphore, so two callers cannot both see an id as
 * missing and insert it twice. Delete does not take the semaphore. The private Update copies
 * fields onto tracked rows and can leave UpdateTime untouched.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VALBETRA.Core.Units.Database.Context;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using Microsoft.EntityFrameworkCore;

namespace VALBETRA.Core.Units.Messenger.Services.Implementations
{
    internal class ConversationEntitySyncService : IConversationEntitySyncService
    {
        private readonly IDataContextService _dataContextService;
        /// <summary>
        /// One slot, so at most one InsertOrUpdate runs at a time on this instance.
        /// </summary>
        private readonly SemaphoreSlim _blocker = new SemaphoreSlim(1);

        public ConversationEntitySyncService(IDataContextService dataContextService)
        {
            _dataContextService = dataContextService;
        }

        /// <summary>
        /// A null or empty list does nothing. Otherwise the conversations and their messages are
        /// removed in one SaveChangesAsync.
        /// </summary>
        public async Task Delete(List<string> conversationIds)
        {
            if (conversationIds == null || !conversationIds.Any())
            {
                return;
            }
            
            using (var context = _dataContextService.CreateContext())
            {
                var entitiesToRemove = context.Conversations.Where(x => conversationIds.Contains(x.ConversationId));
                context.Conversations.RemoveRange(entitiesToRemove);

                var messagesToRemove = context.Messages.Where(x => conversationIds.Contains(x.ConversationId));
                context.Messages.RemoveRange(messagesToRemove);
                
                await context.SaveChangesAsync();
            }
        }

        public async Task InsertOrUpdate(List<ConversationEntity> newItems, bool withoutUpdateTime)
        {
            // The wait comes before the empty check; the early return inside the try still reaches
            // the finally, so every wait is released.
            await _blocker.WaitAsync();
            try
            {
                if (newItems == null || newItems.Count == 0)
                {
                    return;
                }

                // These queries are deferred: Any, the foreach and the RemoveAll predicate each
                // run them against the database.
                var itemsIds = newItems.Select(x => x.ConversationId);
                using (var context = _dataContextService.CreateContext())
                {
                    // Example: newItems holds A and B, and only A is stored. The A row is updated
                    // from the A item, A is removed from newItems, and only B is added.
                    var conversationEntities = context.Conversations.Where(x => itemsIds.Contains(x.ConversationId));
                    if (conversationEntities.Any())
                    {
                        foreach (var item in conversationEntities)
                        {
                            // If newItems holds the same id twice, the first item is used for the
                            // update and RemoveAll drops both.
                            Update(item, newItems.FirstOrDefault(x => x.ConversationId == item.ConversationId), withoutUpdateTime);
                        }

                        // This changes the caller's list; after the call it holds only the items
                        // that were inserted.
                        newItems.RemoveAll(x => conversationEntities.Any(y => y.ConversationId == x.ConversationId));
                    }

                    // Whatever is left has no stored row yet and is added as is, UpdateTime
                    // included.
                    await context.Conversations.AddRangeAsync(newItems).ConfigureAwait(false);
                    await context.SaveChangesAsync().ConfigureAwait(false);
                }
            }
            finally
            {
                _blocker.Release();
            }
        }
        
        /// <summary>
        /// A null newValue leaves the row unchanged. ConversationId and Type are never copied, and
        /// UpdateTime is copied only when withoutUpdateTime is false.
        /// </summary>
        private void Update(ConversationEntity entity, ConversationEntity newValue, bool withoutUpdateTime)
        {
            if (newValue == null)
            {
                return;
            }

            entity.AdminUserId = newValue.AdminUserId;
            entity.IsAdmin = newValue.IsAdmin;
            entity.Logo = newValue.Logo;
            entity.Name = newValue.Name;
            entity.StartMessageIndex = newValue.StartMessageIndex;
            entity.LastDeliveredMessageIndex = newValue.LastDeliveredMessageIndex;
            entity.LastMessageIndex = newValue.LastMessageIndex;
            entity.LastSendMessageIndex = newValue.LastSendMessageIndex;
            entity.LastViewMessageIndex = newValue.LastViewMessageIndex;
            entity.UnreadCount = newValue.UnreadCount;
            entity.IsLocal = newValue.IsLocal;
            entity.Notification = newValue.Notification;
            entity.Index = newValue.Index;
            entity.InterlocutorId = newValue.InterlocutorId;
            entity.MembersCount = newValue.MembersCount;
            entity.Active = newValue.Active;
            
            if (withoutUpdateTime)
            {
                return;
            }
            
            entity.UpdateTime = newValue.UpdateTime;
        }
    }
}
