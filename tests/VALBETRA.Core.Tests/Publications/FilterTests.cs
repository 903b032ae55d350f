using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Tests.MockServices;
using VALBETRA.Core.Tests.SignIn;
using VALBETRA.Core.Units.Messenger.DbViews;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.Units.Publications.Models;
using VALBETRA.Core.Units.Publications.Services.Implementations;
using Xunit;

namespace VALBETRA.Core.Tests.Publications
{
    public class FilterTests
    {
        /// <summary>
        /// Built per test instance, so the filter state set in one test never reaches the other.
        /// </summary>
        private readonly PublicationFilterService _filter =
            new PublicationFilterService(new MockSettingsBase(), GroupsForEvents.With("g1", "g2", "g3"));

        [Fact]
        public async Task Types_OnlyTheShownTypesAreAskedFor_AndLetThrough()
        {
            Assert.False(_filter.FiltersActive);

            // With the flags false, true, false, true, the service asks only for DISCUSSION and
            // VOTING. The first call reports true and the identical second call reports false, so
            // the result tells whether the filter changed.
            Assert.True(_filter.UpdateFilter(false, true, false, true, new List<PublicationFilterGroup>()));
            Assert.False(_filter.UpdateFilter(false, true, false, true, new List<PublicationFilterGroup>()));

            Assert.Equal(new[] { PublicationsType.DISCUSSION, PublicationsType.VOTING }, _filter.GetFilteredPublicationTypes());
            Assert.True(_filter.FiltersActive);
            // The announcement sits in visible group g1 and is still refused, so its type alone
            // rules it out.
            Assert.False(await _filter.CheckPublication(new Publication { Type = PublicationsType.ANNOUNCEMENT, GroupId = "g1" }));
            Assert.True(await _filter.CheckPublication(new Publication { Type = PublicationsType.VOTING, GroupId = "g1" }));
        }

        [Fact]
        public async Task Groups_HiddenGroupsAreLeftOut_AndClearShowsAllAgain()
        {
            // All four types are on; g1 is hidden, g2 is shown explicitly, and g3 is not
            // mentioned.
            _filter.UpdateFilter(true, true, true, true, new List<PublicationFilterGroup>
            {
                new PublicationFilterGroup { GroupId = "g1", Show = false },
                new PublicationFilterGroup { GroupId = "g2", Show = true }
            });

            Assert.True(_filter.FiltersActive);
            // A group missing from the list counts as shown, so the result is the cache's groups
            // minus g1.
            Assert.Equal(new[] { "g2", "g3" }, await _filter.GetFilteredPublicationGroups());
            Assert.False(await _filter.CheckPublication(new Publication { Type = PublicationsType.POLL, GroupId = "g1" }));
            Assert.True(await _filter.CheckPublication(new Publication { Type = PublicationsType.POLL, GroupId = "g3" }));

            _filter.Clear();

            Assert.False(_filter.FiltersActive);
            // After Clear the service returns null rather than a list, and FiltersActive is false.
            Assert.Null(await _filter.GetFilteredPublicationGroups());
        }
    }

    /// <summary>
    ///     The messenger's cache as the publication services see it: only the groups for events, given by the test.
    /// </summary>
    public static class GroupsForEvents
    {
        /// <summary>
        /// Wraps each id as a ShortGroupView with the id as its name. Every other member of the
        /// cache returns Double's neutral value.
        /// </summary>
        public static IConversationCacheService With(params string[] groupIds)
        {
            var groups = groupIds.Select(x => new ShortGroupView { Id = x, Name = x }).ToList();
            return Double<IConversationCacheService>.With((nameof(IConversationCacheService.GetGroupsForEvents), _ => Task.FromResult(groups)));
        }
    }
}
