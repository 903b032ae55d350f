// A stand-in of the app's backend, written for this project: the messenger. Conversations (personal and groups),
// their members and settings, and messages with their statuses, likes, edits and deletions; each change is pushed
// over the socket to the other members.
using System.Collections.Generic;
using System.Linq;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Network.Enums;
using VALBETRA.Core.Units.Publications.Models;

namespace Backend
{
    internal static class MessengerApi
    {
        private sealed class Conversations : List<Conversation>
        {
            public int LastIndex { get; set; }
        }

        private sealed class Conversation
        {
            public string Id { get; set; }

            public int Index { get; set; }

            public ConversationType Type { get; set; }

            public string Name { get; set; }

            public string Logo { get; set; }

            public string AdminUserId { get; set; }

            public ConversationOwnerType? OwnerType { get; set; }

            public string OwnerId { get; set; }

            public bool Deleted { get; set; }

            public long UpdateTime { get; set; }

            public long LastIndex { get; set; }

            public Dictionary<string, Member> Members { get; } = new Dictionary<string, Member>();

            /// <summary>
            /// Those who left or were removed: they still sync the conversation, as not existing.
            /// </summary>
            public HashSet<string> Former { get; } = new HashSet<string>();

            public List<MessageDTO> Messages { get; } = new List<MessageDTO>();

            public Dictionary<string, HashSet<string>> Likes { get; } = new Dictionary<string, HashSet<string>>();
        }

        private sealed class Member
        {
            public long Delivered { get; set; }

            public long Viewed { get; set; }

            public long Start { get; set; }

            public long ViewedAt { get; set; }

            public bool Notification { get; set; } = true;
        }

        public static void Register(BackendServer server)
        {
            server.Map("GET", ApiType.Messenger, ConversationApiCommand.GetConversation, call => View(call, Find(call, call.Arg(0), false)));
            server.Map("POST", ApiType.Messenger, ConversationApiCommand.SyncConversations, Sync);
            server.Map("POST", ApiType.Messenger, ConversationApiCommand.SyncConversationsWithMessages, Sync);
            server.Map("POST", ApiType.Messenger, ConversationApiCommand.GetConversationsDifference, call =>
            {
                var wanted = call.Read<ConversationDifferenceData>()?.DiffConversations ?? new List<DiffConversations>();
                return Store(call).Where(x => Knows(x, call.User.Id) && wanted.Any(d => d.Index == x.Index && d.Updated < x.UpdateTime))
                   .Select(x => View(call, x)).ToList();
            });
            server.Map("POST", ApiType.Messenger, ConversationApiCommand.CreateConversation, Create);
            server.Map("DELETE", ApiType.Messenger, ConversationApiCommand.DeleteConversation, Delete);
            server.Map("POST", ApiType.Messenger, ConversationApiCommand.ClearConversation, call =>
            {
                var conversation = Find(call, call.Arg(0));
                conversation.Members[call.User.Id].Start = conversation.LastIndex;
                conversation.UpdateTime = call.World.Now();
                return null;
            });

            server.Map("POST", ApiType.Messenger, MessagingApiCommand.GetMessages, GetMessages);
            server.Map("POST", ApiType.Messenger, MessagingApiCommand.SendMessage, Send);
            server.Map("PUT", ApiType.Messenger, MessagingApiCommand.EditMessage, Edit);
            server.Map("DELETE", ApiType.Messenger, MessagingApiCommand.DeleteMessage, DeleteMessage);
            server.Map("POST", ApiType.Messenger, MessagingApiCommand.UpdateMessageStatus, UpdateStatus);
            server.Map("GET", ApiType.Messenger, MessagingApiCommand.GetMessageDetails, Details);
            server.Map("GET", ApiType.Messenger, MessagingApiCommand.AddLike, Like);

            server.Map("POST", ApiType.Messenger, GroupMembersApiCommand.SearchGroupMembers, SearchMembers);
            server.Map("PUT", ApiType.Messenger, GroupMembersApiCommand.AddConversationMembers, AddMembers);
            server.Map("DELETE", ApiType.Messenger, GroupMembersApiCommand.DeleteConversationMembers, RemoveMembers);
            server.Map("GET", ApiType.Messenger, GroupMembersApiCommand.GetUserLto, call =>
            {
                var user = call.World.UserById(call.Arg(0)) ?? throw ApiError.NotFound;
                return new MemberLTO { UserId = user.Id, Line2 = call.World.Line2(user) };
            });

            server.Map("PUT", ApiType.Messenger, GroupSettingsApiCommand.ChangeConversationNotificationSettings, call =>
            {
                var conversation = Find(call, call.Arg(0));
                conversation.Members[call.User.Id].Notification = call.Read<ChangeConversationNotificationSettingsData>()?.Notification ?? true;
                return null;
            });
            server.Map("POST", ApiType.Messenger, GroupSettingsApiCommand.UpdateConversationSettings, UpdateSettings);
            Seed(server.World);
        }

        /// <summary>
        /// The conversations of the seed, each message sent by its sender in turn.
        /// </summary>
        private static void Seed(World world)
        {
            var store = world.State<Conversations>("conversations");
            foreach (SeedConversation seed in world.Seed.Conversations)
            {
                var conversation = new Conversation
                {
                    Id = world.NewId("conv"), Index = ++store.LastIndex, Type = seed.Type, Name = seed.Name,
                    AdminUserId = seed.Type == ConversationType.PERSONAL ? null : seed.Members[0], UpdateTime = world.Now(),
                };
                foreach (string id in seed.Members)
                    conversation.Members[id] = new Member();
                foreach (MessageDTO message in seed.Messages)
                {
                    var sender = world.UserById(message.SenderId);
                    message.Id = world.NewId("msg");
                    message.ConversationId = conversation.Id;
                    message.Index = ++conversation.LastIndex;
                    message.Status = MessageStatus.SENT;
                    message.CreateTime = message.ServerReceiveTime = world.Now();
                    (message.SenderFirstName, message.SenderLastName, message.SenderUpdateTime) = (sender.Profile.Firstname, sender.Profile.Lastname, sender.UpdateTime);
                    conversation.Messages.Add(message);
                    conversation.Members[sender.Id].Delivered = conversation.Members[sender.Id].Viewed = message.Index;
                }

                conversation.UpdateTime = world.Now();
                store.Add(conversation);
            }
        }

        private static Conversations Store(Call call)
        {
            var store = call.World.State<Conversations>("conversations");
            foreach (var association in call.World.Seed.Associations)
            {
                HouseGroup(call, store, association.GroupId, ConversationOwnerType.ASSOCIATION, association.Id);
                foreach (var building in association.Buildings)
                    HouseGroup(call, store, building.GroupId, ConversationOwnerType.BUILDING, building.Id);
            }
            return store;
        }

        /// <summary>
        /// The group chat of an association or a building: its members are those with an approved flat there.
        /// </summary>
        private static void HouseGroup(Call call, Conversations store, string groupId, ConversationOwnerType ownerType, string ownerId)
        {
            var group = store.FirstOrDefault(x => x.Id == groupId);
            if (group == null)
                store.Add(group = new Conversation
                {
                    Id = groupId, Index = ++store.LastIndex, Type = ConversationType.PUBLIC, Name = call.World.GroupName(groupId),
                    OwnerType = ownerType, OwnerId = ownerId, UpdateTime = call.World.Now(),
                });
            foreach (UserRecord member in call.World.MembersOfGroup(groupId).Where(x => !group.Members.ContainsKey(x.Id)))
            {
                group.Members[member.Id] = new Member { Start = group.LastIndex };
                group.UpdateTime = call.World.Now();
            }
        }

        private static bool Knows(Conversation conversation, string userId) =>
            conversation.Members.ContainsKey(userId) || conversation.Former.Contains(userId);

        private static Conversation Find(Call call, string id, bool member = true)
        {
            var conversation = Store(call).FirstOrDefault(x => x.Id == id) ?? throw ApiError.NotFound;
            if (!Knows(conversation, call.User.Id) || (member && (conversation.Deleted || !conversation.Members.ContainsKey(call.User.Id))))
                throw ApiError.Forbidden;
            return conversation;
        }

        private static (Conversation Conversation, MessageDTO Message) FindMessage(Call call, string messageId)
        {
            var conversation = Store(call).FirstOrDefault(x => x.Messages.Any(m => m.Id == messageId)) ?? throw ApiError.NotFound;
            Find(call, conversation.Id);
            return (conversation, conversation.Messages.First(x => x.Id == messageId));
        }

        private static void Tell(Call call, Conversation conversation, string type, object data, bool toSender = false)
        {
            foreach (string userId in conversation.Members.Keys.Where(x => toSender || x != call.User.Id))
                call.World.Push(userId, type, data);
        }

        private static MessageDTO MessageView(Conversation conversation, MessageDTO message, string userId)
        {
            var view = Json.Copy(message);
            var likers = conversation.Likes.TryGetValue(message.Id, out var set) ? set : new HashSet<string>();
            view.Liked = likers.Contains(userId);
            view.LikesCount = likers.Count;
            return view;
        }

        private static GetConversationResponseData View(Call call, Conversation conversation, UserRecord user = null, int messages = 0)
        {
            user ??= call.User;
            bool member = !conversation.Deleted && conversation.Members.ContainsKey(user.Id);
            var own = member ? conversation.Members[user.Id] : new Member();
            var others = conversation.Members.Where(x => x.Key != user.Id).Select(x => x.Value).ToList();
            string interlocutorId = conversation.Type == ConversationType.PERSONAL
                ? conversation.Members.Keys.Concat(conversation.Former).FirstOrDefault(x => x != user.Id)
                : null;
            var interlocutor = call.World.UserById(interlocutorId);
            return new GetConversationResponseData
            {
                ConversationId = conversation.Id,
                Index = conversation.Index,
                Type = conversation.Type,
                Exist = member,
                Active = member,
                AdminUserId = conversation.AdminUserId,
                IsAdmin = conversation.AdminUserId == user.Id,
                Name = interlocutor != null ? World.FullName(interlocutor) : conversation.Name,
                Logo = interlocutor != null ? interlocutor.Profile.AvatarLink : conversation.Logo,
                InterlocutorId = interlocutorId,
                ConversationOwnerType = conversation.OwnerType,
                ConversationOwnderId = conversation.OwnerId,
                MembersCount = conversation.Members.Count,
                Notification = own.Notification,
                UpdateTime = conversation.UpdateTime,
                LastMessageIndex = conversation.LastIndex,
                StartMessageIndex = own.Start,
                LastViewMessageIndex = own.Viewed,
                LastDeliveredMessageIndex = others.Count == 0 ? 0 : others.Max(x => x.Delivered),
                LastSendMessageIndex = conversation.Messages.Where(x => x.SenderId == user.Id).Select(x => x.Index).DefaultIfEmpty().Max(),
                TotalUnread = conversation.Messages.Count(x => x.Index > own.Viewed && x.Index > own.Start && x.SenderId != user.Id &&
                                                              x.Status != MessageStatus.REMOVED),
                Messages = member
                    ? conversation.Messages.Where(x => x.Index > own.Start).TakeLast(messages).Select(x => MessageView(conversation, x, user.Id)).ToList()
                    : new List<MessageDTO>(),
            };
        }

        private static object Sync(Call call)
        {
            var data = call.Read<GetNewConversationsData>();
            int size = call.Int(1, 20);
            var changed = Store(call).Where(x => Knows(x, call.User.Id) && x.UpdateTime > (data?.Updated ?? 0)).OrderBy(x => x.UpdateTime).ToList();
            var page = World.Page(changed, call.Int(0, 0), size);
            return new ConversationPageableResponse
            {
                LastGroupIndex = Store(call).LastIndex,
                Page = new ConversationPage
                {
                    Conversations = page.Content.Select(x => View(call, x, messages: (int)(data?.MessagesLimit ?? 100))).ToList(),
                    Number = call.Int(0, 0), Size = size, NumberOfElements = page.Content.Count, TotalElements = (int)page.TotalElements,
                    TotalPages = page.TotalPages, First = call.Int(0, 0) == 0, Last = page.Last,
                },
            };
        }

        private static object Create(Call call)
        {
            var data = call.Read<CreateConversationSettingsData>() ?? throw new ApiError(400, "bad_request");
            var memberIds = (data.MemberIds ?? new List<string>()).Where(x => x != call.User.Id).Distinct().ToList();
            if (memberIds.Count == 0 || memberIds.Any(x => call.World.UserById(x) == null))
                throw new ApiError(400, "bad_request");

            if (data.Type == ConversationType.PERSONAL)
            {
                var existing = Store(call).FirstOrDefault(x => x.Type == ConversationType.PERSONAL && !x.Deleted &&
                                                               x.Members.Keys.Concat(x.Former).OrderBy(id => id)
                                                                  .SequenceEqual(new[] { call.User.Id, memberIds[0] }.OrderBy(id => id)));
                if (existing != null)
                {
                    existing.Former.Remove(call.User.Id);
                    existing.Members.TryAdd(call.User.Id, new Member { Start = existing.LastIndex });
                    existing.UpdateTime = call.World.Now();
                    return View(call, existing);
                }

                memberIds = memberIds.Take(1).ToList();
            }

            var conversation = new Conversation
            {
                Id = call.World.NewId("conv"), Index = ++Store(call).LastIndex, Type = data.Type == ConversationType.PERSONAL ? ConversationType.PERSONAL : ConversationType.CUSTOM,
                Name = data.Name, Logo = data.Logo, AdminUserId = data.Type == ConversationType.PERSONAL ? null : call.User.Id,
                UpdateTime = call.World.Now(),
            };
            foreach (string id in memberIds.Prepend(call.User.Id))
                conversation.Members[id] = new Member();
            Store(call).Add(conversation);

            foreach (string id in memberIds)
                call.World.Push(id, "GroupAdded", View(call, conversation, call.World.UserById(id)));
            return View(call, conversation);
        }

        private static object Delete(Call call)
        {
            var conversation = Find(call, call.Arg(0));
            conversation.UpdateTime = call.World.Now();
            if (conversation.AdminUserId == call.User.Id)
            {
                conversation.Deleted = true;
                Tell(call, conversation, "GroupDeleted", new ConversationIdDTO { ConversationId = conversation.Id });
                return null;
            }

            Leave(call, conversation, new List<string> { call.User.Id });
            return null;
        }

        private static void Leave(Call call, Conversation conversation, List<string> userIds)
        {
            foreach (string id in userIds.Where(conversation.Members.ContainsKey))
            {
                conversation.Members.Remove(id);
                conversation.Former.Add(id);
                call.World.Push(id, "UserGroupDeleted", new ConversationIdDTO { ConversationId = conversation.Id });
            }

            conversation.UpdateTime = call.World.Now();
            Tell(call, conversation, "GroupMembersChanged", new GroupMembersChangedData
            {
                ConversationId = conversation.Id, MembersCount = conversation.Members.Count, UserIds = userIds,
            }, toSender: true);
        }

        private static object GetMessages(Call call)
        {
            var data = call.Read<GetMessagesData>() ?? throw new ApiError(400, "bad_request");
            var conversation = Find(call, data.ConversationId);
            long start = conversation.Members[call.User.Id].Start;
            return conversation.Messages.Where(x => x.Index > start && x.Index <= data.StartMessageIndex)
               .TakeLast(data.Count <= 0 ? 100 : data.Count).Select(x => MessageView(conversation, x, call.User.Id)).ToList();
        }

        private static object Send(Call call)
        {
            var data = call.Read<SendMessageData>() ?? throw new ApiError(400, "bad_request");
            var conversation = Find(call, data.ConversationId);
            long now = call.World.Now();
            var message = new MessageDTO
            {
                Id = call.World.NewId("msg"), ConversationId = conversation.Id, Index = ++conversation.LastIndex,
                MessageType = data.MessageType, Payload = data.Payload, Status = MessageStatus.SENT,
                CreateTime = data.CreateTime == 0 ? now : data.CreateTime, ServerReceiveTime = now,
                SenderId = call.User.Id, SenderFirstName = call.User.Profile.Firstname, SenderLastName = call.User.Profile.Lastname,
                SenderAvatarLink = call.User.Profile.AvatarLink, SenderUpdateTime = call.User.UpdateTime,
            };
            var reply = conversation.Messages.FirstOrDefault(x => x.Id == data.ReplyMessageId);
            if (reply != null)
                message.ReplyToMessage = Newtonsoft.Json.Linq.JObject.FromObject(new
                {
                    id = reply.Id, index = reply.Index, payload = reply.Payload, senderUserId = reply.SenderId,
                    senderAvatarLink = reply.SenderAvatarLink, senderFirstName = reply.SenderFirstName, senderLastName = reply.SenderLastName,
                    type = reply.MessageType, status = reply.Status, editTime = reply.EditTime, createTime = reply.CreateTime,
                }, Json.Serializer).ToObject<ReplyToMessage>(Json.Serializer);

            conversation.Messages.Add(message);
            var own = conversation.Members[call.User.Id];
            own.Delivered = own.Viewed = message.Index;
            conversation.UpdateTime = now;

            foreach (string id in conversation.Former.Where(_ => conversation.Type == ConversationType.PERSONAL).ToList())
            {
                conversation.Former.Remove(id);
                conversation.Members[id] = new Member { Start = message.Index - 1 };
                call.World.Push(id, "GroupAdded", View(call, conversation, call.World.UserById(id)));
            }

            Tell(call, conversation, "NewMessage", message, toSender: true);
            return new SendMessageResponse { Id = message.Id, Index = message.Index, ServerReceiveTime = now };
        }

        private static object Edit(Call call)
        {
            var (conversation, message) = FindMessage(call, call.Arg(0));
            if (message.SenderId != call.User.Id)
                throw ApiError.Forbidden;

            message.Payload = call.Body?["text"]?.ToString() ?? message.Payload;
            message.EditTime = call.World.Now();
            conversation.UpdateTime = message.EditTime.Value;
            Tell(call, conversation, "MessageEdited", new MessageEditedData
            {
                ConversationId = conversation.Id, MessageId = message.Id, Payload = message.Payload, EditTime = message.EditTime.Value,
            });
            return null;
        }

        private static object DeleteMessage(Call call)
        {
            var (conversation, message) = FindMessage(call, call.Arg(0));
            if (message.SenderId != call.User.Id && conversation.AdminUserId != call.User.Id)
                throw ApiError.Forbidden;

            message.Status = MessageStatus.REMOVED;
            conversation.UpdateTime = call.World.Now();
            Tell(call, conversation, "MessageDeleted", new DeleteMessageData(conversation.Id, message.Id));
            return null;
        }

        private static object UpdateStatus(Call call)
        {
            var (conversation, message) = FindMessage(call, call.Arg(0));
            var status = call.Read<UpdateMessageStatusData>()?.MessageStatus ?? MessageStatus.DELIVERED;
            var own = conversation.Members[call.User.Id];
            own.Delivered = System.Math.Max(own.Delivered, message.Index);
            if (status == MessageStatus.VIEWED && message.Index > own.Viewed)
            {
                own.Viewed = message.Index;
                own.ViewedAt = call.World.Now();
            }

            conversation.UpdateTime = call.World.Now();
            Tell(call, conversation, "ChangeMessageStatus", new ConversationMessageStatusData
            {
                ConversationId = conversation.Id, Status = status, StatusMessageIndex = message.Index,
            });
            return new ConversationMessageStatusData
            {
                ConversationId = conversation.Id, Status = status, StatusMessageIndex = message.Index,
                SelfDeliveredMessageIndex = own.Delivered, SelfViewedMessageIndex = own.Viewed,
            };
        }

        private static object Details(Call call)
        {
            var (conversation, message) = FindMessage(call, call.Arg(0));
            var likers = conversation.Likes.TryGetValue(message.Id, out var set) ? set : new HashSet<string>();
            var viewers = conversation.Members.Where(x => x.Key != message.SenderId && x.Value.Viewed >= message.Index)
               .Select(x => (User: call.World.UserById(x.Key), x.Value.ViewedAt)).ToList();
            return new GetMessageDetailsResponse
            {
                Members = World.Page(viewers.Select(x => new MessageViewedMember
                {
                    UserId = x.User.Id, FirstName = x.User.Profile.Firstname, LastName = x.User.Profile.Lastname,
                    AvatarLink = x.User.Profile.AvatarLink, Line2 = call.World.Line2(x.User), UpdateTime = x.User.UpdateTime,
                    ViewDateTime = x.ViewedAt, IsLiked = likers.Contains(x.User.Id),
                }), call.Int(1, 0), call.Int(2, 20)),
                ViewersCount = viewers.Count,
                TotalCount = conversation.Members.Count - 1,
            };
        }

        private static object Like(Call call)
        {
            var (conversation, message) = FindMessage(call, call.Arg(0));
            if (!conversation.Likes.TryGetValue(message.Id, out var likers))
                conversation.Likes[message.Id] = likers = new HashSet<string>();
            if (!likers.Remove(call.User.Id))
                likers.Add(call.User.Id);

            conversation.UpdateTime = call.World.Now();
            foreach (string id in conversation.Members.Keys.Where(x => x != call.User.Id))
                call.World.Push(id, "MessageLiked", new MessageLikedData { MessageId = message.Id, Liked = likers.Contains(id), LikesCount = likers.Count });
            return new Likes { IsLiked = likers.Contains(call.User.Id), LikesCount = likers.Count };
        }

        /// <summary>
        /// The members of a conversation, or the neighbours of an association or house group, by name.
        /// </summary>
        private static object SearchMembers(Call call)
        {
            var data = call.Read<SearchGroupMembersData>() ?? throw new ApiError(400, "bad_request");
            var conversation = Store(call).FirstOrDefault(x => x.Id == data.GroupId);
            IEnumerable<UserRecord> users = conversation != null
                ? Find(call, conversation.Id).Members.Keys.Select(call.World.UserById)
                : call.World.GroupsOf(call.User).Contains(data.GroupId) ? call.World.MembersOfGroup(data.GroupId) : throw ApiError.Forbidden;
            string query = data.Name?.Trim() ?? string.Empty;
            return World.Page(users.Where(x => World.FullName(x).Contains(query, System.StringComparison.OrdinalIgnoreCase))
               .OrderBy(World.FullName).Select(x => new ConversationMember
               {
                   UserId = x.Id, FirstName = x.Profile.Firstname, LastName = x.Profile.Lastname, PaternalName = x.Profile.PaternalName,
                   AvatarLink = x.Profile.AvatarLink, Line2 = call.World.Line2(x), UpdateTime = x.UpdateTime,
               }), call.Int(0, 0), call.Int(1, 20));
        }

        private static object AddMembers(Call call)
        {
            var conversation = Find(call, call.Arg(0));
            if (conversation.AdminUserId != call.User.Id)
                throw ApiError.Forbidden;

            var added = (call.Read<EditGroupMembersData>()?.UserIds ?? new List<string>())
               .Where(x => call.World.UserById(x) != null && !conversation.Members.ContainsKey(x)).ToList();
            foreach (string id in added)
            {
                conversation.Former.Remove(id);
                conversation.Members[id] = new Member { Start = conversation.LastIndex };
            }

            conversation.UpdateTime = call.World.Now();
            foreach (string id in added)
                call.World.Push(id, "GroupAdded", View(call, conversation, call.World.UserById(id)));
            Tell(call, conversation, "GroupMembersChanged", new GroupMembersChangedData
            {
                ConversationId = conversation.Id, MembersCount = conversation.Members.Count, UserIds = added,
            });
            return null;
        }

        private static object RemoveMembers(Call call)
        {
            var conversation = Find(call, call.Arg(0));
            if (conversation.AdminUserId != call.User.Id)
                throw ApiError.Forbidden;

            Leave(call, conversation, (call.Read<EditGroupMembersData>()?.UserIds ?? new List<string>()).Where(x => x != call.User.Id).ToList());
            return null;
        }

        private static object UpdateSettings(Call call)
        {
            var conversation = Find(call, call.Arg(0));
            if (conversation.AdminUserId != call.User.Id)
                throw ApiError.Forbidden;

            var data = call.Read<UpdateConversationSettingsData>() ?? new UpdateConversationSettingsData();
            conversation.Name = data.Name ?? conversation.Name;
            conversation.Logo = data.LogoLink ?? conversation.Logo;
            if (data.AdminUserId != null && conversation.Members.ContainsKey(data.AdminUserId))
                conversation.AdminUserId = data.AdminUserId;
            conversation.UpdateTime = call.World.Now();
            Tell(call, conversation, "EditGroupSettings", new UpdateConversationSettingsData
            {
                ConversationId = conversation.Id, Name = conversation.Name, LogoLink = conversation.Logo, AdminUserId = conversation.AdminUserId,
            });
            return null;
        }
    }
}
