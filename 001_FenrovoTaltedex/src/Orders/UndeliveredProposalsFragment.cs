/*
 * Shows undelivered proposals as a multi-select card list with a "select all" check box in the
 * header, and reads the customer, depot and message flag from the fragment arguments. The check
 * box and the row selection are kept in step. Toggling the box sets every item's selection through
 * the presenter and rebinds the list. Selecting or deselecting rows updates the box, and a flag
 * stops the box handler from running when a deselection clears it. Handlers attached in
 * InitializeWidgets are detached in OnDestroyView.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Presenters.Orders;

namespace Fenrovo.Taltedex.Orders
{
    public class UndeliveredProposalsFragment
        : ListFragment<UndeliveredProposalsPresenter>
        , IUndeliveredProposalsView
    {
        public int CustomerID { get; set; }
        public int DepotID { get; set; }
        public bool DisplayOrderReplaceMessage { get; set; }

        protected override void InitializeFromArguments(Android.OS.Bundle args)
        {
            // Missing keys fall back to 0 and false, so absent arguments leave both IDs at zero.
            CustomerID = args.GetInt("CustomerID", 0);
            DepotID = args.GetInt("DepotID", 0);
            DisplayOrderReplaceMessage = args.GetBoolean("DisplayOrderReplaceMessage", false);
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);

            CloseButtonDefaultViewResult = ViewResult.Cancel;
            SelectionMode = Fenrovo.CompactFramework.Presentation.SelectionMode.Multiple;
            ListView.HeaderVisible = true;
            ListView.SetHeaderLayoutId(Resource.Layout.undeliveredproposallistheaderview, true);
            ListView.ConfigureCardsStyle();
            ListView.RowSelected += OnListView_RowSelected;
            // The check box comes from the header layout set just above, and the handler attached
            // here is removed again in OnDestroyView.
            _selectAll = ListView.Header.FindViewById<CheckBox>(Resource.Id.SelectAll);
            _selectAll.CheckedChange += OnFilterButtonCheckedChange;
        }

        public override void OnDestroyView()
        {
            ListView.RowSelected -= OnListView_RowSelected;
            // _selectAll is only assigned in InitializeWidgets, so this check skips detaching when
            // it was never set.
            if (_selectAll != null)
            {
                _selectAll.CheckedChange -= OnFilterButtonCheckedChange;
                DisposeHelper.DisposeAndNullify(ref _selectAll);
            }
            base.OnDestroyView();
        }

        #region Row Item Holders

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new TabularDataRowInfo[]
            {
                new TabularDataRowInfo(Resource.Layout.undeliveredproposalrowitemview, typeof(UndeliveredProposalRowItemHolder), null)
            };
        }

        public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
        {
            return new UndeliveredProposalRowItemHolder(rowView, Presenter)
            {
                KeyboardHandler = KeyboardHandler
            };
        }

        #endregion

        #region Select All handling

        private CheckBox _selectAll;
        private bool _skipSelectAllCheckedChange;

        /// <summary>
        /// The skip flag is read synchronously before the await, so the row handler can set and
        /// reset it around a single assignment. After the animation delay, the presenter changes
        /// every item's selection and Rebind redraws the rows.
        /// </summary>
        private async void OnFilterButtonCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            CheckBox filterButton = sender as CheckBox;
            if (filterButton != null && !_skipSelectAllCheckedChange)
            {
                //wait until the CheckedChange animation completes
                await UIHelper.AnimationDuration();
                Presenter.SetItemsSelection(filterButton.Checked);
                ListView.Rebind();
            }
        }

        private void OnListView_RowSelected(object sender, RowSelectedEventArgs e)
        {
            // No row item at that index means there is nothing to sync.
            var rowItem = GetRowItem<UndeliveredProposalRowItem>(e.RowIndex);
            if (rowItem != null)
            {
                if (rowItem.Selected)
                {
                    // If this selection completes the set, checking the box fires
                    // OnFilterButtonCheckedChange, which selects all items again; they are already
                    // selected, so nothing changes.
                    if (!_selectAll.Checked)
                    {
                        if (Presenter.IsAllItemsSelected())
                        {
                            _selectAll.Checked = true;
                        }
                    }
                }
                else
                {
                    if (_selectAll.Checked)
                    {
                        // Without the flag, unchecking the box would deselect every item even
                        // though only this one row was deselected.
                        _skipSelectAllCheckedChange = true;
                        _selectAll.Checked = false;
                        _skipSelectAllCheckedChange = false;
                    }
                }
            }
        }

        #endregion

    }
}
