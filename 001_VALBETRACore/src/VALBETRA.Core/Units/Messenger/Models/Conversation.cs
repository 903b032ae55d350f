using VALBETRA.Core.Units.Messenger.Enums;

namespace VALBETRA.Core.Units.Messenger.Models
{
    /// <summary>
    /// A conversation of the list, read from the local database with its last message.
    /// </summary>
    public class Conversation
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string AvatarLink { get; set; }

        public ConversationType Type { get; set; }

        public string InterlocutorId { get; set; }

        /// <summary>
        /// Text of the last message; null when the conversation has none.
        /// </summary>
        public string LastMessage { get; set; }

        /// <summary>
        /// Server time of the last message (unix ms); null when the conversation has none.
        /// </summary>
        public long? LastMessageTime { get; set; }

        public long UpdateTime { get; set; }

        public int UnreadCount { get; set; }

        public int MembersCount { get; set; }

        public bool Notification { get; set; }

        public bool Active { get; set; }
    }
}
