// Stand-in for MvvmCross's application and app start (MvvmCross.ViewModels.IMvxApplication, MvxApplication,
// IMvxAppStart, MvxAppStart<TViewModel>): the app object a setup creates and initializes, and the first navigation.
using System.Threading.Tasks;
using MvvmCross.Navigation;

namespace MvvmCross.ViewModels
{
    public interface IMvxApplication
    {
        void Initialize();
    }

    public abstract class MvxApplication : IMvxApplication
    {
        /// <summary>Registers the app's services; the setup calls it once after creating the app.</summary>
        public virtual void Initialize()
        {
        }

        /// <summary>Registers the view model the app starts with (IMvxAppStart).</summary>
        protected void RegisterAppStart<TViewModel>() where TViewModel : IMvxViewModel =>
            Mvx.IoCProvider.RegisterSingleton<IMvxAppStart>(new MvxAppStart<TViewModel>());
    }

    public interface IMvxAppStart
    {
        bool IsStarted { get; }

        Task StartAsync(object hint = null);
    }

    /// <summary>Starts the app by navigating to TViewModel.</summary>
    public class MvxAppStart<TViewModel> : IMvxAppStart where TViewModel : IMvxViewModel
    {
        public bool IsStarted { get; private set; }

        public async Task StartAsync(object hint = null)
        {
            IsStarted = true;
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<TViewModel>();
        }
    }
}
