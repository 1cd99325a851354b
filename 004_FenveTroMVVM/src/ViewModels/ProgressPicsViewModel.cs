namespace FenveTro.MVVM.ViewModels
{
    /// <summary>The user's progress pictures.</summary>
    public class ProgressPicsViewModel : BaseViewModel
    {
    }
}
