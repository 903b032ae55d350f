/*
 * Chat message view models for MvvmCross binding. MessagePOCO is built from a MessageEntity and a
 * conversation profile. It decides ownership by comparing the current profile id with the sender
 * id, and builds a payload through MessagePayloadFactory unless the message is removed. Update
 * then copies the server-assigned fields, and NeedUpdate decides whether a newer entity calls for
 * that. Changes to status, ownership and bubble shape are copied into one shared
 * MessageStatusDetails object, and the whole object is re-announced each time. Most commands
 * publish an IMvxMessenger message for subscribers elsewhere, except the file action, which runs
 * the payload's own click action; ReplyToMessagePOCO mirrors the ReplyTo* fields of the same
 * entity.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Extend;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Converters;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Helpers;
using System.Windows;
using VALBETRA.Core.Units.Messenger.DTO;
using VALBETRA.Core.Units.Messenger.DbViews;
using VALBETRA.Core.Units.Messenger.JsonConverters;
using VALBETRA.Core.Units.Messenger.Models.Payloads;
using VALBETRA.Core.Units.Messenger.Services;
using VALBETRA.Core.Units.ProfileInformation.Interfaces;
using VALBETRA.Core.Units.Users.Models.POCO;
using Newtonsoft.Json;
using VALBETRA.Core.Units.Messenger.Models.Messages;
using VALBETRA.Core.Units.Messenger.Factories;
using VALBETRA.Core.Units.Messenger.Entities;
using VALBETRA.Core.Units.Messenger.Enums;

namespace VALBETRA.Core.Units.Messenger.Models.POCO
{
    /// <summary>
    /// Сообщение в чате
    /// </summary>
    public class MessagePOCO : MvxNotifyPropertyChanged, IEquatable<MessageEntity>, IMessageAction, IMenuActions
    {
        #region Открытые свойства

        /// <summary>
        /// Профиль отправителя
        /// </summary>
        public UserPOCO Contact { get; set; }

        /// <summary>
        /// Id сообщения
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Id отправителя
        /// </summary>
        public string SenderId { get; set; }

        /// <summary>
        /// Id беседы
        /// </summary>
        public string ConversationId { get; set; }

        /// <summary>
        /// Тип файла сообщения
        /// </summary>
        public ContentType MessageType { get; set; }

        /// <summary>
        /// Данные сообщения
        /// </summary>
        public IPayload Payload { get; set; }

        /// <summary>
        /// Сообщение, в ответ на которое было отправлено данное сообщение
        /// </summary>
        public ReplyToMessagePOCO ReplyToMessage { get; set; }

        /// <summary>
        /// Backing field for Status; it is written only through the Status setter, so the side
        /// effects below always run.
        /// </summary>
        private MessageStatus _status;

        /// <summary>
        /// Статус сообщения
        /// </summary>
        public MessageStatus Status
        {
            // Reads the raw field; StatusString and MessageStatusDetails.Status are kept in step
            // with it by the setter.
            get => _status;
            set
            {
                // SetProperty raises a notification only when the value changes, but the lines
                // after it run on every assignment, including repeats of the same value.
                SetProperty(ref _status, value);

                // StatusString is computed from Status and has no backing field, so bound views
                // only refresh it through this explicit notification.
                RaisePropertyChanged(nameof(StatusString));

                // MessageStatusDetails must already be assigned here, because the setter writes
                // into it; the entity constructor creates it before anything sets Status.
                MessageStatusDetails.Status = value;

                // MessageStatusDetails raises no events of its own, so the owning property is
                // re-announced after each in-place change.
                RaisePropertyChanged(nameof(MessageStatusDetails));

                (Payload as IStatusPayload)?.UpdateStatus(value);
            }
        }

        /// <summary>
        /// Текстовое представление статуса сообщения
        /// </summary>
        public string StatusString
        {
            get
            {
                // Maps each status to a localized label; any status not listed, such as FORMED or
                // REMOVED, yields an empty string.
                switch (Status)
                {
                    case MessageStatus.FAILED:
                        return Translator.GetText("MessageStatusIsFailedString");

                    case MessageStatus.DELIVERED:
                        return Translator.GetText("MessageStatusIsDeliveredString");

                    case MessageStatus.SENT:
                        return Translator.GetText("MessageStatusIsSendString");

                    case MessageStatus.VIEWED:
                        return Translator.GetText("MessageStatusIsViewedString");

                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// A single instance is mutated in place by the Status, WithHeadBubble, WithMessageStatus
        /// and IsMine setters, which lets a view bind one object for all four values.
        /// </summary>
        private MessageStatusDetails _messageStatusDetails;

        public MessageStatusDetails MessageStatusDetails
        {
            get => _messageStatusDetails;
            set
            {
                // Replacing the whole object notifies normally; later in-place edits rely on the
                // owners re-raising this name.
                SetProperty(ref _messageStatusDetails, value);
            }
        }

        /// <summary>
        /// Starts as true, but the entity constructor overwrites it with IsMine.
        /// </summary>
        private bool _withHeadBubble = true;

        public bool WithHeadBubble
        {
            get => _withHeadBubble;
            set
            {
                SetProperty(ref _withHeadBubble, value);
                // Copied into the shared details so the bubble corner drawn by the view matches
                // this flag.
                MessageStatusDetails.WithHeadBubble = value;
                RaisePropertyChanged(nameof(MessageStatusDetails));
            }
        }

        private bool _isEdited;

        /// <summary>
        /// Флаг был ли отредактирован текст сообщения
        /// </summary>
        public bool IsEdited
        {
            get => _isEdited;
            set
            {
                SetProperty(ref _isEdited, value);
            }
        }

        private int _likesCount;

        /// <summary>
        /// Количество лайков сообщения
        /// </summary>
        public int LikesCount
        {
            get => _likesCount;
            set
            {
                SetProperty(ref _likesCount, value);
            }
        }

        private bool _isLiked;

        /// <summary>
        /// Флаг пользователь поставил лайк сообщению
        /// </summary>
        public bool IsLiked
        {
            get => _isLiked;
            set
            {
                SetProperty(ref _isLiked, value);
            }
        }

        private bool _canSetLike;

        /// <summary>
        /// Флаг пользователь может поставить лайк
        /// </summary>
        public bool CanSetLike
        {
            get => _canSetLike;
            set
            {
                SetProperty(ref _canSetLike, value);
            }
        }

        private bool _withMessageStatus;
        public bool WithMessageStatus
        {
            get => _withMessageStatus;
            set
            {
                SetProperty(ref _withMessageStatus, value);
                // Controls whether the details object shows StatusString; the constructor enables
                // it only for the user's own messages.
                MessageStatusDetails.WithStatusString = value;
                RaisePropertyChanged(nameof(MessageStatusDetails));
            }
        }

        /// <summary>
        /// Set once in the constructor from the reply's Id and never recalculated by Update.
        /// </summary>
        public bool IsReply { get; set; }

        /// <summary>
        /// Holds the short-time text that Update formats from ServerReceiveTime with the "t"
        /// pattern of the current culture.
        /// </summary>
        private string _messageTime;

        /// <summary>
        /// Время создания сообщения
        /// </summary>
        public string MessageTime
        {
            get => _messageTime;
            set
            {
                SetProperty(ref _messageTime, value);
            }
        }

        /// <summary>
        /// Taken from the entity's CreateTime and used as the identity key in Equals.
        /// </summary>
        public long CreateTimeUnix { get; set; }

        /// <summary>
        /// Null or zero both mean "not edited", because Update derives IsEdited from it treating
        /// null as 0.
        /// </summary>
        public long? EditTimeUnix { get; set; }

        /// <summary>
        /// Время сохранения сообщения на сервере (присваивает сервер)
        /// </summary>
        public long ServerReceiveTime { get; set; }

        /// <summary>
        /// Порядковый индекс сообщения (присваивает сервер)
        /// </summary>
        public long MessageIndex { get; set; }

        /// <summary>
        /// Полное имя автора сообщения
        /// </summary>
        public string FullName => Contact?.FullName;

        /// <summary>
        /// Первая часть строки автора сообщения при удалении
        /// </summary>
        public string DeletedTextFirstPart => !IsMine ? Contact.FirstName : Translator.GetText("YouString");

        /// <summary>
        /// Вторая часть строки автора сообщения при удалении
        /// </summary>
        public string DeletedTextSecondPart => !IsMine
            ? Translator.GetText("SomebodyDeletedMessageText")
            : Translator.GetText("YouDeletedMessageText");

        /// <summary>
        /// The private setter means ownership is fixed at construction; it also feeds
        /// MessageStatusDetails.IsMine.
        /// </summary>
        private bool _isMine;

        public bool IsMine
        {
            get => _isMine;
            private set
            {
                SetProperty(ref _isMine, value);
                MessageStatusDetails.IsMine = value;
                RaisePropertyChanged(nameof(MessageStatusDetails));
            }
        }

        public bool IsGroup { get; set; }

        /// <summary>
        /// This constructor leaves MessageStatusDetails and the actions function unset, so callers
        /// must assign them before using the Status, WithHeadBubble or WithMessageStatus setters or
        /// reading ActionsForComment.
        /// </summary>
        public MessagePOCO()
        {
        }

        /// <summary>
        /// Заполнить модель сообщения из entity данным
        /// </summary>
        /// <param name="message"></param>
        public MessagePOCO(MessageEntity message, ConversationProfile contact,
            bool isGroup, Func<MessagePOCO, List<ActionTypeEnum>> getMessageActionsFunc)
        {
            if (message == null)
            {
                // A null entity is rejected before any state is touched, so no partially filled
                // message can result.
                throw new Exception("MessagePOCO update data cannot be null");
            }

            _getMessageActionsFunc = getMessageActionsFunc;

            // Created before any setter that writes into it (IsMine, WithHeadBubble,
            // WithMessageStatus, and Status inside Update) runs.
            MessageStatusDetails = new MessageStatusDetails();

            SenderId = message.SenderId;
            ConversationId = message.ConversationId;
            MessageType = message.MessageType;

            // Removed messages get no payload, so Payload stays null and the later Payload?. calls
            // do nothing for them.
            if (message.Status != MessageStatus.REMOVED)
            {
                Payload = MessagePayloadFactory.GetPayload(message.Payload, message.MessageType);
            }

            CreateTimeUnix = message.CreateTime;

            // The contact comes from the conversation profile passed in, not from the entity's
            // sender fields.
            Contact = new UserPOCO();
            Contact.Init(contact);

            // True only when the current profile's Id equals SenderId; if there is no profile, the
            // left side is null and matches only a null SenderId.
            IsMine = Mvx.IoCProvider.Resolve<IProfileService>().Profile?.Id == message.SenderId;

            // Если это системное сообщение, то отображать строку для себя или для собеседника
            (Payload as SystemPayload)?.SetContact(Contact, IsMine);

            // Must be set before Update runs, because Update reads IsGroup when computing
            // CanSetLike.
            IsGroup = isGroup;

            // Own messages get the bubble with a corner and show the status string; other people's
            // messages get neither by default.
            WithHeadBubble = IsMine;
            WithMessageStatus = IsMine;

            // Инициализировать сообщение, если оно является ответом
            ReplyToMessage = new ReplyToMessagePOCO(message, isGroup);
            // ReplyToMessagePOCO leaves Id null when the entity has no reply id, so IsReply
            // follows whether that id was present.
            IsReply = ReplyToMessage.Id.IsNotEmpty();

            // Runs last, so Payload, ReplyToMessage and IsGroup already exist when the server
            // fields are applied.
            Update(message);
        }

        /// <summary>
        /// Supplied by whoever creates the message, and invoked with this instance to pick the menu
        /// actions.
        /// </summary>
        private Func<MessagePOCO, List<ActionTypeEnum>> _getMessageActionsFunc;

        /// <summary>
        /// Calls the function on every read, so the returned list reflects the message's current
        /// state.
        /// </summary>
        public List<ActionTypeEnum> ActionsForComment => _getMessageActionsFunc.Invoke(this);

        public bool Equals(MessageEntity message)
        {
            // Equality rests only on creation time; two entities with the same CreateTime match
            // even if their Ids differ, and a null entity never matches.
            return message != null && CreateTimeUnix == message.CreateTime;
        }

        /// <summary>
        /// Нужно ли обновлять данное сообщение
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool NeedUpdate(MessageEntity message) =>
            ServerReceiveTime != message.ServerReceiveTime || Status != message.Status ||
            EditTimeUnix != message.EditTime || IsLiked != message.Liked || LikesCount != message.LikesCount ||
            ReplyToMessage.NeedUpdate(message);

        /// <summary>
        /// Обновить данное сообщение
        /// </summary>
        /// <param name="message"></param>
        public void Update(MessageEntity message)
        {
            // Copies the server-side fields from a newer entity; NeedUpdate compares the same
            // fields plus the reply state to decide whether this call is needed.
            Id = message.Id;
            Status = message.Status;
            ServerReceiveTime = message.ServerReceiveTime;
            // Keeps the latest entity so the resend and cancel commands and UpdateConversationId
            // act on current data.
            Message = message;
            MessageIndex = message.MessageIndex;
            EditTimeUnix = message.EditTime;
            // For example, an EditTime of null or 0 gives false, and any positive value gives
            // true.
            IsEdited = (message.EditTime ?? 0) > 0;
            // Allowed only in groups, and only for statuses that lie strictly between FORMED and
            // VIEWED in the enum's numeric order; FORMED and VIEWED themselves are excluded.
            CanSetLike = IsGroup && message.Status > MessageStatus.FORMED &&
                         message.Status < MessageStatus.VIEWED;
            // A null Liked becomes false and a null LikesCount becomes 0.
            IsLiked = message.Liked ?? default;
            LikesCount = message.LikesCount ?? default;

            // Refreshes the existing payload in place from the raw payload string instead of
            // rebuilding it through the factory.
            Payload?.Update(message.Payload);

            (Payload as IStatusPayload)?.UpdateStatus(Status);

            // Reply state is refreshed in place; the property is then re-announced because the
            // reference itself did not change.
            ReplyToMessage?.Update(message);
            RaisePropertyChanged(nameof(ReplyToMessage));

            // The displayed time comes from the server receive time, not from the creation time.
            MessageTime = DateConvertor.UnixTimeStampToDateTime(ServerReceiveTime).ToString("t");
        }

        public void UpdateConversationId(string conversationId)
        {
            // Keeps the view model and the stored entity in step; Message must be non-null, and
            // Update always assigns it.
            ConversationId = conversationId;
            Message.ConversationId = conversationId;
        }

        public MessageEntity Message { get; set; }

        /// <summary>
        /// Builds a reply snapshot of this message, with sender details taken from Contact and the
        /// payload as its raw string.
        /// </summary>
        public ReplyToMessage ToReplyMessage()
        {
            return new ReplyToMessage
            {
                Id = Id,
                Index = MessageIndex,
                Payload = Payload?.RawPayload,
                SenderId = Contact?.Id,
                SenderAvatarLink = Contact?.AvatarLink,
                SenderFirstName = Contact?.FirstName,
                SenderLastName = Contact?.LastName,
                MessageType = MessageType,
                Status = Status,
                EditTime = EditTimeUnix,
                CreateTime = CreateTimeUnix,
            };
        }

        #endregion

        #region Команды

        private MvxCommand _resendMessage;

        public ICommand ResendCommand => _resendMessage ??= new MvxCommand(
            () =>
            {
                // Resending applies only to failed messages; for any other status the tap is
                // ignored.
                if (Status != MessageStatus.FAILED)
                    return;

                // Publishes this view model together with the stored entity, so a subscriber can
                // retry using the original data.
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new ResendMessage(this, Message));
            });

        private MvxCommand _cancelSendingCommand;

        public ICommand CancelSendingCommand => _cancelSendingCommand ??= new MvxCommand(() =>
        {
            // Cancelling applies only to messages still in the FORMED state.
            if (Status != MessageStatus.FORMED)
                return;

            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new CancelSendingMessage(this, Message));
        });

        private MvxCommand _openProfile;

        public ICommand OpenProfile => _openProfile ??= new MvxCommand(
            () =>
            {
                // Tapping your own message does not open a profile.
                if (IsMine)
                {
                    return;
                }

                // Builds the author from Contact; each field becomes null if Contact is missing.
                var user = new MessageAuthor
                {
                    Id = Contact?.Id,
                    UserName = Contact?.FullName,
                    Line2 = Contact?.Line2
                };

                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new InteractWithMemberMessage(this, user));
            });

        private MvxCommand _showFullScreenPhotoCommand;

        public ICommand ShowScreenPhotoCommand => _showFullScreenPhotoCommand ??= new MvxCommand(
            () =>
            {
                // The type check and the payload type check must both pass before the photo is
                // shown full screen.
                if (MessageType != ContentType.PHOTO)
                    return;

                if (Payload is not PhotoPayload payload)
                    return;

                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new ShowFullPhotoMessage(this, payload));
            });

        private MvxAsyncCommand _fileMessageActionCommand;

        public ICommand FileMessageActionCommand => _fileMessageActionCommand ??= new MvxAsyncCommand(async () =>
        {
            if (MessageType != ContentType.FILE)
                return;

            // The checks run in a fixed order: a failed file is resent, an unsent one is
            // cancelled, and only a file in any other status opens through its payload.
            if (Status == MessageStatus.FAILED)
            {
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new ResendMessage(this, Message));
                return;
            }

            if (Status == MessageStatus.FORMED)
            {
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new CancelSendingMessage(this, Message));
                return;
            }

            if (Payload is not FilePayload payload)
                return;

            // Awaited so that any error from the click action surfaces through the async command.
            await payload.ClickAction();
        });

        private MvxCommand _showMenuCommand;

        public ICommand ShowMenuCommand => _showMenuCommand ??= new MvxCommand(() =>
        {
            // Passes this instance both as the sender and as the IMenuActions object whose
            // ActionsForComment the menu can use.
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new ShowMessageMenuMessage(this, this));
        });

        private MvxCommand<ActionTypeEnum> _actionCommand;

        public ICommand ActionCommand => _actionCommand ??= new MvxCommand<ActionTypeEnum>(action =>
        {
            // The chosen action type travels inside the message, and subscribers decide what it
            // does.
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new MenuActionMessage(this, this, action));
        });

        #region SetLike

        private MvxCommand _setLikeCommand;

        public ICommand SetLikeCommand => _setLikeCommand ??= new MvxCommand(() =>
        {
            // CanSetLike is not checked here, so views must gate this command with that flag
            // themselves.
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new SetLikeMessage(this, this));
        });

        #endregion


        #region OpenReplyMessageCommand

        private MvxCommand _openReplyMessageCommand;

        public ICommand OpenReplyMessageCommand => _openReplyMessageCommand ??= new MvxCommand(() =>
        {
            // Publishes this message as the source, so a subscriber can use its ReplyToMessage to
            // find the quoted message.
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new OpenReplyMessage(this, this));
        });

        #endregion

        #endregion
    }

    #region MessageStatusDetails

    /// <summary>
    /// A plain holder with no change notification; the owning MessagePOCO re-raises its property
    /// after every change.
    /// </summary>
    public class MessageStatusDetails
    {
        /// <summary>
        /// Принадлежит ли сообщение пользователю
        /// </summary>
        public bool IsMine { get; set; }

        /// <summary>
        /// Статус сообщения
        /// </summary>
        public MessageStatus Status { get; set; }

        /// <summary>
        /// Пузырь сообщения без уголка (false) или с уголком (true)
        /// </summary>
        public bool WithHeadBubble { get; set; }

        /// <summary>
        /// Необходимо ли отображать StatusString
        /// </summary>
        public bool WithStatusString { get; set; }
    }

    /// <summary>
    /// Class for showing who read the message
    /// </summary>
    public class MessageViewedMemberPOCO : UserPOCO
    {
        public MessageViewedMemberPOCO(MessageViewedMember user) : base(user)
        {
            // The view time is formatted into Line2, with an empty string passed as the fallback.
            Line2 = DateConvertor.AppropriateString(user.ViewDateTime, string.Empty);
            IsLiked = user.IsLiked;
        }

        public bool IsLiked { get; set; }
    }

    #endregion

    /// <summary>
    /// The quoted message shown inside a reply, filled from the ReplyTo* fields of the replying
    /// message's entity.
    /// </summary>
    public class ReplyToMessagePOCO : MvxNotifyPropertyChanged, IMessageAction
    {
        #region Свойства

        public string Id { get; set; }

        public long? Index { get; set; }

        public string SenderId { get; set; }

        public string SenderAvatarLink { get; set; }

        public string SenderFirstName { get; set; }

        public string SenderLastName { get; set; }

        public long? EditTime { get; set; }

        public long? CreateTime { get; set; }

        public string MessageTime { get; set; }

        public bool IsMine { get; set; }

        public bool IsGroup { get; set; }

        public ContentType MessageType { get; set; }

        private MessageStatus _status;

        public MessageStatus Status
        {
            get => _status;
            set
            {
                SetProperty(ref _status, value);
            }
        }

        private bool _isEdited;

        public bool IsEdited
        {
            get => _isEdited;
            set
            {
                SetProperty(ref _isEdited, value);
            }
        }

        /// <summary>
        /// Joins the two names with a space; when both are null the result is a single space.
        /// </summary>
        public string FullName => SenderFirstName + " " + SenderLastName;

        public bool IsInConversation { get; set; }

        [JsonConverter(typeof(MessagePayloadConvert))]
        public IPayload Payload { get; set; }

        #endregion

        #region Конструкторы

        public ReplyToMessagePOCO()
        {
        }

        public ReplyToMessagePOCO(MessageEntity message, bool isGroup)
        {
            // When there is no reply id, every property keeps its default, including a null Id and
            // a null Payload.
            if (message.ReplyToMessageId == null)
                return;

            Id = message.ReplyToMessageId;
            Index = message.ReplyToIndex;
            SenderId = message.ReplyToSenderUserId;
            SenderAvatarLink = message.ReplyToSenderAvatarLink;
            SenderFirstName = message.ReplyToSenderFirstName;
            SenderLastName = message.ReplyToSenderLastName;
            // A missing type falls back to the enum default, and a missing status is treated as
            // REMOVED.
            MessageType = message.ReplyToType ?? default;
            Status = message.ReplyToStatus ?? MessageStatus.REMOVED;
            EditTime = message.ReplyToEditTime;
            CreateTime = message.ReplyToCreateTime;

            // Same rule as the main message: a null or zero edit time means the quote is not
            // edited.
            IsEdited = (message.ReplyToEditTime ?? 0) > 0;
            IsGroup = isGroup;
            // Ownership of the quote uses the same comparison as MessagePOCO, but against the
            // quoted sender's id.
            IsMine = Mvx.IoCProvider.Resolve<IProfileService>().Profile?.Id == message.ReplyToSenderUserId;

            // Shows the edit time when edited, otherwise the creation time; a missing creation
            // time leaves MessageTime null.
            MessageTime = IsEdited
                ? EditTime.HasValue
                    ? DateConvertor.UnixTimeStampToDateTime(EditTime.Value).ToString("t")
                    : default
                : message.ReplyToCreateTime.HasValue
                    ? DateConvertor.UnixTimeStampToDateTime(message.ReplyToCreateTime.Value).ToString("t")
                    : default;

            // This compares the raw nullable field, so a null ReplyToStatus still builds a payload
            // even though Status was set to REMOVED above.
            if (message.ReplyToStatus != MessageStatus.REMOVED)
            {
                Payload = MessagePayloadFactory.GetPayload(message.ReplyToPayload, message.ReplyToType ?? default);
                (Payload as IStatusPayload)?.UpdateStatus(Status);
            }
        }
        /// <summary>
        /// Refreshes only the status, edit time, payload and IsEdited; the sender details and
        /// MessageTime keep their constructor values.
        /// </summary>
        public void Update(MessageEntity message)
        {
            Status = message.ReplyToStatus ?? MessageStatus.REMOVED;
            EditTime = message.ReplyToEditTime;

            // Updates an existing payload in place; a quote built without a payload stays without
            // one.
            Payload?.Update(message.ReplyToPayload);

            IsEdited = (message.ReplyToEditTime ?? 0) > 0;
        }

        public bool NeedUpdate(MessageEntity message)
        {
            // Compares against the entity's nullable fields directly, so a null ReplyToStatus
            // differs from any stored Status.
            return Status != message.ReplyToStatus || EditTime != message.ReplyToEditTime;
        }

        /// <summary>
        /// A null Index becomes 0 in the snapshot.
        /// </summary>
        public ReplyToMessage ToReplyMessage() => new ReplyToMessage
        {
            Id = Id,
            Index = Index ?? default,
            Payload = Payload?.RawPayload,
            SenderId = SenderId,
            SenderAvatarLink = SenderAvatarLink,
            SenderFirstName = SenderFirstName,
            SenderLastName = SenderLastName,
            MessageType = MessageType,
            Status = Status,
            EditTime = EditTime,
            CreateTime = CreateTime
        };

        #endregion

        #region Команды

        private MvxAsyncCommand _fileMessageActionCommand;

        public ICommand FileMessageActionCommand => _fileMessageActionCommand ??= new MvxAsyncCommand(async () =>
        {
            // Quoted files open only through a FilePayload; there is no resend or cancel path
            // here.
            if (MessageType != ContentType.FILE)
                return;

            if (Payload is not FilePayload payload)
                return;

            await payload.ClickAction();
        });

        #endregion
    }

    /// <summary>
    /// Класс для кратких данных о беседе в авто-группировке
    /// </summary>
    public class ShortGroupPOCO : RangedCollectionPOCO<ShortGroupView>
    {
        /// <summary>
        /// Prefixes the member count with a localized label.
        /// </summary>
        public string MembersCountString =>
            $"{Translator.GetText("ConversationMembers")} {MembersCount}";

        #region Свойства

        public override string Id { get; set; }

        public string Name { get; set; }

        public int MembersCount { get; set; }

        public string AvatarLink { get; set; }

        public ConversationType ConversationType { get; set; }

        public string AvatarUrl { get; set; }

        private bool _showAll;

        /// <summary>
        /// Setting this to true replaces Name with a localized "all groups" label; setting it back
        /// to false does not restore the original name.
        /// </summary>
        public bool ShowAll
        {
            get => _showAll;
            set
            {
                SetProperty(ref _showAll, value);

                if (value)
                {
                    // Name has no change notification, so a view sees the new text only when it
                    // re-reads the property.
                    Name = Translator.GetText("Publications.Create.AllGroups");
                }
            }
        }

        private bool _isSelected;

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                SetProperty(ref _isSelected, value);
            }
        }

        #endregion

        #region Конструкторы

        public ShortGroupPOCO()
        {
        }

        public ShortGroupPOCO(ShortGroupView shortGroup)
        {
            Init(shortGroup);
        }

        #endregion

        #region Методы

        /// <summary>
        /// Copies the view fields, and AvatarUrl simply repeats AvatarLink.
        /// </summary>
        public override void Init(ShortGroupView t)
        {
            Id = t.Id;
            Name = t.Name;
            MembersCount = t.MembersCount;
            AvatarLink = t.AvatarLink;
            ConversationType = t.ConversationType;
            AvatarUrl = AvatarLink;
        }

        /// <summary>
        /// Only changes to the name or the member count count as changes; avatar or type changes do
        /// not trigger an update.
        /// </summary>
        public override bool NeedUpdate(ShortGroupView t) => Name != t.Name || MembersCount != t.MembersCount;

        /// <summary>
        /// Groups are matched by Id alone.
        /// </summary>
        public override bool Equals(ShortGroupView t) =>
            Id == t.Id;

        #endregion
    }
}

namespace VALBETRA.Core.Units.Messenger.Models.Payloads
{
    #region MessagePayloads

    /// <summary>
    /// A payload that just carries a date string, which RawPayload and GetTextString both return.
    /// </summary>
    public class DatePayload : IPayload
    {
        public DatePayload(string payload)
        {
            Date = payload;
        }

        public string Name => "DatePayload";

        public string Date { get; private set; }

        public string RawPayload => Date;

        public string GetTextString()
        {
            return Date;
        }

        /// <summary>
        /// Updates are ignored, so the date stays as given to the constructor.
        /// </summary>
        public void Update(string payload)
        {
        }
    }

    #endregion
}
