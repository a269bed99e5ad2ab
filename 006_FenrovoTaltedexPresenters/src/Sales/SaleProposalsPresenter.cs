/*
 * Shows a customer's sale proposal products for one depot, with one tab per proposal type, where
 * the user selects products and may edit quantities. Rows come from the operation service's sale
 * manager, and each row is given its customer stock by the performing operation task. That task
 * must be supplied through SetPerformingTask before the view changes or data loads.
 * SaveCurrentProposalType can keep the current rows in memory for one proposal type. While kept,
 * reloading that type returns the kept rows, other types become read-only, and
 * GetSelectedProposals reads from them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Reports;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Sales
{
    public sealed class SaleProposalsPresenter : ListPresenter<SaleProposalInfo, SaleProposalRowItem, ISaleProposalsView>
    {
        private readonly IOperationService _operationService;
        private PerformOperationTask _operationTask;
        /// <summary>
        /// Snapshot of all rows of the kept proposal type, or null when nothing is kept.
        /// </summary>
        private BusinessObjectCollection<SaleProposalRowItem> _savedWorkProposal;
        /// <summary>
        /// Zero marks that no proposal type is kept.
        /// </summary>
        private SaleProposalType _savedProposalType;

        // Constructors
        public SaleProposalsPresenter(IOperationService operationService)
        {
            _operationService = operationService;
        }

        #region Overrides

        public override void ConfigureView()
        {
            View.Title = Resources.Operations_SaleProposal;
            View.AllowSort = true;
            View.NeedsSavingConfirmation = false;
            View.SelectionMode = SelectionMode.Multiple;

            var propertiesInfo = new List<PropertyNameInfo>
            {
                new PropertyNameInfo("Code", Resources.CommonTexts_Code),
                new PropertyNameInfo("Name", Resources.CommonTexts_Name),
                new PropertyNameInfo("FormattedVanStock", Resources.Operations_VanStock)
            };
            // The quantity sort column exists only when main quantities are shown. Its caption
            // changes when retail quantities are shown too.
            if (ShouldDisplayMainQuantities)
                propertiesInfo.Add(new PropertyNameInfo("Quantity", ShouldDisplayRetailQuantities ? Resources.Operations_MainQuantity : Resources.Operations_Quantity));
            View.SetSortingProperties(propertiesInfo, SaleProposalRowItem.GetDefaultSortDescriptor());

            View.ShowSingleTab = true;
            foreach (var proposalType in View.AvailableProposalTypes)
            {
                // The tab key is the enum name. The caption resource key joins a fixed prefix and
                // that name with an underscore.
                View.AddTab(new TabInfo(
                    proposalType.ToString(),
                    Resources.ResourceManager.GetString(string.Format("{0}_{1}", "Operations_SaleProposalType", proposalType))));
            }
            View.SelectTab(0);
        }

        protected override void OnUnloadData()
        {
            _savedWorkProposal?.Clear();
            _savedWorkProposal = null;
            // Resetting to zero makes every proposal type editable again.
            _savedProposalType = 0;
            base.OnUnloadData();
        }

        protected override void OnViewChanged()
        {
            base.OnViewChanged();
            // Keeps the task bound to the current view, so SetPerformingTask must have run first.
            _operationTask.SetCurrentView(View);
        }

        protected override BusinessObjectConnector<SaleProposalInfo> CreateConnector()
        {
            // Rows are built in ProvideListItems instead, so any call for a connector throws.
            throw new NotSupportedException();
        }

        protected override BusinessObjectCollection<SaleProposalRowItem> ProvideListItems()
        {
            // Returning the kept collection as is keeps selections and edited quantities when the
            // user comes back to the same tab.
            if (_savedWorkProposal != null && View.ProposalType == _savedProposalType)
                return _savedWorkProposal;
            
            // Otherwise the proposals are queried fresh, and products without stock are hidden
            // when the local setting asks for it. Each row gets customer stock from the task.
            return CreateBusinessObjectCollection(
                _operationService.SaleManager.GetSaleProposals(View.CustomerID, View.DepotID, View.ProposalType, LocalSettings.Instance.HideProductsWithoutStock),
                x => new SaleProposalRowItem(x) { CustomerStock = _operationTask.GetCustomerStock(x.ID) });
        }

        protected override async Task OnEndLoadListDataAsync()
        {
            await base.OnEndLoadListDataAsync().ConfigureAwait(false);
            // Sorting after the base load applies the current sort to the freshly loaded rows.
            await ApplySortAsync().ConfigureAwait(false);
        }

        protected override string FormatFooter(long count)
        {
            return Utilities.FormatCount(count, Resources.CommonTexts_Product, Resources.CommonTexts_ProductPlural, true);
        }

        public override bool IsDataChanged()
        {
            // Data counts as changed while a snapshot is kept, even if no current row is selected.
            return _savedWorkProposal != null || HasSelectedSomeProducts();
        }

        public override Task<bool> SaveDataAsync()
        {
            // Snapshots the current tab before the base save runs.
            SaveCurrentProposalType();
            return base.SaveDataAsync();
        }

        public async override Task<ValidationResult> ValidateDataAsync()
        {
            var validationResult = await base.ValidateDataAsync().ConfigureAwait(false);

            // The replace question is asked only after base validation passes and only when the
            // view asks for it. A No answer marks the result invalid.
            if (validationResult.IsValid)
            {
                if (View.DisplaySaleReplaceMessage)
                {
                    var replaceQuestion = await View.ShowYesNoQuestionAsync(Resources.Operations_SaleProposalReplaceConfirmation).ConfigureAwait(false);
                    validationResult.IsValid = replaceQuestion == ViewResult.Yes;
                }
            }

            return validationResult;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Needs both the gather permission and the List flag in the StockCheckInOperation setting.
        /// </summary>
        public bool ShouldDisplayCustomerStock => _operationTask.Permissions.CanGatherCustomerStock && ApplicationContext.Current.GetSetting<StockCheckMode>("StockCheckInOperation", false).HasFlag(StockCheckMode.List);
        public bool ShouldDisplayMainQuantities => _operationTask.Permissions.ShouldDisplayMainQuantities;
        public bool ShouldDisplayRetailQuantities => _operationTask.Permissions.ShouldDisplayRetailQuantities;
        /// <summary>
        /// Editable when nothing is kept or the view shows the kept type.
        /// </summary>
        public bool IsEditableCurrentProposalType => _savedProposalType == View.ProposalType || _savedProposalType == 0;
        
        #endregion

        public void SetPerformingTask(PerformOperationTask operationTask)
        {
            _operationTask = operationTask;
            _operationTask.SetCurrentView(View);
        }

        public bool IsAllItemsSelected()
        {
            // Returns false for a null or empty list.
            return !Items.IsNullOrEmpty() && Items.All(p => p.Selected);
        }

        public bool CanEditQuantity(SaleProposalRowItem saleProposalItem, bool isRetail)
        {
            if (IsEditableCurrentProposalType)
            {
                return isRetail ? _operationTask.Permissions.CanEditRetailQuantities : _operationTask.Permissions.CanEditMainQuantities;
            }
            return false;
        }

        public void SetItemsSelection(bool selectAll)
        {
            // Only rows whose selection differs from the target are updated.
            foreach (var saleProposalItem in Items.Where(i => i.Selected != selectAll))
                saleProposalItem.UpdateSelection(selectAll);
        }

        public bool SaveCurrentProposalType()
        {
            if (!IsEditableCurrentProposalType)
                return false;
            
            // Without any selected row, the code falls through and the snapshot is cleared.
            if (HasSelectedSomeProducts())
            {
                var viewProposals = new BindingList<SaleProposalRowItem>();
                // A null filter is passed to take every row into the snapshot, selected or not.
                foreach (SaleProposalRowItem item in Items.GetByFilter((IFilterSpecification<SaleProposalRowItem>)null))
                    viewProposals.Add(item);
                
                // The first row's proposal type must match the view's type before the snapshot is
                // kept.
                if (View.ProposalType == viewProposals[0].BusinessObject.ProposalType)
                {
                    _savedWorkProposal = new BusinessObjectCollection<SaleProposalRowItem>(viewProposals);
                    _savedProposalType = viewProposals[0].BusinessObject.ProposalType;
                    return true;
                }
            }
            
            // Reached when nothing is selected or the types differ, so any earlier snapshot is
            // dropped.
            _savedWorkProposal = null;
            _savedProposalType = 0;
            return false;
        }

        public IList<SaleProposalRowItem> GetSelectedProposals()
        {
            // Reads the kept snapshot, not the rows on screen, and returns null when nothing is
            // kept.
            return _savedWorkProposal?.GetByFilter(BusinessObjectBase<SaleProposalRowItem>.PropertyEquals(nameof(SaleProposalRowItem.Selected), true)).ToList();
        }
        
        private bool HasSelectedSomeProducts()
        {
            return !Items.GetByFilter(BusinessObjectBase<SaleProposalRowItem>.PropertyEquals(nameof(SaleProposalRowItem.Selected), true)).IsNullOrEmpty();
        }
    }
}
