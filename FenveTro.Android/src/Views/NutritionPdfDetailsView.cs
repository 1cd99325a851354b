/*
 * A dialog-styled activity that loads one nutrition PDF's details through its view model and shows
 * the document one page at a time, drawn as a bitmap into an image inside a scroll view. Touches
 * go through DispatchTouchEvent to a GestureDetector, so horizontal swipes change
 * currentPageNumber, and arrow keys do the same. OpenPdfPage then clamps that number to the page
 * range and renders the page. The download button adds the remote thumbnail size to the PDF
 * content length, asks for confirmation and checks the total against a stored DownloadLimit, which
 * it may raise. It then shows a DownloadingFragment. Click and refresh handlers are attached in
 * OnResume and detached in OnPause.
 */
using System;
using System.Threading.Tasks;
using Android.Views;
using Android.Widget;
using MvvmCross;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Core;
using Point = Android.Graphics.Point;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Console = System.Console;
using Java.Nio;
using Matrix = Com.Artifex.Mupdf.Fitz.Matrix;
using Com.Artifex.Mupdf.Fitz.Android;
using Com.Artifex.Mupdf.Fitz;
using FenveTro.MVVM;
using FenveTro.MVVM.ViewModels;
using Task = System.Threading.Tasks.Task;
using MvvmCross.Base;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Database;
using MvvmCross.ViewModels;
using MvvmCross.Plugin.Messenger;
using Android.OS;
using FenveTro.MVVM.Enums;
using AndroidX.Fragment.App;
using Android.App;
using FenveTro.Android.Support;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Services;
using FenveTro.MVVM.Messages;
using Android.Content;
using AlertDialog = Android.App.AlertDialog;

using System.Linq.Expressions;

namespace FenveTro.Android.Views
{
    [Activity(Label = "DORVEFEN YOGA", Theme = "@style/CustomDialogTheme")]
    public class NutritionPdfDetailsView : BaseMvxActivity, GestureDetector.IOnGestureListener
    {
        /// <summary>
        /// Icons for the downloaded and not-downloaded states. They are static, so every instance
        /// shares them, and each OnCreate decodes them again.
        /// </summary>
        static Bitmap Stored { get; set; }

        static Bitmap NotStored { get; set; }

        IAnalyticsService analyticsService;

        RelativeLayout rootLayout;

        View btnClose;

        private ImageButton downloadButton;

        NutritionPdfDetailsViewModel viewModel;

        /// <summary>
        /// These handler fields are reassigned on each download click, so they hold the handlers of
        /// the latest confirmation dialogs.
        /// </summary>
        private EventHandler<DialogClickEventArgs> okHandler;

        EventHandler<DialogClickEventArgs> exceedLimit;

        EventHandler<DialogClickEventArgs> cancelHandler2;

        EventHandler<DialogClickEventArgs> cancelHandler;

        /// <summary>
        /// Storage usage read when the first confirmation is accepted. The limit-exceeded handler
        /// reuses it to compute the raised limit.
        /// </summary>
        private long usedSpace;

        AlertDialog.Builder errorDialog;

        Dialog builderLoading;
        TextView txtLoading;
        AnimationDrawable loadingViewAnim;
        /// <summary>
        /// Set in OnCreate and read by LogAnalytics to measure time on screen. Because it is
        /// static, a newer instance's OnCreate overwrites it.
        /// </summary>
        private static DateTime startTime;

        Document document;
        ImageView ivPdf;
        ScrollView svPdf;
        GestureDetector gestureDetector;
        /// <summary>
        /// Zero-based index of the page on screen. Swipes and keys can push it one step out of
        /// range before OpenPdfPage clamps it back.
        /// </summary>
        int currentPageNumber = 0;
        /// <summary>
        /// Fling thresholds in pixels and pixels per second. A swipe must travel more than 120 px
        /// horizontally, drift no more than 250 px vertically and move faster than 200 px/s
        /// horizontally.
        /// </summary>
        const int SWIPE_MIN_DISTANCE = 120;
        const int SWIPE_MAX_OFF_PATH = 250;
        const int SWIPE_THRESHOLD_VELOCITY = 200;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            // Added this as Android 10 didnt initialize MvxSetupSingleton when using deep link
            var setupSingleton = MvxAndroidSetupSingleton.EnsureSingletonAvailable(ApplicationContext);
            // This runs before base.OnCreate so that MvvmCross is set up when the base activity
            // starts.
            setupSingleton.EnsureInitialized();

            base.OnCreate(savedInstanceState);
            // If the application object has not finished initializing, the app is restarted and
            // the rest of this setup is skipped.
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }
            // Android requires window features to be requested before SetContentView.
            this.RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.nutrition_pdf_detail_view);
            analyticsService = MvvmCross.Mvx.IoCProvider.Resolve<IAnalyticsService>();

            analyticsService.LogScreen("NutritionPdfDetails");
            startTime = DateTime.Now;

            Window.AddFlags(WindowManagerFlags.KeepScreenOn);
            this.Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
            this.Window.SetBackgroundDrawableResource(global::Android.Resource.Color.Transparent);

            // image layout
            ivPdf = FindViewById<ImageView>(Resource.Id.imageSourceHtml);
            svPdf = FindViewById<ScrollView>(Resource.Id.scrollViewSourceHtml);
            gestureDetector = new GestureDetector(this, this);

            viewModel = (NutritionPdfDetailsViewModel)ViewModel;

            builderLoading = new Dialog(this, Resource.Style.FullHeightDialog);
            View view = this.LayoutInflater.Inflate(Resource.Layout.loading_screen, null);
            builderLoading.SetContentView(view);

            builderLoading.Window.SetBackgroundDrawableResource(global::Android.Resource.Color.Transparent);

            builderLoading.SetCanceledOnTouchOutside(false);
            builderLoading.SetCancelable(false);
            txtLoading = view.FindViewById<TextView>(Resource.Id.loading_txt);

            var imgLoading = view.FindViewById<ImageView>(Resource.Id.img_loading);
            imgLoading.SetBackgroundResource(Resource.Drawable.gifloading);
            loadingViewAnim = (AnimationDrawable)imgLoading.Background;
            txtLoading.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

            var detailLayout = FindViewById<RelativeLayout>(Resource.Id.mainlayout);
            detailLayout.Visibility = ViewStates.Gone;
            // These options are used only for the detailpdf background decode. InScaled set to
            // false keeps the resource's pixel size with no density scaling.
            BitmapFactory.Options opts = new BitmapFactory.Options();
            opts.InSampleSize = 1;
            opts.InScaled = false;
            Stored = BitmapFactory.DecodeResource(Resources, Resource.Mipmap.nutrition_downloaded);
            NotStored = BitmapFactory.DecodeResource(Resources, Resource.Mipmap.nutrition_download);

            rootLayout = FindViewById<RelativeLayout>(Resource.Id.mainlayout);
            WindowManagerLayoutParams paras = this.Window.Attributes;
            // The window is 50 px smaller than the display in each direction, so a 1080x1920
            // screen gives a 1030x1870 window.
            paras.Height = Resources.DisplayMetrics.HeightPixels - 50;
            paras.Width = Resources.DisplayMetrics.WidthPixels - 50;
            this.Window.Attributes = paras;

            btnClose = FindViewById(Resource.Id.close_detail_pdf);
            downloadButton = FindViewById<ImageButton>(Resource.Id.downloadButton);

            // The loading dialog covers the wait while the details load on the thread pool. The
            // continuation is posted to the UI thread because it touches views.
            ShowLoading();
            await Task.Run(() => viewModel.GetNutritionPdfDetails(viewModel.NutritionId));
            RunOnUiThread(() =>
            {
                DismissLoading();
                // On error, only the error message is shown and the detail layout stays Gone.
                if (viewModel.HasException)
                {
                    ErrorHandling.ShowErrorMessage("NutritionPdfDetails", this, true);
                }
                else
                {
                    detailLayout.Visibility = ViewStates.Visible;
                    using var backgroundBitmap = BitmapFactory.DecodeResource(Resources, Resource.Mipmap.detailpdf, opts);
                    using (var background = new BitmapDrawable(Resources, backgroundBitmap))
                    {
                        detailLayout.Background = background;
                    }

                    // The PDF counts as downloaded when a NutritionDownloadedContent row has a
                    // RemoteId equal to the PDF's Id. In that case the button shows the stored
                    // icon and is disabled.
                    if (viewModel.DBService.Exists<NutritionDownloadedContent>(x => x.RemoteId == viewModel.NutritionPdf.Id))
                    {
                        downloadButton.SetImageBitmap(Stored);
                        downloadButton.Enabled = false;
                    }
                    else
                    {
                        downloadButton.SetImageBitmap(NotStored);
                    }

                    // A blank VideoUrl means the document is opened in memory from Content.
                    // Otherwise VideoUrl is passed to OpenDocument as the document location.
                    document = string.IsNullOrWhiteSpace(viewModel.NutritionPdf.VideoUrl) ? Document.OpenDocument(viewModel.NutritionPdf.Content, "") : Document.OpenDocument(viewModel.NutritionPdf.VideoUrl);
                    // Renders page 0 first.
                    OpenPdfPage(currentPageNumber);
                }
            });

        }

        protected override void OnResume()
        {
            base.OnResume();

            // Each handler added here is removed in OnPause, so repeated resumes never stack
            // subscriptions.
            btnClose.Click += btnClose_Click;
            downloadButton.Click += downloadButton_Click;
            ErrorHandling.Refresh += ErrorHandling_RefreshAsync;
        }

        protected override void OnPause()
        {
            base.OnPause();

            btnClose.Click -= btnClose_Click;
            downloadButton.Click -= downloadButton_Click;
            ErrorHandling.Refresh -= ErrorHandling_RefreshAsync;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            var messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            messenger.Publish(new DetailOpenedMessage(this, false));
            builderLoading?.Dispose();
            loadingViewAnim?.Dispose();
            // The root layout's background drawable is disposed and then detached from the layout.
            rootLayout?.Background?.Dispose();
            if (rootLayout != null)
                rootLayout.Background = null;
            errorDialog?.Dispose();
        }

        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            // The base dispatch runs first so the scroll view and buttons still get the event. The
            // return value comes only from the gesture detector, not from the base dispatch.
            base.DispatchTouchEvent(ev);
            return gestureDetector != null && gestureDetector.OnTouchEvent(ev);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            LogAnalytics();
            Finish();
        }

        private async void downloadButton_Click(object sender, EventArgs e)
        {
            // When offline, only an information dialog is shown and the button stays enabled.
            if (!DownloadSupport.IsNetworkAvailable(this))
            {
                errorDialog = new AlertDialog.Builder(this, Resource.Style.MyAlertDialogStyle);
                errorDialog.SetMessage(GetString(Resource.String.no_internet));
                errorDialog.SetPositiveButton("Ok", (sen, de) => { });
                if (!IsFinishing)
                    RunOnUiThread(() => errorDialog.Show());
            }
            else
            {
                RunOnUiThread(() =>
                {
                    // The button is disabled while the size check runs, which blocks repeat
                    // clicks. The Cancel handlers enable it again.
                    ShowLoading(GetString(Resource.String.verifying_space_availability));
                    downloadButton.Enabled = false;
                });
                var model = ((NutritionPdfDetailsViewModel)ViewModel).NutritionPdf;
                var thumbnailFileSizeTask = DownloadSupport.CreateRemoteFileSizeTask(model.ImageUrl);
                var thumbnailFileSize = await thumbnailFileSizeTask;
                var pdfFileSize = model.Content.Length;
                RunOnUiThread(DismissLoading);
                // The total is the remote thumbnail size plus Content.Length. For example, 200000
                // + 1500000 = 1700000 bytes, which is shown formatted by SizeSuffix.
                var fileSize = thumbnailFileSize + pdfFileSize;

                var builder = new AlertDialog.Builder(this, Resource.Style.MyAlertDialogStyle);
                builder.SetMessage(string.Format(GetString(Resource.String.download_quiz_alert), DownloadHelper.SizeSuffix(fileSize)));
                okHandler = async (s, de) =>
                {
                    this.usedSpace = DownloadHelper.GetCurrentStorageUsage(viewModel.DBService);
                    var downloadLimit = viewModel.DBService.GetItem<DownloadLimit>();
                    // For example, with 900 MB used, a 150 MB file and a 1000 MB limit, 1050 >
                    // 1000, so the limit dialog appears instead of downloading.
                    if ((this.usedSpace + fileSize) > downloadLimit.Limit)
                    {
                        AlertDialog.Builder builder2 = new(this, Resource.Style.MyAlertDialogStyle);
                        builder2.SetMessage(string.Format(GetString(Resource.String.limit_exceed), DownloadHelper.SizeSuffix(downloadLimit.Limit)));
                        exceedLimit = async (send, dec) =>
                        {
                            // Accepting raises the limit to exactly the usage after this download
                            // (1050 MB in the example) and saves it before downloading.
                            downloadLimit.Limit = this.usedSpace + fileSize;
                            await viewModel.DBService.InsertUpdateItemAsync<DownloadLimit>(downloadLimit);
                            await Download();
                        };
                        builder2.SetPositiveButton("OK", exceedLimit);
                        // Cancelling either dialog restores the clickable not-downloaded state.
                        cancelHandler2 = (send, dec) =>
                        {
                            downloadButton.Enabled = true;
                            downloadButton.SetImageBitmap(NotStored);
                        };
                        builder2.SetNegativeButton("Cancel", cancelHandler2);
                        builder2.Show();
                    }
                    else
                    {
                        await Download();
                    }
                };
                builder.SetPositiveButton("OK", okHandler);
                cancelHandler = (s, de) =>
                {
                    RunOnUiThread(() =>
                    {
                        downloadButton.Enabled = true;
                        downloadButton.SetImageBitmap(NotStored);
                    });
                };
                builder.SetNegativeButton("Cancel", cancelHandler);
                builder.Show();
            }
        }

        private async void ErrorHandling_RefreshAsync(object sender, bool e)
        {
            // Refresh opens a fresh detail screen through navigation and then closes this one.
            await viewModel.NavigationService.Navigate<NutritionPdfDetailsViewModel>();
            Finish();
        }

        /// <summary>
        /// The message defaults to "Loading". The text is set before the dialog is shown.
        /// </summary>
        private void ShowLoading(string message = "Loading")
        {
            txtLoading.Text = message;
            builderLoading.Show();
            loadingViewAnim.Start();
        }

        private void DismissLoading()
        {
            builderLoading?.Dismiss();
            loadingViewAnim.Stop();
        }

        /// <summary>
        /// Returning true marks the down event as handled, and DispatchTouchEvent passes that
        /// result on.
        /// </summary>
        public bool OnDown(MotionEvent e)
        {
            return true;
        }

        public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            try
            {
                // Flings that drift more than 250 px vertically are ignored. For example, a swipe
                // from (600,400) to (300,450) moves 300 px left and 50 px down, so at more than
                // 200 px/s it goes to the next page.
                if (System.Math.Abs(e1.GetY() - e2.GetY()) > SWIPE_MAX_OFF_PATH)
                {
                    return false;
                }

                //right to left swipe
                if ((e1.GetX() - e2.GetX()) > SWIPE_MIN_DISTANCE && System.Math.Abs(velocityX) > SWIPE_THRESHOLD_VELOCITY)
                {
                    // The number may pass the last page here; OpenPdfPage pulls it back.
                    currentPageNumber += 1;
                    OpenPdfPage(currentPageNumber);
                }
                //left to right swipe
                else if ((e2.GetX() - e1.GetX()) > SWIPE_MIN_DISTANCE && System.Math.Abs(velocityX) > SWIPE_THRESHOLD_VELOCITY)
                {
                    currentPageNumber -= 1;
                    OpenPdfPage(currentPageNumber);
                }
            }
            catch (Exception e)
            {
                // Any exception is written to the console and the fling still returns false.
                Console.WriteLine(e);
            }

            return false;
        }

        public void OnLongPress(MotionEvent e)
        {

        }

        public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
        {
            return true;
        }

        public void OnShowPress(MotionEvent e)
        {

        }

        public bool OnSingleTapUp(MotionEvent e)
        {
            return true;
        }

        /// <summary>
        /// Arrow keys only turn pages while a document is open and the page image or its scroll
        /// view has focus. Any other key still calls OpenPdfPage with the unchanged number, which
        /// re-renders the current page.
        /// </summary>
        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            // && binds tighter than ||, so the base handler alone runs when there is no document
            // or when neither the image nor the scroll view has focus.
            if (document == null || !ivPdf.HasFocus && !svPdf.HasFocus)
                return base.OnKeyDown(keyCode, e);
            switch (keyCode)
            {
                case Keycode.DpadRight:
                    currentPageNumber += 1;
                    break;
                case Keycode.DpadLeft:
                    currentPageNumber -= 1;
                    break;
            }

            OpenPdfPage(currentPageNumber);
            // The base handler still runs after the page change, so the key also gets its default
            // handling.
            return base.OnKeyDown(keyCode, e);
        }

        private void OpenPdfPage(int pageNumber)
        {
            // Out-of-range numbers are reset to the nearest valid index and nothing is redrawn.
            // With 5 pages, swiping forward from index 4 gives 5, which is reset to 4.
            if (pageNumber < 0)
            {
                currentPageNumber = 0;
                return;
            }

            if (pageNumber >= document.CountPages())
            {
                currentPageNumber = document.CountPages() - 1;
                return;
            }
            Page page = document.LoadPage(pageNumber);

            Point size = new Point();
            // The page is scaled with FitPage to the display's width and height, not to the
            // window's reduced size.
            WindowManager.DefaultDisplay.GetSize(size);
            Matrix matrix = AndroidDrawDevice.FitPage(page, size.X, size.Y);

            Bitmap bmp = AndroidDrawDevice.DrawPage(page, matrix);
            ivPdf.SetImageBitmap(bmp);

            // Scrolling back to the top is delayed by 100 ms so the new image can be laid out
            // first.
            svPdf.PostDelayed(() =>
            {
                svPdf.SmoothScrollTo(0, 0);
            }, 100);
        }

        private async Task Download()
        {
            NutritionPdfDetailsViewModel model = (NutritionPdfDetailsViewModel)ViewModel;
            // The transaction is begun on the calling thread. The fragment is built on the thread
            // pool, and showing it is posted to the UI thread. The awaited task ends once the show
            // is posted, not when the download finishes.
            var transaction = SupportFragmentManager.BeginTransaction();
            await Task.Run(() =>
            {
                var downloadDialogFragment = new DownloadingFragment(this, SessionContext.DownloadedContentBasePath, model, downloadButton, NutritionType.NutritionPdf);
                RunOnUiThread(() => downloadDialogFragment.Show(transaction, "download_dialog_fragment"));
            });
        }

        private void LogAnalytics()
        {
            try
            {
                // Elapsed time is formatted as hours, minutes and seconds, so 65 seconds becomes
                // "00:01:05". The progress value is the fixed string "100%".
                var elapsed = DateTime.Now - startTime;
                analyticsService.LogContent(viewModel.NutritionPdf.Title, "DORVEFENNutritionPdf", "NutritionPdfDetails", elapsed.ToString(@"hh\:mm\:ss"), "100%");
            }
            catch (Exception)
            {
            }
        }
    }
}
