/*
 * A proposed sale line for a customer and a product: proposal type, code, name, proposed quantity,
 * measure unit and van stock. CreateFromRecord builds an instance from a record. Quantity is the
 * only editable value, and it passes through the base class's changing and changed notifications.
 */
using System.Data;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Reports
{
    public class SaleProposalInfo : NamedBusinessObject<SaleProposalInfo>
    {
        private SaleProposalType _proposalType;
        private int _customerID;
        private int _productID;
        private string _code;
        private decimal _quantity;
        private decimal _vanStock;
        private int _measureUnitID;

        public const string QuantityProperty = "Quantity";

        protected SaleProposalInfo() { }

        #region Properties

        /// <summary>
        /// ID mirrors ProductID, and assigning to it changes nothing.
        /// </summary>
        public override int ID
        {
            get { return ProductID; }
            set {  }
        }

        public SaleProposalType ProposalType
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
            set
            {
                // The new value is passed by ref to OnPropertyChanging, so the handler can alter
                // it. A false result leaves the stored quantity unchanged and raises no changed
                // notification.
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

        public decimal VanStock
        {
            get { return _vanStock; }
        }
        #endregion

        internal static SaleProposalInfo CreateFromRecord(IDataRecord record)
        {
            var item = new SaleProposalInfo();
            item.Initialize(record);
            return item;
        }

        /// <summary>
        /// Column 1 is a byte cast to SaleProposalType. Name (4) comes before code (5), and this
        /// order must match the query that supplies the record.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _proposalType = (SaleProposalType) record.GetByte(1);
            _customerID = record.GetInt32(2);
            _productID = record.GetInt32(3);
            _name = record.GetString(4);
            _code = record.GetString(5);
            _quantity = record.GetDecimal(6);
            _measureUnitID = record.GetInt32(7);
            _vanStock = record.GetDecimal(8);
        }
    }
}
