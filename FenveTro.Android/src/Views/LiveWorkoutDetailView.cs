using Android.Content.PM;
using Android.OS;
using FenveTro.Android.Support;
using FenveTro.MVVM.ViewModels;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// A live class's detail (LiveWorkoutDetailViewModel): title, start time, length and description;
    /// Join starts the session (a role that may not watch it gets the upgrade prompt).
    /// </summary>
    [Activity(Label = "Live workout", ScreenOrientation = ScreenOrientation.SensorLandscape, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden)]
    public class LiveWorkoutDetailView : BaseOActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }
            SetContentView(Resource.Layout.live_workout_detail);
            analyticsService.LogScreen("LiveWorkoutDetails");
            if (((LiveWorkoutDetailViewModel)ViewModel).LiveWorkoutDetails == null)
                ErrorHandling.ShowErrorMessage("Live Workout", this);
        }

        /// <summary>Back returns to the screen the detail was opened from.</summary>
        public override void OnBackPressed() => Finish();
    }
}
