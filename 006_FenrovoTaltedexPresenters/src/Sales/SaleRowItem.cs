using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Sales;
using Fenrovo.Taltedex.Presenters.Properties;
using Newtonsoft.Json.Linq;
using Fenrovo.Taltedex.Business.Model.Receipts;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business;

namespace Fenrovo.Taltedex.Presenters.Sales
{
    /// <summary>
    /// RowItem for sale info.
    /// </summary>
    public class SaleRowItem : RowItem<SaleRowItem, Sale>, ISelectableObject
    {
        #region Fields

        private bool _selected;
        private string _employeeName;

        #endregion

        #region Property Names

        public const string SelectedProperty = "Selected";
        public const string SaleDateWithoutTimeProperty = "SaleDateWithoutTime";
        public const string FormattedSaleDateTimeProperty = "FormattedSaleDateTime";
        public const string FormattedSaleTimeProperty = "FormattedSaleTime";
        public const string SaleTypeProperty = "SaleType";
        public const string SeriesProperty = "Series";
        public const string DepotProperty = "Depot";
        public const string BankProperty = "Bank";
        public const string PaymentTypeProperty = "PaymentType";
        public const string PaymentModeProperty = "PaymentMode";
        public const string CommentProperty = "Comment";
        public const string StatusProperty = "Status";
        public const string FormattedValueProperty = "FormattedValue";
        public const string FormattedVATValueProperty = "FormattedVATValue";
        public const string FormattedTotalValueProperty = "FormattedTotalValue";
        public const string FormattedWeightProperty = "FormattedWeight";
        public const string IsSynchronizedProperty = "IsSynchronized";
        public const string IsUnfinishedProperty = "IsUnfinished";
        public const string EmployeeIDProperty = "EmployeeID";

        #endregion

        #region Constructors

        public SaleRowItem()
        {
        }

        public SaleRowItem(Sale saleInfo)
            : base(saleInfo)
        {
        } 

        #endregion

        #region Properties

        /// <summary>
        /// Obtains CustomerInfo information
        /// </summary>
        private CustomerInfo CustomerInfo
        {
            // Looked up again on every read, so bindings that read Customer, Bank or IsUnknown
            // repeat the lookup.
            get { return CustomerInfo.GetByID(this.BusinessObject.CustomerID, true); }
        }

        /// <summary>
        /// Obtains BankInfo information
        /// </summary>
        private BankInfo BankInfo
        {
            get { return BankInfo.GetByID(this.BusinessObject.BankID, true); }
        }

        /// <summary>
        /// Obtains DepotInfo information if depot exists.
        /// </summary>
        private DepotInfo DepotInfo
        {
            // Returns null when the sale has no depot; callers must check for null before using
            // it.
            get { return this.BusinessObject.DepotID.HasValue ? DepotInfo.GetByID(this.BusinessObject.DepotID.Value, true) : null; }
        }

        /// <summary>
        /// Determines if the item is selected
        /// </summary>
        public bool Selected
        {
            get { return _selected; }
            set
            {
                // The change is skipped when the value is the same or when OnPropertyChanging
                // refuses it, and OnPropertyChanging may also change the value passed by ref.
                if (_selected != value && this.OnPropertyChanging(SelectedProperty, ref value))
                {
                    _selected = value;
                    this.OnPropertyChanged(SelectedProperty);
                }
            }
        }

        /// <summary>
        /// Gets the ordinal number to use in list view.
        /// </summary>
        public int OrdinalNo { get; set; }
        /// <summary>
        /// Customer name
        /// </summary>
        public string Customer { get { return CustomerInfo.Name; } }
        /// <summary>
        /// The documents date (without time).
        /// </summary>
        public DateTime SaleDateWithoutTime { get { return this.BusinessObject.SaleDate.Date; } }
        /// <summary>
        /// Sale's type (i.e. short code)
        /// </summary>
        public string SaleType { get { return this.BusinessObject.SaleType.Name; } }
        /// <summary>
        /// Series (formatted)
        /// </summary>
        public string Series { get { return this.BusinessObject.Series.Trim(); } }
        /// <summary>
        /// Bank
        /// </summary>
        public string Bank { get { return BankInfo.Code; } }
        /// <summary>
        /// Depot
        /// </summary>
        public string Depot { get { return DepotInfo?.Name; } }
        /// <summary>
        /// Payment type (cash, credit etc.)
        /// </summary>
        public string PaymentType
        {
            get { return PaymentTypeInfo.GetByPaymentTerm(this.BusinessObject.PaymentTerm); }
        }
        /// <summary>
        /// Payment mode
        /// </summary>
        public string PaymentMode
        {
            get
            {
                var paymentMode = PaymentModeInfo.GetByID(this.BusinessObject.PaymentModeID);
                return paymentMode.Name;
            }
        }
        /// <summary>
        /// Formatted sale date
        /// </summary>
        public string FormattedSaleDateTime
        {
            get { return this.BusinessObject.SaleDate.FormatShortDateAndTime(); }
        }
        /// <summary>
        /// Formatted time of the sale
        /// </summary>
        public string FormattedSaleTime
        {
            get { return this.BusinessObject.SaleDate.FormatShortTime(); }
        }
        /// <summary>
        /// Total number of products this sale contains.
        /// </summary>
        public string FormattedProductsCount
        {
            get { return Utilities.FormatCount(this.BusinessObject.ProductsCount, Resources.CommonTexts_Product, Resources.CommonTexts_ProductPlural); }
        }
        /// <summary>
        /// Formatted sale weight
        /// </summary>
        public string FormattedWeight
        {
            get
            {
                var measureUnitInfo = MeasureUnitInfo.GetWeightMeasureUnit();
                return this.BusinessObject.Weight.FormatQuantityValue(measureUnitInfo);
            }
        }
        /// <summary>
        /// Formatted sale value
        /// </summary>
        public string FormattedValue
        {
            get { return this.BusinessObject.Value.FormatCurrencyValue(); }
        }
        /// <summary>
        /// Formatted vat value
        /// </summary>
        public string FormattedVATValue
        {
            get { return this.BusinessObject.VATValue.FormatCurrencyValue(); }
        }
        /// <summary>
        /// Formatted total value
        /// </summary>
        public string FormattedTotalValue
        {
            get { return this.BusinessObject.TotalValue.FormatCurrencyValue(); }
        }
        /// <summary>
        /// Gets sale comments.
        /// </summary>
        public string Comment
        {
            get { return this.BusinessObject.Comment; }
        }
        /// <summary>
        /// Formatted status description
        /// </summary>
        public string Status
        {
            get
            {
                // An unfinished sale shows the unfinished text whatever its DocumentStatus is.
                if (this.IsUnfinished)
                    return Resources.Operations_Unfinished;
                else
                    return TypeHelper.GetEnumFriendlyName(typeof(DocumentStatus), this.BusinessObject.Status);
            }
        }
        /// <summary>
        /// Gets a value that indicates that sale is synchronized.
        /// </summary>
        public bool IsSynchronized
        {
            get { return this.BusinessObject.IsSynchronized; }
        }
        /// <summary>
        /// Gets a value that indicates that sale is unfinished.
        /// </summary>
        public bool IsUnfinished
        {
            get { return this.BusinessObject.IsUnfinished; }
        }
        /// <summary>
        /// Gets a value that indicates that sale is invalidated.
        /// </summary>
        public bool IsInvalidated
        {
            get { return this.BusinessObject.Status == DocumentStatus.Invalidated; }
        }

        /// <summary>.
        /// Gets a value indicating whether this instance is printed.
        /// </summary>
        /// <value><c>true</c> if this instance is printed; otherwise, <c>false</c>.</value>
        public bool IsPrinted { get { return this.BusinessObject.Status == DocumentStatus.Printed; } }
        /// <summary>
        /// Determines if the sale document contains unknown information regarding customer/depot/bank etc.
        /// </summary>
        /// <remarks>the document could be 'useless' if such information is missing</remarks>
        public bool IsUnknown
        {
            get
            {
                // The depot counts only when the sale has one; a sale without a depot is never
                // unknown because of the depot.
                return CustomerInfo.IsUnknown || BankInfo.IsUnknown || (DepotInfo != null && DepotInfo.IsUnknown);
            }
        }
        /// <summary>
        /// Gets a value indicating whether this instance is return.
        /// </summary>
        public bool IsReturn
        {
            get
            {
                return BusinessObject.IsReturn;
            }
        }
        /// <summary>
        /// Determines if this document was made by another employee
        /// </summary>
        public bool IsMadeByOtherEmployee
        {
            // Compares against the employee signed in right now, so the result can change when the
            // user changes.
            get { return this.BusinessObject.EmployeeID != ApplicationContext.Current.CurrentEmployeeInfo.ID; }
        }
        /// <summary>
        /// Gets the name of the seller/employee.
        /// </summary>
        /// <value>
        /// The name of the employee.
        /// </value>
        public string Employee
        {
            get
            {
                // The name is cached after the first read, so if the current employee changes
                // later this row still shows the old name.
                if (_employeeName == null)
                {
                    //Retrieve employee name if document
                    if (this.IsMadeByOtherEmployee)
                        _employeeName = Fenrovo.Taltedex.Business.Model.Organization.Employee.GetByID(this.BusinessObject.EmployeeID).Name;
                    else
                        _employeeName = ApplicationContext.Current.CurrentEmployeeInfo.Name;
                }
                return _employeeName;
            }
        }
        /// <summary>
        /// Gets seconds from document date
        /// </summary>
        public string SecNumber { get { return this.BusinessObject.SaleDate.Second.ToString(); } }
        /// <summary>
        /// Gets time from document date in format hours minutes seconds
        /// </summary>
        public string TimeNumber { get { return this.BusinessObject.SaleDate.ToString("HHmmss"); } }
        /// <summary>
        /// Gets the ID of employee to which this sale belongs.
        /// </summary>
        public int EmployeeID
        {
            get { return this.BusinessObject.EmployeeID; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the friendly description of the causes the sale to be considered unknown.
        /// </summary>
        /// <returns></returns>
        public string GetUnknownContextDescription()
        {
            var sb = new StringBuilder();

            if (CustomerInfo.IsUnknown)
            {
                sb.AppendLine(Resources.UnknownContext_MissingCustomerInfo);
            }

            if (!this.BusinessObject.PaymentMode.IsActive)
            {
                sb.AppendLine(Resources.UnknownContext_InactivePaymentMode);
            }

            // Bank problems are reported only when currency prices are in use, although IsUnknown
            // counts an unknown bank under any setting.
            if (ApplicationContext.Current.GetSetting<bool>("UseCurrencyPrices", false))
            {
                if (BankInfo.IsUnknown)
                {
                    sb.AppendLine(Resources.UnknownContext_MissingBankInfo);
                }
                else if (!BankInfo.IsActive)
                {
                    sb.AppendLine(Resources.UnknownContext_InactiveBank);
                }
            }

            if (this.BusinessObject.DepotID.HasValue)
            {
                // DepotInfo is not null here because DepotID has a value, and depot checks run
                // only for a known depot.
                if (DepotInfo.IsUnknown)
                {
                    sb.AppendLine(Resources.UnknownContext_MissingDepotInfo);
                }
                else
                {
                    // With employee depots the depot must be assigned to the employee; otherwise
                    // it must have prices. Both cases also need an active depot.
                    if (ApplicationContext.Current.GetSetting<bool>("UseEmployeeDepot", false))
                    {
                        if (!DepotInfo.IsAssigned)
                        {
                            sb.AppendLine(Resources.UnknownContext_UnassignedDepot);
                        }
                    }
                    else
                    {
                        if (!DepotInfo.HasPrices)
                        {
                            sb.AppendLine(Resources.UnknownContext_DepotWithoutPrices);
                        }
                    }

                    if (!DepotInfo.IsActive)
                    {
                        sb.AppendLine(Resources.UnknownContext_InactiveDepot);
                    }
                }
            }

            foreach (var item in this.BusinessObject.Details)
            {
                var reason = SaleDetailRowItem.GetUnknownContextDescription(item);

                if (!string.IsNullOrEmpty(reason))
                {
                    sb.Append(reason);
                    // Only the first line with a reason is added, so a document with many bad
                    // lines still gives a short message.
                    break;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Allows descendant objects to customize sort value.
        /// </summary>
        /// <param name="descriptor">Reflection info for the property which is being sorted on.
        /// Can be used to determine value sorting.</param>
        /// <returns>
        /// Returns the value which should be used when sorting on this property (otherwise this object will be compared - which
        /// should implement IComparable).
        /// </returns>
        public override object GetCustomSortValue(System.ComponentModel.PropertyDescriptor descriptor)
        {
            // The formatted text columns are sorted by their raw values, so dates and amounts sort
            // by value rather than as text.
            switch (descriptor.Name)
            {
                case FormattedSaleDateTimeProperty:
                case FormattedSaleTimeProperty:
                    return this.BusinessObject.SaleDate;
                case FormattedTotalValueProperty:
                    return this.BusinessObject.TotalValue;
                case FormattedWeightProperty:
                    return this.BusinessObject.Weight;
            }

            return base.GetCustomSortValue(descriptor);
        }

        public string GetDocumentType()
        {
            // SaleTypeID values below 4 are named from SaleType and the rest from ReturnType, so a
            // new sale type at 4 or above would be shown with a return name.
            string documentType = this.BusinessObject.SaleTypeID < 4 ? TypeHelper.GetEnumFriendlyName(typeof(SaleType), this.BusinessObject.SaleTypeID) : TypeHelper.GetEnumFriendlyName(typeof(ReturnType), this.BusinessObject.SaleTypeID);

            // For returns the word "Sale" is removed and "Return" is put in front unless already
            // there; for example "CashSale" would become "ReturnCash".
            if (this.BusinessObject.IsReturn)
            {
                documentType = documentType.Replace("Sale", "");
                if (!documentType.StartsWith("Return")) documentType = "Return" + documentType;
            }

            return documentType;
        }

        public JObject GeneratePrintObject()
        {
            JObject printObj = new JObject();

            printObj.Add("DocumentType", GetDocumentType());

            printObj.Add("DocumentAltType", this.BusinessObject.IsReturn ? "Return" : "Sale");
            // The absolute value is used because ID can be negative, so the printed number never
            // has a minus sign.
            printObj.Add("AbsNumber", Math.Abs(ID));
            printObj.Add("SecNumber", SecNumber);
            printObj.Add("TimeNumber", TimeNumber);
            printObj.Add("Series", Series);
            printObj.Add("Date", this.BusinessObject.SaleDate);
            printObj.Add("Status", Status);
            printObj.Add("PaymentMode", PaymentMode);
            printObj.Add("PaymentTerm", this.BusinessObject.PaymentTerm);
            printObj.Add("PaymentType", PaymentType);

            printObj.Add("Comment", Comment);
            printObj.Add("Depot", Depot);
            // Distributor, Operator and the delivery fields are always empty here; they are kept
            // so the print layout finds every key it expects.
            printObj.Add("Distributor", string.Empty);
            printObj.Add("Operator", string.Empty);
            printObj.Add("Bank", Bank);

            printObj.Add("Weight", this.BusinessObject.Weight);
            printObj.Add("Value", this.BusinessObject.Value);
            printObj.Add("VATValue", this.BusinessObject.VATValue);
            printObj.Add("TotalValue", this.BusinessObject.TotalValue);

            printObj.Add("DeliveryDate", string.Empty);
            printObj.Add("DeliveryAddress", string.Empty);

            printObj.Add("FormattedWeight", FormattedWeight);
            printObj.Add("FormattedValue", FormattedValue);
            printObj.Add("FormattedVATValue", FormattedVATValue);
            printObj.Add("FormattedTotalValue", FormattedTotalValue);

            printObj.Add("FormattedDeliveredValue", string.Empty);
            printObj.Add("FormattedDeliveredTotalValue", string.Empty);
            printObj.Add("FormattedDeliveredWeight", string.Empty);

            // Loads the full customer here rather than using the cached CustomerInfo, because only
            // the full object has the address, fiscal and bank fields that get printed.
            var customer = Fenrovo.Taltedex.Business.Model.Customers.Customer.GetByID(BusinessObject.CustomerID);
            printObj.Add("CustomerName", customer.Name);
            printObj.Add("CustomerAddress", customer.AddressInfo);
            printObj.Add("CustomerRegistrationNo", customer.RegistrationNo ?? string.Empty);
            printObj.Add("CustomerFiscalCode", customer.FiscalCode ?? string.Empty);
            printObj.Add("CustomerUniqueCode", customer.UniqueCode ?? string.Empty);
            printObj.Add("CustomerBank", customer.Bank ?? string.Empty);
            printObj.Add("CustomerBankAccount", customer.BankAccount ?? string.Empty);

            foreach (var item in CustomAttributeInfo.GetByEntity(CustomAttributeEntity.Customer))
            {
                // Each customer custom attribute becomes a key "Customer" plus its name, which is
                // "Attribute" plus its ID and so never meets a fixed key; a null value is added as
                // an empty string.
                printObj.Add("Customer" + item.Name, (customer.GetPropertyValue(item.Name) ?? string.Empty).ToString());
            }

            var employee = Fenrovo.Taltedex.Business.Model.Organization.Employee.GetByID(BusinessObject.EmployeeID);
            printObj.Add("EmployeeName", employee.Name);
            printObj.Add("EmployeePhone", employee.Phone ?? string.Empty);
            printObj.Add("EmployeeMobile", employee.Mobile ?? string.Empty);
            printObj.Add("EmployeeEmail", employee.Email ?? string.Empty);

            var details = new List<JObject>();

            foreach (var saleDetail in this.BusinessObject.Details)
            {
                JObject detail = new JObject();

                detail.Add("LineNo", saleDetail.LineNo);
                detail.Add("ProductCode", saleDetail.Product.Code);
                detail.Add("ProductName", saleDetail.Product.Name);
                detail.Add("ProductShortName", saleDetail.Product.ShortName);

                detail.Add("Quantity", saleDetail.Quantity);
                detail.Add("Discount", saleDetail.Discount);
                detail.Add("Price", saleDetail.Price);
                detail.Add("Value", saleDetail.Value);
                detail.Add("VATValue", saleDetail.VATValue);
                detail.Add("TotalValue", saleDetail.TotalValue);

                var saleDetailRowItem = new SaleDetailRowItem(saleDetail);

                detail.Add("MeasureUnit", saleDetailRowItem.MeasureUnit);

                detail.Add("FormattedQuantity", saleDetailRowItem.FormattedQuantity);
                // The raw Discount is used, not a formatted property, so this value may not be
                // formatted.
                detail.Add("FormattedDiscount", saleDetailRowItem.Discount);
                detail.Add("FormattedDiscountedPrice", saleDetailRowItem.FormattedDiscountedPrice);
                detail.Add("FormattedPrice", saleDetailRowItem.FormattedPrice);
                detail.Add("FormattedPriceWithVAT", saleDetailRowItem.FormattedPriceWithVAT);
                detail.Add("FormattedValue", saleDetailRowItem.FormattedValue);
                detail.Add("FormattedVATValue", saleDetailRowItem.FormattedVATValue);
                detail.Add("FormattedTotalValue", saleDetailRowItem.FormattedTotalValue);

                detail.Add("FormattedDeliveredValue", string.Empty);

                details.Add(detail);
            }

            // The lines are added in the order of Details, with no sorting.
            printObj.Add("Details", JArray.FromObject(details));

            return printObj;
        }

        #endregion
    }
}
