/*
 * Byte-stored source of proposed sale quantities; None is 0, unset.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum SaleProposalType : byte {
        None,
        AverageSales = 1,
        LastSale = 2,
        LastWeekSale = 3,
        ProductCounter = 4
    }
}
