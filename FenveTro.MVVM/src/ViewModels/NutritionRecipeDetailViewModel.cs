using System.Net.Http;
using System.Threading.Tasks;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Models.Nutrition.NutritionRecipeDetail;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// One recipe in full, opened with its id as recipeModel, recipeId or IdRecipe (the three
    /// callers name it differently). The recipe is loaded on Initialize.
    /// </summary>
    public class NutritionRecipeDetailViewModel : NutritionBaseViewModel
    {
        private NutritionRecipeDetailModel recipe;

        public NutritionRecipeDetailViewModel()
        {
            ToggleLikeCommand = new MvxCommand(async () => await ToggleLike());
        }

        public int RecipeId { get; set; }

        public NutritionRecipeDetailModel Recipe
        {
            get => recipe;
            set => SetProperty(ref recipe, value);
        }

        /// <summary>Likes the recipe or takes the like back (ToggleLike).</summary>
        public IMvxCommand ToggleLikeCommand { get; }

        public override void Prepare(object parameter)
        {
            base.Prepare(parameter);
            foreach (var key in new[] { "recipeModel", "recipeId", "IdRecipe" })
                if (dictionaryParams.TryGetValue(key, out var id))
                    RecipeId = int.Parse(id);
        }

        public override Task Initialize() => GetRecipeDetail();

        /// <summary>Loads the recipe into Recipe; HasException when it failed.</summary>
        public async Task GetRecipeDetail()
        {
            var detail = await NutritionRequest<NutritionRecipeDetailModel>(HttpMethod.Get, "api/Recipes/GetDetails?recipeId=" + RecipeId);
            if (!HasException)
                Recipe = detail;
        }

        /// <summary>
        /// Likes the recipe or takes the like back. A HasLikedMessage goes out before the call and a
        /// finished one after it, so the screens below can refresh their favourites.
        /// </summary>
        public async Task ToggleLike()
        {
            var messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            var liked = !Recipe.HasLiked;
            messenger.Publish(new HasLikedMessage(this));
            await Task.Run(() => HasLiked(Recipe.Id, liked));
            if (!HasException)
                Recipe.HasLiked = liked;
            messenger.Publish(new HasLikedMessage(this, true, HasException, liked));
        }
    }
}
