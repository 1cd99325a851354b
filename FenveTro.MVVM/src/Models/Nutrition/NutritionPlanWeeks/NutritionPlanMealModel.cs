using System.Collections.Generic;
using System.Linq;

namespace FenveTro.MVVM.Models.Nutrition.NutritionPlanWeeks
{
    /// <summary>
    /// One meal of a plan day. The percents are the shares of the meal's calories that its fat,
    /// protein and carbohydrates give (0 for a meal without calories).
    /// </summary>
    public class NutritionPlanMealModel
    {
        public long MealTypeId { get; set; }
        public string MealTypeName { get; set; }
        public List<NutritionPlanRecipeModel> Recipes { get; set; }

        public decimal? CalorieFatPercent => Percent("Fat");
        public decimal? CalorieProteinPercent => Percent("Protein");
        public decimal? CalorieCarbPercent => Percent("Carbohydrates");

        private decimal Percent(string factName)
        {
            var calories = Recipes.Sum(r => r.Calories);
            var factCalories = Recipes.SelectMany(r => r.NutritionFacts ?? new List<NutritionFactModel>())
                .Where(f => f.NutritionFactName == factName).Sum(f => f.ValueAsCalories ?? 0);
            return calories == 0 ? 0 : factCalories * 100 / calories;
        }
    }
}
