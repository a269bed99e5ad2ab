/*
 * TPD integration choice: none (0) or one of two QR code modes.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum TPDIntegrationMode {
        None = 0,
        HQRCode = 1,
        ZQRCode = 2
    }
}
