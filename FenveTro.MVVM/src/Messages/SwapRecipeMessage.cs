using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    public class SwapRecipeMessage : MvxMessage
    {
        /// <summary>
        /// Carries the id of the recipe chosen to go into the plan.
        /// </summary>
        public SwapRecipeMessage(object sender, int recipeId)
          : base(sender)
        {
            this.recipeId = recipeId;
        }

        public int recipeId { get; set; }
    }
}
