/*
 * Declares the derogations list screen. The activity hosts the fragment, and the fragment styles
 * the list. Every row is built as a DerogationRowItemHolder that shares the fragment's presenter.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Orders;

namespace Fenrovo.Taltedex.Orders
{
	[Activity]
	public class DerogationsActivity : DocumentsActivity<DerogationsFragment>
	{
	}

	public class DerogationsFragment : DocumentsFragment<DerogationsPresenter>, IDerogationsView
	{
		#region Fragment Initialization

		protected override void InitializeWidgets(View view)
		{
			base.InitializeWidgets(view);
			ListView.ConfigureListStyle();
		}

		#endregion

		/// <summary>
		/// There is one row type, and it reuses the configurable promotions-package row layout. The
		/// factory is null because CreateRowViewHolder below builds the holder.
		/// </summary>
		protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
			=> new TabularDataRowInfo[]
			{
				new TabularDataRowInfo(Resource.Layout.PromotionsPackageRowConfigurableItem,
									   typeof(DerogationRowItemHolder),
									   null)
			};

		/// <summary>
		/// rowInfo is ignored, so every row gets a derogation holder bound to this fragment's
		/// presenter.
		/// </summary>
		public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
			=> new DerogationRowItemHolder(rowView, Presenter);
	}
}
