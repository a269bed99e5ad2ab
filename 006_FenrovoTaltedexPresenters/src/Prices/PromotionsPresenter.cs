/*
 * Builds a name-sorted list of active promotions. Each row carries usage counters summed over
 * orders and sales, counting only the operations the user is allowed to perform. ProvideListItems
 * uses UpdateCounters to merge the price manager's per-promotion counts into three dictionaries,
 * then adds them into each row. ApplyFilterCore narrows the rows by name or code from the search
 * bar. As a promotions holder it only opens expression details for a condition or bonus: edits are
 * disallowed, bonus-group and usage updates do nothing, and proposed counters are accepted
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Expressions;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Expressions;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Prices
{
    public class PromotionsPresenter : ListPresenter<PromotionInfo, PromotionInfoRowItem, IPromotionsView>,
                                       IPromotionsHolder
    {
        private readonly IPriceManager _priceManager;
        private readonly IConfigurationService _configurationService;

        public PromotionsPresenter(IPriceManager priceManager, IConfigurationService configurationService)
        {
            _priceManager = priceManager;
            _configurationService = configurationService;
        }

        public override void ConfigureView()
        {
            View.Title = Resources.CommonTexts_PromotionPlural;
            View.Subtitle = View.SelectedCustomer?.Name;
            View.SetSearchMode(SearchMode.Simple, Resources.Promotions_SearchByNameOrCode);
        }

        protected override BusinessObjectCollection<PromotionInfoRowItem> ProvideListItems()
        {
            // Three accumulators keyed by promotion ID. Applied and pending counts for today both
            // go into TotalCounter, while pending counts with no date go into Pending. For
            // example, if orders report 2 applied for promotion 7 and sales report 3, the applied
            // entry for 7 becomes 5.
            var appliedCountersByOperation = new Dictionary<int, int>();
            var pendingCountersByOperation = new Dictionary<int, int>();
            var pendingCountersByStock = new Dictionary<int, int>();
            // Counts for an operation are gathered only if the user may perform it. With neither
            // permission every dictionary stays empty and every row keeps its initial counters.
            if (_configurationService.Authorization.CanTakeOrders())
            {
                UpdateCounters(ref appliedCountersByOperation, _priceManager.GetAppliedPromotionsCount(Operation.Order, DateTime.Today));
                UpdateCounters(ref pendingCountersByOperation, _priceManager.GetPendingPromotionsCount(Operation.Order, DateTime.Today));
                UpdateCounters(ref pendingCountersByStock, _priceManager.GetPendingPromotionsCount(Operation.Order));
            }
            if (_configurationService.Authorization.CanMakeSales())
            {
                UpdateCounters(ref appliedCountersByOperation, _priceManager.GetAppliedPromotionsCount(Operation.Sale, DateTime.Today));
                UpdateCounters(ref pendingCountersByOperation, _priceManager.GetPendingPromotionsCount(Operation.Sale, DateTime.Today));
                UpdateCounters(ref pendingCountersByStock, _priceManager.GetPendingPromotionsCount(Operation.Sale));
            }
            var promotionItems = new List<PromotionInfoRowItem>();
            // The argument is true only when a customer is selected. A promotion with no counter
            // entries still gets a row.
            foreach (var promotionID in _priceManager.GetActivePromotionsIDs(View.SelectedCustomer != null))
            {
                var promotion = PromotionInfo.GetByID(promotionID);
                var promotionItem = new PromotionInfoRowItem(promotion, false);

                if (appliedCountersByOperation.ContainsKey(promotionID))
                {
                    promotionItem.TotalCounter += appliedCountersByOperation[promotionID];
                }
                if (pendingCountersByOperation.ContainsKey(promotionID))
                {
                    promotionItem.TotalCounter += pendingCountersByOperation[promotionID];
                }
                if (pendingCountersByStock.ContainsKey(promotionID))
                {
                    promotionItem.Pending += pendingCountersByStock[promotionID];
                }
                promotionItems.Add(promotionItem);
            }
            var promotions = new BusinessObjectCollection<PromotionInfoRowItem>(promotionItems);
            // Rows are sorted by Name ascending before they are returned, so callers receive them
            // in name order.
            promotions.ApplySort(new PropertySortDescriptor("Name", SortDirection.Ascending));
            return promotions;
        }

        protected override void ApplyFilterCore()
        {
            // Empty or null search text leaves the spec null, and that null is what
            // Items.ApplyFilter receives.
            IFilterSpecification<PromotionInfoRowItem> filterSpec = null;
            if (!string.IsNullOrEmpty(View.SearchBarText))
            {
                // A row matches when either its Name or its Code matches the search text.
                filterSpec = BusinessObjectBase<PromotionInfoRowItem>.PropertyFilteredBy("Name", View.SearchBarText, false, true)
                                                  .Or(BusinessObjectBase<PromotionInfoRowItem>.PropertyFilteredBy("Code", View.SearchBarText, false, true));
            }

            Items.ApplyFilter(filterSpec);
        }

        protected override string FormatFooter(long count)
        {
            return Utilities.FormatCount(count, Resources.CommonTexts_Promotion, Resources.CommonTexts_PromotionPlural, true);
        }

        #region Auxiliary Methods

        /// <summary>
        /// Adds each entry of countersDictionary into results, summing values for keys already
        /// present and inserting new keys. For example, {7:2} merged with {7:3, 9:1} gives {7:5,
        /// 9:1}. The dictionary is changed in place; the ref parameter is never reassigned.
        /// </summary>
        private static void UpdateCounters(ref Dictionary<int, int> results, IDictionary<int, int> countersDictionary)
        {
            foreach (var counterEntry in countersDictionary)
            {
                if (results.ContainsKey(counterEntry.Key))
                {
                    results[counterEntry.Key] += counterEntry.Value;
                }
                else
                {
                    results.Add(counterEntry.Key, counterEntry.Value);
                }
            }
        }

        #endregion

        #region Promotion Details

        /// <summary>
        /// A null expression, such as a missing condition or bonus or one without a product
        /// expression, returns without opening a view. The view is disposed once the awaited
        /// display finishes.
        /// </summary>
        private async Task ShowExpressionDetailsAsync(ExpressionInfo expression)
        {
            if (expression == null)
            {
                return;
            }
            using (var view = GetView<IExpressionView>())
            {
                view.CurrentExpression = expression;
                await View.DisplayPresentationViewAsync(view);
            }
        }

        #endregion

        #region IPromotionsHolder

        public bool AllowEdit => false;

        public async Task ShowPromotionConditionAsync(PromotionInfoRowItem promotionItem, PromotionConditionInfo conditionInfo)
        {
            await ShowExpressionDetailsAsync(conditionInfo?.ProductExpression);
        }

        public async Task ShowPromotionBonusAsync(PromotionInfoRowItem promotionItem, PromotionBonusInfo bonusInfo)
        {
            await ShowExpressionDetailsAsync(bonusInfo?.ProductExpression);
        }

        public Task UpdateSelectedBonusGroupAsync(PromotionInfoRowItem promotionItem, PromotionBonusGroup bonusGroup)
        {
            return Task.CompletedTask;
        }

        public Task UpdatePromotionUsageAsync(PromotionInfoRowItem promotionItem)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Every proposed counter is reported valid and passed back unchanged.
        /// </summary>
        public Task<ValidatedValue> UpdatePromotionCounterAsync(PromotionInfoRowItem promotionItem, int proposedCounter)
        {
            return Task.FromResult(new ValidatedValue(proposedCounter, true));
        }

        #endregion
    }
}
