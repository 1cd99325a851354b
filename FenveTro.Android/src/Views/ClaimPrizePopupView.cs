/*
 * Shows a dialog popup with a prize video and two buttons. Redeem sets Session flags, navigates to
 * the prizes screen and closes. Close sets the scorecard animation flag and closes. The video is
 * only sized and started from the global layout callback, once the view has a measured height, so
 * it fills a 16:9 box.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FenveTro.Android.Support;

namespace FenveTro.Android.Views
{
    [Activity(Label = "DORVEFEN YOGA", Theme = "@style/CustomDialogTheme", NoHistory = true)]
    public class ClaimPrizePopupView : BaseOActivity, ViewTreeObserver.IOnGlobalLayoutListener
    {
        VideoView videoView;
        Button btnRedeem;
        Button btnClose;
        RelativeLayout rlRoot;

        /// <summary>
        /// Guards OnGlobalLayout, which can fire many times, so sizing and playback happen once.
        /// </summary>
        bool isVideoSet;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }

            RequestWindowFeature(WindowFeatures.NoTitle);
            Window.ClearFlags(WindowManagerFlags.DimBehind);
            SetFinishOnTouchOutside(false);
            SetContentView(Resource.Layout.ChangeProgramPrizePopup);
            
            var metrics = Resources.DisplayMetrics;
            var @params = Window.Attributes;
            // The window is shifted 20 pixels along x and made 100 pixels smaller than the screen
            // each way.
            @params.X = 20;
            @params.Height = metrics.HeightPixels - 100;
            @params.Width = metrics.WidthPixels - 100;
            Window.Attributes = @params;

            rlRoot = FindViewById<RelativeLayout>(Resource.Id.rlChangePrgramPrizeRoot);
            rlRoot.ViewTreeObserver.AddOnGlobalLayoutListener(this);

            videoView = FindViewById<VideoView>(Resource.Id.vvChangePrizePopup);
            btnRedeem = FindViewById<Button>(Resource.Id.btnChangePrgramPrizeRedeem);

            btnClose = FindViewById<Button>(Resource.Id.btnClose);
        }

        protected override void OnResume()
        {
            base.OnResume();

            btnClose.Click += BtnClose_Click;
            btnRedeem.Click += BtnRedeem_Click;
        }

        protected override void OnPause()
        {
            base.OnPause();

            btnClose.Click -= BtnClose_Click;
            btnRedeem.Click -= BtnRedeem_Click;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The layout listener is removed so the tree observer drops its reference to this
            // activity. The null check covers a restart exit, where OnCreate never assigned
            // rlRoot.
            rlRoot?.ViewTreeObserver.RemoveOnGlobalLayoutListener(this);

            if (videoView != null)
                videoView.StopPlayback();
        }

        async void BtnRedeem_Click(object sender, System.EventArgs e)
        {
            // Redeem turns scorecard animation off and sets GoToRedeem before opening prizes.
            // Close turns the animation on instead.
            Session.AnimateScorecard = false;
            Session.GoToRedeem = true;
            await this.NavigateTo<MVVM.ViewModels.PrizesViewModel>(true);
            Finish();
        }

        void BtnClose_Click(object sender, System.EventArgs e)
        {
            Session.AnimateScorecard = true;
            Finish();
        }

        public void OnGlobalLayout()
        {
            if (!isVideoSet)
            {
                // A measured height of zero means layout has not happened yet, so the callback
                // waits for the next pass.
                if (videoView.MeasuredHeight > 0)
                {
                    isVideoSet = true;

                    var lp = videoView.LayoutParameters;
                    // Width is derived from the measured height at 16:9 using integer maths. For
                    // example, a height of 540 gives a width of 960.
                    lp.Width = videoView.MeasuredHeight * 16 / 9;
                    videoView.LayoutParameters = lp;

                    videoView.SetVideoURI(Session.GetResourceUri(this, Resource.Raw.App_3rdPrizeCap));
                    videoView.Start();
                }
            }
        }
    }
}
