/*
 * Proxy for the make-sale view that carries IsReturn to MakeSaleActivity, which copies it into the
 * fragment arguments under the key that IsReturnKey names.
 */
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Sales;

namespace Fenrovo.Taltedex.Sales
{
   internal class MakeSaleViewProxy : OperationViewProxy, IMakeSaleView
   {
      public MakeSaleViewProxy() : base(typeof(MakeSaleActivity)) {}

      internal const string IsReturnKey = "IsReturn";
      public bool IsReturn { get; set; }
   }
}
