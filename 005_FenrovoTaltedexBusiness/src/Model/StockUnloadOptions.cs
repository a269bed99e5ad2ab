/*
 * Unload filters: only returns, without returns, or All (3) for both.
 */
using System;

namespace Fenrovo.Taltedex.Business.Model {
    [Flags()]
    public enum StockUnloadOptions {
        None = 0,
        OnlyReturns = 1,
        WithoutReturns = 2,
        All = OnlyReturns + WithoutReturns
    }
}
