namespace FenveTro.MVVM.Enums
{
    /// <summary>
    /// NutritionPdf equals Pdf, so one switch can't have cases for both.
    /// </summary>
    public enum NutritionType
    {
        // The PDF screen downloads as NutritionPdf and the download dialog handles Pdf: one kind.
        Recipe, Video, Pdf, NutritionPdf = Pdf
    }
}
