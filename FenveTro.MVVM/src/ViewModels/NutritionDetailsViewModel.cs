using FenveTro.MVVM.Models;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>Detail of one recipe of the older nutrition library, opened with Id.</summary>
    public class NutritionDetailsViewModel : NutritionBaseViewModel
    {
        private NutritionContentModel nutritionRecipe;

        public int NutritionId { get; set; }

        public NutritionContentModel NutritionRecipe
        {
            get => nutritionRecipe;
            set => SetProperty(ref nutritionRecipe, value);
        }

        public override void Prepare(object parameter)
        {
            base.Prepare(parameter);
            if (dictionaryParams.TryGetValue("Id", out var id))
                NutritionId = int.Parse(id);
        }

        /// <summary>Loads the recipe into NutritionRecipe; HasException when it failed. Blocks.</summary>
        public void GetRecipeDetails(int nutritionId)
        {
            NutritionRecipe = GetNutritionContent(nutritionId);
        }
    }
}
