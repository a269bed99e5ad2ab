/*
 * Wraps an Order for display in lists and for printing. Most properties read the wrapped
 * BusinessObject and either pass a field through, look up a related info record (customer, bank,
 * depot, management unit, distributor, operator or payment mode) by ID on each read, or format a
 * value with Utilities. The string constants name the properties: SelectedProperty feeds the
 * change notifications, and three others pick cases in GetCustomSortValue, which returns raw
 * values instead of formatted text for sorting. GetUnknownContextDescription lists why the order's
 * context is incomplete, and GeneratePrintObject assembles a JSON header with nested detail lines.
 * Only Selected, OrdinalNo, HasSubsequentDerogations and the cached employee name keep state of
 * their own.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Orders;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Receipts;
using Fenrovo.Taltedex.Presenters.Properties;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace Fenrovo.Taltedex.Presenters.Orders {
	public class OrderRowItem : RowItem<OrderRowItem, Order>, ISelectableObject {

		/// <summary>
		/// Backing field for Selected; it changes only through that setter, so every change is
		/// announced.
		/// </summary>
		private bool _selected;
		/// <summary>
		/// Cache for Employee: null until the first read, and after that it is never recomputed for
		/// this row item.
		/// </summary>
		private string _employeeName;

		#region Public const members

		public const string SelectedProperty = "Selected";
		public const string OrderDateWithoutTimeProperty = "OrderDateWithoutTime";
		public const string FormattedOrderDateTimeProperty = "FormattedOrderDateTime";
		public const string FormattedOrderTimeProperty = "FormattedOrderTime";
		public const string FormattedDeliveryDateProperty = "FormattedDeliveryDate";
		public const string DeliveryAddressProperty = "DeliveryAddress";
		public const string DepotProperty = "Depot";
		public const string ManagementUnitProperty = "ManagementUnit";
		public const string DistributorProperty = "Distributor";
		public const string OperatorProperty = "Operator";
		public const string BankProperty = "Bank";
		public const string PaymentTypeProperty = "PaymentType";
		public const string PaymentModeProperty = "PaymentMode";
		public const string CommentProperty = "Comment";
		public const string FormattedValueProperty = "FormattedValue";
		public const string FormattedVATValueProperty = "FormattedVATValue";
		public const string FormattedTotalValueProperty = "FormattedTotalValue";
		public const string FormattedWeightProperty = "FormattedWeight";
		public const string FormattedDeliveredTotalValueProperty = "FormattedDeliveredTotalValue";
		public const string FormattedDeliveredWeightProperty = "FormattedDeliveredWeight";
		public const string IsSynchronizedProperty = "IsSynchronized";
		public const string IsRetailProperty = "IsRetail";
		public const string IsUnfinishedProperty = "IsUnfinished";
		public const string HasDerogationProperty = "HasDerogation";
		public const string HasSubsequentDerogationsProperty = "HasSubsequentDerogations";
		public const string EmployeeIDProperty = "EmployeeID";

		#endregion

		public OrderRowItem() {
		}

		public OrderRowItem(Order order) : base(order) {
		}

		#region Public properties

		/// <summary>
		/// These lookups call GetByID again on every access and cache nothing, so IsUnknown alone
		/// performs three lookups and GetUnknownContextDescription repeats them.
		/// </summary>
		private CustomerInfo CustomerInfo { get { return CustomerInfo.GetByID(BusinessObject.CustomerID, true); } }

		private BankInfo BankInfo { get { return BankInfo.GetByID(BusinessObject.BankID, true); } }

		private DepotInfo DepotInfo { get { return DepotInfo.GetByID(BusinessObject.DepotID, true); } }

		public bool Selected {
			get { return _selected; }
			set {
				// An unchanged value does nothing. OnPropertyChanging receives the value by ref,
				// so it can veto the change by returning false or replace the value before it is
				// stored.
				if (_selected != value && OnPropertyChanging(SelectedProperty, ref value)) {
					_selected = value;
					OnPropertyChanged(SelectedProperty);
				}
			}
		}

		public int OrdinalNo { get; set; }

		/// <summary>
		/// An order with no visit maps to int.MaxValue, so sorting by VisitID puts such orders
		/// after every order that has a visit.
		/// </summary>
		public int VisitID { get { return BusinessObject.VisitID ?? int.MaxValue; } }

		public int CustomerID { get { return BusinessObject.CustomerID; } }

		public string Customer { get { return CustomerInfo.Name; } }

		/// <summary>
		/// Keeps only the day part: an order taken at 14:35 yields 00:00 of the same day, so orders
		/// from one day compare equal.
		/// </summary>
		public DateTime OrderDateWithoutTime { get { return BusinessObject.OrderDate.Date; } }

		public string Bank { get { return BankInfo.Code; } }

		public string Depot { get { return DepotInfo.Name; } }

		/// <summary>
		/// An order with no management unit shows an empty string instead of a lookup result.
		/// </summary>
		public string ManagementUnit {
			get {
				if (!BusinessObject.ManagementUnitID.HasValue) {
					return string.Empty;
				}
				ManagementUnitInfo name = ManagementUnitInfo.GetByID(BusinessObject.ManagementUnitID.Value);
				return name.Name;
			}
		}

		/// <summary>
		/// Empty when the order has no distributor depot ID or when the lookup finds no record.
		/// </summary>
		public string Distributor {
			get {
				if (!BusinessObject.DistributorDepotID.HasValue) {
					return string.Empty;
				}
				DistributorDepotInfo distributorDepotInfo = DistributorDepotInfo.GetByID(BusinessObject.DistributorDepotID.Value);
				if (distributorDepotInfo == null) {
					return string.Empty;
				}
				return distributorDepotInfo.Distributor;
			}
		}

		/// <summary>
		/// Empty when there is no operator ID or when no operator record is found.
		/// </summary>
		public string Operator {
			get {
				if (!BusinessObject.OperatorID.HasValue) {
					return string.Empty;
				}
				OperatorInfo operatorInfo = OperatorInfo.GetByID(BusinessObject.OperatorID.Value);
				if (operatorInfo == null) {
					return string.Empty;
				}
				return operatorInfo.Name;
			}
		}
        /// <summary>
        /// Derived from the payment term, not from an ID lookup like PaymentMode below.
        /// </summary>
        public string PaymentType { get { return PaymentTypeInfo.GetByPaymentTerm(BusinessObject.PaymentTerm); } }

		public string PaymentMode { get { return PaymentModeInfo.GetByID(BusinessObject.PaymentModeID).Name; } }
		
		public string FormattedOrderDateTime { get { return Utilities.FormatShortDateAndTime(BusinessObject.OrderDate, false); } }

		public string FormattedOrderTime { get { return Utilities.FormatShortTime(BusinessObject.OrderDate); } }

		public string FormattedDeliveryDate { get { return Utilities.FormatShortDateAndTime(BusinessObject.DeliveryDate, false); } }

		public string DeliveryAddress { get { return BusinessObject.DeliveryAddress; } }

		public string FormattedProductsCount { get { return Utilities.FormatCount(BusinessObject.ProductsCount, Resources.CommonTexts_Product, Resources.CommonTexts_ProductPlural, false); } }

		public string FormattedWeight { get { return Utilities.FormatQuantityValue(BusinessObject.Weight, MeasureUnitInfo.GetWeightMeasureUnit(), true); } }

		public string FormattedValue { get { return Utilities.FormatCurrencyValue(BusinessObject.Value); } }

		public string FormattedVATValue { get { return Utilities.FormatCurrencyValue(BusinessObject.VATValue); } }
 
		public string FormattedTotalValue { get { return Utilities.FormatCurrencyValue(BusinessObject.TotalValue); } }

		public string FormattedDeliveredValue { get { return Utilities.FormatCurrencyValue(BusinessObject.DeliveredValue); } }

		public string FormattedDeliveredTotalValue { get { return Utilities.FormatCurrencyValue(BusinessObject.DeliveredTotalValue); } }

		public string FormattedDeliveredWeight { get { return Utilities.FormatQuantityValue(BusinessObject.DeliveredWeight, MeasureUnitInfo.GetWeightMeasureUnit(), true); } }

		public string Comment { get { return BusinessObject.Comment; } }

		public string Status { get { return IsUnfinished ? Resources.Operations_Unfinished : Resources.Operations_Finished; } }
		
		public bool IsSynchronized { get { return BusinessObject.IsSynchronized; } }

		/// <summary>
		/// The negation of Main. Type and GetDocumentType test Main directly for the same
		/// distinction.
		/// </summary>
		public bool IsRetail { get { return !BusinessObject.Main; } }

		public bool IsUnfinished { get { return BusinessObject.IsUnfinished; } }

		/// <summary>
		/// True when any of the three lookups reports unknown. GetUnknownContextDescription spells
		/// out the reasons and also checks payment mode, activity flags and detail lines, which
		/// this property does not.
		/// </summary>
		public bool IsUnknown { get { return (CustomerInfo.IsUnknown || BankInfo.IsUnknown || DepotInfo.IsUnknown); } }

		/// <summary>
		/// 	Gets a value indicating if the order has been taken by another employee.
		/// </summary>
		public bool IsTakenByOtherEmployee { get { return BusinessObject.EmployeeID != ApplicationContext.Current.CurrentEmployeeInfo.ID; } }

		/// <summary>
		/// 	Gets a value indicating if the order has exceptions.
		/// </summary>
		public bool HasExceptions { get { return BusinessObject.ExceptionsMask != OperationExceptionsMask.None; } }

		public bool HasDerogation { get { return BusinessObject.DerogationID.HasValue; } }

		public bool HasPendingDerogation {
			// The short-circuit on HasDerogation keeps Derogation from being read when the order
			// has no DerogationID.
			get { return HasDerogation && BusinessObject.Derogation.DerogationStatus == DerogationStatus.Pending; }
		}

		/// <summary>
		/// Not derived from the order. It stays false until code in this assembly assigns it.
		/// </summary>
		public bool HasSubsequentDerogations { get; internal set; }

		/// <summary>
		/// A delivered value of zero or less counts as having no delivered information.
		/// </summary>
		public bool HasDeliveredInfo { get { return BusinessObject.DeliveredValue > 0; } }

		public int EmployeeID { get { return BusinessObject.EmployeeID; } }

		public string Employee {
			get {
				if (_employeeName == null) {
					// For the current user's own orders the name comes from the application
					// context without a lookup. Otherwise the Employee record is loaded by ID.
					_employeeName = IsTakenByOtherEmployee ? Fenrovo.Taltedex.Business.Model.Organization.Employee.GetByID(BusinessObject.EmployeeID).Name : ApplicationContext.Current.CurrentEmployeeInfo.Name;
				}
				return _employeeName;
			}
		}

		/// <summary>
		/// Date, Time, SecNumber and TimeNumber give raw text forms of the order time. For
		/// 14:35:07, Time is "1435", TimeNumber is "143507" and SecNumber is "7", with no zero
		/// padding.
		/// </summary>
		public string Date { get { return BusinessObject.OrderDate.ToString("yyyyMMdd"); } }

		public string Time { get { return BusinessObject.OrderDate.ToString("HHmm"); } }

		public string Type { get { return BusinessObject.Main ? Resources.Operations_MainOrder : Resources.Operations_RetailOrder; } }

		public string SecNumber { get { return BusinessObject.OrderDate.Second.ToString(); } }

		public string TimeNumber { get { return BusinessObject.OrderDate.ToString("HHmmss"); } }

		#endregion

		/// <summary>
		/// Builds one line per problem in a fixed order: customer, payment mode, bank, depot, then
		/// detail lines. It returns an empty string when nothing is wrong.
		/// </summary>
		public string GetUnknownContextDescription() {
			StringBuilder description = new StringBuilder();
			if (CustomerInfo.IsUnknown) {
				description.AppendLine(Resources.UnknownContext_MissingCustomerInfo);
			}
			if (!PaymentModeInfo.GetByID(BusinessObject.PaymentModeID).IsActive) {
				description.AppendLine(Resources.UnknownContext_InactivePaymentMode);
			}
			// Bank checks apply only when the UseCurrencyPrices setting is on. A missing bank is
			// reported in place of, not alongside, an inactive one.
			if (ApplicationContext.Current.GetSetting("UseCurrencyPrices", false)) {
				if (BankInfo.IsUnknown) {
					description.AppendLine(Resources.UnknownContext_MissingBankInfo);
				}
				else if (!BankInfo.IsActive) {
					description.AppendLine(Resources.UnknownContext_InactiveBank);
				}
			}
			// A missing depot skips the remaining depot checks. With UseEmployeeDepot on,
			// assignment is checked instead of whether the depot has prices, and activity is
			// checked in both cases.
			if (DepotInfo.IsUnknown) {
				description.AppendLine(Resources.UnknownContext_MissingDepotInfo);
			}
			else {
				if (ApplicationContext.Current.GetSetting("UseEmployeeDepot", false)) {
					if (!DepotInfo.IsAssigned) {
						description.AppendLine(Resources.UnknownContext_UnassignedDepot);
					}
				}
				else if (!DepotInfo.HasPrices) {
					description.AppendLine(Resources.UnknownContext_DepotWithoutPrices);
				}
				if (!DepotInfo.IsActive) {
					description.AppendLine(Resources.UnknownContext_InactiveDepot);
				}
			}
			// Only the first detail with a non-empty description is appended; the loop then stops,
			// so many faulty lines still add one entry. Append rather than AppendLine adds that
			// text unchanged.
			foreach (OrderDetail orderDetail in BusinessObject.Details) {
				string detailUnknownContextDescription = OrderDetailRowItem.GetUnknownContextDescription(orderDetail);
				if (!string.IsNullOrEmpty(detailUnknownContextDescription)) {
					description.Append(detailUnknownContextDescription);
					break;
				}
			}
			return description.ToString();
		}

		public bool HasCurrencyPrices() {
			// True as soon as one detail's currency differs from the default currency. An order
			// with no details gives false.
			return BusinessObject.Details.Any(detail => detail.CurrencyID != ApplicationContext.Current.DefaultCurrency.ID);
		}

		/// <summary>
		/// Sorting uses raw values, because formatted text compares character by character. For
		/// example, "10.00" would sort before "9.00", while the decimals 10 and 9 sort correctly.
		/// </summary>
		public override object GetCustomSortValue(PropertyDescriptor descriptor) {
			switch (descriptor.Name) {
				case FormattedOrderDateTimeProperty:
				case FormattedOrderTimeProperty:
					return BusinessObject.OrderDate;
				case FormattedTotalValueProperty:
					return BusinessObject.TotalValue;
				case FormattedWeightProperty:
					return BusinessObject.Weight;
				default:
					return base.GetCustomSortValue(descriptor);
			}
		}

		/// <summary>
		/// Main orders print as "Order" and the rest as "RetailOrder". DocumentAltType in the print
		/// object is always "Order".
		/// </summary>
		public string GetDocumentType() {
			if (BusinessObject.Main)
				return "Order";
			else
				return "RetailOrder";
		}

		/// <summary>
		/// Keys are added with JObject.Add, which throws on a repeated key, so each key must appear
		/// once. Raw numbers sit beside their formatted texts so a template can use either.
		/// </summary>
		public Newtonsoft.Json.Linq.JObject GeneratePrintObject() {
			// Build header object
			Newtonsoft.Json.Linq.JObject headerObject = new Newtonsoft.Json.Linq.JObject();
			headerObject.Add("DocumentType", GetDocumentType());
			headerObject.Add("DocumentAltType", "Order");
			// Holds the magnitude of ID, so a negative ID prints without its sign.
			headerObject.Add("AbsNumber", Math.Abs(ID));
			headerObject.Add("SecNumber", SecNumber);
			headerObject.Add("TimeNumber", TimeNumber);
			headerObject.Add("Series", string.Empty);
			headerObject.Add("Date", BusinessObject.OrderDate);
			headerObject.Add("Status", Status);
			headerObject.Add("PaymentMode", PaymentMode);
			headerObject.Add("PaymentTerm", BusinessObject.PaymentTerm);
			headerObject.Add("PaymentType", PaymentType);
			// Nullable texts are replaced with empty strings so the template never receives a
			// null.
			headerObject.Add("Comment", Comment ?? string.Empty);
			headerObject.Add("Depot", Depot ?? string.Empty);
			headerObject.Add("Distributor", Distributor ?? string.Empty);
			headerObject.Add("Operator", Operator ?? string.Empty);
			headerObject.Add("Bank", Bank ?? string.Empty);
			headerObject.Add("Weight", BusinessObject.Weight);
			headerObject.Add("Value", BusinessObject.Value);
			headerObject.Add("VATValue", BusinessObject.VATValue);
			headerObject.Add("TotalValue", BusinessObject.TotalValue);
			// DeliveryDate goes in already formatted, unlike Date, which carries the raw DateTime.
			headerObject.Add("DeliveryDate", FormattedDeliveryDate);
			headerObject.Add("DeliveryAddress", DeliveryAddress);
			headerObject.Add("FormattedWeight", FormattedWeight);
			headerObject.Add("FormattedValue", FormattedValue);
			headerObject.Add("FormattedVATValue", FormattedVATValue);
			headerObject.Add("FormattedTotalValue", FormattedTotalValue);
			headerObject.Add("FormattedDeliveredValue", FormattedDeliveredValue);
			headerObject.Add("FormattedDeliveredTotalValue", FormattedDeliveredTotalValue);
			headerObject.Add("FormattedDeliveredWeight", FormattedDeliveredWeight);

			// Customer info
			Customer customer = Fenrovo.Taltedex.Business.Model.Customers.Customer.GetByID(BusinessObject.CustomerID);
			// Customer and employee data come from full record loads, not from the info lookups
			// the properties use.
			headerObject.Add("CustomerName", customer.Name);
			headerObject.Add("CustomerAddress", customer.AddressInfo);
			headerObject.Add("CustomerRegistrationNo", customer.RegistrationNo ?? string.Empty);
			headerObject.Add("CustomerFiscalCode", customer.FiscalCode ?? string.Empty);
			headerObject.Add("CustomerUniqueCode", customer.UniqueCode ?? string.Empty);
			headerObject.Add("CustomerBank", customer.Bank ?? string.Empty);
			headerObject.Add("CustomerBankAccount", customer.BankAccount ?? string.Empty);

			// Every customer custom attribute is added as "Customer" plus its name, which is "Attribute"
			// plus its ID (attribute 3 becomes "CustomerAttribute3") and so never meets a fixed key. A
			// null value is added as an empty string.
			foreach (CustomAttributeInfo attributeInfo in CustomAttributeInfo.GetByEntity(CustomAttributeEntity.Customer))
				headerObject.Add("Customer" + attributeInfo.Name, (customer.GetPropertyValue(attributeInfo.Name) ?? string.Empty).ToString());

			// Employee info
			Employee employee = Fenrovo.Taltedex.Business.Model.Organization.Employee.GetByID(BusinessObject.EmployeeID);
			headerObject.Add("EmployeeName", employee.Name);
			headerObject.Add("EmployeePhone", employee.Phone ?? string.Empty);
			headerObject.Add("EmployeeMobile", employee.Mobile ?? string.Empty);
			headerObject.Add("EmployeeEmail", employee.Email ?? string.Empty);

			// Build detail object list
			var details = new System.Collections.Generic.List<Newtonsoft.Json.Linq.JObject>();
			// Each detail contributes its raw fields plus formatted texts taken from a temporary
			// OrderDetailRowItem built around it.
			foreach (OrderDetail detail in BusinessObject.Details) {
				Newtonsoft.Json.Linq.JObject o = new Newtonsoft.Json.Linq.JObject();
				o.Add("LineNo", detail.LineNo);
				o.Add("ProductCode", detail.Product.Code);
				o.Add("ProductName", detail.Product.Name);
				o.Add("ProductShortName", detail.Product.ShortName);
				o.Add("Quantity", detail.Quantity);
				o.Add("Delivered", detail.Delivered);
				o.Add("Discount", detail.Discount);
				o.Add("Price", detail.Price);
				o.Add("Value", detail.Value);
				o.Add("VATValue", detail.VATValue);
				o.Add("TotalValue", detail.TotalValue);

				OrderDetailRowItem rowItem = new OrderDetailRowItem(detail);
				o.Add("MeasureUnit", rowItem.MeasureUnit);
				o.Add("FormattedQuantity", rowItem.FormattedQuantity);
				o.Add("FormattedDelivered", rowItem.FormattedDelivered);
				o.Add("FormattedDiscount", rowItem.Discount);
				o.Add("FormattedDiscountedPrice", rowItem.FormattedDiscountedPrice);
				o.Add("FormattedPrice", rowItem.FormattedPrice);
				o.Add("FormattedPriceWithVAT", rowItem.FormattedPriceWithVAT);
				o.Add("FormattedValue", rowItem.FormattedValue);
				o.Add("FormattedVATValue", rowItem.FormattedVATValue);
				o.Add("FormattedTotalValue", rowItem.FormattedTotalValue);
				o.Add("FormattedDeliveredValue", rowItem.FormattedDeliveredValue);

				details.Add(o);
			}

			// The detail objects become a JSON array under "Details". An order with no details
			// yields an empty array.
			headerObject.Add("Details", Newtonsoft.Json.Linq.JArray.FromObject(details));
			return headerObject;
		}
	}
}
