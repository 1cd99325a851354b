// Stand-in for MvvmCross's navigation service (MvvmCross.Navigation.MvxNavigationService): creates
// the view model, runs its lifecycle and asks the registered presenter to show it.
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.Navigation
{
    /// <summary>
    /// The presenter is looked up in Mvx.IoCProvider on each call, so it may be registered after
    /// this service. Without a presenter nothing is shown and the result is false.
    /// </summary>
    public class MvxNavigationService : IMvxNavigationService
    {
        public async Task<bool> Navigate<TViewModel>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel
        {
            var viewModel = (TViewModel)Mvx.IoCProvider.IoCConstruct(typeof(TViewModel));
            viewModel.Start();
            viewModel.Prepare();
            return await InitializeAndShow(viewModel);
        }

        public async Task<bool> Navigate<TViewModel, TParameter>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter>
        {
            var viewModel = (TViewModel)Mvx.IoCProvider.IoCConstruct(typeof(TViewModel));
            viewModel.Start();
            viewModel.Prepare();
            viewModel.Prepare(param);
            return await InitializeAndShow(viewModel);
        }

        public async Task<bool> Close(IMvxViewModel viewModel, CancellationToken cancellationToken = default)
        {
            return Mvx.IoCProvider.TryResolve(out IMvxViewPresenter presenter) && await presenter.Close(viewModel);
        }

        /// <summary>Initialize is awaited before the view is shown, so the view sees the loaded view model.</summary>
        private static async Task<bool> InitializeAndShow(IMvxViewModel viewModel)
        {
            await viewModel.Initialize();
            return Mvx.IoCProvider.TryResolve(out IMvxViewPresenter presenter)
                && await presenter.Show(new MvxViewModelInstanceRequest(viewModel));
        }
    }
}
