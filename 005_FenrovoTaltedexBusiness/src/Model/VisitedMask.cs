/*
 * Visit state flags; PlannedByTemplate is -32768, which in this int enum sets bit 15 and every
 * higher bit, sign bit included.
 */
using System;

namespace Fenrovo.Taltedex.Business.Model {
    [Flags()]
    public enum VisitedMask {
        None = 0,
        Visited = 1,
        MovedToNextDay = 2,
        MovedFromPrevDay = 4,
        SelectedForVisit = 8,
        UnplannedCustomerSelected = 16,
        UnplannedVisit = 32,
        NewCustomer = 64,
        SupervisorVisit = 128,
        ExplicitNextVisit = 256,
        PlannedByTemplate = -32768
    }
}
