// Stand-in for MvvmCross's presenter contract (MvvmCross.Presenters.IMvxViewPresenter): the
// platform shows the view of a requested view model and closes it again.
using System.Threading.Tasks;
using MvvmCross.ViewModels;

namespace MvvmCross.Presenters
{
    public interface IMvxViewPresenter
    {
        /// <summary>Shows the view of the request's view model; true when it was shown.</summary>
        Task<bool> Show(MvxViewModelRequest request);

        /// <summary>Closes the view showing the view model; true when one was closed.</summary>
        Task<bool> Close(IMvxViewModel viewModel);
    }
}
