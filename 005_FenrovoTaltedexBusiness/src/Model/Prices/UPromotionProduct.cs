/*
 * Shared base for promotion lines that wraps a product and takes its identity, prices, stock and
 * measure units from it, while keeping its own editable quantity and measure unit. The original
 * quantity comes from the product's retail or regular fields, chosen once by the retail flag.
 * Conversions between units all go through ProductMeasureUnitInfo with the product's ID, and stock
 * checks rely on the virtual Stock, which subclasses reduce. Equality and hashing use only the
 * product ID.
 */
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model.Products;

namespace Fenrovo.Taltedex.Business.Model.Prices
{
    public abstract class UPromotionProduct<T> : NamedBusinessObject<T>, IPromotionProductBO
        where T : UPromotionProduct<T>
    {
        private readonly UProduct _product;
        private readonly bool _isRetail;

        /// <summary>
        /// Working quantity and unit of this line, kept apart from the wrapped product's original
        /// quantity and unit.
        /// </summary>
        private decimal _quantity;
        private int _measureUnitID;

        public const string QuantityProperty = "Quantity";
        public const string MeasureUnitIDProperty = "MeasureUnitID";

        internal UPromotionProduct(UProduct product, bool isRetail)
        {
            Guard.ArgumentNull(product, "product");
            Guard.ArgumentEqual(product.HasPromotion, "product.HasPromotion", false);

            _product = product;
            _isRetail = isRetail;
            // The line starts in the product's own unit with a zero quantity.
            _measureUnitID = _product.MeasureUnitID;
        }

        protected UPromotionProduct(T instance)
            : base(instance)
        {
            // The product is deep-cloned so that ID or Name writes and UpdateOriginalQuantity on a
            // clone do not reach the source.
            _product = instance._product.DeepClone();
            _isRetail = instance._isRetail;
            _quantity = instance._quantity;
            _measureUnitID = instance._measureUnitID;
        }

        #region Properties

        public override int ID
        {
            get { return _product.ID; }
            // ID and Name are stored on the wrapped product, so setting them changes that product.
            set { _product.ID = value; }
        }

        public override string Name
        {
            get { return _product.Name; }
            set { _product.Name = value; }
        }

        public string Code
        {
            get { return _product.Code; }
        }

        public decimal Price
        {
            get { return _product.Price; }
        }

        public int CurrencyID
        {
            get { return _product.CurrencyID; }
        }

        public decimal ExchangeRate
        {
            get { return _product.ExchangeRate; }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set
            {
                if (_quantity != value
                    && OnPropertyChanging(QuantityProperty, ref value))
                {
                    // OnPropertyChanging may rewrite value through ref, so the change is checked
                    // again and the changed event is raised only if the final value differs,
                    // though the field is always assigned.
                    var changed = _quantity != value;

                    _quantity = value;

                    if (changed)
                    {
                        OnPropertyChanged(QuantityProperty);
                    }
                }
            }
        }

        public int MeasureUnitID
        {
            get { return _measureUnitID; }
            set
            {
                // Unlike Quantity, no recheck follows OnPropertyChanging, so the changed event
                // fires whenever the handler lets the change through.
                if (_measureUnitID != value
                    && OnPropertyChanging(MeasureUnitIDProperty, ref value))
                {
                    _measureUnitID = value;
                    OnPropertyChanged(MeasureUnitIDProperty);
                }
            }
        }

        public ProductMeasureUnitInfo MeasureUnit
        {
            get
            {
                // Looked up per call from the cache by product ID and current unit, so it follows
                // MeasureUnitID changes.
                return ProductMeasureUnitInfoCache.Instance.GetProductMeasureUnit(ID, MeasureUnitID);
            }
        }

        public decimal BasicQuantity
        {
            get
            {
                // Converts the working quantity into the product's base unit; Value is computed
                // from this.
                return ProductMeasureUnitInfo.ConvertQuantity(Quantity, MeasureUnit, BaseMeasureUnit);
            }
        }

        public int BaseMeasureUnitID
        {
            get { return _product.BaseMeasureUnitID; }
        }

        public ProductMeasureUnitInfo BaseMeasureUnit
        {
            get { return _product.BaseMeasureUnit; }
        }

        public decimal OriginalQuantity
        {
            // The retail flag picks which of the product's quantities counts as the original one;
            // it is fixed at construction.
            get { return _isRetail ? _product.RetailQuantity : _product.Quantity; }
        }

        public decimal BasicOriginalQuantity
        {
            get { return _isRetail ? _product.BasicRetailQuantity : _product.BasicQuantity; }
        }

        public int OriginalMeasureUnitID
        {
            get { return _product.MeasureUnitID; }
        }

        /// <summary>
        /// Stock is in base units; GetQuantityBasedOnStock compares it with base quantities.
        /// </summary>
        public virtual decimal Stock
        {
            get { return _product.Stock; }
        }

        public decimal Value
        {
            get { return ComputeBasicValue(BasicQuantity); }
        }

        public bool IsPOSM
        {
            get { return _product.IsPOSM; }
        }

        public bool ShouldIgnoreBaseMeasureUnit
        {
            get { return _product.ShouldIgnoreBaseMeasureUnit; }
        }

        internal UProduct InnerProduct
        {
            get { return _product; }
        }

        #endregion

        #region Object members

        public override int GetHashCode()
        {
            // Hashes only the ID to stay consistent with Equals, which compares IDs.
            return HashHelper.GetHashCode(ID);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            IProductBO product = obj as IProductBO;
            // Any IProductBO with the same ID is equal, including an object that is not a
            // promotion product.
            return product != null && this.Equals(product);
        }

        public override string ToString()
        {
            return string.Format("ID={0}; Name={1}", ID, Name);
        }

        #endregion

        #region Public Methods

        public decimal ComputeBasicValue(decimal basicQuantity)
        {
            return _product.ComputeBasicValue(basicQuantity);
        }

        public bool IsQuantityConvertible(int toMeasureUnitID)
        {
            return ProductMeasureUnitInfo.IsQuantityConvertible(
                Quantity,
                ID,
                MeasureUnitID,
                toMeasureUnitID);
        }

        public decimal ConvertQuantity(int toMeasureUnitID, MathRounding rounding = MathRounding.MidpointRounding)
        {
            return ProductMeasureUnitInfo.ConvertQuantity(
                Quantity,
                ID,
                MeasureUnitID,
                toMeasureUnitID,
                rounding);
        }

        public decimal ConvertQuantity(decimal quantity, int fromMeasureUnitID, int toMeasureUnitID, MathRounding rounding)
        {
            return ProductMeasureUnitInfo.ConvertQuantity(
                quantity,
                ID,
                fromMeasureUnitID,
                toMeasureUnitID,
                rounding);
        }

        public bool IsOriginalQuantityConvertible(int toMeasureUnitID)
        {
            return ProductMeasureUnitInfo.IsQuantityConvertible(
                OriginalQuantity,
                ID,
                OriginalMeasureUnitID,
                toMeasureUnitID);
        }

        public decimal ConvertOriginalQuantity(int toMeasureUnitID, MathRounding rounding = MathRounding.MidpointRounding)
        {
            return ProductMeasureUnitInfo.ConvertQuantity(
                OriginalQuantity,
                ID,
                OriginalMeasureUnitID,
                toMeasureUnitID,
                rounding);
        }

        public decimal GetUnitQuantity()
        {
            // Smallest step the current unit allows; precision 2 gives 0.01 and precision 0 gives
            // 1.
            return System.Convert.ToDecimal(System.Math.Pow(10, -MeasureUnit.Precision));
        }

        /// <summary>
        /// Writes the original quantity into the retail or regular field by the retail flag and
        /// always sets the product's unit; the working quantity and unit stay unchanged.
        /// </summary>
        public void UpdateOriginalQuantity(decimal quantity, int measureUnitID)
        {
            if (_isRetail)
            {
                _product.RetailQuantity = quantity;
            }
            else
            {
                _product.Quantity = quantity;
            }

            _product.MeasureUnitID = measureUnitID;
        }

        public decimal GetQuantityBasedOnStock(decimal proposedQuantity, out bool isStockExceeded)
        {
            isStockExceeded = false;
            // The proposed quantity is in the current unit, so it is converted to base units
            // before comparing with stock.
            decimal stockExceededThreshold = ProductMeasureUnitInfo.ConvertQuantity(proposedQuantity, ID, MeasureUnitID, BaseMeasureUnitID);

            if (Stock < stockExceededThreshold)
            {
                isStockExceeded = true;

                // Stock is clamped at zero and floored back into the current unit; e.g. 5 boxes of
                // 12 need 60, stock 30 returns 2 boxes with the exceeded flag set.
                stockExceededThreshold = System.Math.Max(0, Stock);
                proposedQuantity = ProductMeasureUnitInfo.ConvertQuantity(stockExceededThreshold, ID, BaseMeasureUnitID, MeasureUnitID, MathRounding.Flooring);
            }

            return proposedQuantity;
        }

        #endregion

        #region IEquatable<IProductBO> Members

        public bool Equals(IProductBO other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Identity is the product ID alone; other fields such as quantity or unit do not
            // matter.
            return other.ID == this.ID;
        }

        #endregion
    }
}
