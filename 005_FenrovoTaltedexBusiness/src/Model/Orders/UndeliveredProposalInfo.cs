/*
 * Holds one product row of undelivered order figures for a customer, loaded from a record through
 * CreateFromRecord and Initialize. It carries two parallel groups of nullable values, Quantity,
 * Undelivered and OrderDate and their R-prefixed counterparts, and any of them may be absent in
 * the source row. The four decimal values can be changed after loading and announce each change,
 * while the rest are read-only. ID is bound to ProductID.
 */
using System;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Orders
{
    public class UndeliveredProposalInfo : NamedBusinessObject<UndeliveredProposalInfo>
    {
        #region Fields
        private int _customerID;
        private int _productID;
        private string _code;
        /// <summary>
        /// These are nullable so that a DBNull column loads as null instead of failing.
        /// </summary>
        private decimal? _quantity;
        private decimal? _undelivered;
        private DateTime? _orderDate;
        private decimal? _rQuantity;
        private decimal? _rUndelivered;
        private DateTime? _rOrderDate;
        private int _measureUnitID;
        private decimal _depotStock;

        #endregion
        #region Property Names
        public const string QuantityProperty = "Quantity";
        public const string UndeliveredProperty = "Undelivered";
        public const string RQuantityProperty = "RQuantity";
        public const string RUndeliveredProperty = "RUndelivered";
        #endregion


        #region Constructors
        protected UndeliveredProposalInfo()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// The setter ignores its argument, so ID always mirrors ProductID.
        /// </summary>
        public override int ID
        {
            get
            {
                return ProductID;
            }
            set
            {
            }
        }

        public int CustomerID
        {
            get { return _customerID; }
        }

        public int ProductID
        {
            get { return _productID; }
        }

        public string Code
        {
            get { return _code; }
        }

        public decimal? Quantity
        {
            get { return _quantity; }
            set
            {
                // The lifted != on decimal? treats two nulls as equal, so setting null over null
                // does nothing, while 5 to null or null to 5 counts as a change.
                // OnPropertyChanging can still veto the change or replace the value through ref.
                if (_quantity != value && OnPropertyChanging(QuantityProperty, ref value))
                {
                    _quantity = value;
                    OnPropertyChanged(QuantityProperty);
                }
            }
        }

        public decimal? Undelivered
        {
            get { return _undelivered; }
            set
            {
                if (_undelivered != value && OnPropertyChanging(UndeliveredProperty, ref value))
                {
                    _undelivered = value;
                    OnPropertyChanged(UndeliveredProperty);
                }
            }
        }

        public DateTime? OrderDate
        {
            get { return _orderDate; }
        }

        public decimal? RQuantity
        {
            get { return _rQuantity; }
            set
            {
                if (_rQuantity != value && OnPropertyChanging(RQuantityProperty, ref value))
                {
                    _rQuantity = value;
                    OnPropertyChanged(RQuantityProperty);
                }
            }
        }

        public decimal? RUndelivered
        {
            get { return _rUndelivered; }
            set
            {
                if (_rUndelivered != value && OnPropertyChanging(RUndeliveredProperty, ref value))
                {
                    _rUndelivered = value;
                    OnPropertyChanged(RUndeliveredProperty);
                }
            }
        }

        public DateTime? ROrderDate
        {
            get { return _rOrderDate; }
        }

        public int MeasureUnitID
        {
            get { return _measureUnitID; }
        }

        public decimal DepotStock
        {
            get { return _depotStock; }
        }

        #endregion

        #region methods
        /// <summary>
        /// Creates an instance through the protected constructor and fills it from the record's
        /// current row.
        /// </summary>
        internal static UndeliveredProposalInfo CreateFromRecord(IDataRecord record)
        {
            UndeliveredProposalInfo rv = new UndeliveredProposalInfo();
            rv.Initialize(record);
            return rv;
        }
        #endregion

        #region helper methods
        /// <summary>
        /// Reads thirteen columns by position: 0 dirty flag, 1 customer, 2 product, 3 name, 4 code,
        /// 5 to 7 quantity, undelivered and order date, 8 to 10 their R counterparts, 11 measure
        /// unit and 12 depot stock.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _customerID = record.GetInt32(1);
            _productID = record.GetInt32(2);
            _name = record.GetString(3);
            _code = record.GetString(4);
            // Columns 5 to 10 are checked for DBNull first. For example, a row with no order date
            // yields OrderDate null instead of calling GetDateTime on a null column.
            _quantity = record.IsDBNull(5) ? null : new decimal?(record.GetDecimal(5));
            _undelivered = record.IsDBNull(6) ? null : new decimal?(record.GetDecimal(6));
            _orderDate = record.IsDBNull(7) ? null : new DateTime?(record.GetDateTime(7));
            _rQuantity = record.IsDBNull(8) ? null : new decimal?(record.GetDecimal(8));
            _rUndelivered = record.IsDBNull(9) ? null : new decimal?(record.GetDecimal(9));
            _rOrderDate = record.IsDBNull(10) ? null : new DateTime?(record.GetDateTime(10));
            // Columns 0 to 4, 11 and 12 are read without a DBNull check, so the query must supply
            // values there.
            _measureUnitID = record.GetInt32(11);
            _depotStock = record.GetDecimal(12);
        }
        #endregion
    }
}
