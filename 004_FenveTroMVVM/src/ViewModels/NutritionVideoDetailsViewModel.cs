namespace FenveTro.MVVM.ViewModels
{
    /// <summary>Detail of one nutrition video, opened with Id.</summary>
    public class NutritionVideoDetailsViewModel : BaseViewModel
    {
    }
}
