using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using FenveTro.MVVM.Models.Nutrition;
using MvvmCross.Commands;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// The eating plans to choose from. Choosing one starts it for the user (the service allows
    /// that to subscribers only) and opens its dashboard in place of this screen.
    /// </summary>
    public class NutritionPlanSelectionViewModel : NutritionBaseViewModel
    {
        private List<NutritionPlanModel> plans = new List<NutritionPlanModel>();

        public NutritionPlanSelectionViewModel()
        {
            SelectPlanCommand = new MvxCommand<NutritionPlanModel>(async plan => await SelectPlan(plan));
        }

        public List<NutritionPlanModel> Plans
        {
            get => plans;
            set => SetProperty(ref plans, value);
        }

        /// <summary>Starts the plan given as parameter (SelectPlan).</summary>
        public IMvxCommand SelectPlanCommand { get; }

        /// <summary>Loads the plans into Plans; HasException when it failed (Plans is kept).</summary>
        public async Task GetSummaries()
        {
            var summaries = await NutritionRequest<List<NutritionPlanModel>>(HttpMethod.Get, "api/EatingPlan/GetSummaries");
            if (!HasException)
                Plans = summaries ?? new List<NutritionPlanModel>();
        }

        /// <summary>
        /// Starts the plan for the user, loads it and the meal types into SessionContext, opens the
        /// dashboard and closes this screen; a refusal or failure sets HasException and stays here.
        /// </summary>
        public async Task SelectPlan(NutritionPlanModel plan)
        {
            await NutritionRequest<object>(HttpMethod.Post, "api/UserEatingPlan/Start", new { EatingPlanId = plan.Id });
            if (HasException)
                return;
            await Task.Run(GetNutritionMealTypes);
            if (HasException || await Task.Run(GetUserCurrentNutritionPlan) == null)
                return;
            await NavigationService.Navigate<NutritionDashboardViewModel>();
            await NavigationService.PopAndClose();
        }
    }
}
