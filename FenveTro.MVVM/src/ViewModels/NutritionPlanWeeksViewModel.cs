using System.Collections.Generic;
using FenveTro.MVVM.Models.Nutrition.NutritionPlanWeeks;
using MvvmCross.Commands;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>The weeks and days of SessionContext.UserCurrentNutritionPlan; a day opens its details.</summary>
    public class NutritionPlanWeeksViewModel : NutritionBaseViewModel
    {
        public NutritionPlanWeeksViewModel()
        {
            ShowDayCommand = new MvxCommand<NutritionPlanDayItemModel>(day =>
                NavigationService.Navigate<NutritionPlanDailyDetailsViewModel, object>(new { WeekRound = day.WeekNumber, day.DayNumber }));
        }

        public string EatingPlanName => SessionContext.UserCurrentNutritionPlan?.EatingPlanName;

        public List<NutritionPlanWeekModel> Weeks => SessionContext.UserCurrentNutritionPlan?.Weeks ?? new List<NutritionPlanWeekModel>();

        /// <summary>Opens the details of the day given as parameter.</summary>
        public IMvxCommand ShowDayCommand { get; }
    }
}
