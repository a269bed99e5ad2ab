/*
 * Holds read-only sales lines for a product: code, name, measure unit, quantity, price and
 * discount. A static method checks whether a customer has any rows in _SalesInfo. Initialize maps
 * a record whose columns arrive in the order ID, code, name, unit, quantity, price, discount.
 */
using System.Data;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Reports
{
    public class RealSaleProductInfo : NamedBusinessObject<RealSaleProductInfo>
    {
        private string _code;
        private decimal _quantity;
        private decimal _price;
        private decimal _discount;
        private int _measureUnitID;

        public const string CodeProperty = "Code";
        public const string QuantityProperty = "Quantity";
        public const string PriceProperty = "Price";
        public const string DiscountProperty = "Discount";
        public const string MeasureUnitIDProperty = "MeasureUnitID";

        public const int CodeMaxLength = 50;

        protected RealSaleProductInfo() { }

        #region Properties

        public string Code
        {
            get { return _code; }
        }

        public int MeasureUnitID
        {
            get { return _measureUnitID; }
        }

        public decimal Quantity
        {
            get { return _quantity; }
        }

        public decimal Price
        {
            get { return _price; }
        }

        public decimal Discount
        {
            get { return _discount; }
        }
        #endregion

        /// <summary>
        /// Gets a value indicating whether this instance has values.
        /// </summary>
        public static bool HasValues(int customerID)
        {
            // count(*) counts every row of the customer, and any count above zero yields true.
            const string commandText = "SELECT count(*) FROM _SalesInfo WHERE CustomerID = {0}";
            var cmd = string.Format(commandText, customerID);
            var count = DataContext.Database.ExecuteScalar<int>(cmd);
            return count > 0;
        }

        /// <summary>
        /// Code comes before Name in the record, unlike the order of the fields. Ordinals 0 to 6
        /// must match whatever query feeds this method.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _id = record.GetInt32(0);
            _code = record.GetString(1);
            _name = record.GetString(2);
            _measureUnitID = record.GetInt32(3);
            _quantity = record.GetDecimal(4);
            _price = record.GetDecimal(5);
            _discount = record.GetDecimal(6);
        }
    }
}
