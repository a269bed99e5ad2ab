/*
 * Presents the discounts and promotions marked out on a main header and an optional retail header,
 * and lets the user choose which ones to use and which of their discount products to group.
 * SetHeaders must run before loading because every lookup reads the two headers. OnLoadDataAsync
 * builds one row per discount or promotion, and one discount product row per distinct pair of
 * discount product ID and IsExtended among the used rows. UpdateMarkOutUsage adds or removes a
 * row's discount product and reapplies default grouping. UpdateDiscountProductGroupingAsync
 * toggles grouping after a product-overlap check, and validation caps each header's lines plus its
 * grouped discount products.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Prices
{
    public partial class MarkOutDiscountsPresenter : ViewPresenter<IMarkOutDiscountsView>
    {
        #region Fields

        /// <summary>
        /// Supplies the authorization checks behind CanRevealDiscounts and CanGroupDiscounts.
        /// </summary>
        private readonly IConfigurationService _configurationService;
        /// <summary>
        /// Rows whose IsExtended is false are resolved against _mainHeader and rows whose
        /// IsExtended is true against _retailHeader. Either header may be null, as passed to
        /// SetHeaders.
        /// </summary>
        private UHeader _mainHeader;
        private UHeader _retailHeader;
        /// <summary>
        /// Holds a row for every discount and promotion found on the headers; Used marks the chosen
        /// ones.
        /// </summary>
        private BusinessObjectCollection<MarkOutInfoRowItem> _markOutEntities;
        /// <summary>
        /// Holds one row per discount product referenced by a used mark-out row of a given header,
        /// kept in step by AddRelatedDiscountProduct and RemoveRelatedDiscountProduct.
        /// </summary>
        private BusinessObjectCollection<DiscountProductRowItem> _discountProducts;

        #endregion

        #region Constructor(s)

        public MarkOutDiscountsPresenter(IConfigurationService configurationService)
            : base()
        {
            _configurationService = configurationService;
        }

        #endregion

        public override void ConfigureView()
        {
            View.Title = Resources.MarkOutDiscounts_Title;
        }

        public override void RebindData()
        {
            View.SetDataBinding(_markOutEntities, _discountProducts);
        }

        /// <summary>
        /// Builds the rows synchronously; IsExtended is forced to true when no main header is set,
        /// so the rows are matched against the retail header.
        /// </summary>
        protected override Task OnLoadDataAsync()
        {
            // load mark out detail discounts
            var entities = new BindingList<MarkOutInfoRowItem>();
            // This is null when neither header references any discount, hence the IsNullOrEmpty
            // test.
            var detailDiscounts = GetMarkOutDiscounts();
            if (!detailDiscounts.IsNullOrEmpty())
            {
                foreach (var discount in detailDiscounts)
                {
                    entities.Add(
                        new MarkOutInfoRowItem(discount, discount.IsGrouped)
                        { Used = discount.IsMarkOut, IsExtended = _mainHeader == null || discount.IsExtended });
                }
            }
            // load mark out header promotions
            var headerPromotions = GetMarkOutPromotions();
            if (!headerPromotions.IsNullOrEmpty())
            {
                foreach (var promotion in headerPromotions)
                {
                    entities.Add(
                        new MarkOutInfoRowItem(promotion, promotion.IsGrouped)
                        {
                            Used = promotion.IsMarkOut,
                            IsExtended = _mainHeader == null
                        });
                }
            }

            _markOutEntities = new BusinessObjectCollection<MarkOutInfoRowItem>(entities);
            _discountProducts = BusinessObjectCollection<DiscountProductRowItem>.CreateNew();

            // Seeds discount product rows from the rows already marked out on the headers
            // (IsMarkOut) at load time.
            foreach (var entity in _markOutEntities)
            {
                if (entity.Used)
                {
                    AddRelatedDiscountProduct(entity);
                }
            }
            // Runs after every product row exists, so default grouping is checked against the full
            // set.
            UpdateDiscountProductsGrouping();

            View.SetDataBinding(_markOutEntities, _discountProducts);

            return Task.CompletedTask;
        }

        public override bool IsDataChanged()
        {
            return true;
        }

        public override async Task<ValidationResult> ValidateDataAsync()
        {
            ValidationResult validationResult = await base.ValidateDataAsync();
            // Each header is checked only if it is present and only while the earlier checks
            // passed, so the first failure is the one returned.
            if (validationResult.IsValid && _mainHeader != null)
            {
                validationResult = ValidateExpectedDetailsCount(_mainHeader);
            }
            if (validationResult.IsValid && _retailHeader != null)
            {
                validationResult = ValidateExpectedDetailsCount(_retailHeader);
            }
            return validationResult;
        }

        /// <summary>
        /// A grouped discount product adds one line to its header, so the header's lines plus its
        /// grouped discount products must stay within MaxAllowedItems (no limit when 0 or less).
        /// </summary>
        private ValidationResult ValidateExpectedDetailsCount(UHeader header)
        {
            // Only the object that is the retail header counts grouped retail products; any other
            // header counts grouped main products.
            var isExtended = header == _retailHeader;
            // Example: 18 details plus 3 grouped products of the same side give 21. With
            // MaxAllowedItems 20 the check fails, while with 21 or 0 it passes.
            var expectedCount = header.Details.Count
                                + _discountProducts.Count(p => p.Grouped && p.IsExtended == isExtended);
            if (View.MaxAllowedItems <= 0 || expectedCount <= View.MaxAllowedItems)
                return new ValidationResult(true);

            string message;
            // Orders say which header overflowed, and other operations share one message.
            if (View.Operation == Operation.Order)
                message = isExtended ? Resources.MarkOutDiscounts_RetailOrderItemsExceeded : Resources.MarkOutDiscounts_MainOrderItemsExceeded;
            else
                message = Resources.MarkOutDiscounts_SaleItemsExceeded;
            return new ValidationResult(false, string.Format(message, View.MaxAllowedItems));
        }

        #region External property(ies)

        /// <summary>
        /// Both rights depend on the view's current operation and are evaluated on each access.
        /// </summary>
        public bool CanRevealDiscounts => _configurationService.Authorization.CanRevealDiscounts(View.Operation);

        public bool CanGroupDiscounts => _configurationService.Authorization.CanGroupDiscounts(View.Operation);

        #endregion

        #region Data access

        /// <summary>
        /// Must be called before loading. The header references are kept and their details are read
        /// on every VAT, product and count lookup, so validation sees the headers as they are at
        /// that time.
        /// </summary>
        public void SetHeaders(UHeader mainHeader, UHeader retailHeader)
        {
            _mainHeader = mainHeader;
            _retailHeader = retailHeader;
        }

        /// <summary>
        /// Gets list of selected discount entities.
        /// </summary>
        public IList<MarkOutInfoRowItem> GetSelectedMarkOutEntities()
        {
            return
                (from d in _markOutEntities
                 where d.Used
                 select d).ToList();
        }

        /// <summary>
        /// Gets list of selected discount products.
        /// </summary>
        public IList<DiscountProductRowItem> GetSelectedDiscountProducts()
        {
            // Includes grouped products of both headers; callers tell them apart by IsExtended.
            return
                (from p in _discountProducts
                 where p.Grouped
                 select p).ToList();
        }

        public void UpdateMarkOutUsage(MarkOutInfoRowItem markOutEntity)
        {
            // Used is changed before the discount product is updated, because
            // RemoveRelatedDiscountProduct counts only still-used rows and must not count this
            // one.
            if (markOutEntity.Used)
            {
                markOutEntity.Used = false;
                RemoveRelatedDiscountProduct(markOutEntity);
            }
            else
            {
                markOutEntity.Used = true;
                AddRelatedDiscountProduct(markOutEntity);
            }
            // Default grouping can only switch grouping on, so products the user has grouped stay
            // grouped after a toggle.
            UpdateDiscountProductsGrouping();
        }

        public async Task UpdateDiscountProductGroupingAsync(DiscountProductRowItem discountProduct)
        {
            if (discountProduct.Grouped)
            {
                discountProduct.Grouped = false;
            }
            else
            {
                // Grouped ends up as the check's result. The reason is non-empty only when
                // grouping was refused, so the warning appears only then.
                var canGroup = CanGroupByDiscountProduct(discountProduct, out string reason);
                discountProduct.Grouped = canGroup;
                if (!string.IsNullOrEmpty(reason))
                {
                    await View.ShowWarningAsync(reason, null);
                }
            }
        }

        IList<DiscountInfo> GetMarkOutDiscounts()
        {
            var discountIDs = new List<int>();
            if (_mainHeader != null)
            {
                discountIDs.AddRange(_mainHeader.GetMarkOutDiscounts());
            }
            if (_retailHeader != null)
            {
                discountIDs.AddRange(_retailHeader.GetMarkOutDiscounts());
            }
            // Returns null rather than an empty list when neither header has any, which the loader
            // tests with IsNullOrEmpty.
            return
                discountIDs.Count > 0
                    ? DiscountInfo.GetList(DiscountInfo.PropertyIn("ID", discountIDs))
                    : null;
        }
        List<PromotionInfo> GetMarkOutPromotions()
        {
            var promotionIDs = new List<int>();
            if (_mainHeader != null)
            {
                promotionIDs.AddRange(_mainHeader.GetMarkOutPromotions());
            }
            if (_retailHeader != null)
            {
                promotionIDs.AddRangeUnique(_retailHeader.GetMarkOutPromotions());
            }
            return
                promotionIDs.Count > 0
                    ? PromotionInfo.GetList(PromotionInfo.PropertyIn("ID", promotionIDs))
                    : null;
        }

        /// <summary>
        /// Adds related discount product.
        /// </summary>
        void AddRelatedDiscountProduct(MarkOutInfoRowItem markOutEntity)
        {
            // Discount products are keyed by ID and IsExtended, so one product referenced from
            // both headers gets two rows, each counted against its own header.
            var discountProduct =
                _discountProducts.FirstOrDefault(p => p.ID == markOutEntity.DiscountProductID.Value && p.IsExtended == markOutEntity.IsExtended);

            if (discountProduct == null)
            {
                discountProduct = new DiscountProductRowItem(markOutEntity.DiscountProduct, markOutEntity.IsExtended)
                {
                    IsDefaultGrouped = markOutEntity.IsDefaultGrouped,
                    RecommendedVATs = GetRecommendedVATs(markOutEntity)
                };
                _discountProducts.Add(discountProduct);
            }
            else
            {
                // GetRecommendedVATs returns a new list, so the existing VATs can be merged into
                // it before it replaces the old one. For example, new {7, 19} and existing {19,
                // 21} give {7, 19, 21}.
                var vats = GetRecommendedVATs(markOutEntity);
                foreach (var vat in discountProduct.RecommendedVATs)
                {
                    if (!vats.Contains(vat))
                    {
                        vats.Add(vat);
                    }
                }
                discountProduct.RecommendedVATs = vats;
                // IsDefaultGrouped is only raised here; it is lowered on removal when no remaining
                // row asks for it.
                if (!discountProduct.IsDefaultGrouped && markOutEntity.IsDefaultGrouped)
                {
                    discountProduct.IsDefaultGrouped = markOutEntity.IsDefaultGrouped;
                }
            }
        }

        /// <summary>
        /// Removes related discount product.
        /// Related discount product is removed only if no other used entity of the same document refers to it.
        /// </summary>
        void RemoveRelatedDiscountProduct(MarkOutInfoRowItem markOutEntity)
        {
            var discountProduct =
                _discountProducts.FirstOrDefault(p => p.ID == markOutEntity.DiscountProductID.Value && p.IsExtended == markOutEntity.IsExtended);

            // Lists the used rows of the same header still pointing at this discount product. The
            // row being removed has already been unmarked, so it is not among them.
            var entities =
                (from d in _markOutEntities
                 where d.Used &&
                       d.DiscountProductID == markOutEntity.DiscountProductID &&
                       d.IsExtended == markOutEntity.IsExtended
                 select d).ToList();

            if (!entities.Any())
            {
                _discountProducts.Remove(discountProduct);
            }
            else
            {
                // When rows remain, the VATs and the default-grouping flag are rebuilt from those
                // rows alone, dropping whatever only the removed row contributed.
                var vats = new List<decimal>();
                foreach (var entity in entities)
                {
                    vats.AddRange(GetRecommendedVATs(entity));
                }
                discountProduct.RecommendedVATs = vats.Distinct().ToList();
                discountProduct.IsDefaultGrouped = entities.Count(p => p.IsDefaultGrouped) > 0;
            }
        }

        List<decimal> GetRecommendedVATs(MarkOutInfoRowItem markOutEntity)
        {
            // Returns the distinct VAT rates of the lines in the row's own header to which its
            // discount or promotion applies.
            return new List<decimal>(
                (from d in (markOutEntity.IsExtended ? _retailHeader : _mainHeader).Details
                 where d.IsMarkOutEntityApplied((IMarkOutInfoBO)markOutEntity.BusinessObject)
                 select d.VAT)
                .Distinct());
        }

        void UpdateDiscountProductsGrouping()
        {
            // Products are checked in collection order, and each one grouped here joins the set
            // that later products are checked against. Order therefore decides which of two
            // overlapping products gets grouped.
            foreach (var discountProduct in _discountProducts)
            {
                if (!discountProduct.Grouped && discountProduct.IsDefaultGrouped && CanGroupByDiscountProduct(discountProduct, out string reason))
                {
                    discountProduct.Grouped = true;
                }
            }
        }

        /// <summary>
        /// Collects the product IDs of header lines covered by any used row pointing at this
        /// discount product. Repeats are kept; callers only test for overlap.
        /// </summary>
        List<int> GetProductIDs(DiscountProductRowItem discountProduct)
        {
            var productIDs = new List<int>();
            var header = discountProduct.IsExtended ? _retailHeader : _mainHeader;
            foreach (var markOutEntity in _markOutEntities.Where(d => d.Used && d.DiscountProductID == discountProduct.ID && d.IsExtended == discountProduct.IsExtended))
            {
                productIDs.AddRange(
                    from d in header.Details where d.IsMarkOutEntityApplied((IMarkOutInfoBO)markOutEntity.BusinessObject) select d.ProductID);
            }
            return productIDs;
        }

        /// <summary>
        /// Refuses grouping when a product line covered by this discount product is already covered
        /// by a grouped discount product of the same header. Callers ask only about products not
        /// yet grouped, so a product is never compared with itself.
        /// </summary>
        bool CanGroupByDiscountProduct(DiscountProductRowItem discountProduct, out string reason)
        {
            reason = string.Empty;
            var productIDs = new List<int>();
            var currentProductIDs = GetProductIDs(discountProduct);
            foreach (
                var dp in _discountProducts.Where(p => p.Grouped && p.IsExtended == discountProduct.IsExtended))
            {
                productIDs.AddRange(GetProductIDs(dp));
                // Example: the current products are {5, 7}, grouped A covers {3} and grouped B
                // covers {7}. After A there is no overlap; after B the overlap {7} fails the check
                // and the reason names B.
                if (!productIDs.Intersect(currentProductIDs).IsNullOrEmpty())
                {
                    reason = string.Format(Resources.MarkOutDiscounts_CannotGroupByDiscountProduct, dp.Name);
                    return false;
                }
            }
            return true;
        }

        #endregion
    }
}
