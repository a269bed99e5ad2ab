using System;

namespace Fenrovo.CompactFramework.Presentation {
    /// <summary>
    /// Flags with one bit per button, so buttons combine: Save | Cancel is 2 + 16 = 18.
    /// </summary>
    [Flags]
    public enum PredefinedButtons {
        None = 0,

        Close = 1,
        Save = 2,
        Select = 4,

        OK = 8,
        Cancel = 16,
        Back = 32,
        Forward = 64,
        Custom = 128,

        Yes = 256,
        No = 512
    }
}
