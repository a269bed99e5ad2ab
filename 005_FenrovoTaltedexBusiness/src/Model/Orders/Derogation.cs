/*
 * Models a request, tied to a customer and optionally a visit, that carries a snapshot of that
 * customer's credit figures, a bit mask of operation exceptions, a reason, a comment, a status and
 * feedback. The usual path is CreateNew, then the public setters and SetExceptions, then Save or
 * SaveComplete, which writes the row and returns a freshly loaded copy. Rows are read and written
 * through the SQL strings and the column-ordinal Initialize below, so column lists, ordinals and
 * parameter names must change together. The object also serializes to JSON two ways:
 * attribute-driven for JsonConvert, and underscore-keyed through OnWriteJson/OnReadJson.
 * TraceDerogation appends encrypted JSON lines for it and any orders to a data file and uploads
 * it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Security;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Properties;
using Fenrovo.Taltedex.Business.Services;

namespace Fenrovo.Taltedex.Business.Model.Orders
{
	/// <summary>
	/// Opt-in serialization means only members marked JsonProperty reach JsonConvert output; the
	/// private fields travel only through the custom OnWriteJson/OnReadJson pair.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class Derogation :
		TaltedexBusinessObject<Derogation>,
		IDatabaseObject
	{
		#region Private Fields

		/// <summary>
		/// Every field below is copied in the copy constructor, written and read in the custom JSON
		/// methods, loaded in Initialize and listed in the SQL strings; a new field needs all of
		/// these.
		/// </summary>
		private int? _visitId;
		private int _customerId;
		private DateTime _requestDate;

		private int? _paymentTerm;

		private decimal _customerMaxCredit;
		private decimal _employeeMaxCredit;
		private decimal _customerCredit;
		private decimal _employeeCredit;
		private decimal _receiptsValue;
		private decimal _unpaidValue;
		private decimal _overdueValue;
		private DateTime? _oldestDueDate;
		private int _unpaidInvoices;
		private int _overdues;
		private int _maxOverdueDays;
		private decimal? _value;

		/// <summary>
		/// Bit flags grouped by DerogationType; changed only through SetExceptions, ClearExceptions
		/// and ClearCreditLimitException because the setter is private.
		/// </summary>
		private OperationExceptionsMask _exceptionsMask;

		private int _derogationReasonID;
		private string _comment;

		private DerogationStatus _derogationStatus;

		private string _feedback;

		#endregion

		#region Column Config

		/// <summary>
		/// These names serve as change-notification names, property-error keys, filter property
		/// names and keys in GetUpdateableProperties and GetParameterValue.
		/// </summary>
		public const string VisitIDProperty = "VisitID";
		public const string CustomerIDProperty = "CustomerID";
		public const string RequestDateProperty = "RequestDate";

		public const string PaymentTermProperty = "PaymentTerm";

		public const string CustomerMaxCreditProperty = "CustomerMaxCredit";
		public const string EmployeeMaxCreditProperty = "EmployeeMaxCredit";
		public const string CustomerCreditProperty = "CustomerCredit";
		public const string EmployeeCreditProperty = "EmployeeCredit";
		public const string ReceiptsValueProperty = "ReceiptsValue";
		public const string UnpaidValueProperty = "UnpaidValue";
		public const string OverdueValueProperty = "OverdueValue";
		public const string OldestDueDateProperty = "OldestDueDate";
		public const string UnpaidInvoicesProperty = "UnpaidInvoices";
		public const string OverduesProperty = "Overdues";
		public const string MaxOverdueDaysProperty = "MaxOverdueDays";
		public const string ValueProperty = "Value";

		public const string ExceptionsMaskProperty = "ExceptionsMask";

		public const string DerogationReasonIDProperty = "DerogationReasonID";
		public const string CommentProperty = "Comment";

		public const string DerogationStatusProperty = "DerogationStatus";

		public const string FeedbackProperty = "Feedback";

		/// <summary>
		/// Longer values are still stored; the Comment and Feedback setters only record a property
		/// error when this length is exceeded.
		/// </summary>
		public const int CommentMaxLength = 255;
		public const int FeedbackMaxLength = 255;

		#endregion

		#region Constructors

		protected Derogation()
		{
		}

		/// <summary>
		/// Field-by-field copy used by CreateClone; the setters are bypassed, so no change
		/// notifications or validation errors are raised on the copy.
		/// </summary>
		protected Derogation(Derogation instance)
			: base(instance)
		{
			_visitId = instance._visitId;
			_customerId = instance._customerId;
			_requestDate = instance._requestDate;

			_paymentTerm = instance._paymentTerm;

			_customerMaxCredit = instance._customerMaxCredit;
			_employeeMaxCredit = instance._employeeMaxCredit;
			_customerCredit = instance._customerCredit;
			_employeeCredit = instance._employeeCredit;
			_receiptsValue = instance._receiptsValue;
			_unpaidValue = instance._unpaidValue;
			_overdueValue = instance._overdueValue;
			_oldestDueDate = instance._oldestDueDate;
			_unpaidInvoices = instance._unpaidInvoices;
			_overdues = instance._overdues;
			_maxOverdueDays = instance._maxOverdueDays;
			_value = instance._value;

			_exceptionsMask = instance._exceptionsMask;

			_derogationReasonID = instance._derogationReasonID;
			_comment = instance._comment;

			_derogationStatus = instance._derogationStatus;

			_feedback = instance._feedback;
		}

		#endregion

		#region Properties

		#region IIdentifiable

		[JsonProperty]
		public override int ID
		{
			get { return base.ID; }
			set { base.ID = value; }
		}

		#endregion IIdentifiable

		/// <summary>
		/// Like every setter here, it stores and notifies only when the value actually differs, so
		/// assigning the same value raises no PropertyChanged.
		/// </summary>
		[JsonProperty]
		public int? VisitID
		{
			get { return _visitId; }
			protected set
			{
				if (_visitId != value)
				{
					_visitId = value;
					OnPropertyChanged(VisitIDProperty);
				}
			}
		}

		[JsonProperty]
		public int CustomerID
		{
			get { return _customerId; }
			protected set
			{
				if (_customerId != value)
				{
					_customerId = value;
					OnPropertyChanged(CustomerIDProperty);
				}
			}
		}

		[JsonProperty]
		public DateTime RequestDate
		{
			get { return _requestDate; }
			protected set
			{
				if (_requestDate != value)
				{
					_requestDate = value;
					OnPropertyChanged(RequestDateProperty);
				}
			}
		}

		[JsonProperty]
		public int? PaymentTerm
		{
			get { return _paymentTerm; }
			set
			{
				if (_paymentTerm != value)
				{
					_paymentTerm = value;
					OnPropertyChanged(PaymentTermProperty);
				}
			}
		}

		/// <summary>
		/// The credit snapshot fields have internal setters, so only code in this assembly can fill
		/// them.
		/// </summary>
		[JsonProperty]
		public decimal CustomerMaxCredit
		{
			get { return _customerMaxCredit; }
			internal set
			{
				if (_customerMaxCredit != value)
				{
					_customerMaxCredit = value;
					OnPropertyChanged(CustomerMaxCreditProperty);
				}
			}
		}

		[JsonProperty]
		public decimal EmployeeMaxCredit
		{
			get { return _employeeMaxCredit; }
			internal set
			{
				if (_employeeMaxCredit != value)
				{
					_employeeMaxCredit = value;
					OnPropertyChanged(EmployeeMaxCreditProperty);
				}
			}
		}

		[JsonProperty]
		public decimal CustomerCredit
		{
			get { return _customerCredit; }
			internal set
			{
				if (_customerCredit != value)
				{
					_customerCredit = value;
					OnPropertyChanged(CustomerCreditProperty);
				}
			}
		}

		[JsonProperty]
		public decimal EmployeeCredit
		{
			get { return _employeeCredit; }
			internal set
			{
				if (_employeeCredit != value)
				{
					_employeeCredit = value;
					OnPropertyChanged(EmployeeCreditProperty);
				}
			}
		}

		[JsonProperty]
		public decimal ReceiptsValue
		{
			get { return _receiptsValue; }
			internal set
			{
				if (_receiptsValue != value)
				{
					_receiptsValue = value;
					OnPropertyChanged(ReceiptsValueProperty);
				}
			}
		}

		[JsonProperty]
		public decimal UnpaidValue
		{
			get { return _unpaidValue; }
			internal set
			{
				if (_unpaidValue != value)
				{
					_unpaidValue = value;
					OnPropertyChanged(UnpaidValueProperty);
				}
			}
		}

		[JsonProperty]
		public decimal OverdueValue
		{
			get { return _overdueValue; }
			internal set
			{
				if (_overdueValue != value)
				{
					_overdueValue = value;
					OnPropertyChanged(OverdueValueProperty);
				}
			}
		}

		[JsonProperty]
		public DateTime? OldestDueDate
		{
			get { return _oldestDueDate; }
			internal set
			{
				if (_oldestDueDate != value)
				{
					_oldestDueDate = value;
					OnPropertyChanged(OldestDueDateProperty);
				}
			}
		}

		[JsonProperty]
		public int UnpaidInvoices
		{
			get { return _unpaidInvoices; }
			internal set
			{
				if (_unpaidInvoices != value)
				{
					_unpaidInvoices = value;
					OnPropertyChanged(UnpaidInvoicesProperty);
				}
			}
		}

		[JsonProperty]
		public int Overdues
		{
			get { return _overdues; }
			internal set
			{
				if (_overdues != value)
				{
					_overdues = value;
					OnPropertyChanged(OverduesProperty);
				}
			}
		}

		[JsonProperty]
		public int MaxOverdueDays
		{
			get { return _maxOverdueDays; }
			internal set
			{
				if (_maxOverdueDays != value)
				{
					_maxOverdueDays = value;
					OnPropertyChanged(MaxOverdueDaysProperty);
				}
			}
		}

		[JsonProperty]
		public decimal? Value
		{
			get { return _value; }
			set
			{
				if (_value != value)
				{
					_value = value;
					OnPropertyChanged(ValueProperty);
				}
			}
		}

		[JsonProperty]
		public OperationExceptionsMask ExceptionsMask
		{
			get { return _exceptionsMask; }
			private set
			{
				if (_exceptionsMask != value)
				{
					_exceptionsMask = value;
					OnPropertyChanged(ExceptionsMaskProperty);
				}
			}
		}

		/// <summary>
		/// Zero is the only value flagged as missing; a nonzero value, including the int.MinValue
		/// CreateNew assigns to the field directly, clears the error.
		/// </summary>
		[JsonProperty]
		public int DerogationReasonID
		{
			get { return _derogationReasonID; }
			set
			{
				if (_derogationReasonID != value)
				{
					_derogationReasonID = value;

					// The error is set before the change notification so listeners reacting to the
					// change already see the current error state.
					SetPropertyError(
						 DerogationReasonIDProperty,
						 _derogationReasonID == 0
							  ? string.Format(Resources.BusinessObject_MandatoryProperty, GetFriendlyName(DerogationReasonIDProperty))
							  : string.Empty);

					OnPropertyChanged(DerogationReasonIDProperty);
				}
			}
		}

		[JsonProperty]
		public string Comment
		{
			get { return _comment; }
			set
			{
				if (_comment != value)
				{
					_comment = value;

					// Null and empty comments are accepted; only a length over 255 records an
					// error, and the over-long value is kept anyway.
					if ((!string.IsNullOrEmpty(_comment)) &&
						 (_comment.Length > CommentMaxLength))
					{
						SetPropertyError(
							 CommentProperty,
							 string.Format(
								  Resources.BusinessObject_InvalidPropertyLength,
								  GetFriendlyName(CommentProperty),
								  CommentMaxLength));
					}
					else
					{
						SetPropertyError(
							 CommentProperty,
							 string.Empty);
					}

					OnPropertyChanged(CommentProperty);
				}
			}
		}

		/// <summary>
		/// JsonConvert emits this as "DerogationStatusID", matching the database column name rather
		/// than the property name.
		/// </summary>
		[JsonProperty("DerogationStatusID")]
		public DerogationStatus DerogationStatus
		{
			get { return _derogationStatus; }
			set
			{
				if (_derogationStatus != value)
				{
					_derogationStatus = value;
					OnPropertyChanged(DerogationStatusProperty);
				}
			}
		}

		[JsonProperty]
		public string Feedback
		{
			get { return _feedback; }
			set
			{
				if (_feedback != value)
				{
					_feedback = value;

					// Same rule as Comment: empty is fine, over 255 characters records an error
					// but the text is still stored.
					if ((!string.IsNullOrEmpty(_feedback)) &&
						 (_feedback.Length > FeedbackMaxLength))
					{
						SetPropertyError(
							 FeedbackProperty,
							 string.Format(
								  Resources.BusinessObject_InvalidPropertyLength,
								  GetFriendlyName(FeedbackProperty),
								  FeedbackMaxLength));
					}
					else
					{
						SetPropertyError(
							 FeedbackProperty,
							 string.Empty);
					}

					OnPropertyChanged(FeedbackProperty);
				}
			}
		}

		#endregion Propeties

		#region GetCloneCore

		/// <summary>
		/// Relies on the copy constructor, so clones carry every field including the exceptions
		/// mask and status.
		/// </summary>
		protected override Derogation CreateClone()
		{
			return new Derogation(this);
		}

		#endregion

		#region Methods

		/// <summary>
		/// The CreditController case tests eight individual flags and is true if any one is set,
		/// while ClearExceptions clears CreditControllerMask as a whole. Types not handled in the
		/// switch return false.
		/// </summary>
		public bool HasExceptions(DerogationType derogationType)
		{
			switch (derogationType)
			{
				case DerogationType.CreditController:
					return
						ExceptionsMask.HasFlag(OperationExceptionsMask.CustomerBlocked) ||
						ExceptionsMask.HasFlag(OperationExceptionsMask.OwnerBlocked) ||
						ExceptionsMask.HasFlag(OperationExceptionsMask.OwnerExtendedBlock) ||
						ExceptionsMask.HasFlag(OperationExceptionsMask.CreditUnavailable) ||
						ExceptionsMask.HasFlag(OperationExceptionsMask.CreditLimit) ||
						ExceptionsMask.HasFlag(OperationExceptionsMask.InvoicesNo) ||
						ExceptionsMask.HasFlag(OperationExceptionsMask.OverdueNo) ||
						ExceptionsMask.HasFlag(OperationExceptionsMask.OverdueDays);

				case DerogationType.Discounts:
					return ExceptionsMask.HasFlag(OperationExceptionsMask.DiscountsDerogation);

				case DerogationType.PaymentTerm:
					return ExceptionsMask.HasFlag(OperationExceptionsMask.PaymentTermDerogation);
			}

			return false;
		}

		/// <summary>
		/// Clears only the bits belonging to the given type and leaves the others; a type not in
		/// the switch changes nothing.
		/// </summary>
		public void ClearExceptions(DerogationType derogationType)
		{
			switch (derogationType)
			{
				case DerogationType.CreditController:
					ExceptionsMask &= ~OperationExceptionsMask.CreditControllerMask;
					break;

				case DerogationType.Discounts:
					ExceptionsMask &= ~OperationExceptionsMask.DiscountsDerogation;
					break;

				case DerogationType.PaymentTerm:
					ExceptionsMask &= ~OperationExceptionsMask.PaymentTermDerogation;
					break;
			}
		}

		/// <summary>
		/// Narrower than ClearExceptions(CreditController): only CreditLimit is removed, so blocks
		/// or overdue flags remain set.
		/// </summary>
		public void ClearCreditLimitException()
		{
			ExceptionsMask &= ~OperationExceptionsMask.CreditLimit;
		}

		/// <summary>
		/// For CreditController, the argument is ANDed with CreditControllerMask, so bits outside
		/// that mask are dropped; with the default None nothing is added. For Discounts and
		/// PaymentTerm the argument is ignored and the one fixed flag is set. Bits already set are
		/// never cleared here.
		/// </summary>
		public void SetExceptions(
			DerogationType derogationType,
			OperationExceptionsMask exceptionsMask = OperationExceptionsMask.None)
		{
			switch (derogationType)
			{
				case DerogationType.CreditController:
					ExceptionsMask |= OperationExceptionsMask.CreditControllerMask & exceptionsMask;
					break;

				case DerogationType.Discounts:
					ExceptionsMask |= OperationExceptionsMask.DiscountsDerogation;
					break;

				case DerogationType.PaymentTerm:
					ExceptionsMask |= OperationExceptionsMask.PaymentTermDerogation;
					break;
			}
		}

		#region Serialization

		/// <summary>
		/// Keys are the underscore field names that OnReadJson switches on, so renaming one key
		/// means changing both methods.
		/// </summary>
		protected override void OnWriteJson(JsonTextWriter writer)
		{
			base.OnWriteJson(writer);

			writer.WritePropertyValue("_visitID", _visitId);
			writer.WritePropertyValue("_customerID", _customerId, 0);
			writer.WritePropertyValue("_requestDate", _requestDate);

			writer.WritePropertyValue("_paymentTerm", _paymentTerm);

			writer.WritePropertyValue("_customerMaxCredit", _customerMaxCredit, 0.000000m);
			writer.WritePropertyValue("_employeeMaxCredit", _employeeMaxCredit, 0.000000m);
			writer.WritePropertyValue("_customerCredit", _customerCredit, 0.000000m);
			writer.WritePropertyValue("_employeeCredit", _employeeCredit, 0.000000m);
			writer.WritePropertyValue("_receiptsValue", _receiptsValue, 0.000000m);
			writer.WritePropertyValue("_unpaidValue", _unpaidValue, 0.000000m);
			writer.WritePropertyValue("_overdueValue", _overdueValue, 0.000000m);
			writer.WritePropertyValue("_oldestDueDate", _oldestDueDate);
			writer.WritePropertyValue("_unpaidInvoices", _unpaidInvoices, 0);
			writer.WritePropertyValue("_overdues", _overdues, 0);
			writer.WritePropertyValue("_maxOverdueDays", _maxOverdueDays, 0);
			writer.WritePropertyValue("_value", _value);

			writer.WritePropertyValue("_exceptionsMask", _exceptionsMask, OperationExceptionsMask.None);

			writer.WritePropertyValue("_derogationReasonID", _derogationReasonID, 0);
			writer.WritePropertyValue("_comment", _comment);

			writer.WritePropertyValue("_derogationStatus", _derogationStatus);

			writer.WritePropertyValue("_feedback", _feedback);
		}

		/// <summary>
		/// Keys are first normalized: a missing leading underscore is added, and a name ending in
		/// "Id" has every "Id" replaced by "ID". For example "visitId" becomes "_visitId" and then
		/// "_visitID", which matches a case below. Matching is case sensitive, so a key such as
		/// "VisitID" becomes "_VisitID" and falls through to the base class.
		/// </summary>
		protected override void OnReadJson(JsonTextReader reader, string currentProperty)
		{
			if (!currentProperty.StartsWith("_"))
			{
				currentProperty = "_" + currentProperty;
			}

			if (currentProperty.EndsWith("Id"))
			{
				currentProperty = currentProperty.Replace("Id", "ID");
			}

			switch (currentProperty)
			{
				case "_visitID":
					reader.ReadPropertyValue(ref _visitId);
					break;
				case "_customerID":
					reader.ReadPropertyValue(ref _customerId);
					break;
				case "_requestDate":
					reader.ReadPropertyValue(ref _requestDate);
					break;

				case "_paymentTerm":
					reader.ReadPropertyValue(ref _paymentTerm);
					break;

				case "_customerMaxCredit":
					reader.ReadPropertyValue(ref _customerMaxCredit);
					break;
				case "_employeeMaxCredit":
					reader.ReadPropertyValue(ref _employeeMaxCredit);
					break;
				case "_customerCredit":
					reader.ReadPropertyValue(ref _customerCredit);
					break;
				case "_employeeCredit":
					reader.ReadPropertyValue(ref _employeeCredit);
					break;
				case "_receiptsValue":
					reader.ReadPropertyValue(ref _receiptsValue);
					break;
				case "_unpaidValue":
					reader.ReadPropertyValue(ref _unpaidValue);
					break;
				case "_overdueValue":
					reader.ReadPropertyValue(ref _overdueValue);
					break;
				case "_oldestDueDate":
					reader.ReadPropertyValue(ref _oldestDueDate);
					break;
				case "_unpaidInvoices":
					reader.ReadPropertyValue(ref _unpaidInvoices);
					break;
				case "_overdues":
					reader.ReadPropertyValue(ref _overdues);
					break;
				case "_maxOverdueDays":
					reader.ReadPropertyValue(ref _maxOverdueDays);
					break;
				case "_value":
					reader.ReadPropertyValue(ref _value);
					break;

				case "_exceptionsMask":
					reader.ReadPropertyValue(ref _exceptionsMask);
					break;

				case "_derogationReasonID":
					reader.ReadPropertyValue(ref _derogationReasonID);
					break;

				case "_comment":
					reader.ReadPropertyValue(ref _comment);
					break;
				case "_derogationStatus":
				// Both spellings load the status, so data using the JsonProperty name
				// "derogationStatusID" in camel case still maps here.
				case "_derogationStatusID":
					reader.ReadPropertyValue(ref _derogationStatus);
					break;

				case "_feedback":
					reader.ReadPropertyValue(ref _feedback);
					break;

				// Anything not recognized, such as the base object's own keys, is left to the base
				// implementation.
				default:
					base.OnReadJson(reader, currentProperty);
					break;
			}
		}

		#endregion

		#region Static

		/// <summary>
		/// Fields are set directly, so no change notifications or property errors are raised. The
		/// object starts New and dirty, with RequestDate as the local current time, Pending status
		/// and PaymentTerm copied from the customer. DerogationReasonID is int.MinValue rather than
		/// 0, so the mandatory-reason error is not raised until a caller assigns 0.
		/// </summary>
		public static Derogation CreateNew(Customer customer, int visitID)
		{
			return new Derogation()
			{
				OriginalState = ObjectState.New,
				_dirty = true,

				_customerId = customer.ID,
				_visitId = visitID,
				_paymentTerm = customer.PaymentTerm,
				_requestDate = DateTime.Now,
				_derogationReasonID = int.MinValue,
				_derogationStatus = DerogationStatus.Pending,
			};
		}

		/// <summary>
		/// Loads with the shared select query and Initialize; the trailing false is passed through
		/// to the base lookup unchanged.
		/// </summary>
		public static Derogation GetByID(int id)
		{
			return GetByID(
				id,
				() => new Derogation(),
				GetSelectQuery,
				false);
		}

		/// <summary>
		/// Sorting by RequestDate descending makes the first element the most recent request for
		/// that customer and visit; null is returned when the list is null or empty.
		/// </summary>
		public static Derogation GetLast(int customerID, int visitID)
		{
			var derogations = GetList(
				 PropertyEquals(CustomerIDProperty, customerID).And(PropertyEquals(VisitIDProperty, visitID)),
				 () => new Derogation(),
				 GetSelectQuery,
				 new[] { new PropertySortDescriptor(RequestDateProperty, SortDirection.Descending) });

			return derogations == null ? null : derogations.FirstOrDefault();
		}

		/// <summary>
		/// Same filter and newest-first order as GetLast, but returns every match.
		/// </summary>
		public static IList<Derogation> GetVisitDerogations(int customerID, int visitID)
		{
			return GetList(
				 PropertyEquals(CustomerIDProperty, customerID).And(PropertyEquals(VisitIDProperty, visitID)),
				 () => new Derogation(),
				 GetSelectQuery,
				 new[] { new PropertySortDescriptor(RequestDateProperty, SortDirection.Descending) });
		}

		public static List<Derogation> GetList(IFilterSpecification<Derogation> filterSpecification)
		{
			return GetList(
				filterSpecification,
				() => new Derogation(),
				GetSelectQuery);
		}

		public static List<Derogation> GetByCustomerID(int customerID)
		{
			return GetList(PropertyEquals(CustomerIDProperty, customerID));
		}

		/// <summary>
		/// A null filter specification is passed down to load every row.
		/// </summary>
		public static List<Derogation> GetAll()
		{
			return GetList(null);
		}

		/// <summary>
		/// A Clean instance is returned as is without touching the database. Otherwise the row is
		/// saved with DbCounter.Current.GetNextValue passed as the ID source, and a new instance is
		/// loaded by the returned id, so callers must continue with the returned object, not the
		/// one they passed. A null id yields null.
		/// </summary>
		public static Derogation Save(Derogation instance)
		{
			if (instance.State == ObjectState.Clean)
			{
				return instance;
			}

			int? id = DataContext.Database.SaveBusinessObject(
				instance,
				DbCounter.Current.GetNextValue);

			return id == null ? null : GetByID(id.Value);
		}

		/// <summary>
		/// The saved and reloaded instance is traced without orders.
		/// </summary>
		public static Derogation SaveComplete(Derogation instance)
		{
			instance = Save(instance);

			TraceDerogation(instance, null);

			return instance;
		}

		/// <summary>
		/// Any exception from writing the file or uploading it is caught and discarded, so callers
		/// never learn whether tracing worked.
		/// </summary>
		internal static void TraceDerogation(Derogation instance, IList<Order> orders)
		{
			try
			{
				// Write them all to a data file
				var dataFileName = ApplicationContext.Current.GetDataFileName("d", true);
				// Append mode keeps earlier trace lines in the file.
				using (var fileStream = File.Open(dataFileName, FileMode.Append, FileAccess.Write))
				{
					using (var streamWriter = new StreamWriter(fileStream))
					{
						// Write the derogation.
						var derogationJson = JsonConvert.SerializeObject(instance);
						// Each line is encrypted separately, and its type tag ("d|" here) is
						// inside the encrypted text, so a reader must decrypt line by line before
						// it can tell records apart.
						streamWriter.WriteLine(CryptEngine.EncryptText("d|" + derogationJson));

						// Write the orders, details and more for each order.
						if (!orders.IsNullOrEmpty())
						{
							// The order of lines is significant: each order is followed by its
							// details, and each detail by its discount links ("odddl|"), price
							// discount ("odpd|") and comment ("odc|"), so a reader can attach
							// child lines to the last parent seen.
							foreach (var order in orders)
							{
								var orderJson = JsonConvert.SerializeObject(order);
								streamWriter.WriteLine(CryptEngine.EncryptText("o|" + orderJson));

								foreach (var orderDetail in order.Details)
								{
									var detailJson = JsonConvert.SerializeObject(orderDetail);
									streamWriter.WriteLine(CryptEngine.EncryptText("od|" + detailJson));

									if (!orderDetail.DiscountDetailLinks.IsNullOrEmpty())
									{
										foreach (var discountInfo in orderDetail.DiscountDetailLinks)
										{
											var discountInfoJson = JsonConvert.SerializeObject(discountInfo);
											streamWriter.WriteLine(CryptEngine.EncryptText("odddl|" + discountInfoJson));
										}
									}

									if (orderDetail.PriceDiscountInfo != null)
									{
										var priceDiscountJson = JsonConvert.SerializeObject(orderDetail.PriceDiscountInfo);
										streamWriter.WriteLine(CryptEngine.EncryptText("odpd|" + priceDiscountJson));
									}

									if (orderDetail.Comment != null)
									{
										var detailCommentJson = JsonConvert.SerializeObject(orderDetail.Comment);
										streamWriter.WriteLine(CryptEngine.EncryptText("odc|" + detailCommentJson));
									}
								}
							}
						}
					}
				}

				// Push it to the server.
				TaltedexWebService.Instance.UploadDataFile(dataFileName, true);
			}
			catch (Exception)
			{
			}
		}

		#endregion

		#region IDataLoader Members

		/// <summary>
		/// Ordinals follow the column order of GetSelectQuery exactly: 0 is _Dirty, 1 is ID and so
		/// on up to 22 for Feedback, so reordering either side breaks loading. ExceptionsMask is
		/// read as a 16-bit integer and status as a byte before casting, which assumes those column
		/// types. Null Comment and Feedback become empty strings, while null VisitID, PaymentTerm,
		/// OldestDueDate and Value stay null.
		/// </summary>
		protected override void Initialize(IDataRecord record)
		{
			_dirty = record.GetBoolean(0);
			_id = record.GetInt32(1);
			_visitId = record.IsDBNull(2) ? (int?)null : record.GetInt32(2);
			_customerId = record.GetInt32(3);
			_requestDate = record.GetDateTime(4);

			_paymentTerm = record.IsDBNull(5) ? (int?)null : record.GetInt32(5);

			_customerMaxCredit = record.GetDecimal(6);
			_employeeMaxCredit = record.GetDecimal(7);
			_customerCredit = record.GetDecimal(8);
			_employeeCredit = record.GetDecimal(9);
			_receiptsValue = record.GetDecimal(10);
			_unpaidValue = record.GetDecimal(11);
			_overdueValue = record.GetDecimal(12);
			_oldestDueDate = record.IsDBNull(13) ? (DateTime?)null : record.GetDateTime(13);
			_unpaidInvoices = record.GetInt32(14);
			_overdues = record.GetInt32(15);
			_maxOverdueDays = record.GetInt32(16);
			_value = record.IsDBNull(17) ? (decimal?)null : record.GetDecimal(17);

			_exceptionsMask = (OperationExceptionsMask)record.GetInt16(18);

			_derogationReasonID = record.GetInt32(19);
			_comment = record.IsDBNull(20) ? string.Empty : record.GetString(20);

			_derogationStatus = (DerogationStatus) record.GetByte(21);

			_feedback = record.IsDBNull(22) ? string.Empty : record.GetString(22);
		}

		/// <summary>
		/// The column list here fixes the ordinals that Initialize reads.
		/// </summary>
		private static string GetSelectQuery()
		{
			// This method is static because it is used in a static method, and there are no redundancy issues in this case.
			return string.Concat(
				 "SELECT [_Dirty], [ID], [VisitID], [CustomerID], [RequestDate], ",
				 "[PaymentTerm], ",
				 "[CustomerMaxCredit], [EmployeeMaxCredit], [CustomerCredit], [EmployeeCredit], [ReceiptsValue], [UnpaidValue], [OverdueValue], [OldestDueDate], [UnpaidInvoices], [Overdues], [MaxOverdueDays], [Value], ",
				 "[ExceptionsMask], ",
				 "[DerogationReasonID], [Comment], ",
				 "[DerogationStatusID], [Feedback] ",
				 "FROM [_Derogations]");
		}

		private static string GetInsertQuery()
		{
			return
				"INSERT INTO [_Derogations]([_Dirty], [ID], [VisitID], [CustomerID], [RequestDate], " +
				"[PaymentTerm], " +
				"[CustomerMaxCredit], [EmployeeMaxCredit], [CustomerCredit], [EmployeeCredit], " +
				"[ReceiptsValue], [UnpaidValue], [OverdueValue], [OldestDueDate], " +
				"[UnpaidInvoices], [Overdues], [MaxOverdueDays], [Value], " +
				"[ExceptionsMask], " +
				"[DerogationReasonID], [Comment], " +
				"[DerogationStatusID], [Feedback]) " +
				"VALUES (" +
				"@Dirty, @ID, @VisitID, @CustomerID, @RequestDate, " +
				"@PaymentTerm, " +
				"@CustomerMaxCredit, @EmployeeMaxCredit, @CustomerCredit, @EmployeeCredit, " +
				"@ReceiptsValue, @UnpaidValue, @OverdueValue, @OldestDueDate, " +
				"@UnpaidInvoices, @Overdues, @MaxOverdueDays, @Value, " +
				"@ExceptionsMask, " +
				"@DerogationReasonID, @Comment, " +
				"@DerogationStatus, @Feedback" +
				")";
		}

		private static string GetUpdateQuery()
		{
			return
				"UPDATE [_Derogations] SET " +
				"[_Dirty] = @Dirty, [VisitID] = @VisitID, [CustomerID] = @CustomerID, [RequestDate] = @RequestDate, " +
				"[PaymentTerm] = @PaymentTerm, " +
				"[CustomerMaxCredit] = @CustomerMaxCredit, [EmployeeMaxCredit] = @EmployeeMaxCredit, [CustomerCredit] = @CustomerCredit, [EmployeeCredit] = @EmployeeCredit, " +
				"[ReceiptsValue] = @ReceiptsValue, [UnpaidValue] = @UnpaidValue, [OverdueValue] = @OverdueValue, [OldestDueDate] = @OldestDueDate, " +
				"[UnpaidInvoices] = @UnpaidInvoices, [Overdues] = @Overdues, [MaxOverdueDays] = @MaxOverdueDays, [Value] = @Value, " +
				"[ExceptionsMask] = @ExceptionsMask, " +
				"[DerogationReasonID] = @DerogationReasonID, [Comment] = @Comment, " +
				"[DerogationStatusID] = @DerogationStatus, [Feedback] = @Feedback " +
				"WHERE [ID] = @ID";
		}

		private static string GetDeleteQuery()
		{
			return "DELETE FROM [_Derogations] WHERE [ID] = @ID";
		}

		#endregion

		#region IDatabaseObject Members

		/// <summary>
		/// The explicit interface members only forward to the private static query builders, which
		/// the static loaders also use directly.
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

		/// <summary>
		/// This list names the properties the persistence layer turns into parameters; each must be
		/// resolvable by GetParameterValue.
		/// </summary>
		string[] IDatabaseObject.GetUpdateableProperties()
		{
			return new[]
				{
					DirtyProperty,
					"ID",
					VisitIDProperty,
					CustomerIDProperty,
					RequestDateProperty,
					PaymentTermProperty,
					CustomerMaxCreditProperty,
					EmployeeMaxCreditProperty,
					CustomerCreditProperty,
					EmployeeCreditProperty,
					ReceiptsValueProperty,
					UnpaidValueProperty,
					OverdueValueProperty,
					OldestDueDateProperty,
					UnpaidInvoicesProperty,
					OverduesProperty,
					MaxOverdueDaysProperty,
					ValueProperty,
					ExceptionsMaskProperty,
					DerogationReasonIDProperty,
					CommentProperty,
					DerogationStatusProperty,
					FeedbackProperty
				};
		}

		/// <summary>
		/// Values come from the public properties, so nullable properties return null for unset
		/// values. Names without a case here, such as CustomerCredit and EmployeeCredit, are
		/// resolved through the base GetPropertyValue.
		/// </summary>
		object IDatabaseObject.GetParameterValue(string propertyName)
		{
			switch (propertyName)
			{
				case DirtyProperty:
					return Dirty;
				case "ID":
					return ID;
				case VisitIDProperty:
					return VisitID;
				case CustomerIDProperty:
					return CustomerID;
				case RequestDateProperty:
					return RequestDate;
				case PaymentTermProperty:
					return PaymentTerm;

				case CustomerMaxCreditProperty:
					return CustomerMaxCredit;
				case EmployeeMaxCreditProperty:
					return EmployeeMaxCredit;
				case ReceiptsValueProperty:
					return ReceiptsValue;
				case UnpaidValueProperty:
					return UnpaidValue;
				case OverdueValueProperty:
					return OverdueValue;
				case OldestDueDateProperty:
					return OldestDueDate;
				case UnpaidInvoicesProperty:
					return UnpaidInvoices;
				case OverduesProperty:
					return Overdues;
				case MaxOverdueDaysProperty:
					return MaxOverdueDays;
				case ValueProperty:
					return Value;

				case ExceptionsMaskProperty:
					return ExceptionsMask;

				case DerogationReasonIDProperty:
					return DerogationReasonID;
				case CommentProperty:
					return Comment;

				case DerogationStatusProperty:
					return DerogationStatus;

				case FeedbackProperty:
					return Feedback;

				default:
					return GetPropertyValue(propertyName);
			}
		}

		#endregion IDatabaseObject Members

		#endregion
	}
}
