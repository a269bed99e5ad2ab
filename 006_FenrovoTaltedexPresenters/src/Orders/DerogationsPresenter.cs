/*
 * Lists derogation requests as row items, either for the selected customer or all of them, sorted
 * newest request first and narrowed by the selected category tab. Opening a row shows a read-only
 * edit view. If that view returns its derogation in the UpdatedImmediate state, the changes are
 * accepted, the row takes the new object and its ID is recorded. The CheckStatus action is visible
 * only while some listed item is Pending. It asks the operation service about each pending item
 * and swaps in any object whose status changed. UpdatedDerogationIDs reports the recorded IDs, and
 * the list is cleared each time view data finishes loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Properties;
using Texts = Fenrovo.Taltedex.Presenters.Properties.Resources;

namespace Fenrovo.Taltedex.Presenters.Orders
{
    using Derogation = Business.Model.Orders.Derogation;

    public class DerogationsPresenter : DocumentsPresenter<Derogation, DerogationRowItem, IDerogationsView>
    {
        private readonly IOperationService _operationService;
        private const string NavigationActionCheckStatus = "CheckStatus";
        /// <summary>
        /// IDs of derogations whose row object was replaced since the last load. AddUnique keeps
        /// each ID once, even if a derogation is updated by both the detail view and a status
        /// check.
        /// </summary>
        private readonly List<Int32> _updatedDerogationIDs = new List<Int32>();

        public DerogationsPresenter(IOperationService operationService)
        {
            _operationService = operationService;
        }

        public override void ConfigureView()
        {
            View.Title = Texts.Orders_DerogationRequests;
            // The action starts hidden. Its visibility is set later from whether any pending items
            // exist, both after loading and after each status check.
            View.AddNavigationActions(new[] { new NavigationAction(NavigationActionCheckStatus, null, imageName: "ActionSyncOnline") { Visible = false, AlwaysShown = true } });
            AddDocumentsCategories();
        }

        protected override bool HasHistoryCategory => false;

        protected override Task OnEndLoadViewDataAsync()
        {
            // Clearing here means UpdatedDerogationIDs only reports replacements made after the
            // most recent load.
            _updatedDerogationIDs.Clear();
            View.SelectTab(DocumentsCategory.Today.ToString());
            // The filter runs over Items, so this reflects the freshly loaded list.
            View.GetNavigationAction(NavigationActionCheckStatus).Visible = GetPendingDerogations().Any();

            return Task.CompletedTask;
        }

        protected override BusinessObjectCollection<DerogationRowItem> ProvideListItems()
        {
            Int32? customerID = View.SelectedCustomer?.ID;
            // With no selected customer, SelectedCustomer is null, so customerID is null and every
            // derogation is listed.
            List<Derogation> derogationsList = customerID != null ? Derogation.GetByCustomerID(customerID.Value) : Derogation.GetAll();

            BusinessObjectCollection<DerogationRowItem> items = CreateBusinessObjectCollection(derogationsList, d => new DerogationRowItem(d));
            // Sorting descending on the formatted request time puts the most recent request at the
            // top.
            items.ApplySort(new PropertySortDescriptor(nameof(DerogationRowItem.FormattedRequestDateTime), SortDirection.Descending));

            return items;
        }

        protected override void ApplyFilterCore()
        {
            base.ApplyFilterCore();

            // No category shows nothing (as in the orders list); Today keeps only requests dated
            // today and any other category (All) clears the filter.
            if (View.SelectedCategory == DocumentsCategory.None)
                Items.ApplyFilter(BusinessObject<DerogationRowItem>.NoMatchingFilter);
            else
            {
                // Passing null removes any category filter, so every loaded item is shown for
                // categories other than None and Today.
                Items.ApplyFilter(View.SelectedCategory == DocumentsCategory.Today 
                    ? BusinessObjectBase<DerogationRowItem>.PropertyEquals("RequestDateWithoutTime", DateTime.Today) 
                    : null);
            }
        }

        protected override String FormatFooter(Int64 count)
        {
            return Business.Common.Utilities.FormatCount(count, Texts.CommonTexts_Request, Texts.CommonTexts_RequestPlural, true);
        }

        protected override async Task OnShowDocumentAsync(DerogationRowItem documentItem)
        {
            using (IEditDerogationView derogationView = GetView<IEditDerogationView>())
            {
                // With AllowUpdate false, EditDerogationPresenter hides the send button, shows the
                // date and status, and offers its own CheckStatus action for pending derogations.
                derogationView.AllowUpdate = false;
                derogationView.Derogation = documentItem.BusinessObject;
                await View.DisplayPresentationViewAsync(derogationView);

                // The edit presenter works on a deep clone, so the row keeps its original object
                // unless it is replaced below.
                var updatedDerogation = ((EditDerogationPresenter)derogationView.Presenter).EditedDerogation;
                // Only the UpdatedImmediate state is taken over. In any other state the row and
                // the ID list stay untouched.
                if (updatedDerogation.State == ObjectState.UpdatedImmediate)
                {
                    updatedDerogation.AcceptChanges();
                    _updatedDerogationIDs.AddUnique(updatedDerogation.ID);
                    documentItem.BusinessObject = updatedDerogation;
                }
            }
        }

        public override async Task PerformActionAsync(NavigationAction action)
        {
            switch (action.Name)
            {
                case NavigationActionCheckStatus:
                {
                    View.ShowOverlayView(Texts.Orders_CheckingDerogation);
                    try
                    {
                        // Checks are awaited one at a time. If one throws, the loop stops, items
                        // already replaced stay replaced, and the finally block still hides the
                        // overlay.
                        foreach (var derogationItem in GetPendingDerogations())
                        {
                            Derogation updatedDerogation = await _operationService.CheckDerogationStatusAsync(derogationItem.BusinessObject);
                            // Only a status difference counts. A returned object with the same
                            // status is discarded, even if its other fields differ.
                            if (derogationItem.BusinessObject.DerogationStatus != updatedDerogation.DerogationStatus)
                            {
                                derogationItem.BusinessObject = updatedDerogation;
                                _updatedDerogationIDs.AddUnique(updatedDerogation.ID);
                            }
                        }
                    }
                    finally
                    {
                        await View.HideOverlayViewAsync();

                        // Recomputed after items may have left Pending, so the action disappears
                        // once no pending item remains.
                        View.GetNavigationAction(NavigationActionCheckStatus).Visible = GetPendingDerogations().Any();
                    }
                    break;
                }

                default:
                    await base.PerformActionAsync(action);
                    break;
            }
        }

        /// <summary>
        /// Returns a new array, so callers cannot change the presenter's internal list.
        /// </summary>
        public Int32[] UpdatedDerogationIDs => _updatedDerogationIDs.ToArray();

        private IEnumerable<DerogationRowItem> GetPendingDerogations()
        {
            return Items.GetByFilter(new ExpressionFilterSpecification<DerogationRowItem>(x => x.BusinessObject.DerogationStatus == Business.Model.DerogationStatus.Pending));
        }
    }
}
