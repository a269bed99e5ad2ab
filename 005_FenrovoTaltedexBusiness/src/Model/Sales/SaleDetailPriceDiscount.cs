/*
 * Holds the price and discount of one sale detail, stored as a single row per SaleDetailID in
 * [_SaleDetailPriceDiscounts]. Instances come from GenerateFrom, which copies a
 * UDetailPriceDiscount, or from GetBySaleDetailID, which loads a stored row. Save writes them with
 * SaleDetailID as the only unique key, and Initialize reads columns by position in the order of
 * the select query. Apart from SaleDetailID, every setter is protected, so outside code cannot
 * change values after creation.
 */
using System.Data;
using System.Linq;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Documents;

namespace Fenrovo.Taltedex.Business.Model.Sales
{
    /// <summary>
    /// Unlike the discount-info class, it has no SetParent. SaleDetailID is assigned only through
    /// its internal setter or by Initialize.
    /// </summary>
    public class SaleDetailPriceDiscount : TaltedexBusinessObject<SaleDetailPriceDiscount>, IDatabaseObject
    {
        private int _saleDetailID;
        private decimal _currencyPrice;
        private int _currencyID;
        private decimal _price;
        private decimal _discount;

        public const string SaleDetailIDProperty = "SaleDetailID";
        public const string CurrencyPriceProperty = "CurrencyPrice";
        public const string CurrencyIDProperty = "CurrencyID";
        public const string PriceProperty = "Price";
        public const string DiscountProperty = "Discount";

        #region Constructors

        protected SaleDetailPriceDiscount()
        {
        }

		/// <summary>
		/// Used by CreateClone; each new field must be copied here as well.
		/// </summary>
		protected SaleDetailPriceDiscount( SaleDetailPriceDiscount instance )
            : base( instance )
        {
            _saleDetailID = instance._saleDetailID;
            _currencyPrice = instance._currencyPrice;
            _currencyID = instance._currencyID;
            _price = instance._price;
            _discount = instance._discount;
        }

        #endregion

        #region Properties

        public int SaleDetailID
        {
            get { return _saleDetailID; }
            // Internal, so only code in this assembly can link the record to its detail.
            internal set
            {
                // OnPropertyChanging can reject the change or swap the value through ref before it
                // is stored.
                if (_saleDetailID != value &&
                    OnPropertyChanging(SaleDetailIDProperty, ref value))
                {
                    _saleDetailID = value;

                    OnPropertyChanged(SaleDetailIDProperty);
                }
            }
        }

        public decimal CurrencyPrice
        {
            get { return _currencyPrice; }
            protected set
            {
                if (_currencyPrice != value &&
                    OnPropertyChanging(CurrencyPriceProperty, ref value))
                {
                    _currencyPrice = value;

                    OnPropertyChanged(CurrencyPriceProperty);
                }
            }
        }

        public int CurrencyID
        {
            get { return _currencyID; }
            protected set
            {
                if (_currencyID != value &&
                    OnPropertyChanging(CurrencyIDProperty, ref value))
                {
                    _currencyID = value;

                    OnPropertyChanged(CurrencyIDProperty);
                }
            }
        }

        public decimal Price
        {
            get { return _price; }
            protected set
            {
                if (_price != value &&
                    OnPropertyChanging(PriceProperty, ref value ))
                {
                    _price = value;

                    OnPropertyChanged(PriceProperty );
                }
            }
        }

        public decimal Discount
        {
            get { return _discount; }
            protected set
            {
                if (_discount != value &&
                    OnPropertyChanging(DiscountProperty, ref value ))
                {
                    _discount = value;

                    OnPropertyChanged( DiscountProperty );
                }
            }
        }
        #endregion
        

        #region Implementation of IDeepCloneable

        protected override SaleDetailPriceDiscount CreateClone()
        {
            return new SaleDetailPriceDiscount( this );
        }
        #endregion

        #region  ...
        /// <summary>
        /// Marked New and Dirty, with SaleDetailID left at 0. No values are negated here, unlike
        /// the discount-info GenerateFrom.
        /// </summary>
        public static SaleDetailPriceDiscount GenerateFrom( UDetailPriceDiscount uPriceDiscount )
        {
            return new SaleDetailPriceDiscount
            {
				OriginalState = ObjectState.New,
				Dirty = true,
                CurrencyPrice = uPriceDiscount.CurrencyPrice,
                CurrencyID = uPriceDiscount.CurrencyID,
                Price = uPriceDiscount.Price,
                Discount = uPriceDiscount.Discount
            };
        }

        /// <summary>
        /// Filters on SaleDetailID, using the value passed as orderDetailID. FirstOrDefault returns
        /// null when no row matches.
        /// </summary>
        public static SaleDetailPriceDiscount GetBySaleDetailID( int orderDetailID )
        {
			return GetByFilter( PropertyEquals( SaleDetailIDProperty, orderDetailID ), () => new SaleDetailPriceDiscount(), GetSelectQuery ).FirstOrDefault();
        }

        /// <summary>
        /// Returns the instance untouched when it is Unmodified. A deleted instance returns null
        /// after the delete, and any other state returns the same instance.
        /// </summary>
        public static SaleDetailPriceDiscount Save( SaleDetailPriceDiscount instance )
		{
			ObjectState initialState = instance.State;

			if( initialState != ObjectState.Unmodified )
			{
				// SaleDetailID alone is the key, matching the WHERE clauses of the update and
				// delete queries.
				DataContext.Database.SaveBusinessObject( instance, uniqueProperties: SaleDetailIDProperty );

                if( initialState == ObjectState.Deleted )
                {
                    return null;
                }
            }

            return instance;
        }

		#region SQL queries

		/// <summary>
		/// Column order matches the ordinals 0 to 5 read in Initialize.
		/// </summary>
		private static string GetSelectQuery()
		{
			return "SELECT " +
						"[_Dirty], " +
						"[SaleDetailID], " +
						"[CurrencyPrice], " +
						"[CurrencyID], " +
						"[Price], " +
						"[Discount] " +
					"FROM [_SaleDetailPriceDiscounts]";
		}
		/// <summary>
		/// SaleDetailID appears only in the WHERE clause, so it locates the row and is never
		/// rewritten.
		/// </summary>
		private static string GetUpdateQuery()
		{
			return "UPDATE [_SaleDetailPriceDiscounts] " +
						"SET " +
							"[_Dirty] = @Dirty, " +
							"[CurrencyPrice] = @CurrencyPrice, " +
							"[CurrencyID] = @CurrencyID, " +
							"[Price] = @Price, " +
							"[Discount] = @Discount " +
					"WHERE [SaleDetailID] = @SaleDetailID";
		}
		private static string GetInsertQuery()
		{
			return
					"INSERT INTO [_SaleDetailPriceDiscounts] " +
						"( " +
							"[_Dirty], " +
							"[SaleDetailID], " +
							"[CurrencyPrice], " +
							"[CurrencyID], " +
							"[Price], " +
							"[Discount] " +
						") VALUES " +
						"( " +
							"@Dirty, " +
							"@SaleDetailID, " +
							"@CurrencyPrice, " +
							"@CurrencyID, " +
							"@Price, " +
							"@Discount " +
						")";
		}
		private static string GetDeleteQuery()
		{
			return "DELETE FROM [_SaleDetailPriceDiscounts] WHERE [SaleDetailID] = @SaleDetailID";
		}
		#endregion
        #endregion

        /// <summary>
        /// Reads by position, so this must change in step with GetSelectQuery. No column is checked
        /// for NULL here.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _saleDetailID = record.GetInt32(1);
            _currencyPrice = record.GetDecimal(2);
            _currencyID = record.GetInt32(3);
            _price = record.GetDecimal(4);
            _discount = record.GetDecimal(5);
        }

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
		/// Every name listed has a matching case in GetParameterValue.
		/// </summary>
		string[] IDatabaseObject.GetUpdateableProperties()
		{
			return new[]
            {
                DirtyProperty,
                SaleDetailIDProperty,
                CurrencyPriceProperty,
                CurrencyIDProperty,
                PriceProperty,
                DiscountProperty
            };
		}
		/// <summary>
		/// Names without a case fall through to GetPropertyValue.
		/// </summary>
		object IDatabaseObject.GetParameterValue( string propertyName )
		{
			switch( propertyName )
			{
				case DirtyProperty:
					return Dirty;
				case SaleDetailIDProperty:
					return SaleDetailID;
				case CurrencyPriceProperty:
					return CurrencyPrice;
				case CurrencyIDProperty:
					return CurrencyID;
				case PriceProperty:
					return Price;
				case DiscountProperty:
					return Discount;
				default:
					return GetPropertyValue( propertyName );
			}
		}
	}
}
