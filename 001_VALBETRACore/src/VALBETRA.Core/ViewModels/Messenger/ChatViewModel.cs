/*
 * Drives a single conversation screen. Prepare keeps the navigation parameter. Initialize finds or
 * creates the conversation, syncs and pulls its unread messages, and builds a
 * MessageConcurrentList with the member profiles before marking the newest message from someone
 * else as read. Commands and messenger subscriptions route the input line, message menus, likes,
 * replies and media through the message controller service. Static NotificationHubService events
 * merge incoming, deleted and changed messages into the same list. HandleAction, SendMessage and
 * TakeReply share the edit/reply state, and a local personal conversation is swapped for its
 * server conversation before anything is sent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Messenger.Collections;
using VALBETRA.Core.Units.Messenger.Comparers;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Enums;
using VALBETRA.Core.Units.Messenger.Helpers;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.Units.Messenger.Models.Messages;
using VALBETRA.Core.Units.Messenger.Models.POCO;
using VALBETRA.Core.Units.Messenger.Models.Payloads;
using VALBETRA.Core.Units.Messenger.Models.ViewModelParameters;
using VALBETRA.Core.Units.Messenger.Services.Abstractions;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.Media;
using Xamarin.Essentials;

namespace VALBETRA.Core.ViewModels.Messenger
{
    /// <summary>
    /// The chat screen: a conversation's messages, the input line (send, edit, reply) and the photos and files to send.
    /// </summary>
    public class ChatViewModel : BaseFilePickerViewModel
    {
        private readonly IMessageControllerService _messageControllerService;
        private readonly IConversationSyncService _conversationSyncService;
        private readonly IConversationDetailsService _conversationDetailsService;
        private readonly IConversationCreationService _conversationCreationService;
        private readonly IMessagePullService _messagePullService;
        private readonly IMessageCacheService _messageCacheService;
        private readonly IMessagesLineService _messagesLineService;
        private readonly IMessageOperationService _messageOperationService;
        private readonly IOpenedConversationService _openedConversationService;
        private readonly ILastTextMessageService _lastTextMessageService;
        private readonly IProfileService _profileService;

        /// <summary>
        /// Set by Prepare and never null after it, because a missing parameter falls back to an
        /// empty ChatParameter.
        /// </summary>
        private ChatParameter _parameter;
        /// <summary>
        /// Null until Initialize resolves a conversation, and it stays null if neither id resolves.
        /// GetServerConversationId replaces it, and OnUpdateConversation changes its id in place.
        /// </summary>
        private ConversationEntity _conversation;
        private MessageConcurrentList _messages;
        private string _title;
        private string _messageText;
        private EditReplyState _editReplyState;
        private MessagePOCO _editReplyMessage;
        private int _membersCount;
        /// <summary>
        /// Starts as true so input is enabled before loading. It is then set from the
        /// conversation's Active flag and from membership events.
        /// </summary>
        private bool _canWrite = true;

        public ChatViewModel(IMessageControllerService messageControllerService,
                             IConversationSyncService conversationSyncService,
                             IConversationDetailsService conversationDetailsService,
                             IConversationCreationService conversationCreationService,
                             IMessagePullService messagePullService,
                             IMessageCacheService messageCacheService,
                             IMessagesLineService messagesLineService,
                             IMessageOperationService messageOperationService,
                             IOpenedConversationService openedConversationService,
                             ILastTextMessageService lastTextMessageService,
                             IProfileService profileService)
        {
            _messageControllerService = messageControllerService;
            _conversationSyncService = conversationSyncService;
            _conversationDetailsService = conversationDetailsService;
            _conversationCreationService = conversationCreationService;
            _messagePullService = messagePullService;
            _messageCacheService = messageCacheService;
            _messagesLineService = messagesLineService;
            _messageOperationService = messageOperationService;
            _openedConversationService = openedConversationService;
            _lastTextMessageService = lastTextMessageService;
            _profileService = profileService;

            SendMessageCommand = ServerCommandWrapperService.GetParallelCommand(SendMessage);
            CancelEditReplyCommand = ServerCommandWrapperService.GetParallelCommand(CancelEditReply);
            LoadMoreCommand = ServerCommandWrapperService.GetParallelCommand(LoadMore);
            OpenConversationInfoCommand = ServerCommandWrapperService.GetParallelCommand(OpenConversationInfo);

            // These hub events are static and fire for every conversation. Most handlers below
            // first check the conversation id, and all of them are detached in OnDestroy.
            NotificationHubService.OnMessages += OnMessages;
            NotificationHubService.OnMessagesDeleted += OnMessagesDeleted;
            NotificationHubService.OnLocalMessagesDeleted += OnLocalMessagesDeleted;
            NotificationHubService.OnConversationClear += OnConversationClear;
            NotificationHubService.OnConversationLineChanged += OnConversationLineChanged;
            NotificationHubService.OnGroupMembersChanged += OnGroupMembersChanged;
            NotificationHubService.OnUpdateConversation += OnUpdateConversation;
            NotificationHubService.OnMessageFileUploadProgressChanged += OnMessageFileUploadProgressChanged;

            // Actions from individual message cells arrive as messenger messages. The subscription
            // tokens are kept in Subscriptions.
            Subscriptions.Add(Messenger.Subscribe<ResendMessage>(async msg => await _messageControllerService.ResendMessageAsync(msg.Message)));
            Subscriptions.Add(Messenger.Subscribe<CancelSendingMessage>(async msg => await _messageControllerService.CancelSendMessage(msg.Message)));
            Subscriptions.Add(Messenger.Subscribe<SetLikeMessage>(async msg => await SetLike(msg.Message)));
            Subscriptions.Add(Messenger.Subscribe<ShowMessageMenuMessage>(async msg => await ShowMenu(msg.Message)));
            Subscriptions.Add(Messenger.Subscribe<MenuActionMessage>(async msg => await HandleAction(msg.Message, msg.ActionType)));
            Subscriptions.Add(Messenger.Subscribe<OpenReplyMessage>(async msg => await OpenReply(msg.Message)));
            Subscriptions.Add(Messenger.Subscribe<ShowFullPhotoMessage>(async msg => await ShowFullPhoto(msg.Payload)));
            Subscriptions.Add(Messenger.Subscribe<InteractWithMemberMessage>(async msg => await OpenUser(msg.Author.Id)));
            // A downloaded file is opened with the file name taken from the last segment of its
            // local path.
            Subscriptions.Add(Messenger.Subscribe<FileLoadedMessage>(msg => Mvx.IoCProvider.Resolve<IOpenFileService>().OpenFile(msg.LocalFileUrl, System.IO.Path.GetFileName(msg.LocalFileUrl))));
        }

        #region -- Public properties --

        public override string Title => _title;

        /// <summary>
        /// Falls back to the parameter's id before the conversation is loaded. Once a local chat
        /// gets its server conversation, this returns the server id.
        /// </summary>
        public string ConversationId => _conversation?.ConversationId ?? _parameter?.ConversationId;

        /// <summary>
        /// The messages, newest first, with a date separator before each day.
        /// </summary>
        public MessageConcurrentList Messages
        {
            get => _messages;
            private set => SetProperty(ref _messages, value);
        }

        public string MessageText
        {
            get => _messageText;
            set => SetProperty(ref _messageText, value);
        }

        public EditReplyState EditReplyState
        {
            get => _editReplyState;
            private set => SetProperty(ref _editReplyState, value);
        }

        /// <summary>
        /// The message being edited or replied to.
        /// </summary>
        public MessagePOCO EditReplyMessage
        {
            get => _editReplyMessage;
            private set => SetProperty(ref _editReplyMessage, value);
        }

        /// <summary>
        /// False while the conversation is null. Any type other than PERSONAL counts as a group.
        /// </summary>
        public bool IsGroup => _conversation != null && _conversation.Type != ConversationType.PERSONAL;

        public int MembersCount
        {
            get => _membersCount;
            private set => SetProperty(ref _membersCount, value);
        }

        /// <summary>
        /// False once the user left or was removed from the group.
        /// </summary>
        public bool CanWrite
        {
            get => _canWrite;
            private set => SetProperty(ref _canWrite, value);
        }

        public ICommand SendMessageCommand { get; }

        public ICommand CancelEditReplyCommand { get; }

        public ICommand LoadMoreCommand { get; }

        public ICommand OpenConversationInfoCommand { get; }

        #endregion

        #region -- Overrides --

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            // The fallback lets Initialize read ConversationId and MemberId without null checks.
            _parameter = parameter?.Deserialize<ChatParameter>() ?? new ChatParameter();
        }

        public override async Task Initialize()
        {
            await ServerCommandWrapperService.ServerCommandWrapperParallel(async () =>
            {
                // Lookup goes by ConversationId first; a personal conversation is fetched or
                // created from MemberId only if that yields nothing. For example, a parameter
                // carrying only MemberId skips the details call and goes straight to creation.
                _conversation = string.IsNullOrEmpty(_parameter.ConversationId)
                    ? null
                    : await _conversationDetailsService.GetConversationDetails(_parameter.ConversationId);

                if (_conversation == null && !string.IsNullOrEmpty(_parameter.MemberId))
                {
                    _conversation = await _conversationCreationService.GetOrCreatePersonalConversation(_parameter.MemberId);
                }

                // If nothing resolves, Messages stays null, and LoadMore, OnMessages and the other
                // handlers return early.
                if (_conversation == null)
                {
                    return;
                }

                _openedConversationService.ConversationId = _conversation.ConversationId;
                MembersCount = _conversation.MembersCount;
                CanWrite = _conversation.Active;
                // IsGroup is computed from _conversation, so its change must be raised by hand
                // once the conversation is known.
                RaisePropertyChanged(nameof(IsGroup));

                // Restores the draft that Close saved for this conversation.
                var lastText = _lastTextMessageService.TryGetLastTextMessage(_conversation.ConversationId);
                if (lastText.OperationSucceeded)
                {
                    MessageText = lastText.Result;
                }

                // Server sync runs only for server-side conversations with unread messages. For
                // example, LastMessageIndex 120 with LastViewMessageIndex 100 syncs, while equal
                // indexes skip it.
                if (!_conversation.IsLocal && _conversation.LastMessageIndex > _conversation.LastViewMessageIndex)
                {
                    await _conversationSyncService.SyncMessages(_conversation.ConversationId,
                                                                _conversation.LastMessageIndex,
                                                                _conversation.StartMessageIndex,
                                                                _conversation.LastViewMessageIndex);
                }

                var messages = await _messagePullService.GetAllUnreadMessages(_conversation.ConversationId,
                                                                              _conversation.LastMessageIndex,
                                                                              _conversation.LastViewMessageIndex);

                // Member profiles are fetched before HandleRange so senders can be resolved.
                // Messages is assigned only once the list is filled, which gives a single property
                // change.
                var list = new MessageConcurrentList(MessageComparer.Instance, GetMessageActions)
                {
                    Conversation = _conversation,
                    Members = await _conversationDetailsService.GetConversationProfiles(GetMemberIds(messages))
                };
                SetTitle(list.Members);

                await list.HandleRange(messages);
                Messages = list;

                // Read marking happens after the list is shown and moves the conversation's
                // LastViewMessageIndex forward.
                await ReadMessages(messages);
            });
        }

        protected override async Task PhotoTakenAsync(string url)
        {
            await SendPhotos(new List<string> { url });
        }

        protected override async Task PhotosTakenAsync(List<string> urls)
        {
            await SendPhotos(urls);
        }

        protected override async Task FileTakenAsync(FileResult file)
        {
            // The server id is resolved first, so a file sent from a local personal chat goes to
            // its real conversation.
            var conversationId = await GetServerConversationId();
            var reply = TakeReply();
            await _messageControllerService.SendFileAsync(file.FullPath, null, conversationId, reply);
        }

        protected override Task Close()
        {
            if (_conversation != null)
            {
                // While editing, null is stored instead of the field, because the field then holds
                // the edited message's text rather than a draft.
                _lastTextMessageService.AddOrUpdateLastMessageText(_conversation.ConversationId, EditReplyState == EditReplyState.Edit ? null : MessageText);
            }

            // When the chat was opened with IsNavigationToMain, closing goes to the main screen
            // instead of the normal close.
            if (_parameter?.IsNavigationToMain == true)
            {
                return NavigationService.Navigate<MainViewModel>();
            }

            return base.Close();
        }

        public override void OnDestroy()
        {
            // The marker is cleared only if it still points at this chat, so a chat opened later
            // keeps its own marker.
            if (_openedConversationService.ConversationId == ConversationId)
            {
                _openedConversationService.ConversationId = null;
            }

            NotificationHubService.OnMessages -= OnMessages;
            NotificationHubService.OnMessagesDeleted -= OnMessagesDeleted;
            NotificationHubService.OnLocalMessagesDeleted -= OnLocalMessagesDeleted;
            NotificationHubService.OnConversationClear -= OnConversationClear;
            NotificationHubService.OnConversationLineChanged -= OnConversationLineChanged;
            NotificationHubService.OnGroupMembersChanged -= OnGroupMembersChanged;
            NotificationHubService.OnUpdateConversation -= OnUpdateConversation;
            NotificationHubService.OnMessageFileUploadProgressChanged -= OnMessageFileUploadProgressChanged;

            base.OnDestroy();
        }

        #endregion

        #region -- Private helpers --

        /// <summary>
        /// Used by the list as a callback, so the menu reflects CanWrite at the moment it is built,
        /// not at construction.
        /// </summary>
        private List<ActionTypeEnum> GetMessageActions(MessagePOCO message) => ActionHelper.GetMessageMenuActions(message, CanWrite);

        private List<string> GetMemberIds(IEnumerable<MessageEntity> messages)
        {
            // Collects the senders plus the interlocutor and the own id, then drops empty ids and
            // duplicates. For example, senders a, b, a and an empty id, with interlocutor c and
            // own id a, give a, b, c.
            return messages.Select(x => x.SenderId)
                           .Append(_conversation.InterlocutorId)
                           .Append(_profileService.Profile?.Id)
                           .Where(x => !string.IsNullOrEmpty(x))
                           .Distinct()
                           .ToList();
        }

        private void SetTitle(List<ConversationProfile> members)
        {
            var interlocutor = members?.FirstOrDefault(x => x.Id == _conversation.InterlocutorId);
            // A personal chat whose interlocutor profile is known shows "First Last", trimmed so a
            // missing part leaves no stray space. Groups, and chats without that profile, show the
            // conversation name.
            _title = !IsGroup && interlocutor != null
                ? $"{interlocutor.Firstname} {interlocutor.Lastname}".Trim()
                : _conversation.Name;
            RaisePropertyChanged(nameof(Title));
        }

        /// <summary>
        /// Marks read everything up to the newest message of another member.
        /// </summary>
        private async Task ReadMessages(IEnumerable<MessageEntity> messages)
        {
            var ownId = _profileService.Profile?.Id;
            // Picks the highest-index message above the last viewed index that is not VIEWED and
            // comes from someone else; system messages qualify even when they are one's own. For
            // example, with LastView 10, an own text at 11, another member's message at 12 and an
            // own system message at 13, index 13 is chosen.
            var newest = messages
                .Where(x => (x.SenderId != ownId || x.MessageType == ContentType.SYSTEM)
                            && x.MessageIndex > _conversation.LastViewMessageIndex
                            && x.Status != MessageStatus.VIEWED)
                .OrderByDescending(x => x.MessageIndex)
                .FirstOrDefault();

            if (newest == null)
            {
                return;
            }

            // The local index is moved before the server call, so repeating this with the same
            // messages finds nothing new.
            _conversation.LastViewMessageIndex = newest.MessageIndex;
            await _messagesLineService.ReadMessages(_conversation.ConversationId, newest.MessageIndex, newest.Id);
        }

        /// <summary>
        /// A chat opened for a member before the conversation existed on the server gets its server id before the first message.
        /// </summary>
        private async Task<string> GetServerConversationId()
        {
            // Only a local personal conversation is swapped. Groups and server conversations
            // return their current id, and if creation returns null the local id is used.
            if (_conversation.IsLocal && _conversation.Type == ConversationType.PERSONAL)
            {
                var conversation = await _conversationCreationService.GetOrCreatePersonalConversation(_conversation.InterlocutorId);
                if (conversation != null)
                {
                    _conversation = conversation;
                    if (Messages != null)
                    {
                        // The list and the opened marker are pointed at the new conversation so
                        // that events matched by the new id reach this screen.
                        Messages.Conversation = conversation;
                    }
                    _openedConversationService.ConversationId = conversation.ConversationId;
                }
            }

            return _conversation.ConversationId;
        }

        private Units.Messenger.DTO.ReplyToMessage TakeReply()
        {
            // A reply is taken only in Reply state. Taking it clears the state so the next message
            // is not sent as a reply again. Edit state is left alone here.
            var reply = EditReplyState == EditReplyState.Reply ? EditReplyMessage?.ToReplyMessage() : null;
            if (reply != null)
            {
                CancelEditReply();
            }

            return reply;
        }

        private async Task SendMessage()
        {
            // The text is trimmed, so whitespace-only input, or input with no conversation, sends
            // nothing.
            var text = MessageText?.Trim();
            if (string.IsNullOrEmpty(text) || _conversation == null)
            {
                return;
            }

            if (EditReplyState == EditReplyState.Edit)
            {
                // If the edit fails, an alert is shown using the resource key from the result, and
                // the edit state and text are kept so the user can retry. On success,
                // CancelEditReply clears both.
                var result = await _messageControllerService.EditMessageAsync(text, EditReplyMessage.Id);
                if (!result.OperationSucceeded)
                {
                    await AsyncAlertFromResources(result.Result);
                    return;
                }

                CancelEditReply();
                return;
            }

            // The server id is resolved before the reply is taken, and the field is cleared before
            // the send is awaited, so the input empties at once.
            var conversationId = await GetServerConversationId();
            var reply = TakeReply();
            MessageText = string.Empty;
            await _messageControllerService.SendMessageAsync(text, conversationId, reply);
        }

        private async Task SendPhotos(List<string> urls)
        {
            if (_conversation == null || urls == null || urls.Count == 0)
            {
                return;
            }

            var conversationId = await GetServerConversationId();
            var reply = TakeReply();
            await _messageControllerService.SendPhotosAsync(urls, conversationId, null, reply);
        }

        private void CancelEditReply()
        {
            // Cancelling an edit clears the text that HandleAction filled in. Cancelling a reply
            // keeps whatever the user typed.
            if (EditReplyState == EditReplyState.Edit)
            {
                MessageText = string.Empty;
            }

            EditReplyState = EditReplyState.None;
            EditReplyMessage = null;
        }

        /// <summary>
        /// Loads the page of messages older than the oldest one shown.
        /// </summary>
        private async Task LoadMore()
        {
            // The list is newest first, so the oldest real message is the last entry that is not a
            // date separator.
            var oldest = Messages?.Source?
                .Where(x => x.MessageType != ContentType.DATE)
                .LastOrDefault();
            if (oldest == null)
            {
                return;
            }

            // Asks for messages below the oldest shown, from its receive time; for example, an
            // oldest index of 50 requests from 49 down. New senders are added before the list
            // merges the page.
            var messages = await _messagePullService.GetOrPullMessages(_conversation.ConversationId, oldest.ServerReceiveTime, oldest.MessageIndex - 1);
            await AddMembers(messages);
            await Messages.HandleRange(messages);
        }

        private async Task AddMembers(IEnumerable<MessageEntity> messages)
        {
            // Only sender ids not already in Members are fetched, deduplicated and in one call. If
            // there are none, no request is made.
            var newIds = messages.Select(x => x.SenderId)
                                 .Where(x => !string.IsNullOrEmpty(x) && Messages.Members.All(y => y.Id != x))
                                 .Distinct()
                                 .ToList();
            if (newIds.Count > 0)
            {
                Messages.Members.AddRange(await _conversationDetailsService.GetConversationProfiles(newIds));
            }
        }

        private async Task SetLike(MessagePOCO message)
        {
            // Messages that cannot be liked are ignored. On success the like state and count are
            // written straight into the shown item; on failure nothing changes and no alert
            // appears.
            if (!message.CanSetLike)
            {
                return;
            }

            var result = await _messageControllerService.SetLike(message.Id);
            if (!result.OperationSucceeded)
            {
                return;
            }

            message.IsLiked = result.Result.IsLiked;
            message.LikesCount = result.Result.LikesCount;
        }

        private async Task ShowMenu(MessagePOCO message)
        {
            // A message without actions opens no menu. Dismissing the menu gives a null action,
            // and nothing is done.
            var actions = message.ActionsForComment;
            if (actions == null || actions.Count == 0)
            {
                return;
            }

            var result = await NavigationService.Navigate<MessageMenuViewModel, ViewModelParameter, ViewModelResult>(new ViewModelParameter(actions));
            var action = result?.Deserialize<ActionTypeEnum?>();
            if (action.HasValue)
            {
                await HandleAction(message, action.Value);
            }
        }

        private async Task OpenReply(MessagePOCO message)
        {
            var reply = message.ReplyToMessage;
            if (string.IsNullOrEmpty(reply?.Id))
            {
                return;
            }

            // The replied-to message is actionable only if it is loaded in this list and the user
            // can still write; IsInConversation tells the opened screen which case applies.
            var replied = Messages?.Source?.FirstOrDefault(x => x.Id == reply.Id);
            reply.IsInConversation = replied != null && CanWrite;

            var result = await NavigationService.Navigate<MessageOpenViewModel, ViewModelParameter, ViewModelResult>(new ViewModelParameter(reply));
            var action = result?.Deserialize<ActionTypeEnum?>();
            if (action.HasValue && replied != null)
            {
                // The chosen action is applied to the loaded copy of the replied message, not to
                // the reply snapshot.
                await HandleAction(replied, action.Value);
            }
        }

        private async Task HandleAction(MessagePOCO message, ActionTypeEnum action)
        {
            // Data and CommentedUsers both open the details screen. Edit loads the message text
            // into the field, while Reply keeps the field as it is. Any other action value is
            // ignored.
            switch (action)
            {
                case ActionTypeEnum.Copy:
                    Mvx.IoCProvider.Resolve<IPlatformService>().CopyText(message.Payload?.GetTextString());
                    break;
                case ActionTypeEnum.Data:
                case ActionTypeEnum.CommentedUsers:
                    await NavigationService.Navigate<MessageDetailsViewModel, ViewModelParameter>(new ViewModelParameter(message.Id));
                    break;
                case ActionTypeEnum.Edit:
                    EditReplyMessage = message;
                    EditReplyState = EditReplyState.Edit;
                    MessageText = message.Payload?.GetTextString();
                    break;
                case ActionTypeEnum.Reply:
                    EditReplyMessage = message;
                    EditReplyState = EditReplyState.Reply;
                    break;
                case ActionTypeEnum.Delete:
                    await DeleteMessage(message);
                    break;
            }
        }

        private async Task DeleteMessage(MessagePOCO message)
        {
            // A failed message is removed from local storage without asking and without the server
            // delete call.
            if (message.Status == MessageStatus.FAILED)
            {
                await _messageOperationService.DeleteLocalMessage(message.ConversationId, message.Id);
                return;
            }

            if (!await UserInteractionService.ConfirmAsync(GetText("DeleteMessageAlert"), string.Empty, GetText("YesString"), GetText("NoString")))
            {
                return;
            }

            // Other messages need confirmation first. If the server delete fails, an alert is
            // shown.
            if (!await _messageOperationService.DeleteMessage(message.ConversationId, message.Id))
            {
                await AsyncAlertFromResources("CouldntDeleteMessage");
            }
        }

        private async Task ShowFullPhoto(PhotoPayload payload)
        {
            if (string.IsNullOrEmpty(payload?.ImageUrl))
            {
                return;
            }

            await NavigationService.Navigate<FullScreenPhotoViewModel, ViewModelParameter>(new ViewModelParameter(payload.ImageUrl));
        }

        private async Task OpenUser(string userId)
        {
            var member = Messages?.Members?.FirstOrDefault(x => x.Id == userId);
            // Unknown members and the user's own profile open nothing.
            if (member == null || userId == _profileService.Profile?.Id)
            {
                return;
            }

            await NavigationService.Navigate<UserViewModel, ViewModelParameter>(new ViewModelParameter(new UserProfileViewModelParameter
            {
                Id = member.Id,
                FirstName = member.Firstname,
                LastName = member.Lastname,
                PaternalName = member.PaternalName,
                AvatarLink = member.Photo
            }));
        }

        /// <summary>
        /// The header: a group opens its settings, a personal chat the interlocutor's profile.
        /// </summary>
        private async Task OpenConversationInfo()
        {
            if (_conversation == null)
            {
                return;
            }

            // A personal chat opens the interlocutor's profile through OpenUser, which does
            // nothing if that profile is not among the loaded members.
            if (!IsGroup)
            {
                await OpenUser(_conversation.InterlocutorId);
                return;
            }

            await NavigationService.Navigate<GroupSettingsViewModel, ViewModelParameter>(new ViewModelParameter(new GroupSettingsParameter
            {
                ConversationId = _conversation.ConversationId,
                ConversationOwnerId = _conversation.ConversationOwnerId,
                ConversationOwnerType = _conversation.ConversationOwnerType
            }));
        }

        #endregion

        #region -- Notifications --

        private async void OnMessages(object sender, IEnumerable<MessageEntity> messages)
        {
            // Only messages for this conversation are taken, and they are ignored until Initialize
            // has built the list. The new messages are then merged and read-marked like the
            // initial load.
            var own = messages?.Where(x => x.ConversationId == ConversationId).ToList();
            if (own == null || own.Count == 0 || Messages == null)
            {
                return;
            }

            await AddMembers(own);
            await Messages.HandleRange(own);
            await ReadMessages(own);
        }

        private async void OnMessagesDeleted(object sender, IEnumerable<string> messageIds)
        {
            if (Messages == null)
            {
                return;
            }

            var ids = messageIds.ToList();
            var deleted = new List<MessageEntity>();
            // Only ids shown in this list are looked up. The list receives the cached entities for
            // them, and ids missing from the cache are skipped.
            foreach (var id in ids.Where(id => Messages.Source.Any(x => x.Id == id)))
            {
                var message = await _messageCacheService.GetMessage(id);
                if (message != null)
                {
                    deleted.Add(message);
                }
            }

            await Messages.HandleRange(deleted);
        }

        private void OnLocalMessagesDeleted(object sender, IEnumerable<string> messageIds)
        {
            // Local deletions are removed from the list by id directly, with no cache lookup.
            Messages?.RemoveRange(messageIds);
        }

        private void OnConversationClear(object sender, string conversationId)
        {
            if (conversationId == ConversationId)
            {
                Messages?.Clear();
            }
        }

        private async void OnConversationLineChanged(object sender, Units.Messenger.DTO.ConversationMessageStatusData messageStatus)
        {
            if (messageStatus.ConversationId != ConversationId || Messages?.Source == null)
            {
                return;
            }

            // Rereads from the cache as many messages as the list holds (date separators included
            // in that count) from offset 0, so HandleRange can refresh their status.
            var messages = await _messageCacheService.GetMessages(ConversationId, 0, Messages.Source.Count);
            await Messages.HandleRange(messages);
        }

        private void OnGroupMembersChanged(object sender, ConversationMembersChanged membersChanged)
        {
            if (membersChanged.ConversationId != ConversationId)
            {
                return;
            }

            MembersCount = membersChanged.MembersCount;
            // CanWrite changes only when the event carries an Active value, while the member count
            // is always updated.
            if (membersChanged.Active.HasValue)
            {
                CanWrite = membersChanged.Active.Value;
            }
        }

        private void OnUpdateConversation(object sender, UpdateConversation updateConversation)
        {
            if (_conversation == null || updateConversation.CurrentConversationId != _conversation.ConversationId)
            {
                return;
            }

            // The local id is replaced in place and IsLocal is cleared, so GetServerConversationId
            // no longer creates a conversation for this chat.
            _conversation.ConversationId = updateConversation.NewConversationId;
            _conversation.IsLocal = false;
            _openedConversationService.ConversationId = updateConversation.NewConversationId;
        }

        private void OnMessageFileUploadProgressChanged(object sender, MessageUploadingProgress uploadingProgress)
        {
            // Progress is matched to a message by its creation time; messages whose payload is not
            // an IFileProgressPayload are ignored.
            var message = Messages?.Source?.FirstOrDefault(x => x.CreateTimeUnix == uploadingProgress.CreateTime);
            (message?.Payload as IFileProgressPayload)?.UpdateProgress(uploadingProgress.Progress);
        }

        #endregion
    }
}
