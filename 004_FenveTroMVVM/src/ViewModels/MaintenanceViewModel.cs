namespace FenveTro.MVVM.ViewModels
{
    /// <summary>Shown while the service reports that it is under maintenance.</summary>
    public class MaintenanceViewModel : BaseViewModel
    {
    }
}
