using System.Collections.Generic;

namespace FenveTro.MVVM.Models.Nutrition.NutritionPlanWeeks
{
    /// <summary>One week of an eating plan; Days[0] is day number 1.</summary>
    public class NutritionPlanWeekModel
    {
        public List<NutritionPlanDayItemModel> Days { get; set; }
    }
}
