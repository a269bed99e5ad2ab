/*
 * Turns a source UDetail into one or two priced lines, splitting any rebate quantity into a
 * zero-valued line that points back to its parent. It also builds discount-product lines whose
 * negative price is derived from other lines. Static GenerateFrom builds the lines, and SetSHeader
 * attaches the owning SHeader, whose Details list HasGeneratedRebate and the bonus getters search.
 * Process folds the computed discount percent into Price once per line, guarded by a processed
 * flag. ComputeGroup and ComputeRevealedDetail run Process on the lines they aggregate before
 * pricing the discount-product line. Nested comparers order lines for display and split or merge
 * them by product filter and price.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Prices;

namespace Fenrovo.Taltedex.Business.Model.Documents
{
    public class SDetail : TaltedexBusinessObject<SDetail>
    {
        #region Fields

        private int _sHeaderID, _productID, _currencyID, _measureUnitID, _basicMeasureUnitID;
        private byte _groupNo;
        /// <summary>
        /// Discount holds a fraction, where 1 means the whole amount is discounted, as on rebate
        /// lines; VAT is a rate that is multiplied into Value to give VATValue.
        /// </summary>
        private decimal _currencyPrice, _price, _vat, _quantity, _basicQuantity, _discount, _value, _vatValue, _damaged, _basicDamaged;
        private int _lineNo;
        private int? _customListID;
        private SHeader _sHeader;
        /// <summary>
        /// Null exactly for lines built from a discount product; IsGeneratedFromDiscountProduct
        /// tests this, and such lines read _discountProduct instead.
        /// </summary>
        private UDetail _uDetail;
        private ProductInfo _discountProduct;
        /// <summary>
        /// Set only on the extra rebate line that GenerateFrom splits off; a non-null parent is
        /// what IsGeneratedFromRebate tests.
        /// </summary>
        private SDetail _parentSDetail;
        /// <summary>
        /// _isProcessed stops Process from repricing a line twice; _isRevealed is set by
        /// SetRevealed and carried by GenerateFromCurrent and the copy constructor.
        /// </summary>
        private bool _isProcessed, _isRevealed;

        #endregion

        #region Properties

        /// <summary>
        /// Each setter below stores the value and raises OnPropertyChanged with its name constant
        /// only when the value actually changes, so assigning the current value is silent.
        /// </summary>
        public const string SHeaderIDProperty = "SHeaderID";
        public int SHeaderID
        {
            get
            {
                return _sHeaderID;
            }
            internal set
            {
                if (_sHeaderID != value)
                {
                    _sHeaderID = value;
                    OnPropertyChanged(SHeaderIDProperty);
                }
            }
        }

        public const string GroupNoProperty = "GroupNo";
        public byte GroupNo
        {
            get
            {
                return _groupNo;
            }
            set
            {
                if (_groupNo != value)
                {
                    _groupNo = value;
                    OnPropertyChanged(GroupNoProperty);
                }
            }
        }

        public const string LineNoProperty = "LineNo";
        public int LineNo
        {
            get
            {
                return _lineNo;
            }
            set
            {
                if (_lineNo != value)
                {
                    _lineNo = value;
                    OnPropertyChanged(LineNoProperty);
                }
            }
        }

        public const string ProductIDProperty = "ProductID";
        public int ProductID
        {
            get
            {
                return _productID;
            }
            protected set
            {
                if (_productID != value)
                {
                    _productID = value;
                    OnPropertyChanged(ProductIDProperty);
                }
            }
        }

        /// <summary>
        /// Discount-product lines have no UDetail, so their name comes from the discount product's
        /// DisplayName; ProductSortCode below branches the same way.
        /// </summary>
        public string ProductName
        {
            get
            {
                return !IsGeneratedFromDiscountProduct ? _uDetail.Product.Name : _discountProduct.DisplayName;
            }
        }

        public string ProductSortCode
        {
            get
            {
                return !IsGeneratedFromDiscountProduct ? _uDetail.Product.SortCode : _discountProduct.SortCode;
            }
        }

        public const string CurrencyPriceProperty = "CurrencyPrice";
        public decimal CurrencyPrice
        {
            get
            {
                return _currencyPrice;
            }
            protected set
            {
                if (_currencyPrice != value)
                {
                    _currencyPrice = value;
                    OnPropertyChanged(CurrencyPriceProperty);
                }
            }
        }

        public const string CurrencyIDProperty = "CurrencyID";
        public int CurrencyID
        {
            get
            {
                return _currencyID;
            }
            set
            {
                if (_currencyID != value)
                {
                    _currencyID = value;
                    OnPropertyChanged(CurrencyIDProperty);
                }
            }
        }

        public const string PriceProperty = "Price";
        public decimal Price
        {
            get
            {
                return _price;
            }
            protected set
            {
                if (_price != value)
                {
                    _price = value;
                    OnPropertyChanged(PriceProperty);
                }
            }
        }

        public const string VATProperty = "VAT";
        public decimal VAT
        {
            get
            {
                return _vat;
            }
            set
            {
                if (_vat != value)
                {
                    _vat = value;
                    OnPropertyChanged(VATProperty);
                }
            }
        }

        public const string CustomListIDProperty = "CustomListID";
        public int? CustomListID
        {
            get
            {
                return _customListID;
            }
            protected set
            {
                if (_customListID != value)
                {
                    _customListID = value;
                    OnPropertyChanged(CustomListIDProperty);
                }
            }
        }

        public const string MeasureUnitIDProperty = "MeasureUnitID";
        public int MeasureUnitID
        {
            get
            {
                return _measureUnitID;
            }
            set
            {
                if (_measureUnitID != value)
                {
                    _measureUnitID = value;
                    OnPropertyChanged(MeasureUnitIDProperty);
                }
            }
        }

        public const string QuantityProperty = "Quantity";
        public decimal Quantity
        {
            get
            {
                return _quantity;
            }
            set
            {
                if (_quantity != value)
                {
                    _quantity = value;
                    OnPropertyChanged(QuantityProperty);
                }
            }
        }

        public const string BasicMeasureUnitIDProperty = "BasicMeasureUnitID";
        public int BasicMeasureUnitID
        {
            get
            {
                return _basicMeasureUnitID;
            }
            protected set
            {
                if (_basicMeasureUnitID != value)
                {
                    _basicMeasureUnitID = value;
                    OnPropertyChanged(BasicMeasureUnitIDProperty);
                }
            }
        }

        public const string BasicQuantityProperty = "BasicQuantity";
        public decimal BasicQuantity
        {
            get
            {
                return _basicQuantity;
            }
            protected set
            {
                if (_basicQuantity != value)
                {
                    _basicQuantity = value;
                    OnPropertyChanged(BasicQuantityProperty);
                }
            }
        }

        public const string DiscountProperty = "Discount";
        public decimal Discount
        {
            get
            {
                return _discount;
            }
            protected set
            {
                if (_discount != value)
                {
                    _discount = value;
                    OnPropertyChanged(DiscountProperty);
                }
            }
        }

        public const string ValueProperty = "Value";
        public decimal Value
        {
            get
            {
                return _value;
            }
            protected set
            {
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged(ValueProperty);
                }
            }
        }

        public const string VATValueProperty = "VATValue";
        public decimal VATValue
        {
            get
            {
                return _vatValue;
            }
            protected set
            {
                if (_vatValue != value)
                {
                    _vatValue = value;
                    OnPropertyChanged(VATValueProperty);
                }
            }
        }

        public const string DamagedProperty = "Damaged";
        public decimal Damaged
        {
            get
            {
                return _damaged;
            }
            set
            {
                if (_damaged != value)
                {
                    _damaged = value;
                    OnPropertyChanged(DamagedProperty);
                }
            }
        }

        public const string BasicDamagedProperty = "BasicDamaged";
        public decimal BasicDamaged
        {
            get
            {
                return _basicDamaged;
            }
            set
            {
                if (_basicDamaged != value)
                {
                    _basicDamaged = value;
                    OnPropertyChanged(BasicDamagedProperty);
                }
            }
        }

        /// <summary>
        /// Basic quantity times the product's unit weight, for example 3 units of weight 0.5 gives
        /// 1.5; discount-product lines weigh nothing.
        /// </summary>
        public decimal Weight
        {
            get
            {
                return !IsGeneratedFromDiscountProduct ? BasicQuantity * (decimal)_uDetail.Product.Weight : decimal.Zero;
            }
        }

        public bool IsGeneratedFromRebate
        {
            get
            {
                return _parentSDetail != null;
            }
        }

        /// <summary>
        /// True for a line that carries only rebate quantity without a split: no parent, no child
        /// rebate line, and a basic quantity equal to the UDetail's BasicPromotionRebate, unless
        /// the bonus is a value bonus. GenerateFrom produces this shape when the whole quantity is
        /// rebate.
        /// </summary>
        public bool IsExclusiveRebate
        {
            get
            {
                return !IsGeneratedFromRebate && !HasGeneratedRebate && _uDetail != null && BasicQuantity == _uDetail.BasicPromotionRebate && !_uDetail.IsPromotionRebateValueBonus();
            }
        }

        public bool IsRebate
        {
            get
            {
                return IsGeneratedFromRebate || IsExclusiveRebate;
            }
        }

        /// <summary>
        /// Needs SetSHeader to have run, since it scans the header's Details. The call resolves to
        /// the key-based Equals(SDetail) overload, so any line whose parent has the same group,
        /// product, VAT and rebate flag counts.
        /// </summary>
        public bool HasGeneratedRebate
        {
            get
            {
                return _sHeader.Details.Any(d => d.ParentSDetail != null && d.ParentSDetail.Equals(this));
            }
        }

        public bool IsGeneratedFromDiscountProduct
        {
            get
            {
                return _uDetail == null;
            }
        }

        public bool IsRevealed
        {
            get
            {
                return _isRevealed;
            }
        }

        public bool IsSimulated { get; internal set; }

        internal SDetail ParentSDetail
        {
            get
            {
                return _parentSDetail;
            }
        }
        #endregion

        protected SDetail()
        {
        }

        /// <summary>
        /// Field-by-field copy used by CreateClone; references such as the header, UDetail,
        /// discount product and parent are shared rather than duplicated, and the processed flag is
        /// copied too.
        /// </summary>
        protected SDetail(SDetail instance)
        {
            _sHeaderID = instance._sHeaderID;
            _groupNo = instance._groupNo;
            _lineNo = instance._lineNo;
            _productID = instance._productID;
            _currencyPrice = instance._currencyPrice;
            _currencyID = instance._currencyID;
            _price = instance._price;
            _vat = instance._vat;
            _customListID = instance._customListID;
            _measureUnitID = instance._measureUnitID;
            _quantity = instance._quantity;
            _basicMeasureUnitID = instance._basicMeasureUnitID;
            _basicQuantity = instance._basicQuantity;
            _discount = instance._discount;
            _value = instance._value;
            _vatValue = instance._vatValue;
            _damaged = instance._damaged;
            _basicDamaged = instance._basicDamaged;
            _sHeader = instance._sHeader;
            _uDetail = instance._uDetail;
            _discountProduct = instance._discountProduct;
            _parentSDetail = instance._parentSDetail;
            _isProcessed = instance._isProcessed;
            _isRevealed = instance._isRevealed;
        }

        /// <summary>
        /// Moving the line to group 0 places it among the ungrouped lines, which the comparers sort
        /// after grouped ones; GetRelatedDetails treats group-0 discount lines as revealed ones.
        /// </summary>
        internal void SetRevealed()
        {
            _isRevealed = true;
            GroupNo = 0;
        }

        /// <summary>
        /// SHeaderID is set through its internal setter so listeners are notified; the stored
        /// reference is what HasGeneratedRebate and the bonus getters query.
        /// </summary>
        internal void SetSHeader(SHeader sHeader)
        {
            SHeaderID = sHeader.ID;
            _sHeader = sHeader;
        }

        internal void FixDiscounLinkValues(bool hasDiscountProducts)
        {
            if (!IsGeneratedFromDiscountProduct)
            {
                _uDetail.FixDiscountLinkValues(hasDiscountProducts);
            }
        }

        /// <summary>
        /// For a rebate line whose bonus is not a value bonus, forces the promotion bonus link and
        /// bonus info to a 100 percent discount when their mark-out mode is Rebate.
        /// </summary>
        private void UpdateRebatePromotionPercent()
        {
            if (IsRebate && _uDetail != null && !_uDetail.IsPromotionRebateValueBonus())
            {
                UDetailPromotionBonusLink bonusLink = _uDetail.GetPromotionBonusLink();
                if (bonusLink != null && bonusLink.MarkOut == DiscountMarkOutMode.Rebate)
                {
                    bonusLink.Percent = decimal.One;
                }

                UDetailPromotionBonusInfo bonusInfo = _uDetail.GetPromotionBonusInfo();
                if (bonusInfo != null && bonusInfo.MarkOut == DiscountMarkOutMode.Rebate)
                {
                    bonusInfo.Percent = decimal.One;
                }
            }
        }

        /// <summary>
        /// Rebate lines are fully discounted, so only their promotion percent needs adjusting and
        /// their values stay as Process set them. Outside that branch the line must have a UDetail,
        /// because ComputeDiscountPercent reads it.
        /// </summary>
        internal void UpdateDiscount()
        {
            if (IsRebate)
            {
                Discount = decimal.One;
                UpdateRebatePromotionPercent();
                return;
            }

            decimal discount = ComputeDiscountPercent();
            // Values are recomputed only when the percent changed. Example: basic quantity 4,
            // UDetail price 10.00 and a new discount of 0.25 give price 7.50, Value 30.00 and,
            // with VAT 0.2, VATValue 6.00.
            if (Discount != discount)
            {
                Discount = discount;
                decimal priceWithIncludedDiscount = GetPriceWithIncludedDiscount();
                Value = MathHelper.Round(BasicQuantity * priceWithIncludedDiscount, ApplicationContext.Current.DefaultCurrency.Precision);
                VATValue = MathHelper.Round(Value * VAT, ApplicationContext.Current.DefaultCurrency.Precision);
            }
        }

        /// <summary>
        /// Copies markOutMode onto every discount and the promotion bonus of this line's UDetail
        /// that has a matching entity, along with the matching link. Entities are matched by ID,
        /// and the IsPromotion flag separates discount IDs from promotion IDs. Discount-product
        /// lines and a null or empty entity list change nothing.
        /// </summary>
        internal void PerformMarkOut(IList<IMarkOutInfoBO> markOutEntities, DiscountMarkOutMode markOutMode)
        {
            if (IsGeneratedFromDiscountProduct || markOutEntities.IsNullOrEmpty())
            {
                return;
            }

            foreach (UDetailDiscountInfo item in _uDetail.DiscountsInfo)
            {
                // Discounts already marked out as Rebate keep that mode; only the others can be
                // re-marked.
                if (item.MarkOut != DiscountMarkOutMode.Rebate)
                {
                    IMarkOutInfoBO markOutEntity = markOutEntities.FirstOrDefault(entity => entity.ID == item.DiscountID && !entity.IsPromotion);
                    if (markOutEntity != null)
                    {
                        item.MarkOut = markOutMode;
                        UDetailDiscountDetailLink link = _uDetail.DiscountDetailLinks.GetByDiscountDetailID(item.DiscountDetailID);
                        if (link != null)
                        {
                            link.MarkOut = markOutMode;
                        }
                    }
                }
            }

            UDetailPromotionBonusInfo bonus = _uDetail.GetPromotionBonusInfo();
            // A Rebate-marked bonus is re-marked only when it is a value bonus; other bonuses are
            // always eligible.
            if (bonus != null && (bonus.MarkOut != DiscountMarkOutMode.Rebate || _uDetail.IsPromotionRebateValueBonus()))
            {
                IMarkOutInfoBO markOutEntity = markOutEntities.FirstOrDefault(entity => entity.ID == bonus.PromotionID && entity.IsPromotion);
                if (markOutEntity != null)
                {
                    bonus.MarkOut = markOutMode;
                    UDetailPromotionBonusLink bonusLink = _uDetail.GetPromotionBonusLink();
                    if (bonusLink != null)
                    {
                        bonusLink.MarkOut = markOutMode;
                    }
                }
            }
        }

        internal bool IsMarkOutEntityApplied(IMarkOutInfoBO markOutEntity)
        {
            return _uDetail != null && _uDetail.IsMarkOutEntityApplied(markOutEntity);
        }

        /// <summary>
        /// Returns false for an empty sequence, and false for every entity when the line has no
        /// UDetail.
        /// </summary>
        internal bool IsAnyMarkOutEntityApplied(IEnumerable<IMarkOutInfoBO> markOutEntities)
        {
            return markOutEntities.Any(IsMarkOutEntityApplied);
        }

        /// <summary>
        /// These accessors and Comment return null for discount-product lines, so callers must
        /// handle null collections.
        /// </summary>
        internal UDetailDiscountDetailLinkCollection GetDiscountDetailLinks()
        {
            return !IsGeneratedFromDiscountProduct ? _uDetail.DiscountDetailLinks : null;
        }

        internal UDetailDiscountInfoCollection GetDiscountsInfo()
        {
            return !IsGeneratedFromDiscountProduct ? _uDetail.DiscountsInfo : null;
        }

        internal UDetailPriceDiscount GetPriceDiscountInfo()
        {
            return !IsGeneratedFromDiscountProduct ? _uDetail.GetPriceDiscountInfo() : null;
        }

        /// <summary>
        /// The split rebate line also returns null, so the condition link is reported once, through
        /// the main line.
        /// </summary>
        internal UDetailPromotionConditionLink GetPromotionConditionLink()
        {
            if (IsGeneratedFromDiscountProduct || IsGeneratedFromRebate)
            {
                return null;
            }
            return _uDetail.GetPromotionConditionLink();
        }

        /// <summary>
        /// When the bonus is marked out as Rebate, exactly one line of a main and rebate pair
        /// returns it. Without a value bonus, the rebate line returns it and its parent returns
        /// null; with a value bonus, the main line returns it and the rebate line returns null.
        /// </summary>
        internal UDetailPromotionBonusLink GetPromotionBonusLink()
        {
            if (IsGeneratedFromDiscountProduct)
            {
                return null;
            }

            UDetailPromotionBonusLink bonusLink = _uDetail.GetPromotionBonusLink();
            if (bonusLink != null && bonusLink.MarkOut == DiscountMarkOutMode.Rebate)
            {
                if ((!IsGeneratedFromRebate && HasGeneratedRebate && !_uDetail.IsPromotionRebateValueBonus()) ||
                    (IsGeneratedFromRebate && _uDetail.IsPromotionRebateValueBonus()))
                {
                    bonusLink = null;
                }
            }
            return bonusLink;
        }

        /// <summary>
        /// Applies the same one-line-per-pair rule as GetPromotionBonusLink, but to the bonus info.
        /// </summary>
        internal UDetailPromotionBonusInfo GetPromotionBonusInfo()
        {
            if (IsGeneratedFromDiscountProduct)
            {
                return null;
            }

            UDetailPromotionBonusInfo bonusInfo = _uDetail.GetPromotionBonusInfo();
            if (bonusInfo != null && bonusInfo.MarkOut == DiscountMarkOutMode.Rebate)
            {
                if ((!IsGeneratedFromRebate && HasGeneratedRebate && !_uDetail.IsPromotionRebateValueBonus()) ||
                    (IsGeneratedFromRebate && _uDetail.IsPromotionRebateValueBonus()))
                {
                    bonusInfo = null;
                }
            }
            return bonusInfo;
        }

        internal UDetailMeasureUnitLinkCollection GetMeasureUnitLinks()
        {
            return !IsGeneratedFromDiscountProduct ? _uDetail.MeasureUnitLinks : null;
        }

        internal UDetailSNInfoCollection GetSerialNumbers()
        {
            return !IsGeneratedFromDiscountProduct ? _uDetail.SerialNumbers : null;
        }

        internal UDetailBatchInfoCollection GetBatches()
        {
            return !IsGeneratedFromDiscountProduct ? _uDetail.Batches : null;
        }

        internal string Comment
        {
            get
            {
                return !IsGeneratedFromDiscountProduct ? _uDetail.Comment : null;
            }
        }

        /// <summary>
        /// Uses the current Price, which after Process already includes the discount, and rounds
        /// both results to the default currency's precision.
        /// </summary>
        private void ComputeValues()
        {
            Value = MathHelper.Round(BasicQuantity * Price, ApplicationContext.Current.DefaultCurrency.Precision);
            VATValue = MathHelper.Round(Value * VAT, ApplicationContext.Current.DefaultCurrency.Precision);
        }

        /// <summary>
        /// Runs once per line; repeated calls from ComputeGroup, ComputeRevealedDetail or
        /// IncludeDiscountsInPrice return at once. Discount-product lines are only flagged, since
        /// their price is set by the group or revealed computation.
        /// </summary>
        private void Process()
        {
            if (_isProcessed)
            {
                return;
            }

            if (!IsGeneratedFromDiscountProduct)
            {
                bool rebate = IsRebate;
                decimal discount = ComputeDiscountPercent();
                // A positive percent is recorded on the UDetail as price discount info before this
                // line's price is rewritten.
                if (discount > decimal.Zero)
                {
                    _uDetail.AddPriceDiscountInfo(discount);
                }

                // Rebate lines keep a 100 percent discount and zero values, and their prices are
                // the UDetail prices scaled by the integer RebateProductPrice setting.
                if (rebate)
                {
                    Discount = decimal.One;
                    Price = ApplicationContext.Current.GetSetting<int>("RebateProductPrice", false) * _uDetail.Price;
                    CurrencyPrice = ApplicationContext.Current.GetSetting<int>("RebateProductPrice", false) * _uDetail.CurrencyPrice;
                    Value = decimal.Zero;
                    VATValue = decimal.Zero;
                }
                else
                {
                    // The discount now lives inside Price, so Discount resets to zero. Example:
                    // UDetail price 12.00 with a 0.10 discount becomes 10.80, and CurrencyPrice is
                    // rounded to the UDetail currency's own precision.
                    Discount = decimal.Zero;
                    Price = MathHelper.Round(_uDetail.Price * (decimal.One - discount), ApplicationContext.Current.DefaultCurrency.Precision);
                    CurrencyPrice = MathHelper.Round(_uDetail.CurrencyPrice * (decimal.One - discount), _uDetail.Currency.Precision);
                    ComputeValues();
                }
            }

            _isProcessed = true;
        }

        /// <summary>
        /// Rebate lines report no percent. Otherwise the UDetail computes it, given the Rebate,
        /// Revealed and Grouped mark-out modes and a true flag. Callers apply the result as (1 -
        /// percent).
        /// </summary>
        private decimal ComputeDiscountPercent()
        {
            if (IsRebate)
            {
                return decimal.Zero;
            }

            return _uDetail.ComputeDiscount(new[] { DiscountMarkOutMode.Rebate, DiscountMarkOutMode.Revealed, DiscountMarkOutMode.Grouped }, true);
        }

        /// <summary>
        /// Recomputed from the UDetail price on each call, whether or not Process has run, and zero
        /// for rebate lines; the split comparers use it for discounted-price matching.
        /// </summary>
        public decimal GetPriceWithIncludedDiscount()
        {
            decimal discountPercent = ComputeDiscountPercent();
            return !IsRebate ? MathHelper.Round(_uDetail.Price * (decimal.One - discountPercent), ApplicationContext.Current.DefaultCurrency.Precision) : decimal.Zero;
        }

        /// <summary>
        /// groupDetails must hold exactly one discount-product line, or Single throws. Every other
        /// line is processed and must have a UDetail.
        /// </summary>
        internal static void ComputeGroup(IList<SDetail> groupDetails)
        {
            SDetail groupDetail = groupDetails.Single(d => d.IsGeneratedFromDiscountProduct);
            decimal discount = 0;
            decimal totalValue = 0;

            foreach (SDetail detail in groupDetails.Where(d => !d.IsGeneratedFromDiscountProduct))
            {
                detail.Process();

                bool valueBonus = detail._uDetail.IsPromotionRebateValueBonus();
                // The quantity priced is the UDetail's basic quantity less its basic rebate, so
                // rebate units add no discount.
                decimal quantity = detail._uDetail.BasicQuantity - detail._uDetail.GetTotalRebate(true, !valueBonus);

                decimal markOutDiscount = detail._uDetail.ComputeMarkOutDiscount(groupDetail.ProductID, DiscountMarkOutMode.Grouped);
                decimal price = 0;
                // A non-rebate line takes the group mark-out percent as its Discount after Process
                // has zeroed it. A rebate line adds nothing to the discount but still adds its
                // Value, which Process set to zero.
                if (!detail.IsRebate)
                {
                    detail.Discount = markOutDiscount;
                    price = MathHelper.Round(detail.Price * quantity, ApplicationContext.Current.DefaultCurrency.Precision);
                }
                discount += price * markOutDiscount;
                totalValue += detail.Value;
            }

            // Example: lines at price 10 for 3 units with a 0.1 mark-out, and price 20 for 1 unit
            // with 0.05, give discount 3 + 1 = 4 and total value 30 + 20 = 50. The group line then
            // gets Discount 0.08 and price -4. A zero total leaves Discount at 0 instead of
            // dividing.
            groupDetail.Discount = totalValue == 0 ? 0 : MathHelper.Round(discount / totalValue, ApplicationContext.Current.GetSetting<byte>("DiscountPrecision", false));
            groupDetail.Price = groupDetail.CurrencyPrice = -MathHelper.Round(discount, ApplicationContext.Current.DefaultCurrency.Precision);
            // Discount-product lines have basic quantity 1, so Value equals the negative price,
            // and VATValue follows from the group line's VAT.
            groupDetail.ComputeValues();
        }

        /// <summary>
        /// Every eligible line must have a UDetail. The revealed line itself is not in the list and
        /// only receives the result.
        /// </summary>
        internal static void ComputeRevealedDetail(SDetail revealedDetail, IList<SDetail> eligibleDetails)
        {
            decimal discount = 0;
            decimal totalValue = 0;

            foreach (SDetail detail in eligibleDetails)
            {
                detail.Process();

                bool valueBonus = detail._uDetail.IsPromotionRebateValueBonus();
                decimal quantity = detail._uDetail.BasicQuantity - detail._uDetail.GetTotalRebate(true, !valueBonus);

                decimal markOutDiscount = detail._uDetail.ComputeMarkOutDiscount(revealedDetail.ProductID, DiscountMarkOutMode.Revealed);
                // The line's current Discount is applied first, so a Grouped percent set by an
                // earlier ComputeGroup reduces the base that the revealed discount works on.
                // Example: price 10, 3 units and Discount 0.1 give 30 and then 27.
                decimal value = MathHelper.Round(MathHelper.Round(detail.Price * quantity, ApplicationContext.Current.DefaultCurrency.Precision) * (decimal.One - detail.Discount), ApplicationContext.Current.DefaultCurrency.Precision);
                // Each line's share is rounded before summing; continuing the example, a 0.05
                // mark-out adds 1.35, and the revealed line ends with Discount 0.05 and price
                // -1.35.
                discount += MathHelper.Round(value * markOutDiscount, ApplicationContext.Current.DefaultCurrency.Precision);
                totalValue += value;
            }

            revealedDetail.Discount = totalValue == 0 ? 0 : MathHelper.Round(discount / totalValue, ApplicationContext.Current.GetSetting<byte>("DiscountPrecision", false));
            revealedDetail.Price = revealedDetail.CurrencyPrice = -discount;
            revealedDetail.ComputeValues();
        }

        /// <summary>
        /// Already processed lines are skipped by Process itself, so calling this after
        /// ComputeGroup does not reprice them.
        /// </summary>
        internal static void IncludeDiscountsInPrice(IEnumerable<SDetail> details)
        {
            foreach (SDetail detail in details)
            {
                detail.Process();
            }
        }

        /// <summary>
        /// Returns an empty list for discount-product or rebate lines; otherwise the list starts
        /// with currentDetail itself. A null details or revealedMarkOutEntities list throws when
        /// enumerated.
        /// </summary>
        internal static IList<SDetail> GetRelatedDetails(SDetail currentDetail, IList<SDetail> details, IList<IMarkOutInfoBO> revealedMarkOutEntities)
        {
            if (currentDetail == null)
            {
                throw new ArgumentNullException("currentDetail");
            }

            IList<SDetail> relates = new List<SDetail>();
            if (!currentDetail.IsGeneratedFromDiscountProduct && !currentDetail.IsGeneratedFromRebate)
            {
                relates.Add(currentDetail);
                // Candidates are discount-product lines with the same VAT, in group 0 or in the
                // current line's group, plus this line's rebate children. The parent test uses the
                // two-argument object.Equals, so it follows the base class's Equals(object) rather
                // than the key overload below.
                foreach (SDetail eligibleDetail in details.Where(d => (d.IsGeneratedFromDiscountProduct && (d.GroupNo == 0 || d.GroupNo == currentDetail.GroupNo) && d.VAT == currentDetail.VAT) || Equals(d.ParentSDetail, currentDetail)))
                {
                    // Grouped discount lines and rebate children always relate; a group-0 discount
                    // line relates only if some revealed entity for its product is applied to
                    // currentDetail.
                    if (eligibleDetail.GroupNo > 0 || eligibleDetail.IsGeneratedFromRebate)
                    {
                        relates.Add(eligibleDetail);
                    }
                    else
                    {
                        foreach (IMarkOutInfoBO item in revealedMarkOutEntities.Where(d => d.DiscountProductID == eligibleDetail.ProductID))
                        {
                            // The Contains check keeps a line from being added twice when several
                            // entities for the same product apply.
                            if (!relates.Contains(eligibleDetail) && currentDetail.IsMarkOutEntityApplied(item))
                            {
                                relates.Add(eligibleDetail);
                            }
                        }
                    }
                }
            }
            return relates;
        }

        /// <summary>
        /// Matches by the same key as Equals(SDetail), that is group, product, VAT and rebate flag,
        /// not by reference, so a fresh copy of an existing line is found.
        /// </summary>
        internal static bool IsDetailPresent(IList<SDetail> details, SDetail detail)
        {
            return details.Any(item => item.GroupNo == detail.GroupNo && item.ProductID == detail.ProductID && item.VAT == detail.VAT && item.IsGeneratedFromRebate == detail.IsGeneratedFromRebate);
        }

        /// <summary>
        /// An internal overload that does not override object.Equals or GetHashCode;
        /// HasGeneratedRebate binds to it, while two-argument Equals calls do not.
        /// </summary>
        internal bool Equals(SDetail detail)
        {
            if (detail == null)
            {
                return false;
            }
            return GroupNo == detail.GroupNo && ProductID == detail.ProductID && VAT == detail.VAT && IsGeneratedFromRebate == detail.IsGeneratedFromRebate;
        }

        #region Generation

        /// <summary>
        /// New lines start in the Inserted state and are already dirty, so they count as new
        /// records.
        /// </summary>
        private static SDetail CreateNew()
        {
            return new SDetail()
            {
                OriginalState = ObjectState.Inserted,
                Dirty = true
            };
        }

        /// <summary>
        /// Returns one line, or two when part of the quantity is rebate. Example: 12 basic units
        /// with 2 rebate give a main line of 10 and a rebate line of 2; 12 with 12 give one line of
        /// 12 at rebate pricing; no rebate gives a single line of 12.
        /// </summary>
        public static IList<SDetail> GenerateFrom(UDetail uDetail)
        {
            SDetail detail = CreateNew();

            bool valueBonus = uDetail.IsPromotionRebateValueBonus();
            // The first rebate total is subtracted from Quantity and the second from
            // BasicQuantity; whether the promotion is a value bonus is passed in negated.
            decimal rebate = uDetail.GetTotalRebate(false, !valueBonus);
            decimal basicRebate = uDetail.GetTotalRebate(true, !valueBonus);

            detail._uDetail = uDetail;
            detail.ProductID = uDetail.ProductID;
            detail.CurrencyPrice = uDetail.CurrencyPrice;
            detail.CurrencyID = uDetail.CurrencyID;
            detail.Price = uDetail.Price;
            detail.VAT = uDetail.VAT;
            detail.CustomListID = uDetail.CustomListID;
            detail.MeasureUnitID = uDetail.MeasureUnitID;
            detail.Quantity = uDetail.Quantity - rebate;
            detail.BasicMeasureUnitID = uDetail.BasicMeasureUnitID;
            detail.BasicQuantity = uDetail.BasicQuantity - basicRebate;
            detail.Discount = uDetail.Discount;
            // Value and VATValue are copied unchanged even when the quantity was reduced; Process
            // recomputes them from BasicQuantity later.
            detail.Value = uDetail.Value;
            detail.VAT = uDetail.VAT;
            detail.VATValue = uDetail.VATValue;
            detail.Damaged = uDetail.Damaged;
            detail.BasicDamaged = uDetail.BasicDamaged;

            IList<SDetail> details = new List<SDetail>(new[] { detail });
            // With nothing left after the rebate, the single line becomes the rebate line itself,
            // which is the shape IsExclusiveRebate recognizes.
            if (detail.BasicQuantity == decimal.Zero)
            {
                detail.CurrencyPrice = ApplicationContext.Current.GetSetting<int>("RebateProductPrice", false) * uDetail.CurrencyPrice;
                detail.Price = ApplicationContext.Current.GetSetting<int>("RebateProductPrice", false) * uDetail.Price;
                detail.Quantity = rebate;
                detail.BasicQuantity = basicRebate;
                detail.Discount = decimal.One;
                detail.Value = decimal.Zero;
                detail.VATValue = decimal.Zero;
            }
            else if (basicRebate > decimal.Zero)
            {
                // The split-off line keeps the product, currency and units of the UDetail but
                // carries only the rebate quantity, a full discount and zero values. The parent
                // link marks it as generated from a rebate.
                SDetail rebateDetail = CreateNew();
                rebateDetail._parentSDetail = detail;
                rebateDetail._uDetail = uDetail;
                rebateDetail.ProductID = uDetail.ProductID;
                rebateDetail.CurrencyPrice = ApplicationContext.Current.GetSetting<int>("RebateProductPrice", false) * uDetail.CurrencyPrice;
                rebateDetail.CurrencyID = uDetail.CurrencyID;
                rebateDetail.Price = ApplicationContext.Current.GetSetting<int>("RebateProductPrice", false) * uDetail.Price;
                rebateDetail.VAT = uDetail.VAT;
                rebateDetail.CustomListID = uDetail.CustomListID;
                rebateDetail.MeasureUnitID = uDetail.MeasureUnitID;
                rebateDetail.Quantity = rebate;
                rebateDetail.BasicMeasureUnitID = uDetail.BasicMeasureUnitID;
                rebateDetail.BasicQuantity = basicRebate;
                rebateDetail.Discount = decimal.One;
                rebateDetail.Value = decimal.Zero;
                rebateDetail.VAT = uDetail.VAT;
                rebateDetail.VATValue = decimal.Zero;

                details.Add(rebateDetail);
            }

            return details;
        }

        /// <summary>
        /// A quantity of 1 means ComputeValues later yields Value equal to Price; Price stays zero
        /// until ComputeGroup or ComputeRevealedDetail sets it.
        /// </summary>
        public static SDetail GenerateFrom(ProductInfo discountProduct, decimal vat)
        {
            SDetail detail = CreateNew();
            detail._uDetail = null;
            detail._discountProduct = discountProduct;
            detail.ProductID = discountProduct.ID;
            detail.CurrencyID = ApplicationContext.Current.DefaultCurrency.ID;
            detail.MeasureUnitID = detail.BasicMeasureUnitID = discountProduct.MeasureUnitID;
            detail.Quantity = detail.BasicQuantity = decimal.One;
            detail.VAT = vat;

            return detail;
        }

        #endregion

        /// <summary>
        /// Unlike CreateClone, this yields a new Inserted line without the header, LineNo or
        /// processed flag, so a later Process call prices it again from the UDetail. It keeps the
        /// UDetail, parent and discount-product links.
        /// </summary>
        public SDetail GenerateFromCurrent()
        {
            SDetail detail = CreateNew();
            detail._uDetail = _uDetail;
            detail._isRevealed = _isRevealed;
            detail._parentSDetail = _parentSDetail;
            detail._discountProduct = _discountProduct;
            detail.GroupNo = GroupNo;
            detail.ProductID = ProductID;
            detail.CurrencyID = CurrencyID;
            detail.CurrencyPrice = CurrencyPrice;
            detail.Price = Price;
            detail.VAT = VAT;
            detail.CustomListID = CustomListID;
            detail.MeasureUnitID = MeasureUnitID;
            detail.Quantity = Quantity;
            detail.BasicMeasureUnitID = BasicMeasureUnitID;
            detail.BasicQuantity = BasicQuantity;
            detail.Value = Value;
            detail.VATValue = VATValue;
            detail.Discount = Discount;
            detail.Damaged = Damaged;
            detail.BasicDamaged = BasicDamaged;
            detail.IsSimulated = IsSimulated;
            return detail;
        }

        #region Helper members

        public override string ToString()
        {
            return string.Format("ProductID={0}; GroupNo={1}; LineNo={2}; Quantity={3}; Price={4}; VAT={5}", ProductID, GroupNo, LineNo, Quantity, Price, VAT);
        }

        #endregion

        #region Comparers

        public class SplitItemsComparer : IComparer<SDetail>
        {
            private readonly SplitItemsType _splitItemsType;
            private readonly SplitItemsPrice _splitItemsPrice;
            private readonly IDictionary<int, string> _filterNames;

            /// <summary>
            /// For the filter types, the names of filter 1, 2 or 3 are loaded by ID, and ID 0 is
            /// mapped to an empty string so products without a filter compare as blank. Any other
            /// filter ID must be present, or the dictionary lookup in Compare throws.
            /// </summary>
            public SplitItemsComparer(SplitItemsType splitItemsType, SplitItemsPrice splitItemsPrice)
            {
                _splitItemsType = splitItemsType;
                _splitItemsPrice = splitItemsPrice;
                switch (_splitItemsType)
                {
                    case SplitItemsType.Filter1Price:
                        _filterNames = ProductFilterItem.GetNames(1);
                        break;
                    case SplitItemsType.Filter2Price:
                        _filterNames = ProductFilterItem.GetNames(2);
                        break;
                    case SplitItemsType.Filter3Price:
                        _filterNames = ProductFilterItem.GetNames(3);
                        break;
                }
                if (_filterNames != null && !_filterNames.ContainsKey(0))
                {
                    _filterNames.Add(0, string.Empty);
                }
            }

            /// <summary>
            /// Outside Default mode, discount-product lines sort before lines with a UDetail and
            /// tie with each other. Lines with a UDetail compare by culture-sensitive filter name,
            /// then by discounted or UDetail price, with rebate lines priced at zero.
            /// </summary>
            public int Compare(SDetail x, SDetail y)
            {
                if (_splitItemsType == SplitItemsType.Default)
                {
                    return CompareDefault(x, y);
                }

                if (x._uDetail != null && y._uDetail == null)
                {
                    return 1;
                }
                if (x._uDetail == null && y._uDetail != null)
                {
                    return -1;
                }
                if (x._uDetail == null && y._uDetail == null)
                {
                    return 0;
                }

                int result = 0;
                // A split type other than the three filter types leaves result at 0, so only the
                // price decides.
                switch (_splitItemsType)
                {
                    case SplitItemsType.Filter1Price:
                        result = string.Compare(_filterNames[x._uDetail.Product.Filter1ID], _filterNames[y._uDetail.Product.Filter1ID]);
                        break;
                    case SplitItemsType.Filter2Price:
                        result = string.Compare(_filterNames[x._uDetail.Product.Filter2ID], _filterNames[y._uDetail.Product.Filter2ID]);
                        break;
                    case SplitItemsType.Filter3Price:
                        result = string.Compare(_filterNames[x._uDetail.Product.Filter3ID], _filterNames[y._uDetail.Product.Filter3ID]);
                        break;
                }
                if (result == 0)
                {
                    if (_splitItemsPrice == SplitItemsPrice.Discounted)
                    {
                        result = x.GetPriceWithIncludedDiscount().CompareTo(y.GetPriceWithIncludedDiscount());
                    }
                    else
                    {
                        decimal xPrice = x.IsGeneratedFromRebate ? decimal.Zero : x._uDetail.Price;
                        decimal yPrice = y.IsGeneratedFromRebate ? decimal.Zero : y._uDetail.Price;
                        result = xPrice.CompareTo(yPrice);
                    }
                }
                return result;
            }

            private int CompareDefault(SDetail x, SDetail y)
            {
                if (x.GroupNo == 0 && y.GroupNo > 0)
                {
                    return 1;
                }
                if (x.GroupNo > 0 && y.GroupNo == 0)
                {
                    return -1;
                }

                if (x.GroupNo == 0 && y.GroupNo == 0)
                {
                    return x.LineNo.CompareTo(y.LineNo);
                }

                int result = x.GroupNo.CompareTo(y.GroupNo);
                if (result != 0)
                {
                    return result;
                }

                return x.LineNo.CompareTo(y.LineNo);
            }
        }

        public class SplitItemsEqualityComparer : IEqualityComparer<SDetail>
        {
            private readonly SplitItemsType _splitItemsType;
            private readonly SplitItemsPrice _splitItemsPrice;

            /// <summary>
            /// Default mode has no filter or price key, so it is rejected at construction.
            /// </summary>
            public SplitItemsEqualityComparer(SplitItemsType splitItemsType, SplitItemsPrice splitItemsPrice)
            {
                if (splitItemsType == SplitItemsType.Default)
                {
                    throw new BugCheckException("SplitItemsEqualityComparer shouldn't be called with SplitItemsType.Default parameter.");
                }

                _splitItemsType = splitItemsType;
                _splitItemsPrice = splitItemsPrice;
            }

            /// <summary>
            /// Lines match only if both or neither have a UDetail. Discount-product lines match on
            /// Price. Others match on the same filter ID, compared by ID rather than by name as
            /// SplitItemsComparer does, and then on discounted price or on UDetail price with
            /// rebate lines at zero.
            /// </summary>
            public bool Equals(SDetail x, SDetail y)
            {
                if (x._uDetail == null && y._uDetail != null || x._uDetail != null && y._uDetail == null)
                {
                    return false;
                }
                else if (x._uDetail != null && y._uDetail != null)
                {
                    decimal xPrice = x.IsGeneratedFromRebate ? decimal.Zero : x._uDetail.Price;
                    decimal yPrice = y.IsGeneratedFromRebate ? decimal.Zero : y._uDetail.Price;

                    bool productMatch = false;
                    switch (_splitItemsType)
                    {
                        case SplitItemsType.Filter1Price:
                            productMatch = x._uDetail.Product.Filter1ID == y._uDetail.Product.Filter1ID;
                            break;
                        case SplitItemsType.Filter2Price:
                            productMatch = x._uDetail.Product.Filter2ID == y._uDetail.Product.Filter2ID;
                            break;
                        case SplitItemsType.Filter3Price:
                            productMatch = x._uDetail.Product.Filter3ID == y._uDetail.Product.Filter3ID;
                            break;
                    }
                    if (productMatch)
                    {
                        return _splitItemsPrice == SplitItemsPrice.Discounted ? x.GetPriceWithIncludedDiscount() == y.GetPriceWithIncludedDiscount() : xPrice == yPrice;
                    }
                    return false;
                }
                else
                {
                    return x.Price == y.Price;
                }
            }

            public int GetHashCode(SDetail obj)
            {
                // Discount-product lines hash their Price, mirroring the Price comparison Equals
                // uses for them.
                if (obj._uDetail == null)
                {
                    return obj.Price.GetHashCode();
                }
                int code = 0;
                switch (_splitItemsType)
                {
                    case SplitItemsType.Filter1Price:
                        code = obj._uDetail.Product.Filter1ID.GetHashCode();
                        break;
                    case SplitItemsType.Filter2Price:
                        code = obj._uDetail.Product.Filter2ID.GetHashCode();
                        break;
                    case SplitItemsType.Filter3Price:
                        code = obj._uDetail.Product.Filter3ID.GetHashCode();
                        break;
                }
                // The hash uses the same order-line or discounted price that Equals compares.
                decimal price = _splitItemsPrice == SplitItemsPrice.Discounted ? obj.GetPriceWithIncludedDiscount() : (obj.IsGeneratedFromRebate ? decimal.Zero : obj._uDetail.Price);
                // Lines that Equals treats as equal share the filter ID and price, and so get the
                // same code.
                code = (code * 397) ^ price.GetHashCode();
                return code;
            }
        }

        /// <summary>
        /// Orders lines for display: grouped lines by group before ungrouped ones, and within a
        /// group, lines with a UDetail before discount-product lines, then by the chosen mode.
        /// </summary>
        public class SortItemsComparer : IComparer<SDetail>
        {
            private readonly SortItemsMode _sortMode;

            public SortItemsComparer(SortItemsMode sortMode)
            {
                _sortMode = sortMode;
            }

            public int Compare(SDetail x, SDetail y)
            {
                if (x.GroupNo == 0 && y.GroupNo > 0)
                {
                    return 1;
                }
                else if (x.GroupNo > 0 && y.GroupNo == 0)
                {
                    return -1;
                }

                int result = x.GroupNo.CompareTo(y.GroupNo);
                if (result == 0)
                {
                    if (x.IsGeneratedFromDiscountProduct && !y.IsGeneratedFromDiscountProduct)
                    {
                        return 1;
                    }
                    else if (!x.IsGeneratedFromDiscountProduct && y.IsGeneratedFromDiscountProduct)
                    {
                        return -1;
                    }

                    // This is reached only when both lines are discount-product lines or neither
                    // is, which CompareDefault relies on.
                    switch (_sortMode)
                    {
                        case SortItemsMode.ByProductName:
                            return CompareByProductName(x, y);
                        case SortItemsMode.ByProductSortCode:
                            return CompareByProductSortCode(x, y);
                        default:
                            return CompareDefault(x, y);
                    }
                }
                return result;
            }

            /// <summary>
            /// Equal names put the main line before its rebate line.
            /// </summary>
            private int CompareByProductName(SDetail x, SDetail y)
            {
                int result = string.Compare(x.ProductName, y.ProductName);
                if (result == 0)
                {
                    if (x.IsGeneratedFromRebate && !y.IsGeneratedFromRebate)
                    {
                        result = 1;
                    }
                    else if (!x.IsGeneratedFromRebate && y.IsGeneratedFromRebate)
                    {
                        result = -1;
                    }
                }
                return result;
            }

            /// <summary>
            /// Ties on sort code fall back to product name and then put main lines before rebate
            /// lines.
            /// </summary>
            private int CompareByProductSortCode(SDetail x, SDetail y)
            {
                int result = string.Compare(x.ProductSortCode, y.ProductSortCode);
                if (result == 0)
                {
                    result = string.Compare(x.ProductName, y.ProductName);
                }

                if (result == 0)
                {
                    if (x.IsGeneratedFromRebate && !y.IsGeneratedFromRebate)
                    {
                        result = 1;
                    }
                    else if (!x.IsGeneratedFromRebate && y.IsGeneratedFromRebate)
                    {
                        result = -1;
                    }
                }
                return result;
            }

            private int CompareDefault(SDetail x, SDetail y)
            {
                // Compare just by LineNumber.
                if (x.IsGeneratedFromDiscountProduct && y.IsGeneratedFromDiscountProduct)
                {
                    return x.LineNo.CompareTo(y.LineNo);
                }

                // Here both lines have a UDetail, so the UDetail line numbers decide; a main line
                // and its rebate line share one UDetail, and the rebate line goes second.
                int result = x._uDetail.LineNo.CompareTo(y._uDetail.LineNo);
                if (result == 0)
                {
                    if (x.IsGeneratedFromRebate && !y.IsGeneratedFromRebate)
                    {
                        result = 1;
                    }
                    else if (!x.IsGeneratedFromRebate && y.IsGeneratedFromRebate)
                    {
                        result = -1;
                    }
                }
                return result;
            }
        }

        #endregion

        #region Cloning

        /// <summary>
        /// Uses the copy constructor, so the clone shares references and keeps the processed and
        /// revealed flags.
        /// </summary>
        protected override SDetail CreateClone()
        {
            return new SDetail(this);
        }

        #endregion
    }
}
