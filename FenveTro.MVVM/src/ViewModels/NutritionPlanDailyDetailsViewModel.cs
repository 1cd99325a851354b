using System.Linq;
using System.Net.Http;
using FenveTro.MVVM.Models.Nutrition.NutritionPlanWeeks;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// One day of the user's plan (WeekRound from 0 and DayNumber from 1 as navigation
    /// parameters) with its meals; the recipes' cells mark them eaten and swap them. The service
    /// calls block.
    /// </summary>
    public class NutritionPlanDailyDetailsViewModel : NutritionBaseViewModel
    {
        private NutritionPlanDailyDetailsModel dailyModel;
        private NutritionPlanMealModel currentMeal;

        public int WeekNumber { get; set; }
        public int DayNumber { get; set; } = 1;

        public NutritionPlanDailyDetailsModel DailyModel
        {
            get => dailyModel;
            set => SetProperty(ref dailyModel, value);
        }

        /// <summary>The meal of the current tab; null when the day has no meal of its type.</summary>
        public NutritionPlanMealModel CurrentMeal
        {
            get => currentMeal;
            set => SetProperty(ref currentMeal, value);
        }

        public override void Prepare(object parameter)
        {
            base.Prepare(parameter);
            if (dictionaryParams.TryGetValue("WeekRound", out var week))
                WeekNumber = int.Parse(week);
            if (dictionaryParams.TryGetValue("DayNumber", out var day))
                DayNumber = int.Parse(day);
        }

        /// <summary>Loads the day from the service into DailyModel; HasException when it failed (DailyModel is kept).</summary>
        public void GetDailyDetails()
        {
            var model = NutritionRequest<NutritionPlanDailyDetailsModel>(HttpMethod.Get,
                $"api/UserEatingPlan/GetDailyDetails?weekNumber={WeekNumber}&dayNumber={DayNumber}").Result;
            if (!HasException)
                DailyModel = model;
        }

        /// <summary>Shows the day's meal of the meal type (1 breakfast ... 5 afternoon snack).</summary>
        public void SwitchToMeal(int mealTypeId)
        {
            CurrentMeal = DailyModel?.Day.Meals.FirstOrDefault(m => m.MealTypeId == mealTypeId);
        }

        /// <summary>The day's meals as a PDF document; null when it failed (HasException).</summary>
        public byte[] GetDailyDetailsPdf()
        {
            return NutritionRequest<byte[]>(HttpMethod.Get,
                $"api/UserEatingPlan/GetDailyDetailsPdf?weekNumber={WeekNumber}&dayNumber={DayNumber}").Result;
        }
    }
}
