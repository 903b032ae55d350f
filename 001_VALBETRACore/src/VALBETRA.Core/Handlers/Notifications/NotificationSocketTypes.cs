namespace VALBETRA.Core.Handlers.Notifications
{
    /// <summary>
    ///     The socket notification types of the notifications unit, by the name the server sends
    /// </summary>
    public sealed class NotificationSocketTypes
    {
        public static readonly NotificationSocketTypes NotificationAdded = new(nameof(NotificationAdded));
        public static readonly NotificationSocketTypes NotificationUpdated = new(nameof(NotificationUpdated));
        public static readonly NotificationSocketTypes NotificationDeleted = new(nameof(NotificationDeleted));

        private NotificationSocketTypes(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
