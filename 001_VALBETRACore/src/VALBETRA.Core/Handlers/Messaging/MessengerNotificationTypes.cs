/*
 * Lists the messenger's socket notification types as a fixed set of instances, each carrying its
 * own field name as Name. The constructor is private, so only these twelve objects ever exist and
 * two of them can be compared by reference.
 */
namespace VALBETRA.Core.Handlers.Messaging
{
    /// <summary>
    ///     The socket notification types of the messenger, by the name the server sends
    /// </summary>
    public sealed class MessengerNotificationTypes
    {
        /// <summary>
        /// Each Name comes from nameof, so renaming a field here also changes the string it stands
        /// for, which must still match what the server sends.
        /// </summary>
        public static readonly MessengerNotificationTypes MessageDeleted = new(nameof(MessageDeleted));
        public static readonly MessengerNotificationTypes MessageEdited = new(nameof(MessageEdited));
        public static readonly MessengerNotificationTypes MessageLiked = new(nameof(MessageLiked));
        public static readonly MessengerNotificationTypes NewMessage = new(nameof(NewMessage));
        public static readonly MessengerNotificationTypes ChangeMessageStatus = new(nameof(ChangeMessageStatus));
        public static readonly MessengerNotificationTypes EditGroupNotificationSettings = new(nameof(EditGroupNotificationSettings));
        public static readonly MessengerNotificationTypes EditGroupSettings = new(nameof(EditGroupSettings));
        public static readonly MessengerNotificationTypes UserGroupDeleted = new(nameof(UserGroupDeleted));
        public static readonly MessengerNotificationTypes GroupDeleted = new(nameof(GroupDeleted));
        public static readonly MessengerNotificationTypes GroupAdded = new(nameof(GroupAdded));
        public static readonly MessengerNotificationTypes GroupMembersChanged = new(nameof(GroupMembersChanged));
        public static readonly MessengerNotificationTypes GroupAdminsChanged = new(nameof(GroupAdminsChanged));

        /// <summary>
        /// Private: no instance can be made outside the list above.
        /// </summary>
        private MessengerNotificationTypes(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
