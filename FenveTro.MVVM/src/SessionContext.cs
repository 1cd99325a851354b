using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Models.Nutrition.NutritionPlanWeeks;
using FenveTro.MVVM.ViewModels;

namespace FenveTro.MVVM
{
    /// <summary>
    /// App-wide state of the running session: the last service status, the flags the HTTP handler
    /// keeps in step with responses, and objects shared between screens.
    /// </summary>
    public static class SessionContext
    {
        /// <summary>HTTP status of the last service call a view model recorded; -1 when it failed without one.</summary>
        public static int StatusCode { get; set; }
        public static bool HasExpectationFailed { get; set; }
        public static bool HasCookieException { get; set; }
        public static bool IsMaintenanceMode { get; set; }

        public static bool IsRegisteredSignalRService { get; set; }
        public static string SignalRConnectionId { get; set; }

        /// <summary>Folder that downloaded media paths are relative to; the platform sets it at start-up.</summary>
        public static string DownloadedContentBasePath { get; set; }

        /// <summary>Culture the service's decimal strings are written in.</summary>
        public static CultureInfo engCulture { get; } = CultureInfo.GetCultureInfo("en-US");

        public static UserNutritionPlanModel UserCurrentNutritionPlan { get; set; }
        public static WorkoutsViewModel VideosVM { get; set; }
    

        #region Start, login and account

        /// <summary>False once the service refused this app version; the screens then log out.</summary>
        public static bool IsAppVersionSupported { get; set; } = true;
        /// <summary>True when a newer app version than this one exists (the update is recommended).</summary>
        public static bool IsVersionUpdateAvailable { get; set; }
        /// <summary>Set once the update recommendation has been shown this session.</summary>
        public static bool IsVersionAlreadyChecked { get; set; }
        /// <summary>UTC time of the last version check the service passed.</summary>
        public static DateTime? LastVersionCheck { get; set; }
        /// <summary>Device maker and model, sent with the login.</summary>
        public static string DeviceType { get; set; }

        #endregion

        #region Sign-up and subscriptions

        /// <summary>What the sign-up steps have collected; null when no sign-up is in progress.</summary>
        public static Models.RegisterModel RegisterModel { get; set; }
        /// <summary>Set when the signed-in user holds a gift subscription; the dashboard shows it once.</summary>
        public static bool HasUserGiftSubscription { get; set; }
        /// <summary>Set by an "upgrade" prompt so that the subscription screen opens the tier list at once.</summary>
        public static bool RedirectToSubscriptionTier { get; set; }

        #endregion

        #region Dashboard

        #endregion

        #region Workouts

        /// <summary>The workout being done or just finished, until its summary is left.</summary>
        public static WorkoutsCache CachedWorkout { get; set; }
        /// <summary>The stored resume record of the workout in progress.</summary>
        public static UnfinishedWorkout SavedWorkout { get; set; }
        /// <summary>The custom workout types; entry 0 stands for a name the user types.</summary>
        public static ObservableCollection<WorkoutTypesCache> CachedWorkoutTypes { get; set; }
        /// <summary>The video whose detail screen is open (what the download fragment downloads).</summary>
        public static WorkoutDetailsModel WorkoutDetails { get; set; }
        /// <summary>True when the finished workout has no heart-rate readings.</summary>
        public static bool WithoutHRM { get; set; }
        public static bool IsOfflineMode { get; set; }
        public static bool StoragePermissionGranted { get; set; }
        /// <summary>Set when the app may scan for heart-rate monitors (location permission).</summary>
        public static bool LocationPermissionGranted { get; set; }

        /// <summary>The prize wheel's offer after a logged workout: whether to show it, its bonus, where it stops, and the points before the bonus.</summary>
        public static bool PrwhCanShowPopup { get; set; }
        public static int PrwhBonusPts { get; set; }
        public static double? PrwhPointAngle { get; set; }
        public static double PrwhRedeemablePts { get; set; }

        #endregion

        #region Program, calendar and preferences

        /// <summary>Set when the app may read and write the device calendar.</summary>
        public static bool CalendarPermissionGranted { get; set; }
        /// <summary>The user's reminder preference on Android (PreferencesResult.IsReminderOnAndroid).</summary>
        public static bool IsCalendarReminderOn { get; set; }
        /// <summary>Workouts go into the device calendar only with both the permission and the preference.</summary>
        public static bool CanAccessCalendar => CalendarPermissionGranted && IsCalendarReminderOn;
        /// <summary>Set when the program changed, so the dashboard rebuilds the calendar reminders.</summary>
        public static bool ReprocessCalendar { get; set; }
        /// <summary>The finished program the dashboard found, handed to the change-program screen.</summary>
        public static Models.ProgramCompletionInfo ProgramComletionData { get; set; }

        #endregion

        #region Tracker

        /// <summary>The progress picture shown in full size; its details view model saves it.</summary>
        public static Models.ProgressPicModel SelectedProgressPic { get; set; }

        /// <summary>The redeemable points the leaderboard showed last, so it can count down from them.</summary>
        public static int AvailablePoints { get; set; }

        /// <summary>The device's screen size class as the screens report it ("FireTV" on a TV).</summary>
        public static string ScreenSize { get; set; }

        #endregion

        #region Nutrition

        /// <summary>The meal types of the eating plans, as BaseViewModel.GetNutritionMealTypes loaded them.</summary>
        public static List<MealTypeModel> MealTypes { get; set; }

        #endregion

        #region TV, guide, messages, settings and background jobs

        /// <summary>The link the app was opened with, until the screen of its section has handled it.</summary>
        public static Models.DeepLinkingContent DeepLinkingMessageContent { get; set; }
        /// <summary>The points hub client the activities share (created by the first one).</summary>
        public static Services.SignalRClient PointsClient { get; set; }
        /// <summary>Set while a workout is being done; cached workouts are not sent meanwhile.</summary>
        public static bool IsWorkoutInProgress { get; set; }
        /// <summary>Set while another part of the app sends cached workouts.</summary>
        public static bool IsSyncingInProgress { get; set; }
        /// <summary>Set while the resume sync sends cached workouts, so that a second resume starts none.</summary>
        public static bool IsWorkoutSyncStarted { get; set; }
        /// <summary>Set once the warning that cached workouts cannot be sent has been shown.</summary>
        public static bool IsSyncingWarningShown { get; set; }

        #endregion
    }
}
