using System;
using System.Collections.Generic;
using System.Linq;

namespace FenveTro.MVVM.Models.Nutrition.NutritionPlanWeeks
{
    /// <summary>
    /// One day of an eating plan: WeekNumber counts from 0, DayNumber from 1. The totals are the
    /// grams of the day's recipes, the eaten ones those of the recipes marked eaten.
    /// </summary>
    public class NutritionPlanDayItemModel
    {
        public int WeekNumber { get; set; }
        public int DayNumber { get; set; }
        public DateTime DayAsDate { get; set; }
        public List<NutritionPlanMealModel> Meals { get; set; }

        public decimal? TotalCalories => Recipes(false).Sum(r => r.Calories);
        public decimal? TotalProtein => Grams("Protein", false);
        public decimal? TotalFat => Grams("Fat", false);
        public decimal? TotalCarb => Grams("Carbohydrates", false);
        public decimal? EatenCalories => Recipes(true).Sum(r => r.Calories);
        public decimal? EatenProtein => Grams("Protein", true);
        public decimal? EatenFat => Grams("Fat", true);
        public decimal? EatenCarb => Grams("Carbohydrates", true);

        /// <summary>E.g. "Week 1 June 2, 2025"; also the day's text in file names.</summary>
        public string WeekAndDateString => $"Week {WeekNumber + 1} {DayAsDate:MMMM d, yyyy}";

        /// <summary>Marks the recipe eaten or not in every meal of the day that has it.</summary>
        public void UpdateEatenRecipe(long recipeId, bool hasEaten)
        {
            foreach (var recipe in Meals.SelectMany(m => m.Recipes).Where(r => r.Id == recipeId))
                recipe.HasEaten = hasEaten;
        }

        public override string ToString() => WeekAndDateString;

        private IEnumerable<NutritionPlanRecipeModel> Recipes(bool eatenOnly) =>
            (Meals ?? new List<NutritionPlanMealModel>()).SelectMany(m => m.Recipes).Where(r => !eatenOnly || r.HasEaten);

        private decimal Grams(string factName, bool eatenOnly) =>
            Recipes(eatenOnly).SelectMany(r => r.NutritionFacts ?? new List<NutritionFactModel>())
                .Where(f => f.NutritionFactName == factName).Sum(f => f.Value ?? 0);
    }
}
