namespace VALBETRA.Core.Units.Messenger.Models
{
    /// <summary>
    /// The members of the opened group changed.
    /// </summary>
    public class ConversationMembersChanged
    {
        public string ConversationId { get; set; }

        /// <summary>
        /// Whether the own user is still a member; null when the change did not concern him.
        /// </summary>
        public bool? Active { get; set; }

        public int MembersCount { get; set; }
    }
}
