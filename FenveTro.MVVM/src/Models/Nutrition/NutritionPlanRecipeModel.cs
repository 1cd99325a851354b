using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Models.Nutrition.NutritionPlanWeeks;
using FenveTro.MVVM.ViewModels;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.Models.Nutrition
{
    /// <summary>A recipe of a meal in the user's eating plan, with its eaten mark and the commands of its cell.</summary>
    public class NutritionPlanRecipeModel : MealRecipeModel
    {
        private bool hasEaten;

        public int RecipeId { get; set; }
        public string Name { get; set; }
        public string ThumbnailFullUrl { get; set; }
        public decimal Calories { get; set; }
        public List<NutritionFactModel> NutritionFacts { get; set; }

        public bool HasEaten
        {
            get => hasEaten;
            set => SetProperty(ref hasEaten, value);
        }

        /// <summary>Marks the recipe eaten, or not eaten when it is (SetHasEaten).</summary>
        public IMvxCommand HasEatenCommand => new MvxCommand(async () => await SetHasEaten(!HasEaten));

        /// <summary>Opens the recipes that may take this one's place (SwapRecipeViewModel, with this slot as eatingPlanId).</summary>
        public IMvxCommand SwapRecipeCommand => new MvxCommand(() => NavigationService.Navigate<SwapRecipeViewModel, object>(new { eatingPlanId = Id }));

        /// <summary>
        /// Stores the eaten mark on the service. A HasEatenMessage from this recipe goes out before
        /// the call and a finished one after it, with HasException and the mark; the screens then
        /// mark the recipe in their day.
        /// </summary>
        public async Task SetHasEaten(bool eaten)
        {
            var messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            messenger.Publish(new HasEatenMessage(this));
            await NutritionRequest<object>(HttpMethod.Put, "api/UserEatingPlan/UpdateHasEaten", new BiModel<long, bool>(Id, eaten));
            messenger.Publish(new HasEatenMessage(this, true, HasException, eaten, this));
        }
    }
}
