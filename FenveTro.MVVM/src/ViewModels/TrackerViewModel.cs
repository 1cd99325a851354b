/*
 * Tracker page view model with no state or behavior of its own.
 */
namespace FenveTro.MVVM.ViewModels
{
    public class TrackerViewModel : BaseViewModel
    {
        #region Constructor

        public TrackerViewModel()
        {
        }

        #endregion
    }
}
