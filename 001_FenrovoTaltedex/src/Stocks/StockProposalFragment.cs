/*
 * Lists proposed product stock as multi-select cards, with a select-all checkbox in the list
 * header. Selecting a row hands its item to the presenter. Toggling the checkbox waits the
 * animation delay, passes the checked state to the presenter's SetItemsSelection, then rebinds the
 * list so the rows show the result. Both handlers are detached in OnDestroyView.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Presenters.Stocks;

namespace Fenrovo.Taltedex.Stocks
{
    public class StockProposalFragment : ListFragment<StockProposalPresenter>, IStockProposalView
    {
        private CheckBox _selectAll;

        /// <summary>
        /// Deliberately empty: this fragment takes no arguments.
        /// </summary>
        protected override void InitializeFromArguments(Bundle args)
        {
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);
            ListView.HasDividers = false;
            ListView.SelectionMode = SelectionMode.Multiple;
            ListView.SetListBackground(Resource.Color.Gray_200);
            ListView.HeaderVisible = true;
            ListView.SetHeaderLayoutId(Resource.Layout.StockProposalFragment_Header, true);
            ListView.ConfigureCardsStyle();
            ListView.RowSelected += OnListViewRowSelected;
            // The header layout is set above, so ListView.Header can be searched here.
            _selectAll = ListView.Header.FindViewById<CheckBox>(Resource.Id.buttonSelectAll);
            _selectAll.CheckedChange += OnFilterButtonCheckedChange;
        }

        public override void OnDestroyView()
        {
            if (_selectAll != null)
            {
                _selectAll.CheckedChange -= OnFilterButtonCheckedChange;
                DisposeHelper.DisposeAndNullify(ref _selectAll);
            }

            ListView.RowSelected -= OnListViewRowSelected;
            base.OnDestroyView();
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new[]
            {
                new TabularDataRowInfo(Resource.Layout.Editable_EmployeeProductStockRowItem, typeof(ProposedEmployeeProductStockRowItemHolder), 
                                            itemView =>
                {
                    // The factory runs per row holder and reads Presenter and KeyboardHandler at
                    // that moment, so each holder gets the current values.
                    return new ProposedEmployeeProductStockRowItemHolder(itemView, Presenter)
                    {
                        KeyboardHandler = KeyboardHandler
                    };
                }),
            };
        }

        private void OnListViewRowSelected(object sender, RowSelectedEventArgs e)
        {
            // Rows whose item is not an EmployeeProductStockRowItem are ignored.
            if (ListView.GetItem(e.RowIndex) is EmployeeProductStockRowItem item)
            {
                Presenter.UpdateProductSelection(item);
            }
        }

        private async void OnFilterButtonCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (sender is CheckBox filterButton)
            {
                await UIHelper.AnimationDuration();
                Presenter.SetItemsSelection(filterButton.Checked);
                // Rebinding after the presenter update makes the visible rows reflect the new
                // selection.
                ListView.Rebind();
            }
        }
    }
}
