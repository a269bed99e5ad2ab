/*
 * Payment type flags; All is only DownPayment + Advance + Term = 7, leaving out every term variant
 * from 8 up.
 */
using System;

namespace Fenrovo.Taltedex.Business.Model {
    [Flags()]
    public enum PaymentTypes {
        None = 0,
        DownPayment = 1,
        Advance = 2,
        Term = 4,
        CustomerTerm = 8,
        OwnerTerm = 16,
        ExplicitTerm = 32,
        PreferredDay = 64,
        All = DownPayment + Advance + Term
    }
}
