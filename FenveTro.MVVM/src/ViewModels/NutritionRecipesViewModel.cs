using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Models.Nutrition;
using MvvmCross;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// All recipes or the user's favourites (liked ones), filtered by the selected Tags and
    /// searched by name. The service is asked once: AllRecipes caches every recipe, the
    /// "FromCache" methods filter it, the others reload it first (they block). Opened with
    /// allRecipes (false: the favourites tab).
    /// </summary>
    public class NutritionRecipesViewModel : NutritionBaseViewModel
    {
        private List<NutritionNewestRecipeModel> nutritionNewestRecipeModels = new List<NutritionNewestRecipeModel>();
        private readonly MvxSubscriptionToken likedToken;

        public NutritionRecipesViewModel()
        {
            // A like given on the recipe's own screen marks the cached copy, so lists from the cache show it.
            likedToken = Mvx.IoCProvider.Resolve<IMvxMessenger>().Subscribe<HasLikedMessage>(m =>
            {
                if (m.isFinished && !m.HasException && m.Sender is NutritionRecipeDetailViewModel detail)
                    AllRecipes?.Where(r => r.Id == detail.RecipeId).ToList().ForEach(r => r.HasLiked = m.HasLiked);
            });
        }

        public bool ShowAllRecipes { get; set; } = true;

        /// <summary>Every recipe as last loaded; null until loaded (setting null makes the next list come from the service).</summary>
        public List<NutritionNewestRecipeModel> AllRecipes { get; set; }

        /// <summary>The recipes shown.</summary>
        public List<NutritionNewestRecipeModel> NutritionNewestRecipeModels
        {
            get => nutritionNewestRecipeModels;
            set => SetProperty(ref nutritionNewestRecipeModels, value);
        }

        /// <summary>The recipes of the current tab and filter before any search.</summary>
        public List<NutritionNewestRecipeModel> AllNutritionNewestRecipeModels { get; set; } = new List<NutritionNewestRecipeModel>();

        public List<NutritionTagModel> AllTags { get; set; } = new List<NutritionTagModel>();

        /// <summary>The tags with the user's selection; no selected tag means no filter.</summary>
        public List<NutritionTagModel> Tags { get; set; } = new List<NutritionTagModel>();

        public override void Prepare(object parameter)
        {
            base.Prepare(parameter);
            if (dictionaryParams.TryGetValue("allRecipes", out var all))
                ShowAllRecipes = bool.Parse(all);
        }

        /// <summary>Loads the recipe tags into AllTags and Tags; HasException when it failed.</summary>
        public void GetRecipeTags()
        {
            var tags = NutritionRequest<List<NutritionTagModel>>(HttpMethod.Get, "api/Recipes/GetTags").Result;
            if (!HasException)
                AllTags = Tags = tags ?? new List<NutritionTagModel>();
        }

        public void GetAllRecipes() => LoadThen(GetAllRecipesFromCache);
        public void GetAllRecipesWithTags() => LoadThen(GetAllRecipesWithTagsFromCache);
        public void GetAllFavoriteRecipes() => LoadThen(GetAllFavoriteRecipesFromCache);
        public void GetFavoriteRecipeWithTags() => LoadThen(GetFavoriteRecipesWithTagsFromCache);

        public void GetAllRecipesFromCache() => Show(r => true);
        public void GetAllRecipesWithTagsFromCache() => Show(IsTagged);
        public void GetAllFavoriteRecipesFromCache() => Show(r => r.HasLiked);
        public void GetFavoriteRecipesWithTagsFromCache() => Show(r => r.HasLiked && IsTagged(r));

        /// <summary>Shows the favourites again after a like changed on the recipe's own screen (from the cache, which the like marked; the screen calls it on the UI thread).</summary>
        public void UpdateFavoriteRecipes() => GetAllFavoriteRecipesFromCache();

        /// <summary>Shows the recipes of the current list whose name holds the text; an empty text shows them all.</summary>
        public void Search(string text)
        {
            NutritionNewestRecipeModels = AllNutritionNewestRecipeModels
                .Where(r => string.IsNullOrWhiteSpace(text) || (r.Name ?? string.Empty).Contains(text.Trim(), StringComparison.OrdinalIgnoreCase))
                .ToList();
        }

        private void LoadThen(Action show)
        {
            var recipes = NutritionRequest<List<NutritionNewestRecipeModel>>(HttpMethod.Get, "api/Recipes/GetSummaries").Result;
            if (HasException)
                return;
            AllRecipes = recipes ?? new List<NutritionNewestRecipeModel>();
            show();
        }

        private bool IsTagged(NutritionNewestRecipeModel recipe)
        {
            var selected = Tags.Where(t => t.Selected).Select(t => t.Id).ToList();
            return selected.Count == 0 || (recipe.TagIds ?? new List<long>()).Any(selected.Contains);
        }

        private void Show(Func<NutritionNewestRecipeModel, bool> filter)
        {
            AllNutritionNewestRecipeModels = (AllRecipes ?? new List<NutritionNewestRecipeModel>()).Where(filter).ToList();
            NutritionNewestRecipeModels = AllNutritionNewestRecipeModels;
        }
    }
}
