namespace Fenrovo.CompactFramework.Connectivity
{
    public enum NetworkStatus
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaWiFiNetwork
    }

    /// <summary>
    /// Whether the device can reach the internet, and how.
    /// </summary>
    public interface INetworkService
    {
        NetworkStatus InternetConnectionStatus();
    }
}
