/*
 * Operation view contract for one sale, identified by a non-nullable sale ID, with an unfinished
 * flag.
 */
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.Sales
{
    public interface ISaleView: IBaseOperationView
    {
        int SaleID { get; set; }

        bool IsUnfinished { get; set; }
    }
}
