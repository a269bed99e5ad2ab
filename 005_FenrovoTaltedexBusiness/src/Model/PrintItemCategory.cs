/*
 * Kind of a print template item; Constant is 0, the default.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum PrintItemCategory {
        Constant = 0,
        SpecialCharBox = 1,
        ObjectInfo = 2,
        ObjectDetailInfo = 3
    }
}
