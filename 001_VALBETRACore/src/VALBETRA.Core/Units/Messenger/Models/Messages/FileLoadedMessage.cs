/*
 * MvvmCross messenger message that FilePayload publishes after a successful download, pairing the
 * server link with the local file path.
 */
using MvvmCross.Plugin.Messenger;

namespace VALBETRA.Core.Units.Messenger.Models.Messages
{
    public class FileLoadedMessage : MvxMessage
    {
        public string FileLink { get; }

        public string LocalFileUrl { get; }

        public FileLoadedMessage(object sender, string fileLink, string localFileUrl) : base(sender)
        {
            FileLink = fileLink;
            LocalFileUrl = localFileUrl;
        }
    }
}
