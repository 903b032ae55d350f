/*
 * MvvmCross messenger message that carries the MessageAuthor picked for an interaction.
 */
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.Units.Messenger.Models.Messages
{
    public class InteractWithMemberMessage : MvxMessage
    {
        public MessageAuthor Author { get; }

        public InteractWithMemberMessage(object sender, MessageAuthor author) : base(sender)
        {
            Author = author;
        }
    }
}
