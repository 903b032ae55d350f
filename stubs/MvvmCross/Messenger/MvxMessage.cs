// Replacement of the MvvmCross package (Messenger plugin), written for this project: the base of every message.
namespace MvvmCross.Plugin.Messenger
{
    public abstract class MvxMessage
    {
        protected MvxMessage(object sender)
        {
            // A null sender is stored here as it is, while MvvmCross throws ArgumentNullException
            // for it.
            Sender = sender;
        }

        public object Sender { get; }
    }
}
