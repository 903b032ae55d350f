/*
 * Read-only lookups for conversation data: a conversation row by id, profile summaries for a set
 * of user ids, and the personal conversation with a given user. Each database read opens its own
 * short-lived context from the data context service. The by-user lookup goes through the
 * conversation cache and falls back to an unsaved placeholder, so it returns a non-null entity.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using Microsoft.EntityFrameworkCore;

namespace VALBETRA.Core.Units.Messenger.Services.Implementations
{
    public class ConversationDetailsService : IConversationDetailsService
    {
        private readonly IDataContextService _dataContextService;
        private readonly IConversationCacheService _conversationCacheService;

        public ConversationDetailsService(IDataContextService dataContextService, IConversationCacheService conversationCacheService)
        {
            _dataContextService = dataContextService;
            _conversationCacheService = conversationCacheService;
        }
        
        /// <summary>
        /// Returns null when no row has this id.
        /// </summary>
        public async Task<ConversationEntity> GetConversationDetails(string conversationId)
        {
            using (var context = _dataContextService.CreateContext())
            {
                return await context.Conversations.FirstOrDefaultAsync(x => x.ConversationId == conversationId).ConfigureAwait(false);
            }
        }
        
        /// <summary>
        /// The id list becomes a single filtered query. Ids with no user row are simply absent from
        /// the result, and the output order need not match the input, since there is no ordering.
        /// </summary>
        public async Task<List<Models.ConversationProfile>> GetConversationProfiles(List<string> userIds)
        {
            using (var context = _dataContextService.CreateContext())
            {
                return await context.Users
                    .Where(x => userIds.Contains(x.Id))
                    .Select(x => new Models.ConversationProfile
                    {
                        Id = x.Id,
                        Firstname = x.FirstName,
                        Lastname = x.LastName,
                        Photo = x.AvatarLink,
                        PaternalName = x.PaternalName
                    })
                    .ToListAsync()
                    .ConfigureAwait(false);
            }
        }
        
        /// <summary>
        /// Callers always get a PERSONAL entity. The fallback is not stored, its ConversationId is
        /// left unset, and it is marked local with two members and this user as interlocutor.
        /// </summary>
        public async Task<ConversationEntity> GetConversationDetailsByUserId(string userId)
        {
            var conversation = await _conversationCacheService.GetCachedPersonalConversationByUserId(userId);

            return conversation ?? new ConversationEntity
                {
                    Type = ConversationType.PERSONAL,
                    LastDeliveredMessageIndex = -1,
                    LastMessageIndex = -1,
                    LastSendMessageIndex = -1,
                    LastViewMessageIndex = -1,
                    MembersCount = 2,
                    UnreadCount = 0,
                    IsLocal = true,
                    Notification = true,
                    InterlocutorId = userId,
                    Active = true
                };
        }
    }
}
