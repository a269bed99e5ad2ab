/*
 * Maps Android's active network to a reachability status. No network or a disconnected one counts
 * as not reachable, Wi-Fi or Ethernet as the Wi-Fi status, and any other connected type as the
 * carrier status.
 */
using Android.App;
using Android.Content;
using Android.Net;

namespace Fenrovo.CompactFramework.Connectivity
{
    /// <summary>
    /// Reads the connection state from Android's connectivity manager.
    /// </summary>
    public class NetworkService : INetworkService
    {
        public NetworkStatus InternetConnectionStatus()
        {
            var manager = Application.Context.GetSystemService(Context.ConnectivityService) as ConnectivityManager;
            var info = manager?.ActiveNetworkInfo;
            if (info == null || !info.IsConnected)
            {
                return NetworkStatus.NotReachable;
            }

            // Every connected type other than Wi-Fi and Ethernet, mobile data included, counts as
            // a carrier network.
            return info.Type == ConnectivityType.Wifi || info.Type == ConnectivityType.Ethernet
                ? NetworkStatus.ReachableViaWiFiNetwork
                : NetworkStatus.ReachableViaCarrierDataNetwork;
        }
    }
}
