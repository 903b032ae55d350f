using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Interfaces;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Tests.SignIn;
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Messenger.API.Abstractions;
using VALBETRA.Core.Units.Messenger.Collections;
using VALBETRA.Core.Units.Messenger.Comparers;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using Xunit;

namespace VALBETRA.Core.Tests.Messenger
{
    [Collection(SignInHost.Collection)]
    public class MessengerRulesTests
    {
        private static readonly long Day1 = new DateTimeOffset(2024, 3, 1, 10, 0, 0, TimeSpan.Zero).ToUnixTimeMilliseconds();
        /// <summary>
        /// Exactly one day later: 864,000,000,000 ticks / 10,000 = 86,400,000 ms.
        /// </summary>
        private static readonly long Day2 = Day1 + TimeSpan.FromDays(1).Ticks / TimeSpan.TicksPerMillisecond;

        [Fact]
        public async Task MessageList_ShowsNewestFirst_WithOneSeparatorADay_AndMergesUpdatesInPlace()
        {
            MessengerHost.Start();
            // The list is built without a database. Ordering comes from MessageComparer.
            var list = new MessageConcurrentList(MessageComparer.Instance, _ => new List<ActionTypeEnum>())
            {
                Conversation = new ConversationEntity { ConversationId = "c1", Type = ConversationType.CUSTOM },
                Members = new List<ConversationProfile> { new ConversationProfile { Id = "friend", Firstname = "Ann" } }
            };

            // The messages are given out of order. The list sorts them newest first.
            await list.HandleRange(new List<MessageEntity>
            {
                MessengerHost.Message("a", "c1", Day1, 1),
                MessengerHost.Message("c", "c1", Day2, 3),
                MessengerHost.Message("b", "c1", Day1 + 60_000, 2)
            });

            // One DATE item follows the messages of each day, so "a" and "b" share a separator.
            Assert.Equal(new[] { "c", "DATE", "b", "a", "DATE" },
                         list.Source.Select(x => x.MessageType == ContentType.DATE ? "DATE" : x.Id));

            var viewed = MessengerHost.Message("b", "c1", Day1 + 60_000, 2);
            viewed.Status = MessageStatus.VIEWED;
            // "b" has an existing id, so it replaces that item in place. "d" falls on the same day
            // as "c", so no new separator is added.
            await list.HandleRange(new List<MessageEntity> { viewed, MessengerHost.Message("d", "c1", Day2 + 1000, 4) });

            Assert.Equal(new[] { "d", "c", "DATE", "b", "a", "DATE" },
                         list.Source.Select(x => x.MessageType == ContentType.DATE ? "DATE" : x.Id));
            Assert.Equal(MessageStatus.VIEWED, list.Source.Single(x => x.Id == "b").Status);
        }

        [Fact]
        public async Task AMessageSentOffline_IsKeptAsFailed_AndGoesOutOnResend()
        {
            MessengerHost.Start();
            await MessengerHost.AddConversation("c1");
            var online = false;
            SignInHost.Use(Double<IMessagingApiService>.With(("SendMessage", _ => Task.FromResult(online
                ? TryApiResult.Create(true, new SendMessageResponse { Id = "srv-1", Index = 7, ServerReceiveTime = Day2 })
                : TryApiResult.Unsucceed<SendMessageResponse>()))));
            var controller = Mvx.IoCProvider.Resolve<IMessageControllerService>();

            await controller.SendMessageAsync("hello", "c1");

            MessageEntity kept;
            await using (var context = MessengerHost.Db())
            {
                kept = context.Messages.Single();
            }
            // A failed send keeps the message, with index -1 and its text.
            Assert.Equal((MessageStatus.FAILED, -1L, "hello"), (kept.Status, kept.MessageIndex, kept.Payload));

            online = true;
            // The same entity is resent. Afterwards there is still a single row.
            await controller.ResendMessageAsync(kept);

            await using (var context = MessengerHost.Db())
            {
                var sent = context.Messages.Single();
                Assert.Equal(("srv-1", MessageStatus.SENT, 7L), (sent.Id, sent.Status, sent.MessageIndex));
                // The conversation takes the server's index as its last sent index.
                Assert.Equal(7, context.Conversations.Single().LastSendMessageIndex);
            }
        }

        [Fact]
        public async Task UnreadCount_GrowsWithDeliveredMessages_AndDropsWhenRead_TheReadStatusKeptOfflineUntilSent()
        {
            MessengerHost.Start();
            // Unread = delivered index − viewed index: c1 gives 5 − 3 = 2 and c2 gives 2 − 1 = 1,
            // for a total of 3.
            await MessengerHost.AddConversation("c1", lastIndex: 3);
            await MessengerHost.AddConversation("c2", lastIndex: 1);
            var online = false;
            var sentStatuses = new List<string>();
            SignInHost.Use(Double<IMessagingApiService>.With(("UpdateMessageStatus", args =>
            {
                if (!online)
                {
                    return Task.FromResult(TryApiResult.Unsucceed<ConversationMessageStatusData>());
                }

                sentStatuses.Add($"{args[0]}:{args[1]}");
                return Task.FromResult(TryApiResult.Create(true, new ConversationMessageStatusData { ConversationId = "c1", Status = MessageStatus.VIEWED, StatusMessageIndex = 5 }));
            })));
            long shown = -1;
            Mvx.IoCProvider.Resolve<INotificationHubService>().OnCountChanged += (_, count) => shown = count;
            var lines = Mvx.IoCProvider.Resolve<IMessagesLineService>();
            var unread = Mvx.IoCProvider.Resolve<IUnreadMessageService>();

            await lines.UpdateDeliverLine("c1", MessengerHost.Message("m5", "c1", Day1, 5));
            await lines.UpdateDeliverLine("c2", MessengerHost.Message("x2", "c2", Day1, 2));
            Assert.Equal(3, await unread.GetCountAsync());

            // Reading c1 up to 5 leaves c2's 1 unread.
            await lines.ReadMessages("c1", 5, "m5");
            Assert.Equal(1, await unread.GetCountAsync());
            // OnCountChanged is raised with the new total.
            Assert.Equal(1, shown);
            // The status update failed offline, so it was stored and not sent.
            Assert.Empty(sentStatuses);

            online = true;
            // The stored status goes out as message id and status.
            Assert.True(await Mvx.IoCProvider.Resolve<IOfflineMessageStatusService>().UploadOfflineMessageStatuses());
            Assert.Equal(new[] { "m5:VIEWED" }, sentStatuses);
        }

        [Fact]
        public async Task NewAndEditedMessagesFromTheSocket_AreWrittenToTheDatabase_AndCountedUnread()
        {
            MessengerHost.Start();
            await MessengerHost.AddConversation("c1", lastIndex: 1);
            var received = new List<MessageEntity>();
            // The conversation is marked as opened, and its unread count still grows: 2 − 1 = 1.
            Mvx.IoCProvider.Resolve<IOpenedConversationService>().ConversationId = "c1";
            Mvx.IoCProvider.Resolve<INotificationHubService>().OnMessages += (_, messages) => received.AddRange(messages);
            SignInHost.Use(Double<IMessagingApiService>.With(("UpdateMessageStatus", _ => Task.FromResult(TryApiResult.Unsucceed<ConversationMessageStatusData>()))));

            await MessengerHost.Handle("NewMessageHandler", new MessageDTO
            {
                Id = "m2", ConversationId = "c1", Index = 2, Payload = "hi", SenderId = "friend", SenderFirstName = "Ann",
                CreateTime = Day1, ServerReceiveTime = Day1, Status = MessageStatus.SENT
            });
            // The edit changes the payload and EditTime in the same row, with no new message.
            await MessengerHost.Handle("MessageEditedHandler", new MessageEditedData { ConversationId = "c1", MessageId = "m2", Payload = "hi!", EditTime = Day2 });

            await using var context = MessengerHost.Db();
            var message = context.Messages.Single();
            Assert.Equal(("m2", "hi!", (long?)Day2), (message.Id, message.Payload, message.EditTime));
            // The sender's name from the notification is stored as a user.
            Assert.Equal("Ann", context.Users.Single(x => x.Id == "friend").FirstName);
            Assert.Equal(1, context.Conversations.Single().UnreadCount);
            // Subscribers receive both the new message and its edited form.
            Assert.Equal(new[] { "hi", "hi!" }, received.Select(x => x.Payload));
        }

        [Fact]
        public async Task AGroupsMembersChange_SetsItsCount_AndRemovingTheUserEndsHisMembership()
        {
            MessengerHost.Start();
            await MessengerHost.AddConversation("c1");
            Mvx.IoCProvider.Resolve<IOpenedConversationService>().ConversationId = "c1";
            ConversationMembersChanged told = null;
            Mvx.IoCProvider.Resolve<INotificationHubService>().OnGroupMembersChanged += (_, changed) => told = changed;

            // Another user joins. The count is taken from the notification and the group stays
            // active.
            await MessengerHost.Handle("GroupMembersChangedHandler", new GroupMembersChangedData { ConversationId = "c1", MembersCount = 5, UserIds = new List<string> { "x" }, Status = Status.ACTIVE });
            await using (var context = MessengerHost.Db())
            {
                Assert.Equal((5, true), (context.Conversations.Single().MembersCount, context.Conversations.Single().Active));
            }

            // Removing Me with DELETED ends the membership.
            await MessengerHost.Handle("GroupMembersChangedHandler", new GroupMembersChangedData { ConversationId = "c1", MembersCount = 4, UserIds = new List<string> { MessengerHost.Me }, Status = Status.DELETED });
            await using (var context = MessengerHost.Db())
            {
                Assert.Equal((4, false), (context.Conversations.Single().MembersCount, context.Conversations.Single().Active));
            }
            // Active is nullable in the notification to subscribers.
            Assert.Equal((4, (bool?)false), (told.MembersCount, told.Active));
        }
    }
}
