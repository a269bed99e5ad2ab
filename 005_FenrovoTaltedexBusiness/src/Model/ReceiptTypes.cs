/*
 * Receipt type flags; All is 7, the three flags combined.
 */
using System;

namespace Fenrovo.Taltedex.Business.Model {
    [Flags()]
    public enum ReceiptTypes {
        Advance = 1,
        Value = 2,
        Invoices = 4,
        All = 7
    }
}
