/*
 * Runs messenger jobs end to end on MessengerHost. The scenarios are sending a file, opening a
 * chat with a member before the server conversation exists, creating and opening a group, and
 * sharing text to a chosen conversation. Each test replaces the API and file services with doubles
 * that record what is sent. Commands and loading run in the background, so Until polls for their
 * effects and fails after 10 seconds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Tests.SignIn;
using Newtonsoft.Json;
using VALBETRA.Core.Units.Authorization.Interfaces;
using VALBETRA.Core.Units.Files.Interfaces;
using VALBETRA.Core.Units.Messenger.API.Abstractions;
using VALBETRA.Core.Units.Messenger.Models.FilePayloads;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Messenger.Models.ViewModelParameters;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Users.Models.POCO;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.Messenger;
using Xunit;

namespace VALBETRA.Core.Tests.Messenger
{
    [Collection(SignInHost.Collection)]
    public class MessengerJobsTests
    {
        /// <summary>
        /// A fixed server time handed back by every SendMessage double.
        /// </summary>
        private const long Time = 1_700_000_000_000;

        [Fact]
        public async Task Chat_SendsAFile_UploadingItBeforeTheMessage()
        {
            MessengerHost.Start();
            await MessengerHost.AddConversation("c1");
            // A unique temp path keeps runs apart. The file content does not matter.
            var path = Path.Combine(Path.GetTempPath(), $"valbetra-{Guid.NewGuid():N}.pdf");
            await File.WriteAllTextAsync(path, "pdf");
            var uploaded = new List<string>();
            // Records each uploaded path and returns the link that must end up in the message
            // payload.
            SignInHost.Use(Double<IFilesSendService>.With(("AttemptSendFileToServer", args =>
            {
                uploaded.Add((string)args[0]);
                return Task.FromResult(TryResult.Create(true, new Units.Files.Models.File { Link = "https://files.test/doc.pdf" }));
            })));
            // Builds a temp path from GetFilePath's two arguments.
            SignInHost.Use(Double<IStorageOperationService>.With(("GetFilePath", args => Path.Combine(Path.GetTempPath(), $"{args[0]}.{args[1]}"))));
            SignInHost.Use(Double<IFileStoreService>.With(("TryCopy", _ => true)));
            // The server id srv-f must replace the message's local id.
            SignInHost.Use(Double<IMessagingApiService>.With(("SendMessage", _ => Task.FromResult(TryApiResult.Create(true, new SendMessageResponse { Id = "srv-f", Index = 1, ServerReceiveTime = Time })))));

            await Mvx.IoCProvider.Resolve<IMessageControllerService>().SendFileAsync(path, "the contract", "c1");

            // The file is uploaded exactly once, from its original path.
            Assert.Equal(new[] { path }, uploaded);
            await using var context = MessengerHost.Db();
            var message = context.Messages.Single();
            var payload = JsonConvert.DeserializeObject<FilePayloadDTO>(message.Payload);
            Assert.Equal(("srv-f", MessageStatus.SENT), (message.Id, message.Status));
            // The payload is JSON that carries the uploaded link, the file's name and the
            // description passed to SendFileAsync.
            Assert.Equal(("https://files.test/doc.pdf", Path.GetFileName(path), "the contract"), (payload.Link, payload.Name, payload.Description));
        }

        [Fact]
        public async Task ChatWithAMember_StartsLocal_AndGetsItsServerConversationOnTheFirstMessage_ThenAGroupIsCreatedAndOpened()
        {
            var host = MessengerHost.Start();
            // While serverUp is false, CreateConversation fails, so the chat first opens with a
            // local conversation. Once it succeeds, a CUSTOM type yields g1 and any other type
            // yields p1.
            var serverUp = false;
            var sentTo = new List<string>();
            SignInHost.Use(Double<IConversationApiService>.With(("CreateConversation", args => Task.FromResult(serverUp
                ? TryApiResult.Create(true, new GetConversationResponseData { ConversationId = ((CreateConversationSettingsData)args[0]).Type == ConversationType.CUSTOM ? "g1" : "p1", InterlocutorId = "friend", Index = 1 })
                : TryApiResult.Unsucceed<GetConversationResponseData>()))));
            SignInHost.Use(Double<IMessagingApiService>.With(
                ("GetMessages", _ => Task.FromResult(TryApiResult.Create(true, new List<MessageDTO>()))),
                ("SendMessage", args =>
                {
                    sentTo.Add(((Units.Messenger.Entities.MessageEntity)args[0]).ConversationId);
                    return Task.FromResult(TryApiResult.Create(true, new SendMessageResponse { Id = "srv-3", Index = 1, ServerReceiveTime = Time }));
                })));

            await host.Navigation.Navigate<ChatViewModel, ViewModelParameter>(new ViewModelParameter(new ChatParameter { MemberId = "friend" }));
            var chat = host.Shown.OfType<ChatViewModel>().Single();
            // Messages stays null until loading finishes in the background.
            await Until(() => chat.Messages != null);
            var localId = chat.ConversationId;
            Assert.False(chat.IsGroup);

            // The server becomes available only before the first send, so the conversation is
            // created then.
            serverUp = true;
            chat.MessageText = "hello";
            chat.SendMessageCommand.Execute(null);
            await Until(() => sentTo.Count == 1);
            // The local id differs from p1, yet the message went to p1.
            Assert.NotEqual("p1", localId);
            Assert.Equal(new[] { "p1" }, sentTo);
            await using (var context = MessengerHost.Db())
            {
                // The database holds one conversation, now with id p1, so the local conversation
                // was replaced, not added to.
                Assert.Equal("p1", context.Conversations.Single().ConversationId);
            }

            var create = Mvx.IoCProvider.IoCConstruct<CreateChatViewModel>();
            create.Prepare(new ViewModelParameter(new CreateGroupViewModelParameter { SelectedUsers = new List<UserPOCO> { new UserPOCO { Id = "friend" } } }));
            create.GroupName = "Neighbours";
            create.CreateGroupCommand.Execute(null);
            // Creating the group navigates to a second ChatViewModel.
            await Until(() => host.Shown.OfType<ChatViewModel>().Count() == 2);
            var group = host.Shown.OfType<ChatViewModel>().Last();
            await Until(() => group.Messages != null);
            // The CUSTOM type gives g1 and the title is the group name. MembersCount is 2 although
            // only one user was selected.
            Assert.Equal(("g1", "Neighbours", true, 2), (group.ConversationId, group.Title, group.IsGroup, group.MembersCount));
        }

        [Fact]
        public async Task ShareMessage_SendsTheSharedText_ToTheChosenConversation()
        {
            var host = MessengerHost.Start();
            await MessengerHost.AddConversation("c1");
            var sent = new List<string>();
            // The name IsAutorized is kept as the service spells it. It answers true here.
            SignInHost.Use(Double<IAuthorizationService>.With(("IsAutorized", _ => true)));
            SignInHost.Use(Double<IMessagingApiService>.With(("SendMessage", args =>
            {
                var message = (Units.Messenger.Entities.MessageEntity)args[0];
                sent.Add($"{message.ConversationId}:{message.Payload}");
                return Task.FromResult(TryApiResult.Create(true, new SendMessageResponse { Id = "srv-4", Index = 1, ServerReceiveTime = Time }));
            })));

            var share = Mvx.IoCProvider.IoCConstruct<ShareMessageViewModel>();
            // The text is set before Initialize, and selecting a conversation sends it.
            share.MessageText = "look at this";
            await share.Initialize();
            // Waits until the seeded conversation c1 is listed.
            await Until(() => share.ManagedItemsSource?.Count == 1);
            await share.SelectionChangedCommand.ExecuteAsync(share.ManagedItemsSource.Single());

            Assert.Equal(new[] { "c1:look at this" }, sent);
            Assert.True(share.IsSent);
            await using var context = MessengerHost.Db();
            // The stored message carries the server id and SENT status.
            Assert.Equal(("srv-4", MessageStatus.SENT), (context.Messages.Single().Id, context.Messages.Single().Status));
        }

        /// <summary>
        /// Polls every 20 ms and fails the test with "timed out" after 10 seconds.
        /// </summary>
        private static async Task Until(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10), "timed out");
                await Task.Delay(20);
            }
        }
    }
}
