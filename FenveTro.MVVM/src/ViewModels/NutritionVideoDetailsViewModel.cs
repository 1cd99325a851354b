using FenveTro.MVVM.Models;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>Detail of one video of the older nutrition library, opened with Id.</summary>
    public class NutritionVideoDetailsViewModel : NutritionBaseViewModel
    {
        private NutritionContentModel nutritionVideo;

        public int NutritionId { get; set; }

        public NutritionContentModel NutritionVideo
        {
            get => nutritionVideo;
            set => SetProperty(ref nutritionVideo, value);
        }

        public override void Prepare(object parameter)
        {
            base.Prepare(parameter);
            if (dictionaryParams.TryGetValue("Id", out var id))
                NutritionId = int.Parse(id);
        }

        /// <summary>Loads the video into NutritionVideo; HasException when it failed. Blocks.</summary>
        public void GetNutritionVideoDetails(int nutritionId)
        {
            NutritionVideo = GetNutritionContent(nutritionId);
        }
    }
}
