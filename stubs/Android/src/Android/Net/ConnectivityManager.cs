// Stand-in for Mono.Android's Android.Net.ConnectivityManager, Network, NetworkCapabilities, NetworkInfo and
// TransportType: the device's network, on (Wi-Fi) unless Microsoft.Maui.Networking.Connectivity.SetNetworkAccess
// turns it off.
using Microsoft.Maui.Networking;

namespace Android.Net
{
    public class ConnectivityManager : Java.Lang.Object
    {
        static bool Online => Connectivity.Current.NetworkAccess == NetworkAccess.Internet;

        public Network ActiveNetwork => Online ? new Network() : null;

        public NetworkInfo ActiveNetworkInfo => Online ? new NetworkInfo() : null;

        public NetworkCapabilities GetNetworkCapabilities(Network network) => network == null ? null : new NetworkCapabilities();
    }

    public sealed class Network : Java.Lang.Object
    {
    }

    public sealed class NetworkCapabilities : Java.Lang.Object
    {
        public bool HasTransport(TransportType transportType) => transportType == TransportType.Wifi;
    }

    public class NetworkInfo : Java.Lang.Object
    {
        /// <summary>
        /// Always true here, where Android's reports whether the network is connected.
        /// </summary>
        public bool IsConnected => true;
    }

    public enum TransportType
    {
        Cellular = 0,
        Wifi = 1,
        Bluetooth = 2,
        Ethernet = 3,
    }
}
