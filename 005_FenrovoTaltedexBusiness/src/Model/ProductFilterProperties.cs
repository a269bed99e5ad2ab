/*
 * Product filter flags; VAN is 128, leaving 8 to 64 unnamed.
 */
using System;

namespace Fenrovo.Taltedex.Business.Model {
    [Flags()]
    public enum ProductFilterProperties {
        None = 0,
        Normal = 1,
        Packagings = 2,
        Discounts = 4,
        VAN = 128
    }
}
