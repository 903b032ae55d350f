using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross;
using VALBETRA.Core.Units.Messenger.API.Abstractions;
using VALBETRA.Core.Units.Messenger.Enums;
using Xunit;
using Xunit.Abstractions;

namespace VALBETRA.Droid.Tests.Jobs
{
    /// <summary>
    /// The Messenger tab from the start: the seeded neighbour's conversations with Petro and Iryna (stubs/Backend/seed.json).
    /// </summary>
    public class MessengerJobsTests
    {
        private readonly ITestOutputHelper _output;

        public MessengerJobsTests(ITestOutputHelper output) => _output = output;

        [Fact]
        public void A_chat_opens_from_the_conversations_and_its_messages_are_sent_replied_to_edited_and_deleted()
        {
            using var host = JobHost.SignedIn();
            var screen = host.Screen;
            Assert.True(Row(host, "conversations", "Petro Shevchenko") == Row(host, "conversations", "Good evening! Is the water back on?"));
            screen.Touch($"item conversations {Row(host, "conversations", "Petro Shevchenko")}");
            Assert.Contains("Good evening! Is the water back on?", Texts(screen.Find("messages")));

            screen.Touch("type message_text Yes, since noon");
            screen.Touch("tap send_message");
            Hold(host, "Yes, since noon");
            screen.Touch($"item actions {Row(host, "actions", "Reply")}");
            screen.Touch("type message_text And the hot water tomorrow");
            screen.Touch("tap send_message");
            Hold(host, "Yes, since noon");
            screen.Touch($"item actions {Row(host, "actions", "Edit")}");
            screen.Touch("type message_text Yes, since eleven");
            screen.Touch("tap send_message");
            Hold(host, "And the hot water tomorrow");
            screen.Touch($"item actions {Row(host, "actions", "Delete")}");
            screen.Touch("tap Button1");

            var shown = Texts(screen.Find("messages")).ToList();
            Assert.Equal("You deleted", shown[0]);
            Assert.Equal(new[] { "Yes, since eleven", "edited" }, shown.Skip(2).Take(2));
            var chat = ((VALBETRA.Core.ViewModels.Messenger.ChatViewModel)JobHost.Shown).ConversationId;
            var kept = Task.Run(() => Mvx.IoCProvider.Resolve<IMessagingApiService>().GetMessages(chat, long.MaxValue, 100)).Result.Result;
            Assert.Equal(new[] { "Good evening! Is the water back on?", "Yes, since eleven", "And the hot water tomorrow" }, kept.Select(x => x.Payload));
            Assert.Equal((MessageStatus.REMOVED, kept[1].Id), (kept[2].Status, kept[2].ReplyToMessage?.Id));
        }

        /// <summary>A long press on the shown text.</summary>
        private static void Hold(JobHost host, string text)
        {
            All(Android.App.ActivityThread.Screen).OfType<TextView>().First(x => x.Text == text).PerformLongClick();
            host.Screen.Pump();
        }

        /// <summary>The position of the first row of the list that shows this text.</summary>
        private static int Row(JobHost host, string list, string text)
        {
            var view = (RecyclerView)host.Screen.Find(list);
            for (var i = 0; view.FindViewHolderForAdapterPosition(i) is { } holder; i++)
                if (Texts(holder.ItemView).Contains(text)) return i;
            return -1;
        }

        private static IEnumerable<string> Texts(View view) => All(view).OfType<TextView>().Select(x => x.Text);

        private static IEnumerable<View> All(View view) =>
            view is ViewGroup group ? Enumerable.Range(0, group.ChildCount).SelectMany(i => All(group.GetChildAt(i))).Prepend(view) : new[] { view };
    }
}
