using System.Collections.Generic;

namespace FenveTro.MVVM.Models.Nutrition.NutritionPlanWeeks
{
    /// <summary>One week of an eating plan (WeekNumber from 0); Days[0] is day number 1.</summary>
    public class NutritionPlanWeekModel
    {
        public int WeekNumber { get; set; }
        public List<NutritionPlanDayItemModel> Days { get; set; }
    }
}
