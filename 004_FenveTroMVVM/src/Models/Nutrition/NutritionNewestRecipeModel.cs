namespace FenveTro.MVVM.Models.Nutrition
{
    /// <summary>A recipe summary as api/Recipes/GetSummaries lists it.</summary>
    public class NutritionNewestRecipeModel
    {
    }
}
