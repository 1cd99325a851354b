using System;
using Android.Content;
using Android.Media;

namespace FenveTro.Android.Support
{
    /// <summary>
    /// Detects mirroring by looking only at audio output routes, so a display connected without
    /// such an audio route is not detected.
    /// </summary>
    public static class MirroringHelper
    {
        /// <summary>
        /// Any failure while listing devices is reported as not mirroring rather than thrown.
        /// </summary>
        public static bool isMirroring(Context context)
        {
            try
            {
                var audioManager = (AudioManager)context.GetSystemService(Context.AudioService);
                var audioDevices = audioManager.GetDevices(GetDevicesTargets.Outputs);

                foreach (var device in audioDevices)
                {
                    // Check if the device type is a display output (HDMI or remote submix used by casting)
                    if (device.Type == AudioDeviceType.Hdmi || device.Type == AudioDeviceType.RemoteSubmix)
                    {
                        return true; // Mirroring detected
                    }
                }

                return false; // No mirroring detected
            }
            catch (System.Exception e)
            {
                return false;
            }
        }
    }
}
