using VALBETRA.Core.Units.Messenger.Enums;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Messenger.Models.POCO
{
    /// <summary>
    /// A conversation of the list screen.
    /// </summary>
    public class ConversationPOCO : MvxNotifyPropertyChanged
    {
        private string _name;
        private string _avatarLink;
        private string _lastMessage;
        private long _lastMessageUnixTime;
        private int _unreadCount;
        private bool _notification;

        public ConversationPOCO(Conversation conversation)
        {
            Id = conversation.Id;
            UpdateCurrentConversation(conversation);
        }

        public string Id { get; private set; }

        public ConversationType Type { get; private set; }

        public string InterlocutorId { get; private set; }

        public long UpdateTime { get; private set; }

        public string Name
        {
            get => _name;
            private set => SetProperty(ref _name, value);
        }

        public string AvatarLink
        {
            get => _avatarLink;
            private set => SetProperty(ref _avatarLink, value);
        }

        public string LastMessage
        {
            get => _lastMessage;
            private set => SetProperty(ref _lastMessage, value);
        }

        public long LastMessageUnixTime
        {
            get => _lastMessageUnixTime;
            private set => SetProperty(ref _lastMessageUnixTime, value);
        }

        public int UnreadCount
        {
            get => _unreadCount;
            private set => SetProperty(ref _unreadCount, value);
        }

        public bool Notification
        {
            get => _notification;
            private set => SetProperty(ref _notification, value);
        }

        public bool Equals(Conversation conversation) => conversation != null && conversation.Id == Id;

        public bool NeedUpdate(Conversation conversation) =>
            Name != conversation.Name
            || AvatarLink != conversation.AvatarLink
            || LastMessage != conversation.LastMessage
            || LastMessageUnixTime != (conversation.LastMessageTime ?? 0)
            || UnreadCount != conversation.UnreadCount
            || Notification != conversation.Notification
            || UpdateTime != conversation.UpdateTime;

        public void UpdateCurrentConversation(Conversation conversation)
        {
            Type = conversation.Type;
            InterlocutorId = conversation.InterlocutorId;
            UpdateTime = conversation.UpdateTime;
            Name = conversation.Name;
            AvatarLink = conversation.AvatarLink;
            LastMessage = conversation.LastMessage;
            LastMessageUnixTime = conversation.LastMessageTime ?? 0;
            UnreadCount = conversation.UnreadCount;
            Notification = conversation.Notification;
        }

        public void UpdateConversationId(string conversationId)
        {
            Id = conversationId;
        }
    }
}
