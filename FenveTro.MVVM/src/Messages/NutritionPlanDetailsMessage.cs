/*
 * Messenger message that carries one nutrition plan id, stored in NutritionPlanID for subscribers
 * of this type.
 */
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    public class NutritionPlanDetailsMessage : MvxMessage
    {
        public NutritionPlanDetailsMessage(object sender, int nutritionPlanId)
          : base(sender)
        {
            NutritionPlanID = nutritionPlanId;
        }

        public int NutritionPlanID { get; set; }
    }
}
