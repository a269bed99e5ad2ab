/*
 * Opens the make-sale screen for a MakeSaleViewProxy. It extends the base operation arguments with
 * the proxy's IsReturn flag, which MakeSaleFragment reads back under the same key.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Sales
{
   [Activity]
   public class MakeSaleActivity : OperationActivity<MakeSaleFragment>
   {
      protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
      {
         Bundle args = base.CreateFragmentArguments(viewProxy);
         // When the base returns null, no Bundle is created here, so null is returned and the
         // IsReturn flag is not passed.
         if (args != null)
         {
            MakeSaleViewProxy proxy = viewProxy as MakeSaleViewProxy;
            if (proxy != null)
            {
               args.PutBoolean("IsReturn", proxy.IsReturn);
            }
         }
         return args;
      }
   }
}
