/*
 * Holds the user's publication filter: four per-type visibility flags and a list of per-group show
 * or hide entries, each stored through the settings service under a fixed key. Values are read
 * from settings once in the constructor and written back on every property set, so the fields act
 * as an in-memory copy of the stored settings. PublicationLoadService turns the filter into search
 * arguments through GetFilteredPublicationGroups and GetFilteredPublicationTypes. CheckPublication
 * applies the same rules to a single publication.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Publications.Services.Abstractions;

namespace VALBETRA.Core.Units.Publications.Services.Implementations
{
    public class PublicationFilterService : IPublicationFilterService
    {
        private readonly ISettingsBaseService _settingsBaseService;

        private readonly IConversationCacheService _conversationCacheService;

        /// <summary>
        /// ShowPublications controls DISCUSSION publications, as CheckPublicationType and
        /// GetFilteredPublicationTypes show.
        /// </summary>
        private bool _showAnnouncements;
        private bool _showPublications;
        private bool _showVotings;
        private bool _showPolls;

        private List<PublicationFilterGroup> _filteredGroups;

        public PublicationFilterService(ISettingsBaseService settingsBaseService, IConversationCacheService conversationCacheService)
        {
            _settingsBaseService = settingsBaseService;
            _conversationCacheService = conversationCacheService;

            // Every type defaults to visible, and the group list to empty, when nothing has been
            // stored yet.
            _showAnnouncements = _settingsBaseService.Get(true, "ShowAnnouncements");
            _showPublications = _settingsBaseService.Get(true, "ShowPublications");
            _showVotings = _settingsBaseService.Get(true, "ShowVotings");
            _showPolls = _settingsBaseService.Get(true, "ShowPolls");

            _filteredGroups = _settingsBaseService.Get(new List<PublicationFilterGroup>(), "FilteredGroups");
        }

        public bool ShowAnnouncements { get => _showAnnouncements; set { _showAnnouncements = value; _settingsBaseService.Set(value, "ShowAnnouncements"); } }
        public bool ShowPublications { get => _showPublications; set { _showPublications = value; _settingsBaseService.Set(value, "ShowPublications"); } }
        public bool ShowVotings { get => _showVotings; set { _showVotings = value; _settingsBaseService.Set(value, "ShowVotings"); } }
        public bool ShowPolls { get => _showPolls; set { _showPolls = value; _settingsBaseService.Set(value, "ShowPolls"); } }
        /// <summary>
        /// Each setter writes to settings immediately, even when the new value equals the current
        /// one.
        /// </summary>
        public List<PublicationFilterGroup> FilteredGroups { get => _filteredGroups; set { _filteredGroups = value; _settingsBaseService.Set(value, "FilteredGroups"); } }

        /// <summary>
        /// Returns true only when something changed and was written. False means all five inputs
        /// match the current filter and nothing is stored. Group lists are compared with
        /// UnorderedEqual, so the same entries in a different order count as unchanged.
        /// </summary>
        public bool UpdateFilter(bool showAnnouncements, bool showDiscussions, bool showPolls, bool showVotings, List<PublicationFilterGroup> filterGroups)
        {
            if (ShowAnnouncements == showAnnouncements 
                && showDiscussions == ShowPublications 
                && ShowPolls == showPolls 
                && ShowVotings == showVotings
                && filterGroups.UnorderedEqual(FilteredGroups))
            {
                return false;
            }
            
            ShowAnnouncements = showAnnouncements;
            ShowPublications = showDiscussions;
            ShowPolls = showPolls;
            ShowVotings = showVotings;
            FilteredGroups = filterGroups;

            return true;
        }

        /// <summary>
        /// True when any type is hidden or any group entry has Show set to false. A null or empty
        /// group list on its own leaves it false.
        /// </summary>
        public bool FiltersActive => !(ShowAnnouncements && ShowPublications && ShowPolls && ShowVotings) || FilteredGroups?.FirstOrDefault(x => !x.Show) != null;

        /// <summary>
        /// The type check runs first, so a hidden type returns false without loading groups.
        /// </summary>
        public async Task<bool> CheckPublication(Publication publication)
        {
            if (!CheckPublicationType(publication))
            {
                return false;
            }

            var filteredGroups = await GetFilteredPublicationGroups();

            // No group restriction is in effect, so a publication from any group passes.
            if (filteredGroups == null || filteredGroups.Count == 0)
            {
                return true;
            }
            
            // Membership is checked by GroupId against the ids of cached event groups that are not
            // hidden.
            return filteredGroups.Contains(publication.GroupId);
        }

        /// <summary>
        /// Returns null when no group entries exist or the cache has no event groups. Otherwise it
        /// returns the ids of cached event groups not marked hidden. Example: cache groups A, B, C
        /// with an entry for B whose Show is false give [A, C].
        /// </summary>
        public async Task<List<string>> GetFilteredPublicationGroups()
        {
            if (FilteredGroups == null || FilteredGroups.Count == 0)
            {
                return null;
            }

            var groupsForFilter = await _conversationCacheService.GetGroupsForEvents();

            if (groupsForFilter == null || groupsForFilter.Count == 0)
            {
                return null;
            }

            // Entries with Show set to true restrict nothing. Only hidden ids are excluded, and
            // groups missing from FilteredGroups stay visible.
            var hiddenGroupIds = FilteredGroups.Where(x => !x.Show).Select(x => x.GroupId);

            return groupsForFilter.Where(group => !hiddenGroupIds.Contains(group.Id)).Select(x => x.Id).ToList();
        }

        /// <summary>
        /// Yields the visible types lazily in the fixed order ANNOUNCEMENT, DISCUSSION, POLL,
        /// VOTING. With every flag off the sequence is empty.
        /// </summary>
        public IEnumerable<PublicationsType> GetFilteredPublicationTypes()
        {
            if (ShowAnnouncements)
            {
                yield return PublicationsType.ANNOUNCEMENT;
            }

            if (ShowPublications)
            {
                yield return PublicationsType.DISCUSSION;
            }

            if (ShowPolls)
            {
                yield return PublicationsType.POLL;
            }

            if (ShowVotings)
            {
                yield return PublicationsType.VOTING;
            }
        }

        private bool CheckPublicationType(Publication publication)
        {
            switch (publication.Type)
            {
                case PublicationsType.ANNOUNCEMENT: { return ShowAnnouncements; }
                case PublicationsType.DISCUSSION: { return ShowPublications; }
                case PublicationsType.POLL: { return ShowPolls; }
                case PublicationsType.VOTING: { return ShowVotings; }
                // Any other type value is treated as hidden.
                default:
                    {
                        return false;
                    }
            }
        }

        /// <summary>
        /// Resets the filter to the constructor defaults and stores them through the property
        /// setters.
        /// </summary>
        public void Clear()
        {
            ShowAnnouncements = true;
            ShowAnnouncements = true;
            ShowPublications = true;
            ShowPolls = true;
            ShowVotings = true;
            FilteredGroups = new List<PublicationFilterGroup>();
        }
    }
}
