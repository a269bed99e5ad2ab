/*
 * Hosts EditAssetFragment as a dialog-themed activity. For an EditAssetViewProxy it passes an
 * empty argument bundle, since the fragment reads nothing from it.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Presentation;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Model.Activities;

namespace Fenrovo.Taltedex.AssetManagement
{
    [Activity(Theme = "@style/Theme.Taltedex.Dialog")]
    public class EditAssetActivity : FragmentActivity<EditAssetFragment>
    {
        public EditAssetActivity() : base() { NeedsResurrection = false; }

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;
            // For any other proxy type the arguments are null.
            if (viewProxy is EditAssetViewProxy )
            {
                args = new Bundle();
            }
            return args;
        }
    }
}
