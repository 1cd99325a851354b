using System.Collections.Generic;

namespace FenveTro.MVVM.Models.Nutrition.NutritionPlanWeeks
{
    /// <summary>One meal of a plan day.</summary>
    public class NutritionPlanMealModel
    {
        public List<NutritionPlanRecipeModel> Recipes { get; set; }
    }
}
