/*
 * Runs a timed custom workout screen. A one-second timer advances the view model's Duration, adds
 * calories on each tick and saves workout data every 60 ticks. When a Bluetooth LE heart rate
 * monitor is connected, its readings colour the live number by target zone, are plotted on a
 * scrolling chart, and are averaged in groups of eight for the view model and the calorie sum. The
 * lifecycle methods share the flags isPaused, isBackgrounded, isDestroying and startedService.
 * OnPause stops the timer and either starts a background service (device connected) or a pause
 * timer (no device), and OnResume undoes that and restores the running or paused state. Adapter
 * events drive reconnection and a notification when the connection drops while backgrounded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Hardware;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.Core.App;
using FenveTro.Android.Adapters;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Constants;
using static FenveTro.MVVM.Constants.Constants;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Services;
using FenveTro.MVVM.ViewModels;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;
using OxyPlot.Xamarin.Android;
using Plugin.BLE;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using IAdapter = Plugin.BLE.Abstractions.Contracts.IAdapter;
using Plugin.BLE.Abstractions.EventArgs;
using Exception = System.Exception;
using Thread = Java.Lang.Thread;
using AndroidX.Core.Graphics;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// SingleTask lets the notification PendingIntent, which also sets ClearTop, reach this
    /// existing instance through OnNewIntent. Declaring orientation, screen size and keyboard
    /// changes keeps Android from recreating the activity on rotation, which would otherwise rerun
    /// OnCreate and restart the session timer.
    /// </summary>
    [Activity(Label = "FENVETRO", ScreenOrientation = ScreenOrientation.SensorLandscape, LaunchMode = LaunchMode.SingleTask, ConfigurationChanges = global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.KeyboardHidden)]
    public class CustomWorkoutSessionView : BaseMvxActivity
    {
        /// <summary>
        /// Cast from the MvvmCross ViewModel in OnCreate. It holds Duration, TotalCaloriesBurned
        /// and HeartRates, and the commands that end the session or navigate away.
        /// </summary>
        private CustomWorkoutSessionViewModel viewModel;
        private IAnalyticsService analyticsService;
        private static readonly Color gray = Color.ParseColor("#838383");
        static global::Android.Graphics.Color green = global::Android.Graphics.Color.ParseColor("#3ffe00");
        static global::Android.Graphics.Color red = global::Android.Graphics.Color.ParseColor("#d01113");
        static global::Android.Graphics.Color dirtyWhite = global::Android.Graphics.Color.ParseColor("#cfcfcf");
        private static readonly int NOTIFICATION_ID = 1000;
        private static readonly string CHANNEL_ID = "location_notification";
        
        private IMvxMessenger messenger;
        private MvxSubscriptionToken token;

        /// <summary>
        /// Guards heartRateArray, which is written by the heart rate callback on the UI thread and
        /// read by OnTick on a timer thread. It is static, so every instance of this activity
        /// shares the same lock.
        /// </summary>
        private static readonly object collisionLock = new object();
        /// <summary>
        /// Raw beats-per-minute readings gathered while the main timer runs. The heart rate
        /// callback empties it each time it reaches eight entries, and OnTick averages whatever it
        /// currently holds.
        /// </summary>
        private readonly List<int> heartRateArray = new List<int>();
        private IAdapter adapter;
        /// <summary>
        /// Only created in OnCreate when a device is already connected. OnTick checks it for null
        /// before plotting.
        /// </summary>
        private LineSeries normalPointsSeries;
        /// <summary>
        /// Session chart origin: each plotted X value is the number of minutes elapsed since this
        /// moment.
        /// </summary>
        private DateTimeOffset currentTime;
        /// <summary>
        /// timer is the running session clock, and null means the session is stopped or paused.
        /// pauseTimer exists only between an OnPause with no device and the next OnResume, and
        /// keeps the session ticking for a limited time in the background.
        /// </summary>
        private Timer timer, pauseTimer;
        /// <summary>
        /// Set while the completion dialog is open or the user is leaving. When it is set, OnPause
        /// neither starts the background service nor the pause timer. It is saved into and restored
        /// from the instance state bundle.
        /// </summary>
        private bool isDestroying;
        /// <summary>
        /// True after OnPause has started the background service. OnResume stops that service and
        /// clears this flag.
        /// </summary>
        private bool startedService;
        private bool isBackgrounded;
        /// <summary>
        /// Limits the lost-connection notification to one per background stay. OnResume clears it
        /// again.
        /// </summary>
        private bool isNotified;
        private bool isHrDetailsButtonClickLogged;
        /// <summary>
        /// Guard for Adapter_DeviceConnected. DeviceConnectionLost clears it, and so does a failed
        /// setup.
        /// </summary>
        private bool isDeviceConnected;
        private bool isPaused;
        /// <summary>
        /// Target heart rate zone bounds, resolved in OnCreate from SecurityContext with Defaults
        /// as fallback. targetLB also replaces a reading of zero on the chart.
        /// </summary>
        private int? targetLB;
        private int? targetUB;
        /// <summary>
        /// Number of background ticks run by TimerPause. When it reaches 180 the session is paused
        /// automatically.
        /// </summary>
        private int pauseTick;
        /// <summary>
        /// ARGB forms of red, green and dirtyWhite, cached once so the heart rate callback can
        /// compare them with TextView.CurrentTextColor before recolouring.
        /// </summary>
        private int redArgb;
        private int greenArgb;
        private int dirtyArgb;
        private Intent startServiceIntent;
        private ObservableSensorListener sensorListener;
        private PlotView plotView;
        private View btnComplete, btnYes, btnNo;
        private View btnHrDetails;
        private View btnExitToLibrary;
        private RelativeLayout rlStatsLayout, rlConfirmLayout;
        private ImageView ivWarning;
        private ImageView btnStartVideo;
        private TextView tvCal;
        /// <summary>
        /// Static and set in OnCreate. LogAnalytics subtracts it from the current time to get the
        /// reported workout length.
        /// </summary>
        private static DateTime WorkoutStartTime { get; set; }
        TextView tvRecon, tvPauseText;
        TextView tvHr;
        private ImageView ivBlack, ivBlack2;
        /// <summary>
        /// Menu index captured at creation. The exit dialog uses it to choose where to navigate: 0
        /// goes to the dashboard, 1 to the program screen, and anything else to the workout screen.
        /// </summary>
        private int previousSection;

        /// <summary>
        /// async void, so the awaited logout below runs after the activity has already returned
        /// from OnCreate. It finishes by calling BtnStartVideo_Click, which starts the session
        /// clock unless the restored isBackgrounded flag forces the paused overlay instead.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            ((MvvmCross.Core.MvxSetupSingleton)MvvmCross.Platforms.Android.Core.MvxAndroidSetupSingleton.EnsureSingletonAvailable((Application)ApplicationContext)).EnsureInitialized();
            // Runs only after the MvvmCross setup singleton has been forced to initialise by the
            // previous statement.
            base.OnCreate(savedInstanceState);

            // Validate if the application is still running after a force closure by the OS
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                // The process was recreated without the application's initialisation, so the app
                // is restarted and nothing below runs.
                AppRestartHelper.RestartApp(this);
                return;
            }

            // The key strings must match the ones written in OnSaveInstanceState exactly.
            if (savedInstanceState != null)
            {
                isDestroying = savedInstanceState.GetBoolean("DestroyingView");
                isBackgrounded = savedInstanceState.GetBoolean("isBackgorunded");
            }

            // Keeps the display awake and full-screen for the whole workout.
            Window?.AddFlags(WindowManagerFlags.KeepScreenOn);
            Window?.AddFlags(WindowManagerFlags.Fullscreen);
            SetContentView(Resource.Layout.view_session);
 
            analyticsService = Mvx.IoCProvider.Resolve<IAnalyticsService>();
            analyticsService.LogScreen("CustomWorkoutSession");
            // Wall-clock start time, used only for analytics. Session time itself comes from
            // viewModel.Duration.
            WorkoutStartTime = DateTime.Now;

            adapter = CrossBluetoothLE.Current.Adapter;

            var tvTimer = FindViewById<TextView>(Resource.Id.tvTimer);
            var tvBpm = FindViewById<TextView>(Resource.Id.tvBpm);
            var tvCalText = FindViewById<TextView>(Resource.Id.tvCalText);
            var tvHrText = FindViewById<TextView>(Resource.Id.tvBpmText);
            tvHr = FindViewById<TextView>(Resource.Id.tvHr);
            tvRecon = FindViewById<TextView>(Resource.Id.tvRecon);
            tvPauseText = FindViewById<TextView>(Resource.Id.tvPauseText);
            tvCal = FindViewById<TextView>(Resource.Id.tvCal);

            plotView = FindViewById<PlotView>(Resource.Id.plot_view);
            ivWarning = FindViewById<ImageView>(Resource.Id.imageViewWarning);
            btnComplete = FindViewById(Resource.Id.button_complete);
            btnHrDetails = FindViewById<Button>(Resource.Id.buttonHRDetails);
            btnExitToLibrary = FindViewById<Button>(Resource.Id.buttonExitToLibrary);
            rlStatsLayout = FindViewById<RelativeLayout>(Resource.Id.relativeLayoutStats);

            btnStartVideo = FindViewById<ImageView>(Resource.Id.button_vid);

            ivBlack = FindViewById<ImageView>(Resource.Id.ivBlack);
            ivBlack2 = FindViewById<ImageView>(Resource.Id.ivBlack2);
            

            // Cached once here so later colour checks compare plain ints rather than Color values.
            redArgb = red.ToArgb();
            greenArgb = green.ToArgb();
            dirtyArgb = dirtyWhite.ToArgb();
            tvTimer.SetTypeface(Session.FontDcc, global::Android.Graphics.TypefaceStyle.Normal);
            tvHr.SetShadowLayer(25, 0, 0, Color.Black);
            tvCalText.SetTextColor(gray);
            tvCalText.SetTypeface(Session.FontDcc, global::Android.Graphics.TypefaceStyle.Normal);
            tvHrText.SetTypeface(Session.FontDcc, global::Android.Graphics.TypefaceStyle.Normal);
            tvHrText.SetTextColor(global::Android.Graphics.Color.White);
            tvBpm.SetTypeface(Session.FontDcc, global::Android.Graphics.TypefaceStyle.Normal);
            tvBpm.SetTextColor(dirtyWhite);
            tvHr.SetTypeface(Session.FontDcc, global::Android.Graphics.TypefaceStyle.Normal);
            tvRecon.SetTypeface(Session.FontDcc, global::Android.Graphics.TypefaceStyle.Normal);
            tvPauseText.SetTypeface(Session.FontDcc, global::Android.Graphics.TypefaceStyle.Normal);
            // These calls override the colours set a few lines above, so tvHrText and tvBpm end up
            // black.
            tvHrText.SetTextColor(global::Android.Graphics.Color.Black);
            tvBpm.SetTextColor(global::Android.Graphics.Color.Black);
            tvCal.SetTextColor(global::Android.Graphics.Color.Black);
            tvCalText.SetTextColor(global::Android.Graphics.Color.Black);
            tvTimer.SetTextColor(global::Android.Graphics.Color.Black);

            // Falls back to the default zone when the user has none. For example, a null
            // TargetHRZoneLB yields Defaults.TargetZoneLB.
            targetLB = SecurityContext.TargetHRZoneLB == null ? Defaults.TargetZoneLB : SecurityContext.TargetHRZoneLB;
            targetUB = SecurityContext.TargetHRZoneUB == null ? Defaults.TargetZoneUB : SecurityContext.TargetHRZoneUB;

            tvPauseText.Text = GetString(Resource.String.TapToResume);

            messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            // Delivered on the main thread, so CloseThis can call Finish directly. The token is
            // kept so OnDestroy can unsubscribe.
            token = messenger.SubscribeOnMainThread<CloseSessionMessage>(CloseThis);

            viewModel = (CustomWorkoutSessionViewModel)ViewModel;

            // Read now because the menu selection may change before the user exits.
            previousSection = CustomAdapter.SelectedMenu;

            // Update calories
            tvCal.Text = ((int)viewModel.TotalCaloriesBurned).ToString();
            tvCal.SetTypeface(Session.FontDcc, global::Android.Graphics.TypefaceStyle.Normal);

            // No monitor at start: the heart rate shows "--", and the chart and details button are
            // hidden. The chart model and series are never built in this case, so later code must
            // tolerate a null normalPointsSeries.
            if (adapter.ConnectedDevices.Count == 0)
            {
                tvHr.Text = "--";
                plotView.Visibility = ViewStates.Invisible;
                if (btnHrDetails != null) btnHrDetails.Visibility = ViewStates.Invisible;
            }
            else
            {
                // Registers a linear acceleration listener. Disposing sensorListener in OnDestroy
                // unregisters it from the same SensorManager.
                var sm = SensorManager.FromContext(this);
                var sensor = sm.GetDefaultSensor(SensorType.LinearAcceleration);
                var listener = sensorListener = new ObservableSensorListener(sm);
                sm.RegisterListener(listener, sensor, SensorDelay.Normal);

                currentTime = DateTimeOffset.Now;
                // Plotted series for heart rate points. SetPlotModel adds it to the chart, and
                // both OnTick and the heart rate callback append to it.
                normalPointsSeries = new LineSeries { Color = OxyColors.White };

                listener.Buffer(8, 1).Select(xs => xs.Average());

                // Runs the connect handler by hand for the device already connected before this
                // screen opened. Passing this as sender gets past the handler's null-sender check.
                Adapter_DeviceConnected(this, new DeviceEventArgs() { Device = adapter.ConnectedDevices.FirstOrDefault() });

                // The chart is built only after the connect handler has been invoked, and that
                // handler awaits before it touches the series.
                plotView.Model = SetPlotModel(normalPointsSeries);

                if (btnHrDetails != null) btnHrDetails.Visibility = ViewStates.Visible;
            }

            // A failed expectation logs the user out and closes the screen. In either case an
            // error message is shown.
            if (viewModel.HasException)
            {
                if (SessionContext.HasExpectationFailed)
                {
                    await viewModel.Logout();
                    SecurityContext.Clear();

                    Finish();
                }

                ErrorHandling.ShowErrorMessage("Custom Workout Session", this, true);
            }
            // Null arguments act as a start press, so the session starts ticking as soon as the
            // screen opens.
            BtnStartVideo_Click(null, null);
        }

        /// <summary>
        /// Reverses OnPause. It clears notifications, reattaches click and adapter handlers, stops
        /// any background timer or service, and resumes or shows the paused state.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            try
            {
                // Removes lost-connection or inactivity notifications posted while the screen was
                // in the background.
                NotificationManagerCompat.From(this).CancelAll();
            }
            catch (Exception e)
            {
                Logger.Report(e);
            }
            isNotified = false;

            // The channel must exist before a notification is posted on CHANNEL_ID from this
            // activity.
            CreateNotificationChannel();

            isBackgrounded = false;
            // Handlers are attached here and detached in OnPause, so each resume and pause cycle
            // adds and removes exactly one subscription.
            btnStartVideo.Click += BtnStartVideo_Click;
            btnComplete.Click += BtnComplete_Click;
            btnExitToLibrary.Click += BtnExitToLibrary_Click;

            ErrorHandling.Refresh += ErrorHandling_Refresh;

            if (btnHrDetails != null)
            {
                btnHrDetails.Click += BtnHrDetails_Click;
            }

            // A pause timer means the screen went to the background without a monitor. It is
            // stopped, and the foreground timer restarts unless the session is paused or already
            // ticking.
            if (pauseTimer != null)
            {
                pauseTimer.Dispose();
                pauseTimer = null;

                if (!isPaused && timer == null)
                {
                    timer = new Timer(OnTick, null, TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(1));
                }
            }

            // The background service ran while the screen was hidden (monitor connected case). It
            // is stopped so its count and this screen's timer do not both advance.
            if (startedService)
            {
                if (startServiceIntent != null) StopService(startServiceIntent);
                startedService = false;

                // ServicePaused was set while in the background, so the screen resumes in the
                // paused state.
                if (Session.ServicePaused)
                {
                    Session.ServicePaused = false;
                    RunOnUiThread(() =>
                    {
                        btnStartVideo.SetImageResource(Resource.Drawable.ic_play_white);
                        isPaused = true;
                        ivBlack.Visibility = tvPauseText.Visibility = ViewStates.Visible;
                    });
                }
                else
                {
                    // The monitor is still connected, so a simulated start press restarts the
                    // timer (isBackgrounded was already cleared above). OnPause left the adapter
                    // handlers attached in this case, so returning early keeps them.
                    if (App.Current.State.SelectedDevice.State != DeviceState.Disconnected)
                    {
                        btnStartVideo.PerformClick();
                        return;
                    }

                    // The monitor disconnected while hidden, so the session resumes paused and
                    // waits for a manual tap.
                    RunOnUiThread(() =>
                    {
                        btnStartVideo.SetImageResource(Resource.Drawable.ic_play_white);
                        isPaused = true;
                        ivBlack.Visibility = tvPauseText.Visibility = ViewStates.Visible;
                    });
                }
            }

            try
            {
                // Removing each handler before adding it keeps repeated resumes from attaching it
                // twice.
                adapter.ScanTimeoutElapsed -= Adapter_ScanTimeoutElapsed;
                adapter.DeviceConnected -= Adapter_DeviceConnected;
                adapter.DeviceConnectionLost -= Adapter_DeviceConnectionLost;
                adapter.ScanTimeoutElapsed += Adapter_ScanTimeoutElapsed;
                adapter.DeviceConnected += Adapter_DeviceConnected;
                adapter.DeviceConnectionLost += Adapter_DeviceConnectionLost;
            }
            catch (Exception e)
            {
                Console.Write("------------------------------------------ERROR ----------------------" + e.Message);
            }

            // Set again after the adapter handlers are wired so that the next background stay can
            // notify once.
            isNotified = false;
        }

        /// <summary>
        /// Stops the foreground clock and hands timekeeping to the background service (monitor
        /// connected) or the pause timer (no monitor), unless the user is leaving.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();

            // The foreground timer never runs while hidden. Time spent in the background is
            // counted by the service or by TimerPause.
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
            // The service receives the current calories, duration and paused state. Its action is
            // "pause" or "start" to match isPaused.
            if (adapter.ConnectedDevices.Count > 0)
            {
                if (!isDestroying)
                {
                    startServiceIntent = new Intent(this, typeof(CustomWorkoutBgService));
                    startServiceIntent.SetAction(isPaused ? "pause" : "start");
                    startServiceIntent.PutExtra("cal", viewModel.TotalCaloriesBurned);
                    startServiceIntent.PutExtra("dur", viewModel.Duration);
                    startServiceIntent.PutExtra("isPaused", isPaused);
                    StartService(startServiceIntent);
                    startedService = true;
                }
                else
                {
                    // Leaving the session with a monitor connected: the adapter handlers are
                    // detached so reconnect logic stops.
                    adapter.DeviceConnected -= Adapter_DeviceConnected;
                    adapter.ScanTimeoutElapsed -= Adapter_ScanTimeoutElapsed;
                    adapter.DeviceConnectionLost -= Adapter_DeviceConnectionLost;
                }
            }
            else
            {
                // No monitor: background ticks start after one second and repeat every second.
                // TimerPause stops them after 180 ticks.
                if (!isDestroying)
                {
                    pauseTimer = new Timer(TimerPause, null, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
                }
                adapter.DeviceConnected -= Adapter_DeviceConnected;
                adapter.ScanTimeoutElapsed -= Adapter_ScanTimeoutElapsed;
                adapter.DeviceConnectionLost -= Adapter_DeviceConnectionLost;

                ErrorHandling.Refresh -= ErrorHandling_Refresh;
            }

            // Mirrors the attachments made in OnResume.
            btnStartVideo.Click  -= BtnStartVideo_Click;
            btnComplete.Click -= BtnComplete_Click;
            btnExitToLibrary.Click -= BtnExitToLibrary_Click;
            
            if (btnHrDetails != null)
            {
                btnHrDetails.Click -= BtnHrDetails_Click;
            }
          
            // Read by BtnStartVideo_Click, which then forces the paused state instead of starting
            // the clock.
            isBackgrounded = true;
        }

        /// <summary>
        /// async void: base.OnDestroy runs first, and the awaited disconnect, scan stop and timer
        /// disposal finish after Android considers the activity destroyed.
        /// </summary>
        protected override async void OnDestroy()
        {
            base.OnDestroy();
            // Disposing the listener unregisters it from the SensorManager.
            sensorListener?.Dispose();
            sensorListener = null;
            if (adapter != null)
            {
                adapter.DeviceConnected -= Adapter_DeviceConnected;
                adapter.ScanTimeoutElapsed -= Adapter_ScanTimeoutElapsed;
                adapter.DeviceConnectionLost -= Adapter_DeviceConnectionLost;
            }

            // Disconnects the selected monitor and clears the shared selection. Any exception is
            // swallowed so that the remaining cleanup still runs.
            if (App.Current.State.SelectedDevice != null)
            {
                try
                {
                    var deviceToConnect = App.Current.State.SelectedDevice;
                    await adapter.DisconnectDeviceAsync(deviceToConnect);

                    App.Current.State.SelectedDevice = null;
                    App.Current.State.SelectedService = null;
                }
                catch (Exception e)
                {
                }
            }

            // Stops scanning and the background service so neither outlives the screen.
            if (adapter != null && adapter.IsScanning) await adapter.StopScanningForDevicesAsync();
            if (startServiceIntent != null) StopService(startServiceIntent);

            if (pauseTimer != null)
            {
                // DisposeAsync completes only after any TimerPause callback already running has
                // finished.
                await pauseTimer.DisposeAsync();
                pauseTimer = null;
            }

            if (btnStartVideo != null) btnStartVideo.Click -= BtnStartVideo_Click;
            if (btnComplete != null) btnComplete.Click -= BtnComplete_Click;
            if (btnExitToLibrary != null) btnExitToLibrary.Click -= BtnExitToLibrary_Click;

            if (btnComplete != null)
            {
                // Drops the button backgrounds when the screen goes away.
                btnComplete.Background.Dispose();
                btnComplete.Background = null;
            }
            // Releases the CloseSessionMessage subscription made in OnCreate.
            messenger?.Unsubscribe<CloseSessionMessage>(token);
            messenger = null;
            if (btnYes != null)
            {
                btnYes.Background.Dispose();
                btnYes.Background = null;
            }
            if (btnNo != null)
            {
                btnNo.Background.Dispose();
                btnNo.Background = null;
            }
        }

        /// <summary>
        /// Writes the two flags that OnCreate reads back, using the same key strings.
        /// </summary>
        protected override void OnSaveInstanceState(Bundle outState)
        {
            outState.PutBoolean("DestroyingView", isDestroying);
            outState.PutBoolean("isBackgorunded", isBackgrounded);
            base.OnSaveInstanceState(outState);
        }

        /// <summary>
        /// Empty override: the back button does nothing, so the session can only be left through
        /// the exit or complete buttons.
        /// </summary>
        public override void OnBackPressed()
        {
        }

        /// <summary>
        /// No-op target for ErrorHandling.Refresh, which OnResume subscribes to and OnPause
        /// detaches in the no-device case.
        /// </summary>
        private void ErrorHandling_Refresh(object sender, bool e)
        {
        }

        /// <summary>
        /// Toggles the stats panel. The analytics click is logged only on the first press per
        /// activity instance.
        /// </summary>
        private void BtnHrDetails_Click(object sender, EventArgs e)
        {
            if (!isHrDetailsButtonClickLogged)
            {
                isHrDetailsButtonClickLogged = true;

                analyticsService.LogClick("ClickHRGraphButton");
            }

            if (rlStatsLayout.Visibility == ViewStates.Visible)
                rlStatsLayout.Visibility = ViewStates.Invisible;
            else
                rlStatsLayout.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Cancels completion. The controls come back and isDestroying is cleared, but the timer
        /// stopped by BtnComplete_Click stays stopped, so the session remains paused. Yes and No
        /// are unhooked so the next BtnComplete_Click hooks them only once.
        /// </summary>
        private void BtnNo_Click(object sender, EventArgs e)
        {
            btnComplete.Visibility = btnStartVideo.Visibility = btnExitToLibrary.Visibility = ViewStates.Visible;
            isDestroying = false;

            Animation animation = AnimationUtils.LoadAnimation(this, Resource.Anim.abc_fade_out);
            rlConfirmLayout.Animation = animation;
            rlConfirmLayout.Animation.Start();
            rlConfirmLayout.Visibility = ViewStates.Gone;

            btnYes.Click -= BtnYes_Click;
            btnNo.Click -= BtnNo_Click;
        }

        /// <summary>
        /// Confirms completion. Overlays are hidden, the dialog buttons are unhooked, analytics is
        /// logged, and the view model ends the session with the collected heart rates, duration and
        /// calories before its end command runs.
        /// </summary>
        private void BtnYes_Click(object sender, EventArgs e)
        {
            tvRecon.Visibility = ViewStates.Invisible;
            if (ivBlack2 != null) ivBlack2.Visibility = ViewStates.Invisible;
            ivBlack.Visibility = tvPauseText.Visibility = ViewStates.Invisible;

            Animation animation = AnimationUtils.LoadAnimation(this, Resource.Anim.abc_fade_out);
            rlConfirmLayout.Animation = animation;
            rlConfirmLayout.Animation.Start();
            rlConfirmLayout.Visibility = ViewStates.Invisible;

            btnYes.Click -= BtnYes_Click;
            btnNo.Click -= BtnNo_Click;

            LogAnalytics();
            viewModel.EndWorkoutSession(viewModel.HeartRates, viewModel.Duration, viewModel.TotalCaloriesBurned, 1, Defaults.CompleteCustomWRWithoutHRM, Defaults.CompleteCustomWRWithHRM);
            viewModel.EndWorkoutSessionCommand.Execute();
        }

        /// <summary>
        /// Confirmation dialog for abandoning the workout. Yes navigates according to
        /// previousSection, deletes the cached and saved workout records so the session is not
        /// offered again, and finishes. No only clears isDestroying.
        /// </summary>
        private void BtnExitToLibrary_Click(object sender, EventArgs e)
        {
            var alertDialogBuilder = new AlertDialog.Builder(this, Resource.Style.GoZoneResultDialogStyle);
            alertDialogBuilder.SetTitle(GetString(Resource.String.AreYouSureYouWantToExitWorkout));
            alertDialogBuilder.SetCancelable(false);
            alertDialogBuilder.SetPositiveButton("Yes", (a, args) =>
            {
                if (previousSection == 0)
                {
                    viewModel.ShowDashboardCommand.Execute();
                }
                else if (previousSection == 1)
                {
                    viewModel.ShowMyProgramCommand.Execute();
                }
                else
                {
                    viewModel.ShowWorkoutCommand.Execute(); 
                }
                var databaseService = Mvx.IoCProvider.Resolve<IDatabaseService>();
                databaseService.DeleteItem(SessionContext.CachedWorkout);
                SessionContext.CachedWorkout = null;

                databaseService.DeleteItem(SessionContext.SavedWorkout);
                SessionContext.SavedWorkout = null;
                isDestroying = true;
                Finish();
            }
            );
            alertDialogBuilder.SetNegativeButton("No", (i, args) =>
            {
                
                isDestroying = false;
                alertDialogBuilder.Dispose();
            }
            );
            alertDialogBuilder.Show();
        }
        /// <summary>
        /// Stops the clock and shows the completion overlay. isDestroying is set first so that an
        /// OnPause while the overlay is open skips the background service and the pause timer.
        /// </summary>
        private void BtnComplete_Click(object sender, EventArgs e)
        {
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
                btnStartVideo.SetImageResource(Resource.Drawable.ic_play_white);
                isPaused = true;
            }
            ivBlack.Visibility = tvPauseText.Visibility = ViewStates.Invisible;
            isDestroying = true;

            rlConfirmLayout = FindViewById<RelativeLayout>(Resource.Id.relativeLayoutConfirmation);
            Animation animation = AnimationUtils.LoadAnimation(this, Resource.Anim.abc_fade_in);
            rlConfirmLayout.Animation = animation;
            rlConfirmLayout.Animation.Start();
            rlConfirmLayout.Visibility = ViewStates.Visible;

            btnYes = FindViewById(Resource.Id.buttonYes);
            btnNo = FindViewById(Resource.Id.buttonNo);

            var tvWarning = FindViewById<TextView>(Resource.Id.tvWarning);

            // InSampleSize 4 decodes the background at a quarter of its width and height, one
            // sixteenth of the pixels.
            var options = new global::Android.Graphics.BitmapFactory.Options { InSampleSize = 4, InScaled = false };
            using (var originalImage = global::Android.Graphics.BitmapFactory.DecodeResource(Resources, Resource.Drawable.rect_black1b1b1b, options))
            {
                using (var background = new BitmapDrawable(Resources, originalImage))
                {
                    rlConfirmLayout.Background = background;
                }
            }

            tvWarning.Text = GetString(Resource.String.AreYouSureWorkoutComplete);
            tvWarning.SetTypeface(Session.FontDcc, global::Android.Graphics.TypefaceStyle.Normal);

            // Added on every press. BtnYes_Click and BtnNo_Click remove both handlers, which keeps
            // them from stacking.
            btnYes.Click += BtnYes_Click;
            btnNo.Click += BtnNo_Click;
            // Hides the session controls so only Yes or No can be chosen.
            btnComplete.Visibility = btnStartVideo.Visibility = btnExitToLibrary.Visibility = ViewStates.Invisible;
        }

        /// <summary>
        /// Play/pause toggle, also called from OnCreate, OnResume and TimerPause. A null timer
        /// means paused, so the press starts it. Otherwise the press stops it and shows the dark
        /// overlay with the tap-to-resume text. While backgrounded it always pauses.
        /// </summary>
        private void BtnStartVideo_Click(object sender, EventArgs e)
        {
            // If the app has moved to the background, the user must click OnResume the video timer immediately. Otherwise it will be out of sync
            var options = new global::Android.Graphics.BitmapFactory.Options { InSampleSize = 4, InScaled = false };
            using (var originalImage = global::Android.Graphics.BitmapFactory.DecodeResource(Resources, Resource.Drawable.rect_black1b1b1b, options))
            {
                using (var background = new BitmapDrawable(Resources, originalImage))
                {
                    ivBlack.Background = background;
                }
            }


            // A press that arrives while the screen is marked as backgrounded always lands in the
            // paused state. The timer is left as it is.
            if (isBackgrounded)
            {
                btnStartVideo.SetImageResource(Resource.Drawable.ic_play_white);
                isPaused = true;
                Animation animation = AnimationUtils.LoadAnimation(this, Resource.Anim.abc_fade_in);
                ivBlack.Animation = animation;
                ivBlack.Animation.Start();
                btnExitToLibrary.Visibility = ViewStates.Visible;
                ivBlack.Visibility = tvPauseText.Visibility = ViewStates.Visible;
            }
            else
            {

                // Due time zero gives the first tick, and the first second of the count,
                // immediately.
                if (timer == null)
                {
                    timer = new Timer(OnTick, null, TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(1));
                    btnStartVideo.SetImageResource(Resource.Drawable.ic_pause_white);
                    isPaused = false;

                    btnExitToLibrary.Visibility = ViewStates.Gone;
                    ivBlack.Visibility = tvPauseText.Visibility = ViewStates.Invisible;
                }
                else
                {
                    // Disposing the timer ends further ticks. Duration keeps its value, so
                    // resuming continues the count.
                    timer.Dispose();
                    timer = null;
                    btnStartVideo.SetImageResource(Resource.Drawable.ic_play_white);
                    isPaused = true;

                    btnExitToLibrary.Visibility = ViewStates.Visible;
                    Animation animation = AnimationUtils.LoadAnimation(this, Resource.Anim.abc_fade_in);
                    ivBlack.Animation = animation;
                    ivBlack.Animation.Start();
                    ivBlack.Visibility = tvPauseText.Visibility = ViewStates.Visible;
                }


            }

            // The second overlay is hidden after every toggle.
            if (ivBlack2 != null) ivBlack2.Visibility = ViewStates.Invisible;
        }

        /// <summary>
        /// Runs on a thread-pool thread each second, either from timer or from TimerPause. UI
        /// changes are marshalled with RunOnUiThread. Each call adds one second and one tick's
        /// worth of calories.
        /// </summary>
        private void OnTick(object state)
        {
            if (viewModel.Duration >= 0)
            {
                RunOnUiThread(() => btnComplete.Enabled = true);
            }

            // One call is one second. viewModel.SaveWorkoutData runs when Duration reaches 60, 120
            // and so on.
            viewModel.Duration++;
            if (viewModel.Duration > 0 && viewModel.Duration % 60 == 0)
            {
                viewModel.SaveWorkoutData();
            }

            // No monitor: calories are estimated without heart rate. If a monitor dropped
            // mid-session the chart is still visible, and zero-value points keep it scrolling.
            if (adapter.ConnectedDevices.Count == 0)
            {
                CalculateCaloriesBurned();
                if (normalPointsSeries != null && plotView.Visibility == ViewStates.Visible)
                {
                    RunOnUiThread(() =>
                    {
                        // Keeps roughly the last 50 points. Axes[1] is the X axis because
                        // SetPlotModel adds it second, so its minimum follows the oldest retained
                        // point.
                        if (normalPointsSeries.Points.Count > 50)
                        {
                            plotView.Model.Axes[1].Minimum = normalPointsSeries.Points[0].X;
                            normalPointsSeries.Points.RemoveAt(0);
                        }
                        normalPointsSeries.Points.Add(new DataPoint((DateTimeOffset.Now - currentTime).TotalMinutes, 0));
                        plotView.InvalidatePlot(true);
                    });
                }
                return;
            }

            // Averages whatever readings are buffered, truncated to int. For example, 120 and 121
            // give 120.5, which becomes 120. The buffer is not cleared here, so the same readings
            // can count in several ticks until the callback empties it at eight. With no readings
            // the estimate is used.
            lock (collisionLock)
            {
                if (heartRateArray != null && heartRateArray.Count > 0)
                {
                    CalculateCaloriesBurned(heartRateArray.Count == 0 ? 0 : (int)heartRateArray.ToList().Average());
                }
                else
                {
                    CalculateCaloriesBurned();
                }
            }
        }

        /// <summary>
        /// Reconnect loop driven by scan timeouts. It rescans when nothing was found or the
        /// selected monitor was not among the discovered devices. When the monitor was found it
        /// connects by Id, and DeviceConnected then resumes heart rate updates.
        /// </summary>
        private async void Adapter_ScanTimeoutElapsed(object sender, EventArgs e)
        {
            if (adapter.DiscoveredDevices.Count == 0)
            {
                await adapter.StartScanningForDevicesAsync();
                return;
            }
            // Contains relies on the adapter returning an equal device object for the previously
            // selected monitor.
            if (adapter.DiscoveredDevices.Contains(App.Current.State.SelectedDevice))
            {
                try
                {
                    await adapter.ConnectToKnownDeviceAsync(App.Current.State.SelectedDevice.Id);
                    RunOnUiThread(() =>
                    {
                        this.tvRecon.Visibility = ViewStates.Gone;
                    });
                }
                catch (Exception exception)
                {
                    // The connect failed and the device reports Disconnected, so it is
                    // disconnected cleanly, the user is told, and scanning restarts to retry.
                    if (App.Current.State?.SelectedDevice?.State == DeviceState.Disconnected)
                    {
                        var _deviceToConnect = App.Current.State.SelectedDevice;
                        try
                        {
                            await adapter.DisconnectDeviceAsync(_deviceToConnect);
                        }
                        catch (Exception e2)
                        {
                        }
                        RunOnUiThread(() =>
                        {
                            // The toast is posted through a main-looper Handler from within the
                            // UI-thread callback.
                            var handler = new Handler(Looper.MainLooper);
                            handler.Post(() => Toast.MakeText(this, GetString(Resource.String.DisconnectedFromDeviceTryingToReconnect), ToastLength.Long).Show());
                        });
                        await adapter.StartScanningForDevicesAsync();
                    }
                }
            }
            else
                await adapter.StartScanningForDevicesAsync();
        }

        /// <summary>
        /// Clears isDeviceConnected so the next DeviceConnected runs the full setup. It notifies
        /// once if the screen is backgrounded, shows the reconnecting label, then disconnects and
        /// scans, which leads to Adapter_ScanTimeoutElapsed.
        /// </summary>
        private async void Adapter_DeviceConnectionLost(object sender, DeviceErrorEventArgs e)
        {
            isDeviceConnected = false;
            if (btnHrDetails != null)
            {
                RunOnUiThread(() =>
                {
                    btnHrDetails.Visibility = ViewStates.Invisible;
                });
            }

            try
            {
                if (isBackgrounded && !isNotified)
                {
                    global::Android.Net.Uri guitarSound = Session.GetResourceUri(this, Resource.Raw.ring);
                    // The millisecond component, 0 to 999, is used as the PendingIntent request
                    // code.
                    int ms = (DateTime.Now - DateTime.MinValue).Milliseconds;
                    var notificationBuilder = new NotificationCompat.Builder(this, CHANNEL_ID)
                        .SetAutoCancel(true)
                        .SetContentTitle(GetString(Resource.String.HeartRateMonitor))
                        .SetSound(guitarSound)
                        .SetContentIntent(BuildIntentToShowWorkoutActivity(ms))
                        .SetSmallIcon(Resource.Drawable.icon)
                        .SetContentText(GetString(Resource.String.DisconnectedFromDeviceTryingToReconnect));
                    var notificationManager = NotificationManagerCompat.From(this);
                    notificationManager.Notify(NOTIFICATION_ID, notificationBuilder.Build());
                    isNotified = true;
                }

                RunOnUiThread(() =>
                {
                    tvRecon.Text = this.GetString(Resource.String.Reconnecting);
                    tvRecon.Visibility = ViewStates.Visible;
                });
                await adapter.DisconnectDeviceAsync(App.Current.State.SelectedDevice);
                await adapter.StartScanningForDevicesAsync();
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }
        }

        private async void Adapter_DeviceConnected(object sender, DeviceEventArgs e)
        {
            if (sender == null)
                return;
            // The flag makes this handler run once per connection; it is set before any await, so
            // an overlapping event returns early, and it is cleared again by
            // DeviceConnectionLost or a failed setup.
            if (isDeviceConnected)
                return;
            isDeviceConnected = true;
            if (btnHrDetails != null)
            {
                RunOnUiThread(() =>
                {
                    btnHrDetails.Visibility = ViewStates.Visible;
                });
            }

            try
            {
                if (adapter.IsScanning)
                    await adapter.StopScanningForDevicesAsync();
                // The first service whose name is "Heart Rate" becomes the shared SelectedService.
                var services = await e.Device.GetServicesAsync();
                foreach (var service in services)
                {
                    if (service.Name == "Heart Rate")
                    {
                        App.Current.State.SelectedService = await e.Device.GetServiceAsync(service.Id);
                        break;
                    }
                }

                if (App.Current.State.SelectedService != null)
                {
                    // Subscribes to updates of the characteristic with this fixed UUID. Each
                    // successful connect adds one more ValueUpdated handler to the characteristic
                    // it fetches.
                    var characteristic = await App.Current.State.SelectedService.GetCharacteristicAsync(Guid.Parse("00002a37-0000-1000-8000-00805f9b34fb"));
                    await characteristic.StartUpdatesAsync();
                    characteristic.ValueUpdated += (o, args) =>
                    {
                        byte[] bytes = args.Characteristic.Value;

                        // The second byte is taken as the heart rate value. Payloads of one byte
                        // or less are ignored.
                        if (bytes.Length > 1)
                        {
                            RunOnUiThread(() =>
                            {
                                string v = bytes[1].ToString();

                                this.tvHr.Text = v;

                                // The number is read back from the label's text, so the chart and
                                // the zone checks use the displayed value.
                                var newHr = double.Parse(tvHr.Text);

                                int avgHr;
                        
                                // Readings are buffered only while the session clock runs, so a
                                // paused session does not feed the average.
                                if (timer != null)
                                {
                                    lock (collisionLock)
                                    {
                                        // A zero reading is not buffered. It is plotted at the
                                        // lower zone bound instead, while the label still shows 0.
                                        if (newHr > 0)
                                        {
                                            heartRateArray.Add((int)newHr);
                                        }
                                        else
                                        {
                                            newHr = targetLB.Value;
                                        }

                                        // Every eighth buffered reading sends the truncated
                                        // average to the view model and starts a new batch. For
                                        // example, eight readings summing to 1004 send 125.
                                        if (heartRateArray.Count == 8)
                                        {
                                            avgHr = (int)heartRateArray.Average();

                                            viewModel.UpdateHeartRate(avgHr);

                                            heartRateArray.Clear();
                                        }

                                    }
                                }

                                // Zone colouring uses the displayed value. With LB 120 and UB 160,
                                // a reading of 165 turns red and shows the warning, 140 turns
                                // green, and 100 stays white.
                                if ((double.Parse(tvHr.Text) >= targetUB))
                                {
                                    RunOnUiThread(() =>
                                    {
                                        this.ivWarning.Visibility = ViewStates.Visible;
                                        if ((tvHr.CurrentTextColor != redArgb))
                                        {
                                            this.tvHr.SetTextColor(red);
                                        }
                                    });
                                }
                                else if ((double.Parse(tvHr.Text) >= targetLB))
                                {
                                    RunOnUiThread(() =>
                                    {
                                        this.ivWarning.Visibility = ViewStates.Invisible;
                                        if ((tvHr.CurrentTextColor != greenArgb))
                                        {
                                            this.tvHr.SetTextColor(green);
                                        }
                                    });
                                }
                                else
                                {
                                    RunOnUiThread(() =>
                                    {
                                        this.ivWarning.Visibility = ViewStates.Invisible;
                                        if ((tvHr.CurrentTextColor != dirtyArgb))
                                        {
                                            this.tvHr.SetTextColor(Color.White);
                                        }
                                    });
                                }

                                // Same 50-point sliding window as in OnTick, applied per reading
                                // here.
                                if (normalPointsSeries.Points.Count > 50)
                                {
                                    plotView.Model.Axes[1].Minimum = normalPointsSeries.Points[0].X;
                                    normalPointsSeries.Points.RemoveAt(0);
                                }

                                normalPointsSeries.Points.Add(new DataPoint((DateTimeOffset.Now - currentTime).TotalMinutes, newHr));
                                plotView.InvalidatePlot(true);
                            });
                        }
                    };
                }
            }
            catch (Exception exception)
            {
                // Setup failed, so the guard is cleared and the scan-timeout reconnect path is
                // tried directly.
                isDeviceConnected = false;
                Adapter_ScanTimeoutElapsed(sender, e);
            }
        }

        /// <summary>
        /// Reached when a notification built by BuildIntentToShowWorkoutActivity is tapped, since
        /// the activity is SingleTask. The "stoptheservice" extra stops the background service.
        /// Other intents are ignored.
        /// </summary>
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            if (intent.Extras != null)
            {
                var showAnswer = intent.Extras.GetBoolean("stoptheservice", false);

                if (!showAnswer)
                {
                    return;
                }
                if (startServiceIntent != null) StopService(startServiceIntent);
            }
        }

        /// <summary>
        /// The intent reopens this activity with ClearTop and the stop-service extra. From API 31 a
        /// mutability flag is required, and Immutable is chosen. UpdateCurrent refreshes extras for
        /// a matching request code.
        /// </summary>
        private PendingIntent BuildIntentToShowWorkoutActivity(int ms)
        {
            var resultIntent = new Intent(this, typeof(CustomWorkoutSessionView));
            resultIntent.SetFlags(ActivityFlags.ClearTop);
            resultIntent.PutExtra("stoptheservice", true);
            PendingIntent resultPendingIntent;
            if ((int)Build.VERSION.SdkInt >= 31)
                resultPendingIntent = PendingIntent.GetActivity(this, ms, resultIntent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
            else
                resultPendingIntent = PendingIntent.GetActivity(this, ms, resultIntent, PendingIntentFlags.UpdateCurrent);

            return resultPendingIntent;
        }

        /// <summary>
        /// Only a Viewer-role close message finishes the session. isDestroying is set first so that
        /// OnPause does not hand off to the background.
        /// </summary>
        private void CloseThis(CloseSessionMessage obj)
        {
            if (obj.UserRoleType == UserRoleType.Viewer)
            {
                this.isDestroying = true;
                this.Finish();
            }
        }

        /// <summary>
        /// Notification channels exist only from API 26. On older versions the sound and importance
        /// come from the notification itself.
        /// </summary>
        private void CreateNotificationChannel()
        {
            if ((int)Build.VERSION.SdkInt < 26)
            {
                return;
            }

            var channel = new NotificationChannel(CHANNEL_ID,
                "Local notifications",
                NotificationImportance.High)
            {
                Description = "HRM lost connection notification",
            };
            global::Android.Net.Uri guitarSound = Session.GetResourceUri(this, Resource.Raw.ring);
            var att = new AudioAttributes.Builder()
                        .SetContentType(AudioContentType.Sonification)
                        .SetUsage(AudioUsageKind.Notification).Build();
            channel.SetSound(guitarSound, att);

            channel.LockscreenVisibility = NotificationVisibility.Public;
            channel.EnableLights(true);
            channel.LightColor = (int)Color.Blue;

            var notificationManager = (NotificationManager)GetSystemService(NotificationService);
            notificationManager.CreateNotificationChannel(channel);

        }

        /// <summary>
        /// Builds the chart: a blue band from 0 to the lower bound, green between the bounds, red
        /// from the upper bound to 250, and labelled lines at both bounds. The Y axis runs from 40
        /// to upper bound + 20; for example, an upper bound of 160 gives 40 to 180 in steps of 20.
        /// The local named viewModel is the plot model, not the field.
        /// </summary>
        private PlotModel SetPlotModel(LineSeries nPointsSeries)
        {
            var viewModel = new PlotModel
            {
                Background = OxyColors.Transparent,
                LegendTextColor = OxyColors.DimGray
            };

            nPointsSeries.Color = OxyColors.White;

            viewModel.Annotations.Add(new RectangleAnnotation
            {
                Fill = OxyColor.FromAColor(60, OxyColors.Blue),
                MinimumY = 0,
                MaximumY = SecurityContext.TargetHRZoneLB ?? Defaults.TargetZoneLB,
                Layer = AnnotationLayer.BelowSeries,
                Text = ""
            });

            viewModel.Annotations.Add(new LineAnnotation
            {
                Type = LineAnnotationType.Horizontal,
                Y = SecurityContext.TargetHRZoneLB ?? Defaults.TargetZoneLB,
                Color = OxyColors.DimGray,
                LineStyle = OxyPlot.LineStyle.Solid,
                Selectable = false,
                Text = SecurityContext.TargetHRZoneLB != null ? SecurityContext.TargetHRZoneLB.ToString() : Defaults.TargetZoneLB.ToString()
            });

            viewModel.Annotations.Add(new RectangleAnnotation
            {
                Fill = OxyColor.FromAColor(60, OxyColors.Green),
                Text = this.GetString(Resource.String.IntensityZone),
                Font = Session.FontDcc.ToString(),
                FontSize = 32,
                TextColor = OxyColor.FromAColor(80, OxyColors.LightGray),
                TextHorizontalAlignment = OxyPlot.HorizontalAlignment.Center,
                TextVerticalAlignment = OxyPlot.VerticalAlignment.Middle,
                MinimumY = SecurityContext.TargetHRZoneLB ?? Defaults.TargetZoneLB,
                MaximumY = SecurityContext.TargetHRZoneUB ?? Defaults.TargetZoneUB,
                Layer = AnnotationLayer.BelowSeries
            });

            viewModel.Annotations.Add(new LineAnnotation
            {
                Type = LineAnnotationType.Horizontal,
                Y = SecurityContext.TargetHRZoneUB ?? Defaults.TargetZoneUB,
                Color = OxyColors.DimGray,
                LineStyle = OxyPlot.LineStyle.Solid,
                Selectable = false,
                Text = SecurityContext.TargetHRZoneUB != null ? SecurityContext.TargetHRZoneUB.ToString() : Defaults.TargetZoneUB.ToString()
            });

            viewModel.Annotations.Add(new RectangleAnnotation
            {
                Fill = OxyColor.FromAColor(60, OxyColors.Red),
                MinimumY = SecurityContext.TargetHRZoneUB ?? Defaults.TargetZoneUB,
                MaximumY = 250,
                Layer = AnnotationLayer.BelowSeries
            });

            var yAxis = new LinearAxis
            {
                MajorStep = 20,
                Maximum = (SecurityContext.TargetHRZoneUB ?? Defaults.TargetZoneUB) + 20,
                MaximumPadding = 0, // Recommended by docs before using major step
                Minimum = 40,
                MinimumPadding = 0, // Recommended by docs before using major step
                MinorStep = 5,
                IsZoomEnabled = false,
                Position = AxisPosition.Left,
                IsPanEnabled = false
            };


            var xAxis = new LinearAxis
            {
                Position = AxisPosition.Bottom,
                IsZoomEnabled = false,
                IsPanEnabled = false
            };

            // With a monitor connected, X ticks are 0.1 minute (6 seconds) apart.
            if (adapter.ConnectedDevices.Count > 0)
            {
                xAxis.MajorStep = 0.1;
                xAxis.MinorStep = 0.1;
            }


            // Order matters: OnTick and the heart rate callback address the X axis as Axes[1].
            viewModel.Axes.Add(yAxis);
            viewModel.Axes.Add(xAxis);

            viewModel.PlotAreaBorderColor = OxyColors.DimGray;
            viewModel.TextColor = OxyColors.DimGray;
            viewModel.Series.Add(nPointsSeries);

            return viewModel;
        }

        /// <summary>
        /// Adds one tick's calories. Each call passes Duration 1 to the helper. A null avgHr uses
        /// the weight-only estimate, and a value uses the heart rate, age and weight formula. A
        /// null Gender counts as 0; any value other than 0 or 1 leaves the amount at zero, so
        /// nothing is added.
        /// </summary>
        private void CalculateCaloriesBurned(int? avgHr = null)
        {
            var caloriesBurned = 0.0;

            switch (SecurityContext.Gender ?? 0)
            {
                case 0: // Male
                    if (avgHr == null)
                    {
                        caloriesBurned = CalculationHelper.EstimatedCaloriesBurnedForMale(new CaloriesBurnedParams
                        {
                            Duration = 1,
                            Weight = SecurityContext.CurrentWeight ?? Defaults.DefaultWeightInLbs,
                        });
                    }
                    else
                    {
                        caloriesBurned = CalculationHelper.CaloriesBurnedForMale(new CaloriesBurnedParams
                        {
                            Duration = 1,
                            AvgHeartRate = avgHr.Value,
                            Age = SecurityContext.Age ?? Defaults.DefaultAge,
                            Weight = SecurityContext.CurrentWeight ?? Defaults.DefaultWeightInLbs,
                        });
                    }
                    break;
                case 1: // Female
                    if (avgHr == null)
                    {
                        caloriesBurned = CalculationHelper.EstimatedCaloriesBurnedForFemale(new CaloriesBurnedParams
                        {
                            Duration = 1,
                            Weight = SecurityContext.CurrentWeight ?? Defaults.DefaultWeightInLbs,
                        });
                    }
                    else
                    {
                        caloriesBurned = CalculationHelper.CaloriesBurnedForFemale(new CaloriesBurnedParams
                        {
                            Duration = 1,
                            AvgHeartRate = avgHr.Value,
                            Age = SecurityContext.Age ?? Defaults.DefaultAge,
                            Weight = SecurityContext.CurrentWeight ?? Defaults.DefaultWeightInLbs,
                        });
                    }
                    break;
            }

            // The total is updated on the UI thread and only for positive amounts, so a zero or
            // negative result changes nothing.
            RunOnUiThread(() =>
            {
                if (caloriesBurned > 0)
                {
                    viewModel.TotalCaloriesBurned += caloriesBurned;
                    tvCal.Text = ((int)viewModel.TotalCaloriesBurned).ToString();
                }

            });
        }

        /// <summary>
        /// Background tick while hidden without a monitor. It does nothing while paused, runs
        /// OnTick up to 180 times (about three minutes), and then auto-pauses: it stops both
        /// timers, switches the screen to paused, sets ServicePaused for OnResume, detaches adapter
        /// handlers and posts an inactivity notification.
        /// </summary>
        private void TimerPause(object state)
        {
            if (isPaused) return;
            if (pauseTick < 180)
            {
                pauseTick++;
                OnTick(null);
            }
            else
            {
                if (pauseTimer != null)
                {
                    pauseTimer.Dispose();
                    pauseTimer = null;
                }

                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }

                RunOnUiThread(() =>
                {
                    // With isBackgrounded set, this call puts the screen into the paused state
                    // rather than starting the clock.
                    if (!isPaused && isBackgrounded)
                        BtnStartVideo_Click(this, EventArgs.Empty);
                });

                pauseTick = 0;
                // OnResume only reads this flag inside its startedService branch.
                Session.ServicePaused = true;
                adapter.DeviceConnected -= Adapter_DeviceConnected;
                adapter.ScanTimeoutElapsed -= Adapter_ScanTimeoutElapsed;
                adapter.DeviceConnectionLost -= Adapter_DeviceConnectionLost;
                // Same millisecond-component request code as in Adapter_DeviceConnectionLost.
                int ms = (DateTime.Now - DateTime.MinValue).Milliseconds;
                NotificationCompat.Builder notificationBuilder = new NotificationCompat.Builder(this, "location_notification")
                .SetAutoCancel(true)
                .SetContentTitle("FENVETRO NOW")
                .SetContentIntent(BuildIntentToShowWorkoutActivity(ms))
                .SetSmallIcon(Resource.Drawable.icon)
                .SetContentText(GetString(Resource.String.SessionPausedBecauseIsInactive));
                NotificationManagerCompat notificationManager = NotificationManagerCompat.From(this);
                notificationManager.Notify(NOTIFICATION_ID, notificationBuilder.Build());
            }
        }

        /// <summary>
        /// Reports the wall-clock time since OnCreate as hh:mm:ss; for example, 1 h 5 min 3 s gives
        /// "01:05:03". Logging failures are swallowed so completion continues.
        /// </summary>
        private void LogAnalytics()
        {
            try
            {
                var workoutDuration = DateTime.Now - WorkoutStartTime;

                analyticsService.LogContent("Custom Workout", "DDPCustomWorkout", "CustomWorkoutSession", duration: workoutDuration.ToString(@"hh\:mm\:ss"), percentage: null);
            }
            catch (Exception e)
            {
                // Ignore exceptions when logging analytics data
            }
        }

        /// <summary>
        /// Bridges Android sensor callbacks to IObservable&lt;float&gt; through a Subject, pushing
        /// each event's first value to subscribers.
        /// </summary>
        private class ObservableSensorListener : Java.Lang.Object, ISensorEventListener, IObservable<float>
        {
            /// <summary>
            /// Unregisters this listener from its SensorManager when disposed, then is swapped for
            /// an empty disposable.
            /// </summary>
            IDisposable inner;

            readonly System.Reactive.Subjects.Subject<float> sensorEvent = new System.Reactive.Subjects.Subject<float>();

            public ObservableSensorListener(SensorManager sm)
            {
                // Captures the SensorManager so Dispose can unregister without keeping a separate
                // reference.
                inner = global::System.Reactive.Disposables.Disposable.Create(() => sm.UnregisterListener(this));
            }

            public void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy) { }

            // ignore other values
            public void OnSensorChanged(SensorEvent e) => sensorEvent.OnNext(e.Values[0]);

            /// <summary>
            /// Subscribers receive only values that arrive after they subscribe, since the Subject
            /// does not replay.
            /// </summary>
            public IDisposable Subscribe(IObserver<float> observer) => sensorEvent.Subscribe(observer);


            /// <summary>
            /// After the first call, inner is an empty disposable, so later calls do not unregister
            /// again.
            /// </summary>
            public void Dispose()
            {
                this.inner.Dispose();
                this.inner = global::System.Reactive.Disposables.Disposable.Empty;
            }
        }
    }
}
