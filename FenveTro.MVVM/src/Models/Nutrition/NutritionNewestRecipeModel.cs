using System.Collections.Generic;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.ViewModels;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace FenveTro.MVVM.Models.Nutrition
{
    /// <summary>A recipe summary as api/Recipes/GetSummaries lists it; HasLiked is the user's like (a favourite).</summary>
    public class NutritionNewestRecipeModel : MvxNotifyPropertyChanged
    {
        private bool hasLiked;

        public int Id { get; set; }
        public string Name { get; set; }
        public string ThumbnailFullUrl { get; set; }
        public long MealTypeId { get; set; }
        public decimal Calories { get; set; }
        public List<long> TagIds { get; set; }

        public bool HasLiked
        {
            get => hasLiked;
            set => SetProperty(ref hasLiked, value);
        }

        /// <summary>Chooses this recipe in the swap list: publishes a SwapRecipeMessage with its Id.</summary>
        public IMvxCommand ChooseRecipeCommand => new MvxCommand(() => Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new SwapRecipeMessage(this, Id)));

        /// <summary>Opens the recipe's own screen (NutritionRecipeDetailViewModel) from a list's cell.</summary>
        public IMvxCommand ShowRecipeDetailCommand => new MvxCommand(() =>
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<NutritionRecipeDetailViewModel, object>(new { IdRecipe = Id }));
    }
}
