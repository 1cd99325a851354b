/*
 * Messenger message that carries three flags (finished, exception, eaten), a
 * NutritionPlanRecipeModel and an untyped UI button object. Every argument except the sender is
 * optional, so new HasEatenMessage(this) carries all three flags as false and both references as
 * null.
 */
using FenveTro.MVVM.Models.Nutrition;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    public class HasEatenMessage : MvxMessage
    {
        public HasEatenMessage(object sender, bool isFinished = false, bool HasException = false, bool HasEaten = false, NutritionPlanRecipeModel model = null,object uiButton = null)
          : base(sender)
        {
            this.HasException = HasException;
            this.isFinished = isFinished;
            this.HasEaten = HasEaten;
            this.model = model;
            this.uiButton = uiButton;
    }

    public bool isFinished { get; set; }
        public bool HasException { get; set; }
        public bool HasEaten { get; set; }
        public object uiButton { get; set; }
        public NutritionPlanRecipeModel model { get; set; }
    }
}
