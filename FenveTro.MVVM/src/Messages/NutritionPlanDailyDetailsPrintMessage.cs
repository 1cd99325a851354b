/*
 * Messenger message that carries nothing but its sender; subscribers act on its type.
 */
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    public class NutritionPlanDailyDetailsPrintMessage : MvxMessage
    {
        public NutritionPlanDailyDetailsPrintMessage(object sender)
          : base(sender)
        {
        }
    }
}
