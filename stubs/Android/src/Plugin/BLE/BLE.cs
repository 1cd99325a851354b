// Stand-in for Plugin.BLE (Plugin.BLE, .Abstractions, .Contracts, .EventArgs, .Exceptions): Bluetooth is on and a
// scan runs for ScanTimeout as the plugin's does, but finds no device; connecting to any device, remembered or
// listed, fails with the DeviceConnectionException the plugin throws, and nothing ever connects.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;
using Plugin.BLE.Abstractions.Exceptions;

namespace Plugin.BLE
{
    public static class CrossBluetoothLE
    {
        public static IBluetoothLE Current { get; } = new BluetoothLE();

        sealed class BluetoothLE : IBluetoothLE
        {
            public IAdapter Adapter { get; } = new ScanningAdapter();
        }

        sealed class ScanningAdapter : IAdapter
        {
            CancellationTokenSource scan;

            public bool IsScanning => scan != null;

            public int ScanTimeout { get; set; } = 10000;

            /// <summary>
            /// Always empty, where the plugin lists the devices a scan has advertised.
            /// </summary>
            public IReadOnlyList<IDevice> DiscoveredDevices { get; } = Array.Empty<IDevice>();

            public IReadOnlyList<IDevice> ConnectedDevices { get; } = Array.Empty<IDevice>();

            public event EventHandler ScanTimeoutElapsed;

            /// <summary>
            /// Handlers are dropped on add, unlike the plugin, which keeps and raises them; nothing
            /// ever connects here, so none would be raised.
            /// </summary>
            public event EventHandler<DeviceEventArgs> DeviceConnected { add { } remove { } }

            public event EventHandler<DeviceEventArgs> DeviceDisconnected { add { } remove { } }

            public event EventHandler<DeviceErrorEventArgs> DeviceConnectionLost { add { } remove { } }

            /// <summary>Scans until ScanTimeout (then raises ScanTimeoutElapsed) or until stopped.</summary>
            public async Task StartScanningForDevicesAsync(CancellationToken cancellationToken = default)
            {
                if (IsScanning)
                    return;
                var current = scan = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                try
                {
                    // This only waits out the timeout. The plugin also starts the platform scan
                    // before waiting, so here no device can ever be found.
                    await Task.Delay(ScanTimeout, current.Token);
                }
                catch (TaskCanceledException)
                {
                    return;
                }
                finally
                {
                    if (scan == current)
                        scan = null;
                }
                ScanTimeoutElapsed?.Invoke(this, System.EventArgs.Empty);
            }

            public Task StopScanningForDevicesAsync()
            {
                scan?.Cancel();
                scan = null;
                return Task.CompletedTask;
            }

            /// <summary>
            /// Fails for every device, where the plugin connects to a reachable one. A null device
            /// throws NullReferenceException at the call, instead of the plugin's
            /// ArgumentNullException.
            /// </summary>
            public Task ConnectToDeviceAsync(IDevice device, ConnectParameters connectParameters = default, CancellationToken cancellationToken = default) =>
                Task.FromException(new DeviceConnectionException(device.Id, device.Name, "Could not connect to the device."));

            public Task<IDevice> ConnectToKnownDeviceAsync(Guid deviceGuid, ConnectParameters connectParameters = default, CancellationToken cancellationToken = default) =>
                Task.FromException<IDevice>(new DeviceConnectionException(deviceGuid, string.Empty, "Could not connect to the known device."));

            /// <summary>Only a connected device is disconnected; there is none.</summary>
            public Task DisconnectDeviceAsync(IDevice device) => Task.CompletedTask;
        }
    }
}

namespace Plugin.BLE.Abstractions
{
    public enum ConnectionParameterSet
    {
        Normal,
    }

    /// <summary>How to connect (no connection is ever made here, so the values are not kept).</summary>
    public struct ConnectParameters
    {
        /// <summary>
        /// The arguments are discarded, unlike the plugin's struct, which keeps them as properties.
        /// </summary>
        public ConnectParameters(bool autoConnect, bool forceBleTransport, ConnectionParameterSet connectionParameterSet)
        {
        }
    }

    public enum DeviceState
    {
        Disconnected,
    }
}

namespace Plugin.BLE.Abstractions.Contracts
{
    public interface IBluetoothLE
    {
        IAdapter Adapter { get; }
    }

    public interface IAdapter
    {
        bool IsScanning { get; }

        /// <summary>How long a scan runs, in milliseconds.</summary>
        int ScanTimeout { get; set; }

        IReadOnlyList<IDevice> DiscoveredDevices { get; }

        IReadOnlyList<IDevice> ConnectedDevices { get; }

        event EventHandler ScanTimeoutElapsed;

        event EventHandler<DeviceEventArgs> DeviceConnected;

        event EventHandler<DeviceEventArgs> DeviceDisconnected;

        event EventHandler<DeviceErrorEventArgs> DeviceConnectionLost;

        Task StartScanningForDevicesAsync(CancellationToken cancellationToken = default);

        Task StopScanningForDevicesAsync();

        Task ConnectToDeviceAsync(IDevice device, ConnectParameters connectParameters = default, CancellationToken cancellationToken = default);

        Task<IDevice> ConnectToKnownDeviceAsync(Guid deviceGuid, ConnectParameters connectParameters = default, CancellationToken cancellationToken = default);

        Task DisconnectDeviceAsync(IDevice device);
    }

    public interface IDevice
    {
        Guid Id { get; }

        string Name { get; }

        /// <summary>The platform's device (an Android BluetoothDevice).</summary>
        object NativeDevice { get; }

        DeviceState State { get; }

        Task<IReadOnlyList<IService>> GetServicesAsync(CancellationToken cancellationToken = default);

        Task<IService> GetServiceAsync(Guid id, CancellationToken cancellationToken = default);
    }

    public interface IService
    {
        Guid Id { get; }

        string Name { get; }

        Task<ICharacteristic> GetCharacteristicAsync(Guid id);
    }

    public interface ICharacteristic
    {
        byte[] Value { get; }

        event EventHandler<CharacteristicUpdatedEventArgs> ValueUpdated;

        Task StartUpdatesAsync(CancellationToken cancellationToken = default);

        Task StopUpdatesAsync(CancellationToken cancellationToken = default);
    }
}

namespace Plugin.BLE.Abstractions.EventArgs
{
    public class DeviceEventArgs : System.EventArgs
    {
        public IDevice Device { get; set; }
    }

    public class DeviceErrorEventArgs : DeviceEventArgs
    {
    }

    public class CharacteristicUpdatedEventArgs : System.EventArgs
    {
        public CharacteristicUpdatedEventArgs(ICharacteristic characteristic)
        {
            Characteristic = characteristic;
        }

        public ICharacteristic Characteristic { get; }
    }
}

namespace Plugin.BLE.Abstractions.Exceptions
{
    public class DeviceConnectionException : Exception
    {
        public DeviceConnectionException(Guid deviceId, string deviceName, string message) : base(message)
        {
            DeviceId = deviceId;
            DeviceName = deviceName;
        }

        public Guid DeviceId { get; }

        public string DeviceName { get; }
    }
}
