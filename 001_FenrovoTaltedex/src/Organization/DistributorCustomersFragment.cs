/*
 * Shows the distributor's customers as cards with multiple selection. Each selected row is handed
 * to the presenter for validation, and the selection count is shown through UpdateSelectionText.
 */
using Android.OS;
using Android.Views;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Organization;

namespace Fenrovo.Taltedex.Organization
{
	public class DistributorCustomersFragment : ListFragment<DistributorCustomersPresenter>, IDistributorCustomersView
	{
		#region Fragment Initialization

		/// <summary>
		/// No arguments are read, and the base implementation is not called.
		/// </summary>
		protected override void InitializeFromArguments(Bundle args)
		{
		}

		protected override void InitializeWidgets(View view)
		{
			base.InitializeWidgets(view);
			SelectionMode = SelectionMode.Multiple;
			ListView.ConfigureCardsStyle();
			// This handler is removed again in OnDestroyView.
			ListView.RowSelected += OnListViewRowSelected;
		}

		#endregion

		#region Fragment Destruction

		public override void OnDestroyView()
		{
			ListView.RowSelected -= OnListViewRowSelected;
			base.OnDestroyView();
		}

		#endregion

		protected override System.Collections.Generic.IList<TabularDataRowInfo> ProvideListRowsInfo()
			=> new TabularDataRowInfo[]
			{
				new TabularDataRowInfo(Resource.Layout.DistributorCustomerRowItem,
									   typeof(DistributorCustomerRowItemHolder),
									   itemView => new DistributorCustomerRowItemHolder(itemView, Presenter))
			};

		private async void OnListViewRowSelected(object sender, RowSelectedEventArgs e)
		{
			// Rows that yield no DistributorCustomerRowItem are ignored and never reach the
			// presenter.
			var item = GetRowItem<DistributorCustomerRowItem>(e.RowIndex);
			if (item != null)
			{
				await Presenter.ValidateCustomerSelectionAsync(item);
			}
		}

		#region IDistributorCustomersView Members

		public void UpdateCustomersSelectionText(int count)
			=> UpdateSelectionText(count, false);

		#endregion
	}
}
