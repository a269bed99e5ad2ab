/*
 * Printer kinds for IDevice.GetPrinter; TextFile is an alias of File.
 */
namespace Fenrovo.CompactFramework.Printing {
    public enum PrinterType {
        File,
        Bluetooth,
        TextFile = File
    }
}
