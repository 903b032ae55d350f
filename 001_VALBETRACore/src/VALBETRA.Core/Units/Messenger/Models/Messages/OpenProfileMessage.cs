/*
 * MvvmCross messenger message that carries the id of a profile to open.
 */
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.Units.Messenger.Models.Messages
{
    public class OpenProfileMessage : MvxMessage
    {
        public string ProfileId { get; }

        public OpenProfileMessage(object sender, string profileId) : base(sender)
        {
            ProfileId = profileId;
        }
    }
}
