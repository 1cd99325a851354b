// Stand-in for the Xamarin device-info plugin (Plugin.DeviceInfo and Plugin.DeviceInfo.Abstractions):
// the device is Android.
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo.Abstractions
{
    public enum Platform
    {
        Android,
        iOS
    }

    public interface IDeviceInfo
    {
        Platform Platform { get; }
    }
}

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new AndroidDeviceInfo();

        private sealed class AndroidDeviceInfo : IDeviceInfo
        {
            public Platform Platform => Platform.Android;
        }
    }
}
