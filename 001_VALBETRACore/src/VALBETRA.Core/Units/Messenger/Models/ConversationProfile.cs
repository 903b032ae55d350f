namespace VALBETRA.Core.Units.Messenger.Models
{
    /// <summary>
    /// A conversation member as the messages show it.
    /// </summary>
    public class ConversationProfile
    {
        public string Id { get; set; }

        public string Firstname { get; set; }

        public string Lastname { get; set; }

        public string PaternalName { get; set; }

        public string Photo { get; set; }

        public string Line2 { get; set; }
    }
}
