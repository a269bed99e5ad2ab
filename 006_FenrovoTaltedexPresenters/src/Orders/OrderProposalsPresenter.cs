/*
 * Shows order proposals as a multi-select list, with one tab for each proposal type the view
 * offers. Rows come from the operation service's order manager, and each row gets a customer stock
 * value from the operation task passed in through SetPerformingTask. That task must be set before
 * the view is configured or changed, because several members read its permissions. Saving takes a
 * snapshot of the current list for one proposal type. While that snapshot exists, ProvideListItems
 * reuses it for that type, and quantities on other types cannot be edited.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Orders;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Orders
{
    public sealed class OrderProposalsPresenter : ListPresenter<OrderProposalInfo, OrderProposalRowItem, IOrderProposalsView>
    {
        #region Private fields

        /// <summary>
        /// Source of the proposal rows; it is only queried in ProvideListItems.
        /// </summary>
        private readonly IOperationService _operationService;

        /// <summary>
        /// Supplies permissions, per-product customer stock and the link to the current view; it
        /// stays null until SetPerformingTask is called.
        /// </summary>
        private PerformOperationTask _operationTask;

        /// <summary>
        /// Snapshot taken by SaveCurrentProposalType; null means nothing is saved, and it is reused
        /// by ProvideListItems only for _savedProposalType.
        /// </summary>
        private BusinessObjectCollection<OrderProposalRowItem> _savedWorkProposal;
        /// <summary>
        /// OrderProposalType.None here means no type is locked, so every type counts as editable.
        /// </summary>
        private OrderProposalType _savedProposalType;

        #endregion

        #region Constructors

        public OrderProposalsPresenter(IOperationService operationService)
        {
            _operationService = operationService;
        }

        #endregion

        #region ListPresenter members

        public override void ConfigureView()
        {
            View.Title = Resources.Operations_OrderProposal;

            // Configurazione del Sorting
            View.AllowSort = true;

            // Non si chiede mai il salvataggio dei dati appena torna indietro poichè è una lista
            View.NeedsSavingConfirmation = false;

            View.SelectionMode = SelectionMode.Multiple;

            // Imposto le proprietà di ordinamento
            var sortingProperties = new List<PropertyNameInfo>
                                    {
                                        new PropertyNameInfo("Code", Resources.CommonTexts_Code),
                                        new PropertyNameInfo("Name", Resources.CommonTexts_Name),
                                        new PropertyNameInfo("FormattedDepotStock", Resources.Operations_DepotStock),
                                    };

            // Se la quantità viene gestita le metto in ordine (Main, Retail)
            if (ShouldDisplayMainQuantities)
            {
                // The quantity labels depend on both flags: if main and retail are both shown,
                // each column gets its own label, while a single shown column uses the generic
                // quantity label.
                sortingProperties.Add(new PropertyNameInfo("Quantity", ShouldDisplayRetailQuantities ? Resources.Operations_MainQuantity : Resources.Operations_Quantity));
            }
            if (ShouldDisplayRetailQuantities)
            {
                sortingProperties.Add(new PropertyNameInfo("RetailQuantity", ShouldDisplayMainQuantities ? Resources.Operations_RetailQuantity : Resources.Operations_Quantity));
            }

            // Il default è il codice
            View.SetSortingProperties(sortingProperties, OrderProposalRowItem.GetDefaultSortDescriptor());

            View.ShowSingleTab = true;
            foreach (var type in View.AvailableProposalTypes)
            {
                // The tab key is the enum name, and the caption resource key is built from it, so
                // each type needs a matching Operations_OrderProposalType_ resource.
                View.AddTab(new TabInfo(type.ToString(), Resources.ResourceManager.GetString($"Operations_OrderProposalType_{type}"), null, -1));
            }
            View.SelectTab(0);
        }

        protected override void OnUnloadData()
        {
            // Empties the snapshot before dropping it, and resets the type so the next load
            // queries the service again.
            _savedWorkProposal?.Clear();
            _savedWorkProposal = null;
            _savedProposalType = default;
            base.OnUnloadData();
        }

        protected override void OnViewChanged()
        {
            base.OnViewChanged();

            // Rebinds the task to the new view; this needs SetPerformingTask to have run first, or
            // it throws on the null task.
            _operationTask.SetCurrentView(View);
        }

        #endregion

        #region ListPresenter<OrderProposalInfo, OrderProposalRowItem, IOrderProposalsView> members

        protected override BusinessObjectConnector<OrderProposalInfo> CreateConnector()
        {
            // Connector non utilizzato poichè abbiamo bisogno di più oggetti nella chiave e non di uno solo
            throw new NotSupportedException();
        }

        #endregion

        #region Public methods

        public bool IsAllItemsSelected()
        {
            // Without this guard, All on an empty list would return true and report everything as
            // selected.
            if (Items.IsNullOrEmpty())
            {
                return false;
            }

            return Items.All(p => p.Selected);
        }

        protected override BusinessObjectCollection<OrderProposalRowItem> ProvideListItems()
        {
            // For example, after saving type A, switching to B queries the service, and switching
            // back to A returns the saved rows with their selections.
            if (_savedWorkProposal != null && View.ProposalType == _savedProposalType)
            {
                return _savedWorkProposal;
            }

            var proposals = _operationService.OrderManager.GetOrderProposals(View.CustomerID, View.DepotID, View.ProposalType, LocalSettings.Instance.HideProductsWithoutStock);
            // Customer stock is looked up once for each row, by product ID, during the load.
            var filteredProposals = CreateBusinessObjectCollection(proposals, x => new OrderProposalRowItem(x) { CustomerStock = _operationTask.GetCustomerStock(x.ID) });

            if (ShouldDisplayRetailQuantities && !ShouldDisplayMainQuantities)
            {
                // La 'quantità' viene sempre salvata in Quantity quindi copio Quantity nella RetailQuantity quando devo
                // solo retail
                foreach (var proposalItem in filteredProposals)
                {
                    // Only when retail is the sole visible quantity, so the retail column shows
                    // the stored value.
                    proposalItem.RetailQuantity = proposalItem.Quantity;
                }
            }

            return filteredProposals;
        }

        protected override async Task OnEndLoadListDataAsync()
        {
            // The base load must finish before sorting, because the sort depends on the loaded
            // list data.
            await base.OnEndLoadListDataAsync();

            // Effettuo l'ordinamento: utilizza OnListDataLoaded dunque è importante che prima venga fatto
            // e poi venga eseguito il sorting
            await ApplySortAsync();
        }

        protected override string FormatFooter(long count)
        {
            return Utilities.FormatCount(count, Resources.CommonTexts_Product, Resources.CommonTexts_ProductPlural, true);
        }

        public override bool IsDataChanged()
        {
            // Any saved snapshot or any selected row counts as a change, even if the snapshot is
            // now empty.
            return _savedWorkProposal != null || HasSelectedSomeProducts();
        }

        public override Task<bool> SaveDataAsync()
        {
            // The snapshot is taken before the base save, whatever that save returns.
            SaveCurrentProposalType();

            return base.SaveDataAsync();
        }

        public override async Task<ValidationResult> ValidateDataAsync()
        {
            // Controllo se esiste già la proposta, in caso la richiedo
            var validateResult = await base.ValidateDataAsync();
            if (validateResult.IsValid && View.DisplayOrderReplaceMessage)
            {
                var sendResult = await View.ShowYesNoQuestionAsync(Resources.Operations_OrderProposalReplaceConfirmation, null);
                // Any answer other than Yes turns a valid result into a failed one.
                validateResult.IsValid = (sendResult == ViewResult.Yes);
            }

            return validateResult;
        }

        public bool ShouldDisplayCustomerStock => _operationTask.Permissions.CanGatherCustomerStock && ApplicationContext.Current.GetSetting<StockCheckMode>("StockCheckInOperation", false).HasFlag(StockCheckMode.List);

        public bool ShouldDisplayMainQuantities => _operationTask.Permissions.ShouldDisplayMainQuantities;

        public bool ShouldDisplayRetailQuantities => _operationTask.Permissions.ShouldDisplayRetailQuantities;

        /// <summary>
        /// For example, with A saved, tab A is editable and tab B is not; with None saved, every
        /// tab is editable.
        /// </summary>
        public bool IsEditableCurrentProposalType => _savedProposalType == View.ProposalType || _savedProposalType == OrderProposalType.None;

        public bool SaveCurrentProposalType()
        {
            // Se il tipo è già stato salvato non sovrascrivo
            if (!IsEditableCurrentProposalType)
            {
                // A different type is already saved, so it is not overwritten.
                return false;
            }

            if (HasSelectedSomeProducts())
            {
                var selectedItems = new BindingList<OrderProposalRowItem>();
                // Copies every row returned by GetByFilter(null), not only the selected ones;
                // GetSelectedProposals filters by Selected later.
                foreach (var orderProposalItem in Items.GetByFilter(null))
                {
                    selectedItems.Add(orderProposalItem);
                }

                // Non ho ancora salvato una proposta oppure sto salvando di nuovo lo stesso tipo
                if (View.ProposalType == selectedItems[0].BusinessObject.ProposalType)
                {
                    // The snapshot is kept only when the first row's type matches the shown type;
                    // otherwise the code falls through and clears it.
                    _savedWorkProposal = new BusinessObjectCollection<OrderProposalRowItem>(selectedItems);
                    _savedProposalType = selectedItems[0].BusinessObject.ProposalType;
                    return true;
                }
            }

            // Salvataggio della lista vuota quindi non considero il tipo della proposta
            _savedWorkProposal = null;
            // No rows are selected or the types differ, so nothing is locked and every type
            // becomes editable again.
            _savedProposalType = OrderProposalType.None;
            return false;
        }

        private bool HasSelectedSomeProducts()
        {
            return !Items.GetByFilter(BusinessObjectBase<OrderProposalRowItem>.PropertyEquals(nameof(OrderProposalRowItem.Selected), true)).IsNullOrEmpty();
        }

        public void SetPerformingTask(PerformOperationTask operationTask)
        {
            _operationTask = operationTask;
            // Binds the task to the current view at once, so later customer stock lookups and
            // permission reads use it.
            _operationTask.SetCurrentView(View);
        }

        public bool CanEditQuantity(OrderProposalRowItem orderProposalItem, bool isRetail)
        {
            if (!IsEditableCurrentProposalType)
            {
                return false;
            }

            // Rows whose own type is None are never editable, whatever the permissions say.
            if (orderProposalItem.BusinessObject.ProposalType == OrderProposalType.None)
            {
                return false;
            }

            return isRetail ? _operationTask.Permissions.CanEditRetailQuantities : _operationTask.Permissions.CanEditMainQuantities;
        }

        public void SetItemsSelection(bool selectAll)
        {
            // Only rows whose state differs are updated, which avoids redundant per-row
            // notifications.
            foreach (var i in Items.Where(i => i.Selected != selectAll))
            {
                i.UpdateSelection(selectAll);
            }
        }

        public IList<OrderProposalRowItem> GetSelectedProposals()
        {
            // Returns null when nothing is saved, and reads only the snapshot, so selections made
            // after the last save are not included.
            return _savedWorkProposal?.GetByFilter(BusinessObjectBase<OrderProposalRowItem>.PropertyEquals(nameof(OrderProposalRowItem.Selected), true)).ToList();
        }

        #endregion
    }
}
