namespace VALBETRA.Core.Units.Messenger.Models
{
    /// <summary>
    /// A local conversation got its server id.
    /// </summary>
    public class UpdateConversation
    {
        public UpdateConversation(string currentConversationId, string newConversationId)
        {
            CurrentConversationId = currentConversationId;
            NewConversationId = newConversationId;
        }

        public string CurrentConversationId { get; }

        public string NewConversationId { get; }
    }
}
