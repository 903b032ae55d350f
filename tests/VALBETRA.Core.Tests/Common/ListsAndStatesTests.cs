/*
 * Checks four pieces of list and state handling. RangedCollection merges a page of models into
 * sorted items. StringNumberComparer orders names by the numbers inside them. LoadingStateService
 * reports loading and outcome per list through the internal hub. SynchronizeService starts a
 * conversation sync when the socket comes back after a loss.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VALBETRA.Core.Common.Collections;
using VALBETRA.Core.Common.Comparers;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Services;
using VALBETRA.Core.Tests.SignIn;
using VALBETRA.Core.Units.Associations.Interfaces.Meeting;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Notifications.Services.Interfaces;
using VALBETRA.Core.Units.Publications.Services.Abstractions;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace VALBETRA.Core.Tests.Common
{
    public class ListsAndStatesTests
    {
        private class Model
        {
            public string Id { get; set; }

            public int Rank { get; set; }
        }

        /// <summary>
        /// Copies Id and Rank from a model on Init and counts Init calls in Updates, so a test can
        /// tell whether an item was initialized again.
        /// </summary>
        private class Item : RangedCollectionPOCO<Model>
        {
            public override string Id { get; set; }

            public int Rank { get; set; }

            public int Updates { get; private set; }

            public override void Init(Model t)
            {
                Id = t.Id;
                Rank = t.Rank;
                Updates++;
            }

            /// <summary>
            /// Only a change of rank asks for an update, so a model with the same rank leaves its
            /// item untouched.
            /// </summary>
            public override bool NeedUpdate(Model t) => Rank != t.Rank;

            /// <summary>
            /// This overload takes a model, not an object, and matches a model to an existing item
            /// by id.
            /// </summary>
            public override bool Equals(Model t) => t.Id == Id;
        }

        private class ByRank : IComparer<Item>
        {
            /// <summary>
            /// Ascending rank sets the order of the collection.
            /// </summary>
            public int Compare(Item x, Item y) => x.Rank.CompareTo(y.Rank);
        }

        [Fact]
        public async Task A_merged_page_inserts_new_items_in_order_and_moves_changed_ones()
        {
            // Starts with a at rank 1 and b at rank 5.
            var list = new RangedCollection<Item, Model>(
                new[] { new Model { Id = "a", Rank = 1 }, new Model { Id = "b", Rank = 5 } }, new ByRank());
            // Keeps the instance so the test can check that b is moved, not replaced.
            var b = list.Single(x => x.Id == "b");

            // c is new at rank 3, b drops to rank 0, and a is unchanged.
            await list.HandleRange(new[]
            {
                new Model { Id = "c", Rank = 3 },
                new Model { Id = "b", Rank = 0 },
                new Model { Id = "a", Rank = 1 }
            });

            Assert.Equal(new[] { "b", "a", "c" }, list.Select(x => x.Id));
            // The same b instance now sits first, so a changed item is updated in place and moved.
            Assert.Same(b, list[0]);
            // Updates stays at 1, so the unchanged a was not initialized again during the merge.
            Assert.Equal(1, list.Single(x => x.Id == "a").Updates);
        }

        [Fact]
        public void Numbers_inside_names_sort_by_their_value()
        {
            var flats = new List<string> { "10", "2", "1a", "Б 3", "Б 12", "1" };

            flats.Sort(StringNumberComparer.Instance);

            // Numbers are compared by value: 2 comes before 10, 1 before 1a, and Б 3 before Б 12.
            // Names that start with digits come before the one that starts with a letter.
            Assert.Equal(new[] { "1", "1a", "2", "10", "Б 3", "Б 12" }, flats);
        }

        [Fact]
        public void A_sync_reports_each_list_loading_and_then_its_outcome()
        {
            var reported = new List<(LoadingViewType, LoadingState)>();
            // The hub double records the view type and state of each reported change.
            var states = new LoadingStateService(Double<IInternalNotificationHubService>.With(("LoadingStateChanged", args =>
            {
                var data = (LoadingStateData)args[0];
                reported.Add((data.ViewType, data.State));
                return null;
            })));

            states.StartFullSync(true);
            states.EndPartialSync(LoadingViewType.Messenger, false);
            states.EndFullSync();

            // Messenger keeps its error after EndFullSync, while Publications ends Loaded.
            Assert.Equal(LoadingState.Error, states.GetLoadingState(LoadingViewType.Messenger));
            Assert.Equal(LoadingState.Loaded, states.GetLoadingState(LoadingViewType.Publications));
            Assert.Equal(6, reported.Count);
            // Reports arrive in call order, so Messenger's error comes after the loading reports
            // made at the start.
            Assert.Equal((LoadingViewType.Messenger, LoadingState.Error), reported[3]);
        }

        [Fact]
        public async Task The_device_resyncs_when_the_socket_connects_again_after_it_was_lost()
        {
            var hub = new NotificationHubService();
            var syncs = 0;
            // A real hub and a real loading state service are used. Connectivity is always on, and
            // every conversation sync is counted.
            var sync = new SynchronizeService(hub, new LoadingStateService(hub),
                Double<IConnectivityService>.With(("IsConnected", _ => true)),
                Double<IConversationSyncService>.With(("SyncConversations", _ => { syncs++; return Task.CompletedTask; })),
                Double<IPublicationLoadService>.With(), Double<INotificationOperationService>.With(),
                Double<IMeetingSyncService>.With(), NullLogger<SynchronizeService>.Instance);

            sync.SubscribeSocketReconnect();
            // The first Connected follows no loss, so it does not sync. The Disconnected and
            // Connected pair after it gives the one expected sync.
            hub.SocketChanged(SocketStatus.Connected);
            hub.SocketChanged(SocketStatus.Disconnected);
            hub.SocketChanged(SocketStatus.Connected);
            sync.UnsubscribeSocketReconnect();
            // After unsubscribing, the same lost-then-connected pair must not sync again.
            hub.SocketChanged(SocketStatus.Disconnected);
            hub.SocketChanged(SocketStatus.Connected);
            // Gives any sync the hub events may have started time to finish before counting.
            await Task.Delay(50);

            Assert.Equal(1, syncs);
        }
    }
}
