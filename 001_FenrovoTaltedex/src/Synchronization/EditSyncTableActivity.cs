/*
 * Hosts EditSyncTableFragment in an activity that passes the fragment no launch arguments.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Widget;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Presenters.Synchronization;

namespace Fenrovo.Taltedex.Synchronization
{
    [Activity]
    public class EditSyncTableActivity : FragmentActivity<EditSyncTableFragment>
    {
        public EditSyncTableActivity()
        {
            // Cleared for this activity; the base class decides what this flag controls.
            NeedsResurrection = false;
        }

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            // No arguments are needed; the fragment's InitializeFromArguments does nothing.
            return null;
        }
    }
}
