namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
    /// <summary>
    /// Status of an asset request as [_RequestStatuses] numbers it; a request made on the device
    /// starts as requested.
    /// </summary>
    public enum FridgeRequestStatus
    {
        Requested = 1
    }
}
