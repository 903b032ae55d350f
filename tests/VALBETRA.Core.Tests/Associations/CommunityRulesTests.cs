/*
 * Checks the association's rules without the network: the meeting timer and card, vote result
 * rows, the participant and service-request filters, the menu built from a card, and two list
 * comparers. Most tests build models directly. The progress filter comes from the MvvmCross
 * container, and the task filter service is resolved from the shared host, so the host must be
 * constructed first. Shared static state is reset by the tests that touch it: the permission table
 * in a finally block, and the filter service through Clear. The xUnit collection keeps these tests
 * from running in parallel with the others that share the host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Tests.Publications;
using VALBETRA.Core.Units.Associations.Comparers;
using VALBETRA.Core.Units.Associations.DTO.Meeting;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Associations.Enums.CustomerService;
using VALBETRA.Core.Units.Associations.Enums.Meeting;
using VALBETRA.Core.Units.Associations.Factories;
using VALBETRA.Core.Units.Associations.Helpers;
using VALBETRA.Core.Units.Associations.Interfaces.CustomerService;
using VALBETRA.Core.Units.Associations.Models;
using VALBETRA.Core.Units.Associations.Models.CustomerService;
using VALBETRA.Core.Units.Associations.Models.Meeting;
using VALBETRA.Core.Units.Associations.Models.POCO;
using VALBETRA.Core.Units.Associations.Models.POCO.Meeting;
using VALBETRA.Core.Units.Associations.Models.UserAddresses;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Meeting;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.Associations.Meeting.Progress;
using MvvmCross;
using Xunit;

namespace VALBETRA.Core.Tests.Associations
{
    /// <summary>
    ///     The rules the community's jobs rest on: the meeting's timer and vote counting, the progress and task filters,
    ///     the association's menu and the comparers that order its lists.
    /// </summary>
    [Collection(PublicationsHost.Collection)]
    public class CommunityRulesTests
    {
        /// <summary>
        /// The host instance is not kept; only constructing it matters, because the tests below
        /// resolve through Mvx.IoCProvider and PublicationsHost.Resolve.
        /// </summary>
        public CommunityRulesTests() => new PublicationsHost();

        #region Meetings

        [Fact]
        public async Task MeetingTimer_RunsOnlyForAFutureDateOfAnOpenStage_AndCountsDown()
        {
            // The date is three seconds ahead and the stage is open, so the timer shows. The first
            // reading can be as low as one second, which leaves room for the time spent before
            // Time is read.
            var running = new MeetingTimerPOCO(DateTime.Now.AddSeconds(3), MeetingStatus.IN_PROGRESS);
            var start = running.Time;
            Assert.True(running.ShowTimer);
            Assert.InRange(start.TotalSeconds, 1, 3);
            // Until polls up to 200 times at 10 ms, so the remaining time must drop below the
            // first reading within about two seconds. This proves the timer counts down on its
            // own.
            await MoneyJobsTests.Until(() => running.Time < start);

            // A date an hour in the past hides the timer, but an open stage still gives a title.
            var past = new MeetingTimerPOCO(DateTime.Now.AddHours(-1), MeetingStatus.VOTING_LIST_SIGNING);
            Assert.False(past.ShowTimer);
            Assert.NotNull(past.Title);

            // A FINISHED meeting hides the timer and has no title, even with a date in the future.
            var finished = new MeetingTimerPOCO(DateTime.Now.AddHours(1), MeetingStatus.FINISHED);
            Assert.False(finished.ShowTimer);
            Assert.Null(finished.Title);
        }

        [Fact]
        public void MeetingCard_ShowsTheStartWhileInProgress_AndRenewsTheTimerWhenTheEndMoves()
        {
            // The start is one day ahead and the end three days ahead, so the two dates can be
            // told apart in the asserts below.
            var meeting = new SimpleMeeting { Status = MeetingStatus.IN_PROGRESS, StartDate = DateTime.Today.AddDays(1), Date = DateTime.Today.AddDays(3) };
            var card = new MeetingPOCO(meeting);
            // While IN_PROGRESS, the card shows StartDate rather than Date.
            Assert.Equal(meeting.StartDate, card.Date);
            var timer = card.Timer;

            // After the stage changes, the card shows the end date. The timer object is kept
            // because Date did not move.
            card.Update(new SimpleMeeting { Status = MeetingStatus.VOTING_LIST_SIGNING, StartDate = meeting.StartDate, Date = meeting.Date });
            Assert.Equal(meeting.Date, card.Date);
            Assert.Same(timer, card.Timer);

            // Moving the end date by two days replaces the timer object. StartDate is left at its
            // default here.
            card.Update(new SimpleMeeting { Status = MeetingStatus.VOTING_LIST_SIGNING, Date = meeting.Date.AddDays(2) });
            Assert.NotSame(timer, card.Timer);
        }

        [Fact]
        public void VoteResults_CountMembersAlways_AndTheAreaOnlyWhenVotesGoBySize()
        {
            // A size of 120.347 checks rounding: the size text must carry 120.35.
            var item = new VotingResultItem
            {
                Id = "q1",
                ForResults = new VoteResult { Participants = 7, Percent = 70, Size = 120.347 },
                AgainstResults = new VoteResult { Participants = 2, Percent = 20, Size = 30 },
                NotVotedResults = new VoteResult { Participants = 1, Percent = 10, Size = 5 }
            };

            // The same item is read under both calculation modes. The second argument is not
            // checked by any assertion.
            var bySize = new MeetingVotingResultItemPOCO(item, 1, MeetingVotesCalculation.BY_SIZE);
            var byCount = new MeetingVotingResultItemPOCO(item, 1, MeetingVotesCalculation.BY_COUNT);

            // Member counts come through in either mode; only the size text depends on the mode.
            Assert.Equal((7, 2, 1), (byCount.ForMembers, byCount.AgainstMembers, byCount.NotVotedMembers));
            Assert.Equal(70, byCount.Percentage.ForResultPercent);
            Assert.Null(byCount.ForSizeText);
            // The expected prefix is interpolated in the current culture, so it uses the same
            // decimal separator as the text under test. A space follows the number.
            Assert.StartsWith($"{120.35} ", bySize.ForSizeText);
            Assert.StartsWith($"{30} ", bySize.AgainstSizeText);
        }

        [Fact]
        public void ProgressFilter_CountsOnlyRealFilters_AndOffersOfflineAndVotingListOnceTheMeetingHasStarted()
        {
            // A search query alone does not count as a filter. Floor = 0 and Offline = false both
            // count, so the check is for a set value, not a non-zero or true one.
            Assert.False(new MeetingParticipantsFilterData { Query = "Ivan" }.FilterEnabled);
            Assert.True(new MeetingParticipantsFilterData { Floor = 0 }.FilterEnabled);
            Assert.True(new MeetingParticipantsFilterData { Offline = false }.FilterEnabled);

            // Before the meeting starts, the offline and voting-list options are unavailable.
            // Prepare still copies the status and offline value that were passed in.
            var beforeStart = Filter(MeetingStatus.INVITATION_SIGNING, new MeetingParticipantsFilterData { Status = ParticipantStatus.ACTIVE, Offline = true });
            Assert.False(beforeStart.CanFilterByOffline);
            Assert.False(beforeStart.CanFilterByVotingList);
            Assert.Equal((ParticipantStatus?)ParticipantStatus.ACTIVE, beforeStart.ParticipantStatus);
            Assert.True(beforeStart.Offline);

            // Clearing sets both the status and the offline choice back to null, meaning unset.
            beforeStart.ClearFilterCommand.Execute(null);
            Assert.Null(beforeStart.ParticipantStatus);
            Assert.Null(beforeStart.Offline);

            // Null FilterData is accepted, and an IN_PROGRESS meeting offers the offline filter.
            Assert.True(Filter(MeetingStatus.IN_PROGRESS, null).CanFilterByOffline);
        }

        /// <summary>
        /// Builds the filter through the container so its dependencies are injected. Prepare is
        /// then called with the parameter wrapped in ViewModelParameter, on a meeting with a fixed
        /// id.
        /// </summary>
        private static MeetingProgressFilterViewModel Filter(MeetingStatus status, MeetingParticipantsFilterData data)
        {
            var filter = Mvx.IoCProvider.IoCConstruct<MeetingProgressFilterViewModel>();
            filter.Prepare(new ViewModelParameter(new MeetingProgressFilterViewModelParameter
            {
                Meeting = new FullMeeting { Id = "m1", Status = status },
                FilterData = data
            }));
            return filter;
        }

        #endregion

        #region Service requests

        [Fact]
        public void TaskFilter_AsksForTheShownStatusesAndCategories_AndReportsOnlyRealChanges()
        {
            // Both categories are selected, and the four true flags show every status. The filter
            // is therefore not active, and all four statuses are requested.
            var categories = new List<TaskCategoriesFilterCategory> { new() { CategoryHash = "water", Selected = true }, new() { CategoryHash = "lift", Selected = true } };
            var filter = new CustomerServiceFilterData(true, true, true, true, categories);
            Assert.False(filter.FiltersActive);
            Assert.Equal(4, filter.CustomerTaskStatuses.Count);

            // The same categories in reverse order make Update return false, so the comparison
            // ignores order.
            var same = new List<TaskCategoriesFilterCategory> { new() { CategoryHash = "lift", Selected = true }, new() { CategoryHash = "water", Selected = true } };
            Assert.False(filter.Update(true, true, true, true, same));

            var liftOff = new List<TaskCategoriesFilterCategory> { new() { CategoryHash = "water", Selected = true }, new() { CategoryHash = "lift", Selected = false } };
            // The last two status flags and the "lift" category are turned off, which counts as a
            // change. The statuses left are NEW and IN_PROGRESS, so the first two flags stand for
            // those two.
            Assert.True(filter.Update(true, true, false, false, liftOff));
            Assert.True(filter.FiltersActive);
            Assert.Equal(new[] { CustomerTaskStatus.NEW, CustomerTaskStatus.IN_PROGRESS }, filter.CustomerTaskStatuses);
            // Only the hashes of selected categories are returned.
            Assert.Equal(new[] { "water" }, filter.GetSelectedCategories);
        }

        [Fact]
        public void TaskFilter_IsKeptPerAssociation()
        {
            // The service comes from the shared host and keeps filters between tests, so it is
            // cleared first.
            var service = PublicationsHost.Resolve<ICustomerTasksFilterService>();
            service.Clear();

            // The first update for "as1" reports a change; an identical second update reports
            // none.
            Assert.True(service.UpdateFilter("as1", true, false, true, true, new List<TaskCategoriesFilterCategory>()));
            Assert.False(service.UpdateFilter("as1", true, false, true, true, new List<TaskCategoriesFilterCategory>()));

            // The second flag, set false above, is ShowInProgress for "as1". "as2" was never set,
            // so it gets a default that shows in-progress tasks. A null id gives an inactive
            // filter instead of failing.
            Assert.False(service.GetFilter("as1").ShowInProgress);
            Assert.True(service.GetFilter("as2").ShowInProgress);
            Assert.False(service.GetFilter(null).FiltersActive);
        }

        #endregion

        #region Association menu

        [Fact]
        public void Menu_OfAMember_HidesFinancesWithoutPermission_AndAddsMeetingsWhenEnabled()
        {
            // The apartment is approved, finance is off and meetings are on.
            var card = new CardPOCO(new Card { Association = Home(ApartmentStatus.APPROVED, finance: false, meetings: true) });

            var items = AssociationMenuFactory.GetAssociationInfoNavigationItems(card);

            // Exact order of the ten items: Finances is absent and Meetings comes last.
            Assert.Equal(new[]
            {
                AssociationInfoType.Tenants, AssociationInfoType.GoverningBody, AssociationInfoType.Neighborhood, AssociationInfoType.InfoDesk,
                AssociationInfoType.Tariff, AssociationInfoType.Counters, AssociationInfoType.UtilitiesOnline, AssociationInfoType.Documents,
                AssociationInfoType.CustomerService, AssociationInfoType.Meetings
            }, items.Select(x => x.AssociationInfoNavigationType));
            // The badge on the first item is RequestsCount from Home, which is 3.
            Assert.Equal(3, items[0].BadgeCount);
            Assert.All(items, x => Assert.True(x.Active));

            // A pending apartment still gets Finances, although finance is off.
            var pending = new CardPOCO(new Card { Association = Home(ApartmentStatus.PENDING, finance: false, meetings: false) });
            Assert.Contains(AssociationMenuFactory.GetAssociationInfoNavigationItems(pending), x => x.AssociationInfoNavigationType == AssociationInfoType.Finances);
        }

        [Fact]
        public void Menu_OfAManagerWithoutApartments_ListsOnlyWhatThePermissionsAllow()
        {
            // The permission table is static, so the finally block resets it to empty and later
            // tests do not inherit these three permissions.
            AssociationPermissionHelper.SetPermissions(new Dictionary<string, List<Permission>>
            {
                ["as1"] = new() { Permission.ORDER_READ, Permission.MEETING_READ, Permission.BILL_READ }
            });
            try
            {
                var association = Home(ApartmentStatus.APPROVED, finance: true, meetings: true);
                // With no apartments, the menu comes only from the three permissions: exactly
                // three items, in the order asserted below.
                association.Apartments = null;

                var items = AssociationMenuFactory.GetAssociationInfoNavigationItems(new CardPOCO(new Card { Association = association }));

                Assert.Equal(new[] { AssociationInfoType.Finances, AssociationInfoType.CustomerService, AssociationInfoType.Meetings },
                    items.Select(x => x.AssociationInfoNavigationType));
            }
            finally
            {
                AssociationPermissionHelper.SetPermissions(new Dictionary<string, List<Permission>>());
            }
        }

        [Fact]
        public void Menu_OfARequestedAddress_IsFixed_AndTheEmptyDemoCardsIsInactive()
        {
            // A card with only a requested address, and no association, gets a fixed list of seven
            // items without Counters.
            var requested = AssociationMenuFactory.GetAssociationInfoNavigationItems(new CardPOCO(new Card { Address = new RequestedAddress { Id = "r1", Address = "Main st" } }));
            Assert.Equal(7, requested.Count);
            Assert.DoesNotContain(requested, x => x.AssociationInfoNavigationType == AssociationInfoType.Counters);

            // A demo card built on an empty association lists items that are all inactive. A null
            // card returns null, not an empty list.
            var demo = AssociationMenuFactory.GetAssociationInfoNavigationItems(new CardPOCO().SetDemoAssociation(true));
            Assert.All(demo, x => Assert.False(x.Active));
            Assert.Null(AssociationMenuFactory.GetAssociationInfoNavigationItems(null));
        }

        /// <summary>
        /// Ids "as1", "ap1" and "b1" match the permission table above. RequestsCount 3 feeds the
        /// badge asserted on the first menu item.
        /// </summary>
        private static Association Home(ApartmentStatus status, bool finance, bool meetings) => new()
        {
            Id = "as1",
            Name = "Home",
            Type = AssociationsType.HOUSING_COOP,
            Finance = finance,
            MeetingEnabled = meetings,
            RequestsCount = 3,
            Apartments = new List<Apartment> { new() { ApartmentId = "ap1", BuildingId = "b1", Status = status } }
        };

        #endregion

        #region Comparers

        [Fact]
        public void GoverningBody_IsOrderedByPositionWithNumbersInOrder_ThenByName_WithoutPositionLast()
        {
            // "10 Auditor" must sort after "2 Chair", so positions are ordered by their leading
            // number, not as plain strings. The two equal positions fall back to name, and the
            // person with no position goes last.
            var people = new List<PositionPOCO>
            {
                new() { FullName = "Zed" },
                new() { FullName = "Bob", Position = "10 Auditor" },
                new() { FullName = "Ann", Position = "2 Chair" },
                new() { FullName = "Al", Position = "2 Chair" }
            };

            people.Sort(PositionComparer.Instance);

            Assert.Equal(new[] { "Al", "Ann", "Bob", "Zed" }, people.Select(x => x.FullName));
        }

        [Fact]
        public void Buildings_AreOrderedByTypeThenName_WithTheDemoLast()
        {
            // CONSTRUCTION must come before GARAGE_COOP, with names ordered within a type. The
            // demo goes last although its type is CONSTRUCTION.
            var buildings = new List<BuildingsPOCO>
            {
                new() { AssociationName = "Demo", AssociationType = AssociationsType.CONSTRUCTION, IsDemo = true },
                new() { AssociationName = "B", AssociationType = AssociationsType.GARAGE_COOP },
                new() { AssociationName = "C", AssociationType = AssociationsType.CONSTRUCTION },
                new() { AssociationName = "A", AssociationType = AssociationsType.GARAGE_COOP }
            };

            buildings.Sort(BuildingComparer.Instance);

            Assert.Equal(new[] { "C", "A", "B", "Demo" }, buildings.Select(x => x.AssociationName));
        }

        #endregion
    }
}
