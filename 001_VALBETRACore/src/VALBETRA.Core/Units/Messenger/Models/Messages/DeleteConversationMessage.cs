/*
 * MvvmCross messenger message that carries the id of a conversation to delete.
 */
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.Units.Messenger.Models.Messages
{
    public class DeleteConversationMessage : MvxMessage
    {
        public string ConversationId { get; }

        public DeleteConversationMessage(object sender, string conversationId) : base(sender)
        {
            ConversationId = conversationId;
        }
    }
}
