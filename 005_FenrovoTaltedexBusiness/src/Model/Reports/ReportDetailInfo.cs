/*
 * A non-persistent report detail row for one product: code, name, unit, quantity, values with and
 * without VAT, weight and product type. Instances come from CreateFromRecord, which fills them
 * through Initialize from a record the caller supplies. ID and Name are overridden so that their
 * setters throw, and the other properties have no setters, so values change only through
 * Initialize.
 */
using System.Data;

namespace Fenrovo.Taltedex.Business.Model.Reports
{
    /// <summary>
    /// <remarks>
    /// Business object non persistente.
    /// Recupera gli oggetti direttamente da Data Base.
    /// </remarks>
    /// </summary>
    public class ReportDetailInfo : NamedBusinessObject<ReportDetailInfo>
    {
        private int _measureUnitID;
        private string _productCode;
        private decimal _quantity;
        private decimal _valueWithVAT;
        private decimal _valueNoVAT;
        private decimal _weight;
        private ProductType _productType;

        public const string ProductCodeProperty = "ProductCode";
        public const string MeasureUnitIDProperty = "MeasureUnitID";
        public const string QuantityProperty = "Quantity";
        public const string ValueWithVATProperty = "ValueWithVAT";
        public const string ValueNoVATProperty = "ValueNoVAT";
        public const string WeightProperty = "Weight";
        public const string ProductTypeProperty = "ProductType";
        
        #region Properties

        /// <summary>
        /// Assigning ID throws InvalidOperationException; the value is set only through _id in
        /// Initialize.
        /// </summary>
        public override int ID
        {
            get { return base.ID; }
            set { throw new System.InvalidOperationException(string.Format(@"Resources.Exceptions_CannotSetReadonlyProperty{0}", "ID")); }
        }

        public string ProductCode
        {
            get { return _productCode; }
        }

        public override string Name
        {
            get { return base.Name; }
            set { throw new System.InvalidOperationException(string.Format(@"Resources.Exceptions_CannotSetReadonlyProperty{0}", NameProperty)); }
        }

        public int MeasureUnitID
        {
            get { return _measureUnitID; }
        }

        public decimal Quantity
        {
            get { return _quantity; }
        }

        public decimal ValueWithVAT
        {
            get { return _valueWithVAT; }
        }

        public decimal ValueNoVAT
        {
            get { return _valueNoVAT; }
        }

        public decimal Weight
        {
            get { return _weight; }
        }

        public ProductType ProductType
        {
            get { return _productType; }
        }

        /// <summary>
        /// True only for rows whose type is ProductType.Discount, taken from the byte in column 8.
        /// </summary>
        public bool IsDiscountProduct
        {
            get { return _productType == ProductType.Discount; }
        }

        #endregion

        #region Operazioni

        /// <summary>
        /// The record's columns must follow the ordinals in Initialize; the reader remains the
        /// caller's to advance and dispose.
        /// </summary>
        public static ReportDetailInfo CreateFromRecord(IDataRecord record)
        {
            var item = new ReportDetailInfo();
            item.Initialize(record);
            return item;
        }

        #endregion

        /// <summary>
        /// Column 5 is the value without VAT and column 6 the value with VAT, the reverse of the
        /// field declarations; swapping them would silently exchange the two totals.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _id = record.GetInt32(0);
            _productCode = record.GetString(1);
            _name = record.GetString(2);
            _measureUnitID = record.GetInt32(3);
            _quantity = record.GetDecimal(4);
            _valueNoVAT = record.GetDecimal(5);
            _valueWithVAT = record.GetDecimal(6);

            _weight = record.GetDecimal(7);
            // Column 8 must be a byte; its number is cast to ProductType without checking that it
            // names a defined member.
            _productType = (ProductType)record.GetByte(8);
        }
    }
}
