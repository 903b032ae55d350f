/*
 * MvvmCross messenger message handing an ImageData payload to subscribers through a public,
 * writable field.
 */
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.Common.Models.Messages
{
    public class ImageLoadedMessage : MvxMessage
    {
        public ImageData ImageData;

        public ImageLoadedMessage(object sender, ImageData imageData) : base(sender)
        {
            ImageData = imageData;
        }
    }
}
