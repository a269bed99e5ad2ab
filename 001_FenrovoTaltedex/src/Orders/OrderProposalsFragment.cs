/*
 * Shows order proposals in a tabbed list of cards, with multiple selection and a "select all"
 * checkbox in the list header. The current proposal type comes from the selected tab's name, both
 * when the view is configured and when the user switches tabs, and every row holder receives it.
 * The presenter holds the selection state. The checkbox pushes a select-all or clear-all into the
 * presenter, and row selections update the checkbox to match. When data is unloaded, the
 * presenter's selected proposals are kept so they can later be copied onto the view proxy.
 */
using Android.OS;
using Android.Views;
using Android.Widget;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters;
using Fenrovo.Taltedex.Presenters.Orders;

namespace Fenrovo.Taltedex.Orders
{
	public class OrderProposalsFragment : TabListFragment<OrderProposalsPresenter>, IOrderProposalsView
	{
		public List<OrderProposalType> AvailableProposalTypes { get; set; }
		public int CustomerID { get; set; }
		public int DepotID { get; set; }
		public bool DisplayOrderReplaceMessage { get; set; }

		public OrderProposalType ProposalType => _proposalType;
		public IList<OrderProposalRowItem> SelectedProposals { get; internal set; }

		CheckBox _selectAll;
		bool _skipSelectAllCheckedChange;
		OrderProposalType _proposalType;

		protected override void InitializeFromArguments(Bundle args)
		{
			// Each stored byte is cast to an OrderProposalType. The list stays null when the
			// bundle holds no array under this key.
			AvailableProposalTypes = args.GetByteArray(nameof(AvailableProposalTypes))?.Cast<OrderProposalType>().ToList();
			CustomerID = args.GetInt(nameof(CustomerID));
			DepotID = args.GetInt(nameof(DepotID));
			DisplayOrderReplaceMessage = args.GetBoolean(nameof(DisplayOrderReplaceMessage));
		}

		protected override void InitializeWidgets(View view)
		{
			base.InitializeWidgets(view);

			this.CloseButtonDefaultViewResult = ViewResult.Cancel;
			this.SelectionMode = SelectionMode.Multiple;

			ListView.HeaderVisible = true;
			ListView.SetHeaderLayoutId(Resource.Layout.OrderProposalMultimediaRow, true);
			ListView.ConfigureCardsStyle();
			ListView.RowSelected += OnListView_RowSelected;

			_selectAll = ListView.Header.FindViewById<CheckBox>(Resource.Id.SelectAll);
			_selectAll.CheckedChange += OnFilterButtonCheckedChange;
		}

		protected override void OnConfigureView()
		{
			base.OnConfigureView();

			var tabName = GetSelectedTab().Name;

			// If the tab name does not parse as an OrderProposalType, _proposalType keeps its
			// previous value.
			if (Enum.TryParse(tabName, out OrderProposalType proposalType))
			{
				_proposalType = proposalType;
			}
		}

		public override void OnDestroyView()
		{
			ListView.RowSelected -= OnListView_RowSelected;

			if (_selectAll != null)
			{
				_selectAll.CheckedChange -= OnFilterButtonCheckedChange;
				DisposeHelper.DisposeAndNullify(ref _selectAll);
			}

			base.OnDestroyView();
		}

		protected override void OnUnloadData()
		{
			// Captured before base unloading so that UpdateViewProxy has a selection to hand to
			// the proxy.
			SelectedProposals = Presenter.GetSelectedProposals();

			base.OnUnloadData();
		}

		#region Rows

		protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
		{
			return new[]
			{
				new TabularDataRowInfo(
					Resource.Layout.DocumentRow,
					typeof(OrderProposalRowItemHolder),
					_ =>
					{
						return new OrderProposalRowItemHolder(_, ProposalType, Presenter)
						{
							KeyboardHandler = KeyboardHandler
						};
					}
				),
				new TabularDataRowInfo(
					Resource.Layout.DocumentRow,
					typeof(OrderProposalRowItemHolder),
					_ =>
					{
						return new OrderProposalRowItemHolder(_, ProposalType, Presenter)
						{
							KeyboardHandler = KeyboardHandler
						};
					}
				)
			};
		}

		public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
		{
			return new OrderProposalRowItemHolder(rowView, ProposalType, Presenter)
			{
				KeyboardHandler = KeyboardHandler
			};
		}

		/// <summary>
		/// Returns an index into the array from ProvideListRowsInfo: Divisions uses the second
		/// entry and every other type uses the first.
		/// </summary>
		public override int GetRowInfoIndex(int rowIndex)
		{
			// Divizie
			if (ProposalType == OrderProposalType.Divisions)
			{
				return 1;
			}

			return 0;
		}

		#endregion

		protected override Task HandleTabSelectedAsync()
		{
			var tabName = GetSelectedTab().Name;

			if (Enum.TryParse(tabName, out OrderProposalType proposalType))
			{
				// Runs while _proposalType still holds the previous tab's type, before it is
				// replaced below.
				Presenter.SaveCurrentProposalType();

				_proposalType = proposalType;
				// The select-all checkbox is shown only when the presenter reports the newly
				// selected type as editable.
				_selectAll.SetVisible(Presenter.IsEditableCurrentProposalType);

				return base.HandleTabSelectedAsync();
			}

			// Tabs whose names are not proposal types change nothing and skip the base tab
			// handling.
			return Task.CompletedTask;
		}

		protected override void UpdateViewProxy(IPresentationViewProxy viewProxy)
		{
			base.UpdateViewProxy(viewProxy);

			if (viewProxy is OrderProposalsViewProxy proxy)
			{
				proxy.SelectedProposals = SelectedProposals;
			}
		}

		private async void OnFilterButtonCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			// The flag is read before the first await, so OnListView_RowSelected can mute this
			// handler for just its own uncheck.
			if (sender is CheckBox filterButton && !_skipSelectAllCheckedChange)
			{
				await UIHelper.AnimationDuration();

				// A checked box selects every item in the presenter and an unchecked box clears
				// them all; the rebind then redraws the rows.
				Presenter.SetItemsSelection(filterButton.Checked);

				ListView.Rebind();
			}
		}

		private void OnListView_RowSelected(object sender, RowSelectedEventArgs e)
		{
			var rowItem = GetRowItem<OrderProposalRowItem>(e.RowIndex);

			if (rowItem != null)
			{
				if (rowItem.Selected)
				{
					// Checks select-all once the last unselected row is picked. This raises the
					// handler, which applies selection to all items again.
					if (!_selectAll.Checked && Presenter.IsAllItemsSelected())
					{
						_selectAll.Checked = true;
					}
				}
				else if (_selectAll.Checked)
				{
					// Unchecking after one row is cleared must not clear every other row, so the
					// handler is muted around this assignment.
					_skipSelectAllCheckedChange = true;
					_selectAll.Checked = false;
					_skipSelectAllCheckedChange = false;
				}
			}
		}
	}
}
