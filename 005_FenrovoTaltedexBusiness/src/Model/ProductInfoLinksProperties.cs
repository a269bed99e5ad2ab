/*
 * Product info link flags; no flag has value 1, Mandatory is 2.
 */
using System;

namespace Fenrovo.Taltedex.Business.Model {
    [Flags()]
    public enum ProductInfoLinksProperties {
        None = 0,
        Mandatory = 2,
        PreserveAnswers = 4
    }
}
