/*
 * A product row within a survey, read from [_SurveyProducts], whose Stock, Price and Packagings
 * can be edited and saved back. Each of those setters checks the new value with IsValidBDDecimal
 * first. An invalid value records a property error and keeps the old value. A valid one clears the
 * error, stores the value and raises a change notification. Save commits any open edit, writes the
 * three values with an UPDATE when the state is Modified, and returns a copy freshly reloaded by
 * GetByID. MaskFields holds bit flags telling which of these fields apply to the product.
 * Initialize reads columns by position in the order GetSelectQuery lists them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Products
{
	using System.Globalization;

	/// <summary>
	/// 
	/// </summary>
	public class SurveyProduct: NamedBusinessObject<SurveyProduct>
	{
		#region CONSTRUCTORS

		/// <summary>
		/// 
		/// </summary>
		protected SurveyProduct()
		{

		}

		#endregion CONSTRUCTORS
    	
		#region FIELDS

		private string _sortCode;
		private string _code;
		private ProductType _productType;
		/// <summary>
		/// Null stands for a database NULL; Initialize maps DBNull to null for Stock, Price and
		/// Packagings.
		/// </summary>
		private decimal? _stock;
		private decimal? _price;
		private decimal? _packagings;
		private int _measureUnitID;
        private bool _isFocus;
        private bool _isRecommended;
		/// <summary>
		/// Bit flags from column 8; the Has...Field properties test single bits of it.
		/// </summary>
		private SurveyProductFieldsMask _maskFields;

		public const string CodeProperty = "Code";
		public const string SortCodeProperty = "SortCode";
		public const string ProductTypeProperty = "ProductType";
		public const string StockProperty = "Stock";
		public const string PriceProperty = "Price";
		public const string PackagingsProperty = "Packagings";
		public const string PackagingsStockProperty = "PackagingsStock";
		public const string MeasureUnitIDProperty = "MeasureUnitID";
		public const string FocusProperty = "Focus";
		public const int SortCodeMaxLength = 50;
		/// <summary>
		/// Limits used by IsValidBDDecimal: at most 19 characters in all, 9 digits before the point
		/// and 9 after it.
		/// </summary>
		public const int DecimalMaxLength = 19;
		public const int MaxDecimalPlaces = 9;
		public const int MaxIntegerPartPlaces = 9;

		#endregion FIELDS


		#region PROPERTIES


		/// <summary>
		/// 
		/// </summary>
		public string Code
		{
			get
			{
				return _code;
			}
		}


		/// <summary>
		/// 
		/// </summary>
		public string SortCode
		{
			get
			{
				return _sortCode;
			}
		}


		/// <summary>
		/// 
		/// </summary>
		public ProductType ProductType
		{
			get
			{
				return _productType;
			}
		}


		/// <summary>
		/// 
		/// </summary>
		public decimal? Stock
		{
		    get
		    {
		        return _stock;
		    }

		    set
		    {
		        // Assigning the current value does nothing: no validation, no event, and any
		        // existing error stays.
		        if (_stock != value)
		        {
                    // A rejected value leaves _stock unchanged and raises no change event, so the
                    // error text is the only sign the input was refused.
                    if (!IsValidBDDecimal(value))
                    {
                        SetPropertyError(StockProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(StockProperty), DecimalMaxLength));
                        return;
                    }
                    // An empty string clears an error left by an earlier rejected value.
                    SetPropertyError(StockProperty, string.Empty);
                    _stock = value;
		            OnPropertyChanged(StockProperty);
		        }
		    }
		}


		/// <summary>
		/// 
		/// </summary>
		public decimal? Price
        {
            get
            {
                return _price;
            }

            set
            {
                // Same validate, error and notify sequence as Stock, for Price.
                if (_price != value)
                {
                    if (!IsValidBDDecimal(value))
                    {
                        SetPropertyError(PriceProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(PriceProperty), DecimalMaxLength));
                        return;
                    }
                    SetPropertyError(PriceProperty, string.Empty);
                    _price = value;
                    OnPropertyChanged(PriceProperty);
                }
            }
        }


        /// <summary>
        /// 
        /// </summary>
        public bool IsFocus
        {
            get
            {
                return _isFocus;
            }
        }


        /// <summary>
        /// 
        /// </summary>
        public bool IsRecommended
        {
            get
            {
                return _isRecommended;
            }
        }


        /// <summary>
        /// 
        /// </summary>
        public decimal? Packagings
		{
			get { return _packagings; }

            set
            {
                // Same sequence again, for Packagings.
                if (_packagings != value)
                {
                    if (!IsValidBDDecimal(value))
                    {
                        SetPropertyError(PackagingsProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(PackagingsProperty), DecimalMaxLength));
                        return;
                    }
                    SetPropertyError(PackagingsProperty, string.Empty);
                    _packagings = value;
                    OnPropertyChanged(PackagingsProperty);
                }
            }
		}


		/// <summary>
		/// 
		/// </summary>
		public int MeasureUnitID
		{
			get
			{
				return _measureUnitID;
			}
		}


		/// <summary>
		/// 
		/// </summary>
		public SurveyProductFieldsMask MaskFields
		{
			get
			{
				return _maskFields;
			}
		}


		/// <summary>
		/// 
		/// </summary>
		public bool HasStockField
		{
			get
			{
				// True only when the HasStock bit is set, whatever other bits are set too.
				return (_maskFields & SurveyProductFieldsMask.HasStock) == SurveyProductFieldsMask.HasStock;
			}
		}


		/// <summary>
		/// 
		/// </summary>
		public bool HasPriceField
		{
			get
			{
				return (_maskFields & SurveyProductFieldsMask.HasPrice) == SurveyProductFieldsMask.HasPrice;
			}
		}

		/// <summary>
		/// Productos con packaging activo.
		/// </summary>
		public bool HasPackField
		{
			get { return (_maskFields & SurveyProductFieldsMask.HasPack) == SurveyProductFieldsMask.HasPack; }
		}
		
	
		/// <summary>
		/// Productos con packaging del ERP.
		/// </summary>
		public bool HasERPPackField
		{
			get { return (_maskFields & SurveyProductFieldsMask.HasERPPack) == SurveyProductFieldsMask.HasERPPack; }
		}




		#endregion PROPERTIES


		#region METHODS


        #endregion METHODS   
		
		#region STATIC

        /// <summary>
        /// Checks that a value fits the database decimal limits; null is always accepted. For
        /// example, 1234567890.5 fails because its integer part has 10 digits, 12.3456789012 fails
        /// with 10 decimals, and -123456789 fails because the minus sign counts toward the 9
        /// integer places.
        /// </summary>
        private bool IsValidBDDecimal(decimal? inputValue)
        {
            if (!inputValue.HasValue)
                return true;

            // The total length uses the current culture's text, including sign and decimal
            // separator.
            if (inputValue.Value.ToString().Length > DecimalMaxLength)
                return false;

            // The invariant culture makes '.' the separator, so the split works whatever the
            // device culture is.
            string[] values = inputValue.Value.ToString(CultureInfo.InvariantCulture).Split('.');

            if ((values.Length > 2) || (values.Length < 1))
                 return false;


            if (values[0].Length > MaxIntegerPartPlaces)
                return false;

            if ((values.Length == 2) && (values[1].Length > MaxDecimalPlaces))
                    return false;

            return true;
        }

		/// <summary>
		/// 
		/// </summary>
		/// <param name="record"></param>
		/// <returns></returns>
		public static SurveyProduct CreateFromRecord(IDataRecord record)
		{
			SurveyProduct surveyProduct = new SurveyProduct();
			surveyProduct.Initialize(record);
			return surveyProduct;
		}


		/// <summary>
		/// 
		/// </summary>
		/// <param name="record"></param>
		[CLSCompliant(false)]
		protected override void Initialize(IDataRecord record)
		{
			// Ordinals 0 to 11 follow the GetSelectQuery column order. Only Stock, Price and
			// Packagings are checked for DBNull.
			_id = record.GetInt32(0);
			_code = record.GetString(1);
			_name = record.GetString(2);
			_sortCode = record.GetString(3);
            _productType = (ProductType) record.GetByte(4);
            _stock = (record.IsDBNull(5) ? new decimal?() : record.GetDecimal(5));
            _price = (record.IsDBNull(6) ? new decimal?() : record.GetDecimal(6));
			_packagings = (record.IsDBNull(7) ? new decimal?() : record.GetDecimal(7));
			// The mask column is read as an int and cast to SurveyProductFieldsMask.
			_maskFields = (SurveyProductFieldsMask) record.GetInt32(8);
			_measureUnitID = record.GetInt32(9);
            _isRecommended = record.GetBoolean(10);
            _isFocus = record.GetBoolean(11);
		}

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        internal static string GetSelectQuery()
		{
			return @"SELECT [_SurveyProducts].[ProductID], [_SurveyProducts].[ProductCode],  [_SurveyProducts].[ProductName], [_SurveyProducts].[SortCode], [_SurveyProducts].[ProductType], [_SurveyProducts].[Stock], 
                            [_SurveyProducts].[Price], [_SurveyProducts].[Packagings], [_SurveyProducts].[MaskFields], [_SurveyProducts].[MeasureUnitID], [_SurveyProducts].[IsRecommended], [_SurveyProducts].[IsFocus] FROM [_SurveyProducts]";
		}

		/// <summary>
		/// The parameter names match the property-name constants that Save uses when it builds its
		/// parameters.
		/// </summary>
		private static string GetUpdateQuery()
		{
            // Stock, Price and Packagings are written by this statement.
            return @"UPDATE [_SurveyProducts] SET [Stock] = @Stock, [Price] = @Price, [Packagings] = @Packagings WHERE [ProductID] = @ProductID";
		}
		#endregion STATIC
		
		public static SurveyProduct Save(SurveyProduct instance)
		{
			// Passing null throws ArgumentNullException.
			if (instance == null)
				throw new ArgumentNullException("instance");

			// An unmodified instance goes back unchanged, with no database call.
			if (instance.State == ObjectState.Unmodified)
				return instance;

			// The open edit is ended before the state is checked for Modified, so pending changes
			// count toward that state.
			if (instance.IsEdit)
				instance.EndEdit();

			string updateQuery = null;

			// Only the Modified state selects the UPDATE statement.
			if (instance.State == ObjectState.Modified)
				updateQuery = GetUpdateQuery();

			// The four parameters fill @ProductID, @Stock, @Price and @Packagings. Null values are
			// passed on as they are.
			IList<DbParameter> parameters = new List<DbParameter>
												{
													DataContext.Database.CreateParameter("ProductID", DbType.Int32, instance.ID),
													DataContext.Database.CreateParameter(SurveyProduct.StockProperty, DbType.Decimal, instance.Stock),
                                                    DataContext.Database.CreateParameter(SurveyProduct.PriceProperty, DbType.Decimal, instance.Price),
                                                    DataContext.Database.CreateParameter(SurveyProduct.PackagingsProperty, DbType.Decimal, instance.Packagings)
												};

			DataContext.Database.ExecuteNonQuery(updateQuery, parameters.ToArray());

			// Returns a new instance reloaded from the table, not the argument. It is null if the
			// row no longer exists.
			return SurveyProduct.GetByID(instance.ID);
		}
		
		
		public static SurveyProduct GetByID(int productID)
		{
			SurveyProduct product = null;

		    // Narrows the shared SELECT to one product.
		    string query = string.Format("{0} WHERE ProductID = @ProductID", GetSelectQuery());

			// The using block disposes the reader once the row has been read.
			using (IDataReader dr = DataContext.Database.ExecuteReader(query, DataContext.Database.CreateParameter("productID", DbType.Int32, productID)))
			{
				// Only the first row is used; with no match the method returns null.
				if (dr.Read())
				{
				    product = new SurveyProduct();
				    product.Initialize(dr);
				}
			}
			
			return product;
		}

		/// <summary>
		/// One bit per optional field, so flags combine: a value of 3 means HasStock and HasPrice.
		/// </summary>
		[Flags]
		public enum SurveyProductFieldsMask
		{
			None = 0,
			HasStock = 0x0001,
			HasPrice = 0x0002,
			HasPack = 0x0004,
			HasERPPack = 0x0008,
		}
	};


	

}
