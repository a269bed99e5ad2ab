/*
 * Carries the sale id and unfinished flag toward SaleActivity; the two key constants are the names
 * SaleFragment reads those arguments under.
 */
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Sales;

namespace Fenrovo.Taltedex.Sales
{
    #region Classes

    class SaleViewProxy : BaseOperationViewProxy, ISaleView
    {
        #region Constants

        public const string SaleIDKey = "SaleID";
        public const string IsUnfinishedKey = "IsUnfinished";

        #endregion

        #region Constructors

        public SaleViewProxy() : base(typeof(SaleActivity)) { }

        #endregion

        #region Properties

        public int SaleID { get; set; }

        public bool IsUnfinished { get; set; }

        #endregion

    }

    #endregion
}
