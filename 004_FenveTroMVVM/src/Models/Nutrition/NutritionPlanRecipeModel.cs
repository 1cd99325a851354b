using System.Collections.Generic;
using FenveTro.MVVM.Models.Nutrition.NutritionPlanWeeks;

namespace FenveTro.MVVM.Models.Nutrition
{
    /// <summary>A recipe of a meal in the user's eating plan.</summary>
    public class NutritionPlanRecipeModel
    {
        public long Id { get; set; }
        public bool HasEaten { get; set; }
        public decimal Calories { get; set; }
        public List<NutritionFactModel> NutritionFacts { get; set; }
    }
}
