/*
 * Shows a transparent, full-screen dialog activity with five buttons that rate a finished workout
 * from 1 to 5. A tap stores the score, logs it to analytics, passes it to the
 * RateWorkoutViewModel, runs its ShowSummaryCommand and closes this activity. OnCreate must run to
 * completion first, because it finds the buttons that the later lifecycle methods use. Click
 * handlers are attached in OnResume and removed in OnPause, so taps are handled only while the
 * activity is in the foreground.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime; 
using Android.Views;
using Android.Widget;

using FenveTro.MVVM.ViewModels;
using FenveTro.MVVM.Services;
using FenveTro.Android.Support;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross;

namespace FenveTro.Android.Views
{
    [Activity(Label = "DORVEFEN YOGA", Theme = "@style/CustomDialogTheme")]
    public class RateWorkoutView : BaseMvxActivity
    {
        /// <summary>
        /// Last chosen score; every button handler overwrites it before RateTheWorkout reads it, so
        /// the initial 1 is never sent unless button one is tapped.
        /// </summary>
        int rating = 1;
        IAnalyticsService analyticsService;
        Button btnOne;
        Button btnTwo;
        Button btnThree;
        Button btnFour;
        Button btnFive;

   
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The MvvmCross setup singleton is created and initialized before base.OnCreate runs.
            var androidSetup = MvvmCross.Platforms.Android.Core.MvxAndroidSetupSingleton.EnsureSingletonAvailable(this.ApplicationContext);
            androidSetup.EnsureInitialized();

            base.OnCreate(savedInstanceState);

            var application = (FenveTroApplication)this.Application;
            // When the application object reports it has not been initialized, the app is
            // restarted and the rest of setup is skipped; the IsFinishing check avoids restarting
            // from an activity that is already closing.
            if (!application.isAppInitialized && !IsFinishing)
            {
               
                AppRestartHelper.RestartApp(this);
                return;
            }


            // RequestWindowFeature must be called before SetContentView, which is why the window
            // is configured before the layout is inflated.
            this.RequestWindowFeature(WindowFeatures.NoTitle);
            Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);

            Window.SetBackgroundDrawableResource(global::Android.Resource.Color.Transparent);
            // With finish-on-touch-outside turned off, tapping outside the dialog does not close
            // it.
            this.SetFinishOnTouchOutside(false);
            this.OverridePendingTransition(Resource.Animation.pushup_in, Resource.Animation.fadeoutabit);
            SetContentView(Resource.Layout.rate_view);

            analyticsService = Mvx.IoCProvider.Resolve<IAnalyticsService>();
            // analytics screen
            analyticsService.LogScreen("RateWorkout");
            btnOne = FindViewById<Button>(Resource.Id.btnRating1);
            btnTwo = FindViewById<Button>(Resource.Id.btnRating2);
            btnThree = FindViewById<Button>(Resource.Id.btnRating3);
            btnFour = FindViewById<Button>(Resource.Id.btnRating4);
            btnFive = FindViewById<Button>(Resource.Id.btnRating5);

            var lblThankYou = FindViewById<TextView>(Resource.Id.lblThankYou);
            var BlueColor = global::Android.Graphics.Color.ParseColor("#2ba9e0");
            var BackButton = FindViewById<RelativeLayout>(Resource.Id.relXSmallView);

            // The window is offset 20 px horizontally, spans the full display width, and is 50 px
            // shorter than the display; on a 1920 px tall screen it is 1870 px high. The
            // attributes are assigned back so that the changes take effect.
            WindowManagerLayoutParams wmlp = this.Window.Attributes;
            wmlp.X = 20;   //x position
            wmlp.Height = Resources.DisplayMetrics.HeightPixels - 50;
            wmlp.Width = Resources.DisplayMetrics.WidthPixels;
            this.Window.Attributes = wmlp;
            BackButton.SetBackgroundResource(Resource.Drawable.bg_xsmall);

            btnOne.Enabled = true;
            btnTwo.Enabled = true;
            btnThree.Enabled = true;
            btnFour.Enabled = true;
            btnFive.Enabled = true; 
         
            lblThankYou.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
        }
    
        protected override void OnResume()
        {

            base.OnResume();
            // Each resume adds one subscription per button and each pause removes it, so handlers
            // never stack up across pause and resume cycles.
            btnOne.Click += btnOne_Click;
            btnTwo.Click += btnTwo_Click;
            btnThree.Click += btnThree_Click;
            btnFour.Click += btnFour_Click;
            btnFive.Click += btnFive_Click;
        }

        protected override void OnPause()
        {
            base.OnPause();

            btnOne.Click -= btnOne_Click;
            btnTwo.Click -= btnTwo_Click;
            btnThree.Click -= btnThree_Click;
            btnFour.Click -= btnFour_Click;
            btnFive.Click -= btnFive_Click;
        }

        /// <summary>
        /// Button backgrounds are disposed and cleared only when all five buttons were found; after
        /// an early return from OnCreate they are null and this block is skipped.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (btnFive != null && btnFour != null && btnThree != null && btnTwo != null && btnOne != null)
            {

                btnFive.Background.Dispose();
                btnFour.Background.Dispose();
                btnThree.Background.Dispose();
                btnTwo.Background.Dispose();
                btnOne.Background.Dispose();

                btnFive.Background = null;
                btnFour.Background = null;
                btnThree.Background = null;
                btnTwo.Background = null;
                btnOne.Background = null;

            }
            

        }
        /// <summary>
        /// Each of the five handlers sets rating to its own button's number and then runs the
        /// shared rating flow.
        /// </summary>
        void btnFive_Click(object sender, EventArgs e)
        {
            rating = 5;
            RateTheWorkout();
        }

        void btnFour_Click(object sender, EventArgs e)
        {
            rating = 4;
            RateTheWorkout();
        }

        void btnThree_Click(object sender, EventArgs e)
        {
            rating = 3;
            RateTheWorkout();
        }

        void btnTwo_Click(object sender, EventArgs e)
        {
            rating = 2;
            RateTheWorkout();
        }

        void btnOne_Click(object sender, EventArgs e)
        {
            rating = 1;
            RateTheWorkout();
        }

        /// <summary>
        /// The analytics label embeds the score, for example "RateWorkoutButton(4)". The cast
        /// assumes the bound view model is a RateWorkoutViewModel. Rating is assigned before
        /// RateWorkout runs, and the summary is shown before Finish closes this activity, using the
        /// same animations as on opening.
        /// </summary>
        void RateTheWorkout()
        {
            analyticsService.LogClick("RateWorkoutButton(" + rating + ")");

            var viewModel = (RateWorkoutViewModel)base.ViewModel;
            viewModel.Rating = rating;
            viewModel.RateWorkout();


            viewModel.ShowSummaryCommand.Execute();

            OverridePendingTransition(Resource.Animation.pushup_in, Resource.Animation.fadeoutabit);
            Finish();
        }

        /// <summary>
        /// The empty override ignores the back key, so choosing a rating is the only way out of
        /// this dialog.
        /// </summary>
        public override void OnBackPressed()
        {
        }
	}
}
