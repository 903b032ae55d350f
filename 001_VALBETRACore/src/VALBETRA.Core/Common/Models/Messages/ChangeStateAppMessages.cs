/*
 * MvvmCross messenger message reporting whether the app has moved into the background, carried by
 * the InBackground flag.
 */
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.Common.Models.Messages
{
    public class ChangeStateAppMessages : MvxMessage
    {
        public bool InBackground { get; }

        public ChangeStateAppMessages(object sender, bool inBackground) : base(sender)
        {
            InBackground = inBackground;
        }
    }
}
