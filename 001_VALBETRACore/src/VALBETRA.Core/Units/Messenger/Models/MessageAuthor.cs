namespace VALBETRA.Core.Units.Messenger.Models
{
    /// <summary>
    /// The author of a message that the user interacts with.
    /// </summary>
    public class MessageAuthor
    {
        public string Id { get; set; }

        public string UserName { get; set; }

        public string Line2 { get; set; }
    }
}
