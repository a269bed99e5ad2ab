/*
 * Flags for where a reason applies: orders, sales, or both (3).
 */
using System;

namespace Fenrovo.Taltedex.Business.Model {
    [Flags()]
    public enum ReasonTypes {
        None = 0,
        Order = 1,
        Sale = 2
    }
}
