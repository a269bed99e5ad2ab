/*
 * Represents one promotion row from [_Promotions] as a cached business object whose values are
 * read through Initialize and whose setters are protected, except Granted. Conditions and bonus
 * groups are either loaded lazily from the promotion ID or supplied by LoadBulk. LoadBulk fetches
 * promotions, conditions, extra conditions, bonuses, their product links and the products
 * themselves in a few set-based queries. It then wires them in through SetConditions,
 * SetBonusGroups and SetProducts, in that order, before caching each promotion. CommitGranted
 * writes the Granted counter back and evicts the cached instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Expressions;
using Fenrovo.Taltedex.Business.Model.Products;

namespace Fenrovo.Taltedex.Business.Model.Prices
{
    public class PromotionInfo : NamedBusinessObject<PromotionInfo>, IMarkOutInfoBO
    {
        #region Constructors
        /// <summary>
        /// Instances come only from the factory lambdas passed to the base fetch helpers, and are
        /// then filled by Initialize.
        /// </summary>
        protected PromotionInfo()
        {
        }
        #endregion

        #region Properties
        public string Code
        {
            get { return _code; }
            protected set
            {
                // The setter acts only when the value differs and OnPropertyChanging allows it;
                // value is passed by ref, so what gets stored is whatever that call leaves in it.
                if (_code != value && OnPropertyChanging(CodeProperty, ref value))
                {
                    _code = value;

                    // An over-long code is still stored, and only a property error is recorded: a
                    // 16-character code sets the error, while null or empty clears it.
                    if (!string.IsNullOrEmpty(_code) && _code.Length > CodeMaxLength)
                        SetPropertyError(CodeProperty, string.Format(Business.Properties.Resources.BusinessObject_InvalidPropertyLength,
                            GetFriendlyName(CodeProperty), CodeMaxLength));
                    else
                        SetPropertyError(CodeProperty, string.Empty);

                    OnPropertyChanged(CodeProperty);
                }
            }
        }

        public DateTime EndDate
        {
            get { return _endDate; }
            protected set
            {
                if (_endDate != value && OnPropertyChanging(EndDateProperty, ref value))
                {
                    _endDate = value;

                    OnPropertyChanged(EndDateProperty);
                }
            }
        }

        public PromotionProperties PropertiesMask
        {
            get { return _propertiesMask; }
            protected set
            {
                if (_propertiesMask != value && OnPropertyChanging(PropertiesMaskProperty, ref value))
                {
                    _propertiesMask = value;

                    OnPropertyChanged(PropertiesMaskProperty);
                }
            }
        }

        /// <summary>
        /// Each flag is read from PropertiesMask with HasFlag, so any combination can be true at
        /// once.
        /// </summary>
        public bool IsPackage { get { return PropertiesMask.HasFlag(PromotionProperties.Package); } }
        public bool IsExclusive { get { return PropertiesMask.HasFlag(PromotionProperties.Exclusive); } }
        public bool IsIterative { get { return PropertiesMask.HasFlag(PromotionProperties.Iterative); } }
        public bool IsMarkOut { get { return PropertiesMask.HasFlag(PromotionProperties.MarkOut); } }
        public bool IsValueBonus { get { return PropertiesMask.HasFlag(PromotionProperties.ValueBonus); } }
        public bool IsGrouped { get { return PropertiesMask.HasFlag(PromotionProperties.Grouped); } }

        public int TotalQuantity
        {
            get { return _totalQuantity; }
            protected set
            {
                if (_totalQuantity != value && OnPropertyChanging(TotalQuantityProperty, ref value))
                {
                    _totalQuantity = value;

                    OnPropertyChanged(TotalQuantityProperty);
                }
            }
        }

        public int Quantity
        {
            get { return _quantity; }
            protected set
            {
                if (_quantity != value && OnPropertyChanging(QuantityProperty, ref value))
                {
                    _quantity = value;

                    OnPropertyChanged(QuantityProperty);
                }
            }
        }

        /// <summary>
        /// The only setter that is public, which lets Granted change at runtime; CommitGranted
        /// persists it.
        /// </summary>
        public int Granted
        {
            get { return _granted; }
            set
            {
                if (_granted != value && OnPropertyChanging(GrantedProperty, ref value))
                {
                    _granted = value;

                    OnPropertyChanged(GrantedProperty);
                }
            }
        }

        public bool HasStock { get { return (TotalQuantity > 0); } }

        /// <summary>
        /// Worked example: TotalQuantity 100, Quantity 10, Granted 3 gives 7. With TotalQuantity 0
        /// the result is 0 whatever Quantity and Granted hold.
        /// </summary>
        public int AvailablePackages
        {
            get { return (HasStock ? (Quantity - Granted) : 0); }
        }

        public string Comment
        {
            get { return _comment; }
            protected set
            {
                if (_comment != value && OnPropertyChanging(CommentProperty, ref value))
                {
                    _comment = value;

                    // As with Code, an over-long comment is kept, and a length error is set
                    // against CommentMaxLength.
                    if (!string.IsNullOrEmpty(_comment) && _comment.Length > CommentMaxLength)
                        SetPropertyError(CommentProperty, string.Format(Business.Properties.Resources.BusinessObject_InvalidPropertyLength,
                            GetFriendlyName(CommentProperty), CommentMaxLength));
                    else
                        SetPropertyError(CommentProperty, string.Empty);

                    OnPropertyChanged(CommentProperty);
                }
            }
        }

        public int CustomerExpressionID
        {
            get { return _customerExpressionID; }
            protected set
            {
                if (_customerExpressionID != value && OnPropertyChanging(CustomerExpressionIDProperty, ref value))
                {
                    _customerExpressionID = value;

                    OnPropertyChanged(CustomerExpressionIDProperty);
                }
            }
        }

        /// <summary>
        /// Resolved through ExpressionInfo.GetByID on every read; nothing is stored on this object.
        /// </summary>
        public ExpressionInfo CustomerExpression { get { return ExpressionInfo.GetByID(CustomerExpressionID, ExpressionType.Customers); } }

        /// <summary>
        /// Backed by the [ProductID] column and raises ProductIDProperty. Clearing _discountProduct
        /// makes the next DiscountProduct read fetch the new product.
        /// </summary>
        public int? DiscountProductID
        {
            get { return _productID; }
            protected set
            {
                if (_productID != value && OnPropertyChanging(ProductIDProperty, ref value))
                {
                    _productID = value;
                    _discountProduct = null;

                    OnPropertyChanged(ProductIDProperty);
                }
            }
        }

        public ProductInfo DiscountProduct
        {
            get
            {
                // Lazy lookup: returns null when there is no ID. SetProducts may already have
                // filled the field from the bulk product dictionary.
                if (_discountProduct == null && DiscountProductID.HasValue)
                    _discountProduct = ProductInfo.GetByID(DiscountProductID.Value);
                return _discountProduct;
            }
        }

		public PromotionConditionCollection Conditions
		{
			// Built from this promotion's ID on first access, unless SetConditions has already
			// supplied a preloaded collection.
			get { return _conditions ?? (_conditions = new PromotionConditionCollection(ID)); }
		}

		public PromotionBonusGroupCollection BonusGroups
		{
			get { return _bonusGroups ?? (_bonusGroups = new PromotionBonusGroupCollection(ID)); }
		}

		/// <summary>
		/// True only for placeholders created by GetByID(id, true) when no row exists.
		/// </summary>
		public bool IsUnknown { get { return _isUnknown; } }

        public bool IsPromotion { get { return true; } }
        public bool IsExtended { get { return false; } }
		#endregion

		#region Methods
		public PromotionConditionInfo GetConditionInfo(int conditionID) { return Conditions.GetByID(conditionID); }

		/// <summary>
		/// Searches bonus groups in collection order and returns the first bonus with that ID, or
		/// null when no group has it.
		/// </summary>
		public PromotionBonusInfo GetBonusInfo(int bonusID)
		{
			PromotionBonusInfo result = null;

			foreach (PromotionBonusGroup bonusGroup in BonusGroups)
			{
				result = bonusGroup.GetByID(bonusID);
				if (result != null) break;
			}

			return result;
		}

        /// <summary>
        /// Builds a comma-separated summary. Exclusive plus iterative gives "&lt;Exclusive&gt;,
        /// &lt;Iterative&gt;", and a discount product adds the MarkOut or Linked format filled with
        /// the product's display name. The result is empty when none apply.
        /// </summary>
        public string GetPropertiesText()
        {
            var sb = new StringBuilder();
            if (IsExclusive)
                sb.Append(Business.Properties.Resources.PromotionInfo_Exclusive);
            if (IsIterative)
            {
                if (sb.Length > 0)
                    sb.Append(", ");
                sb.Append(Business.Properties.Resources.PromotionInfo_Iterative);
            }
            if (DiscountProductID.HasValue)
            {
                if (sb.Length > 0)
                    sb.Append(", ");
                sb.AppendFormat(
                    IsMarkOut ? Business.Properties.Resources.PromotionInfo_MarkOut : Business.Properties.Resources.PromotionInfo_Linked,
                    DiscountProduct.DisplayName);
            }
            return sb.ToString();
        }

        public bool ContainsProduct(int productID)
        {
            // Checks conditions before bonus groups. Reading either property triggers its lazy
            // load if it has not been set yet.
            if (Conditions.Any(x => x.ContainsProduct(productID))) return true;
            if (BonusGroups.Any(x => x.ContainsProduct(productID))) return true;
            return false;
        }

        /// <summary>
        /// Replaces any existing condition collection. Each condition receives only the extra
        /// conditions whose PromotionConditionID matches its ID; the shared list itself is only
        /// filtered here.
        /// </summary>
        internal void SetConditions(IList<PromotionConditionInfo> conditions, ref List<PromotionExtraConditionInfo> extraConditions)
        {
            _conditions = new PromotionConditionCollection(conditions);
            foreach (PromotionConditionInfo condition in _conditions)
            {
                condition.SetExtraConditions(
                    extraConditions
                    .Where(x => x.PromotionConditionID == condition.ID)
                    .ToList());
            }
        }

        /// <summary>
        /// Replaces the bonus collection with one built from this promotion's flat bonus list,
        /// which LoadBulk passes already ordered by group and number.
        /// </summary>
        internal void SetBonusGroups(IList<PromotionBonusInfo> bonuses)
        {
            _bonusGroups = new PromotionBonusGroupCollection(bonuses);
        }

        /// <summary>
        /// Must run after SetConditions and SetBonusGroups, because it walks only collections that
        /// are already set. The dictionary indexer throws if the discount product is absent from
        /// productsCache.
        /// </summary>
        internal void SetProducts(ref Dictionary<int, ProductInfo> productsCache,
            ref List<Tuple<int, int>> conditionProducts, ref List<Tuple<int, int>> bonusProducts)
        {
            if (DiscountProductID.HasValue)
                _discountProduct = productsCache[DiscountProductID.Value];

            if (_conditions != null)
                foreach (PromotionConditionInfo condition in _conditions)
                    condition.SetProducts(ref productsCache, ref conditionProducts);

            if (_bonusGroups != null)
                foreach (PromotionBonusGroup bonusGroup in _bonusGroups)
                    foreach (PromotionBonusInfo bonus in bonusGroup)
                        bonus.SetProducts(ref productsCache, ref bonusProducts);
        }
        #endregion

        #region Static members
        #region Constants
        public const string CodeProperty = "Code";
        public const string EndDateProperty = "EndDate";
        public const string PropertiesMaskProperty = "PropertiesMask";
        public const string TotalQuantityProperty = "TotalQuantity";
        public const string QuantityProperty = "Quantity";
        public const string GrantedProperty = "Granted";
        public const string CommentProperty = "Comment";
        public const string CustomerExpressionIDProperty = "CustomerExpressionID";
        public const string ProductIDProperty = "ProductID";
        public const int CodeMaxLength = 15;
        public const int CommentMaxLength = 255;
        #endregion

        #region Fetch
        public static PromotionInfo GetByID(int id)
        { return GetByID(id, false); }
        public static PromotionInfo GetByID(int id, bool unknownWhenMissing)
        {
            var result = GetByID(id, () => new PromotionInfo(), GetSelectQuery, true);
            // Builds a placeholder whose name comes from the Unknown resource formatted with the
            // ID. Its code copies that name, and it is added to the cache like a loaded promotion.
            if (result == null && unknownWhenMissing)
            {
                result = new PromotionInfo()
                {
                    _id = id,
                    _name = string.Format(Business.Properties.Resources.BusinessObject_Unknown, id),
                    _isUnknown = true
                };
                result._code = result._name;
                AddToCache(result);
            }
            return result;
        }

        public static List<PromotionInfo> GetList(IFilterSpecification<PromotionInfo> filterSpecification)
        { return GetList(filterSpecification, () => new PromotionInfo(), GetSelectQuery); }

        /// <summary>
        /// Preloads many promotions together with everything they reference, using one query per
        /// kind of data instead of per-promotion lazy loads.
        /// </summary>
        public static void LoadBulk(int[] ids)
        {
            List<PromotionInfo> promotions = GetList(BusinessObjectBase<PromotionInfo>.PropertyIn("ID", ids));
            List<PromotionConditionInfo> conditions = PromotionConditionInfo.GetByPromotionIDs(ids);
            // Condition IDs drive both the condition-product link query and the extra-condition
            // fetch.
            int[] conditionIDs = conditions.Select(x => x.ID).ToArray();
            // Each tuple is (PromotionConditionID, ProductID); the IN list is built from the ID
            // array by TypeHelper.GetValuesList.
            List<Tuple<int, int>> conditionProducts = DataContext.Database.ExecuteTupleList<int, int>(
                "SELECT [PromotionConditionID], [ProductID] " +
                "FROM [_PromotionConditionProducts] " +
                "WHERE [PromotionConditionID] IN (" + TypeHelper.GetValuesList(conditionIDs) + ")");
            List<PromotionExtraConditionInfo> extraConditions = PromotionExtraConditionInfo.GetByConditionIDs(conditionIDs);
            List<PromotionBonusInfo> bonusGroups = PromotionBonusInfo.GetByPromotionIDs(ids);
            int[] bonusIDs = bonusGroups.Select(x => x.ID).ToArray();
            // Each tuple is (PromotionBonusID, ProductID), the bonus-side counterpart of
            // conditionProducts.
            List<Tuple<int, int>> bonusProducts = DataContext.Database.ExecuteTupleList<int, int>(
                "SELECT [PromotionBonusID], [ProductID] " +
                "FROM [_PromotionBonusProducts] " +
                "WHERE [PromotionBonusID] IN (" + TypeHelper.GetValuesList(bonusIDs) + ")");
            // Collects unique product IDs from six sources: discount products, conditions, extra
            // conditions, bonuses and both link tables. They are then fetched in a single product
            // query.
            List<int> productIDs = new List<int>();
            productIDs.AddRangeUnique(promotions.Where(x => x.DiscountProductID.HasValue).Select(x => x.DiscountProductID.Value));
            productIDs.AddRangeUnique(conditions.Where(x => x.ProductID.HasValue).Select(x => x.ProductID.Value));
            productIDs.AddRangeUnique(extraConditions.Where(x => x.ProductID.HasValue).Select(x => x.ProductID.Value));
            productIDs.AddRangeUnique(bonusGroups.Where(x => x.ProductID.HasValue).Select(x => x.ProductID.Value));
            productIDs.AddRangeUnique(conditionProducts.Select(x => x.Item2));
            productIDs.AddRangeUnique(bonusProducts.Select(x => x.Item2));
            // Keyed by product ID so SetProducts can resolve every reference without further
            // queries.
            Dictionary<int, ProductInfo> products = new Dictionary<int,ProductInfo>();
            foreach (ProductInfo product in ProductInfo.GetByFilter(BusinessObjectBase<ProductInfo>.PropertyIn("ID", productIDs)))
                products.Add(product.ID, product);
            List<int> measureUnitProducts = new List<int>();
            foreach (PromotionInfo promotion in promotions)
            {
                // Conditions are ordered by ConditionNo and bonuses by BonusGroup then BonusNo
                // before being attached. SetProducts follows, because it needs both collections in
                // place.
                promotion.SetConditions(
                    conditions.Where(x => x.PromotionID == promotion.ID)
                    .OrderBy(x => x.ConditionNo)
                    .ToList(),
                    ref extraConditions);
                promotion.SetBonusGroups(bonusGroups.Where(x => x.PromotionID == promotion.ID)
                    .OrderBy(x => x.BonusGroup).ThenBy(x => x.BonusNo)
                    .ToList());
                promotion.SetProducts(ref products, ref conditionProducts, ref bonusProducts);

                // Products used by quantity-type conditions or bonuses are gathered so their
                // measure units can be preloaded.
                foreach (PromotionConditionInfo condition in promotion.Conditions)
                    if (condition.ConditionType == PromotionConditionType.Quantity)
                        measureUnitProducts.AddRangeUnique(condition.Products.Select(x => x.ID));
                foreach (PromotionBonusGroup bonusGroup in promotion.BonusGroups)
                    foreach (PromotionBonusInfo bonus in bonusGroup)
                        if (bonus.BonusType == PromotionBonusType.Quantity)
                            measureUnitProducts.AddRangeUnique(bonus.Products.Select(x => x.ID));

                AddToCache(promotion);
            }
            // Loads measure units once for all promotions after the loop.
            ProductMeasureUnitInfoCache.Instance.Load(measureUnitProducts.ToArray());
        }

        public static void CommitGranted(PromotionInfo instance)
        {
            // Only the Granted counter and the dirty flag are written; no other column is touched.
            const string update = "UPDATE [_Promotions] SET [_DIRTY] = @Dirty, [Granted] = @Granted WHERE [ID] = @ID";

            // The cached instance is evicted only when a row was updated, so a later GetByID
            // rereads the stored values.
            if (DataContext.Database.ExecuteNonQuery(update,
                DataContext.Database.CreateParameter(DirtyProperty, System.Data.DbType.Boolean, true),
                DataContext.Database.CreateParameter(GrantedProperty, System.Data.DbType.Int32, instance.Granted),
                DataContext.Database.CreateParameter("ID", System.Data.DbType.Int32, instance.ID))
                > 0)
                RemoveFromCache(instance.ID);
        }
        #endregion

        private static string GetSelectQuery()
        {
            // Column order must match the positional reads in Initialize.
            return "SELECT [LUID], [_DIRTY], [ID], [Code], [Name], [EndDate], [PropertiesMask], " +
                "[TotalQuantity], [Quantity], [Granted], [Comment], [CustomerExpressionID], [ProductID] " +
                "FROM [_Promotions]";
        }
        #endregion

        #region Protected overrides
        protected override void Initialize(System.Data.IDataRecord record)
        {
            // Fields are assigned directly instead of through the setters, so loading raises no
            // change events and records no length errors.
            _luid = record.GetInt32(0);
            _dirty = record.GetBoolean(1);

            _id = record.GetInt32(2);
            _code = record.GetString(3);
            _name = record.GetString(4);
            _endDate = record.GetDateTime(5);
            // PropertiesMask is read as a byte and cast to the flags enum.
            _propertiesMask = (PromotionProperties)record.GetByte(6);
            _totalQuantity = record.GetInt32(7);
            _quantity = record.GetInt32(8);
            _granted = record.GetInt32(9);
            // Comment and ProductID are the only columns checked for DBNull; the other reads
            // expect non-null values.
            _comment = record.IsDBNull(10) ? null : record.GetString(10);
            _customerExpressionID = record.GetInt32(11);
            _productID = record.IsDBNull(12) ? (int?)null : record.GetInt32(12);
        }
        #endregion

		#region Fields
        private string _code;
        private DateTime _endDate;
        private PromotionProperties _propertiesMask;
        private int _totalQuantity;
        private int _quantity;
        private int _granted;
        private string _comment;
        private int _customerExpressionID;
        private int? _productID;
        /// <summary>
        /// Cached product for DiscountProductID; it is reset whenever that ID changes.
        /// </summary>
        private ProductInfo _discountProduct;
		/// <summary>
		/// Null until the first lazy access or until SetConditions or SetBonusGroups supplies the
		/// collection.
		/// </summary>
		private PromotionConditionCollection _conditions;
		private PromotionBonusGroupCollection _bonusGroups;
        private bool _isUnknown;
		#endregion
    }
}
