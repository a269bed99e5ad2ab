/*
 * Shows sale proposals as a multi-select card list with one tab per proposal type and a select-all
 * checkbox in the list header. The selected tab's name is parsed as SaleProposalType to set
 * ProposalType, and switching tabs first asks the presenter to save the current type. When data is
 * unloaded, the presenter's selected proposals are captured into SelectedProposals.
 * UpdateViewProxy then copies them to the view proxy so they go back to the caller. Rows are
 * SaleProposalRowItemHolder instances sharing the fragment's presenter and keyboard handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.OS;
using Android.Views;
using Android.Widget;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Sales;

namespace Fenrovo.Taltedex.Sales
{
    #region Classes

    public class SaleProposalsFragment : TabListFragment<SaleProposalsPresenter>, ISaleProposalsView
    {
        #region Constructors

        public SaleProposalsFragment() { }

        #endregion

        #region Fields

        private CheckBox _selectAll;
        private SaleProposalType _proposalType;

        /// <summary>
        /// Set around the code that unchecks the select-all box, so its CheckedChange handler does
        /// not clear every selection.
        /// </summary>
        private Boolean _skipSelectAllCheckedChange;

        #endregion

        #region Properties

        public List<SaleProposalType> AvailableProposalTypes { get; set; }

        public Int32 CustomerID { get; set; }

        public Int32 DepotID { get; set; }

        public Boolean DisplaySaleReplaceMessage { get; set; }

        public SaleProposalType ProposalType => _proposalType;

        public IList<SaleProposalRowItem> SelectedProposals { get; internal set; }

        #endregion

        #region Event Handlers - Me

        /// <summary>
        /// Reads the bundle built by SaleProposalsActivity. Absent ids fall back to 0, an absent
        /// flag to false, and an absent type array leaves AvailableProposalTypes null.
        /// </summary>
        protected override void InitializeFromArguments(Bundle args)
        {
            AvailableProposalTypes = args.GetByteArray(nameof(AvailableProposalTypes))
                ?.Cast<SaleProposalType>().ToList();

            CustomerID = args.GetInt(nameof(CustomerID), 0);
            DepotID = args.GetInt(nameof(DepotID), 0);

            DisplaySaleReplaceMessage = args.GetBoolean(nameof(DisplaySaleReplaceMessage), false);
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);

            base.CloseButtonDefaultViewResult = ViewResult.OK;

            SelectionMode = SelectionMode.Multiple;

            ListView.HeaderVisible = true;
            ListView.SetHeaderLayoutId(Resource.Layout.SealedProposalTypesHeader);
            ListView.ConfigureCardsStyle();

            ListView.RowSelected += OnListView_RowSelected;

            _selectAll = ListView.Header.FindViewById<CheckBox>(Resource.Id.CheckBox);
            _selectAll.CheckedChange += OnFilterButtonCheckedChange;
        }

        protected override void OnConfigureView()
        {
            base.OnConfigureView();

            // A tab name that does not parse as a SaleProposalType leaves the previous type in
            // place.
            if (Enum.TryParse(GetSelectedTab().Name, out SaleProposalType proposalType))
                _proposalType = proposalType;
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

        /// <summary>
        /// The selection is read from the presenter before the base unload runs; UpdateViewProxy
        /// later hands it to the proxy.
        /// </summary>
        protected override void OnUnloadData()
        {
            SelectedProposals = Presenter.GetSelectedProposals();

            base.OnUnloadData();
        }

        #endregion

        #region Methods - Me

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo() => 
            new [] { new TabularDataRowInfo(Resource.Layout.SaleProposalRowItem_List, typeof(SaleProposalRowItemHolder)) };

        public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView) => 
            new SaleProposalRowItemHolder(rowView, Presenter) { KeyboardHandler = KeyboardHandler };

        /// <summary>
        /// SaveCurrentProposalType runs before _proposalType changes, while ProposalType still
        /// reports the tab being left. The select-all box is shown only for editable types. An
        /// unparsable tab name changes nothing and returns a completed task.
        /// </summary>
        protected override Task HandleTabSelectedAsync()
        {
            if (Enum.TryParse(GetSelectedTab().Name, out SaleProposalType proposalType))
            {
                Presenter.SaveCurrentProposalType();
                _proposalType = proposalType;

                _selectAll.SetVisible(Presenter.IsEditableCurrentProposalType, true);

                return base.HandleTabSelectedAsync();
            }

            return Task.CompletedTask;
        }

        protected override void UpdateViewProxy(IPresentationViewProxy viewProxy)
        {
            base.UpdateViewProxy(viewProxy);

            if (viewProxy is SaleProposalsViewProxy proposalViewProxy)
            {
                proposalViewProxy.SelectedProposals = SelectedProposals;
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// The skip flag is checked before the await, so the flag that OnListView_RowSelected sets
        /// and clears synchronously is still seen. After the animation delay every item is selected
        /// or cleared, and the list is rebound to show it.
        /// </summary>
        private async void OnFilterButtonCheckedChange(object sender, CheckBox.CheckedChangeEventArgs e)
        {
            if (sender is CheckBox filterButton && !_skipSelectAllCheckedChange)
            {
                await UIHelper.AnimationDuration();
                Presenter.SetItemsSelection(filterButton.Checked);
                ListView.Rebind();
            }
        }

        /// <summary>
        /// Keeps the select-all box in step with single-row changes. Selecting the last unselected
        /// row checks the box, which runs the select-all handler and selects all items again.
        /// Deselecting a row while the box is checked unchecks it under the skip flag, so only that
        /// row loses its selection.
        /// </summary>
        private void OnListView_RowSelected(object sender, RowSelectedEventArgs e)
        {
            var item = GetRowItem<SaleProposalRowItem>(e.RowIndex);
            if (item != null)
            {
                if (item.Selected)
                {
                    if (!_selectAll.Checked && Presenter.IsAllItemsSelected())
                        _selectAll.Checked = true;
                }
                else
                {
                    if (_selectAll.Checked)
                    {
                        _skipSelectAllCheckedChange = true;
                        _selectAll.Checked = false;
                        _skipSelectAllCheckedChange = false;
                    }
                }

            }
        }

        #endregion
    }
    #endregion
}
