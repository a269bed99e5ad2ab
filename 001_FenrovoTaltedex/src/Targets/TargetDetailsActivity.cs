/*
 * Hosts the tabbed target details fragment and passes an optional customer ID from the view proxy
 * as a fragment argument.
 */
#region Using

using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

#endregion
#region Class TargetDetailsActivity

namespace Fenrovo.Taltedex.Targets
{
  [Activity]
  public class TargetDetailsActivity : Fenrovo.CompactFramework.UI.FragmentActivity<TargetDetailsFragment>
  {
    #region Overrides

    protected override Bundle CreateFragmentArguments(Fenrovo.CompactFramework.UI.IPresentationViewProxy viewProxy)
    {
      Bundle args = null;

      TargetDetailsViewProxy proxy = viewProxy as TargetDetailsViewProxy;
      if (proxy != null)
      {
        args = new Bundle();

        // Without a value the key is left out rather than stored as a sentinel, and
        // TargetDetailsFragment restores null by checking ContainsKey. A null bundle is returned
        // when the proxy has another type.
        if (proxy.CustomerID.HasValue)
        {
          args.PutInt("CustomerID", proxy.CustomerID.Value);
        }
      }

      return args;
    }

    protected override int ActivityLayoutId
    {
      get
      {
        // Layout muss TabFragment unterstützen:
        // AppBarLayout und ViewPager Widgets.
        return Resource.Layout.activity_target_details;
      }
    }

    #endregion
  }
}
#endregion
