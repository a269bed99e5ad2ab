/*
 * Byte-stored source for proposed order quantities; None is 0, the unset value.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum OrderProposalType : byte {
        None,
        AverageSales = 1,
        LastOrder = 2,
        LastWeekOrder = 3,
        ProductCounter = 4,
        Divisions = 5
    }
}
