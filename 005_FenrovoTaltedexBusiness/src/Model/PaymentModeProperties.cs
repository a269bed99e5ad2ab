/*
 * Combinable payment mode flags, with no flag at 32, and a separate plain enum choosing how
 * payment terms split.
 */
using System;

namespace Fenrovo.Taltedex.Business.Model {
    [Flags()]
    public enum PaymentModeProperties {
        MandatorySeries = 1,
        SeriesFromRange = 2,
        MandatoryDueDate = 4,
        Cash = 8,
        MandatoryIssueDate = 16,
        Export = 64,
        TradeEffect = 128
    }

    public enum PaymentTermSplitOption {
        Yes = 0,
        NoUseMin = 1,
        NoUseMax = 2
    }
}
