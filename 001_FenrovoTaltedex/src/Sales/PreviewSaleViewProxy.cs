/*
 * Proxy for the sale preview view, passing PreviewSaleActivity to its base as the activity type it
 * stands for.
 */
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Sales;

namespace Fenrovo.Taltedex.Sales
{
   internal class PreviewSaleViewProxy : PreviewOperationViewProxy, IPreviewSaleView
   {
      public PreviewSaleViewProxy() : base(typeof(PreviewSaleActivity)) {}
   }
}
