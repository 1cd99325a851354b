/*
 * Plays a live workout video in an embedded web page on a landscape, screen-on activity, while
 * counting played seconds, adding up calories and showing heart rate from a connected Bluetooth LE
 * monitor. OnGlobalLayout builds the player page once the layout has a landscape size, and the
 * play button toggles both the page's JavaScript play/pause functions and a one-second timer. Each
 * tick runs on the UI thread: it advances the played duration in the view model, saves every 60
 * seconds, and adds calories from the buffered heart rates or, without readings, from weight
 * alone. Bluetooth handlers are attached in OnResume and keep scanning and reconnecting after a
 * lost link. OnPause pauses playback and can post a notification that reopens this activity,
 * OnDestroy disconnects the device, and the complete and exit buttons hand the session to the view
 * model or discard it.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Hardware;
using Android.OS;
using Android.Runtime;
using Android.Webkit;
using Android.Widget;
using AndroidX.Core.App;
using AndroidX.Work;
using FenveTro.Android.Adapters;
using FenveTro.MVVM;
using FenveTro.MVVM.Constants;
using static FenveTro.MVVM.Constants.Constants;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.ViewModels;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Plugin.BLE;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using IAdapter = Plugin.BLE.Abstractions.Contracts.IAdapter;
using Plugin.BLE.Abstractions.EventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EventArgs = System.EventArgs;
using Android.Views;
using Android.Views.Animations;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Disposables;
using Android.Net;
using Android.Media;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Services;
using FenveTro.Android.Support;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// SensorLandscape follows the device between both landscape orientations, and listing these
    /// configuration changes means rotation or a keyboard change does not recreate the activity, so
    /// the timer and web page survive them.
    /// </summary>
    [Activity(
        Label = "DORVEFEN YOGA",
        ScreenOrientation = ScreenOrientation.SensorLandscape,
        ConfigurationChanges = ConfigChanges.KeyboardHidden
            | ConfigChanges.Orientation
            | ConfigChanges.ScreenSize)]
    public class LiveWorkoutSessionView : BaseMvxActivity, ViewTreeObserver.IOnGlobalLayoutListener
    {
        /// <summary>
        /// Receives the selected device in OnDestroy just before it is disconnected.
        /// </summary>
        protected IDevice _deviceToConnect;
        private LiveWorkoutSessionViewModel viewModel;
        private IAnalyticsService analyticsService;
        private System.Threading.Timer timer;
        private IMvxMessenger messenger;
        private MvxSubscriptionToken token;
        private IAdapter adapter;
        /// <summary>
        /// Played seconds for this session; it starts from the view model's stored total and is
        /// copied back to it on each tick.
        /// </summary>
        private int playedDuration;
        /// <summary>
        /// True while the video and timer run; it also gates heart rate zone colouring and
        /// buffering.
        /// </summary>
        private bool liveWorkoutPlaying;
        private bool isDestroying;
        /// <summary>
        /// Set once OnGlobalLayout has seen a landscape size, so later layout passes do not rebuild
        /// the player page; OnPause clears it.
        /// </summary>
        private bool measured;
        private bool isBackgrounded;
        private double caloriesBurned;
        private View btnYes;
        private View btnNo;
        private ImageView btnComplete;
        private ImageView btnPlay;
        private Button btnExitToLibrary;
        private WebView webView;
        private Button btnOpenPopup, btnClosePopup;
        private ImageView imgWarning;
        private TextView txtCal;
        private TextView txtHr;
        private TextView txtRecon;
        private RelativeLayout confirmLayout, calLayout, relativeLayout1;
        /// <summary>
        /// Static, so the analytics session time counts from the latest OnCreate of any instance.
        /// </summary>
        private static DateTime StartTime { get; set; }
        /// <summary>
        /// Heart rate readings taken while playing; it is cleared each time it reaches 8 entries,
        /// so it holds 0 to 7 readings between posts.
        /// </summary>
        private readonly List<int> heartRateArray = new List<int>();
        private ObservableSensorListener observableSensorListener;
        /// <summary>
        /// When true, OnPause posts the backgrounding notification; the exit, complete and
        /// empty-session paths clear it before leaving.
        /// </summary>
        bool showPause = true;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Vital to ensure proper initialization when restarting the process
            MvvmCross.Platforms.Android.Core.MvxAndroidSetupSingleton.EnsureSingletonAvailable(this.ApplicationContext).EnsureInitialized();
            base.OnCreate(savedInstanceState);
            // When the application object reports it was not initialized (for example after the
            // process was restarted), the whole setup is skipped and the app is restarted instead.
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                // If the app is not initialized and not finishing, restart the app
                AppRestartHelper.RestartApp(this);
            }
            else
            {
                // Restores the completion and playing flags saved by OnSaveInstanceState under the
                // same keys.
                if (savedInstanceState != null)
                {
                    isDestroying = savedInstanceState.GetBoolean("DestroyingView");
                    liveWorkoutPlaying = savedInstanceState.GetBoolean("liveWorkoutPlaying");
                }
                this.Window.AddFlags(WindowManagerFlags.KeepScreenOn); //Keeping the screen on during the workout session
                this.Window.AddFlags(WindowManagerFlags.Fullscreen); //Hide the status bar from the screen
                SetContentView(Resource.Layout.view_live_workout_session);
                analyticsService = Mvx.IoCProvider.Resolve<IAnalyticsService>();
                analyticsService.LogScreen("LiveWorkoutSession");
                // Start of the wall-clock session time that LogAnalytics reports.
                StartTime = DateTime.Now;
                adapter = CrossBluetoothLE.Current.Adapter;
                webView = FindViewById<WebView>(Resource.Id.webView);
                txtHr = FindViewById<TextView>(Resource.Id.txtHR);


                imgWarning = FindViewById<ImageView>(Resource.Id.imgWarning);
                //for the show stats popup button
                btnOpenPopup = FindViewById<Button>(Resource.Id.btnClaims);
                btnClosePopup = FindViewById<Button>(Resource.Id.btnClose);


                txtRecon = FindViewById<TextView>(Resource.Id.txtRecon);
                var caloriesLabel = FindViewById<TextView>(Resource.Id.caloriesLabel);
                txtCal = FindViewById<TextView>(Resource.Id.txtCal);
                calLayout = FindViewById<RelativeLayout>(Resource.Id.calLayout);
                btnPlay = FindViewById<ImageView>(Resource.Id.btnPlay);
                btnComplete = FindViewById<ImageView>(Resource.Id.btnComplete);
                btnExitToLibrary = FindViewById<Button>(Resource.Id.btnExit);
                txtHr.SetShadowLayer(25, 0, 0, global::Android.Graphics.Color.Black);
                txtRecon.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                caloriesLabel?.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                txtHr?.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

                messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
                // CloseSessionMessage is handled on the main thread; CloseThis finishes the
                // activity only for the client role.
                token = messenger.SubscribeOnMainThread<CloseSessionMessage>(CloseThis);
                viewModel = (LiveWorkoutSessionViewModel)ViewModel;
                // Remembers which menu section was open so the exit button can return there.
                previousSection = CustomAdapter.SelectedMenu;
                // Continues counting from the view model's stored total rather than from zero, and
                // the calories label likewise shows the stored total.
                playedDuration = viewModel.TotalPlayedDuration;
                txtCal.Text = ((int)viewModel.TotalCaloriesBurned).ToString();
                relativeLayout1 = FindViewById<RelativeLayout>(Resource.Id.relativeLayout1);
                var webSettings = webView.Settings;
                webSettings.JavaScriptEnabled = true;
                webSettings.MediaPlaybackRequiresUserGesture = false;

                // The listener is this activity; OnGlobalLayout builds the video page once the
                // container has a size.
                relativeLayout1.ViewTreeObserver.AddOnGlobalLayoutListener(this);


               
                webView.Measure(webView.MeasuredHeight, webView.MeasuredWidth);

                // Without a connected device the rate shows "--" and only the Bluetooth events
                // attached in OnResume can start heart rate updates.
                if (adapter.ConnectedDevices.Count == 0)
                {
                    txtHr.Text = "--";
                }
                else
                {
                    var sensorManager = SensorManager.FromContext(this);
                    var stepCounterSensor = sensorManager.GetDefaultSensor(SensorType.LinearAcceleration);
                    observableSensorListener = new ObservableSensorListener(sensorManager);
                    sensorManager.RegisterListener(observableSensorListener, stepCounterSensor, SensorDelay.Normal);
                    var observable = observableSensorListener.Buffer(8, 1).Select(xs => xs.Average());
                    // Called directly with the first connected device so heart rate updates start
                    // for a device that was already connected before this activity opened.
                    Adapter_DeviceConnected(this, new DeviceEventArgs() { Device = adapter.ConnectedDevices.FirstOrDefault() });
                }
                // The channel must exist before OnPause posts a notification on it.
                CreateNotificationChannel();
            }
        }
        private void CancelNotification()
        {
            // Removes the backgrounding notification that OnPause posted under the same id.
            NotificationManager notificationManager = (NotificationManager)GetSystemService(Context.NotificationService);
            if (notificationManager != null)
            {
                notificationManager.Cancel(NOTIFICATION_ID);
            }
        }
        /// <summary>
        /// Click and Bluetooth handlers are attached here and detached in OnPause (Bluetooth in
        /// OnDestroy); the Bluetooth handlers are detached first so each is attached only once.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            CancelNotification();
            // Runs on every resume because OnStop clears the Secure flag.
            DisableScreenshotAndRecording();
            btnComplete.Click += BtnComplete_Click;
            btnExitToLibrary.Click += BtnExitToLibrary_Click;
            btnPlay.Click += BtnPlay_Click;
            if (btnOpenPopup != null)
            {
                btnOpenPopup.Click += BtnOpenPopup_Click;
                btnClosePopup.Click += BtnClosePopup_Click;
            }
            try
            {
                adapter.ScanTimeoutElapsed -= Adapter_ScanTimeoutElapsed;
                adapter.DeviceConnected -= Adapter_DeviceConnected;
                adapter.DeviceConnectionLost -= Adapter_DeviceConnectionLost;
                adapter.ScanTimeoutElapsed += Adapter_ScanTimeoutElapsed;
                adapter.DeviceConnected += Adapter_DeviceConnected;
                adapter.DeviceConnectionLost += Adapter_DeviceConnectionLost;
            }
            catch (Exception ex)
            {
                Console.Write("------------------------------------------ERROR ----------------------" + ex.Message);
            }


            // Fresh default clients are set each time the activity resumes.
            webView.SetWebViewClient(new WebViewClient());
            webView.SetWebChromeClient(new WebChromeClient());

            webView.Measure(webView.MeasuredHeight, webView.MeasuredWidth);
            isBackgrounded = false;
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Pauses the player page through the pause function defined in the HTML built by
            // OnGlobalLayout.
            webView.LoadUrl("javascript:pause()");
            btnComplete.Click -= BtnComplete_Click;
            btnExitToLibrary.Click -= BtnExitToLibrary_Click;
            btnPlay.Click -= BtnPlay_Click;
            if (btnOpenPopup != null)
            {
                btnOpenPopup.Click -= BtnOpenPopup_Click;
                btnClosePopup.Click -= BtnClosePopup_Click;
            }
            measured = false;

            // Toggles to the paused state, which disposes the timer so seconds and calories stop
            // counting in the background; liveWorkoutPlaying ends false, so playback does not
            // restart by itself on resume.
            if (liveWorkoutPlaying)
                BtnPlay_Click(this, EventArgs.Empty);
            webView?.StopLoading();
            isBackgrounded = true;
            // Milliseconds is only the millisecond part of the span, so this request code is
            // between 0 and 999.
            var timepassed = (DateTime.Now - DateTime.MinValue).Milliseconds; 
            if (showPause)
            {
                // Tapping the notification reopens this activity through the pending intent, and
                // auto-cancel removes it; OnResume also cancels it.
                var builder = new NotificationCompat.Builder(this, CHANNEL_ID)
               .SetAutoCancel(true)
               .SetContentTitle("DORVEFEN YOGA NOW")
               .SetContentIntent(BuildIntentToShowWorkoutActivity(timepassed))
               .SetSmallIcon(Resource.Mipmap.ic_launcher_round)
               .SetContentText(GetString(Resource.String.LocationBackgroundingNotification));

                var notificationManager = NotificationManagerCompat.From(this);
                notificationManager.Notify(NOTIFICATION_ID, builder.Build());
            }
        }

        /// <summary>
        /// async void, so the awaits below finish after base.OnDestroy has already returned.
        /// </summary>
        protected override async void OnDestroy()
        {
            base.OnDestroy();

            // Disposing unregisters the sensor listener from the SensorManager.
            observableSensorListener?.Dispose();
            observableSensorListener = null;

            if (timer != null)
            {
                await timer.DisposeAsync();
                timer = null;
            }

            messenger?.Unsubscribe<CloseSessionMessage>(token);
            messenger = null;

            if (adapter != null)
            {
                adapter.DeviceConnected -= Adapter_DeviceConnected;
                adapter.ScanTimeoutElapsed -= Adapter_ScanTimeoutElapsed;
                adapter.DeviceConnectionLost -= Adapter_DeviceConnectionLost;
            }

            // Disconnects the selected monitor and clears the shared device and service; any
            // disconnect error is swallowed and the state is then left as it was.
            if (App.Current.State.SelectedDevice != null)
            {
                try
                {
                    _deviceToConnect = App.Current.State.SelectedDevice;
                    await adapter.DisconnectDeviceAsync(_deviceToConnect);
                    App.Current.State.SelectedDevice = null;
                    App.Current.State.SelectedService = null;
                }
                catch (Exception)
                {

                }
            }
            if (adapter != null && adapter.IsScanning)
                await adapter.StopScanningForDevicesAsync();
        }

        /// <summary>
        /// Empty, so the back button does nothing; the session is left only through the exit or
        /// complete buttons.
        /// </summary>
        public override void OnBackPressed()
        {
        }


        protected override void OnSaveInstanceState(Bundle outState)
        {
            // OnCreate reads DestroyingView and liveWorkoutPlaying back under these keys.
            outState.PutBoolean("DestroyingView", isDestroying);
            outState.PutBoolean("liveWorkoutPlaying", liveWorkoutPlaying);
            outState.PutBoolean("isBackgorunded", isBackgrounded);
            base.OnSaveInstanceState(outState);
        }

        // Counts the played seconds and updates the calories burned every second
        void OnTick(object state)
        {
            // The timer calls back on a thread-pool thread, so the counter, view model and calorie
            // update are all moved to the UI thread.
            RunOnUiThread(() =>
            {
                playedDuration++;
                viewModel.TotalPlayedDuration = playedDuration;

                // Save the progress to the database if the 60s interval is completed
                if (viewModel.TotalPlayedDuration > 0 && viewModel.TotalPlayedDuration % 60 == 0)
                {
                    viewModel.SaveWorkoutData();
                }
                // With no connected device, calories come from the weight-only estimate; with a
                // device, from the average of the buffered readings, falling back to the estimate
                // when the buffer is empty.
                if (adapter.ConnectedDevices.Count == 0)
                    CalculateCaloriesBurned(null);
                else
                {
                    if (heartRateArray != null && heartRateArray.Count > 0)
                        CalculateCaloriesBurned((int)heartRateArray.Average());
                    else
                        CalculateCaloriesBurned(null);
                }
            });

        }

        /// <summary>
        /// Menu index captured in OnCreate: 0 returns to the dashboard, 1 to my program, anything
        /// else to the workout list.
        /// </summary>
        int previousSection;
        void BtnExitToLibrary_Click(object sender, EventArgs e)
        {
            // Not cancelable, so the dialog closes only through Yes or No.
            AlertDialog.Builder alertDialogBuilder = new AlertDialog.Builder(this, Resource.Style.AlertDialogTheme).SetTitle(Resource.String.ExitConfirmation);
            alertDialogBuilder.SetCancelable(false);
            alertDialogBuilder.SetPositiveButton("Yes", (s, args) =>
            {

                if (previousSection == 0)
                {
                    // Load Dashboard
                    viewModel.ShowDashboardCommand.Execute(null);
                }
                else if (previousSection == 1)
                {
                    viewModel.ShowMyProgramCommand.Execute(null);
                }
                else
                {
                    viewModel.ShowWorkoutCommand.Execute(null);
                }

                // Deletes the cached workout and the unfinished saved workout, so an exited
                // session is discarded rather than resumed.
                var db = Mvx.IoCProvider.Resolve<IDatabaseService>();
                db.DeleteItem<WorkoutsCache>(SessionContext.CachedWorkout);
                SessionContext.CachedWorkout = null;
                db.DeleteItem<UnfinishedWorkout>(SessionContext.SavedWorkout);
                SessionContext.SavedWorkout = null;
                // Cleared before Finish so the OnPause that follows posts no notification.
                showPause = false;
                Finish();
            });
            alertDialogBuilder.SetNegativeButton("No", (i, args) =>
            {
                alertDialogBuilder.Dispose();
            });
            alertDialogBuilder.Show();

        }

        /// <summary>
        /// Toggles between playing and paused; OnPause and the complete button also call it to
        /// force the paused state.
        /// </summary>
        void BtnPlay_Click(object sender, EventArgs e)
        {
            if (!liveWorkoutPlaying)
            {
                liveWorkoutPlaying = true;
                // A zero due time fires the first tick at once, so pressing play counts one second
                // immediately and then one each second.
                if (timer == null)
                {
                    timer = new System.Threading.Timer(OnTick, null, TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(1));
                }

                // The exit button is hidden while playing, so exiting requires pausing first.
                btnExitToLibrary.Visibility = ViewStates.Gone;
                btnPlay.SetImageResource(Resource.Drawable.ic_pause);
                // Hides the completion panel if it was showing.
                if (confirmLayout != null)
                    confirmLayout.Visibility = ViewStates.Gone;

                webView.LoadUrl($"javascript:play()");

            }
            else
            {
                // Disposing the timer stops counting; the next play creates a new one.
                liveWorkoutPlaying = false;
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
                btnExitToLibrary.Visibility = ViewStates.Visible;
                btnPlay.SetImageResource(Resource.Drawable.ic_play);
                webView.LoadUrl($"javascript:pause()");
            }
        }

        void BtnComplete_Click(object sender, EventArgs e)
        {
            // A session with played seconds asks for confirmation; with zero seconds there is
            // nothing to save, so it goes straight to the dashboard.
            if (viewModel.TotalPlayedDuration > 0)
            {
                // The timer is disposed here, and because liveWorkoutPlaying may still be true,
                // the later BtnPlay_Click call takes its pause branch (finding no timer) to
                // restore the exit button and pause the video.
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                    btnPlay.SetImageResource(Resource.Drawable.ic_play);
                }
                // Marks that completion is pending; BtnNo_Click clears it.
                isDestroying = true;
                confirmLayout = FindViewById<RelativeLayout>(Resource.Id.complete);
                Animation s2_up = AnimationUtils.LoadAnimation(this, Resource.Animation.slideup);
                confirmLayout.Animation = s2_up;
                confirmLayout.Animation.Start();
                confirmLayout.Visibility = ViewStates.Visible;
                btnYes = FindViewById(Resource.Id.btnYes);
                btnNo = FindViewById(Resource.Id.btnNo);
                TextView txtTitle = FindViewById<TextView>(Resource.Id.txtTitle);
                BitmapFactory.Options opts = new BitmapFactory.Options();
                // A sample size of 4 decodes the background at a quarter of its width and height,
                // one sixteenth of the pixels.
                opts.InSampleSize = 4;
                opts.InScaled = false;
                using (Bitmap bm = BitmapFactory.DecodeResource(Resources, Resource.Drawable.icPopupBg3, opts))
                using (Drawable drawable = new BitmapDrawable(Resources, bm))
                {
                    confirmLayout.Background = drawable;
                }
                if (liveWorkoutPlaying)
                    BtnPlay_Click(this, EventArgs.Empty);
                txtTitle.Text = GetString(Resource.String.SaveCompleteWorkout);
                txtTitle.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);

                // Handlers are removed before being added, so tapping complete several times
                // attaches each one only once.
                btnYes.Click -= BtnYes_Click;
                btnNo.Click -= BtnNo_Click;
                btnYes.Click += BtnYes_Click;
                btnNo.Click += BtnNo_Click;
            }
            else
            {
                //no workout data yet
                showPause = false;
                viewModel.ShowDashboardCommand.Execute(null);
                this.Finish();
            }
        }

        void BtnYes_Click(object sender, EventArgs e)
        {
            // Reports the played seconds against the workout's duration; the title may be null.
            LogAnalytics(viewModel.LiveWorkoutDetails?.Title, "LiveWorkoutVideo", viewModel.TotalPlayedDuration, viewModel.LiveWorkoutDetails.Duration);
            txtRecon.Visibility = ViewStates.Invisible;
            Animation s2_down = AnimationUtils.LoadAnimation(this, Resource.Animation.slidedown);
            confirmLayout.Animation = s2_down;
            confirmLayout.Animation.Start();
            confirmLayout.Visibility = ViewStates.Invisible;
            // Stopping, loading an empty URL and reloading replaces the player page, which ends
            // the video.
            if (webView != null)
            {
                webView.StopLoading();
                webView.LoadUrl("");
                webView.Reload();
            }
            btnYes.Click -= BtnYes_Click;
            btnNo.Click -= BtnNo_Click;
            txtRecon.Visibility = ViewStates.Invisible;
            txtRecon.Text = "";
            // Hands heart rates, played seconds, calories, the live category and the two default
            // values to the view model before running its end command.
            viewModel.EndWorkoutSession(viewModel.HeartRates, viewModel.TotalPlayedDuration, viewModel.TotalCaloriesBurned, (int)WorkoutCategory.Live, Defaults.CompleteLiveWRWithoutHRM, Defaults.CompleteLiveWRWithHRM);
            viewModel.EndWorkoutSessionCommand.Execute();
            showPause = false;
        }

        void BtnNo_Click(object sender, EventArgs e)
        {
            // The timer stays disposed after No; counting resumes only when play is pressed.
            isDestroying = false;
            Animation s2_down = AnimationUtils.LoadAnimation(this, Resource.Animation.slidedown);
            confirmLayout.Animation = s2_down;
            confirmLayout.Animation.Start();
            confirmLayout.Visibility = ViewStates.Gone;
            // Detached so the next completion attempt attaches them afresh.
            btnYes.Click -= BtnYes_Click;
            btnNo.Click -= BtnNo_Click;
        }

        private void BtnClosePopup_Click(object sender, EventArgs e)
        {
            // Shows the calories panel and its close button by hiding one and showing the other;
            // BtnOpenPopup_Click does the reverse.
            calLayout.Visibility = btnClosePopup.Visibility = ViewStates.Invisible;
            btnOpenPopup.Visibility = ViewStates.Visible;
        }

        private void BtnOpenPopup_Click(object sender, EventArgs e)
        {
            calLayout.Visibility = btnClosePopup.Visibility = ViewStates.Visible;
            btnOpenPopup.Visibility = ViewStates.Invisible;
        }

        private void CloseThis(CloseSessionMessage obj)
        {
            if (obj.UserRoleType == (int)WRUserRole.Client)
            {
                this.Finish();
            }
        }

        protected override void OnStop()
        {
            base.OnStop();
            // Clears the Secure flag while the activity is not visible; OnResume sets it again.
            EnableScreenshotAndRecording();
        }

        public void DisableScreenshotAndRecording()
        {
            // The Secure flag blocks screenshots and recordings and keeps the window off
            // non-secure displays, so it is not set while MirroringHelper reports mirroring.
            if (!MirroringHelper.isMirroring(this))
                Window.SetFlags(WindowManagerFlags.Secure, WindowManagerFlags.Secure);
        }

        public void EnableScreenshotAndRecording()
        {
            Window.ClearFlags(WindowManagerFlags.Secure);
        }

        /// <summary>
        /// Drives reconnection: with nothing discovered it scans again, with the selected device
        /// discovered it connects to it by id, and otherwise it rescans, so it keeps scanning until
        /// the monitor reappears.
        /// </summary>
        private async void Adapter_ScanTimeoutElapsed(object sender, System.EventArgs e)
        {
            if (adapter.DiscoveredDevices.Count == 0)
                await adapter.StartScanningForDevicesAsync();
            else
            {
                if (adapter.DiscoveredDevices.Contains(App.Current.State.SelectedDevice))
                {
                    try
                    {
                        await adapter.ConnectToKnownDeviceAsync(App.Current.State.SelectedDevice.Id);
                        // Connection events can arrive off the UI thread, so hiding the
                        // reconnecting text is posted to it.
                        RunOnUiThread(() =>
                        {
                            txtRecon.Visibility = ViewStates.Gone;
                        });
                    }
                    catch (Exception)
                    {
                        // After a failed connect it disconnects (ignoring errors) and starts a new
                        // scan, then shows a connection-failed toast through the main looper.
                        if (App.Current.State.SelectedDevice != null)
                        {
                            try
                            {
                                await adapter.DisconnectDeviceAsync(App.Current.State.SelectedDevice);
                            }
                            catch (Exception)
                            {

                            }
                            await adapter.StartScanningForDevicesAsync();
                        }

                        new Handler(Looper.MainLooper).Post(() => Toast.MakeText(this, GetString(Resource.String.ConnectionFailed), ToastLength.Long).Show());

                    }
                }
                else
                    await adapter.StartScanningForDevicesAsync();
            }
        }

        /// <summary>
        /// Shows the reconnecting text, then disconnects and starts scanning; the scan timeout
        /// handler then tries to connect again. Errors are written to the console.
        /// </summary>
        private async void Adapter_DeviceConnectionLost(object sender, DeviceErrorEventArgs e)
        {
            try
            {
                RunOnUiThread(() =>
                {
                    txtRecon.Text = GetString(Resource.String.Reconnecting);
                    txtRecon.Visibility = ViewStates.Visible;
                });
                await adapter.DisconnectDeviceAsync(App.Current.State.SelectedDevice);
                await adapter.StartScanningForDevicesAsync();

            }
            catch (Exception exc)
            {
                Console.Write(exc.Message);
            }
        }

        /// <summary>
        /// Heart rate text colours: red at or above the upper zone bound, green inside the zone,
        /// dirtyWhite below it.
        /// </summary>
        private readonly static global::Android.Graphics.Color green = global::Android.Graphics.Color.ParseColor("#3ffe00");
        private readonly static global::Android.Graphics.Color red = global::Android.Graphics.Color.ParseColor("#d01113");
        private readonly static global::Android.Graphics.Color dirtyWhite = global::Android.Graphics.Color.ParseColor("#cfcfcf");
        /// <summary>
        /// Runs both for Bluetooth connect events and from OnCreate for an already connected
        /// device, and subscribes to heart rate value updates.
        /// </summary>
        private async void Adapter_DeviceConnected(object sender, DeviceEventArgs e)
        {
            try
            {
                // Scanning is stopped first since a device is now connected.
                if (adapter.IsScanning)
                    await adapter.StopScanningForDevicesAsync();
                var services = await e.Device.GetServicesAsync();
                foreach (var item in services)
                {
                    // Takes the first service named "Heart Rate" and stores it in the shared app
                    // state that OnDestroy and reconnection also use.
                    if (item.Name == "Heart Rate")
                    {
                        App.Current.State.SelectedService = await e.Device.GetServiceAsync(item.Id);
                        break;
                    }
                }
                if (App.Current.State.SelectedService != null)
                {
                    try
                    {
                        var characteristic = await App.Current.State.SelectedService.GetCharacteristicAsync(System.Guid.Parse("00002a37-0000-1000-8000-00805f9b34fb"));
                        await characteristic.StartUpdatesAsync();
                        characteristic.ValueUpdated += (o, args) =>
                        {
                            var bytes = args.Characteristic.Value;
                            // A value needs at least two bytes; the byte at index 1 is shown as
                            // the heart rate.
                            if (bytes.Length > 1)
                            {
                                RunOnUiThread(() =>
                                {
                                    string hr = bytes[1].ToString();
                                    txtHr.Text = hr;
                                    // The rate is parsed back from the label to compare it with
                                    // the zone bounds.
                                    double heartRate = double.Parse(txtHr.Text);
                                    //HR Zone monitoring
                                    if (liveWorkoutPlaying)
                                    {
                                        // The bounds come from the user's target zone or the
                                        // defaults; with bounds of 120 and 160, say, 165 shows red
                                        // with the warning icon, 140 green, and 100 dirtyWhite.
                                        if (heartRate >= (SecurityContext.TargetHRZoneUB ?? Defaults.TargetZoneUB))
                                        {
                                            RunOnUiThread(() =>
                                            {
                                                imgWarning.Visibility = ViewStates.Visible;
                                                txtHr.SetTextColor(red);
                                            });
                                        }
                                        else if (heartRate >= (SecurityContext.TargetHRZoneLB ?? Defaults.TargetZoneLB))
                                        {
                                            RunOnUiThread(() =>
                                            {
                                                imgWarning.Visibility = ViewStates.Invisible;
                                                txtHr.SetTextColor(green);
                                            });
                                        }
                                        else // Below zone heart rates
                                        {
                                            RunOnUiThread(() =>
                                            {
                                                imgWarning.Visibility = ViewStates.Invisible;
                                                txtHr.SetTextColor(dirtyWhite);
                                            });
                                        }

                                        // Zero readings are not buffered, so they never lower the
                                        // averages.
                                        if (heartRate > 0)
                                        {
                                            heartRateArray.Add((int)heartRate);
                                        }
                                        //Post the average HR every 8 readings
                                        if (heartRateArray.Count == 8)
                                        {
                                            var avg = (int)heartRateArray.Average();
                                            heartRateArray.Clear();
                                            Task.Run(() => viewModel.UpdateHeartRate(avg));
                                        }
                                    }
                                });
                            }
                        };
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            catch (Exception)
            {
                // Any failure while setting up the service falls back to the scan-timeout logic to
                // reconnect or rescan.
                Adapter_ScanTimeoutElapsed(sender, e);
            }
        }

        public void OnGlobalLayout()
        {
            // Until a landscape size is seen the page is rebuilt on every layout pass; with no
            // workout details there is no video to load.
            if (measured || viewModel.LiveWorkoutDetails == null)
                return;
            // Layout pixels are divided by the screen density to get page units; for example 1920
            // pixels at a density of 3.0 gives 640.
            int videoWidth = (int)((relativeLayout1.MeasuredWidth) / this.Resources.DisplayMetrics.Density);
            int videoHeight = (int)((relativeLayout1.MeasuredHeight) / this.Resources.DisplayMetrics.Density);
            // Only a positive width that is larger than the height counts as the final landscape
            // measurement.
            if (videoWidth > 0 && videoWidth > videoHeight)
            {
                measured = true;
            }
            // The page embeds the Vimeo player script without controls or autoplay and defines
            // play() and pause(), which the rest of the activity calls through LoadUrl.
            var htmlString = "<!DOCTYPE html><html><body style='padding: 0; margin: 0; background: black;'><div id='player'></div><script src='https://player.vimeo.com/api/player.js'></script><script>var options = {url: '" + viewModel.LiveWorkoutDetails.MobileCDNObjectName + "',width: " + videoWidth.ToString() + ",height: " + videoHeight.ToString() + ",autoplay: false,controls: false};var player = new Vimeo.Player('player', options);player.setVolume(1);function play() { player.play(); }function pause() { player.pause(); }</script></body></html>";
            webView.LoadData(htmlString, "text/html", "UTF-8");
            webView.Reload();

        }
        private void CreateNotificationChannel()
        {
            // Notification channels exist only from API 26, so nothing is created on older
            // versions.
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                return;
            }
            // OnPause posts on this channel id; the high importance, raw resource sound, public
            // lock screen visibility and blue light apply to every notification on it.
            var channel = new NotificationChannel(CHANNEL_ID, "Local notifications", NotificationImportance.High)
            {
                Description = "HRM lost connection notification"
            };
            global::Android.Net.Uri selectedSoundUri = Session.GetResourceUri(this, Resource.Raw.HRLostConnection);
            AudioAttributes att = new AudioAttributes.Builder().SetContentType(AudioContentType.Sonification).SetUsage(AudioUsageKind.Notification).Build();

            channel.SetSound(selectedSoundUri, att);
            channel.LockscreenVisibility = NotificationVisibility.Public;
            channel.EnableLights(true);
            channel.LightColor = (int)global::Android.Graphics.Color.Blue;
            NotificationManager notificationManager = (NotificationManager)GetSystemService(Context.NotificationService);
            notificationManager.CreateNotificationChannel(channel);
        }

        /// <summary>
        /// Adds one second's worth of calories: the heart-rate formula when an average is given,
        /// otherwise the weight-only estimate, using defaults for missing age or weight.
        /// </summary>
        void CalculateCaloriesBurned(int? avgHr)
        {
            if (avgHr != null)
            {
                // When the gender is null or matches neither case, caloriesBurned keeps its last
                // value; from its initial 0 nothing is added.
                switch (SecurityContext.Gender ?? 0)
                {
                    case (int)UserGender.Male:
                        caloriesBurned = CalculationHelper.CaloriesBurnedForMale(new CaloriesBurnedParams() { Duration = 1, Age = SecurityContext.Age ?? Defaults.DefaultAge, AvgHeartRate = (int)avgHr, Weight = SecurityContext.CurrentWeight ?? Defaults.DefaultWeightInLbs });
                        break;
                    case (int)UserGender.Female:
                        caloriesBurned = CalculationHelper.CaloriesBurnedForFemale(new CaloriesBurnedParams() { Duration = 1, Age = SecurityContext.Age ?? Defaults.DefaultAge, AvgHeartRate = (int)avgHr, Weight = SecurityContext.CurrentWeight ?? Defaults.DefaultWeightInLbs });
                        break;
                }

            }
            else
            {
                switch (SecurityContext.Gender ?? 0)
                {
                    case (int)UserGender.Male:
                        caloriesBurned = CalculationHelper.EstimatedCaloriesBurnedForMale(new CaloriesBurnedParams() { Duration = 1, Weight = SecurityContext.CurrentWeight ?? Defaults.DefaultWeightInLbs });
                        break;
                    case (int)UserGender.Female:
                        caloriesBurned = CalculationHelper.EstimatedCaloriesBurnedForFemale(new CaloriesBurnedParams() { Duration = 1, Weight = SecurityContext.CurrentWeight ?? Defaults.DefaultWeightInLbs });
                        break;
                }
            }

            // Called from OnTick, which already runs on the UI thread, so this runs immediately;
            // only positive values are added to the view model total and label.
            RunOnUiThread(() =>
            {
                if (caloriesBurned > 0)
                {
                    viewModel.TotalCaloriesBurned += caloriesBurned;
                    txtCal.Text = ((int)viewModel.TotalCaloriesBurned).ToString();
                }
            });
        }


        /// <summary>
        /// Shared by the channel, the posted notification and CancelNotification, so all three
        /// refer to the same channel and notification.
        /// </summary>
        private static readonly string CHANNEL_ID = "location_notification";
        private static readonly int NOTIFICATION_ID = 1000;

        /// <summary>
        /// Builds the notification's tap intent; ClearTop and SingleTop bring back an existing
        /// instance of this activity instead of stacking a new one.
        /// </summary>
        private PendingIntent BuildIntentToShowWorkoutActivity(int ms)
        {
            var resultIntent = new Intent(this, typeof(LiveWorkoutSessionView));
            resultIntent.SetAction(Intent.ActionMain);
            resultIntent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            resultIntent.PutExtra("stoptheservice", true);

            PendingIntent stackBuilder;
            // From API 31 a pending intent must declare its mutability, so Immutable is added
            // there; UpdateCurrent replaces the extras of a matching intent.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.S)
                stackBuilder = PendingIntent.GetActivity(this, ms, resultIntent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
            else
                stackBuilder = PendingIntent.GetActivity(this, ms, resultIntent, PendingIntentFlags.UpdateCurrent);
            return stackBuilder;
        }

        /// <summary>
        /// Logs watched time, completion percentage and wall-clock session time; any exception is
        /// swallowed, so logging never interrupts completion.
        /// </summary>
        private void LogAnalytics(string itemName, string itemType, int playedDuration, int totalDuration)
        {
            try
            {
                var analyticDuration = DateTime.Now - StartTime;
                var watchedTime = playedDuration;

                // Formatted as hours, minutes and seconds; 125 seconds becomes "00:02:05".
                TimeSpan watchedSpan = TimeSpan.FromSeconds(watchedTime);
                // Scales totalDuration by 60 before comparing it with the played seconds; a value
                // of 30 becomes 1800.
                var totalMs = totalDuration * 60;
                var completionPercent = CalculationHelper.CalculateCompletedPercentage(watchedTime, totalMs);

                analyticsService.LogContent(itemName, itemType, "LiveWorkoutSession", watchedSpan.ToString(@"hh\:mm\:ss"), completionPercent, analyticDuration.ToString(@"hh\:mm\:ss"));
            }
            catch (Exception ex)
            {

            }

        }

        /// <summary>
        /// Turns sensor callbacks into an observable stream of each event's first value through a
        /// Subject; disposing it unregisters from the SensorManager.
        /// </summary>
        private class ObservableSensorListener : Java.Lang.Object, ISensorEventListener, IObservable<float>
        {
            private IDisposable inner;
            private readonly Subject<float> sensorEvent = new Subject<float>();

            public ObservableSensorListener(SensorManager sm)
            {
                // Unregistering is wrapped in a disposable so Dispose can run it once.
                inner = Disposable.Create(() => sm.UnregisterListener(this));
            }

            public void OnAccuracyChanged(Sensor sensor, SensorStatus accuracy)
            {
            }

            public void OnSensorChanged(SensorEvent e)
            {
                // Only the first axis of each event is published to subscribers.
                sensorEvent.OnNext(e.Values[0]);
            }

            public IDisposable Subscribe(IObserver<float> observer)
            {
                return sensorEvent.Subscribe(observer);
            }

            /// <summary>
            /// Hides the base Dispose, so this version runs only through a reference typed as
            /// ObservableSensorListener, as in OnDestroy.
            /// </summary>
            public new void Dispose()
            {
                inner.Dispose();
                // Replaced with an empty disposable so a second Dispose does nothing.
                inner = Disposable.Empty;
            }
        }
    }
}
