using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using FenveTro.MVVM.Constants;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Enums;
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

        #endregion

        #region Workouts

        /// <summary>Opens the workouts list.</summary>
        public IMvxCommand ShowWorkoutCommand => new MvxCommand(() => NavigationService.Navigate<WorkoutsViewModel>());

        /// <summary>
        /// Whether the signed-in user's role may watch the item: Subscriber, Trial, Expired and
        /// Military each by their own flag; any other role may not.
        /// </summary>
        public static bool RoleCanWatch(IViewPermissions item)
        {
            switch (SecurityContext.UserRoleType)
            {
                case UserTypeResources.Subscribers: return item.SubsCanWatch;
                case UserTypeResources.TrialUsers: return item.TrialCanWatch;
                case UserTypeResources.ExpiredUsers: return item.ExpCanWatch;
                case UserTypeResources.MilitaryUsers: return item.MilitaryCanWatch;
                default: return false;
            }
        }

        /// <summary>
        /// Makes the workout the one in progress (SessionContext.CachedWorkout) for the signed-in
        /// user, starting now, and stores its resume record (SessionContext.SavedWorkout).
        /// </summary>
        protected void BeginWorkout(WorkoutsCache workout, WorkoutTypes type)
        {
            workout.UserId = SecurityContext.UserId;
            workout.StartTime = DateTime.Now;
            SessionContext.CachedWorkout = workout;
            SessionContext.WithoutHRM = true;
            SessionContext.SavedWorkout = new UnfinishedWorkout
            {
                UserId = workout.UserId,
                WorkoutType = type,
                VideoId = workout.VideoId,
                UserProgramVideoId = workout.UserProgramVideoId,
                PreviousSection = workout.PreviousSection
            };
            DBService.InsertUpdateItem(SessionContext.SavedWorkout);
        }

        /// <summary>
        /// Logs a finished workout on the service (api/workouts/completeworkout), which stores it
        /// and awards its points, and deletes its stored row, if any. Null when the service could
        /// not be reached or refused it; the row then stays for a later try. Blocks until the
        /// service answers.
        /// </summary>
        public CompleteWorkoutResult SynchronizeWorkoutData(WorkoutsCache workout)
        {
            try
            {
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    var content = new StringContent(JsonBaseConverter.SerializeObject(workout), Encoding.UTF8, "application/json");
                    var response = client.Client.PostAsync("api/workouts/completeworkout", content).Result;
                    SessionContext.StatusCode = (int)response.StatusCode;
                    if (response.StatusCode != HttpStatusCode.OK)
                        return null;

                    var result = JsonBaseConverter.DeserializeObject<CompleteWorkoutResult>(response.Content.ReadAsStringAsync().Result);
                    if (workout.Id != 0)
                        DBService.DeleteItem(workout);
                    return result;
                }
            }
            catch (Exception ex)
            {
                SessionContext.StatusCode = -1;
                Logger.Report(ex, null, LoggerSeverity.Warning);
                return null;
            }
        }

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
