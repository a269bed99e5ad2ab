/*
 * A preview screen for an operation, with the presenter type as its generic parameter. The
 * operation and its permissions are read from the argument bundle under the keys that
 * PreviewOperationViewProxy defines. The header shows a list of detail rows:
 * UDetailsListConfigurator holds the presenter weakly and builds one UDetailRowItemHolder per row.
 * The presenter supplies the rows through SetUDetailsDataBinding. Selecting a tab asks the
 * presenter to refresh the header details.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Properties;
using static Fenrovo.CompactFramework.UI.UIHelper;

namespace Fenrovo.Taltedex.Operations
{
	public abstract class PreviewOperationFragment<P> : BaseOperationFragment<P>, IPreviewOperationView
		where P: class, IPreviewOperationPresenter
	{
		#region Construction

		protected PreviewOperationFragment()
		{
			ShouldAutoSizeHeaderDetailView = true;
		}

		protected override void OnConfigureView()
		{
			// The tab is added before base.OnConfigureView so that the count checked below
			// includes it.
			AddTabView(new TabInfo(TabHeader, TabHeader), false);
			base.OnConfigureView();
			// The tab strip shows only when there are at least two tabs, so with this single tab
			// it stays hidden.
			TabLayout.SetVisible(TabLayout.TabCount > 1);
		}

		protected override void InitializeFromArguments(Bundle args)
		{
			base.InitializeFromArguments(args);
			// The operation is stored as an int and cast back to the Operation enum here.
			Operation = (Operation)args.GetInt(PreviewOperationViewProxy.OperationKey);
			// The permissions are stored as a JSON string and deserialized here.
			Permissions = CompactFramework.Serialization.JsonHelper.DeserializeObject<OperationPermissions>(args.GetString(PreviewOperationViewProxy.PermissionsKey));
		}

		#endregion

		#region UI

		protected override int HeaderLayoutId => Resource.Layout.doc_preview_header;
		protected override int DetailsLayoutId => 0;

		protected override void InitializeHeaderLayoutWidgets()
		{
			base.InitializeHeaderLayoutWidgets();

			HeaderDetailView.SetPagesHolder(TabLayout);
			// The header details are laid out in two columns, and TabLayout is attached as their
			// pages holder.
			HeaderDetailView.ColumnsCount = 2;

			HeaderFloatingButton.SetVisible(false);
		}

		public override void OnActivityCreated(Bundle savedInstanceState)
		{
			base.OnActivityCreated(savedInstanceState);
			Post(AutoSizeHeaderDetailView);
		}

		protected override ITabularDataControlConfigurator ProvideHeaderListConfigurator()
		{
			return new UDetailsListConfigurator((IPreviewOperationPresenter)Presenter);
		}

		protected override async Task HandleTabSelectedAsync(View tabView)
		{
			// The base handling runs first, then the presenter refreshes, getting true only when
			// the tab at position 1 is selected.
			await base.HandleTabSelectedAsync(tabView);
			((IPreviewOperationPresenter)Presenter).RefreshHeaderDetails(TabLayout.SelectedTabPosition == 1);
		}

		#endregion

		#region IPreviewOperationView

		public Operation Operation { get; set; }
		public OperationPermissions Permissions { get; set; }

		/// <summary>
		/// The presenter calls this to bind the header list and set its header text.
		/// </summary>
		public void SetUDetailsDataBinding(IBindingListView dataSource, string headerText)
		{
			HeaderListView.SetDataBinding(dataSource);
			HeaderListView.HeaderText = headerText;
		}

		#endregion
	}

	/// <summary>
	/// Declares one row layout for the header list and creates a UDetailRowItemHolder for each row,
	/// passing it the presenter.
	/// </summary>
	internal class UDetailsListConfigurator : TabularDataControlConfigurator
	{
		/// <summary>
		/// Held weakly, so this configurator does not keep the presenter alive.
		/// </summary>
		private readonly WeakReference<IPreviewOperationPresenter> _presenterRef;

		public UDetailsListConfigurator(IPreviewOperationPresenter presenter)
		{
			_presenterRef = new WeakReference<IPreviewOperationPresenter>(presenter);
		}

		protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
		{
			return
				new[]
				{
					new TabularDataRowInfo(Resource.Layout.doc_preview_header_details_item, typeof(UDetailRowItemHolder))
				};
		}

		public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
		{
			// Returns null instead of a holder when the presenter has already been collected.
			return 
				_presenterRef.TryGetTarget(out var presenter) 
				? new UDetailRowItemHolder(rowView, presenter) 
				: null;
		}
	}
}
