/*
 * Holds one product line of an order proposal, loaded from a database record through
 * CreateFromRecord, which constructs an instance and lets Initialize fill its fields by column
 * position. Only Quantity is writable and raises change notifications, while every other value is
 * read-only after loading. ID is tied to ProductID, so rows are identified by product.
 */
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Orders
{
    public class OrderProposalInfo : NamedBusinessObject<OrderProposalInfo>
    {
        #region Fields
        private OrderProposalType _proposalType;
        private int _customerID;
        private int _productID;
        private string _code;
        private decimal _quantity;
        private decimal _depotStock;
        private int _measureUnitID;

        #endregion
        #region Property Names
        public const string QuantityProperty = "Quantity";
        #endregion


        #region Constructors
        protected OrderProposalInfo()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// The setter discards its argument, so ID always equals ProductID, and two proposals for
        /// the same product report the same ID.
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

        public OrderProposalType ProposalType
        {
            get { return _proposalType; }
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

        public decimal Quantity
        {
            get { return _quantity; }
            // A new value is stored only when it differs and OnPropertyChanging agrees. Because
            // the argument is passed by ref, OnPropertyChanging may replace the value that gets
            // stored.
            set
            {
                if (_quantity != value && OnPropertyChanging(QuantityProperty, ref value))
                {
                    _quantity = value;
                    OnPropertyChanged(QuantityProperty);
                }
            }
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
        internal static OrderProposalInfo CreateFromRecord(IDataRecord record)
        {
            OrderProposalInfo rv = new OrderProposalInfo();
            rv.Initialize(record);
            return rv;
        }
        #endregion

        #region helper methods
        /// <summary>
        /// The column order is fixed: 0 is the dirty flag, 1 is the proposal type as a byte, and 2
        /// to 8 hold customer, product, name, code, quantity, measure unit and depot stock. No
        /// column is checked for DBNull.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _proposalType = (OrderProposalType)record.GetByte(1);
            _customerID = record.GetInt32(2);
            _productID = record.GetInt32(3);
            _name = record.GetString(4);
            _code = record.GetString(5);
            _quantity = record.GetDecimal(6);
            _measureUnitID = record.GetInt32(7);
            _depotStock = record.GetDecimal(8);
        }
        #endregion
    }
}
