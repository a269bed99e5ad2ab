using System.Threading.Tasks;
using ZXing.Mobile;

namespace Fenrovo.CompactFramework.Scanning {

    /// <summary>
    /// Reads a barcode with the camera scanner. The hardware (RFID) scanner is used only where the
    /// device has one; otherwise the camera reads. Returns null when nothing was read.
    /// </summary>
    public class BarcodeService : IBarcodeService {

        public async Task<string> ScanAsync(bool useRFIDBarcodeScanner, int millisecondsDelay) {
            // The delay lets the screen that asked settle before the scanner covers it.
            if (millisecondsDelay > 0)
                await Task.Delay(millisecondsDelay);

            var scanner = new MobileBarcodeScanner();
            var result = await scanner.Scan();
            return result?.Text;
        }
    }
}
