/*
 * Registers the product step of a sale, hosting MakeSaleProductFragment on the shared operation
 * product activity.
 */
using Android.App;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Sales;

namespace Fenrovo.Taltedex.Sales
{
   [Activity]
   public class MakeSaleProductActivity : OperationProductActivity<MakeSaleProductFragment>
   {
   }
}
