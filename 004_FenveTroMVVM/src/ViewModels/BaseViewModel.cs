using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Services;
using Microsoft.Maui.Devices;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// Base of the app's view models. The services are looked up in Mvx.IoCProvider when read
    /// (null while none is registered), so a view model can be created before setup.
    /// </summary>
    public class BaseViewModel : MvxViewModel<object>
    {
        private bool hasException;

        /// <summary>The navigation parameter as name/value strings, filled by Prepare(object); names match in any case.</summary>
        protected Dictionary<string, string> dictionaryParams = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public IDatabaseService DBService => Service<IDatabaseService>();

        public IMvxJsonConverter JsonBaseConverter => Service<IMvxJsonConverter>();

        public IMvxNavigationService NavigationService => Service<IMvxNavigationService>();

        /// <summary>Set when the last service call of the view model failed.</summary>
        public bool HasException
        {
            get => hasException;
            set => SetProperty(ref hasException, value);
        }

        /// <summary>
        /// Reads the parameter's public values into dictionaryParams by a JSON round trip through
        /// the registered IMvxJsonConverter; without one, or for a parameter it cannot read, the
        /// dictionary stays empty.
        /// </summary>
        public override void Prepare(object parameter)
        {
            dictionaryParams.Clear();
            var json = JsonBaseConverter;
            if (parameter == null || json == null)
                return;
            try
            {
                var values = json.DeserializeObject<Dictionary<string, string>>(json.SerializeObject(parameter));
                foreach (var value in values)
                    dictionaryParams[value.Key] = value.Value;
            }
            catch (Exception ex)
            {
                Logger.Report(ex, severity: LoggerSeverity.Warning);
            }
        }

        private static T Service<T>() where T : class
        {
            return Mvx.IoCProvider != null && Mvx.IoCProvider.TryResolve(out T service) ? service : null;
        }
    

        #region Start, login and account

        private string errorBaseMessage;

        /// <summary>The message of the last refusal a base call got (e.g. the version check's reason).</summary>
        public string ErrorBaseMessage
        {
            get => errorBaseMessage;
            set => SetProperty(ref errorBaseMessage, value);
        }

        /// <summary>
        /// Asks the service whether this app version may still be used, and sets
        /// SessionContext.IsAppVersionSupported and IsVersionUpdateAvailable. False means refused
        /// (ErrorBaseMessage says why) or under maintenance (SessionContext.IsMaintenanceMode); a
        /// failed call sets HasException and refuses nothing. Blocks until the service answers.
        /// </summary>
        public bool GetVersionCheckParams(string platform, string version, string deviceType)
        {
            try
            {
                HasException = false;
                SessionContext.StatusCode = 200;
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    var url = "api/account/versioncheck?platform=" + Uri.EscapeDataString(platform ?? DeviceInfo.Platform.ToString())
                        + "&version=" + Uri.EscapeDataString(version ?? string.Empty)
                        + "&deviceType=" + Uri.EscapeDataString(deviceType ?? SessionContext.DeviceType ?? string.Empty);
                    var message = client.Client.GetAsync(url).Result;
                    if (message.StatusCode != HttpStatusCode.OK)
                    {
                        HasException = true;
                        SessionContext.StatusCode = (int)message.StatusCode;
                        return !SessionContext.IsMaintenanceMode;
                    }

                    var result = JsonBaseConverter.DeserializeObject<LoginResult>(message.Content.ReadAsStringAsync().Result);
                    SessionContext.IsAppVersionSupported = result.PassedVersionControl;
                    SessionContext.IsVersionUpdateAvailable = !result.IsMostRecentVer;
                    ErrorBaseMessage = result.Reason;
                    return result.PassedVersionControl;
                }
            }
            catch (Exception ex)
            {
                HasException = true;
                SessionContext.StatusCode = -1;
                Logger.Report(ex, null, LoggerSeverity.Warning);
                return true;
            }
        }

        /// <summary>
        /// Ends the session on the service, deletes the stored Login row and the auth cookie, and
        /// opens the login screen. The caller clears SecurityContext afterwards.
        /// </summary>
        public async Task Logout()
        {
            try
            {
                if (SecurityContext.AuthCookie != null)
                    using (var client = new ServicesClient(SecurityContext.AuthCookie))
                        await client.Client.PostAsync("api/account/logout", null);
                DBService?.DeleteItems<Login>();
            }
            catch (Exception ex)
            {
                Logger.Report(ex, null, LoggerSeverity.Warning);
            }
            SecurityContext.AuthCookie = null;
            if (NavigationService != null)
                await NavigationService.Navigate<LoginViewModel>();
        }

        #endregion

        #region Sign-up and subscriptions

        #endregion

        #region Dashboard

        // The side menu's rows (and the screens' buttons) open their screens with these; each
        // navigation runs without being awaited.

        public IMvxCommand ShowDashboardCommand => new MvxCommand(() => NavigationService.Navigate<DashboardViewModel>());

        public IMvxCommand ShowWorkoutCommand => new MvxCommand(() => NavigationService.Navigate<WorkoutsViewModel>());

        public IMvxCommand ShowSubscriptionCommand => new MvxCommand(() => NavigationService.Navigate<SubscriptionViewModel>());

        #endregion

        #region Workouts

        #endregion

        #region Program, calendar and preferences

        #endregion

        #region Tracker

        #endregion

        #region Nutrition

        #endregion

        #region TV, guide, messages, settings and background jobs

        #endregion
    }
}
