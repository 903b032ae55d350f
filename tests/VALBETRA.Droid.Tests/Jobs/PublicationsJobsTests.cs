/*
 * Checks the Events feed, the creation of a publication, voting in a poll, likes and comments, and
 * updates that arrive from another user, all from a signed-in start. Results are read from the
 * views through the recursive Texts helper and from host.Backend.World, the backend's in-memory
 * state, so both what is shown and what is stored are checked. The item indices rely on the feed
 * order stated in the comments: the meeting first, then the poll, then the announcement. AsUser
 * sends requests as another user, and Until checks a condition until it holds or gives up, and the
 * tests assert its boolean result.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Android.Views;
using Android.Widget;
using Backend;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Publications.DTO;
using VALBETRA.Core.Units.Publications.Enums;
using VALBETRA.Core.ViewModels.Publications.OpenPublication;
using Xunit;

namespace VALBETRA.Droid.Tests.Jobs
{
    /// <summary>
    /// The publications from the start, on the main screen's Events tab, as the seeded neighbour of OSBB Sadova 12.
    /// </summary>
    public class PublicationsJobsTests
    {
        [Fact]
        public void The_events_feed_shows_the_associations_publications_and_a_filter_narrows_it()
        {
            using var host = JobHost.SignedIn();
            // The titles are read in view order, with the newer publication first.
            Assert.Equal(new[] { "Where to plant the trees?", "Water off on Friday" }, Texts(host, "publications", "tv_publication_title"));

            host.Screen.Touch("tap open_filters");
            host.Screen.Touch("tap show_polls");
            host.Screen.Touch("tap save_filters");
            // The poll filter tap removes the poll, leaving only the announcement.
            Assert.Equal(new[] { "Water off on Friday" }, Texts(host, "publications", "tv_publication_title"));
        }

        [Fact]
        public void The_manager_is_offered_every_type_posts_a_voting_to_the_associations_group_and_opens_it()
        {
            using var host = JobHost.SignedIn();
            host.Screen.Touch("tap refresh"); // the Association tab's refresh loads the flats, whose association lets its manager create every type
            host.Screen.Touch("tap add_publication");
            Assert.All(new[] { "create_announcement", "create_discussion", "create_voting", "create_poll" },
                id => Assert.Equal(ViewStates.Visible, host.Screen.Find(id).Visibility));
            host.Screen.Touch("tap create_voting");
            host.Screen.Touch("type publication_title Paint the entrance?");
            host.Screen.Touch("type description Green, in May");
            foreach (var variant in new[] { "Yes", "No" })
            {
                host.Screen.Touch("tap add_variant");
                host.Screen.Touch("type variant_name " + variant);
                // Each variant is added through its own dialog and saved, so "Yes" and "No" are
                // kept in that order.
                host.Screen.Touch("tap save");
            }
            Assert.Equal("OSBB Sadova 12", host.Text("selected_group"));
            // This second save publishes the voting into the preselected association group.
            host.Screen.Touch("tap save");

            // The publication just posted is the last one added to the backend's list.
            var kept = host.Backend.World.Publications.Last();
            Assert.Equal(("Paint the entrance?", PublicationsType.VOTING, "group-assoc-1"), (kept.Title, kept.Type, kept.GroupId));
            Assert.Equal(VotingType.BY_COUNT, kept.VotingType); // the association's only type, chosen for the voting
            Assert.Equal(new[] { "Yes", "No" }, kept.Variants.Select(x => x.Title));
            host.Screen.Touch("item publications 1"); // the voting (the meeting comes first)
            Assert.IsType<OpenedVotingViewModel>(JobHost.Shown);
            Assert.Equal("Paint the entrance?", host.Text("tvPublicationTitle"));
        }

        [Fact]
        public void An_opened_poll_takes_a_vote_and_shows_who_voted_and_viewed_and_an_announcement_its_like_and_who_liked()
        {
            using var host = JobHost.SignedIn();
            host.Screen.Touch("item publications 1"); // the poll (the meeting comes first)
            host.Screen.Touch("item rvVariants 1");
            host.Screen.Touch("item List 1"); // select the variant
            // After the vote, the chosen second variant holds 100% and the other holds 0%.
            Assert.Equal(new[] { "0%", "100%" }, Texts(host, "rvVariants", "variant_percent"));
            Assert.Equal("Votes count 1", host.Text("tvVotesCount"));

            host.Screen.Touch("item rvVariants 1"); // the chosen variant with who chose it
            // Opening the voted variant lists who chose it, by short name.
            Assert.Equal(new[] { "Olena K." }, Texts(host, "members", "tvUserName"));
            host.Screen.Touch("back");
            host.Screen.Touch("tap tvViewsCount");
            // The views list shows the viewer by full name.
            Assert.Equal(new[] { "Olena Kovalenko" }, Texts(host, "rvViewedUsers", "tvUserName"));

            host.Screen.Touch("back");
            host.Screen.Touch("back");
            host.Screen.Touch("item publications 2"); // the announcement
            host.Screen.Touch("tap ivLike");
            Assert.Equal("1", host.Text("tvLikeCount"));
            host.Screen.Touch("tap tvLikeCount");
            // The like count rises to 1, and tapping it lists the user who liked.
            Assert.Equal(new[] { "Olena Kovalenko" }, Texts(host, "rvLikedUsers", "tvUserName"));
        }

        [Fact]
        public void A_comment_is_added_liked_and_deleted_and_the_backend_keeps_each_change()
        {
            using var host = JobHost.SignedIn();
            host.Screen.Touch("item publications 2"); // the announcement
            host.Screen.Touch("tap tvCommentsCount");
            host.Screen.Touch("type etMessage Will there be hot water?");
            host.Screen.Touch("tap ivSend");
            // The new comment is listed before the seeded one.
            Assert.Equal(new[] { "Will there be hot water?", "Thank you for the warning!" }, Texts(host, "rvComments", "tv_comment_user_message"));
            // Single throws unless exactly one stored comment has this payload, which also yields
            // the id used below.
            var kept = host.Backend.World.Comments.Single(x => x.Payload == "Will there be hot water?");

            // The first like button in the layout belongs to the newest comment.
            host.Screen.Touch("tap iv_comment_like"); // the newest comment's like
            Assert.Equal("1", Texts(host, "rvComments", "tv_comment_likes_count")[0]);
            // The backend keeps likes per comment under the key "comment-likes:" plus the id, and
            // it must hold exactly one entry.
            Assert.Single(host.Backend.World.State<HashSet<string>>("comment-likes:" + kept.Id));
            host.Screen.Touch("item rvComments 0");
            // The second entry of the comment's menu (index 1) lists who liked it.
            host.Screen.Touch("item List 1"); // copy, who liked it, delete
            Assert.Equal(new[] { "Olena K." }, Texts(host, "liked_users", "tvUserName"));

            host.Screen.Touch("back");
            host.Screen.Touch("item rvComments 0");
            host.Screen.Touch("item List 2");
            Assert.Equal(new[] { "Thank you for the warning!" }, Texts(host, "rvComments", "tv_comment_user_message"));
            // Deleting through the menu's third entry (index 2) removes the comment from both the
            // screen and the store.
            Assert.DoesNotContain(kept, host.Backend.World.Comments);
        }

        [Fact]
        public void A_neighbours_new_discussion_and_comment_reach_the_open_feed_over_the_socket()
        {
            using var host = JobHost.SignedIn();
            // Petro owns flat 2 of the house, which makes him a member of the association's group.
            host.Backend.World.UserById("user-petro").Memberships.Add(new Membership { Id = "ua-petro", ApartmentId = "apt-2", Role = RoleInApartment.OWNER, Status = ApartmentStatus.APPROVED });
            // A discussion posted as that user has to reach the already open feed without a
            // refresh.
            host.AsUser("user-petro", HttpMethod.Post, "Publications/AddPublication", new AddPublicationData
            {
                Type = PublicationsType.DISCUSSION, Status = PublicationStatus.PUBLISHED, GroupId = "group-assoc-1", Title = "Whose keys?",
            });
            // The new discussion becomes the first title in the feed.
            Assert.True(host.Until(() => Texts(host, "publications", "tv_publication_title").FirstOrDefault() == "Whose keys?"));

            host.AsUser("user-petro", HttpMethod.Post, "Publications/Add", new AddCommentData("pub-seed-1", "Thanks for the warning", ContentType.TEXT));
            // The comment on the seeded publication raises the last row's count to 2.
            Assert.True(host.Until(() => Texts(host, "publications", "tv_comments_count").LastOrDefault() == "Comments count 2"));
        }

        /// <summary>The non-empty texts of the views named <paramref name="id"/> inside the shown view <paramref name="within"/>.</summary>
        private static List<string> Texts(JobHost host, string within, string id)
        {
            // The texts are collected depth first, so they come in layout order.
            var texts = new List<string>();
            void Walk(View view)
            {
                // An invisible view is skipped together with all of its children.
                if (view.Visibility != ViewStates.Visible) return;
                // A view without an id has a negative id, so the id check keeps
                // GetResourceEntryName from being called on it. Empty texts are left out.
                if (view is TextView text && view.Id > 0 && view.Resources.GetResourceEntryName(view.Id) == id && !string.IsNullOrEmpty(text.Text))
                    texts.Add(text.Text);
                // For a view that is not a group, the child count is null, and comparing with null
                // is false, so the loop does not run.
                for (var i = 0; i < (view as ViewGroup)?.ChildCount; i++)
                    Walk(((ViewGroup)view).GetChildAt(i));
            }
            // If the view named by within is not found, Walk gets null and throws when it reads
            // the visibility.
            Walk(host.Screen.Find(within));
            return texts;
        }
    }
}
