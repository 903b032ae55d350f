/*
 * MvvmCross message that carries a PublicationFilePOCO from a sender. Unlike the comment messages,
 * File has a public setter and can be replaced after construction.
 */
using VALBETRA.Core.Units.Publications.Models.POCO;
using MvvmCross.Plugin.Messenger;
namespace VALBETRA.Core.Units.Publications.Models.Messages
{
    public class DeleteFileMessage : MvxMessage
    {
        public PublicationFilePOCO File { get; set; }

        public DeleteFileMessage(
            object sender,
            PublicationFilePOCO file)
            : base(sender)
        {
            File = file;
        }
    }
}
