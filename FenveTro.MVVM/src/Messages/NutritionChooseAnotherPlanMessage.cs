/*
 * Messenger message with no payload; subscribers react only to its type and sender.
 */
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    public class NutritionChooseAnotherPlanMessage : MvxMessage
    {
        public NutritionChooseAnotherPlanMessage(object sender)
          : base(sender)
        {
        }
    }
}
