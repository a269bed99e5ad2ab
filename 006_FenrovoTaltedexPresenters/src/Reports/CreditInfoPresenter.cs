/*
 * Builds a detail screen of credit figures. The current employee's block is always loaded, and
 * when the view has a selected customer a second block for that customer follows it. In that case
 * each block gets its own collapsible separator. LoadCreditInfo fills one block from an
 * ICreditInfo: it takes most amounts from the credit controller service and shows the receipts,
 * sales and orders rows only when the authorization service allows them. Two kinds of row are
 * links that carry the ShowDocumentsView command plus a data member string. ShowDocumentsViewAsync
 * switches on that string to open unpaid invoices or proforma documents, scoped either to the
 * selected customer or to the current employee.
 */
using System;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.Taltedex.Presenters.Receipts;

namespace Fenrovo.Taltedex.Presenters.Reports
{
    public class CreditInfoPresenter : DetailPresenter<ICreditInfoView>
    {
        private readonly IAuthorizationService _authorizationService;
        /// <summary>
        /// Supplies every computed amount in a block except the credit limit and the proforma
        /// total, which come straight from the ICreditInfo.
        /// </summary>
        private readonly ICreditControllerService _creditControllerService;

        // Properties
        private EmployeeCreditInfo _employeeCreditInfo;

        // Métodos
        public CreditInfoPresenter(ICreditControllerService creditControllerService, IAuthorizationService authorizationService)
        {
            _creditControllerService = creditControllerService;
            _authorizationService = authorizationService;
        }
        
        // Commands
        private const string ShowDocumentsCommand = "ShowDocumentsView";

        // Values
        private const string UnpaidInvoicesItem = "UnpaidInvoices";
        /// <summary>
        /// The "C" values mark links in the customer block. LoadCreditInfo picks them when a
        /// customer ID is passed, and ShowDocumentsViewAsync uses them to scope the opened view to
        /// the selected customer.
        /// </summary>
        private const string CUnpaidInvoicesItem = "CUnpaidInvoices";
        private const string ProformaInvoicesItem = "ProformaInvoices";
        private const string CProformaInvoicesItem = "CProformaInvoices";

        public override void ConfigureView()
        {
            View.Title = Resources.NavigationItem_CreditInfo;

            // The string parameter is the DataMember of the link item that was tapped. Links only
            // name ShowDocumentsCommand, so the registered name and their CommandName must match.
            RegisterCommand(ShowDocumentsCommand, new RelayCommand<String>(async dataMember => await ShowDocumentsViewAsync(dataMember)));
        }

        public override void RebindData()
        {
        }

        /// <summary>
        /// Runs synchronously and hands back a completed task. All rows are added between
        /// BeginUpdateLayout and EndUpdateLayout.
        /// </summary>
        protected override Task OnLoadDataAsync()
        {
            View.BeginUpdateLayout(false);

            // The employee heading only appears when a customer block will follow it. With no
            // selected customer the employee rows are shown without any separator.
            if (View.SelectedCustomer != null)
            {
                View.AddSeparatorItem(new DetailSeparatorItemDescriptor(Resources.CreditInfo_EmployeeCredit)
                {
                    Collapsible = true
                });
            }

            _employeeCreditInfo = EmployeeCreditInfo.GetByCurrentEmployeeID();

            LoadCreditInfo(_employeeCreditInfo);

            if (View.SelectedCustomer != null)
            {
                View.AddSeparatorItem(new DetailSeparatorItemDescriptor(Resources.CreditInfo_CustomerCredit)
                {
                    Collapsible = true
                });

                CustomerCreditInfo customerCreditInfo = CustomerCreditInfo.GetByCustomerID(View.SelectedCustomer.ID);

                // Passing the customer ID makes LoadCreditInfo use the customer-scoped data
                // members, consider the cash collector row, and pass the ID to the sales, orders
                // and available-credit queries.
                LoadCreditInfo(customerCreditInfo, View.SelectedCustomer.ID);
            }

            View.EndUpdateLayout(true);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Appends one block of rows in a fixed order. The credit limit, unpaid invoices and
        /// available credit rows are always added, and the rest are conditional. For example, with
        /// customerID 42 the unpaid invoices link gets DataMember "CUnpaidInvoices", while with
        /// null it gets "UnpaidInvoices".
        /// </summary>
        private void LoadCreditInfo(ICreditInfo creditInfo, int? customerID = null)
        {
            // 1) Préstamo.
            View.AddLabelItem(new DetailTextItemDescriptor(Resources.CreditInfo_MaxCredit)
            {
                ImageName = "OperationBank",
                Text = Utilities.FormatCreditValue(creditInfo.CreditValue)
            });

            // 2) Facturas pendientes de cobro.
            View.AddLinkItem(new DetailLinkItemDescriptor(Resources.CommonTexts_UnpaidInvoicePlural)
            {
                ImageName = "MainUnpaidInvoices",
                CommandName = ShowDocumentsCommand,
                DataMember = customerID.HasValue ? CUnpaidInvoicesItem : UnpaidInvoicesItem,
                TextDetached = true,
                TextColor = UXColor.PrimaryColor,
                Text = Utilities.FormatCurrencyValue(_creditControllerService.GetUnpaidInvoicesValue(creditInfo))
            });

            // 3) Facturas pendientes de cobro en el cobrador del cliente.
            if (customerID.HasValue)
            {
                // A null SelectedCustomer makes the whole expression fall back to false, so the
                // row is skipped. The amount is summed over the cash collectors of the customer's
                // OwnerID.
                if (View.SelectedCustomer?.BusinessObject.IsCashCollector ?? false)
                {
                    View.AddLabelItem(new DetailTextItemDescriptor(Resources.CreditInfo_UnpaidInvoicesOnCashCollectCenter)
                    {
                        ImageName = "MainUnpaidInvoices",
                        Text = Utilities.FormatCurrencyValue(_creditControllerService.GetUnpaidInvoicesValueOnAllCashCollectors(View.SelectedCustomer.BusinessObject.OwnerID))
                    });
                }
            }

            // 4) Pagos por cobrar.
            if (_authorizationService.CanMakeReceipts())
            {
                // The receipts total depends only on the credit info, unlike the sales and orders
                // rows below, which also take the customer ID.
                View.AddLabelItem(new DetailTextItemDescriptor(Resources.CreditInfo_Receipts)
                {
                    ImageName = "ReceiptsValue",
                    Text = Utilities.FormatCurrencyValue(_creditControllerService.GetReceiptsValue(creditInfo))
                });
            }

            // 5) Ventas no pagadas.
            if (_authorizationService.CanMakeSales())
            {
                View.AddLabelItem(new DetailTextItemDescriptor(Resources.CreditInfo_Sales)
                {
                    ImageName = "SalePlaceholder",
                    Text = Utilities.FormatCurrencyValue(_creditControllerService.GetSalesValue(creditInfo, customerID))
                });
            }

            // 6) Pedidos pendientes.
            if (_authorizationService.CanTakeOrders())
            {
                View.AddLabelItem(new DetailTextItemDescriptor(Resources.CreditInfo_Orders)
                {
                    ImageName = "OrderMainPlaceholder",
                    Text = Utilities.FormatCurrencyValue(_creditControllerService.GetOrdersValue(creditInfo, customerID))
                });
            }

            // 7) Proformas pendientes.
            if (creditInfo.ProformaInvoices > 0)
            {
                // The proforma link is added only when the total is positive, so a block with no
                // pending proformas shows no link to open.
                View.AddLinkItem(new DetailLinkItemDescriptor(Resources.CreditInfo_OrdersNotInvoiced)
                {
                    ImageName = "OrderMainPlaceholder",
                    CommandName = ShowDocumentsCommand,
                    DataMember = customerID.HasValue ? CProformaInvoicesItem : ProformaInvoicesItem,
                    TextDetached = true,
                    TextColor = UXColor.PrimaryColor,
                    Text = Utilities.FormatCurrencyValue(creditInfo.ProformaInvoices)
                });
            }

            // 8) Crédito disponible.
            View.AddLabelItem(new DetailTextItemDescriptor(Resources.CreditInfo_Available)
            {
                ImageName = "OperationValue",
                Text = Utilities.FormatCreditValue(_creditControllerService.GetAvailableCredit(creditInfo, customerID))
            });
        }

        /// <summary>
        /// Opens the documents view chosen by the link. Each view from GetView is disposed by its
        /// using block once DisplayPresentationViewAsync completes, and an unrecognised data member
        /// does nothing.
        /// </summary>
        private async Task ShowDocumentsViewAsync(string dataMember)
        {
            switch (dataMember)
            {
                case UnpaidInvoicesItem:
                case CUnpaidInvoicesItem:
                    using (IUnpaidInvoicesView unpaidInvoicesView = GetView<IUnpaidInvoicesView>())
                    {
                        // The employee variant clears the customer so the unpaid invoices view is
                        // not narrowed to one customer.
                        unpaidInvoicesView.SelectedCustomer = (dataMember == CUnpaidInvoicesItem) ? View.SelectedCustomer : null;
                        await View.DisplayPresentationViewAsync(unpaidInvoicesView);
                    }
                    break;
                // Proformas.
                case ProformaInvoicesItem:
                case CProformaInvoicesItem:
                    using (ISaleDocumentsView proformaInvoicesView = GetView<ISaleDocumentsView>())
                    {
                        if (dataMember == CProformaInvoicesItem)
                        {
                            proformaInvoicesView.SelectedCustomer = View.SelectedCustomer;
                        }
                        proformaInvoicesView.SaleDocumentType = SaleDocumentType.Proforma;
                        // Employee proformas are filtered by the current employee's ID and
                        // customer proformas by the selected customer's ID. The customer link only
                        // exists when a customer was selected at load time, which is why
                        // SelectedCustomer is read without a null check.
                        if (dataMember == ProformaInvoicesItem)
                        {
                            proformaInvoicesView.EmployeeID = ApplicationContext.Current.CurrentEmployeeInfo.ID;
                        }
                        else
                        {
                            proformaInvoicesView.CustomerID = View.SelectedCustomer.ID;
                        }

                        await View.DisplayPresentationViewAsync(proformaInvoicesView);
                    }
                    break;
            }
        }
    }
}
