/*
 * Proxy for the sale product view, passing MakeSaleProductActivity to its base as the activity
 * type it stands for.
 */
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Sales;

namespace Fenrovo.Taltedex.Sales
{
   internal class MakeSaleProductViewProxy : OperationProductViewProxy, IMakeSaleProductView
   {
      public MakeSaleProductViewProxy() : base(typeof(MakeSaleProductActivity)) {}
   }
}
