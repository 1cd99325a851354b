/*
 * Shows a landscape settings screen for download storage. It measures free space on the root and
 * external volumes, reads the saved download limit and the current usage, and places a progress
 * bar, a usage marker and a draggable limit slider from those numbers. OnCreate does the setup
 * once and stores the slider geometry (width, maxLeft, diffleft), which the touch and D-pad
 * handlers later read. OnResume attaches the click and touch handlers and OnPause removes them.
 * Slider moves go through MoveSliderButton, which computes newLimitTouch, and UpdateDownloadLimit
 * writes that value into the stored DownloadLimit record.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using FenveTro.Android.Adapters;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;
using MvvmCross.Platforms.Android.Views;
using Exception = System.Exception;
using String = System.String;

namespace FenveTro.Android.Views
{
    [Activity(Label = "Settings", ScreenOrientation = ScreenOrientation.Landscape)]
    public class SettingsView : BaseOActivity
    {
        ProgressBar downloadProgress;
        TextView txtLimit, txtRemaining, txtCurrent;
        FrameLayout prgLayout;
        ImageView imgCurrent;
        /// <summary>
        /// left and right are the slider's proposed pixel edges, set by the touch or key handler
        /// just before MoveSliderButton reads them. width is the progress frame's layout width,
        /// maxLeft is the largest left edge that keeps the slider inside it, and diffleft is the
        /// screen offset subtracted from raw touch X.
        /// </summary>
        int left, right, limitPerc, width, diffleft, maxLeft;
        /// <summary>
        /// Finger X inside the slider at touch down, so the slider keeps the same grab point while
        /// it is dragged.
        /// </summary>
        float _viewX;
        /// <summary>
        /// Byte counts. availableSpace is the sum of free bytes on both volumes and acts as the
        /// 100% scale for every percentage. newLimitTouch is the limit the slider currently points
        /// at.
        /// </summary>
        long limit, dataSize, availableSpace,
            internalStorage, externalStorage, newLimitTouch;
        SettingsViewModel vm;

        Button btnDownloadNav, btnSubs, btnPref, btnProfile, btnClear, btnSupport;

        View btnSlider;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // When the application reports it is not initialized and the activity is not already
            // finishing, the app is restarted instead. None of the views or fields below are set
            // up in that branch.
            if(!((FenveTroApplication)Application).isAppInitialized && !IsFinishing) {
                AppRestartHelper.RestartApp(this);
            } else {
                SetContentView(Resource.Layout.SettingsLayout);
                analyticsService.LogScreen("Settings");
                analyticsService.LogScreen("MyDownloads");

                vm = (SettingsViewModel)base.ViewModel;
                CustomAdapter.SelectedMenu = 9;

                btnDownloadNav = FindViewById<Button>(Resource.Id.downloadBtn);
                btnSubs = FindViewById<Button>(Resource.Id.subsBtn);
                btnPref = FindViewById<Button>(Resource.Id.prefBtn);
                btnProfile = FindViewById<Button>(Resource.Id.profileBtn);
                btnSupport = FindViewById<Button>(Resource.Id.btnSupport);

                // On screen sizes other than normal, the downloads button gets a top compound
                // drawable and orange text, behind a null check. On normal size the same drawable
                // becomes its background.
                if (Session.ScreenLayout != ScreenLayout.SizeNormal) {
                    if(btnDownloadNav != null) {
                        btnDownloadNav.SetCompoundDrawablesWithIntrinsicBounds(null, ContextCompat.GetDrawable(this, Resource.Drawable.menu_downloads_on), null, null);
                        btnDownloadNav.SetTextColor(Color.ParseColor("#f1511a"));
                    }
                } else {
                    btnDownloadNav.SetBackgroundResource(Resource.Drawable.menu_downloads_on);
                }
                btnDownloadNav.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnSubs.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnPref.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnProfile.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnSupport.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

                Color bar_blue = Color.ParseColor("#2ba9e0");
                Color bar_green = Color.ParseColor("#8BC53F");
                Color bar_red = Color.ParseColor("#C41A2F");

                RelativeLayout settingsLayout = FindViewById<RelativeLayout>(Resource.Id.topLayout);
                TextView lblLimit = FindViewById<TextView>(Resource.Id.lblLimit);
                TextView lblDisk = FindViewById<TextView>(Resource.Id.lblDisk);
                TextView lblTotalSpace = FindViewById<TextView>(Resource.Id.lblTotalSpace);
                TextView txtVersion = FindViewById<TextView>(Resource.Id.txtVersion);

                txtLimit = FindViewById<TextView>(Resource.Id.txtLimit);
                txtRemaining = FindViewById<TextView>(Resource.Id.txtRemaining);
                txtCurrent = FindViewById<TextView>(Resource.Id.txtCurrentUsage);

                btnSlider = FindViewById(Resource.Id.btnProgressSlider);
                prgLayout = FindViewById<FrameLayout>(Resource.Id.progressBarLayout);
                imgCurrent = FindViewById<ImageView>(Resource.Id.imgCurrentPosition);

                StatFs intStat = new StatFs(global::Android.OS.Environment.RootDirectory.AbsolutePath);
                StatFs extStat = new StatFs(global::Android.OS.Environment.ExternalStorageDirectory.AbsolutePath);

                // Free bytes are available blocks times block size. For example, 1,000,000 blocks
                // of 4096 bytes gives 4,096,000,000. The Long variants keep the product in 64
                // bits.
                internalStorage = intStat.AvailableBlocksLong * intStat.BlockSizeLong;
                externalStorage = extStat.AvailableBlocksLong * extStat.BlockSizeLong;

                availableSpace = internalStorage + externalStorage;

                downloadProgress = FindViewById<ProgressBar>(Resource.Id.downloadProgress);
                btnClear = FindViewById<Button>(Resource.Id.btnClear);

                //add font family to views
                lblLimit.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                lblTotalSpace.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                lblDisk.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

                txtLimit.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                txtRemaining.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                txtCurrent.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnSubs.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnDownloadNav.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                btnClear.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                txtVersion.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

                //change colors
                lblLimit.SetTextColor(bar_blue);
                lblDisk.SetTextColor(bar_blue);
                txtLimit.SetTextColor(bar_green);
                txtCurrent.SetTextColor(bar_green);
                txtRemaining.SetTextColor(bar_red);

                lblTotalSpace.Text = GetString(Resource.String.settings_storage_allocation);
                // Track has to run before CurrentVersion is read.
                Microsoft.Maui.ApplicationModel.VersionTracking.Track();
                txtVersion.Text = "VERSION: " + Microsoft.Maui.ApplicationModel.VersionTracking.CurrentVersion;

                //data
                limit = databaseService.GetItem<DownloadLimit>().Limit;
                dataSize = DownloadHelper.GetCurrentStorageUsage(databaseService);

                //download text info
                txtLimit.Text = String.Format("{0} / {1}", DownloadHelper.SizeSuffix(dataSize), DownloadHelper.SizeSuffix(limit));

                txtRemaining.Text = String.Format("{0}\nREMAINING STORAGE", DownloadHelper.SizeSuffix(availableSpace));
                txtCurrent.Text = String.Format("{0}\nCURRENT USAGE", DownloadHelper.SizeSuffix(dataSize));

                //percentages
                int usagePerc = (int)((dataSize * 100) / (availableSpace));
                limitPerc = (int)((limit * 100) / (availableSpace));

                // The slider's starting left margin is limitPerc percent of the bar's layout width
                // in pixels. For example, a width of 800 with limitPerc 25 gives 200.
                int suggestedLimitProgress = downloadProgress.LayoutParameters.Width * limitPerc / 100;

                FrameLayout.LayoutParams btnSliderMarginParams = (FrameLayout.LayoutParams)btnSlider.LayoutParameters;
                btnSliderMarginParams.LeftMargin = suggestedLimitProgress;
                btnSlider.LayoutParameters = btnSliderMarginParams;

                RelativeLayout.LayoutParams btnCurrentSliderMarginParams = (RelativeLayout.LayoutParams)imgCurrent.LayoutParameters;
                // The marker margin is a fixed dp offset plus the usage share of the bar width in
                // dp, then converted back to pixels. Density is a float, so the division is not
                // truncated. For example, width 800 px, density 2 and usagePerc 50 give 400 dp *
                // 50 / 100 = 200, plus 58 = 258 dp, times 2 = 516 px.
                if (Session.ScreenLayout == ScreenLayout.SizeXlarge)
                {
                    btnCurrentSliderMarginParams.LeftMargin = (int)(((75 + (downloadProgress.LayoutParameters.Width / this.Resources.DisplayMetrics.Density * usagePerc / 100)) * this.Resources.DisplayMetrics.Density));
                }
                else
                {
                    btnCurrentSliderMarginParams.LeftMargin = (int)(((58 + (downloadProgress.LayoutParameters.Width / this.Resources.DisplayMetrics.Density * usagePerc / 100)) * this.Resources.DisplayMetrics.Density));
                }

                imgCurrent.LayoutParameters = btnCurrentSliderMarginParams;

                //set progress and all
                downloadProgress.Progress = usagePerc;
                downloadProgress.Max = 100;

                settingsLayout.SetBackgroundResource(Resource.Color.white);

                // A pending deep link can run a view model command and finish this activity before
                // setup reaches the end.
                if (SessionContext.DeepLinkingMessageContent != null)
                {
                    ProcessDeepLinking();
                }

                DisplayMetrics metrics = Resources.DisplayMetrics;
                width = prgLayout.LayoutParameters.Width;
                // maxLeft is the frame width minus the slider width. For example, 800 - 40 = 760.
                // It is the divisor in MoveSliderButton.
                maxLeft = width - btnSlider.LayoutParameters.Width;

                // diffleft converts a raw screen X into a position inside the frame: 115 dp on
                // extra-large screens and 58 dp elsewhere.
                if (Session.ScreenLayout == ScreenLayout.SizeXlarge)
                {
                    diffleft = (int)(115 * metrics.Density);
                }
                else
                {
                    diffleft = (int)(58 * metrics.Density);
                }
            }
        }

        /// <summary>
        /// Handlers are removed here and added again in OnResume, so each one is subscribed once
        /// per foreground period.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            btnDownloadNav.Click -= btnDownloadNav_Click;
            btnSubs.Click -= btnSubs_Click;
            btnPref.Click -= btnPref_Click;
            btnProfile.Click -= btnProfile_Click;
            btnSupport.Click -= btnSupport_Click;
            btnClear.Click -= btnClear_Click;
            btnSlider.Touch -= btnSlider_Touch;
        }

        protected override void OnResume()
        {
            base.OnResume();
            btnDownloadNav.Click += btnDownloadNav_Click;
            btnSubs.Click += btnSubs_Click;
            btnPref.Click += btnPref_Click;
            btnProfile.Click += btnProfile_Click;
            btnSupport.Click += btnSupport_Click;
            btnClear.Click += btnClear_Click;
            btnSlider.Touch += btnSlider_Touch;

            // Closes the loading dialog that btnDownloadNav_Click shows before it navigates.
            RunOnUiThread(() => PopupHelper.DismissLoadingDialog(this));
        }

        /// <summary>
        /// Each navigation handler runs its view model command and then finishes this activity.
        /// </summary>
        private void btnSupport_Click(object sender, EventArgs e)
        {
            vm.ShowSupportCommand.Execute(null);
            Finish();
        }

        private void btnPref_Click(object sender, EventArgs e)
        {
            vm.ShowPreferencesCommand.Execute(null);
            Finish();
        }

        private void btnProfile_Click(object sender, EventArgs e)
        {
            vm.ShowProfileCommand.Execute(null);
            Finish();
        }

        private void btnSubs_Click(object sender, EventArgs e)
        {
            try
            {
                vm.ShowSubscriptionCommand.Execute(null);

                Finish();
            }
            catch (Exception ex)
            {
                // Any exception from the command or Finish is shown as a long toast whose text
                // starts with "S".
                Toast.MakeText(this, "S " + ex, ToastLength.Long).Show();
            }
        }

        private void btnDownloadNav_Click(object sender, EventArgs e)
        {
            // The loading dialog is shown on the UI thread before the command runs.
            RunOnUiThread(() =>
            {
                PopupHelper.ShowLoadingDialog(this, "Loading");
            });

            vm.ShowSettingsCommand.Execute(null);
            Finish();
        }

        /// <summary>
        /// Asks for confirmation first. "No" does nothing. "Yes" removes the three download tables
        /// and all files, puts the marker back at its zero-usage offset (the same 75 or 58 dp base
        /// that OnCreate uses) and rewrites the usage and limit text.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            analyticsService.LogClick("ClearMyDownloadsButton");
            AlertDialog.Builder dialog = new AlertDialog.Builder(this, Resource.Style.AlertDialogTheme);
            dialog.SetMessage("Are you sure?");

            dialog.SetPositiveButton("Yes", (s, de) =>
            {
                databaseService.DeleteItems<DownloadedContent>();
                databaseService.DeleteItems<NutritionDownloadedContent>();
                databaseService.DeleteItems<DownloadedTag>();
                DownloadSupport.DeleteAllFiles();
                RelativeLayout.LayoutParams btnCurrentSliderMarginParams = (RelativeLayout.LayoutParams)imgCurrent.LayoutParameters;
                if (Session.ScreenLayout == ScreenLayout.SizeXlarge)
                {
                    btnCurrentSliderMarginParams.LeftMargin = (int)(75 * this.Resources.DisplayMetrics.Density);
                }
                else
                {
                    btnCurrentSliderMarginParams.LeftMargin = (int)(58 * this.Resources.DisplayMetrics.Density);
                }
                imgCurrent.LayoutParameters = btnCurrentSliderMarginParams;
                txtCurrent.Text = "0 MB\nCURRENT USAGE";
                // The limit shown is read back from the database, so it reflects any slider change
                // made on this screen.
                txtLimit.Text = "0.0 MB/" + DownloadHelper.SizeSuffix(databaseService.GetItem<DownloadLimit>().Limit);
            });

            dialog.SetNegativeButton("No", (s, de) => { });

            dialog.Show();
        }


        /// <summary>
        /// Down records the grab offset and loads the stored limit into newLimitTouch. Move turns
        /// the raw X into a frame-relative left edge; for example, RawX 500, grab 20 and diffleft
        /// 116 give left 364. Up saves whatever limit the last Move produced.
        /// </summary>
        void btnSlider_Touch(object sender, View.TouchEventArgs e)
        {
            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    _viewX = e.Event.GetX();
                    newLimitTouch = databaseService.GetItem<DownloadLimit>().Limit;
                    break;
                case MotionEventActions.Move:
                    left = (int)(e.Event.RawX - _viewX - diffleft);
                    right = left + btnSlider.LayoutParameters.Width;
                    MoveSliderButton();
                    break;
                case MotionEventActions.Up:
                    UpdateDownloadLimit(newLimitTouch);
                    break;
            }
        }

        /// <summary>
        /// D-pad keys only act while the slider has focus. Each press moves it a tenth of the frame
        /// width (for example, 80 px for a width of 800), right positive and left negative. The new
        /// limit is saved on every press. Other keys go to the base handler.
        /// </summary>
        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            bool handled = false;

            if (btnSlider.HasFocus)
            {
                int keyMove = width / 10;
                switch (keyCode)
                {
                    case Keycode.DpadRight:
                        handled = true;
                        break;
                    case Keycode.DpadLeft:
                        keyMove *= -1;
                        handled = true;
                        break;
                }

                if (handled)
                {
                    // The new edges come from the slider's current laid-out position, not from the
                    // stored limit.
                    left = btnSlider.Left + keyMove;
                    right = btnSlider.Right + keyMove;

                    MoveSliderButton();
                    UpdateDownloadLimit(newLimitTouch);
                }
            }
            return (handled || base.OnKeyDown(keyCode, e));
        }

        /// <summary>
        /// Clamps the slider to the frame and derives the limit from its position. Left of zero
        /// gives limit 0 at the start edge. Past the right edge gives all of availableSpace at the
        /// end edge. Otherwise the limit is proportional.
        /// </summary>
        void MoveSliderButton()
        {
            if (left < 0)
            {
                newLimitTouch = 0;
                btnSlider.Layout(0, btnSlider.Top, btnSlider.LayoutParameters.Width, btnSlider.Bottom);
            }
            else if (right > width)
            {
                newLimitTouch = availableSpace;
                btnSlider.Layout(width - btnSlider.LayoutParameters.Width, btnSlider.Top, width, btnSlider.Bottom);
            }
            else
            {
                // The percentage step uses integer division, so the limit moves in 1% steps of
                // availableSpace. For example, left 380 and maxLeft 760 give 50, and 4,000,000,000
                // * 50 / 100 gives 2,000,000,000.
                newLimitTouch = availableSpace * (left * 100 / maxLeft) / 100;
                // Layout places the view directly without changing its layout params, so the
                // margin set in OnCreate stays as it was.
                btnSlider.Layout(left, btnSlider.Top, right, btnSlider.Bottom);
            }

            // Only the limit part of the text changes; usage is the dataSize value read in
            // OnCreate.
            txtLimit.Text = String.Format("{0} / {1}", DownloadHelper.SizeSuffix(dataSize), DownloadHelper.SizeSuffix(newLimitTouch));
        }

        /// <summary>
        /// Reads the single DownloadLimit record, replaces its Limit and writes it back through
        /// InsertUpdateItem.
        /// </summary>
        void UpdateDownloadLimit(long newLimit)
        {
            DownloadLimit dl = databaseService.GetItem<DownloadLimit>();
            dl.Limit = newLimit;
            databaseService.InsertUpdateItem(dl);
        }

        /// <summary>
        /// The shared deep-link content is set to null on every path, so a link is handled only
        /// once. The subsection is compared in lower case. The three known values navigate and
        /// finish this activity, and any other value is dropped.
        /// </summary>
        private void ProcessDeepLinking()
        {
            if (SessionContext.DeepLinkingMessageContent.Subsection == null)
            {
                // If no subsection defined, processing is complete
                SessionContext.DeepLinkingMessageContent = null;
                return;
            }

            switch (SessionContext.DeepLinkingMessageContent.Subsection.ToLower())
            {
                case ("profile"):
                    SessionContext.DeepLinkingMessageContent = null;
                    vm.ShowProfileCommand.Execute(null);
                    Finish();
                    break;
                case ("subscription"):
                    SessionContext.DeepLinkingMessageContent = null;
                    vm.ShowSubscriptionCommand.Execute(null);
                    Finish();
                    break;
                case ("preferences"):
                    SessionContext.DeepLinkingMessageContent = null;
                    vm.ShowPreferencesCommand.Execute(null);
                    Finish();
                    break;
                default:
                    // unknown subsection
                    SessionContext.DeepLinkingMessageContent = null;
                    break;
            }
        }
    }
}
