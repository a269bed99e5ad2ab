/*
 * Device information: platform, form factor, system version, identifiers, orientation, and facts
 * about the screen, storage and scanner. It also gives access to a printer by type and accepts a
 * request to reclaim memory.
 */
using System;
using System.Drawing;
using Fenrovo.CompactFramework.Printing;

namespace Fenrovo.CompactFramework.Runtime {

    /// <summary>
    /// Each specific orientation includes its general bit. PortraitUp is 1 | 4 = 5 and
    /// LandscapeRight is 2 | 32 = 34, so (o &amp; Orientation.Portrait) != 0 holds for Portrait,
    /// PortraitUp and PortraitDown.
    /// </summary>
    [Flags]
    public enum Orientation {
        None = 0,
        Portrait = 1,
        Landscape = 2,
        PortraitUp = Portrait | 4,
        PortraitDown = Portrait | 8,
        LandscapeLeft = Landscape | 16,
        LandscapeRight = Landscape | 32
    }

    public enum TargetPlatform {

        Unknown,
        Android,
        iOS,
        Windows,
        WinPhone

    }

    public enum TargetIdiom {

        Unknown,
        Desktop,
        Phone,
        Tablet

    }
    public interface IDevice {

        TargetPlatform Platform { get; }
        TargetIdiom Idiom { get; }

        Version SystemVersion { get; }

        string Id { get; }
        string Model { get; }
        string SerialNumber { get; }

        Orientation Orientation { get; }
        Size ScreenSize { get; }
        bool HasLargeScreen { get; }

        bool HasExternalStorage { get; }
        string ExternalStoragePath { get; }
        bool HasRFIDBarcodeScanner { get; }

        IPrinter GetPrinter(PrinterType type);
        void ReclaimMemory(bool force = true);

    }

}
