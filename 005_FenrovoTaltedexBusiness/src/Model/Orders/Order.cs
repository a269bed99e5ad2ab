/*
 * Models an order as a change-notifying business object backed by the _Orders table. Unfinished
 * orders are read instead from _UHeaders through an aliased query, and IsUnfinished marks them.
 * GenerateFrom builds a new order from a delivery header. SaveComplete persists it: the order row,
 * then its detail lines, then a direct TransactionID update, then a link row in _UHeaderOrders.
 * Deletion removes the link row and the details before the order row. Reads pass select-query
 * delegates to the base GetByID/GetList, which fill instances through Initialize by column
 * ordinal, so every select query and Initialize must keep the same column order. Details and
 * Derogation are loaded on first access and cached.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Properties;
using Fenrovo.Taltedex.Business.Model.Documents;

namespace Fenrovo.Taltedex.Business.Model.Orders
{
	/// <summary>
	/// Represents an order.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class Order : TaltedexBusinessObject<Order>, IDatabaseObject
	{
		#region Private Fields

		#region Property Fields

		private int? _uHeaderID;
		private int? _transactionID;
		private int? _visitID;
		private int _customerID;
		private string _deliveryAddress;
		private int _employeeID;
		private int _bankID;
		private DateTime _orderDate;
		private DateTime _deliveryDate;
		private int _depotID;
		private int? _managementUnitID;
		private int? _distributorDepotID;
		private int? _operatorID;
		private int _paymentModeID;
		private decimal _value;
		private decimal _vatValue;
		private decimal _deliveredValue;
		private decimal _deliveredTotalValue;
		private bool _main;
		private int _paymentType;
		private string _comment;
		private int _paymentTerm;
		private decimal _weight;
		private decimal _deliveredWeight;
		private DateTime? _savedDate;
		private int? _orderID;
		/// <summary>
		/// Persisted as a 16-bit integer and cast back to the enum in Initialize.
		/// </summary>
		private OperationExceptionsMask _exceptionsMask;
		private int? _derogationID;

		#endregion

		/// <summary>
		/// Cache for the Derogation property; it is cleared whenever DerogationID changes so the
		/// next read reloads it.
		/// </summary>
		private Derogation _derogation;
		/// <summary>
		/// Created on first access to Details, empty for new orders and loaded from the database
		/// otherwise; ResetDetails disposes it and sets it back to null.
		/// </summary>
		private OrderDetailCollection _details;
		private int _productsCount;

		#endregion

		#region Public Fields

		/// <summary>
		/// Represents "UHeaderID" property name.
		/// </summary>
		public const string UHeaderIDProperty = "UHeaderID";

		/// <summary>
		/// Represents "TransactionID" property name.
		/// </summary>
		public const string TransactionIDProperty = "TransactionID";

		/// <summary>
		/// Represents "VisitID" property name.
		/// </summary>
		public const string VisitIDProperty = "VisitID";

		/// <summary>
		/// Represents "CustomerID" property name.
		/// </summary>
		public const string CustomerIDProperty = "CustomerID";

		/// <summary>
		/// Represents "DeliveryAddress" property name.
		/// </summary>
		public const string DeliveryAddressProperty = "DeliveryAddress";

		/// <summary>
		/// Represents "EmployeeID" property name.
		/// </summary>
		public const string EmployeeIDProperty = "EmployeeID";

		/// <summary>
		/// Represents "BankID" property name.
		/// </summary>
		public const string BankIDProperty = "BankID";

		/// <summary>
		/// Represents "OrderDate" property name.
		/// </summary>
		public const string OrderDateProperty = "OrderDate";

		/// <summary>
		/// Represents "DeliveryDate" property name.
		/// </summary>
		public const string DeliveryDateProperty = "DeliveryDate";

		/// <summary>
		/// Represents "DepotID" property name.
		/// </summary>
		public const string DepotIDProperty = "DepotID";

		/// <summary>
		/// Represents "ManagementUnitID" property name.
		/// </summary>
		public const string ManagementUnitIDProperty = "ManagementUnitID";

		/// <summary>
		/// Represents "DistributorDepotID" property name.
		/// </summary>
		public const string DistributorDepotIDProperty = "DistributorDepotID";

		/// <summary>
		/// Represents "OperatorID" property name.
		/// </summary>
		public const string OperatorIDProperty = "OperatorID";

		/// <summary>
		/// Represents "PaymentModeID" property name.
		/// </summary>
		public const string PaymentModeIDProperty = "PaymentModeID";

		/// <summary>
		/// Represents "Value" property name.
		/// </summary>
		public const string ValueProperty = "Value";

		/// <summary>
		/// Represents "VATValue" property name.
		/// </summary>
		public const string VATValueProperty = "VATValue";

		/// <summary>
		/// Represents "DeliveredValue" property name.
		/// </summary>
		public const string DeliveredValueProperty = "DeliveredValue";

		/// <summary>
		/// Represents "DeliveredTotalValue" property name.
		/// </summary>
		public const string DeliveredTotalValueProperty = "DeliveredTotalValue";

		/// <summary>
		/// Represents "Main" property name.
		/// </summary>
		public const string MainProperty = "Main";

		/// <summary>
		/// Represents "PaymentType" property name.
		/// </summary>
		public const string PaymentTypeProperty = "PaymentType";

		/// <summary>
		/// Represents "PaymentTerm" property name.
		/// </summary>
		public const string PaymentTermProperty = "PaymentTerm";

		/// <summary>
		/// Represents "Comment" property name.
		/// </summary>
		public const string CommentProperty = "Comment";

		/// <summary>
		/// Represents "Weight" property name.
		/// </summary>
		public const string WeightProperty = "Weight";

		/// <summary>
		/// Represents "DeliveredWeight" property name.
		/// </summary>
		public const string DeliveredWeightProperty = "DeliveredWeight";

		/// <summary>
		/// Represents "SavedDate" property name.
		/// </summary>
		public const string SavedDateProperty = "SavedDate";

		/// <summary>
		/// Represents "OrderID" property name.
		/// </summary>
		public const string OrderIDProperty = "OrderID";

		/// <summary>
		/// Represents "DerogationID" property name.
		/// </summary>
		public const string DerogationIDProperty = "DerogationID";

		/// <summary>
		/// Represents "SaleTypeID" property name.
		/// </summary>
		public const string SaleTypeIDProperty = "SaleTypeID";

		/// <summary>
		/// Represents "ExceptionsMask" property name.
		/// </summary>
		public const string ExceptionsMaskProperty = "ExceptionsMask";

		/// <summary>
		/// Represents "ProductsCount" property name.
		/// </summary>
		public const string ProductsCountProperty = "ProductsCount";

		/// <summary>
		/// Represents the maxlength of <see cref="Comment"/> property.
		/// </summary>
		public const int CommentMaxLength = 255;

		#endregion

		#region Public Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="Order"/> class.
		/// </summary>
		protected Order()
        {
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the ID instance of this order.
		/// </summary>
		[JsonProperty]
		public override int ID
		{
			// Passes straight through to the base ID; the override is where the JsonProperty
			// attribute marks it for opt-in serialization.
			get { return base.ID; }
			set { base.ID = value; }
		}

		[JsonProperty]
		public int? UHeaderID
		{
			get
			{
				return _uHeaderID;
			}
			
			protected set
			{
				// Every property setter in this class follows this pattern: keep the old value,
				// and only assign and raise OnPropertyChanged when the value really differs.
				// Setting the same value again therefore raises no notification.
				int? previousValue = _uHeaderID;

				// For nullable ints the lifted != treats two nulls as equal, so assigning null
				// over null does nothing, while null to 5 or 5 to null notifies.
				if (previousValue != value)
				{
					_uHeaderID = value;

					OnPropertyChanged(UHeaderIDProperty);
				}
			}
		}

		[JsonProperty]
		public int? TransactionID
		{
			get
			{
				return _transactionID;
			}
			
			protected set
			{
				int? previousValue = _transactionID;

				if (previousValue != value)
				{
					_transactionID = value;

					OnPropertyChanged(TransactionIDProperty);
				}
			}
		}

		[JsonProperty]
		public int? VisitID
		{
			get
			{
				return _visitID;
			}
			
			protected set
			{
				int? previousValue = _visitID;

				if (previousValue != value)
				{
					_visitID = value;

					OnPropertyChanged(VisitIDProperty);
				}
			}
		}

		[JsonProperty]
		public int CustomerID
		{
			get
			{
				return _customerID;
			}
			
			protected set
			{
				int previousValue = _customerID;

				if (previousValue != value)
				{
					_customerID = value;

					OnPropertyChanged(CustomerIDProperty);
				}
			}
		}

		[JsonProperty]
		public string DeliveryAddress
		{
			get
			{
				return _deliveryAddress;
			}
			
			protected set
			{
				string previousValue = _deliveryAddress;

				if (previousValue != value)
				{
					_deliveryAddress = value;

					OnPropertyChanged(DeliveryAddressProperty);
				}
			}
		}

		[JsonProperty]
		public int EmployeeID
		{
			get
			{
				return _employeeID;
			}
			
			protected set
			{
				int previousValue = _employeeID;

				if (previousValue != value)
				{
					_employeeID = value;

					OnPropertyChanged(EmployeeIDProperty);
				}
			}
		}

		[JsonProperty]
		public int BankID
		{
			get
			{
				return _bankID;
			}
			
			protected set
			{
				int previousValue = _bankID;

				if (previousValue != value)
				{
					_bankID = value;

					OnPropertyChanged(BankIDProperty);
				}
			}
		}

		[JsonProperty]
		public DateTime OrderDate
		{
			get
			{
				return _orderDate;
			}
			
			protected set
			{
				DateTime previousValue = _orderDate;

				if (previousValue != value)
				{
					_orderDate = value;

					OnPropertyChanged(OrderDateProperty);
				}
			}
		}

		[JsonProperty]
		public DateTime DeliveryDate
		{
			get
			{
				return _deliveryDate;
			}
			
			protected set
			{
				DateTime previousValue = _deliveryDate;

				if (previousValue != value)
				{
					_deliveryDate = value;

					OnPropertyChanged(DeliveryDateProperty);
				}
			}
		}

		[JsonProperty]
		public int DepotID
		{
			get
			{
				return _depotID;
			}
			
			protected set
			{
				int previousValue = _depotID;

				if (previousValue != value)
				{
					_depotID = value;

					OnPropertyChanged(DepotIDProperty);
				}
			}
		}

		[JsonProperty]
		public int? ManagementUnitID
		{
			get
			{
				return _managementUnitID;
			}
			
			protected set
			{
				int? previousValue = _managementUnitID;

				if (previousValue != value)
				{
					_managementUnitID = value;

					OnPropertyChanged(ManagementUnitIDProperty);
				}
			}
		}

		[JsonProperty]
		public int? DistributorDepotID
		{
			get
			{
				return _distributorDepotID;
			}
			
			protected set
			{
				int? previousValue = _distributorDepotID;

				if (previousValue != value)
				{
					_distributorDepotID = value;

					OnPropertyChanged(DistributorDepotIDProperty);
				}
			}
		}

		[JsonProperty]
		public int? OperatorID
		{
			get
			{
				return _operatorID;
			}
			
			protected set
			{
				int? previousValue = _operatorID;

				if (previousValue != value)
				{
					_operatorID = value;

					OnPropertyChanged(OperatorIDProperty);
				}
			}
		}

		[JsonProperty]
		public int PaymentModeID
		{
			get
			{
				return _paymentModeID;
			}
			
			protected set
			{
				int previousValue = _paymentModeID;

				if (previousValue != value)
				{
					_paymentModeID = value;

					OnPropertyChanged(PaymentModeIDProperty);
				}
			}
		}

		/// <summary>
		/// Gets the value without VAT.
		/// </summary>
		[JsonProperty]
		public decimal Value
		{
			get
			{
				return _value;
			}
			
			protected set
			{
				decimal previousValue = _value;

				if (previousValue != value)
				{
					_value = value;

					OnPropertyChanged(ValueProperty);
				}
			}
		}

		/// <summary>
		/// Gets the VAT value.
		/// </summary>
		[JsonProperty]
		public decimal VATValue
		{
			get
			{
				return _vatValue;
			}
			
			protected set
			{
				decimal previousValue = _vatValue;

				if (previousValue != value)
				{
					_vatValue = value;

					OnPropertyChanged(VATValueProperty);
				}
			}
		}

		/// <summary>
		/// Gets the delivered value without VAT.
		/// </summary>
		[JsonProperty]
		public decimal DeliveredValue
		{
			get
			{
				return _deliveredValue;
			}
			
			protected set
			{
				decimal previousValue = _deliveredValue;

				if (previousValue != value)
				{
					_deliveredValue = value;

					OnPropertyChanged(DeliveredValueProperty);
				}
			}
		}

		/// <summary>
		/// Gets the total delivered value (with VAT).
		/// </summary>
		[JsonProperty]
		public decimal DeliveredTotalValue
		{
			get
			{
				return _deliveredTotalValue;
			}
			
			protected set
			{
				decimal previousValue = _deliveredTotalValue;

				if (previousValue != value)
				{
					_deliveredTotalValue = value;

					OnPropertyChanged(DeliveredTotalValueProperty);
				}
			}
		}

		[JsonProperty]
		public bool Main
		{
			get
			{
				return _main;
			}
			
			protected set
			{
				bool previousValue = _main;

				if (previousValue != value)
				{
					_main = value;

					OnPropertyChanged(MainProperty);
				}
			}
		}

		[JsonProperty]
		public int PaymentType
		{
			get
			{
				return _paymentType;
			}
			
			protected set
			{
				int previousValue = _paymentType;

				if (previousValue != value)
				{
					_paymentType = value;

					OnPropertyChanged(PaymentTypeProperty);
				}
			}
		}

		[JsonProperty]
		public string Comment
		{
			get
			{
				return _comment;
			}
			
			protected set
			{
				string previousValue = _comment;

				if (previousValue != value)
				{
					_comment = value;

					// Validation runs on every real change. A 300-character comment sets an error
					// message built from the friendly property name and 255; a change to a comment
					// of 255 characters or fewer clears the error with an empty string. The
					// comment is stored in either case.
					if (!string.IsNullOrEmpty(_comment) && (_comment.Length > CommentMaxLength))
						SetPropertyError(CommentProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(CommentProperty), CommentMaxLength));
					else
						SetPropertyError(CommentProperty, string.Empty);

					// The error state is updated before the notification so listeners reacting to
					// the change see the current error.
					OnPropertyChanged(CommentProperty);
				}
			}
		}

		/// <summary>
		/// Gets the payment term
		/// </summary>
		[JsonProperty]
		public int PaymentTerm
		{
			get
			{
				return _paymentTerm;
			}
			
			protected set
			{
				int previousValue = _paymentTerm;

				if (previousValue != value)
				{
					_paymentTerm = value;

					OnPropertyChanged(PaymentTermProperty);
				}
			}
		}

		/// <summary>
		/// Gets the weight.
		/// </summary>
		[JsonProperty]
		public decimal Weight
		{
			get
			{
				return _weight;
			}
			
			protected set
			{
				decimal previousValue = _weight;

				if (previousValue != value)
				{
					_weight = value;

					OnPropertyChanged(WeightProperty);
				}
			}
		}

		/// <summary>
		/// Gets the delivered weight.
		/// </summary>
		[JsonProperty]
		public decimal DeliveredWeight
		{
			get
			{
				return _deliveredWeight;
			}
			
			protected set
			{
				decimal previousValue = _deliveredWeight;

				if (previousValue != value)
				{
					_deliveredWeight = value;

					OnPropertyChanged(DeliveredWeightProperty);
				}
			}
		}
        
		/// <summary>
		/// Gets the date/time when this order was saved.
		/// </summary>
		[JsonProperty]
		public DateTime? SavedDate
		{
			get
			{
				return _savedDate;
			}

			protected set
			{
				DateTime? previousValue = _savedDate;

				if (previousValue != value)
				{
					_savedDate = value;

					OnPropertyChanged(SavedDateProperty);
				}
			}
		}

        /// <summary>
        /// Gets the order ID.
        /// </summary>
        [JsonProperty]
        public int? OrderID
        {
            get
            {
                return _orderID;
            }

			protected set
			{
				int? previousValue = _orderID;

				if (previousValue != value)
				{
					_orderID = value;

					OnPropertyChanged(OrderIDProperty);
				}
            }
        }

		/// <summary>
		/// Gets the derogation ID.
		/// </summary>
		[JsonProperty]
		public int? DerogationID
		{
			get
			{
				return _derogationID;
			}

			protected set
			{
				int? previousValue = _derogationID;

				if (previousValue != value)
				{
					_derogationID = value;

					OnPropertyChanged(DerogationIDProperty);

					// The cached Derogation belongs to the old ID, so it is dropped and the
					// Derogation getter fetches the new one on demand.
					_derogation = null;
				}
			}
		}

		/// <summary>
		/// Gets the derogation.
		/// </summary>
		public Derogation Derogation
		{
			get
			{
				// No DerogationID means no derogation; nothing is loaded or cached.
				if (!_derogationID.HasValue)
					return null;

				// Loaded once per ID through Derogation.GetByID and kept until DerogationID
				// changes.
				if (_derogation == null)
					_derogation = Derogation.GetByID(_derogationID.Value);

				return _derogation;
			}
			set
			{
				// Writes the backing fields directly, so no property-change notification is raised
				// for DerogationID here.
				_derogation = value;

				// A null assignment only empties the cache; _derogationID keeps its value, so a
				// later read loads the derogation again from that ID.
				if (_derogation != null)
					_derogationID = _derogation.ID;
			}
		}

		/// <summary>
		/// Gets the exceptions mask.
		/// </summary>
		[JsonProperty]
		public OperationExceptionsMask ExceptionsMask
		{
			get
			{
				return _exceptionsMask;
			}

			protected set
			{
				OperationExceptionsMask previousValue = _exceptionsMask;

				if (previousValue != value)
				{
					_exceptionsMask = value;

					OnPropertyChanged(ExceptionsMaskProperty);
				}
			}
		}

		/// <summary>
		/// Gets the order's products.
		/// </summary>
		public OrderDetailCollection Details
		{
			get
			{
				if (_details == null)
				{
					// New orders start with an empty collection. Persisted orders load their lines
					// by UHeader ID when unfinished, or by order ID otherwise, both keyed on this
					// order's ID.
					_details = State == ObjectState.New ? new OrderDetailCollection(this) : new OrderDetailCollection(this, IsUnfinished ? OrderDetail.GetUnfinishedByUHeaderID(ID) : OrderDetail.GetByOrderID(ID));
					// Loading the lines refreshes the count, replacing whatever the [Details]
					// column supplied.
					_productsCount = _details.Count;
				}

				return _details;
			}
		}

		/// <summary>
		/// Gets the products count.
		/// </summary>
		[JsonProperty("Details")]
		public int ProductsCount => _productsCount;

		/// <summary>
		/// Gets whether this instance is unfinished.
		/// </summary>
		public bool IsUnfinished => ID == UHeaderID;

		/// <summary>
		/// Gets the order total value (including VAT).
		/// </summary>
		public decimal TotalValue
		{
			// Value excludes VAT, so the total adds VATValue: for example, 100.00 plus 22.00 gives
			// 122.00.
			get { return Value + VATValue; }
		}

		/// <summary>
		/// Gets the sale type ID
		/// </summary>
		public int SaleTypeID => 0;

		#endregion

		#region Private Methods

		/// <summary>
		/// Disposes the cached detail collection and clears it, so the next Details access builds a
		/// fresh one from the database.
		/// </summary>
		private void ResetDetails()
		{
			if (_details != null)
			{
				_details.Dispose();
				_details = null;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Gets the value that has to affect the client's credit.
		/// </summary>
		/// <returns></returns>
		public decimal GetValueThatAffectsCredit()
		{
			// The sign of PaymentTerm picks the setting. A positive term or exactly -1000 uses the
			// term-payment setting, 0 uses the down-payment setting, and any other negative value
			// uses the advance setting. Each setting defaults to false when absent, and when it is
			// false the method returns 0. With PaymentTerm 30, the term setting on, and totals of
			// 100 + 22, the result is 122.
			if ((PaymentTerm > 0) || (PaymentTerm == -1000)) // Term
				return ApplicationContext.Current.GetSetting("OrderTermPaymentInCredit", false) ? TotalValue : 0;
			if (PaymentTerm == 0) // Down
				return ApplicationContext.Current.GetSetting("OrderDownPaymentInCredit", false) ? TotalValue : 0;
			// Reached for negatives other than -1000, since -1000 was taken by the first branch.
			if (PaymentTerm < 0) // -1
				return ApplicationContext.Current.GetSetting("OrderAdvancePaymentInCredit", false) ? TotalValue : 0;

			return 0;
		}

        #endregion

        /// <summary>
        /// Generates an order instance from a delivery's header.
        /// </summary>
        /// <param name="sHeader">The delivery header</param>
        /// <param name="delayedSeconds">The number of seconds to sum to SHeader.Date to create OrderDate</param>
        /// <returns></returns>
        public static Order GenerateFrom(SHeader sHeader, int delayedSeconds)
        {
            // A negative delay is rejected before anything is built. Zero keeps the header date
            // unchanged.
            if (delayedSeconds < 0) throw new ArgumentOutOfRangeException("delayedSeconds");

            // The initializer runs the protected setters in order, so each assignment raises its
            // change notification and Comment goes through the length check. DeliveryDate.Value
            // and ManagementUnitID.Value throw InvalidOperationException if the header leaves
            // either of them null. OrderDate is the header date shifted by the delay: 10:00:00
            // with 5 seconds gives 10:00:05. Delivered amounts and weight start at 0, and
            // SavedDate is the local time of generation.
            var instance = new Order
            {
                OriginalState = ObjectState.New,
                Dirty = true,
                UHeaderID = sHeader.UHeaderID,
                VisitID = sHeader.VisitID,
                CustomerID = sHeader.CustomerID,
                DeliveryAddress = sHeader.DeliveryAddress,
                EmployeeID = sHeader.EmployeeID,
                BankID = sHeader.BankID,
                OrderDate = sHeader.Date.AddSeconds(delayedSeconds),
                DeliveryDate = sHeader.DeliveryDate.Value,
                DepotID = sHeader.DepotID,
                ManagementUnitID = sHeader.ManagementUnitID.Value,
                DistributorDepotID = sHeader.DistributorDepotID,
                OperatorID = sHeader.OperatorID,
                PaymentModeID = sHeader.PaymentModeID,
                Value = sHeader.Value,
                VATValue = sHeader.VATValue,
                DeliveredValue = 0,
                DeliveredTotalValue = 0,
                Main = sHeader.Main,
                PaymentType = sHeader.PaymentTypeID,
                Comment = sHeader.Comment,
                PaymentTerm = sHeader.PaymentTerm,
                Weight = sHeader.Weight,
                DeliveredWeight = 0,
                SavedDate = DateTime.Now,
                ExceptionsMask = sHeader.ExceptionsMask,
                DerogationID = sHeader.DerogationID
            };

            // Grouped lines get their group number, and their LineNo restarts at 1 in each group:
            // a group with two lines gives 1 and 2, the next group starts again at 1.
            foreach (var groupNumber in sHeader.GetGroupNumbers(false))
            {
                int lineNo = 1;

                foreach (var sdetail in sHeader.GetGroupDetails(groupNumber))
                {
                    // Each header detail becomes an order detail through OrderDetail.GenerateFrom
                    // before group and line numbers are overwritten here.
                    var od = OrderDetail.GenerateFrom(sdetail);
                    od.GroupNo = groupNumber;
                    od.LineNo = lineNo++;

                    // The first Details access creates the empty collection for this new instance,
                    // and later calls reuse it.
                    instance.Details.Add(od);
                }
            }

            // Lines of group 0 are numbered separately from the grouped lines, again starting at
            // 1.
            int lNo = 1;

			foreach (var sdetail in sHeader.GetGroupDetails(0))
			{
				// Zero-price lines generated from a discount product are skipped and take no line
				// number. For lines A, B (such a discount line) and C, A gets 1 and C gets 2.
				if (sdetail.IsGeneratedFromDiscountProduct && sdetail.Price == 0)
					continue;

                var od = OrderDetail.GenerateFrom(sdetail);
                od.GroupNo = 0;
                od.LineNo = lNo++;

                instance.Details.Add(od);
            }

			// Refreshes the stored count after all lines have been added, so ProductsCount and the
			// @ProductsCount parameter match the collection.
			instance._productsCount = instance.Details.Count;

			return instance;
        }

        /// <summary>
		/// Gets the instance that has the specified ID.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public static Order GetByID(int id)
		{
            // Reads from _Orders through GetSelectQuery; the factory reaches the protected
            // constructor, and Initialize fills each row into the new instance.
            return GetByID(id, () => new Order(), GetSelectQuery, false);
		}

        /// <summary>
        /// Gets the instances that have the specified customer ID.
        /// </summary>
        /// <param name="customerID"></param>
        /// <returns></returns>
        public static List<Order> GetByCustomerID(int customerID)
        {
            // Builds an equality filter on CustomerID and hands it to GetList, so it reads _Orders
            // with the full select query.
            return GetList(PropertyEquals(CustomerIDProperty, customerID));
        }

		/// <summary>
		/// Gets all instances.
		/// </summary>
		/// <returns></returns>
		public static List<Order> GetAll()
		{
			// The cast gives the null literal the filter type so this one-argument GetList
			// overload is chosen.
			return GetList((IFilterSpecification<Order>)null);
		}

		/// <summary>
		/// Gets all instances that satisfies the specified filter.
		/// </summary>
		/// <param name="filterSpecification"></param>
		/// <returns></returns>
		public static List<Order> GetList(IFilterSpecification<Order> filterSpecification)
		{
            // Every _Orders list read funnels through here with the 31-column select query, which
            // lets Initialize also read the delivered amounts, SavedDate and OrderID.
            return GetList(filterSpecification, () => new Order(), GetSelectQuery);
		}

		/// <summary>
		/// Gets the unfinished instance that has the specified ID.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public static Order GetUnfinishedByID(int id)
		{
			// Same lookup as GetByID but against _UHeaders, whose query returns 26 columns.
			// Initialize therefore leaves the delivered amounts, SavedDate and OrderID at their
			// defaults.
			return GetByID(id, () => new Order(), GetUHeaderSelectQuery, false);
		}

		/// <summary>
		/// Gets the unfinished instances that have the specified customer ID.
		/// </summary>
		/// <param name="customerID"></param>
		/// <returns></returns>
		public static List<Order> GetUnfinishedByCustomerID(int customerID)
		{
			// Adds a SaleTypeID equals 0 condition to the customer filter. The SaleTypeID property
			// on this class is fixed at 0.
			return GetUnfinishedByFilter(
				PropertyEquals(CustomerIDProperty, customerID)
				.And(PropertyEquals(SaleTypeIDProperty, 0))
			);
		}

		/// <summary>
		/// Gets all unfinished instances.
		/// </summary>
		/// <returns></returns>
		public static List<Order> GetUnfinishedAll()
		{
			// All unfinished reads share the SaleTypeID = 0 condition; this one adds nothing else.
			return GetUnfinishedByFilter(PropertyEquals(SaleTypeIDProperty, 0));
		}

		/// <summary>
		/// Gets all unfinished instances that satisfies the specified filter.
		/// </summary>
		/// <param name="filterSpecification"></param>
		/// <returns></returns>
		public static List<Order> GetUnfinishedByFilter(IFilterSpecification<Order> filterSpecification)
		{
			// Same list mechanism as GetList, but with the _UHeaders query, so every row's
			// UHeaderID equals its ID and IsUnfinished is true.
			return GetList(filterSpecification, () => new Order(), GetUHeaderSelectQuery);
		}

		/// <summary>
		/// Saves the specified <see cref="Order"/> in the database.
		/// </summary>
		/// <param name="instance"></param>
		/// <returns></returns>
		public static Order Save(Order instance)
		{
            // Unchanged objects skip the database entirely and come back as the same instance.
            if (instance.State == ObjectState.Unchanged) return instance;

            // The database layer receives the counter's GetNextValue as a delegate to obtain an
            // ID, and returns the ID it used, or null.
            int? newID = Data.DataContext.Database.SaveBusinessObject(instance, DbCounter.Current.GetNextValue);

            // A null ID from the database layer makes Save return null instead of an order.
            if (!newID.HasValue) return null;

            // The caller receives a fresh instance read back from _Orders, not the object passed
            // in, so references to the old instance become stale.
            return GetByID(newID.Value);
		}

		/// <summary>
		/// Saves the specified <see cref="Order"/> in the database along with its details.
		/// </summary>
		/// <param name="instance">The instance to save.</param>
		/// <param name="transactionID">The transaction the current operation needs to belongs to.</param>
		public static Order SaveComplete(Order instance, int? transactionID)
		{
			if (instance.State != ObjectState.Delete)
			{
				// Order details MUST be evaluated before calling Save method cause its State is saved to ObjectState.Unchanged
				// when it belongs to an Order that is going to be deleted (by deferring evaluation a deletion lead to no operation performed cause
				// a changed state is expected for beginning the deletion procedure)

				var details = instance.Details;

				// From here on, instance refers to the reloaded copy returned by Save.
				instance = Order.Save(instance);

				// Details are saved only when the collection reports changes; an untouched
				// collection leaves the detail rows as they are.
				if (details.HasChanges())
				{
					// The collection was captured from the pre-save object, so it is rebound to
					// the reloaded order before its lines are written.
					details.SetParent(instance);
					details.Save();
				}
				
				// Drops any collection cached on the reloaded instance, so a later Details access
				// reads the lines just saved.
				instance.ResetDetails();

				// With no transaction given, the order's own ID becomes its TransactionID, e.g.
				// order 42 gets TransactionID 42.
				if (!transactionID.HasValue) transactionID = instance.ID; // Assign order as transaction of itself

				// The column is written with a direct UPDATE after the order row exists, because
				// the order's own ID may be needed as the value.
				Data.DataContext.Database.ExecuteNonQuery("UPDATE [_Orders] SET [TransactionID] = @TransactionID WHERE [ID] = @OrderID",
					 DataContext.Database.CreateParameter(TransactionIDProperty, DbType.Int32, transactionID),
					 DataContext.Database.CreateParameter(OrderIDProperty, DbType.Int32, instance.ID));

				// The property is set after the UPDATE so the returned object carries the same
				// TransactionID as the row, and AcceptChanges is called after that assignment.
				instance.TransactionID = transactionID;
				instance.AcceptChanges();

				// Records the link between the source UHeader and the saved order, flagged dirty.
				// The delete branch below removes this row by the same pair.
				Data.DataContext.Database.ExecuteNonQuery("INSERT INTO [_UHeaderOrders] ([_Dirty], [UHeaderID], [OrderID]) VALUES (@Dirty, @UHeaderID, @OrderID)",
					DataContext.Database.CreateParameter(DirtyProperty, DbType.Boolean, true),
					DataContext.Database.CreateParameter(UHeaderIDProperty, DbType.Int32, instance.UHeaderID),
					DataContext.Database.CreateParameter(OrderIDProperty, DbType.Int32, instance.ID));

			}
			else
			{
				// The link row is matched on the ID the insert stored.
				Data.DataContext.Database.ExecuteNonQuery("DELETE FROM [_UHeaderOrders] WHERE [UHeaderID] = @UHeaderID AND [OrderID] = @OrderID",
					 DataContext.Database.CreateParameter(UHeaderIDProperty, DbType.Int32, instance.UHeaderID),
					 DataContext.Database.CreateParameter(OrderIDProperty, DbType.Int32, instance.ID));

				// Clearing and then saving the collection removes the detail rows before the order
				// row itself is deleted.
				instance.Details.Clear();
				instance.Details.Save();
				// The delete goes through the same Save path, and its result is returned to the
				// caller.
				instance = Order.Save(instance);
			}

            return instance;
		}


		#region Protected Methods

		/// <summary>
		/// Initializes a new instance from the current <see cref="IDataRecord"/>.
		/// </summary>
		/// <param name="record">The <see cref="IDataRecord"/> from which retrieving the data.</param>
		protected override void Initialize(IDataRecord record)
		{
			// Ordinals follow the SELECT column order exactly. The first 26 (0–25) are shared by
			// both select queries, so reordering a query column means changing the matching line
			// here. Fields are written directly, so no notifications or Comment validation run
			// while loading.
			_dirty = record.GetBoolean(0);
			_id = record.GetInt32(1);
			_uHeaderID = record.IsDBNull(2) ? null : (int?)record.GetInt32(2);
			_transactionID = record.IsDBNull(3) ? null : (int?)record.GetInt32(3);
			_main = record.GetBoolean(4);
			_visitID = record.IsDBNull(5) ? null : (int?)record.GetInt32(5);
			_customerID = record.GetInt32(6);
			// A NULL delivery address stays null, whereas a NULL comment below becomes an empty
			// string.
			_deliveryAddress = record.IsDBNull(7) ? null : record.GetString(7);
			_employeeID = record.GetInt32(8);
			_bankID = record.GetInt32(9);
			_orderDate = record.GetDateTime(10);
			_deliveryDate = record.GetDateTime(11);
			_depotID = record.GetInt32(12);
			_managementUnitID = record.IsDBNull(13) ? null : (int?)record.GetInt32(13);
			_distributorDepotID = record.IsDBNull(14) ? null : (int?)record.GetInt32(14);
			_operatorID = record.IsDBNull(15) ? null : (int?)record.GetInt32(15);
			_paymentModeID = record.GetInt32(16);
			_paymentTerm = record.GetInt32(17);
			// PaymentType is read as a 16-bit value and widened to int.
			_paymentType = record.GetInt16(18);
			_value = record.GetDecimal(19);
			_vatValue = record.GetDecimal(20);
			_weight = record.GetDecimal(21);
			_comment = record.IsDBNull(22) ? string.Empty : record.GetString(22);
			_exceptionsMask = (OperationExceptionsMask)record.GetInt16(23);
			_derogationID = record.IsDBNull(24) ? null : (int?)record.GetInt32(24);
			// Column 25 is [Details] in the _Orders query and [ProductsCount] in the _UHeaders
			// query; both hold the line count.
			_productsCount = record.GetInt32(25);

			// Only the _Orders query returns more than 26 columns, so this block fills the
			// delivered amounts, SavedDate and OrderID for finished orders only.
			if (record.FieldCount > 26)
			{
				_deliveredValue = record.GetDecimal(26);
				_deliveredTotalValue = record.GetDecimal(27);
				_deliveredWeight = record.GetDecimal(28);
				_savedDate = record.IsDBNull(29) ? null : (DateTime?)record.GetDateTime(29);
				_orderID = record.IsDBNull(30) ? null : (int?)record.GetInt32(30);
			}
		}

		#endregion

		#region Private Methods

		private static string GetSelectQuery()
		{
			// 31 columns in Initialize's ordinal order; the line count is stored in the [Details]
			// column.
			return "SELECT [_Dirty], [ID], [UHeaderID], [TransactionID], [Main], [VisitID], [CustomerID], [DeliveryAddress], [EmployeeID], [BankID], [OrderDate], [DeliveryDate], [DepotID], [ManagementUnitID], [DistributorDepotID], [OperatorID], [PaymentModeID], [PaymentTerm], [PaymentType], [Value], [VATValue], [Weight], [Comment], [ExceptionsMask], [DerogationID], [Details], [DeliveredValue], [DeliveredTotalValue], [DeliveredWeight], [SavedDate], [OrderID] FROM [_Orders]";
		}

		private static string GetInsertQuery()
		{
			// Column and parameter lists are aligned one to one. ProductsCount is bound to
			// @ProductsCount and stored in [Details].
			return "INSERT INTO [_Orders]([_Dirty], [ID], [UHeaderID], [TransactionID], [VisitID], [CustomerID], [DeliveryAddress], [EmployeeID], [BankID], [OrderDate], [DeliveryDate], [DepotID], [ManagementUnitID], [DistributorDepotID], [OperatorID], [PaymentModeID], [Value], [VATValue], [DeliveredValue], [DeliveredTotalValue], [Main], [PaymentType], [Comment], [PaymentTerm], [Weight], [DeliveredWeight], [SavedDate], [OrderID], [ExceptionsMask], [DerogationID], [Details]) VALUES (@Dirty, @ID, @UHeaderID, @TransactionID, @VisitID, @CustomerID, @DeliveryAddress, @EmployeeID, @BankID, @OrderDate, @DeliveryDate, @DepotID, @ManagementUnitID, @DistributorDepotID, @OperatorID, @PaymentModeID, @Value, @VATValue, @DeliveredValue, @DeliveredTotalValue, @Main, @PaymentType, @Comment, @PaymentTerm, @Weight, @DeliveredWeight, @SavedDate, @OrderID, @ExceptionsMask, @DerogationID, @ProductsCount)";
        }

		private static string GetUpdateQuery()
		{
			// ID is the key in the WHERE clause and is not in the SET list, so an existing row
			// keeps its ID.
			return "UPDATE [_Orders] SET [_Dirty] = @Dirty, [UHeaderID] = @UHeaderID, [TransactionID] = @TransactionID, [VisitID] = @VisitID, [CustomerID] = @CustomerID, [DeliveryAddress] = @DeliveryAddress, [EmployeeID] = @EmployeeID, [BankID] = @BankID, [OrderDate] = @OrderDate, [DeliveryDate] = @DeliveryDate, [DepotID] = @DepotID, [ManagementUnitID] = @ManagementUnitID, [DistributorDepotID] = @DistributorDepotID, [OperatorID] = @OperatorID, [PaymentModeID] = @PaymentModeID, [Value] = @Value, [VATValue] = @VATValue, [DeliveredValue] = @DeliveredValue, [DeliveredTotalValue] = @DeliveredTotalValue, [Main] = @Main, [PaymentType] = @PaymentType, [Comment] = @Comment, [PaymentTerm] = @PaymentTerm, [Weight] = @Weight, [DeliveredWeight] = @DeliveredWeight, [SavedDate] = @SavedDate, [OrderID] = @OrderID, [ExceptionsMask] = @ExceptionsMask, [DerogationID] = @DerogationID, [Details] = @ProductsCount WHERE [ID] = @ID";
		}

		private static string GetDeleteQuery()
		{
			// Removes only the order row; SaveComplete deletes the link row and the detail rows
			// before this runs.
			return "DELETE FROM [_Orders] WHERE [ID] = @ID";
        }

		private static string GetUHeaderSelectQuery()
        {
			// Reads UHeader rows in the first 26 ordinals Initialize expects. ID doubles as
			// UHeaderID and TransactionID, which is what makes IsUnfinished true. Date and
			// PaymentTypeID are renamed to the order's names, and ManagementUnitID is always NULL.
			return "SELECT [_Dirty], [ID], [ID] AS [UHeaderID], [ID] AS [TransactionID], [Main], [VisitID], [CustomerID], [DeliveryAddress], [EmployeeID], [BankID], [Date] AS OrderDate, [DeliveryDate], [DepotID], NULL AS [ManagementUnitID], [DistributorDepotID], [OperatorID], [PaymentModeID], [PaymentTerm], [PaymentTypeID] AS PaymentType, [Value], [VATValue], [Weight], [Comment], [ExceptionsMask], [DerogationID], [ProductsCount] FROM [_UHeaders]";
		}

		#endregion

		#region IDatabaseObject Members

		/// <summary>
		/// These explicit implementations forward to the private static builders, so the database
		/// layer and the GetByID/GetList delegates use the same query text.
		/// </summary>
		string IDatabaseObject.GetDeleteQuery()
		{
			return GetDeleteQuery();
		}

		string IDatabaseObject.GetInsertQuery()
		{
			return GetInsertQuery();
		}

		string IDatabaseObject.GetSelectQuery()
		{
			return GetSelectQuery();
		}

		string IDatabaseObject.GetUpdateQuery()
		{
			return GetUpdateQuery();
		}

		string[] IDatabaseObject.GetUpdateableProperties()
		{
			// Each name here has a case in GetParameterValue that supplies a value for the
			// matching query parameter. Adding a column means updating the insert and update
			// queries, the select query, Initialize, this list and that switch together.
			return new[]
			       	{
			       		DirtyProperty, "ID", UHeaderIDProperty, TransactionIDProperty, VisitIDProperty, CustomerIDProperty, DeliveryAddressProperty, EmployeeIDProperty, BankIDProperty, OrderDateProperty, DeliveryDateProperty, DepotIDProperty, ManagementUnitIDProperty, DistributorDepotIDProperty, OperatorIDProperty, PaymentModeIDProperty, ValueProperty, VATValueProperty, DeliveredValueProperty, DeliveredTotalValueProperty, MainProperty, PaymentTypeProperty, CommentProperty, PaymentTermProperty, WeightProperty, DeliveredWeightProperty, SavedDateProperty, OrderIDProperty, DerogationIDProperty, ExceptionsMaskProperty, ProductsCountProperty
			       	};
		}

		object IDatabaseObject.GetParameterValue(string propertyName)
		{
			// Maps each updatable property name to its current value for the query parameters.
			switch (propertyName)
			{
				case DirtyProperty:
					return Dirty;

				case "ID":
					return ID;

				case UHeaderIDProperty:
					return UHeaderID;

				case TransactionIDProperty:
					return TransactionID;

				case VisitIDProperty:
					return VisitID;

				case CustomerIDProperty:
					return CustomerID;

				case DeliveryAddressProperty:
					return DeliveryAddress;

				case EmployeeIDProperty:
					return EmployeeID;

				case BankIDProperty:
					return BankID;

				case OrderDateProperty:
					return OrderDate;

				case DeliveryDateProperty:
					return DeliveryDate;

				case DepotIDProperty:
					return DepotID;

				case ManagementUnitIDProperty:
					return ManagementUnitID;

				case DistributorDepotIDProperty:
					return DistributorDepotID;

				case OperatorIDProperty:
					return OperatorID;

				case PaymentModeIDProperty:
					return PaymentModeID;

				case ValueProperty:
					return Value;

				case VATValueProperty:
					return VATValue;

				case DeliveredValueProperty:
					return DeliveredValue;

				case DeliveredTotalValueProperty:
					return DeliveredTotalValue;

				case MainProperty:
					return Main;

				case PaymentTypeProperty:
					return PaymentType;

				case CommentProperty:
					return Comment;

				case PaymentTermProperty:
					return PaymentTerm;

				case WeightProperty:
					return Weight;

				case DeliveredWeightProperty:
					return DeliveredWeight;

				case SavedDateProperty:
					return SavedDate;

				case OrderIDProperty:
					return OrderID;

				case ExceptionsMaskProperty:
					return ExceptionsMask;

				case DerogationIDProperty:
					return DerogationID;

				case ProductsCountProperty:
					// Supplies the stored line count for @ProductsCount, which lands in the
					// [Details] column.
					return ProductsCount;

				default:
					// Names not listed above fall back to the base class's GetPropertyValue.
					return GetPropertyValue(propertyName);
			}
		}


		#endregion
	}
}
