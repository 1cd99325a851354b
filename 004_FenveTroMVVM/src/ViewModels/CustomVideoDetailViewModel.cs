namespace FenveTro.MVVM.ViewModels
{
    /// <summary>Start screen of a custom workout.</summary>
    public class CustomVideoDetailViewModel : BaseViewModel
    {
    }
}
