// Stand-in for MvvmCross's in-memory messenger (MvvmCross.Plugin.Messenger.MvxMessengerHub).
using System;
using System.Collections.Generic;
using System.Linq;

namespace MvvmCross.Plugin.Messenger
{
    /// <summary>
    /// Subscriptions are kept per message type; weak ones whose action was collected are dropped
    /// on the next publish.
    /// </summary>
    public class MvxMessengerHub : IMvxMessenger
    {
        private readonly object gate = new object();
        private readonly Dictionary<Type, Dictionary<Guid, Subscription>> subscriptions = new Dictionary<Type, Dictionary<Guid, Subscription>>();

        /// <summary>
        /// The tag argument is ignored in this stub, while MvvmCross keeps it so that subscriptions
        /// can be counted per tag.
        /// </summary>
        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null)
            where TMessage : MvxMessage
        {
            var id = Guid.NewGuid();
            lock (gate)
            {
                if (!subscriptions.TryGetValue(typeof(TMessage), out var byId))
                    subscriptions[typeof(TMessage)] = byId = new Dictionary<Guid, Subscription>();
                byId[id] = new Subscription(deliveryAction, reference);
            }
            return new MvxSubscriptionToken(id, () => Remove(typeof(TMessage), id), deliveryAction);
        }

        public MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null)
            where TMessage : MvxMessage
        {
            return Subscribe(deliveryAction, reference, tag);
        }

        public void Unsubscribe<TMessage>(MvxSubscriptionToken subscriptionId) where TMessage : MvxMessage
        {
            if (subscriptionId != null)
                Remove(typeof(TMessage), subscriptionId.Id);
        }

        public void Publish<TMessage>(TMessage message, bool isSticky = false) where TMessage : MvxMessage
        {
            Action<TMessage>[] actions;
            lock (gate)
            {
                if (!subscriptions.TryGetValue(typeof(TMessage), out var byId))
                    return;
                foreach (var dead in byId.Where(s => s.Value.Action == null).Select(s => s.Key).ToList())
                    byId.Remove(dead);
                actions = byId.Values.Select(s => s.Action as Action<TMessage>).Where(a => a != null).ToArray();
            }
            foreach (var action in actions)
                action(message);
        }

        private void Remove(Type messageType, Guid id)
        {
            lock (gate)
            {
                if (subscriptions.TryGetValue(messageType, out var byId))
                    byId.Remove(id);
            }
        }

        private sealed class Subscription
        {
            private readonly Delegate strong;
            private readonly WeakReference<Delegate> weak;

            public Subscription(Delegate action, MvxReference reference)
            {
                if (reference == MvxReference.Strong)
                    strong = action;
                else
                    weak = new WeakReference<Delegate>(action);
            }

            public Delegate Action => strong ?? (weak.TryGetTarget(out var action) ? action : null);
        }
    }
}
