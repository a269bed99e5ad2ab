/*
 * Combinable promotion flags; no flag is 0 or 32.
 */
using System;

namespace Fenrovo.Taltedex.Business.Model {
    [Flags()]
    public enum PromotionProperties {
        Package = 1,
        Exclusive = 2,
        Iterative = 4,
        MarkOut = 8,
        ValueBonus = 16,
        Grouped = 64
    }
}
