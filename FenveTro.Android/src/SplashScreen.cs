using System;
using Android.App;
using Android.OS;
using Android.Graphics.Drawables;
using Android.Content.PM;
using Android.Util;
using UrbanAirship;
using Android.Text;
using Android.Text.Style;
using Android.Content;
using FenveTro.Android.Views;
using FenveTro.MVVM;
using FenveTro.MVVM.ViewModels;
using FenveTro.Android.Support;
using FenveTro.MVVM.Database;
using Microsoft.Maui.ApplicationModel;
using Android.Gms.Security;
using Android.Gms.Common;

namespace FenveTro.Android
{
    [Activity(Label = "FLEX STUDIO", MainLauncher = true, LaunchMode = LaunchMode.SingleTask, Theme = "@style/Theme.Splash", NoHistory = true)]
    public class SplashScreen : BaseOActivity
    {
        /// <summary>
        /// async void: exceptions after the first await are not caught by the caller and go to the
        /// unhandled handler.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            // We don't want to process deep links twice; once in OnCreate and once in OnNewIntent. Default to in OnCreate only.
            doSkipProcessDeepLinking = true;
            ((FenveTroApplication)this.Application).isAppInitialized = true;// <- Marked first in OnCreate to cause OnNewIntent do not do redundent work.
            // The skip flag and isAppInitialized are set before base.OnCreate, so the base class
            // sees them during its own processing.
            base.OnCreate(savedInstanceState);

            // Fulfill Airship integration: https://docs.airship.com/platform/android/setup/library-setup/xamarin-integration/#fulfill-integration-requirements
            var context = this.ApplicationContext;
            // Airship takeoff uses the application context so it is not tied to this short-lived
            // activity.
            Autopilot.AutomaticTakeOff(context);

            Platform.Init(this, savedInstanceState);

            // https://stackoverflow.com/questions/29916962/javax-net-ssl-sslhandshakeexception-handshake-failed
            // old device has out-of-date security provider that cannot connect to modern HTTPS sites.
            try
            {
                // A repairable failure shows the Play Services dialog; a missing Play Services
                // only logs, and startup carries on in both cases.
                ProviderInstaller.InstallIfNeeded(this);
            }
            catch(GooglePlayServicesRepairableException e)
            {
                GoogleApiAvailability.Instance?.GetErrorDialog(this, e.ConnectionStatusCode, 0)?.Show();
            }
            catch(GooglePlayServicesNotAvailableException)
            {
                Log.Error("SecurityException", "Google Play Services not available.");
            }

            // Must run before any SetupVideoDetailsImages call, which picks drawables from this
            // value.
            Session.ScreenLayout = this.Resources.Configuration.ScreenLayout & global::Android.Content.Res.ScreenLayout.SizeMask;
            Session.SetupFonts(this);

            // An empty ViewIntro table means first run: the row is stored before the carousel
            // starts so the intro shows only once.
            if (await databaseService.CountAsync<ViewIntro>() == 0)
            {
                await databaseService.InsertUpdateItemAsync(new ViewIntro());
                this.StartActivity(typeof(IntroCarouselView));
            }
            else
            {
                await NavigateTo<LoginViewModel>(true);
            }
            // Default maintenance mode to off
            SessionContext.IsMaintenanceMode = false;
            // The activity closes after navigating; with NoHistory it never stays in the back
            // stack.
            this.Finish();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            this.Window.SetBackgroundDrawable(null);
        }

        /// <summary>
        /// With SingleTask, a new deep link to a running task arrives here instead of OnCreate.
        /// </summary>
        protected override async void OnNewIntent(Intent intent)
        {
            doSkipProcessDeepLinking = false;// <- Marked first in OnNewIntent to cause OnCreate do not do redundent work.
            base.OnNewIntent(intent);
            // Set the intent of this activity to the new intent.
            Intent = intent;
            // Only intents carrying a data URI are handled; others leave the splash open.
            if (Intent?.Data is global::Android.Net.Uri) {
                CheckDeepLinkingContent();
                await NavigateTo<LoginViewModel>(true);
                Finish();
            }
        }
    }
}
