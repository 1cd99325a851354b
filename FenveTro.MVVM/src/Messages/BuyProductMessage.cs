/*
 * Messenger message that hands one FetchedProduct from the publishing sender to subscribers
 * through the settable ProductToBuy property.
 */
using FenveTro.MVVM.Models;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    public class BuyProductMessage : MvxMessage
    {
        public BuyProductMessage(object sender, FetchedProduct productToBuy)
          : base(sender)
        {
            ProductToBuy = productToBuy;
        }

        public FetchedProduct ProductToBuy { get; set; }
    }
}
