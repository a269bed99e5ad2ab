/*
 * Hosts SettingsFragment inside the ActivitySettings layout and gives it no arguments.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Configuration
{
    [Activity()]
    public class SettingsActivity : FragmentActivity<SettingsFragment>
    {
        protected override int ActivityLayoutId
        {
            get { return Resource.Layout.ActivitySettings; }
        }

        /// <summary>
        /// Null is returned because SettingsFragment.InitializeFromArguments reads nothing from its
        /// bundle, so there is no state to hand over.
        /// </summary>
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            return null;
        }
    }
}
