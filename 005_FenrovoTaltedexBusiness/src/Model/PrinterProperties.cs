/*
 * Combinable printer flags: bits 1 to 4 for character sets, bits from 1024 up for output and
 * timing.
 */
using System;

namespace Fenrovo.Taltedex.Business.Model {
    [Flags()]
    public enum PrinterProperties {
        DosBoxChars = 1,
        Diacritic = 2,
        Chirilic = 4,
        SkipEmptyDetails = 1024,
        Pause5Seconds = 2048,
        SendLine = 4096,
        SendComplete = 8192,
        HexFormatCodes = 16384
    }
}
