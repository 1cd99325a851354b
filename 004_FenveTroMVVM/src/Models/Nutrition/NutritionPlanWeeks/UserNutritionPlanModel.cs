using System.Collections.Generic;

namespace FenveTro.MVVM.Models.Nutrition.NutritionPlanWeeks
{
    /// <summary>The user's current eating plan; Weeks is indexed from 0.</summary>
    public class UserNutritionPlanModel
    {
        public List<NutritionPlanWeekModel> Weeks { get; set; }
    }
}
