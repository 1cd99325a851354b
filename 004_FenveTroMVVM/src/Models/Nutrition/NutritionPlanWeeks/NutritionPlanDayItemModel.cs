using System;
using System.Collections.Generic;
using System.Linq;

namespace FenveTro.MVVM.Models.Nutrition.NutritionPlanWeeks
{
    /// <summary>One day of an eating plan: WeekNumber counts from 0, DayNumber from 1.</summary>
    public class NutritionPlanDayItemModel
    {
        public int WeekNumber { get; set; }
        public int DayNumber { get; set; }
        public DateTime DayAsDate { get; set; }
        public List<NutritionPlanMealModel> Meals { get; set; }

        /// <summary>Marks the recipe eaten or not in every meal of the day that has it.</summary>
        public void UpdateEatenRecipe(long recipeId, bool hasEaten)
        {
            foreach (var recipe in Meals.SelectMany(m => m.Recipes).Where(r => r.Id == recipeId))
                recipe.HasEaten = hasEaten;
        }
    }
}
