using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using MvvmCross.Commands;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// Shown while the service reports that it is under maintenance: Message, and TryAgainCommand,
    /// which asks the service again and, once maintenance is over, goes back to the login screen.
    /// </summary>
    public class MaintenanceViewModel : BaseViewModel
    {
        private IMvxCommand tryAgainCommand;

        public string Message => "We are performing maintenance. Please try again later.";

        public IMvxCommand TryAgainCommand => tryAgainCommand ??= new MvxCommand(async () => await TryAgain());

        /// <summary>Asks the service again; SessionContext.IsMaintenanceMode tells the outcome.</summary>
        public async Task TryAgain()
        {
            await Task.Run(() => GetVersionCheckParams(null, AppInfo.VersionString, null));
            if (SessionContext.IsMaintenanceMode || NavigationService == null)
                return;
            await NavigationService.Navigate<LoginViewModel>();
            await NavigationService.Close(this);
        }
    }
}
