// Stand-in for Microsoft.Maui Essentials' connectivity (Microsoft.Maui.Networking): the device's
// network, Internet unless a test or the host turns it off.
namespace Microsoft.Maui.Networking
{
    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }

    public interface IConnectivity
    {
        NetworkAccess NetworkAccess { get; }
    }

    public static class Connectivity
    {
        private static readonly DeviceConnectivity device = new DeviceConnectivity();

        public static IConnectivity Current => device;

        /// <summary>Stand-in only: sets what Current.NetworkAccess answers.</summary>
        public static void SetNetworkAccess(NetworkAccess access)
        {
            device.NetworkAccess = access;
        }

        private sealed class DeviceConnectivity : IConnectivity
        {
            public NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
        }
    }
}
