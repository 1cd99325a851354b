using FenveTro.MVVM.ViewModels;
using MvvmCross.ViewModels;

namespace FenveTro.MVVM
{
    /// <summary>
    /// The MvvmCross app. The platform's Setup registers the services; the app starts at the login screen (SplashScreen
    /// shows the intro first on a first run and navigates itself).
    /// </summary>
    public class App : MvxApplication
    {
        public override void Initialize()
        {
            RegisterAppStart<LoginViewModel>();
        }
    }
}
