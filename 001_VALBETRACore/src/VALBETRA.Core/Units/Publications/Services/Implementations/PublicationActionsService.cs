/*
 * Decides which publication types the current user may create, and in which groups, and whether
 * the user may answer a publication. Groups come from the conversation cache's event groups. A
 * group without a ConversationOwnerType allows every type. For any other group, the association
 * that the user address service returns for it supplies its PublicationTypesAllowedToCreate and
 * PublicationTypesAllowedToAnswer lists. CanCreatePublicationByType builds on
 * GetPublicationTypesAllowedToCreate, which tests each type with the same per-group check that
 * also filters the group list in GetGroupsForCreatePublication.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Units.Associations.Interfaces;
using VALBETRA.Core.Units.Messenger.DbViews;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Services.Abstractions;

namespace VALBETRA.Core.Units.Publications.Services.Implementations
{
    public class PublicationActionsService : IPublicationActionsService
    {
        private readonly IConversationCacheService _conversationCacheService;
        private readonly IUserAddressService _userAddressService;

        public PublicationActionsService(IConversationCacheService conversationCacheService, IUserAddressService userAddressService)
        {
            _conversationCacheService = conversationCacheService;
            _userAddressService = userAddressService;
        }

        /// <summary>
        /// Returns null when the cache returns null. Otherwise it returns the groups in which the
        /// given type may be created, in the cache's order.
        /// </summary>
        public async Task<List<ShortGroupView>> GetGroupsForCreatePublication(PublicationsType publicationsType)
        {
            return (await _conversationCacheService.GetGroupsForEvents())?.Where(x => CheckCanCreatePublicationByGroup(x, publicationsType)).ToList();
        }

        /// <summary>
        /// A disabled reason from the type lookup takes precedence. Settings is reported here only
        /// when groups exist and allow some types but not this one. Example: with allowed types
        /// {ANNOUNCEMENT, POLL}, asking for VOTING gives (false, Settings).
        /// </summary>
        public async Task<(bool, PublicationCreateDisabledReason)> CanCreatePublicationByType(PublicationsType publicationsType)
        {
            var (allowedTypes, reason) = await GetPublicationTypesAllowedToCreate();

            if (reason != PublicationCreateDisabledReason.None)
            {
                return (false, reason);
            }

            if (!allowedTypes.Contains(publicationsType))
            {
                return (false, PublicationCreateDisabledReason.Settings);
            }

            return (true, PublicationCreateDisabledReason.None);
        }

        /// <summary>
        /// A null or empty group list gives Group. A single ownerless group short-circuits to every
        /// enum value. Otherwise the result is the union of types allowed across all groups, with
        /// Settings when that union is empty.
        /// </summary>
        public async Task<(IEnumerable<PublicationsType> PublicationsTypes, PublicationCreateDisabledReason isPublicationsTypeRestricted)> GetPublicationTypesAllowedToCreate()
        {
            var groupsForEvents = await _conversationCacheService.GetGroupsForEvents();

            if (groupsForEvents == null || groupsForEvents.Count == 0)
            {
                return (Enumerable.Empty<PublicationsType>(), PublicationCreateDisabledReason.Group);
            }

            if (groupsForEvents.FirstOrDefault(x => !x.ConversationOwnerType.HasValue) != null)
            {
                // Returns every declared PublicationsType value, because an ownerless group passes
                // the per-group check for any type.
                return (Enum.GetValues(typeof(PublicationsType)).Cast<PublicationsType>(), PublicationCreateDisabledReason.None);
            }

            // ToList runs the lazy iterator once, so Any and the returned sequence do not repeat
            // the group scans.
            var allowedTypes = GetPublicationTypesAllowedToCreateFromAssociations(groupsForEvents).ToList();

            if (!allowedTypes.Any())
            {
                return (Enumerable.Empty<PublicationsType>(), PublicationCreateDisabledReason.Settings);
            }

            return (allowedTypes, PublicationCreateDisabledReason.None);
        }

        /// <summary>
        /// Lazily yields each of the four types for which at least one group passes the check, in
        /// the fixed order ANNOUNCEMENT, DISCUSSION, POLL, VOTING. A type outside these four is
        /// never yielded.
        /// </summary>
        private IEnumerable<PublicationsType> GetPublicationTypesAllowedToCreateFromAssociations(List<ShortGroupView> groups)
        {
            if (groups.FirstOrDefault(x => CheckCanCreatePublicationByGroup(x, PublicationsType.ANNOUNCEMENT)) != null)
            {
                yield return PublicationsType.ANNOUNCEMENT;
            }

            if (groups.FirstOrDefault(x => CheckCanCreatePublicationByGroup(x, PublicationsType.DISCUSSION)) != null)
            {
                yield return PublicationsType.DISCUSSION;
            }

            if (groups.FirstOrDefault(x => CheckCanCreatePublicationByGroup(x, PublicationsType.POLL)) != null)
            {
                yield return PublicationsType.POLL;
            }

            if (groups.FirstOrDefault(x => CheckCanCreatePublicationByGroup(x, PublicationsType.VOTING)) != null)
            {
                yield return PublicationsType.VOTING;
            }
        }

        private bool CheckCanCreatePublicationByGroup(ShortGroupView group, PublicationsType publicationsType)
        {
            if (!group.ConversationOwnerType.HasValue)
            {
                return true;
            }

            // Gives false when the association or its allowed list is missing, because the
            // comparison with true turns a null from the chain into false.
            return _userAddressService
                .GetAssociationByGroup(group.Id)?.PublicationTypesAllowedToCreate
                ?.Contains(publicationsType) == true;
        }

        public bool CanAnswerPublication(string groupId, PublicationsType publicationsType)
        {
            var canAnswer = _userAddressService
                .GetAssociationByGroup(groupId)
                ?.PublicationTypesAllowedToAnswer?.Contains(publicationsType);
            
            // Unlike creation, a missing association or a missing answer list means answering is
            // allowed. Only a list that is present but lacks the type denies it.
            return canAnswer ?? true;
        }
    }
}
