/*
 * Messenger message that wraps a NutritionDailyDetailsMessageModel, a plain pair of week and day
 * numbers, so subscribers get both numbers in one object. The reference is stored as passed, so a
 * null model reaches subscribers unchanged.
 */
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    public class NutritionPlanDailyDetailsMessage : MvxMessage
    {
        public NutritionDailyDetailsMessageModel MessageModel { get; set; }
        public NutritionPlanDailyDetailsMessage(object sender, NutritionDailyDetailsMessageModel model)
          : base(sender)
        {
            this.MessageModel = model;
        }
    }

    public class NutritionDailyDetailsMessageModel
    {
        public int Week { get; set; }
        public int Day { get; set; }
    }
}
