using System;
using System.Collections.Generic;

namespace FenveTro.MVVM.Models.Nutrition.NutritionPlanWeeks
{
    /// <summary>
    /// The user's current eating plan; Weeks is indexed from 0. IsCompleted once its last day is
    /// past.
    /// </summary>
    public class UserNutritionPlanModel
    {
        public long Id { get; set; }
        public long EatingPlanId { get; set; }
        public string EatingPlanName { get; set; }
        public DateTime StartDate { get; set; }
        public bool IsCompleted { get; set; }
        public List<NutritionPlanWeekModel> Weeks { get; set; }
    }
}
