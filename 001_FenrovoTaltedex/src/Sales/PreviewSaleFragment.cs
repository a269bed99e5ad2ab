/*
 * Sale preview fragment pairing the shared preview view with PreviewSalePresenter; it adds no
 * members of its own.
 */
using Android.OS;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Sales;

namespace Fenrovo.Taltedex.Sales
{
   public class PreviewSaleFragment : PreviewOperationFragment<PreviewSalePresenter>, IPreviewSaleView
   {
   }
}
