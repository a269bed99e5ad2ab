/*
 * Combinable product filters: used, recommended, focus, mandatory; None is 0.
 */
using System;

namespace Fenrovo.Taltedex.Business.Model {
    [Flags()]
    public enum UProductFilters {
        None = 0,
        Used = 1,
        Recommended = 2,
        Focus = 4,
        Mandatory = 8
    }
}
