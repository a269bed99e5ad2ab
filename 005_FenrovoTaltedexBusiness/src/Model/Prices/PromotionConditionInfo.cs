/*
 * Models one promotion condition read from the _PromotionConditions table. It holds a threshold
 * (Condition) that is a currency value or a quantity in a measure unit, and it targets one
 * ProductID, products linked through _PromotionConditionProducts, or a product expression. The
 * static GetByFilter, GetByPromotionID and GetByPromotionIDs methods select rows with
 * GetSelectQuery, and Initialize fills each instance by column ordinal. Products and
 * ExtraConditions are loaded from the database on first read unless SetProducts and
 * SetExtraConditions have already filled them from bulk-fetched data. ContainsProduct,
 * NeedsCustomConfiguration and GetExtraConditionsProducts all read that same cached product list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Model.Expressions;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Prices
{
    public class PromotionConditionInfo : TaltedexBusinessObject<PromotionConditionInfo>, IPromotionConditionBO
    {
        private int _promotionID;
        private byte _conditionNo;
        private PromotionConditionType _conditionType;
        private decimal _condition;
        private int? _measureUnitID;
        private int? _productID;
        private int? _productExpressionID;

        /// <summary>
        /// Lazy caches where null means not loaded yet; the Products and ExtraConditions getters
        /// fill them on first read, and SetProducts and SetExtraConditions replace them outright.
        /// </summary>
        private PromotionExtraConditionCollection _extraConditions;
        private List<ProductInfo> _products;

        public const String PromotionIDProperty = "PromotionID";
        public const String ConditionNoProperty = "ConditionNo";
        public const String ConditionTypeProperty = "ConditionType";
        public const String ConditionProperty = "Condition";
        public const String MeasureUnitIDProperty = "MeasureUnitID";
        public const String ProductIDProperty = "ProductID";
        public const String ProductExpressionIDProperty = "ProductExpressionID";

        #region Constructors

        /// <summary>
        /// Protected, so instances come from the factory lambdas passed to GetList below and are
        /// then populated through Initialize.
        /// </summary>
        protected PromotionConditionInfo()
            : base()
        {
        }

        #endregion Constructors
        #region Business Collections

        #endregion Business Collections

        #region Business Properties and Methods


        [PropertyIndex(OrdinalPosition = 3, IndexTag = "PromotionID")]
        public int PromotionID
        {
            get { return _promotionID; }
            protected set
            {
                // Equal values are ignored; OnPropertyChanging gets the value by ref and may alter
                // it, and when it returns false neither the field nor the change notification is
                // updated.
                if (_promotionID != value)
                {
                    if (OnPropertyChanging(PromotionIDProperty, ref value))
                    {
                        _promotionID = value;
                        OnPropertyChanged(PromotionIDProperty);
                    }
                }
            }
        }

        [PropertyIndex(OrdinalPosition = 4)]
        public byte ConditionNo
        {
            get { return _conditionNo; }
            protected set
            {
                if (_conditionNo != value)
                {
                    if (OnPropertyChanging(ConditionNoProperty, ref value))
                    {
                        _conditionNo = value;
                        OnPropertyChanged(ConditionNoProperty);
                    }
                }
            }
        }

        [PropertyIndex(OrdinalPosition = 5)]
        public PromotionConditionType ConditionType
        {
            get { return _conditionType; }
            protected set
            {
                if (_conditionType != value)
                {
                    if (OnPropertyChanging(ConditionTypeProperty, ref value))
                    {
                        _conditionType = value;
                        OnPropertyChanged(ConditionTypeProperty);
                    }
                }
            }
        }

        [PropertyIndex(OrdinalPosition = 6)]
        public decimal Condition
        {
            get { return _condition; }
            protected set
            {
                if (_condition != value)
                {
                    if (OnPropertyChanging(ConditionProperty, ref value))
                    {
                        _condition = value;
                        OnPropertyChanged(ConditionProperty);
                    }
                }
            }
        }

        /// <summary>
        /// Read-only valeu to be displayed on the UI
        /// It is the formatted value of Condition (with the correct measure unit)
        /// </summary>
        public String ConditionText
        {
            // A counter of 1 formats Condition unscaled, for example 5 units stays 5 units.
            get { return GetConditionText(1); }
        }


        [PropertyIndex(OrdinalPosition = 7)]
        public int? MeasureUnitID
        {
            get { return _measureUnitID; }
            protected set
            {
                if (_measureUnitID != value)
                {
                    if (OnPropertyChanging(MeasureUnitIDProperty, ref value))
                    {
                        _measureUnitID = value;
                        OnPropertyChanged(MeasureUnitIDProperty);
                    }
                }
            }
        }

        public MeasureUnitInfo MeasureUnit
        {
            get
            {
                // No cache, so every read of MeasureUnit repeats the GetByID lookup; a null
                // MeasureUnitID gives null.
                if (!MeasureUnitID.HasValue)
                    return null;
                return MeasureUnitInfo.GetByID(MeasureUnitID.Value);
            }
        }

        [PropertyIndex(OrdinalPosition = 8)]
        public int? ProductID
        {
            get { return _productID; }
            protected set
            {
                if (_productID != value)
                {
                    if (OnPropertyChanging(ProductIDProperty, ref value))
                    {
                        _productID = value;
                        OnPropertyChanged(ProductIDProperty);
                    }
                }
            }
        }

        [PropertyIndex(OrdinalPosition = 9)]
        public int? ProductExpressionID
        {
            get { return _productExpressionID; }
            protected set
            {
                if (_productExpressionID != value)
                {
                    if (OnPropertyChanging(ProductExpressionIDProperty, ref value))
                    {
                        _productExpressionID = value;
                        OnPropertyChanged(ProductExpressionIDProperty);
                    }
                }
            }
        }

        public ExpressionInfo ProductExpression
        {
            get
            {
                // Looked up again on every read, restricted to expressions of type Products; null
                // when no expression ID is set.
                if (!ProductExpressionID.HasValue)
                    return null;
                return ExpressionInfo.GetByID(ProductExpressionID.Value, ExpressionType.Products);
            }
        }

        public PromotionExtraConditionCollection ExtraConditions
        {
            // Built on first read by querying the extra conditions whose PromotionConditionID
            // equals this ID; later reads reuse the same collection.
            get { return _extraConditions ?? (_extraConditions = new PromotionExtraConditionCollection(this.ID)); }
        }


        public IList<ProductInfo> Products
        {
            get
            {
                if (_products == null)
                {
                    // The direct ProductID product goes first, followed by the linked products.
                    // For example, ProductID 5 with link rows 7 and 9 gives 5, 7, 9.
                    _products = new List<ProductInfo>();
                    if (ProductID.HasValue)
                        _products.Add(ProductInfo.GetByID(ProductID.Value));
                    IList<int> productIDs = DataContext.Database.ExecuteList<int>("SELECT [ProductID] FROM [_PromotionConditionProducts] WHERE [PromotionConditionID] = @promotionConditionID",
                                                                                  DataContext.Database.CreateParameter("promotionConditionID", DbType.Int32, this.ID));
                    // Skips the IN filter query entirely when the link table has no rows for this
                    // condition.
                    if (!productIDs.IsNullOrEmpty())
                    {
                        foreach (ProductInfo product in ProductInfo.GetByFilter(ProductInfo.PropertyIn("ID", (IList)productIDs)))
                            _products.Add(product);
                    }
                }
                return _products;
            }
        }

        public bool NeedsCustomConfiguration
        {
            // Reading Products here can trigger its database load. A single ProductID with no
            // links and no expression gives a count of 1, so the result is false.
            get { return (ProductExpressionID.HasValue || this.Products.Count > 1); }
        }

        public bool IsWellDefined()
        {
            // Only Quantity conditions are checked; they need a measure unit and either a
            // ProductID or an expression. Products linked only through the link table do not
            // count, so Quantity with MeasureUnitID 3 and both IDs null returns false. Every other
            // type returns true.
            if (ConditionType == PromotionConditionType.Quantity)
            {
                if (!MeasureUnitID.HasValue)
                    return false;
                if (!ProductID.HasValue)
                    if (!ProductExpressionID.HasValue)
                        return false;
            }
            return true;
        }

        /// <summary>
        /// Restituisce true se si verificano le condizioni "ordinarie" per i prodotti (cioè espressione booleana o prodotto/ i)
        /// </summary>
        public bool ContainsProduct(int productID)
        {
            // When an expression exists, its answer decides. The ?? fallback scans the product
            // list when the expression part yields null, as it does when ProductExpressionID is
            // null.
            return ProductExpression?.ContainsElement(productID)
                   ?? this.Products.Any(p => p.ID == productID);
        }

        public IList<IProductBO> GetExtraConditionsProducts()
        {
            IList<IProductBO> products = new List<IProductBO>();
            // An extra condition without a ProductID applies to all of this condition's products,
            // so the whole list is returned; otherwise each extra condition contributes its own
            // Product, and duplicates are dropped by AddUnique.
            if (ExtraConditions.FindGlobalCondition() != null)
                products.AddRangeUnique(this.Products);
            else
            {
                foreach (PromotionExtraConditionInfo extraCodnition in ExtraConditions)
                    products.AddUnique(extraCodnition.Product);
            }
            return products;
        }


        public string GetConditionText(int counter)
        {
            // counter scales the threshold before formatting. For example, a Quantity of 2.5 with
            // counter 3 formats 7.5 in MeasureUnit. Types other than Value and Quantity give null.
            switch (ConditionType)
            {
                case PromotionConditionType.Value:
                    return Utilities.FormatCurrencyValue(Condition * counter);
                case PromotionConditionType.Quantity:
                    return Utilities.FormatQuantityValue(Condition * counter, this.MeasureUnit, true);
                default:
                    return null;
            }
        }

        internal void SetProducts(ref Dictionary<int, ProductInfo> productsCache, ref List<Tuple<int, int>> conditionProducts)
        {
            // Bulk alternative to the lazy Products getter. The tuples are (condition ID, product
            // ID). productsCache must hold ProductID and every matching product ID, or the
            // dictionary indexer throws KeyNotFoundException. For example, with ID 12, ProductID 5
            // and tuples (12,7), (13,8), (12,9), the list becomes 5, 7, 9.
            this._products = new List<ProductInfo>();
            if (this.ProductID.HasValue)
                this._products.Add(productsCache[this.ProductID.Value]);
            foreach (int productID in conditionProducts.Where(x => x.Item1 == this.ID).Select(x => x.Item2))
            {
                this._products.Add(productsCache[productID]);
            }

        }

        internal void SetExtraConditions(List<PromotionExtraConditionInfo> extraConditions)
        {
            // Wraps the given list without querying. FindGlobalCondition and
            // GetExtraConditionsProducts treat every entry as belonging to this condition, so
            // callers pass only this condition's rows.
            this._extraConditions = new PromotionExtraConditionCollection(extraConditions);
        }

        #endregion Business Properties and Methods

        #region Business Methods

        public override String ToString()
        {
            // Reading ConditionText can run the MeasureUnit lookup for Quantity conditions.
            return String.Format("ID={0}; ConditionType={1}; ConditionText={2}", this.ID, this.ConditionType, this.ConditionText);
        }

        #endregion B


        #region Data Access

        public static List<PromotionConditionInfo> GetByFilter(IFilterSpecification<PromotionConditionInfo> filterSpecification)
        {
            // The results are ordered by ConditionNo ascending.
            return PromotionConditionInfo.GetList(filterSpecification,
                                                  () => new PromotionConditionInfo(), GetSelectQuery, new[] { new PropertySortDescriptor(ConditionNoProperty, SortDirection.Ascending) });
        }

        public static List<PromotionConditionInfo> GetByPromotionID(int promotionID)
        {
            return GetByFilter(PropertyEquals(PromotionIDProperty, promotionID));
        }

        internal static List<PromotionConditionInfo> GetByPromotionIDs(int[] promotionIDs)
        {
            // Batch load for several promotions with one IN filter; no sort descriptor is passed
            // here, unlike GetByFilter.
            return GetList(PropertyIn(PromotionIDProperty, promotionIDs), () => new PromotionConditionInfo(), GetSelectQuery);
        }

        private static string GetSelectQuery()
        {
            // The column order must match the ordinals read in Initialize.
            return "SELECT [LUID], [_DIRTY], [ID], [PromotionID], [ConditionNo], [ConditionType], [Condition], [MeasureUnitID], [ProductID], [ProductExpressionID] FROM [_PromotionConditions]";
        }

        #endregion Data Access

        #region Data Reader Members

        protected override void Initialize(IDataRecord record)
        {
            // Fields are written directly rather than through the setters, so loading raises no
            // change notifications. ConditionType is stored as a byte and cast to the enum, and
            // ordinals 7 to 9 map DB nulls to null.
            _luid = record.GetInt32(0);
            _dirty = record.GetBoolean(1);
            _id = record.GetInt32(2);
            _promotionID = record.GetInt32(3);
            _conditionNo = record.GetByte(4);
            _conditionType = (PromotionConditionType)record.GetByte(5);
            _condition = record.GetDecimal(6);
            _measureUnitID = (record.IsDBNull(7)) ? (int?)null : record.GetInt32(7);
            _productID = (record.IsDBNull(8)) ? (int?)null : record.GetInt32(8);
            _productExpressionID = (record.IsDBNull(9)) ? (int?)null : record.GetInt32(9);
        }

        #endregion Data Reader Members
    }
}
