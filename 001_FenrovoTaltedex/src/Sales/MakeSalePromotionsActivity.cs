/*
 * Registers the promotions step of a sale, hosting MakeSalePromotionsFragment with the shared
 * promotions activity behaviour.
 */
using Android.App;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Sales;

namespace Fenrovo.Taltedex.Sales
{
   [Activity]
   public class MakeSalePromotionsActivity : OperationPromotionsActivity<MakeSalePromotionsFragment>
   {
   }
}
