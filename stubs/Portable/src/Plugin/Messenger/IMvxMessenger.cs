// Stand-in for MvvmCross's Messenger contract (MvvmCross.Plugin.Messenger.IMvxMessenger).
using System;

namespace MvvmCross.Plugin.Messenger
{
    public interface IMvxMessenger
    {
        /// <summary>
        /// Delivers every published TMessage to the action until the token is disposed or
        /// unsubscribed. A weak subscription also ends once nothing holds the token.
        /// </summary>
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null)
            where TMessage : MvxMessage;

        /// <summary>As Subscribe; there is no UI thread here, so delivery happens on the publishing thread.</summary>
        MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null)
            where TMessage : MvxMessage;

        void Unsubscribe<TMessage>(MvxSubscriptionToken subscriptionId) where TMessage : MvxMessage;

        /// <summary>Calls every live subscriber of TMessage before returning. isSticky is accepted and not kept.</summary>
        void Publish<TMessage>(TMessage message, bool isSticky = false) where TMessage : MvxMessage;
    }
}
