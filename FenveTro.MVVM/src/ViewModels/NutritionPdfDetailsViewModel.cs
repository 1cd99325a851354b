using FenveTro.MVVM.Models;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>Detail of one PDF of the older nutrition library, opened with NutritionId.</summary>
    public class NutritionPdfDetailsViewModel : NutritionBaseViewModel
    {
        private NutritionContentModel nutritionPdf;

        public int NutritionId { get; set; }

        /// <summary>The PDF; Content holds the document, VideoUrl its local file once downloaded.</summary>
        public NutritionContentModel NutritionPdf
        {
            get => nutritionPdf;
            set => SetProperty(ref nutritionPdf, value);
        }

        public override void Prepare(object parameter)
        {
            base.Prepare(parameter);
            if (dictionaryParams.TryGetValue("NutritionId", out var id))
                NutritionId = int.Parse(id);
        }

        /// <summary>Loads the PDF into NutritionPdf; HasException when it failed. Blocks.</summary>
        public void GetNutritionPdfDetails(int nutritionId)
        {
            NutritionPdf = GetNutritionContent(nutritionId);
        }
    }
}
