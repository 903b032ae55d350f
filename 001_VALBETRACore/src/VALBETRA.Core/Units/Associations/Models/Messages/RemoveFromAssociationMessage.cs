/*
 * Payload-free messenger message; subscribers receive only the sender reference.
 */
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.Units.Associations.Models.Messages
{
    public class RemoveFromAssociationMessage : MvxMessage
    {
        public RemoveFromAssociationMessage(object sender) : base(sender) { }
    }
}
