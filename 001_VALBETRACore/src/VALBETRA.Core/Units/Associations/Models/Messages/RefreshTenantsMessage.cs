/*
 * Payload-free messenger message; subscribers receive only the sender reference.
 */
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.Units.Associations.Models.Messages
{
    public class RefreshTenantsMessage : MvxMessage
    {
        public RefreshTenantsMessage(object sender) : base(sender) { }
    }
}
