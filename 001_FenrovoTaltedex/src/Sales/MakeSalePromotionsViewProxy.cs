/*
 * Proxy for the sale promotions view, handing MakeSalePromotionsActivity to its base as its
 * activity type and adding no state beyond the shared promotions proxy.
 */
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Sales;

namespace Fenrovo.Taltedex.Sales
{
	internal class MakeSalePromotionsViewProxy : OperationPromotionsViewProxy, IMakeSalePromotionsView
   {
      public MakeSalePromotionsViewProxy() : base(typeof(MakeSalePromotionsActivity)) {}
   }
}
