/*
 * Warehouse flags; only Assigned (1) is defined besides None.
 */
using System;

namespace Fenrovo.Taltedex.Business.Model {
    [Flags()]
    public enum WarehouseProperties {
        None = 0,
        Assigned = 1
    }
}
