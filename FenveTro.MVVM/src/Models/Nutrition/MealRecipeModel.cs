using FenveTro.MVVM.ViewModels;

namespace FenveTro.MVVM.Models.Nutrition
{
    /// <summary>
    /// A recipe in a meal of the user's plan. Id is the meal slot's id in the user's plan, which
    /// eaten marks and swaps name.
    /// </summary>
    public class MealRecipeModel : NutritionBaseViewModel
    {
        public long Id { get; set; }
    }
}
