/*
 * Scans asynchronously and returns the result as a string; the delay is given in milliseconds.
 */
using System.Threading.Tasks;

namespace Fenrovo.CompactFramework.Scanning {
    public interface IBarcodeService {

        Task<string> ScanAsync(bool useRFIDBarcodeScanner, int millisecondsDelay);

    }

}
