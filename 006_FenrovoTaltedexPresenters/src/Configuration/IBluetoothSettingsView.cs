/*
 * List view contract holding a mobile printer ID, a Bluetooth name and address, and a load/save
 * flag, plus calls that update the header and open system settings.
 */
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Configuration
{
    public interface IBluetoothSettingsView : IListView
    {
        int MobilePrinterID { get; set; }
        string BluetoothName { get; set; }
        string BluetoothAddress { get; set; }
        bool ShouldLoadSaveSettings { get; set; }

        void UpdateHeaderText(string text);
        void OpenSystemSettings();
    }
}
