/*
 * Print output target: a text file (0, the default) or Bluetooth.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum PrintMode {
        TextFile = 0,
        Bluetooth = 1
    }
}
