/*
 * Messenger message that passes one NutritionPlanRecipeModel from the sender to subscribers
 * through Model, stored as given.
 */
using FenveTro.MVVM.Models.Nutrition;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    public class OpenRecipeSummaryViewMesage : MvxMessage
    {
        public OpenRecipeSummaryViewMesage(object sender, NutritionPlanRecipeModel model)
          : base(sender)
        {
            Model = model;
        }

        public NutritionPlanRecipeModel Model { get; set; }
    }
}
