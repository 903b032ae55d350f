using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Messenger.DbViews;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Extensions;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Messenger.Models.FilePayloads;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;

namespace VALBETRA.Core.Units.Messenger.Services.Implementations
{
    /// <summary>
    /// Reads the conversations kept in the local database.
    /// </summary>
    public class ConversationCacheService : IConversationCacheService
    {
        private readonly IDataContextService _dataContextService;

        public ConversationCacheService(IDataContextService dataContextService)
        {
            _dataContextService = dataContextService;
        }

        public async Task<long> GetLastUpdateTime()
        {
            using var context = _dataContextService.CreateContext();
            return await context.Conversations.MaxAsync(x => (long?)x.UpdateTime).ConfigureAwait(false) ?? 0;
        }

        public async Task<ConversationEntity> GetConversationEntity(string conversationId)
        {
            using var context = _dataContextService.CreateContext();
            return await context.Conversations.FirstOrDefaultAsync(x => x.ConversationId == conversationId).ConfigureAwait(false);
        }

        public async Task<List<Conversation>> GetConversations()
        {
            using var context = _dataContextService.CreateContext();
            return await ToConversations(context, await context.Conversations.ToListAsync().ConfigureAwait(false));
        }

        public async Task<List<Conversation>> GetActiveConversations()
        {
            using var context = _dataContextService.CreateContext();
            return await ToConversations(context, await context.Conversations.Where(x => x.Active).ToListAsync().ConfigureAwait(false));
        }

        public async Task<Conversation> GetConversation(string conversationId)
        {
            return (await GetConversations(new List<string> { conversationId })).FirstOrDefault();
        }

        public async Task<List<Conversation>> GetConversations(List<string> conversationIds)
        {
            using var context = _dataContextService.CreateContext();
            var entities = await context.Conversations.Where(x => conversationIds.Contains(x.ConversationId)).ToListAsync().ConfigureAwait(false);
            return await ToConversations(context, entities);
        }

        public async Task<string> GetPersonalConversationId(string userId)
        {
            return (await GetCachedPersonalConversationByUserId(userId))?.ConversationId;
        }

        public async Task<ConversationEntity> GetCachedPersonalConversationByUserId(string userId)
        {
            using var context = _dataContextService.CreateContext();
            return await context.Conversations
                .FirstOrDefaultAsync(x => x.Type == ConversationType.PERSONAL && x.InterlocutorId == userId)
                .ConfigureAwait(false);
        }

        public async Task<List<ShortGroupView>> GetGroupsForEvents()
        {
            using var context = _dataContextService.CreateContext();
            return await context.Conversations
                .Where(x => x.Type != ConversationType.PERSONAL && x.Active)
                .Select(x => new ShortGroupView
                {
                    Id = x.ConversationId,
                    Name = x.Name,
                    MembersCount = x.MembersCount,
                    AvatarLink = x.Logo,
                    ConversationType = x.Type,
                    ConversationOwnerType = x.ConversationOwnerType,
                    ConversationOwnerId = x.ConversationOwnerId
                })
                .ToListAsync()
                .ConfigureAwait(false);
        }

        public async Task<GroupSettingsView> GetGroupSettings(string conversationId)
        {
            using var context = _dataContextService.CreateContext();
            return await context.Conversations
                .Where(x => x.ConversationId == conversationId)
                .Select(x => new GroupSettingsView
                {
                    Id = x.ConversationId,
                    Name = x.Name,
                    AvatarLink = x.Logo,
                    MembersCount = x.MembersCount,
                    Notification = x.Notification,
                    AdminUserId = x.AdminUserId,
                    IsAdmin = x.IsAdmin,
                    ConversationType = x.Type
                })
                .FirstOrDefaultAsync()
                .ConfigureAwait(false);
        }

        public async Task<List<GroupNameView>> GetGroupNamesByIds(List<string> groupIds)
        {
            using var context = _dataContextService.CreateContext();
            return await context.Conversations
                .Where(x => groupIds.Contains(x.ConversationId))
                .Select(x => new GroupNameView { GroupId = x.ConversationId, GroupName = x.Name })
                .ToListAsync()
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Joins each conversation with its last message and, for a personal one, with the interlocutor's name and photo.
        /// </summary>
        private static async Task<List<Conversation>> ToConversations(Database.Context.DatabaseContext context, List<ConversationEntity> entities)
        {
            var interlocutorIds = entities.Where(x => x.Type == ConversationType.PERSONAL).Select(x => x.InterlocutorId).ToList();
            var users = await context.Users.Where(x => interlocutorIds.Contains(x.Id)).ToListAsync().ConfigureAwait(false);

            var conversations = new List<Conversation>();
            foreach (var entity in entities)
            {
                var lastMessage = await context.Messages
                    .Where(x => x.ConversationId == entity.ConversationId && x.MessageType != ContentType.DATE)
                    .OrderByDescending(x => x.ServerReceiveTime)
                    .FirstOrDefaultAsync()
                    .ConfigureAwait(false);
                var interlocutor = entity.Type == ConversationType.PERSONAL ? users.FirstOrDefault(x => x.Id == entity.InterlocutorId) : null;

                conversations.Add(new Conversation
                {
                    Id = entity.ConversationId,
                    Name = interlocutor != null ? $"{interlocutor.FirstName} {interlocutor.LastName}".Trim() : entity.Name,
                    AvatarLink = interlocutor != null ? interlocutor.AvatarLink : entity.Logo,
                    Type = entity.Type,
                    InterlocutorId = entity.InterlocutorId,
                    LastMessage = GetLastMessageText(lastMessage),
                    LastMessageTime = lastMessage?.ServerReceiveTime,
                    UpdateTime = entity.UpdateTime,
                    UnreadCount = entity.UnreadCount,
                    MembersCount = entity.MembersCount,
                    Notification = entity.Notification,
                    Active = entity.Active
                });
            }

            return conversations;
        }

        private static string GetLastMessageText(MessageEntity message)
        {
            if (message == null)
            {
                return null;
            }

            if (message.Status == MessageStatus.REMOVED)
            {
                return Translator.GetText("MessageDeletedString");
            }

            switch (message.MessageType)
            {
                case ContentType.PHOTO:
                    return Translator.GetText("PhotoString");
                case ContentType.FILE:
                    return JsonConvert.DeserializeObject<FilePayloadDTO>(message.Payload ?? "{}")?.Name;
                case ContentType.SYSTEM:
                    return message.Payload.GetSystemMessageData(false)?.FullMessageText;
                default:
                    return message.Payload;
            }
        }
    }
}
