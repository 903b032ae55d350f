/*
 * Sets up the messenger tests. Start signs in with a database, registers a profile whose Id is Me,
 * and registers a messaging API double: GetMessages returns an empty successful list and
 * UpdateMessageStatus fails. Tests can register further doubles through SignInHost.Use after
 * Start. Db opens a new context from the registered service. AddConversation and Message seed
 * data, and Handle passes a payload to an internal socket handler found by name through
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross;
using Newtonsoft.Json.Linq;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Handlers;
using VALBETRA.Core.Units.Messenger.API.Abstractions;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Tests.SignIn;
using VALBETRA.Core.Units.Database.Context;
using VALBETRA.Core.Units.Database.Interfaces;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Network.Models;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;

namespace VALBETRA.Core.Tests.Messenger
{
    /// <summary>
    /// The app's container and an empty database of its own, signed in as <see cref="Me"/>.
    /// </summary>
    public static class MessengerHost
    {
        public const string Me = "me";

        public static SignInHost Start()
        {
            var host = SignInHost.StartWithDatabase();
            // Messages built by Message default to the sender "friend", which differs from this
            // profile Id.
            SignInHost.Use(Double<IProfileService>.With(("Profile", _ => new Units.ProfileInformation.Models.Profile { Id = Me })));
            SignInHost.Use(Double<IMessagingApiService>.With(
                ("GetMessages", _ => Task.FromResult(TryApiResult.Create(true, new List<MessageDTO>()))),
                ("UpdateMessageStatus", _ => Task.FromResult(TryApiResult.Unsucceed<ConversationMessageStatusData>()))));
            return host;
        }

        /// <summary>
        /// Returns a new context on every call, and the caller disposes it.
        /// </summary>
        public static DatabaseContext Db() => Mvx.IoCProvider.Resolve<IDataContextService>().CreateContext();

        /// <summary>
        /// InterlocutorId is set only for PERSONAL conversations. The last and last-viewed indexes
        /// both take lastIndex.
        /// </summary>
        public static async Task AddConversation(string id, ConversationType type = ConversationType.CUSTOM, long lastIndex = 0)
        {
            await using var context = Db();
            context.Conversations.Add(new ConversationEntity
            {
                ConversationId = id,
                Name = "Group " + id,
                Type = type,
                InterlocutorId = type == ConversationType.PERSONAL ? "friend" : null,
                LastMessageIndex = lastIndex,
                LastViewMessageIndex = lastIndex,
                MembersCount = 3,
                Active = true,
                Notification = true
            });
            // Saved before returning, so contexts opened later see the conversation.
            await context.SaveChangesAsync();
        }

        /// <summary>
        /// The same time is used for creation and server receipt, and the status is SENT.
        /// </summary>
        public static MessageEntity Message(string id, string conversationId, long time, long index, string sender = "friend") => new MessageEntity
        {
            Id = id,
            ConversationId = conversationId,
            SenderId = sender,
            Payload = "text " + id,
            Status = MessageStatus.SENT,
            CreateTime = time,
            ServerReceiveTime = time,
            MessageIndex = index
        };

        /// <summary>
        /// Hands a socket notification to the app's (internal) handler of that name.
        /// </summary>
        public static Task Handle(string handler, object data)
        {
            // With throwOnError set, a wrong handler name throws instead of returning null.
            var type = typeof(App).Assembly.GetType("VALBETRA.Core.Handlers.Messaging." + handler, true);
            // The true argument lets Activator use a non-public constructor.
            var instance = (BaseSocketHandler)Activator.CreateInstance(type, true);
            // The data object is turned into a JToken and handed over as the socket payload.
            return instance.HandleMessageAsync(new SocketResponseData { Data = JToken.FromObject(data) });
        }
    }
}
