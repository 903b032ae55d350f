using VALBETRA.Core.Units.Messenger.Enums;

namespace VALBETRA.Core.Units.Messenger.Models
{
    /// <summary>
    /// A message status set while offline, kept in the settings until it is sent to the server.
    /// </summary>
    public class OfflineMessageStatus
    {
        public string ConversationId { get; set; }

        public string MessageId { get; set; }

        public long MessageIndex { get; set; }

        public MessageStatus Status { get; set; }
    }
}
