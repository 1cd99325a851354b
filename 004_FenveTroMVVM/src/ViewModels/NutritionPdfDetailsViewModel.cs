namespace FenveTro.MVVM.ViewModels
{
    /// <summary>Detail of one nutrition PDF, opened with NutritionId.</summary>
    public class NutritionPdfDetailsViewModel : BaseViewModel
    {
    }
}
