using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Prices
{
    /// <summary>
    /// What one condition or one bonus of a promotion row (PromotionInfoRowItem) is made of: the
    /// promotion products picked for it, each with its own quantity and unit, for the row's
    /// counter. The edit screens bind their header to it and edit a deep copy; the row keeps the
    /// accepted copy (UpdateConditionConfiguration/UpdateBonusConfiguration). ID is the condition
    /// or bonus ID.
    /// </summary>
    public abstract class PromotionConfiguration<T, TProduct> : BusinessObject<T>
        where T : PromotionConfiguration<T, TProduct>
        where TProduct : UPromotionProduct<TProduct>
    {
        private readonly List<TProduct> _products;
        private int _counter;

        protected PromotionConfiguration(int id, int counter, bool isPackage, bool checkStock)
        {
            _id = id;
            _products = new List<TProduct>();
            // A counter below 1 would make every requirement zero; the row never holds one.
            _counter = Math.Max(1, counter);
            IsPackage = isPackage;
            CheckStock = checkStock;
        }

        /// <summary>
        /// Copy constructor for DeepClone: the products are cloned too, so edits on the copy stay
        /// off the stored configuration.
        /// </summary>
        protected PromotionConfiguration(T instance)
            : base(instance)
        {
            _products = instance._products.Select(p => p.DeepClone()).ToList();
            _counter = instance._counter;
            IsPackage = instance.IsPackage;
            CheckStock = instance.CheckStock;
        }

        #region Properties

        /// <summary>
        /// How many times the promotion is applied; requirements and automatic quantities grow
        /// with it.
        /// </summary>
        public int Counter
        {
            get { return _counter; }
        }

        public bool IsPackage { get; private set; }

        /// <summary>
        /// When true, IsValid also requires every picked quantity to be covered by stock.
        /// </summary>
        public bool CheckStock { get; private set; }

        /// <summary>
        /// The picked products, in the order they were picked. Read-only: products are picked
        /// through Initialize, TryInitialize, InitializeFrom and Update.
        /// </summary>
        public IList<TProduct> Products
        {
            get { return new ReadOnlyCollection<TProduct>(_products); }
        }

        /// <summary>
        /// Validate with this configuration's own stock flag.
        /// </summary>
        public bool IsValid
        {
            get
            {
                string message;
                return Validate(CheckStock, out message);
            }
        }

        #endregion

        #region Public methods

        public TProduct FindProduct(int productID)
        {
            return _products.FirstOrDefault(p => p.ID == productID);
        }

        /// <summary>
        /// True when the configuration holds for the counter; otherwise message says why. With
        /// checkStock, a picked quantity over the product's stock also fails.
        /// </summary>
        public abstract bool Validate(bool checkStock, out string message);

        /// <summary>
        /// Takes the row's new counter. Picked quantities are rescaled in proportion (6 at counter
        /// 3 becomes 10 at counter 5), as the document links are, unless RescalesWithCounter says
        /// otherwise.
        /// </summary>
        public void SetCounter(int counter)
        {
            counter = Math.Max(1, counter);
            if (counter == _counter)
            {
                return;
            }

            if (RescalesWithCounter)
            {
                foreach (TProduct product in _products)
                {
                    product.Quantity = RoundQuantity(product, product.Quantity / _counter * counter, CounterRounding);
                }
            }

            _counter = counter;
            OnPropertyChanged(nameof(Counter));
            OnProductsChanged();
        }

        #endregion

        #region Protected members

        /// <summary>
        /// Whether SetCounter rescales the picked quantities.
        /// </summary>
        protected virtual bool RescalesWithCounter
        {
            get { return true; }
        }

        /// <summary>
        /// Rounding of rescaled quantities (to the precision of the product's unit).
        /// </summary>
        protected virtual MathRounding CounterRounding
        {
            get { return MathRounding.Default; }
        }

        /// <summary>
        /// Raised after the picked products or their quantities change, so the values bound to
        /// the edit screen's header are read again.
        /// </summary>
        protected abstract void OnProductsChanged();

        protected void ClearProducts()
        {
            _products.Clear();
        }

        /// <summary>
        /// Adds the product, or puts it in place of the picked product with the same ID.
        /// </summary>
        protected void PickProduct(TProduct product)
        {
            int index = _products.FindIndex(p => p.ID == product.ID);
            if (index < 0)
            {
                _products.Add(product);
            }
            else
            {
                _products[index] = product;
            }
        }

        protected bool UnpickProduct(int productID)
        {
            return _products.RemoveAll(p => p.ID == productID) > 0;
        }

        /// <summary>
        /// The promotion product of a document line's product, read as the document reads it
        /// (retail quantities on a retail header); null for products without promotion or of a
        /// type that takes none.
        /// </summary>
        protected static TProduct CreateProduct(int productID, UHeader header)
        {
            ProductInfo productInfo = ProductInfo.GetByID(productID);
            if (productInfo == null)
            {
                return null;
            }

            return UPromotionProductFactory.Instance.CreateFrom<TProduct>(productInfo, !header.Main, header.Operation);
        }

        /// <summary>
        /// The product's original (document) quantity in its current unit, 0 when it cannot be
        /// expressed in that unit.
        /// </summary>
        protected static decimal GetOriginalQuantity(TProduct product)
        {
            return product.IsOriginalQuantityConvertible(product.MeasureUnitID)
                ? product.ConvertOriginalQuantity(product.MeasureUnitID)
                : decimal.Zero;
        }

        /// <summary>
        /// The quantity in measureUnitID, 0 when the product has no such unit.
        /// </summary>
        protected static decimal GetQuantityIn(TProduct product, int measureUnitID, MathRounding rounding = MathRounding.Default)
        {
            if (product.MeasureUnitID == measureUnitID)
            {
                return product.Quantity;
            }

            return HasMeasureUnit(product, measureUnitID) ? product.ConvertQuantity(measureUnitID, rounding) : decimal.Zero;
        }

        protected static bool HasMeasureUnit(TProduct product, int measureUnitID)
        {
            return ProductMeasureUnitInfoCache.Instance.GetProductMeasureUnit(product.ID, measureUnitID) != null;
        }

        /// <summary>
        /// Converts an amount given in fromMeasureUnitID into the product's current unit, rounded
        /// up so the amount is covered; 0 when the product has no such unit.
        /// </summary>
        protected static decimal ConvertToProductUnit(TProduct product, decimal quantity, int fromMeasureUnitID)
        {
            if (!HasMeasureUnit(product, fromMeasureUnitID))
            {
                return decimal.Zero;
            }

            return product.ConvertQuantity(quantity, fromMeasureUnitID, product.MeasureUnitID, MathRounding.Up);
        }

        /// <summary>
        /// Base-unit quantity whose value reaches value at the product's price (rounded up to the
        /// base unit's precision); 0 for a product without price.
        /// </summary>
        protected static decimal GetBasicQuantityForValue(TProduct product, decimal value)
        {
            if (product.Price <= decimal.Zero || value <= decimal.Zero)
            {
                return decimal.Zero;
            }

            return (value / product.Price).Round(product.BaseMeasureUnit.Precision, MathRounding.Up);
        }

        protected static decimal RoundQuantity(TProduct product, decimal quantity, MathRounding rounding)
        {
            var measureUnit = product.MeasureUnit;
            return measureUnit == null ? quantity : quantity.Round(measureUnit.Precision, rounding);
        }

        /// <summary>
        /// Fails for the first picked product whose quantity stock does not cover.
        /// </summary>
        protected bool ValidateStock(out string message)
        {
            message = null;
            foreach (TProduct product in _products.Where(p => p.Quantity > decimal.Zero))
            {
                bool stockExceeded;
                product.GetQuantityBasedOnStock(product.Quantity, out stockExceeded);
                if (stockExceeded)
                {
                    message = string.Format(Resources.Promotions_NotApplicableByStock, product.Name);
                    return false;
                }
            }
            return true;
        }

        #endregion
    }
}
