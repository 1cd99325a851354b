namespace FenveTro.MVVM.Enums
{
    public enum NutritionType
    {
        Recipe, Video, Pdf, NutritionPdf
    }
}
