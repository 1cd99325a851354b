using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using FenveTro.MVVM.Models.Nutrition;
using FenveTro.MVVM.Models.Nutrition.NutritionPlanWeeks;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// The dashboard of SessionContext.UserCurrentNutritionPlan: one day of it at a time (today's
    /// first), the newest recipe and the day's PDF. The service calls block.
    /// </summary>
    public class NutritionDashboardViewModel : NutritionBaseViewModel
    {
        private string eatingPlanName;
        private NutritionPlanDayItemModel currentDay;
        private NutritionNewestRecipeModel newestRecipe;

        public string EatingPlanName
        {
            get => eatingPlanName;
            set => SetProperty(ref eatingPlanName, value);
        }

        /// <summary>Every day of the plan in order.</summary>
        public List<NutritionPlanDayItemModel> AllDaysPlan { get; private set; } = new List<NutritionPlanDayItemModel>();

        public int CurrentDayIndex { get; private set; }

        public NutritionPlanDayItemModel CurrentDay
        {
            get => currentDay;
            set => SetProperty(ref currentDay, value);
        }

        public NutritionNewestRecipeModel NewestRecipe
        {
            get => newestRecipe;
            set => SetProperty(ref newestRecipe, value);
        }

        /// <summary>Takes the days of the session's plan and starts at today (the first or last day outside the plan).</summary>
        public override void Prepare()
        {
            var plan = SessionContext.UserCurrentNutritionPlan;
            EatingPlanName = plan?.EatingPlanName;
            AllDaysPlan = plan?.Weeks.SelectMany(w => w.Days).ToList() ?? new List<NutritionPlanDayItemModel>();
            var today = AllDaysPlan.FindIndex(d => d.DayAsDate.Date == DateTime.Today);
            SwitchToDay(today >= 0 ? today : AllDaysPlan.Count > 0 && AllDaysPlan[0].DayAsDate.Date > DateTime.Today ? 0 : AllDaysPlan.Count - 1);
        }

        /// <summary>Shows the plan's day at the index (kept within the plan).</summary>
        public void SwitchToDay(int index)
        {
            CurrentDayIndex = Math.Max(0, Math.Min(index, AllDaysPlan.Count - 1));
            CurrentDay = AllDaysPlan.Count > 0 ? AllDaysPlan[CurrentDayIndex] : null;
        }

        /// <summary>Loads the newest recipe into NewestRecipe; HasException when it failed.</summary>
        public void GetNewestRecipe()
        {
            var recipe = NutritionRequest<NutritionNewestRecipeModel>(HttpMethod.Get, "api/Recipes/GetNewest").Result;
            if (!HasException)
                NewestRecipe = recipe;
        }

        /// <summary>The current day's meals as a PDF document; null when it failed (HasException).</summary>
        public byte[] GetDailyDetailsPdf()
        {
            return NutritionRequest<byte[]>(HttpMethod.Get,
                $"api/UserEatingPlan/GetDailyDetailsPdf?weekNumber={CurrentDay?.WeekNumber}&dayNumber={CurrentDay?.DayNumber}").Result;
        }
    }
}
