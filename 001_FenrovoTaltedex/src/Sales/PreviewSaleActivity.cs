/*
 * Registers the sale preview activity, hosting PreviewSaleFragment on the shared preview operation
 * activity.
 */
using Android.App;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Sales;

namespace Fenrovo.Taltedex.Sales
{
   [Activity]
   public class PreviewSaleActivity : PreviewOperationActivity<PreviewSaleFragment>
   {
   }
}
