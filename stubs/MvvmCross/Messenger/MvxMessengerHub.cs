// Replacement of the MvvmCross package (Messenger plugin), written for this project: delivers each
// published message to the live subscribers of its exact type.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MvvmCross.Plugin.Messenger
{
    public class MvxMessengerHub : IMvxMessenger
    {
        private readonly object _lock = new object();
        private readonly Dictionary<Guid, Subscription> _subscriptions = new Dictionary<Guid, Subscription>();

        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak)
            where TMessage : MvxMessage
        {
            if (deliveryAction == null)
            {
                throw new ArgumentNullException(nameof(deliveryAction));
            }
            // The reference argument is ignored, so every action is held weakly here, while in
            // MvvmCross MvxReference.Strong keeps the action strongly referenced.
            var weak = new WeakReference<Action<TMessage>>(deliveryAction);
            var subscription = new Subscription(typeof(TMessage), message =>
            {
                if (!weak.TryGetTarget(out var action))
                {
                    return false;
                }
                action((TMessage)message);
                return true;
            });
            lock (_lock)
            {
                _subscriptions[subscription.Id] = subscription;
            }
            return new MvxSubscriptionToken(() => Remove(subscription.Id), deliveryAction);
        }

        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }
            List<Subscription> targets;
            lock (_lock)
            {
                targets = _subscriptions.Values.Where(s => s.MessageType == message.GetType()).ToList();
            }
            foreach (var subscription in targets)
            {
                if (!subscription.TryDeliver(message))
                {
                    Remove(subscription.Id);
                }
            }
        }

        private void Remove(Guid id)
        {
            lock (_lock)
            {
                _subscriptions.Remove(id);
            }
        }

        private sealed class Subscription
        {
            private readonly Func<object, bool> _invoke;

            public Subscription(Type messageType, Func<object, bool> invoke)
            {
                MessageType = messageType;
                _invoke = invoke;
            }

            public Guid Id { get; } = Guid.NewGuid();

            public Type MessageType { get; }

            /// <summary>False once a weakly held action has been collected.</summary>
            public bool TryDeliver(MvxMessage message) => _invoke(message);
        }
    }
}
