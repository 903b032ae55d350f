/*
 * Keeps the local message table in step with incoming message data by deleting rows, overwriting
 * stored rows that match an incoming message and inserting the rest. One SemaphoreSlim with a
 * single slot is shared by all four public methods, so on one instance a delete and an upsert
 * never overlap. Each method takes the slot first and frees it in finally, early returns included.
 * Each call opens its own context, changes tracked entities and saves once. Update is the only
 * path that writes values onto an existing row.
 */
using VALBETRA.Core.Common.Services;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace VALBETRA.Core.Units.Messenger.Services.Implementations
{
    internal class MessageEntitySyncService : IMessageEntitySyncService
    {
        private readonly IDataContextService _context;
        /// <summary>
        /// A count of 1 makes this an async mutex, held for the whole public call including the
        /// database save.
        /// </summary>
        private readonly SemaphoreSlim _blocker = new SemaphoreSlim(1);

        public MessageEntitySyncService(IDataContextService context)
        {
            _context = context;
        }

        public async Task Delete(List<string> messageIds)
        {
            await _blocker.WaitAsync();

            try
            {
                // A null or empty list deletes nothing and opens no context; finally still
                // releases the semaphore.
                if (messageIds == null || !messageIds.Any())
                {
                    return;
                }

                using var context = _context.CreateContext();

                // Ids that match no stored row are ignored, and all matching rows go in one save.
                var entities = context.Messages.Where(x => messageIds.Contains(x.Id));

                context.Messages.RemoveRange(entities);
                await context.SaveChangesAsync().ConfigureAwait(false);
            }
            finally
            {
                _blocker.Release();
            }
        }

        public async Task Delete(string conversationId)
        {
            await _blocker.WaitAsync();

            try
            {
                if (string.IsNullOrEmpty(conversationId))
                {
                    return;
                }

                using var context = _context.CreateContext();

                var entities = context.Messages.Where(x => x.ConversationId == conversationId);

                context.Messages.RemoveRange(entities);
                await context.SaveChangesAsync().ConfigureAwait(false);
            }
            finally
            {
                _blocker.Release();
            }
        }

        /// <summary>
        /// Merges a batch in two passes, then inserts what is left. Example: incoming A with Id 1,
        /// and B with conversation c and CreateTime t; row 1 is stored, and so is a FORMED row with
        /// c and t. Row 1 takes A's values and A is dropped; the FORMED row takes B's values, Id
        /// included, and B is dropped; nothing is inserted.
        /// </summary>
        public async Task<List<MessageEntity>> InsertOrUpdate(List<MessageEntity> newItems)
        {
            await _blocker.WaitAsync();

            try
            {
                ConditionService.CheckIfNotNull(newItems);

                if (newItems.Count == 0)
                {
                    return newItems;
                }

                using var context = _context.CreateContext();

                // The caller's list is changed in place and is also the returned object: matched
                // items are removed from it, and stored rows are appended at the end.
                var itemsIds = newItems.Select(x => x.Id).ToList();

                // Kept as a query rather than a list, so each Any and foreach below runs it again
                // against the database.
                var messageEntities = context.Messages.Where(x => itemsIds.Contains(x.Id));

                if (messageEntities.Any())
                {
                    foreach (var item in messageEntities)
                    {
                        // If the batch holds the same Id twice, only the first item is applied,
                        // while RemoveAll below drops every copy.
                        Update(item, newItems.FirstOrDefault(x => x.Id == item.Id));
                    }

                    newItems.RemoveAll(x => messageEntities.Any(y => x.Id == y.Id));
                }
                // This second pass covers every FORMED or FAILED row in the table, not just the
                // rows in this batch. Each such row is paired with a remaining incoming item by
                // CreateTime and ConversationId.
                var formedToUpdate = context.Messages.Where(x => x.Status == MessageStatus.FORMED || x.Status == MessageStatus.FAILED);

                if (formedToUpdate.Any())
                {
                    foreach (var item in formedToUpdate)
                    {
                        var match = newItems.FirstOrDefault(x => x.CreateTime == item.CreateTime && x.ConversationId == item.ConversationId);
                        // With no match, Update ignores the null and Remove(null) finds nothing,
                        // so the row is left as it was.
                        Update(item, match);
                        newItems.Remove(match);
                    }

                    newItems.RemoveAll(x => formedToUpdate.Any(y => y.Id == x.Id));
                }

                // Items that survived both passes are inserted, and this single save also writes
                // the updates from both passes.
                await context.Messages.AddRangeAsync(newItems).ConfigureAwait(false);
                await context.SaveChangesAsync().ConfigureAwait(false);

                if (messageEntities.Any())
                {
                    newItems.AddRange(messageEntities);
                }


                return newItems;
            }
            finally
            {
                _blocker.Release();
            }
        }

        /// <summary>
        /// Matches only by CreateTime and ConversationId, never by Id. With no match the argument
        /// itself is added; otherwise every matching row takes its values. Either way the argument
        /// is returned.
        /// </summary>
        public async Task<MessageEntity> InsertOrUpdate(MessageEntity newItem)
        {
            await _blocker.WaitAsync();

            try
            {
                ConditionService.CheckIfNotNull(newItem);

                using var context = _context.CreateContext();

                var unitForUpdateQueryable = context
                    .Messages
                    .Where(x => newItem.CreateTime == x.CreateTime && newItem.ConversationId == x.ConversationId);

                if (!unitForUpdateQueryable.Any())
                {
                    await context.Messages.AddAsync(newItem);
                }
                else
                {
                    foreach (var unit in unitForUpdateQueryable)
                    {
                        Update(unit, newItem);
                    }
                }

                await context.SaveChangesAsync().ConfigureAwait(false);

                return newItem;
            }
            finally
            {
                _blocker.Release();
            }
        }

        /// <summary>
        /// Copies Id, payload, status, index, edit, like and all ReplyTo fields. CreateTime and
        /// ConversationId, the upsert match keys, stay unchanged. A null newValue leaves the entity
        /// untouched.
        /// </summary>
        private void Update(MessageEntity entity, MessageEntity newValue)
        {
            if (newValue == null)
            {
                return;
            }

            entity.Id = newValue.Id;
            entity.Payload = newValue.Payload;
            entity.ServerReceiveTime = newValue.ServerReceiveTime;
            entity.Status = newValue.Status;
            entity.MessageIndex = newValue.MessageIndex;
            entity.EditTime = newValue.EditTime;
            entity.Liked = newValue.Liked;
            entity.LikesCount = newValue.LikesCount;
            entity.ReplyToMessageId = newValue.ReplyToMessageId;
            entity.ReplyToIndex = newValue.ReplyToIndex;
            entity.ReplyToPayload = newValue.ReplyToPayload;
            entity.ReplyToSenderAvatarLink = newValue.ReplyToSenderAvatarLink;
            entity.ReplyToSenderFirstName = newValue.ReplyToSenderFirstName;
            entity.ReplyToSenderLastName = newValue.ReplyToSenderLastName;
            entity.ReplyToSenderUserId = newValue.ReplyToSenderUserId;
            entity.ReplyToStatus = newValue.ReplyToStatus;
            entity.ReplyToType = newValue.ReplyToType;
            entity.ReplyToEditTime = newValue.ReplyToEditTime;
            entity.ReplyToCreateTime = newValue.ReplyToCreateTime;
        }
    }
}
