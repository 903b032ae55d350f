// Replacement of the MvvmCross package (Messenger plugin), written for this project.
using System;

namespace MvvmCross.Plugin.Messenger
{
    public interface IMvxMessenger
    {
        /// <summary>Delivers on the publisher's thread, during Publish.</summary>
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak)
            where TMessage : MvxMessage;

        void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;
    }
}
