using Android.OS;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.ViewModels;

namespace FenveTro.Android.Views
{
    /// <summary>The settings' profile tab: who is signed in (the view model's profile when loaded), and "Change password".</summary>
    [Activity(Label = "DORVEFEN YOGA", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.SensorLandscape)]
    public class ProfileView : BaseOActivity
    {
        private Button btnChangePassword;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }
            SetContentView(Resource.Layout.ProfileView);
            var profile = ((ProfileViewModel)ViewModel).UserProfile;
            FindViewById<TextView>(Resource.Id.tvProfileName).Text = profile != null ? profile.FirstName + " " + profile.LastName : SecurityContext.Name;
            FindViewById<TextView>(Resource.Id.tvProfileEmail).Text = profile?.Email ?? SecurityContext.Email;
            btnChangePassword = FindViewById<Button>(Resource.Id.btnChangePassword);
            btnChangePassword.Click += (sender, e) => StartActivity(typeof(ChangePasswordView));
        }
    }
}
