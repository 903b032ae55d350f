/*
 * MvvmCross messenger message with no payload, carrying only its sender to subscribers.
 */
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.Units.Associations.Models.Messages
{
    public class ActivateDemoMessage : MvxMessage
    {
        public ActivateDemoMessage(object sender) : base(sender)
        {
        }
    }
}
