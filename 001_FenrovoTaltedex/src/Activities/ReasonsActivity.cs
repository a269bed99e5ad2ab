/*
 * Hosts ReasonsFragment in a dialog-themed activity. It copies the settings of a ReasonsViewProxy
 * into the argument bundle that the fragment reads in InitializeFromArguments.
 */
using Android.App;
using Fenrovo.CompactFramework.UI;
using Android.OS;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Activities
{
	[Activity(Theme = "@style/Theme.Taltedex.Dialog")]
	public class ReasonsActivity : FragmentActivity<ReasonsFragment>
	{
		#region Protected Methods

		protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
		{
			// Any proxy that is not a ReasonsViewProxy produces a null bundle.
			Bundle bundle = null;

			if (viewProxy is ReasonsViewProxy proxy)
			{
				bundle = new Bundle();
				bundle.PutInt("ReasonTypes", (int)proxy.ReasonTypes);

				// The ID is written only when it has a value. This lets the fragment use
				// ContainsKey to tell "no selection" apart from an ID of 0.
				if (proxy.SelectedReasonID.HasValue)
					bundle.PutInt("SelectedReasonID", proxy.SelectedReasonID.Value);

				bundle.PutBoolean("UsePackagingReasons", proxy.UsePackagingReasons);
			}
			return bundle;
		}

		#endregion
	}
}
