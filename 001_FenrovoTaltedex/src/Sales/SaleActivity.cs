/*
 * Hosts SaleFragment and, for a SaleViewProxy, adds the sale's ID and unfinished flag to whatever
 * arguments the base builds.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Sales
{
   [Activity]
   public class SaleActivity : BaseOperationActivity<SaleFragment>
   {
      protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
      {
         var args = base.CreateFragmentArguments(viewProxy);
         // Any other proxy gets the base result back unchanged.
         var proxy = viewProxy as SaleViewProxy;
         if (proxy != null)
         {
            // A null base result is replaced by a new Bundle, so a SaleViewProxy always yields
            // arguments; for example, base null, SaleID 42 and IsUnfinished true give a Bundle
            // with SaleID=42 and IsUnfinished=true.
            if (args == null)
            {
               args = new Bundle();
            }
            args.PutInt("SaleID", proxy.SaleID);
            args.PutBoolean("IsUnfinished", proxy.IsUnfinished);
         }
         return args;
      }
   }
}
