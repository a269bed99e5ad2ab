/*
 * Where stock is checked: detail, list, or All (3) for both.
 */
using System;

namespace Fenrovo.Taltedex.Business.Model {
    [Flags()]
    public enum StockCheckMode {
        None = 0,
        Detail = 1,
        List = 2,
        All = Detail + List
    }
}
