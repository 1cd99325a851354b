namespace FenveTro.MVVM.ViewModels
{
    /// <summary>Detail of one nutrition recipe, opened with Id.</summary>
    public class NutritionDetailsViewModel : BaseViewModel
    {
    }
}
