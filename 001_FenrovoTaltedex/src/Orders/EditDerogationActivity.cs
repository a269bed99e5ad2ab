/*
 * Shows the derogation editor as a semi-transparent overlay. The activity turns an
 * EditDerogationViewProxy into fragment arguments. AllowUpdate goes in as a boolean, and the
 * Derogation is stored as a JSON string because a Bundle cannot hold the object. The fragment
 * reads both back under the same nameof keys and rebuilds the Derogation from that JSON. The
 * overlay theme is picked before base.OnCreate so that it applies when the window is built.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Presenters.Orders;

namespace Fenrovo.Taltedex.Orders
{
	[Activity]
	public class EditDerogationActivity : FragmentActivity<EditDerogationFragment>
	{
		public EditDerogationActivity()
		{
			NeedsResurrection = false;
		}

		/// <summary>
		/// Returns null for any proxy that is not an EditDerogationViewProxy. The key strings are
		/// the property names, and they must match what InitializeFromArguments reads.
		/// </summary>
		protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
		{
			Bundle args = null;
			if (viewProxy is EditDerogationViewProxy proxy)
			{
				args = new Bundle();
				args.PutBoolean(nameof(proxy.AllowUpdate), proxy.AllowUpdate);
				args.PutString(nameof(proxy.Derogation), JsonHelper.SerializeObject(proxy.Derogation));
			}
			return args;
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			// Devices with on-screen buttons get the regular overlay theme, the rest get the
			// legacy variant. The theme is set before the base creates the window and content.
			if (AndroidDevice.HasMainSoftButtons())
			{
				SetTheme(Resource.Style.SemiTransparentOverlayTheme);
			}
			else
			{
				SetTheme(Resource.Style.SemiTransparentOverlayTheme_Legacy);
			}
			base.OnCreate(savedInstanceState);
		}
	}

	public class EditDerogationFragment : DetailFragment<EditDerogationPresenter>, IEditDerogationView
	{
		#region Properties

		public Business.Model.Orders.Derogation Derogation { get; set; }

		#endregion

		#region Fragment Initialization

		protected override void InitializeFromArguments(Bundle args)
		{
			// If the key is absent, AllowUpdate falls back to false, so the editor opens without
			// update rights.
			AllowUpdate = args.GetBoolean(nameof(EditDerogationViewProxy.AllowUpdate), false);
			// This is the inverse of the SerializeObject call in CreateFragmentArguments. A
			// renamed property changes the nameof key on both sides together.
			Derogation = JsonHelper.DeserializeObject<Business.Model.Orders.Derogation>(args.GetString(nameof(EditDerogationViewProxy.Derogation)));
		}

		protected override void InitializeWidgets(global::Android.Views.View view)
		{
			base.InitializeWidgets(view);
			// The icon flag is changed between BeginInit and EndInit, so the detail view applies
			// it as one batched update.
			DetailView.BeginInit();
			DetailView.VisibleIcons = true;
			DetailView.EndInit();
		}

		#endregion

	}
}
