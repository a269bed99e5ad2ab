/*
 * Extends the operation view for sales entry with one settable flag that marks whether the
 * document is a return.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Sales;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.Sales
{
    public interface IMakeSaleView: IOperationView
    {
        bool IsReturn { get; set; }
    }
}
