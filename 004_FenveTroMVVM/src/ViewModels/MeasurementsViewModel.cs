namespace FenveTro.MVVM.ViewModels
{
    /// <summary>Body measurements, weight and health values of the user.</summary>
    public class MeasurementsViewModel : BaseViewModel
    {
    }
}
