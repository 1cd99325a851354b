// Stand-in for Mono.Android's Android.Bluetooth (BluetoothAdapter, BluetoothDevice, BluetoothClass and enums): the
// phone's Bluetooth is on but finds no device.
namespace Android.Bluetooth
{
    public sealed class BluetoothAdapter : Java.Lang.Object
    {
        public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();

        /// <summary>
        /// Always true here; Android reports whether the adapter is actually switched on.
        /// </summary>
        public bool IsEnabled => true;
    }

    public sealed class BluetoothDevice : Java.Lang.Object
    {
        public string Address { get; set; }

        public string Name { get; set; }

        public BluetoothDeviceType Type { get; set; }

        public BluetoothClass BluetoothClass { get; set; } = new BluetoothClass();

        public bool CreateBond() => false;
    }

    public sealed class BluetoothClass : Java.Lang.Object
    {
        public MajorDeviceClass MajorDeviceClass { get; set; } = MajorDeviceClass.Uncategorized;
    }

    public enum BluetoothDeviceType
    {
        Unknown = 0,
        Le = 2,
    }

    public enum MajorDeviceClass
    {
        Health = 2304,
        Uncategorized = 7936,
    }
}
