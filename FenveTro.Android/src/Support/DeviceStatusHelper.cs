using Android.App;
using Android.Content;
using Android.Content.Res;
using static Android.Content.Res.Resources;

namespace FenveTro.Android.Support
{
    public static class DeviceStatusHelper
    {
        // Method to determine if the device is a Android TV
        public static class DeviceType
        {
            // Method to check if the current device is an Android TV
            public static bool IsTvDevice(Context context)
            {
                // Reads the current UI mode; a television mode counts as a TV device.
                var uiModeManager = (UiModeManager)context.GetSystemService(Context.UiModeService); 
                return uiModeManager.CurrentModeType == UiMode.TypeTelevision;
            }

            public static bool isAndroid()
            {
                return true;
            }
        }

        // Method to get the current battery level and status
        public static class Battery
        {
            // Private method to retrieve battery information
            private static Intent GetBatteryIntent(Context context)
            {
                var batteryFilter = new IntentFilter(Intent.ActionBatteryChanged);
                // Passing a null receiver returns the last sticky battery broadcast without
                // listening for new ones; the result may be null.
                return context.RegisterReceiver(null, batteryFilter);
            }

            // Get current battery percentage
            public static int GetCurrentBatteryLevel(Context context)
            {
                var batteryIntent = GetBatteryIntent(context);
                // A missing level gives -1.
                var batteryPercentage = batteryIntent.GetIntExtra("level", -1); //Default -1 if not found

                return batteryPercentage; // level in percentage
            }

            // Method to check if device is charging
            public static bool IsCharging(Context context)
            {
                var batteryIntent = GetBatteryIntent(context);
                var status = batteryIntent.GetIntExtra("status", -1); //Default -1 if not found
                // A missing status gives -1, so the answer is then false.
                return status == 2; // 2 means the device is charging
            }

            public static bool IsBatteryLow(Context context)
            {
                int batteryLevel = Battery.GetCurrentBatteryLevel(context);
                // Below 20 counts as low; a missing level (-1) also counts as low.
                if (batteryLevel < 20)
                {
                    return true;
                }
                else
                    return false;
            }

        }
    }
}
