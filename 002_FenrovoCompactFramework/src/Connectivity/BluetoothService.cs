/*
 * Reports whether the default Android Bluetooth adapter is on, and lists its bonded devices as
 * device infos.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Bluetooth;

namespace Fenrovo.CompactFramework.Connectivity
{
    /// <summary>
    /// The phone's Bluetooth adapter; a device without one reports Bluetooth off and no devices.
    /// </summary>
    public class BluetoothService : IBluetoothService
    {
        public bool IsEnabled
        {
            get
            {
                var adapter = BluetoothAdapter.DefaultAdapter;
                return adapter != null && adapter.IsEnabled;
            }
        }

        public Task<IEnumerable<IBluetoothDevice>> GetPairedDevices()
        {
            var adapter = BluetoothAdapter.DefaultAdapter;
            // Every bonded device is marked paired. ToList builds the list at once, so the result
            // does not follow later changes to the adapter.
            IEnumerable<IBluetoothDevice> devices = adapter == null || !adapter.IsEnabled || adapter.BondedDevices == null
                ? Enumerable.Empty<IBluetoothDevice>()
                : adapter.BondedDevices.Select(device => (IBluetoothDevice)new BluetoothDeviceInfo(device.Name, device.Address, true)).ToList();
            // The work is synchronous, so the task is already completed when it is returned.
            return Task.FromResult(devices);
        }
    }
}
