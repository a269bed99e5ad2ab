/*
 * Stock item line of a stock document, identified, status-tracked and deep-cloneable as a child
 * object, holding its parent document ID and measure unit ID.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;

namespace Fenrovo.Taltedex.Business.Model.Stocks {
    public interface IStockDocumentDetail
        : IStockItem,
          ITaltedexBusinessObject,
          IIdentityObject,
          IStatusObject,
          IDeepCloneable,
          IChildBusinessObject {
        int StockDocumentID { get; }
        int MeasureUnitID { get; }
    }
}
