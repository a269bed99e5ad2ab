/*
 * Shows all assets as a card-styled, multi-select list whose rows are AssetRowItemHolder instances
 * bound to the fragment's presenter, and hosts that fragment in an activity.
 */
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Fenrovo.Taltedex.Presenters.AssetManagement;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Common;

namespace Fenrovo.Taltedex.AssetManagement
{
	public class AllAssetsFragment : DocumentsFragment<AllAssetsPresenter>, IAllAssetsView
	{
		public AllAssetsFragment()
			: base()
		{
		}

		protected override void InitializeFromArguments(Bundle args)
		{
		}

		protected override void InitializeWidgets(View view)
		{
			base.InitializeWidgets(view);

			this.SelectionMode = SelectionMode.Multiple;
			// disable default dividers in the list
			this.ListView.HasDividers = false;
			// and make the list pretty
			this.ListView.ConfigureCardsStyle();
		}

		protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
		{
			// Only one row layout is registered, so every row uses inventory_RowItem, and the
			// factory passes this.Presenter to each holder.
			return new[]
			{
				new TabularDataRowInfo(Resource.Layout.inventory_RowItem, typeof(AssetRowItemHolder), itemView => new AssetRowItemHolder(itemView, this.Presenter))
			};
		}
	}

	[Activity(WindowSoftInputMode = Platform.UI.Constants.DefaultSoftInputMode, ScreenOrientation = Platform.UI.Constants.DefaultOrientation)]
	public class AllAssetsActivity : DocumentsActivity<AllAssetsFragment>
	{
		protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
		{
			// if we are opening the inventory to display fridges, let's remember it
			Bundle args = (viewProxy is AllFridgesViewProxy) ? new Bundle() : null;

			// The bundle carries no keys; only whether it is null shows if the proxy was
			// AllFridgesViewProxy.
			return args;
		}
	}
}
