/*
 * Messenger message that carries one recipe id, stored in RecipeId, which can still be set after
 * construction.
 */
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Messages
{
    public class NutritionRecipeDetailMessage : MvxMessage
    {
        public int RecipeId { get; set; }
        public NutritionRecipeDetailMessage(object sender, int recipeId)
          : base(sender)
        {
            RecipeId = recipeId;
        }
    }
}
