// Stand-in for MvvmCross's Messenger subscription token (MvvmCross.Plugin.Messenger.MvxSubscriptionToken).
using System;

namespace MvvmCross.Plugin.Messenger
{
    /// <summary>
    /// Disposing the token ends the subscription. The token holds the subscribed action, so a weak
    /// subscription stays alive exactly as long as its token does.
    /// </summary>
    public sealed class MvxSubscriptionToken : IDisposable
    {
        private readonly Action unsubscribe;

        internal MvxSubscriptionToken(Guid id, Action unsubscribe, Delegate deliveryAction)
        {
            Id = id;
            this.unsubscribe = unsubscribe;
            DeliveryAction = deliveryAction;
        }

        internal Guid Id { get; }

        internal Delegate DeliveryAction { get; }

        public void Dispose()
        {
            unsubscribe();
        }
    }
}
