/*
 * Shows one order as a header of labelled fields plus a sortable list of its detail rows, and
 * builds text describing the discounts and promotion bonus on a detail row. ConfigureView lays out
 * the header slots and sort options once. OnLoadDataAsync then runs PrepareHeaderData on a
 * thread-pool task, which loads the order and wraps it and its details in row items. Back on the
 * caller's context, it toggles header items, binds the header and loads the details list.
 * ProvideDetailsItems returns the collection built by PrepareHeaderData, so it is null before that
 * has run. Discount and promotion names are cached lazily in two sorted lists kept for the
 * presenter's lifetime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Licensing;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Properties;
using ODO = Fenrovo.Taltedex.Business.Model.Orders;
using Texts = Fenrovo.Taltedex.Presenters.Properties.Resources;

namespace Fenrovo.Taltedex.Presenters.Orders
{
    public class OrderPresenter : BaseOperationPresenter<IOrderView>
    {
        /// <summary>
        /// Header data source wrapping the loaded order; assigned by PrepareHeaderData, and the
        /// header visibility block in OnLoadDataAsync is skipped while it is null.
        /// </summary>
        private OrderRowItem _orderItem;
        /// <summary>
        /// Detail rows of the loaded order, sorted by LineNo when built; this is the collection
        /// ProvideDetailsItems hands out.
        /// </summary>
        private BusinessObjectCollection<OrderDetailRowItem> _orderDetailItems;
        /// <summary>
        /// Discount names by ID, loaded in bulk from the price manager on first use and then
        /// extended one entry at a time for IDs it lacks.
        /// </summary>
        private SortedList<int, string> _discountsNames;
        /// <summary>
        /// Promotion names by ID, filled the same way as _discountsNames.
        /// </summary>
        private SortedList<int, string> _promotionsNames;

        public OrderPresenter(IOperationService operationService)
            : base(operationService)
        { }

        public override void ConfigureView()
        {
            base.View.Title = Texts.CommonTexts_Order;
            base.View.Subtitle = String.Empty;
            AddTabs(null, Texts.CommonTexts_ProductPlural);

            ConfigureHeaderView();
            ConfigureNavigationActions();
        }

        protected override void ConfigureHeaderView()
        {
            // Each descriptor's second argument names the OrderRowItem property the label binds
            // to; the same strings are the keys OnLoadDataAsync passes to SetHeaderItemVisible.
            View.BeginUpdateHeaderLayout(true);

            // Generale
            View.AddHeaderSeparatorItem(new DetailSeparatorItemDescriptor(Texts.CommonTexts_General) { Collapsible = true });
            View.AddHeaderLabelItem(new DetailItemDescriptor(Texts.CommonTexts_Date, "FormattedOrderDateTime") { ImageName = "DetailDateTimeItem" });
            View.AddHeaderLabelItem(new DetailItemDescriptor(Texts.Operations_DeliveryDate, "FormattedDeliveryDate") { ImageName = "OperationDeliveryDate" });
            View.AddHeaderLabelItem(new DetailItemDescriptor(Texts.CommonTexts_DeliveryAddress, "DeliveryAddress") { ImageName = "ReceiptsAddress" });
            View.AddHeaderLabelItem(new DetailItemDescriptor(Texts.CommonTexts_Depot, "Depot") { ImageName = "OperationDepot" });
            View.AddHeaderLabelItem(new DetailItemDescriptor(Texts.Operations_ManagementUnit, "ManagementUnit"));
            View.AddHeaderLabelItem(new DetailItemDescriptor(Texts.Operations_Distributor, "Distributor") { ImageName = "OperationDistributorDepot" });
            View.AddHeaderLabelItem(new DetailItemDescriptor(Texts.Operations_Operator, "Operator") { ImageName = "OperationOperator" });
            View.AddHeaderLabelItem(new DetailItemDescriptor(Texts.CommonTexts_Bank, "Bank") { ImageName = "OperationBank" });
            View.AddHeaderLabelItem(new DetailItemDescriptor(Texts.CommonTexts_PaymentType, "PaymentType") { ImageName = "OperationPaymentType" });
            View.AddHeaderLabelItem(new DetailItemDescriptor(Texts.CommonTexts_PaymentMode, "PaymentMode") { ImageName = "OperationPaymentMode" });
            View.AddHeaderLabelItem(new DetailItemDescriptor(Texts.CommonTexts_Comment, "Comment") { ImageName = "OperationComment" });

            // Totali
            View.AddHeaderSeparatorItem(new DetailSeparatorItemDescriptor(Texts.CommonTexts_TotalPlural) { Collapsible = true });
            View.AddHeaderLabelItem(new DetailItemDescriptor(Texts.CommonTexts_Value, "FormattedValue") { ImageName = "OperationValue" });
            View.AddHeaderLabelItem(new DetailItemDescriptor(Texts.CommonTexts_VATValue, "FormattedVATValue") { ImageName = "OperationVAT" });
            View.AddHeaderLabelItem(new DetailItemDescriptor(Texts.CommonTexts_TotalValue, "FormattedTotalValue") { ImageName = "OperationTotalValue" });
            View.AddHeaderLabelItem(new DetailItemDescriptor(Texts.CommonTexts_Weight, "FormattedWeight") { ImageName = "OperationWeight" });
            // The two delivered rows are hidden later unless at least one detail row reports
            // delivered quantities.
            View.AddHeaderLabelItem(new DetailItemDescriptor(Texts.Operations_DeliveredTotalValue, "FormattedDeliveredTotalValue") { ImageName = "OperationTotalValueDelivered" });
            View.AddHeaderLabelItem(new DetailItemDescriptor(Texts.Operations_DeliveredWeight, "FormattedDeliveredWeight") { ImageName = "OperationWeightDelivered" });

            View.EndUpdateHeaderLayout(false);
        }

        protected override void ConfigureNavigationActions()
        {
            // Sortable columns offered for the details list; each name must match a property of
            // OrderDetailRowItem.
            var propertiesNames = new List<PropertyNameInfo>
                                  {
                                  new PropertyNameInfo("Product", Texts.CommonTexts_Product),
                                  new PropertyNameInfo("FormattedQuantity", Texts.Operations_Quantity),
                                  new PropertyNameInfo("FormattedPrice", Texts.CommonTexts_Price),
                                  new PropertyNameInfo("FormattedTotalValue", Texts.CommonTexts_TotalValue),
                                  new PropertyNameInfo("LineNo", Texts.Operations_LineNo)
                                  };

            // The default sort is LineNo ascending, the same order PrepareHeaderData applies to
            // the collection.
            View.SetSortingProperties(propertiesNames, new PropertySortDescriptor("LineNo", SortDirection.Ascending));
        }

        protected override void OnRefreshNavigationActions(String category, Boolean isDetailsCategory)
        {
            // Sorting is enabled only while the details category is shown.
            View.AllowSort = isDetailsCategory;
        }

        protected override async Task OnLoadDataAsync()
        {
            // The order is loaded on a thread-pool task; the subtitle and header updates below run
            // after the await.
            await Task.Run(() => PrepareHeaderData());

            // With no order item the subtitle becomes null.
            base.View.Subtitle = _orderItem?.Customer;

            if (_orderItem != null)
            {
                View.BeginUpdateHeaderLayout(false);
                // The delivery address is shown only when the application setting
                // DeliveryAddressInOrder is true.
                View.SetHeaderItemVisible("DeliveryAddress", Business.Common.ApplicationContext.Current.GetSetting<Boolean>("DeliveryAddressInOrder", false));
                View.SetHeaderItemVisible("Bank", _operationService.UseCurrencyPrices);
                View.SetHeaderItemVisible("ManagementUnit", !String.IsNullOrEmpty(_orderItem.ManagementUnit));
                View.SetHeaderItemVisible("Distributor", _operationService.UseDistributors);
                // The operator needs both distributors enabled and a non-empty value; for example,
                // distributors on with an empty operator keeps it hidden.
                View.SetHeaderItemVisible("Operator", _operationService.UseDistributors && !String.IsNullOrEmpty(_orderItem.Operator));
                View.SetHeaderItemVisible("Comment", !String.IsNullOrEmpty(_orderItem.Comment));
                // _orderDetailItems is built in the same PrepareHeaderData call as _orderItem, so
                // it is set here; if no row has delivered quantities, both delivered totals stay
                // hidden.
                var hasDeliveredQuantities = _orderDetailItems.Any(item => item.HasDeliveredQuantities());
                View.SetHeaderItemVisible("FormattedDeliveredTotalValue", hasDeliveredQuantities);
                View.SetHeaderItemVisible("FormattedDeliveredWeight", hasDeliveredQuantities);
                View.EndUpdateHeaderLayout(false);
            }
            // Bound even when _orderItem is null.
            View.SetHeaderDataSource(_orderItem);

            // Details load only after the header has been bound.
            await LoadDetailsDataAsync();
            View.SelectTab(1); // Necessario perchè si blocca l'UI per un attimo quando deve riconfigurare l'intestazione. Non succede in static, ma succede in emulatore e dispositivo.

        }

        protected override void PrepareHeaderData()
        {
            base.PrepareHeaderData();

            // The view's IsUnfinished flag decides whether the ID is looked up among unfinished
            // orders or saved ones.
            var order = View.IsUnfinished ? ODO.Order.GetUnfinishedByID(View.OrderID) : ODO.Order.GetByID(View.OrderID);
            _orderItem = new OrderRowItem(order);
            // One OrderDetailRowItem per order detail, wrapped in a collection the details list
            // can sort.
            _orderDetailItems = new BusinessObjectCollection<OrderDetailRowItem>(order.Details.Select(orderDetail => new OrderDetailRowItem(orderDetail)).ToList());
            _orderDetailItems.ApplySort(new PropertySortDescriptor("LineNo", SortDirection.Ascending));
        }

        protected override IBindingListViewEx ProvideDetailsItems()
        {
            return _orderDetailItems;
        }

        protected override string FormatFooter(long count)
        {
            // Both the singular and plural word are passed so the helper can pick one by count.
            return FormattingHelper.FormatCount(count, Texts.CommonTexts_Product, Texts.CommonTexts_ProductPlural, false);
        }

        public Boolean ShouldDisplayPromotions
        {
            get
            {
                // Promotions are shown only when the promotions feature is licensed.
                return _operationService.ConfigurationService.Licensing.IsFeatureLicensed(SalesModule.PromotionsFeature);
            }
        }

        public Boolean ShouldDisplayPriceWithVAT
        {
            get
            {
                var showPriceMode = Business.Common.ApplicationContext.Current.GetSetting<Business.Model.ShowPriceMode>("ShowPrice", false);
                // True only for the two VAT-inclusive price modes; every other mode shows prices
                // without VAT.
                return showPriceMode == Business.Model.ShowPriceMode.CurrencyWithVAT || showPriceMode == Business.Model.ShowPriceMode.DefaultCurrencyWithVAT;
            }
        }

        public async Task ShowDiscountInfoAsync(OrderDetailRowItem orderDetailItem)
        {
            // No dialog appears when the row carries no discount info.
            if (orderDetailItem.HasDiscountsInfo())
            {
                await View.ShowInfoAsync(GetDiscountsInfo(orderDetailItem), Texts.Operations_Details);
            }
        }

        /// <summary>
        /// Builds the text in this order: a global discounts heading with its discounts by
        /// Position, a blank line and a line discounts heading with theirs, then the promotion
        /// bonus block. A section is left out when it has no discounts. The business object's
        /// discount info is fetched once for each section.
        /// </summary>
        public String GetDiscountsInfo(OrderDetailRowItem orderDetail)
        {
            var builder = new StringBuilder();

            var globalDiscounts = orderDetail.BusinessObject.GetDiscountsInfo().Where(d => d.IsGlobal).OrderBy(d => d.Position);
            if (!globalDiscounts.IsNullOrEmpty())
            {
                builder.AppendLine(Texts.Operations_GlobalDiscounts);
                foreach (var discount in globalDiscounts)
                {
                    builder.AppendLine(GetDiscountInfo(orderDetail, discount));
                }
            }
            var lineDiscounts = orderDetail.BusinessObject.GetDiscountsInfo().Where(d => !d.IsGlobal).OrderBy(d => d.Position);
            if (!lineDiscounts.IsNullOrEmpty())
            {
                // The blank line comes before the line discounts heading even when no global
                // section was written.
                builder.AppendLine();
                builder.AppendLine(Texts.Operations_LineDiscounts);
                foreach (var discount in lineDiscounts)
                {
                    builder.AppendLine(GetDiscountInfo(orderDetail, discount));
                }
            }
            // With no promotion this appends an empty string, so the text still ends with an extra
            // line break.
            builder.AppendLine(GetPromotionBonusInfo(orderDetail));
            return builder.ToString();
        }

        /// <summary>
        /// Formats one indented line with the quoted discount name and an optional lower-case
        /// mark-out mode in parentheses. It then adds either a pointer to the next line or the
        /// percent, value and optional quantity.
        /// </summary>
        private String GetDiscountInfo(OrderDetailRowItem orderDetail, ODO.OrderDetailDiscountInfo discountInfo)
        {
            var builder = new StringBuilder();
            builder.AppendFormat("    '{0}'", GetDiscountName(discountInfo.DiscountID));
            if (discountInfo.MarkOut != Business.Model.DiscountMarkOutMode.None)
            {
                builder.AppendFormat("({0})", TypeHelper.GetEnumFriendlyName(typeof(Business.Model.DiscountMarkOutMode), discountInfo.MarkOut).ToLower());
            }
            // A rebate with zero percent, zero value and zero or null quantity carries no amounts
            // of its own. For example, Rebate, 0%, 0 and a null quantity gives only the
            // see-next-line text.
            if (discountInfo.MarkOut == Business.Model.DiscountMarkOutMode.Rebate && discountInfo.Percent == 0.0M && discountInfo.Value == 0.0M && discountInfo.Quantity.GetValueOrDefault() == 0.0M)
            {
                builder.AppendFormat(", {0}", Texts.Operations_SeeNextLine);
            }
            else
            {
                builder.AppendFormat(", {0}: {1}", Texts.CommonTexts_Percent.ToLower(), Utilities.FormatPercentValue(discountInfo.Percent));
                builder.AppendFormat(", {0}: {1}", Texts.CommonTexts_Value.ToLower(), Utilities.FormatCurrencyValue(discountInfo.Value));
                if (discountInfo.Quantity.HasValue)
                {
                    // The quantity is formatted with the precision of the detail's basic measure
                    // unit.
                    var measureUnit = Business.Model.Products.MeasureUnitInfo.GetByID(orderDetail.BusinessObject.BasicMeasureUnitID);
                    builder.AppendFormat(", {0}: {1}", Texts.Operations_Quantity.ToLower(), Utilities.FormatDecimalValue(discountInfo.Quantity.Value, measureUnit.Precision));
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Each missing ID is looked up individually and cached, so later calls with the same ID
        /// reuse the stored name.
        /// </summary>
        private String GetDiscountName(Int32 discountID)
        {
            if (_discountsNames == null)
            {
                _discountsNames = _operationService.PriceManager.GetDiscountsNames();
            }
            if (!_discountsNames.ContainsKey(discountID))
            {
                _discountsNames.Add(discountID, Business.Model.Prices.DiscountInfo.GetByID(discountID).Name);
            }
            return _discountsNames[discountID];
        }

        /// <summary>
        /// Returns an empty string when the row has no promotion bonus. Otherwise it returns two
        /// lines: the promotion name with its optional mark-out mode, then an indented line with
        /// percent, value and quantity, where quantity is always present.
        /// </summary>
        private String GetPromotionBonusInfo(OrderDetailRowItem orderDetail)
        {
            var promotionInfo = orderDetail.BusinessObject.GetPromotionBonusInfo();
            if (promotionInfo == null)
            {
                return String.Empty;
            }
            var builder = new StringBuilder();
            builder.AppendFormat("{0} '{1}'", Texts.CommonTexts_Promotion, GetPromotionName(promotionInfo.PromotionID));
            if (promotionInfo.MarkOut != Business.Model.DiscountMarkOutMode.None)
            {
                builder.AppendFormat("({0})", TypeHelper.GetEnumFriendlyName(typeof(Business.Model.DiscountMarkOutMode), promotionInfo.MarkOut).ToLower());
            }
            builder.AppendLine();
            builder.AppendFormat("    {0}: {1}", Texts.CommonTexts_Percent.ToLower(), Utilities.FormatPercentValue(promotionInfo.Percent));
            builder.AppendFormat(", {0}: {1}", Texts.CommonTexts_Value.ToLower(), Utilities.FormatCurrencyValue(promotionInfo.Value));
            var measureUnit = Business.Model.Products.MeasureUnitInfo.GetByID(orderDetail.BusinessObject.BasicMeasureUnitID);
            builder.AppendFormat(", {0}: {1}", Texts.Operations_Quantity.ToLower(), Utilities.FormatDecimalValue(promotionInfo.Quantity, measureUnit.Precision));
            return builder.ToString();
        }

        /// <summary>
        /// Works like GetDiscountName but over promotions and _promotionsNames.
        /// </summary>
        private String GetPromotionName(Int32 promotionID)
        {
            if (_promotionsNames == null)
            {
                _promotionsNames = _operationService.PriceManager.GetPromotionsNames();
            }
            if (!_promotionsNames.ContainsKey(promotionID))
            {
                _promotionsNames.Add(promotionID, Business.Model.Prices.PromotionInfo.GetByID(promotionID, true).Name);
            }
            return _promotionsNames[promotionID];
        }
}
}
