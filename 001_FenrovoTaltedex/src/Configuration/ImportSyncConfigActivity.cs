/*
 * Transparent activity opened by a browsable VIEW intent whose link has the host config. It closes
 * any sync profiles screen, shows its fragment as a popover, and hides its own main layout so that
 * only the popover is visible. It gives the fragment no arguments because the fragment reads the
 * link from the activity's intent itself.
 */
#region Using directives

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.Support.V4.App;
using Android.Text;
using Android.Views;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.Taltedex.Synchronization;

#endregion

namespace Fenrovo.Taltedex.Configuration {
/// <summary>
/// Presenta la actividad de importar la configuración de sincronización.
/// </summary>
[Android.App.ActivityAttribute(Theme = "@style/Theme.Taltedex.Transparent")]
[Android.App.IntentFilter(new string[] { "android.intent.action.VIEW" },
	Categories = new string[] { "android.intent.category.DEFAULT", "android.intent.category.BROWSABLE" },
	DataScheme = "hermesapp",
	DataHost = "config")]
public class ImportSyncConfigActivity : Fenrovo.CompactFramework.UI.FragmentActivity<Fenrovo.Taltedex.Configuration.ImportSyncConfigFragment> {
	protected override void OnCreate(Android.OS.Bundle savedInstanceState) {
		// The extra is put on the intent before base.OnCreate, so the popover mode is already
		// present during the base setup.
		this.Intent.PutExtra("PresentationMode", (int)Fenrovo.CompactFramework.Presentation.PresentationMode.Popover);
		Fenrovo.Taltedex.Synchronization.SyncProfilesActivity syncProfilesActivity = Fenrovo.CompactFramework.Runtime.CrossCurrentActivity.Current.Activity as Fenrovo.Taltedex.Synchronization.SyncProfilesActivity;

		if (syncProfilesActivity != null) {
			syncProfilesActivity.Finish();
		}

		base.OnCreate(savedInstanceState);

		// The view is looked up only after base.OnCreate has set up the content, and a missing
		// view is skipped.
		Android.Views.View backgroundView = FindViewById(Resource.Id.main_layout);
        if (backgroundView != null) {
			backgroundView.Visibility = ViewStates.Gone;
		}
	}

	protected override Android.OS.Bundle CreateFragmentArguments(Fenrovo.CompactFramework.UI.IPresentationViewProxy viewProxy) {
		return null;
    }
}
} // Fenrovo.Taltedex.Configuration
