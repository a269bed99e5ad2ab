/*
 * Combinable product flags; InVAN is 128, like ProductFilterProperties.VAN.
 */
using System;

namespace Fenrovo.Taltedex.Business.Model {
    [Flags()]
    public enum ProductProperties {
        None = 0,
        HasSeries = 1,
        IgnoreBaseMeasureUnit = 2,
        InVAN = 128
    }
}
