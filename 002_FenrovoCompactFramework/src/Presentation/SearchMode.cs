using System;

namespace Fenrovo.CompactFramework.Presentation {

    /// <summary>
    /// Bit flags: Simple | Advanced is 3, and None is 0.
    /// </summary>
    [Flags]
    public enum SearchMode {
        None = 0,
        Simple = 1,
        Advanced = 2
    }

}
