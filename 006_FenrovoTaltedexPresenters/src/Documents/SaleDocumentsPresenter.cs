/*
 * Asks the operation service for sale documents using the view's type, employee, customer and
 * order, and wraps each one in a SaleDocumentRowItem. The synchronous ProvideListItems blocks on
 * the async version, so both paths set _documentsRetrieved. OnEndLoadListDataAsync reads that flag
 * after loading and shows a warning. The footer adds the count to the sum of the row totals.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Documents
{
    /// <summary>
    /// Read-only list of the sale documents the server gives for the view's document type and its
    /// employee, customer and order filters (a null filter is left out of the request).
    /// </summary>
    public class SaleDocumentsPresenter : ListPresenter<SaleDocument, SaleDocumentRowItem, ISaleDocumentsView>
    {
        private readonly IOperationService _operationService;

        /// <summary>
        /// False when the last request to the server failed.
        /// </summary>
        private bool _documentsRetrieved;

        public SaleDocumentsPresenter(IOperationService operationService)
        {
            _operationService = operationService;
        }

        public override void ConfigureView()
        {
            // With an order filter the title uses the order-delivery text; without one it uses the
            // plural document text.
            View.Title = View.OrderID != null ? Resources.Orders_DeliveredInfo : Resources.CommonTexts_DocumentPlural;
            View.Subtitle = View.SelectedCustomer?.Name;
            View.NeedsSavingConfirmation = false;
            View.DelayLoad = false;
        }

        protected override async Task<BusinessObjectCollection<SaleDocumentRowItem>> ProvideListItemsAsync()
        {
            var documents = await _operationService.GetSaleDocumentsAsync(View.SaleDocumentType, View.EmployeeID, View.CustomerID, View.OrderID);
            // Only a null result counts as a failure. An empty list still counts as retrieved and
            // gives no warning. The flag has to be set here, before returning, because it is read
            // later in OnEndLoadListDataAsync.
            _documentsRetrieved = documents != null;
            return CreateBusinessObjectCollection(documents, document => new SaleDocumentRowItem(document));
        }

        protected override BusinessObjectCollection<SaleDocumentRowItem> ProvideListItems()
        {
            // Blocks the calling thread until the server request and the row building have
            // finished.
            return ProvideListItemsAsync().GetAwaiter().GetResult();
        }

        protected override async Task OnEndLoadListDataAsync()
        {
            await base.OnEndLoadListDataAsync();

            // The check runs after the base end-of-load work, so the warning comes on top of
            // whatever list the load produced.
            if (!_documentsRetrieved)
                await View.ShowWarningAsync(Resources.CommonTexts_CouldNotRetrieveInformation);
        }

        protected override string FormatFooter(long count)
        {
            // A row with no total counts as zero, and a null Items list gives a total of zero. For
            // example, totals 100, null and 50.5 sum to 150.5.
            var totalValue = Items?.Sum(item => item.TotalValue ?? 0) ?? 0;
            return Utilities.FormatCount(count, Resources.CommonTexts_Document, Resources.CommonTexts_DocumentPlural) + "\n"
                   + Utilities.FormatLabelText(Resources.CommonTexts_TotalValue) + Utilities.FormatCurrencyValue(totalValue);
        }
    }
}
