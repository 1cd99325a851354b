/*
 * Runs a foreground Android service for a custom workout that counts elapsed seconds, adds up
 * estimated calories and collects heart-rate readings from a Bluetooth LE sensor. OnCreate starts
 * a one-second timer and either starts a scan or treats an already connected device as newly
 * connected. The adapter events then chain scanning, reconnecting and subscribing to the sensor's
 * measurement characteristic. Those readings fill one list that both the timer's calorie estimate
 * and the published heart-rate average read. OnStartCommand acts on the intent action strings that
 * the notification buttons send back to this same service. On destroy, the final duration and
 * calorie total are published through the messenger.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using AndroidX.Core.App;
using FenveTro.Android.Views;
using FenveTro.MVVM;
using FenveTro.MVVM.Constants;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.Models;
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
using System.Threading;

namespace FenveTro.Android.Support
{
    /// <summary>
    /// The health foreground type declared here matches the type passed to StartForeground on
    /// Android Q and later; Exported = false keeps other apps from starting the service.
    /// </summary>
    [Service(Exported =false, ForegroundServiceType = ForegroundService.TypeHealth)]
    public class CustomWorkoutBgService : Service
    {
        private IAdapter adapter;
        /// <summary>
        /// Every positive reading received during the service's life is appended here, and nothing
        /// in this class clears it, so averages cover the whole session rather than a recent
        /// window.
        /// </summary>
        private readonly List<int> heartRateArray = new();
        /// <summary>
        /// Lower bound of the target heart-rate zone, taken from the user's setting or the app
        /// default; it is used only when a reading is zero.
        /// </summary>
        private int? targetLB;
        /// <summary>
        /// Set once the foreground notification is first registered, so a repeated "start" only
        /// logs instead of resetting duration and calories.
        /// </summary>
        private bool isStarted;
        private ICharacteristic characteristic;
        private Timer timer;
        /// <summary>
        /// Elapsed seconds, incremented once per timer tick and overwritten by the "dur" extra when
        /// the service is started.
        /// </summary>
        private int duration;
        IMvxMessenger _messenger;
        double totalCaloriesBurned;
        /// <summary>
        /// Flipped every time a pause action is built, so its value on entry decides whether the
        /// notification gets a Pause or a Resume button.
        /// </summary>
        bool paused;


        /// <summary>
        /// The service is only started, never bound, so no binder is returned.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }
        public override async void OnCreate()
        {
            base.OnCreate();
            adapter = CrossBluetoothLE.Current.Adapter;
            _messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            targetLB = SecurityContext.TargetHRZoneLB == null ? Constants.Defaults.TargetZoneLB : SecurityContext.TargetHRZoneLB;
            // The timer fires immediately and then every second from creation, before any "start"
            // command arrives; the "start" branch later overwrites duration with the value passed
            // in.
            timer = new Timer(OnTick, null, TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(1));
            adapter.ScanTimeoutElapsed += Adapter_ScanTimeoutElapsed;
            adapter.DeviceConnected += Adapter_DeviceConnected;
            adapter.DeviceConnectionLost += Adapter_DeviceConnectionLost;
            // With no connected device, a scan starts and the scan-timeout handler takes over;
            // otherwise the first connected device goes straight through the same connection
            // handler that a real connect event would use.
            if (adapter.ConnectedDevices.Count == 0)
            {
                await adapter.StartScanningForDevicesAsync();
            }
            else
            {
                Adapter_DeviceConnected(this, new DeviceEventArgs() { Device = adapter.ConnectedDevices.FirstOrDefault() });
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread each second. All exceptions are swallowed because an
        /// unhandled exception on a timer callback would end the process.
        /// </summary>
        private void OnTick(object state)
        {
            try
            {
                duration++;
                // The average is truncated to int, so readings of 70 and 71 give (int)70.5 = 70.
                if (heartRateArray != null && heartRateArray.Count > 0)
                    CalculateCaloriesBurned((int)heartRateArray.Average());
                else
                    CalculateCaloriesBurned(null);
            }
            catch (Exception)
            {
            }
           
        }

        /// <summary>
        /// Adds one tick's worth of calories (Duration = 1) to the running total, choosing the
        /// heart-rate formula when an average exists and the estimate formula otherwise. A null
        /// gender is treated as 0; any gender value other than 0 or 1 matches no case and adds 0.
        /// Missing weight or age fall back to the app defaults.
        /// </summary>
        private void CalculateCaloriesBurned(int? avgHr)
        {
            var netCals = 0.0;
            if (!avgHr.HasValue) // no heart rate available
            {
                switch (SecurityContext.Gender ?? 0)
                {
                    case 0:  //Male
                        netCals = CalculationHelper.EstimatedCaloriesBurnedForMale(new CaloriesBurnedParams { Duration = 1, Weight = SecurityContext.CurrentWeight ?? Constants.Defaults.DefaultWeightInLbs });
                        break;
                    case 1:
						netCals = CalculationHelper.EstimatedCaloriesBurnedForFemale(new CaloriesBurnedParams { Duration = 1, Weight = SecurityContext.CurrentWeight ?? Constants.Defaults.DefaultWeightInLbs });
                        break;
                }
            }
            else // heart rate available
            {
				switch (SecurityContext.Gender ?? 0)
                {
                    case 0:  //Male
						netCals = CalculationHelper.CaloriesBurnedForMale(new CaloriesBurnedParams { Duration = 1, AvgHeartRate = avgHr.Value, Weight = SecurityContext.CurrentWeight ?? Constants.Defaults.DefaultWeightInLbs, Age = SecurityContext.Age ?? Constants.Defaults.DefaultAge });
                        break;
                    case 1:
						netCals = CalculationHelper.CaloriesBurnedForFemale(new CaloriesBurnedParams { Duration = 1, AvgHeartRate = avgHr.Value, Weight = SecurityContext.CurrentWeight ?? Constants.Defaults.DefaultWeightInLbs, Age = SecurityContext.Age ?? Constants.Defaults.DefaultAge });
                        break;
                }
            }
            totalCaloriesBurned += netCals;

        }

        private void RegisterForegroundService()
        {
			// TimeSpan.Milliseconds is only the millisecond component (0–999), not the total, so
			// request codes fall in that range and can repeat between calls.
			int requestCode = (int)(DateTime.Now - DateTime.MinValue).Milliseconds;
			InitChannels();
            // Above Android M the AndroidX compat builder is used on the app's channel; older
            // versions use the framework builder without a channel.
            if (Build.VERSION.SdkInt > BuildVersionCodes.M)
            {
                var notification = new NotificationCompat.Builder(this, "CustomWorkoutChannel")
               .SetContentTitle("DORVEFEN YOGA NOW")
               .SetContentText("Custom Workout")
               .SetSmallIcon(Resource.Drawable.transparentlogo)
               .SetContentIntent(BuildIntentToShowWorkoutActivity(requestCode))
               .SetOngoing(true)
               .AddAction(BuildPauseActionCompat(requestCode))
               .AddAction(BuildStopServiceActionCompat(requestCode));

                if (Build.VERSION.SdkInt >= BuildVersionCodes.S)
				{
					// Calling StopSelf() when user swipes the notification away, may cause android to recreate your service and call StopForegound() again
					// That would cause exception on Android 12
					notification.SetForegroundServiceBehavior((int)NotificationCompat.ForegroundServiceBehaviorImmediate);
				}

                // Notification id 1000 is the same id OnDestroy cancels; calling StartForeground
                // again with it replaces the notification, which is how the pause and resume
                // branches swap the button.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Q)
                    StartForeground(1000, notification.Build(),
                        ForegroundService.TypeHealth);
                else
                    StartForeground(1000, notification.Build());
            }
            else
            {
                var notification = new Notification.Builder(this)
               .SetContentTitle("DORVEFEN YOGA NOW")
               .SetContentText("Custom Workout")
               .SetSmallIcon(Resource.Drawable.transparentlogo)
               .SetContentIntent(BuildIntentToShowWorkoutActivity(requestCode))
               .SetOngoing(true)
                .AddAction(BuildPauseAction(requestCode))
               .AddAction(BuildStopServiceAction(requestCode));
                StartForeground(1000, notification.Build());
            }
        }

        private void InitChannels()
        {
            // Notification channels only exist from Android O; creating a channel whose id already
            // exists leaves the existing channel in place, so calling this on every registration
            // is harmless.
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
                return;

            var channel = new NotificationChannel("CustomWorkoutChannel",
                "FenveTro Custom Workout",
                NotificationImportance.Default);
            var notificationManager = (NotificationManager)GetSystemService(NotificationService);
            notificationManager.CreateNotificationChannel(channel);
        }

        /// <summary>
        /// Builds a button whose pending intent restarts this service with the "stop" action, which
        /// OnStartCommand turns into a close-session message and a stop. From Android S pending
        /// intents must declare mutability, so Immutable is set there.
        /// </summary>
        private Notification.Action BuildStopServiceAction(int ms)
        {
            var stopServiceIntent = new Intent(this, GetType());
            stopServiceIntent.SetAction("stop");
			 var pendingIntent = Build.VERSION.SdkInt >= BuildVersionCodes.S
                ? PendingIntent.GetService(this, ms, stopServiceIntent, PendingIntentFlags.Immutable)
                : PendingIntent.GetService(this, ms, stopServiceIntent, 0);
            var action = new Notification.Action.Builder(global::Android.Resource.Drawable.IcDelete, "Cancel Workout",
                    pendingIntent);
            return action.Build();
        }

		private NotificationCompat.Action BuildStopServiceActionCompat(int ms)
        {
            var stopServiceIntent = new Intent(this, GetType());
            stopServiceIntent.SetAction("stop");
			 var pendingIntent = Build.VERSION.SdkInt >= BuildVersionCodes.S
                ? PendingIntent.GetService(this, ms, stopServiceIntent, PendingIntentFlags.Immutable)
                : PendingIntent.GetService(this, ms, stopServiceIntent, 0);
            var action = new NotificationCompat.Action.Builder(global::Android.Resource.Drawable.IcDelete, "Cancel Workout",
                    pendingIntent);
            return action.Build();
        }

        /// <summary>
        /// Each call toggles the paused flag: false on entry builds a "pause" button and sets it to
        /// true, true on entry builds a "resume" button and sets it to false.
        /// </summary>
        private Notification.Action BuildPauseAction(int ms)
        {
            if (!paused)
            {
                paused = true;
                var pauseServiceIntent = new Intent(this, GetType());
                pauseServiceIntent.SetAction("pause");
                var pendingIntent = Build.VERSION.SdkInt >= BuildVersionCodes.S
                    ? PendingIntent.GetService(this, ms, pauseServiceIntent, PendingIntentFlags.Immutable)
                    : PendingIntent.GetService(this, ms, pauseServiceIntent, 0);
                var action = new Notification.Action.Builder(global::Android.Resource.Drawable.IcMediaPause, "Pause Workout",
                        pendingIntent);
                return action.Build();
			}
            else
            {
                paused = false;
                var pauseServiceIntent = new Intent(this, GetType());
                pauseServiceIntent.SetAction("resume");
                var pendingIntent = Build.VERSION.SdkInt >= BuildVersionCodes.S
                    ? PendingIntent.GetService(this, ms, pauseServiceIntent, PendingIntentFlags.Immutable)
                    : PendingIntent.GetService(this, ms, pauseServiceIntent, 0);
                var action = new Notification.Action.Builder(global::Android.Resource.Drawable.IcMediaPlay, "Resume Workout",
                        pendingIntent);
                return action.Build();
            }
        }

		/// <summary>
		/// The compat variant follows the same toggle. Traced: a fresh start has paused false, so
		/// it builds Pause and the flag becomes true. The "pause" command sets it true again, so
		/// the rebuild shows Resume and leaves it false. "resume" then builds Pause and sets it
		/// back to true.
		/// </summary>
		private NotificationCompat.Action BuildPauseActionCompat(int ms)
        {
            if (!paused)
            {
                paused = true;
                var pauseServiceIntent = new Intent(this, GetType());
                pauseServiceIntent.SetAction("pause");
                var pendingIntent = Build.VERSION.SdkInt >= BuildVersionCodes.S
                    ? PendingIntent.GetService(this, ms, pauseServiceIntent, PendingIntentFlags.Immutable)
                    : PendingIntent.GetService(this, ms, pauseServiceIntent, 0);
                var action = new NotificationCompat.Action.Builder(global::Android.Resource.Drawable.IcMediaPause, "Pause Workout",
                        pendingIntent);
                return action.Build();
			}
            else
            {
                paused = false;
                var pauseServiceIntent = new Intent(this, GetType());
                pauseServiceIntent.SetAction("resume");
                var pendingIntent = Build.VERSION.SdkInt >= BuildVersionCodes.S
                    ? PendingIntent.GetService(this, ms, pauseServiceIntent, PendingIntentFlags.Immutable)
                    : PendingIntent.GetService(this, ms, pauseServiceIntent, 0);
                var action = new NotificationCompat.Action.Builder(global::Android.Resource.Drawable.IcMediaPlay, "Resume Workout",
                        pendingIntent);
                return action.Build();
            }
        }

        /// <summary>
        /// Tapping the notification opens the workout session view with ClearTop, so an existing
        /// instance is brought forward. The view also receives a "stoptheservice" extra.
        /// UpdateCurrent replaces extras on a matching pending intent.
        /// </summary>
        private PendingIntent BuildIntentToShowWorkoutActivity(int ms)
        {
            var notificationIntent = new Intent(this, typeof(CustomWorkoutSessionView))
                     .SetFlags(ActivityFlags.ClearTop)
                     .PutExtra("stoptheservice", true);
            var pendingIntent = Build.VERSION.SdkInt >= BuildVersionCodes.S
                ? PendingIntent.GetActivity(this, ms, notificationIntent, PendingIntentFlags.Immutable | PendingIntentFlags.UpdateCurrent)
                : PendingIntent.GetActivity(this, ms, notificationIntent, PendingIntentFlags.UpdateCurrent);
            return pendingIntent;
        }

         /// <summary>
         /// Actions match the strings set on the notification buttons; NotSticky means the system
         /// does not recreate the service after killing it.
         /// </summary>
         public override StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            if (intent.Action.Equals("start"))
            {
                if (isStarted)
                {
                    Log.Info("bgService", "OnStartCommand: The service is already running.");
                }
                else
                {
                    // Duration and calories are seeded from the caller, so a resumed workout
                    // continues from its earlier totals instead of zero.
                    duration = intent.GetIntExtra("dur", 0);
                    totalCaloriesBurned = intent.GetDoubleExtra("cal", 0);
                    RegisterForegroundService();
                    isStarted = true;
                }
            }
            else if (intent.Action.Equals("stop"))
            {
                // The session is told to close before the service stops itself; StopSelf leads to
                // OnDestroy, which publishes the final duration and calories.
                _messenger.Publish(new CloseSessionMessage(this));
                StopForeground(StopForegroundFlags.Remove);
                StopSelf();
            }
            else if (intent.Action.Equals("pause"))
            {
                // The shared session flag lets other code see the pause. Disposing the timer below
                // stops duration and calorie accumulation until "resume" creates a new one.
                Session.ServicePaused = true;
                paused = true;
                if (isStarted)
                {
                    Log.Info("bgService", "OnPauseCommand: The service is already running.");
                }
                else
                {
                    duration = intent.GetIntExtra("dur", 0);
                    totalCaloriesBurned = intent.GetDoubleExtra("cal", 0);
                    RegisterForegroundService();
                    isStarted = true;
                }
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }

                // Rebuilding the notification here runs the pause toggle with paused already true,
                // so the button becomes Resume.
                RegisterForegroundService();

            }
            else if (intent.Action.Equals("resume"))
            {
                Session.ServicePaused = false;
                // A new timer continues from the current duration and calorie values because
                // neither is reset on resume.
                timer = new Timer(OnTick, null, TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(1));
                RegisterForegroundService();
            }
            return StartCommandResult.NotSticky;
        }

        /// <summary>
        /// Retries forever until a device is found: an empty result or a result without the
        /// selected device starts another scan. Otherwise it connects by the selected device's id,
        /// and that connection raises DeviceConnected.
        /// </summary>
        async void Adapter_ScanTimeoutElapsed(object sender, EventArgs e)
        {
            try
            {
                if (adapter.DiscoveredDevices.Count == 0)
                    await adapter.StartScanningForDevicesAsync();
                else
                {
                    if (adapter.DiscoveredDevices.Contains(App.Current.State.SelectedDevice))
                    {
                        await adapter.ConnectToKnownDeviceAsync(App.Current.State.SelectedDevice.Id);
                    }
                    else
                    {
                        await adapter.StartScanningForDevicesAsync();
                    }
                }
            }
            catch (Exception ex)
            {
				Console.Write(ex.Message);
            }
        }

        /// <summary>
        /// After a lost connection the selected device is disconnected and scanning restarts, which
        /// feeds back into the scan-timeout handler above for reconnection.
        /// </summary>
        private async void Adapter_DeviceConnectionLost(object sender, DeviceErrorEventArgs e)
        {
            try
            {
                await adapter.DisconnectDeviceAsync(App.Current.State.SelectedDevice);
                await adapter.StartScanningForDevicesAsync();
            }
            catch (Exception ex)
            {
				Console.Write(ex.Message);
            }
        }

        /// <summary>
        /// Scanning is stopped first, then the first service named "Heart Rate" is stored in shared
        /// app state. Its measurement characteristic has updates started before the value handler
        /// is attached.
        /// </summary>
        private async void Adapter_DeviceConnected(object sender, DeviceEventArgs e)
        {
            if (adapter.IsScanning) await adapter.StopScanningForDevicesAsync();
            if (adapter.ConnectedDevices.Count > 0)
            {
                IEnumerable<IService> services;
                try
                {
                    services = await e.Device.GetServicesAsync();
                }
                catch (Exception ex)
                {
					Console.Write(ex.Message);
                    // Without the service list there is nothing to subscribe to, so the handler
                    // gives up until the next connection event.
                    return;
                }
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
                    try
                    {
                        characteristic = await App.Current.State.SelectedService.GetCharacteristicAsync(Guid.Parse("00002a37-0000-1000-8000-00805f9b34fb")); //Heart rate measurement  
                        await characteristic.StartUpdatesAsync();
                        characteristic.ValueUpdated += Characteristic_ValueUpdated;
                    }
                    catch (Exception ex)
                    {
						Console.Write(ex.Message);
                    }
                }
            }
        }

        private void Characteristic_ValueUpdated(object sender, CharacteristicUpdatedEventArgs e)
        {
            var bytes = e.Characteristic.Value;
            // Only the second byte is read as the heart-rate value, so payloads shorter than two
            // bytes are ignored.
            if (bytes.Length > 1)
            {
                var str = bytes[1].ToString();
                var hValue = double.Parse(str);
                if (hValue > 0)
                {
                    heartRateArray.Add((int)hValue);
                }
                else
                {
                    // A zero reading is not stored; the target lower bound replaces it only for
                    // the log line that follows.
                    hValue = (int)targetLB;
                }
                Console.WriteLine("----------------" + hValue.ToString());
                // Publishes once at least eight readings exist, and again on every later reading.
                // All readings feed the calorie average.
                if (heartRateArray.Count >= 8)
                {
                    var avg = (int)heartRateArray.Average();
                    _messenger.Publish(new UpdateHrMessage(this, avg));
                }
            }
        }

        /// <summary>
        /// Unsubscribing prevents the adapter and characteristic, which outlive the service, from
        /// calling into a destroyed instance.
        /// </summary>
        public override void OnDestroy()
        {
            if (adapter != null)
            {
                adapter.ScanTimeoutElapsed -= Adapter_ScanTimeoutElapsed;
                adapter.DeviceConnected -= Adapter_DeviceConnected;
                adapter.DeviceConnectionLost -= Adapter_DeviceConnectionLost;
            }
            if (characteristic != null)
                characteristic.ValueUpdated -= Characteristic_ValueUpdated;
            // The final duration and calorie total go out here, so they reach subscribers on every
            // destroy path, including "stop".
            _messenger?.Publish(new UpdateDurationMessage(this, duration, totalCaloriesBurned));
            var notificationManager = (NotificationManager)GetSystemService(NotificationService);
            if (notificationManager != null)
                notificationManager.Cancel(1000);
            base.OnDestroy();
        }
    }
}
