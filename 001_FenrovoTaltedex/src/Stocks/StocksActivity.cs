/*
 * Opens StocksFragment, giving it an empty Bundle for a StocksViewProxy and null for any other
 * proxy; the fragment ignores its arguments.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Stocks
{
   [Activity]
   public class StocksActivity : FragmentActivity<StocksFragment>
   {
      protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
      {
         Bundle args = null;
         if (viewProxy is StocksViewProxy)
         {
            args = new Bundle();
         }
         return args;
      }
   }
}
