/*
 * List proxy for the stocks view, tied to StocksActivity.
 */
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Stocks;

namespace Fenrovo.Taltedex.Stocks
{
   public class StocksViewProxy : ListViewProxy, IStocksView
   {
      public StocksViewProxy() : base(typeof(StocksActivity)) {}
   }
}
