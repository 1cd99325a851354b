using MvvmCross.ViewModels;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>A recipe opened from a dashboard tile with the recipe's id as the navigation parameter.</summary>
    public class NutritionRecipeSummaryViewModel : NutritionRecipeDetailViewModel, IMvxViewModel<int>
    {
        public void Prepare(int recipeId)
        {
            RecipeId = recipeId;
        }
    }
}
