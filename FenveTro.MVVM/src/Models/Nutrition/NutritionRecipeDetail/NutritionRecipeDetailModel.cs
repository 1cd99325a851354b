/*
 * Holds one recipe's full detail for a screen to bind to; only HasLiked raises change notices, so
 * a view sees later changes to the like but not to the other properties once bound.
 */
using System.Collections.Generic;
using MvvmCross.ViewModels;

namespace FenveTro.MVVM.Models.Nutrition.NutritionRecipeDetail
{
    /// <summary>A recipe with its ingredients, steps, nutrition facts and tags; HasLiked is the user's like.</summary>
    public class NutritionRecipeDetailModel : MvxNotifyPropertyChanged
    {
        private bool hasLiked;

        public int Id { get; set; }
        public string Name { get; set; }
        public string ThumbnailFullUrl { get; set; }
        public long MealTypeId { get; set; }
        public decimal Calories { get; set; }
        public List<string> Ingredients { get; set; }
        public List<RecipeStepsModel> Steps { get; set; }
        public List<RecipeNutritionFacts> NutritionFacts { get; set; }
        public List<RecipeTagModel> Tags { get; set; }

        public bool HasLiked
        {
            get => hasLiked;
            // SetProperty raises PropertyChanged only when the new value differs from the stored
            // one.
            set => SetProperty(ref hasLiked, value);
        }
    }
}
