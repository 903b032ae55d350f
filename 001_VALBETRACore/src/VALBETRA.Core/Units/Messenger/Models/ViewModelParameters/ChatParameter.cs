namespace VALBETRA.Core.Units.Messenger.Models.ViewModelParameters
{
    /// <summary>
    /// Opens a chat: by its conversation, or by the member to write to when no conversation exists yet.
    /// </summary>
    public class ChatParameter
    {
        public string ConversationId { get; set; }

        public string MemberId { get; set; }

        /// <summary>
        /// Closing the chat returns to the main screen rather than to the screen that opened it.
        /// </summary>
        public bool IsNavigationToMain { get; set; }
    }
}
