/*
 * Runs a pairing screen for a Bluetooth LE heart-rate monitor, shown before a custom workout
 * session starts. It scans through Plugin.BLE and acts on the results when the scan times out,
 * either reconnecting to the monitor remembered in the local database or listing the matching
 * devices for the user to tap. It then connects and shows live readings from notifications.
 * OnCreate builds the views, checks Bluetooth and permissions, and loads workout types; OnResume
 * attaches the click, video and adapter handlers, and OnPause removes them. The adapter's connect,
 * disconnect and timeout events drive the UI, and they share deviceToConnect, the cancellation
 * token source and App.Current.State's SelectedDevice and SelectedService. A looping video shows
 * whether a monitor is linked, and the start button launches the session through the view model
 * and closes the screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Bluetooth;
using Android.Companion;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using AndroidX.RecyclerView.Widget;

using FenveTro.Android.Adapters;
using FenveTro.Android.Support;
using FenveTro.MVVM;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.ViewModels;


using Newtonsoft.Json;

using MvvmCross;
using MvvmCross.Plugin.Messenger;

using Plugin.BLE;
using Plugin.BLE.Abstractions.Contracts;
using IAdapter = Plugin.BLE.Abstractions.Contracts.IAdapter;
using Plugin.BLE.Abstractions.EventArgs;
using MvvmCross.Exceptions;
using System.Linq.Expressions;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Java.Lang;
using Microsoft.Maui.Devices;
using Plugin.BLE.Abstractions;
using Id = FenveTro.Android.Resource.Id;
using static AndroidX.RecyclerView.Widget.RecyclerView;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// Implements IRecyclerViewItemClickListener so that taps on DevicesAdapter rows reach
    /// OnItemClick, which starts a connection to the tapped device.
    /// </summary>
    [Activity(Label = "DORVEFEN YOGA", Theme = "@style/CustomDialogTheme")]
    public class CustomVideoDetailView : BaseOActivity, IRecyclerViewItemClickListener
    {
        /// <summary>
        /// Resolved from the MvvmCross IoC container when the activity object is created. It is
        /// used only to publish CloseSessionMessage when a session starts.
        /// </summary>
        private readonly IMvxMessenger messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
        /// <summary>
        /// Built in Adapter_ScanTimeoutElapsed from the filtered scan results. LlDevice_ItemClick
        /// indexes into it by the tapped position, so it must exist before any row can be tapped.
        /// </summary>
        private DevicesAdapter? listAdapter;
        /// <summary>
        /// Holds the device being connected or last connected. It is set on a row tap, on a
        /// cached-monitor match, or when the service lookup fails. It is cleared when the stored
        /// monitor disconnects or when notifications fail to start.
        /// </summary>
        private IDevice? deviceToConnect;
        private CustomVideoDetailViewModel viewModel;
        private CancellationTokenSource? cancellationTokenSource;
        /// <summary>
        /// Android's default adapter, used only to test whether Bluetooth exists and is switched
        /// on. All scanning and connecting goes through adapter instead.
        /// </summary>
        private BluetoothAdapter bluetoothAdapter;
        /// <summary>
        /// The Plugin.BLE adapter, read from CrossBluetoothLE.Current in OnCreate and again once
        /// Bluetooth permissions are granted. Every scan, connect and disconnect, and all four
        /// wired events, go through it.
        /// </summary>
        private IAdapter adapter;
        private Button btnStartSession;
        private ImageView ivSearching;
        private ImageView? ivHrDetected;
        private ImageView? ivSmallHeart;
        private ImageView? ivBiggerHeart;
        private ImageView? ivCircleHeart;
        private ImageView ivThumbnail;
        private ImageButton? ibPurchase;
        private RecyclerView? lvDevice;
        private TextView? tvHr;
        private TextView? tvBpm;
        private ProgressBar? pbScan;
        private VideoView? vvEkg;
        private View btnReScan;
        /// <summary>
        /// Set once the low-battery dialog has been shown. Both the re-entry from that dialog's
        /// callback and any later tap then skip the battery check for the life of this activity
        /// instance.
        /// </summary>
        private bool IsBatteryLevelChecked = false;
        /// <summary>
        /// Created in OnCreate on API 31 (Android 12) and later, or lazily in setCompanionDevice if
        /// it is still null. OnDestroy clears it on the same versions.
        /// </summary>
        private MyDeviceCallBack? myDeviceCallBack;
        private View? btnClose;

        /// <summary>
        /// Builds the pairing screen only when the application reports it is initialized; otherwise
        /// the app is restarted and none of the views below are set. After layout, fonts and
        /// images, it scans if Bluetooth is on and every permission is granted, or else prompts the
        /// user. It then loads workout types online, or seeds a placeholder type offline.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // A restart happens only when the app is uninitialized and this activity is not
            // already finishing. Every other case builds the screen, including an uninitialized
            // activity that is already finishing.
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
            }
            else
            {
                // The no-title feature has to be requested before SetContentView, because Android
                // rejects window features requested after the content is set.
                RequestWindowFeature(WindowFeatures.NoTitle);
                Window.AddFlags(WindowManagerFlags.KeepScreenOn);
                SetContentView(Resource.Layout.customworkout_details);
                analyticsService.LogScreen("CustomWorkoutDetails");
                // Touches outside the window do not close the activity, so the flow ends only
                // through the close button, back, or starting the session.
                SetFinishOnTouchOutside(false);

                if (Build.VERSION.SdkInt >= BuildVersionCodes.S)
                    myDeviceCallBack = new MyDeviceCallBack(this);

                // The window is the display size minus 10 pixels on each axis; for example, a 1080
                // x 2400 display gives a 1070 x 2390 window.
                var layoutParams = Window.Attributes;
                layoutParams.Height = Resources.DisplayMetrics.HeightPixels - 10;
                layoutParams.Width = Resources.DisplayMetrics.WidthPixels - 10;
                Window.Attributes = layoutParams;

                // The view model is cast once here and then used by every later handler and
                // callback.
                viewModel = (CustomVideoDetailViewModel)this.ViewModel;
                // A token source serves connection attempts until one is cancelled.
                cancellationTokenSource = new CancellationTokenSource();

                var heartCoach = FindViewById<TextView>(Id.heartCoach);
                var systemView = FindViewById<TextView>(Id.systemView);
                btnClose = FindViewById(Id.btnClose);
                ivSearching = FindViewById<ImageView>(Id.ivSearching);
                ivHrDetected = FindViewById<ImageView>(Id.ivHrDetected);
                ivSmallHeart = FindViewById<ImageView>(Id.ivSmallHeart);
                ivBiggerHeart = FindViewById<ImageView>(Id.ivBiggerHeart);
                ivCircleHeart = FindViewById<ImageView>(Id.ivCircleHeart);
                ivThumbnail = FindViewById<ImageView>(Id.ivThumbnail);
                lvDevice = FindViewById<RecyclerView>(Id.lvDevice);
                tvBpm = FindViewById<TextView>(Id.tvBpm);
                tvHr = FindViewById<TextView>(Id.tvHr);
                ibPurchase = FindViewById<ImageButton>(Id.ibPurchase);
                btnReScan = FindViewById(Id.btnReScan);
                btnStartSession = FindViewById<Button>(Id.btnStartSession);
                pbScan = FindViewById<ProgressBar>(Id.pbScan);
                vvEkg = FindViewById<VideoView>(Id.vvEkg);

                // Starts with the pairing loop; OnResume picks the loop again once the connection
                // state is known.
                StartEkgVideo(Resource.Raw.pairing_loop);

                heartCoach.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                systemView.SetTypeface(Session.FontDDin, TypefaceStyle.Normal);
                tvHr.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                tvBpm.SetTypeface(Session.FontDcc, TypefaceStyle.Normal);
                pbScan.Animate();

                ibPurchase.SetImageBitmap(Session.PurchaseHrm);
                ivSearching.SetImageBitmap(Session.ScanningEllipse);
                ivCircleHeart.SetImageBitmap(Session.CircleHeart);
                ivSmallHeart.SetImageBitmap(Session.SmallHeart);
                ivBiggerHeart.SetImageBitmap(Session.BigHeart);
                ivHrDetected.SetImageBitmap(Session.HeartRateDetected);

                // Both adapters are read here, but only the Android system adapter decides whether
                // a scan is attempted.
                adapter = CrossBluetoothLE.Current?.Adapter;
                bluetoothAdapter = BluetoothAdapter.DefaultAdapter;
                // Without a system adapter nothing is shown at this point; OnResume shows the
                // missing-adapter alert.
                if (bluetoothAdapter != null)
                {
                    if (!bluetoothAdapter.IsEnabled)
                    {
                        // The scanning indicators are hidden and the user is asked to turn
                        // Bluetooth on. No scan is retried from this point.
                        ivSearching.Visibility = pbScan.Visibility = ViewStates.Invisible;
                        PopupHelper.ShowAlertDialog(this, "", GetString(Resource.String.error_enable_bluetooth), "OK", null, "", null, "", null);
                    }
                    else
                    {
                        // Runtime permissions start at API 23, so older versions scan straight
                        // away.
                        if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                        {
                            string[] Permissions = PermissionHelper.GetBluetoothPermissions();

                            // All() needs every permission from PermissionHelper to be granted.
                            // If, say, two of three are granted, the user gets the explanation
                            // dialog instead of a scan.
                            var allPermissionsGranted = Permissions.All(permission => CheckSelfPermission(permission) == Permission.Granted);

                            if (allPermissionsGranted)
                            {
                                StartScanning();
                            }
                            else
                            {
                                ivSearching.Visibility = pbScan.Visibility = ViewStates.Invisible;
                                PopupHelper.ShowAlertDialog(this, GetString(Resource.String.bluetooth_permission_denied), GetString(Resource.String.permission_required_dialog_message), "Ok",
                                    delegate (object sender, DialogClickEventArgs de) {
                                        // Request code 0 is handled in OnRequestPermissionsResult,
                                        // which starts scanning only when every result comes back
                                        // granted.
                                        RequestPermissions(Permissions, 0);
                                    }, "", null, "", null);
                            }
                        }
                        else
                        {
                            StartScanning();
                        }
                    }
                }

                // Offline, the cache gets a single placeholder entry, and only when it is null or
                // empty, so any types already cached are kept.
                if (!DownloadSupport.IsNetworkAvailable(this))
                {
                    if (SessionContext.CachedWorkoutTypes == null || SessionContext.CachedWorkoutTypes.Count == 0)
                    {
                        SessionContext.CachedWorkoutTypes = new ObservableCollection<WorkoutTypesCache>()
                        {
                            new WorkoutTypesCache()
                            {
                                Name = "+ ADD NEW TYPE",
                            }
                        };
                    }
                }
                else
                {

                    PopupHelper.ShowLoadingDialog(this, "Loading");

                    // The list is fetched on a pool thread. The continuation returns to the UI
                    // thread to close the dialog and check the view model's error flags, and it
                    // runs whether or not the fetch faulted.
                    Task.Run(() => viewModel.GetWorkoutTypeList()).ContinueWith(task => RunOnUiThread(async () =>
                    {
                        PopupHelper.DismissLoadingDialog(this);

                        if (viewModel.HasException)
                        {
                            // On an expectation failure the user is logged out, the security
                            // context is cleared and the activity finishes. The error message
                            // below is still shown in that case.
                            if (SessionContext.HasExpectationFailed)
                            {
                                await viewModel.Logout();

                                SecurityContext.Clear();

                                Finish();
                            }

                            ErrorHandling.ShowErrorMessage("Custom Video Details", this, true);
                        }

                        // A finished program sends the user to the dashboard and closes this
                        // screen.
                        if (SecurityContext.IsProgramFinished)
                        {
                            await this.NavigateTo<DashboardViewModel>(true);

                            Finish();
                        }
                    }));

                    // On TV the start button takes focus so the remote begins there. This happens
                    // only in the online branch.
                    if (DeviceInfo.Idiom == DeviceIdiom.TV)
                    {
                        btnStartSession.RequestFocus();
                    }
                }
            }
        }

        /// <summary>
        /// Attaches the click, video, refresh and adapter handlers each time the activity returns
        /// to the foreground, and OnPause removes them. Adding them again without that removal
        /// would make each handler fire twice. Adapter events are wired only when Bluetooth exists
        /// and is enabled.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            vvEkg.Completion += VvEkg_Completion;
            ibPurchase.Click += IbPurchase_Click;
            btnStartSession.Click += BtnStartSession_Click;
            btnReScan.Click += BtnReScan_Click;
            btnClose.Click += BtnClose_Click;
            ErrorHandling.Refresh += ErrorHandling_Refresh;

            if (bluetoothAdapter == null || !bluetoothAdapter.IsEnabled)
            {
                ivSearching.Visibility = pbScan.Visibility = ViewStates.Invisible;
                StartEkgVideo(Resource.Raw.pairing_loop);

                if (bluetoothAdapter == null)
                {
                    PopupHelper.ShowAlertDialog(this, "", GetString(Resource.String.bluetooth_adapter_null), "OK", null, "", null, "", null);
                }
            }
            else
            {
                WireupExternalHandlers();

                // Shows pairing_loop when no device is connected and chick_loop when one or more
                // devices are connected.
                StartEkgVideo(adapter.ConnectedDevices.Count == 0 ? Resource.Raw.pairing_loop : Resource.Raw.chick_loop);
            }
        }

        /// <summary>
        /// Stops any running scan, detaches the handlers added in OnResume and stops the video, so
        /// adapter events stop reaching this activity while it is paused.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            if (bluetoothAdapter != null)
            {
                StopScanning();
                RemoveExternalHandlers();
            }

            vvEkg.Completion -= VvEkg_Completion;
            ErrorHandling.Refresh -= ErrorHandling_Refresh;

            RemoveExternalHandlers();

            ibPurchase.Click -= IbPurchase_Click;
            btnStartSession.Click -= BtnStartSession_Click;
            btnReScan.Click -= BtnReScan_Click;
            btnClose.Click -= BtnClose_Click;

            StopEkgVideo();
        }

        /// <summary>
        /// Releases the thumbnail's drawable and Java peer, stops a scan that is still running and
        /// drops the companion callback. The method is async void, so the scan stop may finish
        /// after the activity is gone.
        /// </summary>
        protected override async void OnDestroy()
        {
            base.OnDestroy();

            if (ivThumbnail != null)
            {

                ivThumbnail.SetImageDrawable(null);
                ivThumbnail.Dispose();
                ivThumbnail = null;
            }

            if (adapter != null && adapter.IsScanning)
            {
                await adapter.StopScanningForDevicesAsync();
            }

            if (Build.VERSION.SdkInt >= BuildVersionCodes.S)
                myDeviceCallBack = null;
        }

        /// <summary>
        /// Disconnects every device the BLE adapter reports as connected and clears the shared
        /// selection before closing. Any failure in that loop is swallowed so Finish still runs;
        /// the base implementation is not called.
        /// </summary>
        public override async void OnBackPressed()
        {
            try
            {
                foreach (var device in adapter.ConnectedDevices)
                {
                    await adapter.DisconnectDeviceAsync(device);
                }

                App.Current.State.SelectedDevice = null;
                App.Current.State.SelectedService = null;
            }
            catch (System.Exception ex)
            {

            }

            Finish();

        }

        /// <summary>
        /// Passes the results to MAUI's Platform first, then handles this activity's own request
        /// codes: 0 for the Bluetooth permissions asked in OnCreate, and 177 for the notification
        /// permissions asked in BtnStartSession_Click.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            Microsoft.Maui.ApplicationModel.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            switch (requestCode)
            {
                case 0:
                    {
                        // An empty result array, which Android returns when the request is
                        // interrupted, counts as a denial.
                        var allGranted = grantResults.Length > 0 && grantResults.All(grantResult => grantResult == Permission.Granted);

                        if (allGranted)
                        {
                            // The adapter is read again before scanning now that the permissions
                            // allow it.
                            adapter = CrossBluetoothLE.Current.Adapter;
                            StartScanning();
                            var toast = Toast.MakeText(this, Resource.String.error_permission_granted, ToastLength.Long);
                            toast.Show();
                        }
                        else
                        {
                            // On denial the scan indicators are removed from the layout, and
                            // nothing scans until the activity is opened again.
                            ivSearching.Visibility = ViewStates.Gone;
                            if (pbScan != null)
                            {
                                pbScan.Visibility = ViewStates.Gone;
                            }

                            var toast = Toast.MakeText(this, Resource.String.bluetooth_permission_denied, ToastLength.Long);
                            toast.Show();
                        }
                    }
                    break;
                case 177:
                    {
                        // The session starts whatever the user chose for notifications; asking
                        // only gives them the chance to grant it.
                        viewModel.StartSession.Execute(null);
                        messenger.Publish(new CloseSessionMessage(this, 2));
                        Finish();
                    }
                    break;
            }
        }

        /// <summary>
        /// Handler for ErrorHandling.Refresh. It retries the workout-type load when a network is
        /// available, or seeds the offline placeholder as OnCreate does. Unlike OnCreate, it does
        /// not check for a finished program.
        /// </summary>
        private void ErrorHandling_Refresh(object? sender, bool e)
        {
            if (DownloadSupport.IsNetworkAvailable(this))
            {
                PopupHelper.ShowLoadingDialog(this, "Loading");

                Task.Run(() => viewModel.GetWorkoutTypeList()).ContinueWith(task => RunOnUiThread(() =>
                {
                    PopupHelper.DismissLoadingDialog(this);

                    if (viewModel.HasException)
                    {
                        if (SessionContext.HasExpectationFailed)
                        {
                            viewModel.Logout();

                            SecurityContext.Clear();

                            Finish();
                        }

                        ErrorHandling.ShowErrorMessage("Custom Video Details", this, true);
                    }
                }));
            }
            else
            {
                if (SessionContext.CachedWorkoutTypes == null || SessionContext.CachedWorkoutTypes.Count == 0)
                {
                    SessionContext.CachedWorkoutTypes = new ObservableCollection<WorkoutTypesCache>()
                    {
                        new WorkoutTypesCache()
                        {
                            Name = "+ ADD NEW TYPE",
                        }
                    };
                }
            }
        }

        /// <summary>
        /// On the first tap with a low battery, the warning is shown and the method returns. The
        /// dialog's callback then calls this method again with null arguments, and
        /// IsBatteryLevelChecked makes it skip the check. TV devices skip the battery check
        /// entirely.
        /// </summary>
        private void BtnStartSession_Click(object? sender, EventArgs e)
        {
            if (DeviceInfo.Idiom != DeviceIdiom.TV && !IsBatteryLevelChecked)
            {
                if (DeviceStatusHelper.Battery.IsBatteryLow(this))
                {
                    IsBatteryLevelChecked = true;
                    PopupHelper.ShowBatteryLowDialog(this, () => { BtnStartSession_Click(null, null); });
                    return;
                }
            }

            // From API 33 onward, notification permissions are checked first. A missing one leads
            // to a request with code 177, and OnRequestPermissionsResult then finishes the start.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu)
            {
                string[] Permissions = PermissionHelper.notificationPermissions;

                var allNotificationsGranted = Permissions.All(permission => CheckSelfPermission(permission) == Permission.Granted);

                if (!allNotificationsGranted)
                {
                    PopupHelper.ShowAlertDialog(this, GetString(Resource.String.notification_permission_denied), GetString(Resource.String.notification_permission_required_dialog_message), "Ok",
                        delegate (object? sender, DialogClickEventArgs de) {
                            RequestPermissions(Permissions, 177);
                        }, "", null, "", null);
                    return;
                }
            }

            // Starts the session through the view model, publishes CloseSessionMessage with the
            // value 2 and closes the screen. No connected monitor is needed to get here.
            viewModel.StartSession.Execute(null);
            messenger.Publish(new CloseSessionMessage(this, 2));
            Finish();
        }

        /// <summary>
        /// Cancel action for the connecting dialog and for a rejected companion association. It
        /// cancels any pending ConnectToDeviceAsync, stops notifications and closes the dialog.
        /// When a device was chosen, it also disconnects that device and restarts the scan,
        /// swallowing errors from both steps.
        /// </summary>
        private async Task BtnCancelHrm_Click()
        {
            if (cancellationTokenSource != null)
            {
                // The cancelled token source is replaced so later connects get a fresh token.
                cancellationTokenSource.Cancel();
                cancellationTokenSource = new CancellationTokenSource();
                await StopUpdates();
                PopupHelper.DismissLoadingDialogHrm(this);
                if (deviceToConnect != null)
                {
                    try {
                        await adapter.DisconnectDeviceAsync(deviceToConnect);
                        // btnReScan is passed as the sender because BtnReScan_Click ignores calls
                        // with a null sender.
                        BtnReScan_Click(btnReScan, EventArgs.Empty);
                    }
                    catch(System.Exception ex) { }
                    
                }
            }
        }

    

        /// <summary>
        /// Forgets the current user's stored monitor, stops notifications, disconnects, resets the
        /// screen to searching and starts a new scan. The scan's results arrive later through
        /// Adapter_ScanTimeoutElapsed. A null sender or a destroyed activity makes the call do
        /// nothing.
        /// </summary>
        private async void BtnReScan_Click(object? sender, EventArgs e)
        {
            if (sender == null || IsDestroyed)
                return;
            try
            {
                analyticsService.LogClick("Re-scanHRMButton");

                if (await databaseService.CountAsync<HeartrateMonitor>() > 0)
                {
                    var cachedHrm = databaseService.GetItem<HeartrateMonitor>(x => x.UserId == SecurityContext.UserId);

                    // Only the signed-in user's row is deleted, and an Id of 0 is treated as no
                    // stored row.
                    if (cachedHrm != null && cachedHrm.Id != 0)
                    {
                        await databaseService.DeleteItemAsync(cachedHrm);
                    }
                }

                await StopUpdates();

                // A picked or matched device is the only one disconnected; without one, every
                // device the adapter reports as connected is disconnected.
                var devicesToDisconnect = deviceToConnect != null ? new List<IDevice> { deviceToConnect } : adapter.ConnectedDevices;
                foreach (var connectedDevice in devicesToDisconnect)
                {
                    await adapter.DisconnectDeviceAsync(connectedDevice);
                }

                // Every result view is hidden and the progress bar shown, returning the screen to
                // the state it has during a scan.
                RunOnUiThread(() =>
                {
                    ivSearching.SetImageBitmap(Session.ScanningEllipse);
                    ivHrDetected.Visibility = ViewStates.Invisible;
                    btnReScan.Visibility = ViewStates.Invisible;
                    lvDevice.Visibility = ViewStates.Invisible;
                    ivSmallHeart.Visibility = ViewStates.Invisible;
                    ivBiggerHeart.Visibility = ViewStates.Invisible;
                    ivCircleHeart.Visibility = ViewStates.Invisible;
                    ibPurchase.Visibility = ViewStates.Invisible;
                    tvHr.Visibility = ViewStates.Invisible;
                    tvBpm.Visibility = ViewStates.Invisible;
                    pbScan.Visibility = ViewStates.Visible;
                });

                // Errors from this start, including cancellation, are swallowed along with any
                // other error in the method.
                await adapter.StartScanningForDevicesAsync();
            }
            catch (TaskCanceledException) { }
            catch (System.Exception ex) { }
        }

        private void BtnClose_Click(object? sender, EventArgs e)
        {
            Finish();
        }

        /// <summary>
        /// Opens the purchase page in whichever app handles ACTION_VIEW. If StartActivity throws,
        /// for example when no browser is installed, a toast is shown instead.
        /// </summary>
        private void IbPurchase_Click(object? sender, EventArgs e)
        {
            try
            {
                analyticsService.LogClick("PurchaseHRMButton");

                StartActivity(new Intent(Intent.ActionView, Session.GetPurchaseHrmUri(this)));
            }
            catch (System.Exception ex)
            {
                Toast.MakeText(this, "You don't have any browser to open web page", ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Stops scanning, shows the connecting dialog with a cancel action and connects under the
        /// current cancellation token. Success is handled by Adapter_DeviceConnected. A failure or
        /// cancellation closes the dialog, shows a toast and starts a rescan.
        /// </summary>
        private async void LlDevice_ItemClick(int position)
        {
            analyticsService.LogClick("SelectHRMButton");

            StopScanning();
            lvDevice.ClearFocus();

            deviceToConnect = listAdapter.Items[position];

            PopupHelper.ShowLoadingDialogHrm(this, GetString(Resource.String.connecting) + " " + deviceToConnect.Name, async () => await BtnCancelHrm_Click());

            try
            {
                // In Plugin.BLE the first argument is autoConnect: it is true up to API 23 and
                // false on later versions. Both cases force the LE transport with the normal
                // parameter set.
                ConnectParameters connectParameters = new ConnectParameters(true, true, ConnectionParameterSet.Normal);
                if (System.Convert.ToInt32(global::Android.OS.Build.VERSION.SdkInt) > 23)
                {
                    connectParameters = new ConnectParameters(false, true, ConnectionParameterSet.Normal);
                }

                await adapter.ConnectToDeviceAsync(listAdapter.GetItem(position), connectParameters, cancellationTokenSource.Token);
            }
            catch (System.Exception ex)
            {
                PopupHelper.DismissLoadingDialogHrm(this);

                RunOnUiThread(() =>
                {
                    Handler handler = new Handler(Looper.MainLooper);

                    // The toast goes through a main-looper Handler, so it is shown on the UI
                    // thread after the current work ends.
                    handler.Post(() => Toast.MakeText(this, GetString(Resource.String.connection_error), ToastLength.Long).Show());
                });

                BtnReScan_Click(btnReScan, EventArgs.Empty);
            }

            // The progress bar is hidden after the connect attempt ends, whether it succeeded or
            // failed.
            if (pbScan != null)
            {
                pbScan.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Restarts the clip from the beginning each time it ends, turning every EKG video into a
        /// loop until it is stopped or replaced.
        /// </summary>
        private void VvEkg_Completion(object? sender, EventArgs e)
        {
            vvEkg.SeekTo(0);
            vvEkg.Start();
        }

        /// <summary>
        /// Starts a scan only when none is running and no device is connected. With a device
        /// already connected it shows the detected image and the rescan button instead, and while a
        /// scan is running it just restarts the pairing video. Being async void, callers carry on
        /// before the scan has started.
        /// </summary>
        private async void StartScanning()
        {
            if (!adapter.IsScanning)
            {
                if (adapter.ConnectedDevices.Count == 0)
                {
                    RunOnUiThread(() =>
                    {
                        ivSearching.Visibility = pbScan.Visibility = ViewStates.Visible;
                    });

                    await adapter.StartScanningForDevicesAsync();
                }
                else
                {
                    RunOnUiThread(() =>
                    {
                        ivSearching.SetImageBitmap(Session.HrDetected);

                        btnReScan.Visibility = ViewStates.Visible;
                        pbScan.Visibility = ViewStates.Gone;
                    });
                }
            }
            else
            {
                StartEkgVideo(Resource.Raw.pairing_loop);
            }
        }

        /// <summary>
        /// Fire-and-forget stop: callers such as LlDevice_ItemClick continue before the scan has
        /// actually stopped.
        /// </summary>
        private async void StopScanning()
        {
            if (adapter.IsScanning)
                await adapter.StopScanningForDevicesAsync();
        }

        /// <summary>
        /// Runs on a pool thread when a scan times out while a monitor is stored in the database.
        /// It looks for a discovered device whose MAC address equals the stored DeviceAddress,
        /// connects to the first match the same way a row tap does, and returns.
        /// </summary>
        private async Task ConnectCachedHrm()
        {
            if (adapter.DiscoveredDevices.Count > 0)
            {
                // The stored record is read here without a user filter.
                HeartrateMonitor cachedHrm = databaseService.GetItem<HeartrateMonitor>();

                foreach (var device in adapter.DiscoveredDevices)
                {
                    // Devices without a native Android object have no address to match, so they
                    // are skipped.
                    if (device.NativeDevice == null)
                        continue;

                    var nativeDevice = (BluetoothDevice)device.NativeDevice;

                    if (nativeDevice.Address.Equals(cachedHrm.DeviceAddress))
                    {
                        PopupHelper.ShowLoadingDialogHrm(this, GetString(Resource.String.connecting) + " " + device.Name, async () => await BtnCancelHrm_Click());
                       

                        try
                        {
                            ConnectParameters connectParameters = new ConnectParameters(true, true, ConnectionParameterSet.Normal);
                            if (System.Convert.ToInt32(global::Android.OS.Build.VERSION.SdkInt) > 23)
                            {
                                connectParameters = new ConnectParameters(false, true, ConnectionParameterSet.Normal);
                            }

                            await adapter.ConnectToDeviceAsync(device, connectParameters, cancellationTokenSource.Token);
                        }
                        catch (System.Exception ex)
                        {
                            PopupHelper.DismissLoadingDialogHrm(this);

                            RunOnUiThread(() =>
                            {
                                Handler handler = new Handler(Looper.MainLooper);

                                handler.Post(() => Toast.MakeText(this, GetString(Resource.String.connection_error), ToastLength.Long).Show());
                            });

                            BtnReScan_Click(btnReScan, EventArgs.Empty);
                        }

                        // The general loading dialog closes here; the connecting dialog closes in
                        // Adapter_DeviceConnected or on failure.
                        PopupHelper.DismissLoadingDialog(this);

                        deviceToConnect = device;

                        if (pbScan != null)
                        {
                            RunOnUiThread(() =>
                            {
                                pbScan.Visibility = ViewStates.Gone;
                            });
                        }

                        // Pairing points are requested only while the user has no paired monitor
                        // recorded and a network is available. Adapter_DeviceConnected runs the
                        // same check.
                        if (!SecurityContext.PairedHRM && DownloadSupport.IsNetworkAvailable(this))
                        {
                            PopupHelper.ShowLoadingDialog(this, "");
                            await Task.Run(() => viewModel.EarnPointsForHRMPairing());
                            PopupHelper.DismissLoadingDialog(this);
                        }
                        return;
                    }
                }
            }

            // Reached when nothing was discovered or no address matched. Retry scans again and
            // keeps the stored monitor; Rescan first deletes all stored monitors.
            PopupHelper.ShowAlertDialog(this, "", GetString(Resource.String.cannot_find_cached_hrm), "Retry", async (se, de) =>
            {
                ivSearching.SetImageBitmap(Session.ScanningEllipse);
                btnReScan.Visibility = ViewStates.Invisible;
                pbScan.Visibility = ViewStates.Visible;
                lvDevice.Visibility = ViewStates.Invisible;
                ivSmallHeart.Visibility = ViewStates.Invisible;
                ivBiggerHeart.Visibility = ViewStates.Invisible;
                ibPurchase.Visibility = ViewStates.Invisible;
                ivCircleHeart.Visibility = ViewStates.Invisible;

                await adapter.StartScanningForDevicesAsync();
            }, "Rescan", async (se, de) =>    
                            {
                                // With the stored monitors gone, the next timeout lists discovered
                                // devices instead of searching for a stored address.
                                databaseService.DeleteItems<HeartrateMonitor>();

                                ivSearching.SetImageBitmap(Session.ScanningEllipse);
                                btnReScan.Visibility = ViewStates.Invisible;
                                pbScan.Visibility = ViewStates.Visible;
                                lvDevice.Visibility = ViewStates.Invisible;
                                ivSmallHeart.Visibility = ViewStates.Invisible;
                                ivBiggerHeart.Visibility = ViewStates.Invisible;
                                ibPurchase.Visibility = ViewStates.Invisible;
                                ivCircleHeart.Visibility = ViewStates.Invisible;

                                await adapter.StartScanningForDevicesAsync();
                            }, "", null
                            );                                
        }

        /// <summary>
        /// Detaches Characteristic_ValueUpdated and stops notifications on the selected service's
        /// characteristic, using the same UUID that Adapter_DeviceConnected subscribes to. Without
        /// a selected service it does nothing, and errors are swallowed so the disconnect paths can
        /// carry on.
        /// </summary>
        private async Task StopUpdates()
        {
            try
            {
                if (App.Current.State.SelectedService != null)
                {
                    var characteristic = await App.Current.State.SelectedService.GetCharacteristicAsync(Guid.Parse("00002a37-0000-1000-8000-00805f9b34fb"));
                    if (characteristic != null)
                    {
                        characteristic.ValueUpdated -= Characteristic_ValueUpdated;
                        await characteristic.StopUpdatesAsync();
                    }
                }
            }
            catch (System.Exception ex) { }
        }

        /// <summary>
        /// Handles both DeviceDisconnected and DeviceConnectionLost by hiding the readout and
        /// showing the no-monitor image. The device is checked through deviceToConnect, not the
        /// event argument. If its address matches the stored monitor, it is disconnected,
        /// deviceToConnect is cleared and the pairing video returns. The shared selection is
        /// cleared in every case.
        /// </summary>
        private async void Adapter_DeviceDisconnected(object? sender, DeviceEventArgs e)
        {
            try
            {
                RunOnUiThread(() =>
                {

                    tvHr.Visibility = ViewStates.Invisible;
                    tvBpm.Visibility = ViewStates.Invisible;
                    ivBiggerHeart.Visibility = ViewStates.Invisible;
                    ivSmallHeart.Visibility = ViewStates.Invisible;
                    ivSearching.SetImageBitmap(Session.NoHrm);
                });
                var nativeDevice = (BluetoothDevice)deviceToConnect?.NativeDevice;
                if (await databaseService.CountAsync<HeartrateMonitor>() > 0 && nativeDevice != null && databaseService.GetItem<HeartrateMonitor>().DeviceAddress.Equals(nativeDevice.Address))
                {
                    try
                    {
                        await adapter.DisconnectDeviceAsync(deviceToConnect);
                    }
                    catch (System.Exception ex)
                    {

                    }
                    App.Current.State.SelectedDevice = null;
                    App.Current.State.SelectedService = null;
                    deviceToConnect = null;
                    StartEkgVideo(Resource.Raw.pairing_loop);
                }

                App.Current.State.SelectedService = null;
                App.Current.State.SelectedDevice = null;
            }
            catch (System.Exception ex)
            {
                System.Console.Write(ex.Message);
            }
        }

        /// <summary>
        /// Runs for each connection the adapter makes, whether it came from a row tap or the stored
        /// monitor. It switches to the detected state, stops scanning and stores the device as the
        /// remembered monitor. It then finds the service and starts the notifications that feed
        /// Characteristic_ValueUpdated.
        /// </summary>
        private async void Adapter_DeviceConnected(object? sender, DeviceEventArgs e)
        {
            RunOnUiThread(() =>
            {
                lvDevice.Visibility = ViewStates.Invisible;
                ivSearching.SetImageBitmap(Session.HrDetected);
                ivHrDetected.Visibility = ViewStates.Invisible;
                btnReScan.Visibility = ViewStates.Visible;
                pbScan.Visibility = ViewStates.Gone;

                tvHr.Visibility = ViewStates.Visible;
                tvBpm.Visibility = ViewStates.Visible;

            });

            if (adapter.IsScanning)
                await adapter.StopScanningForDevicesAsync();

            // Companion association and bonding are requested only on API 31 and later, and the
            // result of CreateBond is not used.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.S)
            {
                var nativeDevice = (BluetoothDevice)e.Device.NativeDevice;
                
                setCompanionDevice(nativeDevice.Address);
                var success = nativeDevice.CreateBond();
            }
            // With a row already stored the record is written with Id = 1 so InsertUpdateItemAsync
            // overwrites it, leaving one remembered monitor; UserId is set in both cases so
            // BtnReScan_Click can find it by user.
            var heartrateMonitor = (await databaseService.CountAsync<HeartrateMonitor>()) > 0 ? new HeartrateMonitor() { DeviceAddress = ((BluetoothDevice)e.Device.NativeDevice).Address, DeviceName = ((BluetoothDevice)e.Device.NativeDevice).Name, Id = 1, UserId = SecurityContext.UserId }
                                                                : new HeartrateMonitor() { DeviceAddress = ((BluetoothDevice)e.Device.NativeDevice).Address, DeviceName = ((BluetoothDevice)e.Device.NativeDevice).Name, UserId = SecurityContext.UserId };

            await databaseService.InsertUpdateItemAsync(heartrateMonitor);

            StartEkgVideo(Resource.Raw.chick_loop);
            App.Current.State.SelectedDevice = e.Device;
            try
            {
                // If the service lookup throws, the device is kept in deviceToConnect so that the
                // rescan disconnects just this device.
                App.Current.State.SelectedService = await e.Device.GetServiceAsync(Guid.Parse("0000180d-0000-1000-8000-00805f9b34fb"));
            }
            catch (System.Exception ex)
            {
                deviceToConnect = e.Device;
                BtnReScan_Click(btnReScan, EventArgs.Empty);
            }

            if (App.Current.State.SelectedService != null)
            {
                var characteristic = await App.Current.State.SelectedService.GetCharacteristicAsync(Guid.Parse("00002a37-0000-1000-8000-00805f9b34fb"));
                try
                {
                    // If notifications fail to start, the device is disconnected, the shared
                    // selection is cleared and the pairing video returns.
                    await characteristic.StartUpdatesAsync();
                }
                catch(System.Exception ex)
                {
                    try
                    {
                        await adapter.DisconnectDeviceAsync(App.Current.State.SelectedDevice);
                    }
                    catch (System.Exception dex)
                    {

                    }
                    App.Current.State.SelectedDevice = null;
                    App.Current.State.SelectedService = null;
                    deviceToConnect = null;
                    StartEkgVideo(Resource.Raw.pairing_loop);
                }
              
                characteristic.ValueUpdated += Characteristic_ValueUpdated;
            }

            // The connecting dialog closes once setup ends, whether or not notifications started.
            PopupHelper.DismissLoadingDialogHrm(this);

            if (!SecurityContext.PairedHRM && DownloadSupport.IsNetworkAvailable(this))
            {
                PopupHelper.ShowLoadingDialog(this, "");
                await Task.Run(() => viewModel.EarnPointsForHRMPairing());
                PopupHelper.DismissLoadingDialog(this);
            }
        }

        /// <summary>
        /// Shows the second byte of each notification as the reading, a value from 0 to 255. For
        /// example, a value of [0, 72] displays 72, and payloads of one byte or fewer are ignored.
        /// The bigger heart flips its visibility on every update, so it blinks once per reading.
        /// </summary>
        private void Characteristic_ValueUpdated(object? sender, CharacteristicUpdatedEventArgs args)
        {
            var bytes = args.Characteristic.Value;

            if (bytes.Length > 1)
            {
                RunOnUiThread(() =>
                {
                    var data = bytes[1].ToString();

                    ivBiggerHeart.Visibility = ivBiggerHeart.Visibility == ViewStates.Visible ? ViewStates.Invisible : ViewStates.Visible;
                    ivSmallHeart.Visibility = ViewStates.Visible;
                    ivSmallHeart.SetImageBitmap(Session.SmallHeart);
                    tvHr.Text = data;
                });
            }
        }

        /// <summary>
        /// Acts on the scan results once Plugin.BLE ends the scan period, and shows the rescan
        /// button in place of the progress bar. With Bluetooth off, it detaches the adapter
        /// handlers and asks the user to turn Bluetooth on. With a monitor stored, it tries
        /// ConnectCachedHrm on a pool thread; otherwise it lists the discovered devices.
        /// </summary>
        private void Adapter_ScanTimeoutElapsed(object? sender, EventArgs e)
        {
            RunOnUiThread(() =>
            {
                pbScan.Visibility = ViewStates.Gone;
                btnReScan.Visibility = ViewStates.Visible;
            });

            if (bluetoothAdapter == null)
                return;

            if (!bluetoothAdapter.IsEnabled)
            {
                RunOnUiThread(() =>
                {
                    ivSearching.Visibility = ViewStates.Invisible;
                    btnReScan.Visibility = ViewStates.Invisible;
                });

                RemoveExternalHandlers();

                PopupHelper.ShowAlertDialog(this, "", GetString(Resource.String.error_enable_bluetooth), "OK", null, "", null, "", null);
            }
            else
            {
                if (databaseService.Count<HeartrateMonitor>() > 0 )
                {
                    Task.Run(async () =>
                    {
                        await ConnectCachedHrm();
                    });
                }
                else
                {
                    List<IDevice> devicesList = new List<IDevice>();

                    foreach (var device in adapter.DiscoveredDevices)
                    {
                        var nativeDevice = (BluetoothDevice)device.NativeDevice;
                        // A device is listed only if it has a Health or Uncategorized class, is
                        // LE-only and has a non-blank name. A named LE device of class
                        // Uncategorized is kept; a dual-mode device with the same name is not.
                        if (nativeDevice?.BluetoothClass != null)
                        {
                            if ((nativeDevice.BluetoothClass.MajorDeviceClass == MajorDeviceClass.Health ||
                            nativeDevice.BluetoothClass.MajorDeviceClass == MajorDeviceClass.Uncategorized) &&
                            nativeDevice.Type == global::Android.Bluetooth.BluetoothDeviceType.Le &&
                            !string.IsNullOrWhiteSpace(device.Name))
                            {
                                devicesList.Add(device);
                            }
                        }
                    }

                    RunOnUiThread(() =>
                    {
                        // An empty list shows the no-monitor image together with the purchase
                        // button.
                        if (devicesList.Count == 0)
                        {
                            ivSearching.SetImageBitmap(Session.NoHrm);

                            ivCircleHeart.Visibility = ViewStates.Visible;
                            ibPurchase.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            listAdapter = new DevicesAdapter(this, devicesList.Where(x => !string.IsNullOrWhiteSpace(x.Name)).ToList(), lvDevice);

                            lvDevice.SetAdapter(listAdapter);
                            lvDevice.Visibility = ViewStates.Visible;

                            // Row taps reach OnItemClick through this listener.
                            listAdapter.SetRecyclerViewItemClickListener(this);
                            lvDevice.SetLayoutManager(new LinearLayoutManager(this));

                            ivSearching.SetImageBitmap(Session.SelectToPair);
                            ivHrDetected.Visibility = ViewStates.Visible;

                            if (ivSmallHeart.Visibility == ViewStates.Visible)
                            {
                                ivSmallHeart.Visibility = ViewStates.Invisible;
                            }
                        }
                    });
                }
            }
        }

        #region [ External Handlers ]

        /// <summary>
        /// Lost connections and explicit disconnects share one handler. Each call must be matched
        /// by RemoveExternalHandlers, since adding twice would run every handler twice per event.
        /// </summary>
        private void WireupExternalHandlers()
        {
            adapter.ScanTimeoutElapsed += Adapter_ScanTimeoutElapsed;
            adapter.DeviceConnected += Adapter_DeviceConnected;
            adapter.DeviceConnectionLost += Adapter_DeviceDisconnected;
            adapter.DeviceDisconnected += Adapter_DeviceDisconnected;
        }

        private void RemoveExternalHandlers()
        {
            adapter.ScanTimeoutElapsed -= Adapter_ScanTimeoutElapsed;
            adapter.DeviceConnected -= Adapter_DeviceConnected;
            adapter.DeviceConnectionLost -= Adapter_DeviceDisconnected;
            adapter.DeviceDisconnected -= Adapter_DeviceDisconnected;
        }

        #endregion

        /// <summary>
        /// Switches the EKG video to the given raw resource on the UI thread, so adapter callbacks
        /// can call it from any thread. The current clip is stopped first, and a null video view
        /// makes the call do nothing.
        /// </summary>
        private void StartEkgVideo(int resourceId)
        {
            if (vvEkg == null)
                return;
            RunOnUiThread(() =>
            {
                StopEkgVideo();

                vvEkg.SetVideoURI(Session.GetResourceUri(this, resourceId));
                vvEkg.SeekTo(0);
                vvEkg.Start();
            });
        }

        /// <summary>
        /// IsPlaying is read on the calling thread before the stop is posted, so a video that is
        /// not playing is left alone.
        /// </summary>
        private void StopEkgVideo()
        {
            if (vvEkg == null || !vvEkg.IsPlaying)
                return;

            RunOnUiThread(() =>
            {
                vvEkg.StopPlayback();
            });
        }

        /// <summary>
        /// The adapterType argument is not read, so every tap is treated as a device row.
        /// </summary>
        public void OnItemClick(AdapterTypes adapterType, int position)
        {
            LlDevice_ItemClick(position);
        }

        /// <summary>
        /// Asks CompanionDeviceManager to associate exactly the device with this MAC address and
        /// report through myDeviceCallBack on the main thread. Any exception from building or
        /// sending the request is swallowed.
        /// </summary>
        private void setCompanionDevice(string adress)
        {
            try
            {
                var _Device = new BluetoothDeviceFilter.Builder()
                .SetAddress(adress)
                .Build();

                //create the request
                var request = new AssociationRequest.Builder()
                    .AddDeviceFilter(_Device)
                    .SetSingleDevice(true)
                    .Build();

                //find the device manager
                var manager = (CompanionDeviceManager)GetSystemService(Context.CompanionDeviceService);

                var handler = new Handler(Looper.MainLooper);

                if(myDeviceCallBack == null)
                    myDeviceCallBack = new MyDeviceCallBack(this);
                manager.Associate(request,
                            myDeviceCallBack,
                            handler);
            }
            catch (System.Exception ex)
            {

            }

        }

        #region [ Local Class ]

        /// <summary>
        /// Receives the association outcome for setCompanionDevice and keeps a reference to the
        /// activity for its responses.
        /// </summary>
        private class MyDeviceCallBack : CompanionDeviceManager.Callback
        {
            CustomVideoDetailView? parentActivity;

            public MyDeviceCallBack(CustomVideoDetailView parentActivity)
            {
                this.parentActivity = parentActivity;
            }

            /// <summary>
            /// Does nothing once the activity is gone. Error text containing "rejected" or
            /// "canceled" starts BtnCancelHrm_Click without awaiting it and shows a toast; any
            /// other failure is ignored.
            /// </summary>
            public override void OnFailure(ICharSequence? error)
            {
                if (parentActivity == null || parentActivity.IsDestroyed)
                    return;

                string errorString = error.ToString();

                if (errorString.Contains("rejected") || errorString.Contains("canceled"))
                {
                    parentActivity.BtnCancelHrm_Click();
                    
                    var toast = Toast.MakeText(parentActivity, "you must give permission to your device to access hearthrate", ToastLength.Long);
                    toast.Show();
                }
            }

            /// <summary>
            /// Nothing beyond the base callback happens when an association is created.
            /// </summary>
            public override void OnAssociationCreated(AssociationInfo? associationInfo)
            {
                
                base.OnAssociationCreated(associationInfo);
            }

            /// <summary>
            /// Launches the system confirmation UI from the given IntentSender with request code
            /// 20.
            /// </summary>
            public override void OnAssociationPending(IntentSender intentSender)
            {
                parentActivity.StartIntentSenderForResult(intentSender,20,null,ActivityFlags.None,ActivityFlags.None,0);
            }

            /// <summary>
            /// Errors thrown by the base implementation are swallowed.
            /// </summary>
            public override void OnDeviceFound(IntentSender? intentSender)
            {
                try
                {
                    base.OnDeviceFound(intentSender);
                }catch (System.Exception ex) { }
                
            }
        }


        #endregion

    }
}
