/*
 * Operation view contract for a receipt with an optional sale ID and a header update whose
 * difference and overdue index default to null.
 */
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.Receipts
{
    public interface IMakeReceiptView: IBaseOperationView
    {
        int? SaleID { get; set; }

        void UpdateDetailsHeader(string value, string difference=null, string overdueIndex=null);
    }
}
