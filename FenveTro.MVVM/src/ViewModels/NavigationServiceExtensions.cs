using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>PopAndClose, which screens call on their view model's NavigationService.</summary>
    public static class NavigationServiceExtensions
    {
        /// <summary>
        /// Closes the view model whose NavigationService this is (the calling screen's own), which
        /// takes its screen off the stack; false when the service belongs to no view model.
        /// </summary>
        public static Task<bool> PopAndClose(this IMvxNavigationService navigationService)
        {
            return navigationService is ViewModelNavigationService own ? own.Close(own.Owner) : Task.FromResult(false);
        }
    }

    /// <summary>The registered navigation service as one view model hands it out: it knows that view model.</summary>
    public sealed class ViewModelNavigationService : IMvxNavigationService
    {
        private readonly IMvxNavigationService service;

        public ViewModelNavigationService(IMvxNavigationService service, IMvxViewModel owner)
        {
            this.service = service;
            Owner = owner;
        }

        public IMvxViewModel Owner { get; }

        public Task<bool> Navigate<TViewModel>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel
        {
            return service.Navigate<TViewModel>(presentationBundle, cancellationToken);
        }

        public Task<bool> Navigate<TViewModel, TParameter>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter>
        {
            return service.Navigate<TViewModel, TParameter>(param, presentationBundle, cancellationToken);
        }

        public Task<bool> Close(IMvxViewModel viewModel, CancellationToken cancellationToken = default)
        {
            return service.Close(viewModel, cancellationToken);
        }
    }
}
