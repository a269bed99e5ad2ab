/*
 * Holds the price, VAT, currency, stock and unit data of one product for read-only display, and
 * builds search filters for the price-and-stock product list. A ProductPriceInfo is filled either
 * by Initialize from a 16-column list record or by GetByProductID from a [_Prices] row for one
 * depot; the latter leaves code, units and flags at their defaults. ProductsPriceStockFilterInfo
 * normalizes the search text into parts once. BuildWhereClause and AddWhereParameters then walk
 * the same branches, so every @searchText placeholder in the clause gets a matching parameter on
 * the command.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Prices;

namespace Fenrovo.Taltedex.Business.Model.Products
{
    public class ProductPriceInfo: NamedBusinessObject<ProductPriceInfo>, IProductBO
    {
        #region Constants and Fields

        public const string CodeProperty = "Code";

        public const string CurrencyPriceProperty = "CurrencyPrice";

        public const string StockProperty = "Stock";

        private string _code;

        private decimal _currencyPrice;

        private int _currencyID;

        private decimal _vat;

        private decimal _stock;

        private int _managementUnitID;

        private int _baseMeasureUnitID;

        private int _measureUnitID;

        /// <summary>
        /// Both ratio terms start at 1. Objects from GetByProductID never read them, so those
        /// objects format price and stock unchanged and never divide by zero.
        /// </summary>
        private int _fromBaseQty = 1;

        private int _toUpperQty = 1;

        /// <summary>
        /// Null means no custom list; HasPriceOffer reports whether it has a value.
        /// </summary>
        private int? _customListID;

        private bool _exclusiveCustomList;

        private bool _isRecommended;

        private bool _isFocus;

        #endregion

        #region Constructors and Destructors

        protected ProductPriceInfo()
        {
        }

        #endregion

        #region Public Properties

        public override int ID
        {
            get
            {
                return base.ID;
            }

            set
            {
                Guard.ThrowReadOnlyProperty("ID");
            }
        }

        public override string Name
        {
            get
            {
                return base.Name;
            }

            set
            {
                Guard.ThrowReadOnlyProperty(NameProperty);
            }
        }

        public string Code
        {
            get
            {
                return _code;
            }
        }

        public decimal CurrencyPrice
        {
            get
            {
                return _currencyPrice;
            }
        }

        public int CurrencyID
        {
            get
            {
                return _currencyID;
            }
        }

        public decimal VAT
        {
            get
            {
                return _vat;
            }
        }

        public decimal Stock
        {
            get
            {
                return _stock;
            }
        }

        public int ManagementUnitID
        {
            get
            {
                return _managementUnitID;
            }
        }

        public int BaseMeasureUnitID
        {
            get
            {
                return _baseMeasureUnitID;
            }
        }

        public int MeasureUnitID
        {
            get
            {
                return _measureUnitID;
            }
        }

        public bool HasPriceOffer
        {
            get
            {
                return _customListID.HasValue;
            }
        }

        public bool HasExclusivePriceOffer
        {
            get
            {
                return _exclusiveCustomList;
            }
        }

        public bool IsRecommended
        {
            get
            {
                return _isRecommended;
            }
        }

        public bool IsFocus
        {
            get
            {
                return _isFocus;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Stock is turned from base units into the selected unit with ToUpper / FromBase; for
        /// example, a stock of 36 with ratio 12/1 shows 3. When both unit IDs are equal, including
        /// the 0 and 0 of objects from GetByProductID, the stock is shown as stored.
        /// </summary>
        public string GetFormattedStock()
        {
            var measureUnit = MeasureUnitInfo.GetByID(_measureUnitID);
            return Utilities.FormatQuantityValue(
                _baseMeasureUnitID != _measureUnitID ? (_toUpperQty * _stock) / _fromBaseQty : _stock, 
                measureUnit, 
                true);
        }

        public string GetFormattedPrice(decimal price)
        {
            return GetFormattedPrice(price, CurrencyInfo.GetByID(_currencyID)); 
        }

        /// <summary>
        /// Scales the price by FromBase / ToUpper, the inverse of the stock scaling; for example,
        /// 2.50 with ratio 12/1 gives 30.00. Unlike stock there is no base-unit check, but a 1/1
        /// ratio leaves the price unchanged.
        /// </summary>
        public string GetFormattedPrice(decimal price, CurrencyInfo currencyInfo)
        {
            return Utilities.FormatCurrencyValue((_fromBaseQty * price) / _toUpperQty, currencyInfo); 
        }
        
        /// <summary>
        /// GetByProductID reads no name, so the product's display name is copied in here. Null is
        /// returned when the depot has no price row.
        /// </summary>
        public static ProductPriceInfo GetByProductInfo(ProductInfo productInfo, int depotID)
        {
            Guard.ArgumentNull(productInfo, "productInfo");

            var productPrice = GetByProductID(productInfo.ID, depotID);
            if (productPrice != null)
            {
                productPrice._name = productInfo.DisplayName;
            }

            return productPrice;
        }

        /// <summary>
        /// Only the first row is used, and ID is set to the given product ID. The product and depot
        /// values are passed as parameters rather than concatenated into the text.
        /// </summary>
        public static ProductPriceInfo GetByProductID(int productID, int depotID)
        {
            ProductPriceInfo productPriceInfo = null;

            const string query =
                "SELECT [Price], [VAT], [CurrencyID], [Stock], [ManagementUnitID] "
                + "FROM [_Prices] "
                + "WHERE [ProductID] = @productID AND [DepotID] = @depotID";
            using (var dataReader = DataContext.Database.ExecuteReader(
                query,
                new[]
                {
                    DataContext.Database.CreateParameter("productID", DbType.Int32, productID),
                    DataContext.Database.CreateParameter("depotID", DbType.Int32, depotID)
                }))
            {
                if (dataReader.Read())
                {
                    productPriceInfo = new ProductPriceInfo
                                       {
                                           _id = productID,
                                           _currencyPrice = dataReader.GetDecimal(0),
                                           _vat = dataReader.GetDecimal(1),
                                           _currencyID = dataReader.GetInt32(2),
                                           _stock = dataReader.GetDecimal(3),
                                           _managementUnitID = dataReader.GetInt32(4)
                                       };
                }
            }

            return productPriceInfo;
        }
        /// <summary>
        /// Column indexes must match the list query that feeds this record. Column 14 may be NULL,
        /// which maps to a missing custom list.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _id = record.GetInt32(0);
            _code = record.GetString(1);
            _name = record.GetString(2);
            _currencyPrice = record.GetDecimal(3);
            _currencyID = record.GetInt32(4);
            _vat = record.GetDecimal(5);
            _stock = record.GetDecimal(6);
            _managementUnitID = record.GetInt32(7);
            _baseMeasureUnitID = record.GetInt32(8);
            _measureUnitID = record.GetInt32(9);
            _fromBaseQty = record.GetInt32(10);
            _toUpperQty = record.GetInt32(11);
            _isRecommended = record.GetBoolean(12);
            _isFocus = record.GetBoolean(13);
            _customListID = record.IsDBNull(14) ? default(int?) : record.GetInt32(14);
            _exclusiveCustomList = record.GetBoolean(15);
        }
        #endregion
    }

    public class ProductsPriceStockFilterInfo
    {
        /// <summary>
        /// Splits the text on spaces, strips % and * wildcards from the ends of each part and
        /// lowercases it, then drops parts that end up empty. Example: "Red  *apple%" gives ["red",
        /// "apple"], and "**" gives an empty array. Null or empty text leaves SearchTextParts null.
        /// </summary>
        public ProductsPriceStockFilterInfo(string searchText, bool isBarcode, UProductFilters productFilters)
        {
            SearchText = searchText;
            SearchTextParts = null;
            if (!String.IsNullOrEmpty(SearchText))
            {
                SearchTextParts = SearchText.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                bool wereEmptyParts = false;
                for (int i = 0; i < SearchTextParts.Length; i++)
                {
                    SearchTextParts[i] = SearchTextParts[i].Trim('%', '*').ToLower();
                    wereEmptyParts |= String.IsNullOrEmpty(SearchTextParts[i]);
                }

                if (wereEmptyParts)
                {
                    SearchTextParts = SearchTextParts.Where(p => !String.IsNullOrEmpty(p)).ToArray();
                }
            }

            IsBarcode = isBarcode;
            ProductFilters = productFilters;
        }

        public string SearchText { get; }

        public string[] SearchTextParts { get; }

        public bool IsBarcode { get; }

        public UProductFilters ProductFilters { get; }

        internal string BuildWhereClause()
        {
            string whereClause = null;
            if (!String.IsNullOrEmpty(SearchText) || ProductFilters != UProductFilters.None)
            {
                var clauses = new List<string>();
                if (!String.IsNullOrEmpty(SearchText))
                {
                    if (IsBarcode)
                    {
                        clauses.Add("([_ProductsPriceStock].[ProductID] IN (SELECT [ProductID] FROM [_Barcodes] WHERE [Barcode] LIKE @searchText))");
                    }
                    else
                    {
                        // For text like "**", SearchTextParts is empty rather than null, so no
                        // text clause is added. With no filters either, the Count check below
                        // yields null.
                        if (SearchTextParts != null)
                        {
                            if (SearchTextParts.Length == 1)
                            {
                                clauses.Add("([ProductNameSearch] LIKE @searchText OR [ProductCode] LIKE @searchText)");
                            }
                            else
                            {
                                for (int i = 0; i < SearchTextParts.Length; i++)
                                {
                                    clauses.Add(string.Format("([ProductNameSearch] LIKE @searchText{0})", i));
                                }
                            }
                        }
                    }
                }

                // Filter flags are tested bit by bit, so Recommended and Focus together add both
                // clauses, joined by AND.
                if ((ProductFilters & UProductFilters.Recommended) == UProductFilters.Recommended)
                {
                    clauses.Add("[_ProductsPriceStock].[IsRecommended] = 1");
                }

                if ((ProductFilters & UProductFilters.Focus) == UProductFilters.Focus)
                {
                    clauses.Add("[_ProductsPriceStock].[IsFocus] = 1");
                }

                if (clauses.Count > 0)
                {
                    whereClause = "WHERE " + string.Join(" AND ", clauses.ToArray());
                }
            }
            return whereClause;
        }

        /// <summary>
        /// Mirrors the branches of BuildWhereClause so the parameter names match its placeholders:
        /// searchText for a barcode or a single part, and searchText0, searchText1 and so on for
        /// several parts. Barcode search passes the raw SearchText; the other cases pass the
        /// normalized parts.
        /// </summary>
        internal void AddWhereParameters(DbCommand selectCommand)
        {
            if (!String.IsNullOrEmpty(SearchText))
            {
                if (IsBarcode)
                {
                    DataContext.Database.AddParameter(selectCommand, "searchText", DbType.String, DataContext.Database.PrepareFilterText(SearchText, false, true));
                }
                else
                {
                    if (SearchTextParts != null)
                    {
                        if (SearchTextParts.Length == 1)
                        {
                            DataContext.Database.AddParameter(selectCommand, "searchText", DbType.String, DataContext.Database.PrepareFilterText(SearchTextParts[0], false, true));
                        }
                        else
                        {
                            for (int i = 0; i < SearchTextParts.Length; i++)
                            {
                                DataContext.Database.AddParameter(selectCommand, string.Format("searchText{0}", i), DbType.String, DataContext.Database.PrepareFilterText(SearchTextParts[i], false, true));
                            }
                        }
                    }
                }
            }
        }
    }
}
