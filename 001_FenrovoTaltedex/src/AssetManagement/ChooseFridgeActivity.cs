/*
 * Hosts ChooseFridgeFragment as a dialog. It copies the optional selected fridge ID and fridge
 * type ID from a ChooseFridgeViewProxy into the fragment's arguments, and uses the OK button for
 * back navigation.
 */
using Android.Runtime;
using Android.OS;
using Android.Views;
using Fenrovo.CompactFramework.UI;
using Android.Widget;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.CompactFramework.Presentation;
using Android.App;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.AssetManagement
{
    [Activity(Theme = "@style/Theme.Taltedex.Dialog")]
    public class ChooseFridgeActivity : FragmentActivity<ChooseFridgeFragment>
    {
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;
            ChooseFridgeViewProxy proxy = viewProxy as ChooseFridgeViewProxy;
            // For any other proxy type the arguments stay null.
            if (proxy != null)
            {
                args = new Bundle();
                // A bundle cannot hold a null Int32, so each ID is written only when it has a
                // value; the fragment then leaves that ID null because its key is missing.
                if (proxy.SelectedFridgeID.HasValue)
                {
                    args.PutInt(ChooseFridgeViewProxy.SelectedFridgeIDKey, proxy.SelectedFridgeID.Value);
                }
                if (proxy.FridgeTypeID.HasValue)
                {
                    args.PutInt(ChooseFridgeViewProxy.FridgeTypeIDKey, proxy.FridgeTypeID.Value);
                }
            }
            return args;
        }

        protected override void ConfigureActivity(Bundle savedInstanceState)
        {
            base.ConfigureActivity(savedInstanceState);
            SetBackNavigationButton(PredefinedButtons.OK);
        }
    }
}
