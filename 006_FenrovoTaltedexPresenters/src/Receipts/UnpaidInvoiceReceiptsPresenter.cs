/*
 * Shows the receipts of one unpaid invoice as a list. ProvideListItems builds the list from
 * whatever SetUnpaidInvoiceReceipts last stored, wrapping each receipt in a row item together with
 * the view's selected customer. FormatFooter then sums the loaded rows' values under the receipt
 * count.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Receipts;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Receipts
{
    /// <summary>
    /// Read-only list of the receipts of one unpaid invoice. The caller hands the receipts over
    /// through SetUnpaidInvoiceReceipts before the view is shown.
    /// </summary>
    public class UnpaidInvoiceReceiptsPresenter : ListPresenter<UnpaidInvoiceReceipt, UnpaidInvoiceReceiptRowItem, IUnpaidInvoiceReceiptsView>
    {
        private List<UnpaidInvoiceReceipt> _unpaidInvoiceReceipts;

        public void SetUnpaidInvoiceReceipts(List<UnpaidInvoiceReceipt> unpaidInvoiceReceipts)
        {
            // Only the reference is stored. ProvideListItems reads whatever list is held when it
            // runs, so this call has to come before the list loads.
            _unpaidInvoiceReceipts = unpaidInvoiceReceipts;
        }

        public override void ConfigureView()
        {
            View.Title = Resources.CommonTexts_ReceiptPlural;
            // Null when no customer is selected, which leaves the subtitle empty.
            View.Subtitle = View.SelectedCustomer?.Name;
            View.NeedsSavingConfirmation = false;
            View.DelayLoad = false;
        }

        protected override BusinessObjectCollection<UnpaidInvoiceReceiptRowItem> ProvideListItems()
        {
            // The customer is read once here and shared by every row. With no selected customer,
            // each row gets null.
            var customer = View.SelectedCustomer?.BusinessObject;
            return CreateBusinessObjectCollection(_unpaidInvoiceReceipts,
                receipt => new UnpaidInvoiceReceiptRowItem(receipt, customer));
        }

        protected override string FormatFooter(long count)
        {
            // Sums Value over the loaded rows. When Items is null, the total falls back to 0, so
            // the footer still shows a zero total.
            var totalValue = Items?.Sum(item => item.Value) ?? 0;
            return Utilities.FormatCount(count, Resources.CommonTexts_Receipt, Resources.CommonTexts_ReceiptPlural) + "\n"
                   + Utilities.FormatLabelText(Resources.CommonTexts_TotalValue) + Utilities.FormatCurrencyValue(totalValue);
        }
    }
}
