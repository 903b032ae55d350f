namespace VALBETRA.Core.Handlers.Associations.Meetings
{
    /// <summary>
    ///     The socket notification types of the meetings, by the name the server sends
    /// </summary>
    public sealed class MeetingNotificationTypes
    {
        public static readonly MeetingNotificationTypes MeetingUpdated = new(nameof(MeetingUpdated));
        public static readonly MeetingNotificationTypes MeetingDeleted = new(nameof(MeetingDeleted));
        public static readonly MeetingNotificationTypes ParticipantsUpdated = new(nameof(ParticipantsUpdated));

        private MeetingNotificationTypes(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
