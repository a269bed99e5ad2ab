/*
 * Per-product row of a visit KPI summary with its minimum and maximum price and the price and
 * out-of-stock responses given. Instances are built only through CreateNew from a data record,
 * which marks them unchanged and maps columns by position. IsOutOfStock and IsPriceOutOfRange
 * interpret those responses.
 */
using System.Data;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires.KPIs
{
    public class KPIVisitSummaryInfo : NamedBusinessObject<KPIVisitSummaryInfo>
    {
		private int _productID;
        public const string ProductIDProperty = "ProductID";

	    private string _shortName;
        public const string ShortNameProperty = "ShortName";

	    private decimal? _minPrice;
        public const string MinPriceProperty = "MinPrice";

	    private decimal? _maxPrice;
        public const string MaxPriceProperty = "MaxPrice";

	    private decimal? _priceResponse;
        public const string PriceResponseProperty = "PriceResponse";

        private decimal? _outOfStockResponse;
        public const string OutOfStockResponseProperty = "OutOfStockResponse";

        public const int ShortNameMaxLength = 50;
        public const int NameMaxLength = 250;

		protected KPIVisitSummaryInfo() {}

		public int ProductID 
		{
			get { return this._productID; }
        }

		public string ShortName 
		{
            get { return this._shortName; }
		}

		public decimal? MinPrice 
		{
			get { return this._minPrice; }
		}

		public decimal? MaxPrice 
		{
			get { return this._maxPrice; }
		}

		public decimal? PriceResponse 
		{
			get { return this._priceResponse; }
		}

        public decimal? OutOfStockResponse
        {
            get { return this._outOfStockResponse; }
        }

        /// <summary>
        /// Any non-zero response counts as out of stock, and no response counts as in stock.
        /// Example: 1 gives true, while 0 or null gives false.
        /// </summary>
        public bool IsOutOfStock
        {
            get {
                if (this.OutOfStockResponse == null)
                    return false;

                decimal oos = this.OutOfStockResponse.Value;

                return !(oos == 0);
            }
        }

        /// <summary>
        /// Each limit is checked only when it is set, and a price equal to a limit is in range.
        /// Example: with min 2 and max 5, price 1.5 gives true, 5 gives false and 6 gives true.
        /// With no price the result is false.
        /// </summary>
        public bool IsPriceOutOfRange
        {
            get
            {
                if (this.PriceResponse == null)
                    return false;

                if (this.MinPrice != null && this.MinPrice > this.PriceResponse)
                    return true;

                if (this.MaxPrice != null && this.MaxPrice < this.PriceResponse)
                    return true;

                return false;
            }
        }

        #region PRIVADOS

        internal static KPIVisitSummaryInfo CreateNew(IDataRecord record)
        {
            // State NoModified and Dirty false mark the loaded row as unchanged.
            KPIVisitSummaryInfo newInstance = new KPIVisitSummaryInfo { State = ObjectState.NoModified, Dirty = false };

            newInstance.Initialize(record);

            return newInstance;
        }

        protected override void Initialize(IDataRecord record)
        {
            // ID and ProductID both take column 0. Name is read without a NULL check, while the
            // other columns may be NULL.
            this._id = this._productID = record.GetInt32(0);
            this._name = record.GetString(1);
            this._shortName = record.IsDBNull(2) ? null : record.GetString(2);
            this._minPrice = record.IsDBNull(3) ? null : (decimal?)record.GetDecimal(3);
            this._maxPrice = record.IsDBNull(4) ? null : (decimal?)record.GetDecimal(4);
            this._priceResponse = record.IsDBNull(5) ? null : (decimal?)record.GetDecimal(5);
            this._outOfStockResponse = record.IsDBNull(6) ? null : (decimal?)record.GetDecimal(6);

        }

        #endregion PRIVADOS
    }

}
