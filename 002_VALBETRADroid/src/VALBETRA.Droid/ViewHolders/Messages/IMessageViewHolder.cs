using VALBETRA.Core.Units.Messenger.Models.POCO;

namespace VALBETRA.Droid.ViewHolders.Messages
{
    /// <summary>
    /// A chat row that the chat's list fills with its message and clears when the row is recycled.
    /// </summary>
    public interface IMessageViewHolder
    {
        void Bind(MessagePOCO message);

        void ClearImages();
    }
}
