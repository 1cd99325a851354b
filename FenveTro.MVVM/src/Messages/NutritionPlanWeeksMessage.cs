/*
 * Messenger message with no payload; only its type and sender reach subscribers.
 */
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    public class NutritionPlanWeeksMessage : MvxMessage
    {
        public NutritionPlanWeeksMessage(object sender)
          : base(sender)
        {
        }
    }
}
