/*
 * Process-wide store of product measure units, keyed by product ID, placed in front of
 * ProductMeasureUnitInfo's database queries. GetProductMeasureUnit serves a unit from memory, or
 * fetches it and remembers it on a miss. Load fills whole products in one query, and Clear empties
 * everything. ProductMeasureUnitInfo's ID-based conversion helpers get their units through
 * Instance.
 */
using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework.Collections;

namespace Fenrovo.Taltedex.Business.Model.Products
{
    public class ProductMeasureUnitInfoCache
    {
        #region Static Fields

        private static ProductMeasureUnitInfoCache _instance;

        private static readonly object _lockObject = new object();

        #endregion

        #region Fields

        /// <summary>
        /// Maps a product ID to the units already fetched for that product.
        /// </summary>
        private readonly Dictionary<int, List<ProductMeasureUnitInfo>> _measureUnits;

        #endregion

        #region Constructors and Destructors

        private ProductMeasureUnitInfoCache()
        {
            _measureUnits = new Dictionary<int, List<ProductMeasureUnitInfo>>();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Double-checked locking creates the single instance only once, even when several threads
        /// ask for it at first access.
        /// </summary>
        public static ProductMeasureUnitInfoCache Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lockObject)
                    {
                        if (_instance == null)
                        {
                            _instance = new ProductMeasureUnitInfoCache();
                        }
                    }
                }

                return _instance;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// On a miss it queries GetByIDAndProductID and appends the row. A unit that is not found
        /// is not remembered, so asking for it again repeats the query and still returns null. The
        /// first request for a product adds an empty list even when nothing is found.
        /// </summary>
        public ProductMeasureUnitInfo GetProductMeasureUnit(int productID, int measureUnitID)
        {
            ProductMeasureUnitInfo productMeasureUnit;
            if (_measureUnits.ContainsKey(productID))
            {
                int index = _measureUnits[productID].FindIndex(mu => mu.ID == measureUnitID);
                if (index >= 0)
                {
                    productMeasureUnit = _measureUnits[productID][index];
                }
                else
                {
                    productMeasureUnit = ProductMeasureUnitInfo.GetByIDAndProductID(measureUnitID, productID);
                    if (productMeasureUnit != null)
                    {
                        _measureUnits[productID].Add(productMeasureUnit);
                    }
                }
            }
            else
            {
                _measureUnits.Add(productID, new List<ProductMeasureUnitInfo>());
                productMeasureUnit = ProductMeasureUnitInfo.GetByIDAndProductID(measureUnitID, productID);
                if (productMeasureUnit != null)
                {
                    _measureUnits[productID].Add(productMeasureUnit);
                }
            }

            return productMeasureUnit;
        }

        /// <summary>
        /// Each product returned gets its list replaced by the fresh rows. Products with no rows
        /// keep any earlier entries, and later lookups of units outside a loaded list still fall
        /// back to a query.
        /// </summary>
        public void Load(int[] productIDs)
        {
            var productMeasureUnitList = ProductMeasureUnitInfo.GetByProductIDs(productIDs);
            if (!productMeasureUnitList.IsNullOrEmpty())
            {
                foreach (var group in productMeasureUnitList.GroupBy(x => x.ProductID, x => x))
                {
                    int productID = group.Key;
                    if (!_measureUnits.ContainsKey(productID))
                    {
                        _measureUnits.Add(productID, group.ToList());
                    }
                    else
                    {
                        _measureUnits[productID] = group.ToList();
                    }
                }
            }
        }

        /// <summary>
        /// After this, every lookup queries the database again until units are loaded anew.
        /// </summary>
        public void Clear()
        {
            _measureUnits.Clear();
        }
        #endregion
    }
}
