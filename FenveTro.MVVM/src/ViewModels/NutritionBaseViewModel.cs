using System.Net.Http;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Models;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>Base of the nutrition view models: likes, favourites and the older library's items. The calls block.</summary>
    public class NutritionBaseViewModel : BaseViewModel
    {
        /// <summary>Likes the recipe or takes the like back (a liked recipe is one of the user's favourites); HasException when it failed.</summary>
        public void HasLiked(int recipeId, bool hasLiked)
        {
            NutritionRequest<ToggleLikeNutritionModel>(HttpMethod.Put, "api/Recipes/ToggleLike",
                new ToggleLikeNutritionModel { RecipeId = recipeId, MarkedAsLiked = hasLiked }).Wait();
        }

        /// <summary>Adds the older library's item to the user's favourites or takes it out; HasException when it failed.</summary>
        public void ToggleFavorite(int nutritionId, bool markedAsFavorite)
        {
            NutritionRequest<ToggleFavoriteNutritionModel>(HttpMethod.Put, "api/Nutrition/ToggleFavorite",
                new ToggleFavoriteNutritionModel { NutritionId = nutritionId, MarkedAsFavorite = markedAsFavorite }).Wait();
        }

        /// <summary>
        /// Loads an item of the older library; null when it failed (HasException; the service
        /// refuses items the user's role may not open). The files of a downloaded item are its local
        /// ones.
        /// </summary>
        protected NutritionContentModel GetNutritionContent(int id)
        {
            var content = NutritionRequest<NutritionContentModel>(HttpMethod.Get, "api/Nutrition/GetDetails?id=" + id).Result;
            var row = content == null ? null : DBService?.GetItem<NutritionDownloadedContent>(c => c.RemoteId == id);
            if (row != null)
            {
                content.ImageUrl = row.ImageUrl;
                content.VideoUrl = row.VideoUrl;
                content.InstructionsUrl = row.InstructionsUrl;
                content.NutritionUrl = row.NutritionUrl;
            }
            return content;
        }
    }
}
