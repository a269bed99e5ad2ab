/*
 * Status flags; All is 1+2+4+32+64+128 = 231, leaving 8 and 16 unnamed.
 */
using System;

namespace Fenrovo.Taltedex.Business.Model {
    [Flags()]
    public enum StatusMaskFlags {
        None = 0,
        Active = 1,
        Default = 2,
        Predefined = 4,
        Imported = 32,
        Validated = 64,
        Exported = 128,
        All = Active + Default + Predefined + Imported + Validated + Exported
    }
}
