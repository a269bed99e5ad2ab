using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Sales;
using Fenrovo.Taltedex.Business.Properties;
namespace Fenrovo.Taltedex.Business.Model.Receipts
{
	/// <summary>
	/// Provides a data entry class.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	public class ReceiptDetail : TaltedexBusinessObject<ReceiptDetail>, IDatabaseObject, IChildBusinessObject<Receipt>, IChildBusinessObject, IUnpaidDocument
	{
	    #region Fields
		
		
		private int _receiptID;
		private string _invoiceSeries;
		private string _invoiceLinkID;
		private int? _saleID;
		private string _extra;
		private DateTime _date;
		private DateTime? _dueDate;
		private decimal _totalValue;
		private decimal _unpaidValue;
		private decimal _unconfirmedValue;
		private decimal _paidValue;

	    private Receipt _parent;
        private Sale _sale;
        private UnpaidInvoice _unpaidInvoice;
		#endregion
		
        #region Properties

        /// <summary>
        /// Returns or sets the ReceiptID property for this object.
        /// </summary>
        public int ReceiptID
        {
            get { return _receiptID; }
            set
            {
                if (_receiptID != value)
                {
                    _receiptID = value;
                    OnPropertyChanged(ReceiptIDProperty);
                }
            }
        } 
        
        /// <summary>
        /// Returns or sets the InvoiceSeries property for this object.
        /// </summary>
        public string InvoiceSeries
        {
            get { return _invoiceSeries; }
            set
            {
                if (_invoiceSeries != value)
                {
                    _invoiceSeries = value;
            		if (!string.IsNullOrEmpty(_invoiceSeries) && _invoiceSeries.Length > InvoiceSeriesMaxLength)
				    {
						SetPropertyError(InvoiceSeriesProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(InvoiceSeriesProperty), InvoiceSeriesMaxLength));
				    }
				    else
				    {
                    	SetPropertyError(InvoiceSeriesProperty, string.Empty);
				    }
                    OnPropertyChanged(InvoiceSeriesProperty);
                }
            }
        } 
        
        /// <summary>
        /// Returns or sets the InvoiceLinkID property for this object.
        /// </summary>
        public string InvoiceLinkID
        {
            get { return _invoiceLinkID; }
            set
            {
                if (_invoiceLinkID != value)
                {
                    _invoiceLinkID = value;
            		if (!string.IsNullOrEmpty(_invoiceLinkID) && _invoiceLinkID.Length > InvoiceLinkIDMaxLength)
				    {
						SetPropertyError(InvoiceLinkIDProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(InvoiceLinkIDProperty), InvoiceLinkIDMaxLength));
				    }
				    else
				    {
                    	SetPropertyError(InvoiceLinkIDProperty, string.Empty);
				    }
                    OnPropertyChanged(InvoiceLinkIDProperty);
                }
            }
        } 
        
        /// <summary>
        /// Returns or sets the SaleID property for this object.
        /// </summary>
        public int? SaleID
        {
            get { return _saleID; }
            set
            {
                if (_saleID != value)
                {
                    _saleID = value;
                    OnPropertyChanged(SaleIDProperty);
                }
            }
        } 
        
        /// <summary>
        /// Returns or sets the Extra property for this object.
        /// </summary>
        public string Extra
        {
            get { return _extra; }
            set
            {
                if (_extra != value)
                {
                    _extra = value;
            		if (!string.IsNullOrEmpty(_extra) && _extra.Length > ExtraMaxLength)
				    {
						SetPropertyError(ExtraProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(ExtraProperty), ExtraMaxLength));
				    }
				    else
				    {
                    	SetPropertyError(ExtraProperty, string.Empty);
				    }
                    OnPropertyChanged(ExtraProperty);
                }
            }
        } 
        
        /// <summary>
        /// Returns or sets the Date property for this object.
        /// </summary>
        public DateTime Date
        {
            get { return _date; }
            set
            {
                if (_date != value)
                {
                    _date = value;
                    OnPropertyChanged(DateProperty);
                }
            }
        } 
        
        /// <summary>
        /// Returns or sets the DueDate property for this object.
        /// </summary>
        public DateTime? DueDate
        {
            get { return _dueDate; }
            set
            {
                if (_dueDate != value)
                {
                    _dueDate = value;
                    OnPropertyChanged(DueDateProperty);
                }
            }
        } 
        
        /// <summary>
        /// Returns or sets the TotalValue property for this object.
        /// </summary>
        public decimal TotalValue
        {
            get { return _totalValue; }
            set
            {
                if (_totalValue != value)
                {
                    _totalValue = value;
                    OnPropertyChanged(TotalValueProperty);
                }
            }
        } 
        
        /// <summary>
        /// Returns or sets the UnpaidValue property for this object.
        /// </summary>
        public decimal UnpaidValue
        {
            get { return _unpaidValue; }
            set
            {
                if (_unpaidValue != value)
                {
                    _unpaidValue = value;
                    OnPropertyChanged(UnpaidValueProperty);
                }
            }
        } 
        
        /// <summary>
        /// Returns or sets the UnconfirmedValue property for this object.
        /// </summary>
        public decimal UnconfirmedValue
        {
            get { return _unconfirmedValue; }
            set
            {
                if (_unconfirmedValue != value)
                {
                    _unconfirmedValue = value;
                    OnPropertyChanged(UnconfirmedValueProperty);
                }
            }
        } 
        
        /// <summary>
        /// Returns or sets the PayedValue property for this object.
        /// </summary>
        public decimal PayedValue
        {
            get { return _paidValue; }
            set
            {
                if (_paidValue != value)
                {
                    _paidValue = value;
                    OnPropertyChanged(PayedValueProperty);
                }
            }
        }


	    public Sale Sale
	    {
	        get { return _sale; }
	    }

        public UnpaidInvoice UnpaidInvoice
	    {
	        get { return _unpaidInvoice; }
	    }
		#endregion

        #region Methods

        public void LoadUnpaidInvoice()
        {
            if (!string.IsNullOrEmpty(InvoiceLinkID))
            {
                // A non-empty InvoiceLinkID takes precedence, so only the unpaid invoice is loaded
                // and the sale is left as it was; when neither a link nor a SaleID is set, both
                // references keep their previous values.
                _unpaidInvoice = UnpaidInvoice.GetList(UnpaidInvoice.PropertyEquals("LinkID", InvoiceLinkID)).FirstOrDefault();
            }
            else if (SaleID.HasValue)
            {
                _sale = Sale.GetByID(SaleID.Value);
            }
        }


        public decimal CashValue
	    {
            // Reads the parent's payment mode, so this throws when the detail has no parent; for a
            // non-cash receipt it is zero whatever PayedValue holds, for example 50 paid by card
            // gives 0.
            get { return _parent.PaymentMode.IsCash ? PayedValue : decimal.Zero; }
            // The setter ignores its value, so assigning CashValue never changes the object; the
            // amount always comes from PayedValue and the payment mode.
            set {  }
	    }

	    public string Series
	    {
	        get { return InvoiceSeries; }
            // Assignments are ignored; InvoiceSeries is the only way to change the series.
            set {  }
	    }

	    DateTime IUnpaidDocument.DueDate
	    {
            // Falls back from the detail's own due date to the receipt's, then to the current
            // time, so this never returns an empty value; without either date the result changes
            // on every read.
            get { return DueDate ?? _parent.DueDate ?? DateTime.Now; }
	    }

        /// <summary>
        /// Taken from the parent receipt and not stored on the detail, so this needs SetParent or
        /// Initialize to have run first.
        /// </summary>
        public int CustomerID { get { return _parent.CustomerID ; } }

	    public int EmployeeID
	    {
            get
            {
                // Reports the employee currently signed in, not anyone stored with this detail.
                return ApplicationContext.Current.CurrentEmployeeInfo.ID;
            }
	    }

	    public bool Packaging
	    {
            // False until LoadUnpaidInvoice has found a matching unpaid invoice.
            get { return _unpaidInvoice != null ? _unpaidInvoice.Packaging : false; }
	    }


	    protected override ReceiptDetail CreateClone()
	    {
	        return new ReceiptDetail(this);
	    }

        public void SetParent(Receipt parent)
        {
            // ReceiptID is copied before the reference is kept, so a change raises a property
            // notification; a null parent throws here before _parent is touched.
            ReceiptID = parent.ID;
            _parent = parent;
        }

        void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent)
        {
            // A parent that is not a Receipt becomes null and makes SetParent throw.
            SetParent(parent as Receipt);
        }

	    #region IDatabaseObject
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
			// The order here matches the column order of the select and insert queries, with the
			// dirty flag first and ID second; keep all three in step when a column is added.
			return new string[] { DirtyProperty, "ID", ReceiptIDProperty, InvoiceSeriesProperty, InvoiceLinkIDProperty, SaleIDProperty, ExtraProperty, DateProperty, DueDateProperty, TotalValueProperty, UnpaidValueProperty, UnconfirmedValueProperty, PayedValueProperty };
		}
		
		object IDatabaseObject.GetParameterValue(string propertyName)
		{
		    switch (propertyName)
			{
				case DirtyProperty: return Dirty;
				case "ID": return ID;
				case ReceiptIDProperty: return ReceiptID;
				case InvoiceSeriesProperty: return InvoiceSeries;
				case InvoiceLinkIDProperty: return InvoiceLinkID;
				case SaleIDProperty: return SaleID;
				case ExtraProperty: return Extra;
				case DateProperty: return Date;
				case DueDateProperty: return DueDate;
				case TotalValueProperty: return TotalValue;
				case UnpaidValueProperty: return UnpaidValue;
				case UnconfirmedValueProperty: return UnconfirmedValue;
				case PayedValueProperty: return PayedValue;

			    // Names not listed here are handed to the base class lookup.
			    default: return GetPropertyValue(propertyName);
			}
		}
		#endregion
		#endregion
		
		#region Static
		/// <summary>
		/// Creates a new <see cref="ReceiptDetail"/>.
		/// </summary>
		/// <param name="parent">
		/// The parent Receipt.
		/// </param>
		/// <returns>
		/// The newly instantiated ReceiptDetail.
		/// </returns>
		public static ReceiptDetail CreateNew(Receipt parent)
		{
		    // Marked new and dirty so the first save inserts it and the row is flagged for upload.
		    var r = new ReceiptDetail {OriginalState = ObjectState.New, _dirty = true};
		    r.SetParent(parent);
		    return r;
		}
	 
		/// <summary>
		/// Gets a list of <see cref="ReceiptDetail"/> objects filtered by the specified filter specification.
		/// </summary>
		/// <param name="filterSpecification">
		/// The <see cref="IFilterSpecification{TType}"/> object used to filter the query.
		/// </param>
		/// <returns>
		/// A collection of ReceiptDetail objects.
		/// </returns>
		public static BindingList<ReceiptDetail> GetByFilter(IFilterSpecification<ReceiptDetail> filterSpecification)
		{
		    var collection = new BindingList<ReceiptDetail>();
		    var sb = new StringBuilder(GetSelectQuery());
		    IList<DbParameter> parameters = new List<DbParameter>();
		    var filter = DataContext.Database.TranslateFilterSpecification(filterSpecification, ref parameters);
			if (!string.IsNullOrEmpty(filter))
			{
                // Filter values come in as parameters collected by TranslateFilterSpecification,
                // so only the generated condition text is appended.
                sb.AppendFormat(" WHERE {0}", filter);
			}

			using(var reader = DataContext.Database.ExecuteReader(sb.ToString(), parameters.ToArray()))
			{
				while (reader.Read())
				{
				    var o = new ReceiptDetail();
                    // Each row loads its own parent receipt through Initialize, which costs one
                    // extra query per row.
                    o.Initialize(reader);
					collection.Add(o);
				}
			}
			
			return collection;
		}

		/// <summary>
		/// Gets a collection of ReceiptDetail objects filtered by the <see cref="ReceiptID"/> property.
		/// </summary>
		/// <returns>
		/// A list of ReceiptDetail objects.
		/// </returns>
		public static BindingList<ReceiptDetail> GetByReceiptID(int receiptID)
		{
			return GetByFilter(PropertyEquals(ReceiptIDProperty, receiptID));
		}

		/// <summary>
		/// Saves the ReceiptDetail to the database.
		/// </summary>
		/// <param name="instance">
		/// The ReceiptDetail to save.
		/// </param>
		/// <returns>
		/// The saved instance.
		/// </returns>
		public static ReceiptDetail Save(ReceiptDetail instance)
		{
			// Objects with no pending change are returned unchanged and are not written.
			if (instance.State == ObjectState.None)
			{
				return instance;
			}

			// New rows get their ID from DbCounter; a missing ID is treated as a failed save and
			// yields null.
			var id = DataContext.Database.SaveBusinessObject(instance, DbCounter.Current.GetNextValue);
			// The stored row is read back, so the caller receives a new instance with its parent
			// reloaded, not the one passed in.
			return !id.HasValue ? null : GetByID(id.Value);
		}

		/// <summary>
		/// Gets a <see cref="ReceiptDetail"/> filtered by the <b>ID</b> property.
		/// </summary>
		/// <param name="id">The id of the instance we are looking for.</param>
		/// <returns>The ReceiptDetail found, or null.</returns>
		private static ReceiptDetail GetByID(int id)
		{
		    ReceiptDetail instance = null;
			var query = GetSelectQuery() + " WHERE ID = @ID";
			
			using(var reader = DataContext.Database.ExecuteReader(query, DataContext.Database.CreateParameter("ID", DbType.Int32, id)))
			{
				if (reader.Read())
				{
                    instance = new ReceiptDetail();
					instance.Initialize(reader);
				}
			}
			
			return instance;
		}
		#endregion
		
		#region Constructors
		/// <summary>
		/// Initializes a new instance of a <see cref="ReceiptDetail"/> object.
		/// </summary>
		protected ReceiptDetail()
		{
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="instance">
		/// The instance to be cloned.
		/// </param>
		protected ReceiptDetail(ReceiptDetail instance)
            : base(instance)
		{
			// Only the stored column values are copied; the parent, sale and unpaid invoice
			// references stay unset in the clone.
			_receiptID = instance._receiptID;
			_invoiceSeries = instance._invoiceSeries;
			_invoiceLinkID = instance._invoiceLinkID;
			_saleID = instance._saleID;
			_extra = instance._extra;
			_date = instance._date;
			_dueDate = instance._dueDate;
			_totalValue = instance._totalValue;
			_unpaidValue = instance._unpaidValue;
			_unconfirmedValue = instance._unconfirmedValue;
			_paidValue = instance._paidValue;
		}
		#endregion
		
		#region DataContainer
		/// <summary>
		/// Initializes the ReceiptDetail object with values from the provided <see cref="IDataRecord"/>.
		/// </summary>
		/// <param name="record">An IDataRecord object that holds instance data.</param>
		protected override void Initialize(IDataRecord record)
		{
			// Columns are read by position, so this order must match GetSelectQuery exactly.
			_dirty = record.GetBoolean(0);
			_id = record.GetInt32(1);
			_receiptID = record.GetInt32(2);
			// InvoiceSeries is read without a null check, so a NULL in that column throws here.
			_invoiceSeries = record.GetString(3);
			_invoiceLinkID = record.IsDBNull(4) ? (null) : record.GetString(4);
			_saleID = record.IsDBNull(5) ? (Nullable<Int32>) null : record.GetInt32(5);
			// A NULL Extra becomes an empty string, while a NULL InvoiceLinkID stays null.
			_extra = record.IsDBNull(6) ? string.Empty : record.GetString(6);
			_date = record.GetDateTime(7);
			_dueDate = record.IsDBNull(8) ? (Nullable<DateTime>) null : record.GetDateTime(8);
			_totalValue = record.GetDecimal(9);
			_unpaidValue = record.GetDecimal(10);
			_unconfirmedValue = record.GetDecimal(11);
			_paidValue = record.GetDecimal(12);
		    // The parent is fetched only when none is set, which is always the case for a freshly
		    // built instance; SetParent afterwards replaces it.
		    if (_parent == null)
		    {
		        _parent = Receipt.GetByID(_receiptID);
		    }
		}
		
		private static string GetSelectQuery()
		{
			return "SELECT [_Dirty], [ID], [ReceiptID], [InvoiceSeries], [InvoiceLinkID], [SaleID], [Extra], [Date], [DueDate], [TotalValue], [UnpaidValue], [UnconfirmedValue], [PayedValue] FROM [_ReceiptDetails]";
		}
		
		private static string GetInsertQuery()
		{
			return "INSERT INTO [_ReceiptDetails]([_Dirty], [ID], [ReceiptID], [InvoiceSeries], [InvoiceLinkID], [SaleID], [Extra], [Date], [DueDate], [TotalValue], [UnpaidValue], [UnconfirmedValue], [PayedValue]) VALUES (@Dirty, @ID, @ReceiptID, @InvoiceSeries, @InvoiceLinkID, @SaleID, @Extra, @Date, @DueDate, @TotalValue, @UnpaidValue, @UnconfirmedValue, @PayedValue)";
		}
		
		private static string GetUpdateQuery()
		{
			// The ID only selects the row and is never changed by an update.
			return "UPDATE [_ReceiptDetails] SET [_Dirty] = @Dirty, [ReceiptID] = @ReceiptID, [InvoiceSeries] = @InvoiceSeries, [InvoiceLinkID] = @InvoiceLinkID, [SaleID] = @SaleID, [Extra] = @Extra, [Date] = @Date, [DueDate] = @DueDate, [TotalValue] = @TotalValue, [UnpaidValue] = @UnpaidValue, [UnconfirmedValue] = @UnconfirmedValue, [PayedValue] = @PayedValue WHERE [ID] = @ID";
		}
		
		private static string GetDeleteQuery()
		{
			return "DELETE FROM [_ReceiptDetails] WHERE [ID] = @ID";
		}
		#endregion
		
		#region Constants
		/// <summary>
		/// Holds the name of the ReceiptID property for this type.
		/// </summary>
		public const string ReceiptIDProperty = "ReceiptID";
		/// <summary>
		/// Holds the name of the InvoiceSeries property for this type.
		/// </summary>
		public const string InvoiceSeriesProperty = "InvoiceSeries";
		/// <summary>
		/// Holds the name of the InvoiceLinkID property for this type.
		/// </summary>
		public const string InvoiceLinkIDProperty = "InvoiceLinkID";
		/// <summary>
		/// Holds the name of the SaleID property for this type.
		/// </summary>
		public const string SaleIDProperty = "SaleID";
		/// <summary>
		/// Holds the name of the Extra property for this type.
		/// </summary>
		public const string ExtraProperty = "Extra";
		/// <summary>
		/// Holds the name of the Date property for this type.
		/// </summary>
		public const string DateProperty = "Date";
		/// <summary>
		/// Holds the name of the DueDate property for this type.
		/// </summary>
		public const string DueDateProperty = "DueDate";
		/// <summary>
		/// Holds the name of the TotalValue property for this type.
		/// </summary>
		public const string TotalValueProperty = "TotalValue";
		/// <summary>
		/// Holds the name of the UnpaidValue property for this type.
		/// </summary>
		public const string UnpaidValueProperty = "UnpaidValue";
		/// <summary>
		/// Holds the name of the UnconfirmedValue property for this type.
		/// </summary>
		public const string UnconfirmedValueProperty = "UnconfirmedValue";
		/// <summary>
		/// Holds the name of the PayedValue property for this type.
		/// </summary>
		public const string PayedValueProperty = "PayedValue";
		
		/// <summary>
		/// Contains the maximum value for the <see cref="InvoiceSeries"/> property of the ReceiptDetail type.
		/// </summary>
		public const int InvoiceSeriesMaxLength = 25;
		/// <summary>
		/// Contains the maximum value for the <see cref="InvoiceLinkID"/> property of the ReceiptDetail type.
		/// </summary>
		public const int InvoiceLinkIDMaxLength = 25;
		/// <summary>
		/// Contains the maximum value for the <see cref="Extra"/> property of the ReceiptDetail type.
		/// </summary>
		public const int ExtraMaxLength = 10;
		#endregion
	}
}
