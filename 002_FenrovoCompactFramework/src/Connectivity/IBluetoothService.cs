using System.Collections.Generic;
using System.Threading.Tasks;

namespace Fenrovo.CompactFramework.Connectivity
{
    /// <summary>
    /// A Bluetooth device known to the phone.
    /// </summary>
    public interface IBluetoothDevice
    {
        string Name { get; }

        string Address { get; }
    }

    public interface IBluetoothService
    {
        /// <summary>
        /// The device has Bluetooth and it is switched on.
        /// </summary>
        bool IsEnabled { get; }

        /// <summary>
        /// The devices paired with the phone; none when Bluetooth is missing or off.
        /// </summary>
        Task<IEnumerable<IBluetoothDevice>> GetPairedDevices();
    }
}
