/*
 * Drives the Messenger and Notifications tabs of a signed-in host with touch commands. It checks
 * both the screen and what the backend keeps, reading the backend through the app's own API
 * clients resolved from the MvvmCross container. Row finds a list position by walking the recycler
 * view's bound holders until one contains the text, so the touches do not depend on a fixed row
 * order. Texts and All flatten a view's whole subtree, with the view first and then its children
 * depth first. Server runs an API call on the thread pool, waits for it and returns the inner
 * result.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Messenger.API.Abstractions;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Notifications.API.Interfaces;
using VALBETRA.Core.Units.Notifications.Enums;
using VALBETRA.Core.Units.Notifications.Models;
using VALBETRA.Core.ViewModels.Messenger;
using Xunit;

namespace VALBETRA.Droid.Tests.Jobs
{
    /// <summary>
    /// The Messenger and Notifications tabs from the start: the seeded neighbour's conversations with Petro and Iryna and
    /// her two notifications (stubs/Backend/seed.json).
    /// </summary>
    public class MessengerJobsTests
    {
        [Fact]
        public void A_chat_opens_from_the_conversations_and_its_messages_are_sent_replied_to_edited_and_deleted()
        {
            using var host = JobHost.SignedIn();
            var screen = host.Screen;
            // The same conversation row holds both the contact's name and the seeded last message
            // as its preview.
            Assert.True(Row(host, "conversations", "Petro Shevchenko") == Row(host, "conversations", "Good evening! Is the water back on?"));
            screen.Touch($"item conversations {Row(host, "conversations", "Petro Shevchenko")}");
            Assert.Equal("Petro Shevchenko", ((AndroidX.AppCompat.Widget.Toolbar)screen.Find("toolbar")).Title);
            Assert.Contains("Good evening! Is the water back on?", Texts(screen.Find("messages")));

            screen.Touch("type message_text Yes, since noon");
            screen.Touch("tap send_message");
            // "hold" long-presses a message row, which opens its action list. An action is then
            // picked by its text, not by its position.
            screen.Touch($"hold messages {Row(host, "messages", "Yes, since noon")}");
            screen.Touch($"item actions {Row(host, "actions", "Reply")}");
            screen.Touch("type message_text And the hot water tomorrow");
            screen.Touch("tap send_message");
            // The original message is edited after the reply to it has been sent.
            screen.Touch($"hold messages {Row(host, "messages", "Yes, since noon")}");
            screen.Touch($"item actions {Row(host, "actions", "Edit")}");
            screen.Touch("type message_text Yes, since eleven");
            screen.Touch("tap send_message");
            // The reply itself is the message deleted.
            screen.Touch($"hold messages {Row(host, "messages", "And the hot water tomorrow")}");
            screen.Touch($"item actions {Row(host, "actions", "Delete")}");
            screen.Touch("tap Button1");

            var shown = Texts(screen.Find("messages")).ToList();
            // The deleted reply comes first as a placeholder. The third and fourth texts are the
            // edited message and its edited mark.
            Assert.Equal("You deleted", shown[0]);
            Assert.Equal(new[] { "Yes, since eleven", "edited" }, shown.Skip(2).Take(2));
            var chat = ((ChatViewModel)JobHost.Shown).ConversationId;
            var kept = Server<IMessagingApiService, List<MessageDTO>>(x => x.GetMessages(chat, long.MaxValue, 100));
            // The backend still keeps the deleted reply's text, listed oldest first. It is marked
            // REMOVED and still points at the edited message as the one it replied to.
            Assert.Equal(new[] { "Good evening! Is the water back on?", "Yes, since eleven", "And the hot water tomorrow" }, kept.Select(x => x.Payload));
            Assert.Equal((MessageStatus.REMOVED, kept[1].Id), (kept[2].Status, kept[2].ReplyToMessage?.Id));

            // a file from the device's Download folder, picked in the system's chooser
            var download = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).AbsolutePath;
            System.IO.Directory.CreateDirectory(download);
            System.IO.File.WriteAllText(System.IO.Path.Combine(download, "minutes.txt"), "Meeting minutes");
            screen.Touch("tap attach_file");
            // This picks the first entry in the system chooser's list.
            screen.Touch("item List 0");
            Assert.Contains("minutes.txt", Texts(screen.Find("messages")));
            // The row is found by its text, and its view holder gives the item view to look
            // inside.
            var fileRow = ((RecyclerView)screen.Find("messages")).FindViewHolderForAdapterPosition(Row(host, "messages", "minutes.txt")).ItemView;
            Assert.Equal(ViewStates.Visible, fileRow.FindViewById(Resource.Id.clStatusTime).Visibility); // its time and status, once sent
            // The last message the backend keeps is the file.
            Assert.Equal(ContentType.FILE, Server<IMessagingApiService, List<MessageDTO>>(x => x.GetMessages(chat, long.MaxValue, 100)).Last().MessageType);
        }

        [Fact]
        public void A_group_is_created_from_two_conversations_its_message_liked_a_member_removed_and_added_back_and_it_is_muted_renamed_and_cleared()
        {
            using var host = JobHost.SignedIn();
            var screen = host.Screen;
            // The same id first opens member picking and, after two members are picked, confirms
            // them.
            screen.Touch("tap create_chat");
            screen.Touch($"item rvMembers {Row(host, "rvMembers", "Petro Shevchenko")}");
            screen.Touch($"item rvMembers {Row(host, "rvMembers", "Iryna Bondar")}");
            screen.Touch("tap create_chat");
            screen.Touch("type group_name Yard");
            screen.Touch("tap create_group");
            // The count shows three: the user plus the two members picked.
            Assert.Equal("3", ((TextView)screen.Find("conversation_info")).Text);
            screen.Touch("type message_text Who will plant the trees?");
            screen.Touch("tap send_message");
            screen.Touch("tap v_like");
            // The like appears in the count at once.
            Assert.Equal("1", ((TextView)screen.Find("likes_count_text_view")).Text);

            screen.Touch("tap conversation_info");
            var group = ((GroupSettingsViewModel)JobHost.Shown).ConversationId;
            var message = Server<IMessagingApiService, List<MessageDTO>>(x => x.GetMessages(group, long.MaxValue, 100)).Single();
            // The backend's copy agrees: a single message, liked by the user, with one like.
            Assert.Equal(("Who will plant the trees?", true, 1), (message.Payload, message.Liked, message.LikesCount));
            screen.Touch("tap participants");
            screen.Touch($"item rvMembers {Row(host, "rvMembers", "Iryna Bondar")}");
            // Entry 1 of the member's action list removes the member, as the next check shows.
            screen.Touch("item List 1");
            Assert.DoesNotContain("Iryna Bondar", Texts(screen.Find("rvMembers")));
            screen.Touch("tap action_add");
            screen.Touch($"item rvMembers {Row(host, "rvMembers", "Iryna Bondar")}");
            screen.Touch("tap create_chat");
            Assert.Contains("Iryna Bondar", Texts(screen.Find("rvMembers")));

            screen.Touch("back");
            // The switch turns the group's notifications off, which the backend later reports as
            // false.
            screen.Touch("tap switch_notifications");
            screen.Touch("type group_name Yard and garden");
            screen.Touch("tap save_group");
            screen.Touch("tap conversation_info");
            screen.Touch("tap clear_conversation");
            screen.Touch("tap Button1");
            Assert.Empty(Texts(screen.Find("messages")));
            var kept = Server<IConversationApiService, GetConversationResponseData>(x => x.GetConversations(group));
            // The group is renamed, still has three members after one was removed and added back,
            // and has its notifications off.
            Assert.Equal(("Yard and garden", 3, false), (kept.Name, kept.MembersCount, kept.Notification));
            Assert.Empty(Server<IMessagingApiService, List<MessageDTO>>(x => x.GetMessages(group, long.MaxValue, 100)));
        }

        [Fact]
        public void A_notification_opens_its_publication_and_is_read_and_read_all_reads_the_rest()
        {
            using var host = JobHost.SignedIn();
            var screen = host.Screen;
            // "UNREAD" also ends in "READ", so this filter keeps every status label, and both
            // seeded notifications start unread.
            Assert.Equal(new[] { "UNREAD", "UNREAD" }, Texts(screen.Find("notifications")).Where(x => x.EndsWith("READ")));
            screen.Touch($"item notifications {Row(host, "notifications", "New announcement: Water off on Friday")}");
            Assert.Equal("Water off on Friday", ((TextView)screen.Find("tvPublicationTitle")).Text);
            var kept = Server<INotificationsApiService, PageableResponse<Notification>>(x => x.GetNotifications()).Content;
            // Opening a notification marks only that one as read at the backend.
            Assert.Equal(new NotificationStatus?[] { NotificationStatus.READ, NotificationStatus.UNREAD }, kept.Select(x => x.Status));

            screen.Touch("back");
            screen.Touch("tap read_all");
            // Read-all asks for confirmation, and Button1 confirms it.
            screen.Touch("tap Button1");
            Assert.Equal(new[] { "READ", "READ" }, Texts(screen.Find("notifications")).Where(x => x.EndsWith("READ")));
            kept = Server<INotificationsApiService, PageableResponse<Notification>>(x => x.GetNotifications()).Content;
            Assert.All(kept, x => Assert.Equal(NotificationStatus.READ, x.Status));
        }

        [Fact]
        public void A_text_shared_from_another_app_is_sent_to_the_chat_picked_and_shows_there()
        {
            using var host = JobHost.SignedIn();
            var screen = host.Screen;
            // "share" hands the app a text as if it came from another app, which opens the picker
            // of conversations to send it to.
            screen.Touch("share Is the lift working again?");
            Assert.IsType<ShareMessageViewModel>(JobHost.Shown);
            screen.Touch($"item rvConversations {Row(host, "rvConversations", "Petro Shevchenko")}");
            // The row in the conversations list shows the shared text as its preview.
            var listed = ((RecyclerView)screen.Find("conversations")).FindViewHolderForAdapterPosition(Row(host, "conversations", "Petro Shevchenko")).ItemView;
            Assert.Contains("Is the lift working again?", Texts(listed));
            screen.Touch($"item conversations {Row(host, "conversations", "Petro Shevchenko")}");
            Assert.Contains("Is the lift working again?", Texts(screen.Find("messages")));
        }

        [Fact]
        public void A_push_for_the_open_chat_shows_nothing_and_one_for_another_chat_shows_its_title_and_text()
        {
            using var host = JobHost.SignedIn();
            var screen = host.Screen;
            screen.Touch($"item conversations {Row(host, "conversations", "Petro Shevchenko")}");
            var chat = ((ChatViewModel)JobHost.Shown).ConversationId;
            // A push for the chat on screen adds no notification line to the screen's printout.
            screen.Touch($"push type=MESSAGE id={chat} title=Petro body=Lift repaired at noon");
            Assert.DoesNotContain("\nnotification ", screen.Print());
            // A push for a different conversation id adds a line with its title and body.
            screen.Touch("push type=MESSAGE id=another-chat title=Petro body=Lift repaired at noon");
            Assert.Contains("\nnotification \"Petro\" \"Lift repaired at noon\"", screen.Print());
        }

        /// <summary>What the backend keeps, read with the app's own client of its API.</summary>
        private static T Server<TApi, T>(System.Func<TApi, Task<TryApiResult<T>>> read) where TApi : class =>
            Task.Run(() => read(Mvx.IoCProvider.Resolve<TApi>())).Result.Result;

        /// <summary>The position of the first row of the list that shows this text.</summary>
        private static int Row(JobHost host, string list, string text)
        {
            var view = (RecyclerView)host.Screen.Find(list);
            // The loop stops at the first position that has no bound holder, so only rows laid out
            // on screen are searched.
            for (var i = 0; view.FindViewHolderForAdapterPosition(i) is { } holder; i++)
                if (Texts(holder.ItemView).Contains(text)) return i;
            // -1 means that no laid-out row shows the text.
            return -1;
        }

        /// <summary>
        /// A TextView with null text gives a null entry.
        /// </summary>
        private static IEnumerable<string> Texts(View view) => All(view).OfType<TextView>().Select(x => x.Text);

        /// <summary>
        /// The walk is pre-order: each view comes before all of its descendants.
        /// </summary>
        private static IEnumerable<View> All(View view) =>
            view is ViewGroup group ? Enumerable.Range(0, group.ChildCount).SelectMany(i => All(group.GetChildAt(i))).Prepend(view) : new[] { view };
    }
}
