/*
 * Drives the screen for a single sale: it sets the title, tabs, header fields and sort options,
 * then loads the sale and its lines. OnLoadDataAsync runs PrepareHeaderData as a background task.
 * That method loads the sale, builds the header row item and builds the line collection sorted by
 * line number. Once it finishes, the presenter sets the title, subtitle, header visibility and
 * header data source, loads the details and selects a tab. The details list is served from the
 * prebuilt collection through ProvideDetailsItems, and the delayed enumerator path throws. The two
 * fields are written in PrepareHeaderData and read by the later steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Sales;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Operations;
using P = Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Sales
{
    /// <summary>
    /// Presenter for an ISaleView. Its data comes from the Sale business object, and its operation
    /// settings come from the injected operation service.
    /// </summary>
    public class SalePresenter : BaseOperationPresenter<ISaleView>
    {
        #region Fields

        /// <summary>
        /// Both fields stay null until PrepareHeaderData runs.
        /// </summary>
        private SaleRowItem _saleItem;
        private BusinessObjectCollection<SaleDetailRowItem> _saleDetailItems;

        #endregion

        #region Constructors

        public SalePresenter(IOperationService operationService) : base(operationService)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// The title starts as Sale and is switched to Return after loading when the sale is a
        /// return. SelectTab(1) in OnLoadDataAsync relies on the tab order created here.
        /// </summary>
        public override void ConfigureView()
        {
            base.View.Title = P.Resources.CommonTexts_Sale;
            base.View.Subtitle = string.Empty;
            
            AddTabs(null, P.Resources.CommonTexts_ProductPlural);
            
            ConfigureHeaderView();    
            ConfigureNavigationActions();
        }   
    
        protected override void ConfigureHeaderView()
        {
            // Header items are keyed by SaleRowItem property names. OnLoadDataAsync uses those
            // names to change visibility, and SetHeaderDataSource binds them.
            View.BeginUpdateHeaderLayout(true);

            View.AddHeaderSeparatorItem(new DetailSeparatorItemDescriptor(P.Resources.CommonTexts_General) {Collapsible = true});
            View.AddHeaderLabelItem(new DetailItemDescriptor(P.Resources.CommonTexts_Date, nameof(SaleRowItem.FormattedSaleDateTime)) {ImageName = "DetailDateTimeItem"});
            View.AddHeaderLabelItem(new DetailItemDescriptor(P.Resources.CommonTexts_Status, nameof(SaleRowItem.Status)) {ImageName = "DetailComboBoxItem"});
            View.AddHeaderLabelItem(new DetailItemDescriptor(P.Resources.Operations_SaleType, nameof(SaleRowItem.SaleType)) {ImageName = "DetailComboBoxItem"});
            View.AddHeaderLabelItem(new DetailItemDescriptor(P.Resources.CommonTexts_Series, nameof(SaleRowItem.Series)));
            View.AddHeaderLabelItem(new DetailItemDescriptor(P.Resources.CommonTexts_Depot, nameof(SaleRowItem.Depot)) {ImageName = "OperationDepot"});
            View.AddHeaderLabelItem(new DetailItemDescriptor(P.Resources.CommonTexts_Bank, nameof(SaleRowItem.Bank)) {ImageName = "OperationBank"});
            View.AddHeaderLabelItem(new DetailItemDescriptor(P.Resources.CommonTexts_PaymentType, nameof(SaleRowItem.PaymentType)) {ImageName = "OperationPaymentType"});
            View.AddHeaderLabelItem(new DetailItemDescriptor(P.Resources.CommonTexts_PaymentMode, nameof(SaleRowItem.PaymentMode)) {ImageName = "OperationPaymentMode"});
            View.AddHeaderLabelItem(new DetailItemDescriptor(P.Resources.CommonTexts_Comment, nameof(SaleRowItem.Comment)) {ImageName = "OperationComment"});

            View.AddHeaderSeparatorItem(new DetailSeparatorItemDescriptor(P.Resources.CommonTexts_TotalPlural) {Collapsible = true});
            View.AddHeaderLabelItem(new DetailItemDescriptor(P.Resources.CommonTexts_Value, nameof(SaleRowItem.FormattedValue)) {ImageName = "OperationValue"});
            View.AddHeaderLabelItem(new DetailItemDescriptor(P.Resources.CommonTexts_VATValue, nameof(SaleRowItem.FormattedVATValue)) {ImageName = "OperationVAT"});
            View.AddHeaderLabelItem(new DetailItemDescriptor(P.Resources.CommonTexts_TotalValue, nameof(SaleRowItem.FormattedTotalValue)) {ImageName = "OperationTotalValue"});
            View.AddHeaderLabelItem(new DetailItemDescriptor(P.Resources.CommonTexts_Weight, nameof(SaleRowItem.FormattedWeight)) {ImageName = "OperationWeight"});

            View.EndUpdateHeaderLayout(false);
        }

        protected override void ConfigureNavigationActions()
        {
            // Each sort option names a SaleDetailRowItem property handled in its
            // GetCustomSortValue, so these columns sort by raw values. The default sort is line
            // number ascending.
            View.SetSortingProperties(new List<PropertyNameInfo>
                                          {
                                                new PropertyNameInfo(nameof(SaleDetailRowItem.Product), P.Resources.CommonTexts_Product),
                                                new PropertyNameInfo(nameof(SaleDetailRowItem.FormattedQuantity), P.Resources.Operations_Quantity),
                                                new PropertyNameInfo(nameof(SaleDetailRowItem.FormattedPrice), P.Resources.CommonTexts_Price),
                                                new PropertyNameInfo(nameof(SaleDetailRowItem.FormattedTotalValue), P.Resources.CommonTexts_TotalValue),
                                                new PropertyNameInfo(nameof(SaleDetailRowItem.LineNo), P.Resources.Operations_LineNo),
                                          },
                                      new PropertySortDescriptor(nameof(SaleDetailRowItem.LineNo), SortDirection.Asc));
        }

        /// <summary>
        /// Sorting is enabled only while a details category is shown.
        /// </summary>
        protected override void OnRefreshNavigationActions(string category, bool isDetailsCategory)
        {
            View.AllowSort = isDetailsCategory;
        }

        protected override async Task OnLoadDataAsync()
        {
            // Display header information
            await Task.Run(() => PrepareHeaderData());

            // The header item is checked for null here and below. With no sale item, the subtitle
            // becomes null and the header visibility is left unchanged.
            if (_saleItem != null)
            {
                View.Title = _saleItem.IsReturn ? P.Resources.CommonTexts_Return : P.Resources.CommonTexts_Sale;
            }

            View.Subtitle = _saleItem?.Customer;

            if (_saleItem != null)
            {
                View.BeginUpdateHeaderLayout(false);
                // The Bank row is visible only when the operation service uses currency prices.
                // The Comment row is visible only when the sale has a comment.
                View.SetHeaderItemVisible(nameof(SaleRowItem.Bank), _operationService.UseCurrencyPrices);
                View.SetHeaderItemVisible(nameof(SaleRowItem.Comment), !string.IsNullOrEmpty(_saleItem.Comment));
                View.EndUpdateHeaderLayout(false);
            }

            View.SetHeaderDataSource(_saleItem);
            
            // Loads items
            await LoadDetailsDataAsync();
            // Runs after the details have loaded and selects the tab at index 1.
            View.SelectTab(1);
        }
        
        /// <summary>
        /// Runs on a background task started by OnLoadDataAsync, after the base preparation. The
        /// view's IsUnfinished flag decides whether the unfinished or the saved sale is loaded.
        /// </summary>
        protected override void PrepareHeaderData()
        {
            base.PrepareHeaderData();

            var sale = View.IsUnfinished ? Sale.GetUnfinishedByID(View.SaleID) : Sale.GetByID(View.SaleID);
            _saleItem = new SaleRowItem(sale);
            // Wraps each SaleDetail in one row, then sorts by LineNo to match the default sort
            // descriptor set in ConfigureNavigationActions.
            _saleDetailItems = new BusinessObjectCollection<SaleDetailRowItem>(sale.Details.Select(saleDetail => new SaleDetailRowItem(saleDetail)).ToList());
            _saleDetailItems.ApplySort(new PropertySortDescriptor(nameof(SaleDetailRowItem.LineNo), SortDirection.Asc));
        }

        /// <summary>
        /// Returns the collection built in PrepareHeaderData, which is null until that method has
        /// run.
        /// </summary>
        protected override IBindingListViewEx ProvideDetailsItems()
        {
            return _saleDetailItems;
        }

        /// <summary>
        /// Details come only from ProvideDetailsItems, so the delayed enumerator path throws.
        /// </summary>
        protected override IDelayedEnumerator CreateDetailsEnumerator()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The footer shows the line count with the singular or plural product label.
        /// </summary>
        protected override string FormatFooter(long count)
        {
            return FormattingHelper.FormatCount(count, P.Resources.CommonTexts_Product, P.Resources.CommonTexts_ProductPlural, false);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Promotions are shown only when the promotions feature is licensed.
        /// </summary>
        public bool ShouldDisplayPromotions
        {
            get{ return _operationService.ConfigurationService.Licensing.IsFeatureLicensed(SalesModule.PromotionsFeature); }
        }

        /// <summary>
        /// True for both "with VAT" ShowPrice modes, whether in the operation currency or the
        /// default currency.
        /// </summary>
        public bool ShouldDisplayPriceWithVAT
        {
            get
            {
                var showPrice = ApplicationContext.Current.GetSetting<ShowPriceMode>("ShowPrice");
                return showPrice == ShowPriceMode.CurrencyWithVAT || 
                       showPrice == ShowPriceMode.DefaultCurrencyWithVAT;
            }
        }

        #endregion
    }
}
