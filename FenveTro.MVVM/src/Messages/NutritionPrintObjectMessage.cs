/*
 * Messenger message with no payload; subscribers react only to its type and sender.
 */
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    public class NutritionPrintObjectMessage : MvxMessage
    {
        public NutritionPrintObjectMessage(object sender)
          : base(sender)
        {
        }

}
}
