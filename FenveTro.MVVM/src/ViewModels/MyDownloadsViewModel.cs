using System.Net.Http;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// This class will show all of the downloaded programs
    /// </summary>
    public class MyDownloadsViewModel : BaseViewModel
    {
        #region Constructor(s)
        /// <summary>
        /// Creates an empty view model; it adds no state or behaviour beyond BaseViewModel.
        /// </summary>
        public MyDownloadsViewModel() { }
        #endregion
    }
}
