/*
 * Shows the promotions that apply to an operation's document, using a header tab of read-only
 * totals with a product list and a tab of promotions supplied by a PerformOperationTask.
 * SetPerformingTask must run before loading, because it takes the working clone of the task's
 * current header that every later step reads and edits. Loading initializes the task's promotions,
 * for one product if the view names one, on a background thread, then binds the header and
 * rebuilds the product rows. Opening a condition or bonus either passes the task and working
 * header to a child presenter for editing or shows its product expression read-only. After each
 * change the task updates the working header and SetUDetails recomputes and rebinds the product
 * rows.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

using Fenrovo.Taltedex.Business;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Expressions;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Products;
using Fenrovo.Taltedex.Presenters.Expressions;
using Fenrovo.Taltedex.Presenters.Prices;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Presenters.Operations
{
    /// <summary>
    /// Abstract over the view type V, which must be a reference type implementing
    /// IOperationPromotionsView; subclasses supply the concrete view.
    /// </summary>
    public abstract class OperationPromotionsPresenter<V> : BaseOperationPresenter<V>, IOperationPromotionsPresenter, IPreviewOperationPresenter
        where V : class, IOperationPromotionsView
    {
        #region Fields

        /// <summary>
        /// Resolved from View.ProductID in PrepareHeaderData and cleared on unload; when no product
        /// ID is set it stays null and promotions are initialized with a null product ID.
        /// </summary>
        private ProductInfo _productInfo;
        /// <summary>
        /// Working copy of the task's current header; every promotion update in this presenter is
        /// applied to this clone and bound to the header view.
        /// </summary>
        private Business.Model.Documents.UHeader _header;
        /// <summary>
        /// Assigned only in SetPerformingTask; OnViewChanged, loading and every promotion method
        /// dereference it, so they throw NullReferenceException if it has not been set.
        /// </summary>
        private PerformOperationTask _operationTask;
        
        private ExecutionWatcher _watcher;

        #endregion

        #region Constructors

        protected OperationPromotionsPresenter(IOperationService operationService)
            : base(operationService)
        {
            _watcher = new ExecutionWatcher(this.Log);
        }
        #endregion

        #region Base class override
        public override void ConfigureView()
        {
            this.View.Title = Resources.Operations_ApplyPromotions;
            // The first tab is named after the operation and the second lists promotions;
            // OnLoadDataAsync later selects index 1, the promotions tab.
            AddTabs(this.GetOperationName(), Resources.CommonTexts_PromotionPlural);
            this.ConfigureHeaderView();
        }

        protected override void OnViewChanged()
        {
            base.OnViewChanged();
            // Keeps the task's current view pointed at this presenter's view after a view change.
            _operationTask.SetCurrentView(this.View);
        }

        protected override void ConfigureHeaderView()
        {
            // Header items are added between the Begin and End layout calls so the layout is
            // updated as one batch.
            this.View.BeginUpdateHeaderLayout(false);

            // All monetary header items share the default currency's format and precision.
            string currencyFormat = Utilities.GetCurrencyStringFormat(ApplicationContext.Current.DefaultCurrency);
            byte currencyPrecision = ApplicationContext.Current.DefaultCurrency.Precision;

            this.View.AddHeaderSeparatorItem(new DetailSeparatorItemDescriptor(Resources.CommonTexts_TotalPlural) { Collapsible = true });

            this.AddHeaderItem(Resources.CommonTexts_Value, "Value", currencyFormat, currencyPrecision, "OperationValue");
            this.AddHeaderItem(Resources.CommonTexts_VATValue, "VATValue", currencyFormat, currencyPrecision, "OperationVAT");
            this.AddHeaderItem(Resources.CommonTexts_DiscountValue, "DiscountValue", currencyFormat, currencyPrecision, "OperationDiscountValue");
            this.View.AddHeaderNumericItem(new DetailNumericItemDescriptor(Resources.Operations_DiscountPercent, "DiscountPercent", 0) { Enabled = false, UsePercentFormat = true, ImageName = "OperationDiscountPercent" });

            MeasureUnitInfo weightMeasureUnit = MeasureUnitInfo.GetWeightMeasureUnit();
            this.View.AddHeaderNumericItem(new DetailNumericItemDescriptor(Resources.CommonTexts_Weight, "Weight", 0)
            {
                Enabled = false,
                DisplayFormat = Utilities.GetQuantityStringFormat(weightMeasureUnit),
                DecimalPlaces = weightMeasureUnit?.Precision ?? 2,
                ImageName = "OperationWeight"
            });

            this.AddHeaderItem(Resources.CommonTexts_TotalValue, "TotalValue", currencyFormat, currencyPrecision, "OperationTotalValue");

            this.View.EndUpdateHeaderLayout(false);
        }

        /// <summary>
        /// Determines the header or details changed.
        /// </summary>
        /// <returns>bool.</returns>
        public override bool IsDataChanged()
        {
            // Because SetPerformingTask accepted the clone's changes right after creating it, this
            // reports only edits made to the working header since then.
            return _header.HasChanges();
        }

        protected override void ConfigureNavigationActions()
        {
            //do nothing
        }

        protected override void OnRefreshNavigationActions(string category, bool isDetailsCategory)
        {
            // The placeholder text refers to name or code, which are the two fields
            // ApplyFilterCore searches.
            View.SetSearchMode(isDetailsCategory ? SearchMode.Simple : SearchMode.Simple, Resources.Promotions_SearchByNameOrCode);
        }

        public void SetPerformingTask(PerformOperationTask operationTask)
        {
            _operationTask = operationTask;
            _operationTask.SetCurrentView(this.View);
            _header = _operationTask.CreateCurrentHeaderClone();
            // Accepting changes on the fresh clone sets the baseline that IsDataChanged compares
            // against.
            _header.AcceptChanges();
        }
        #endregion

        #region Public methods
        public Business.Model.Documents.UHeader WorkingHeader => _header;
        #endregion

        #region Methods
        protected override async Task OnLoadDataAsync()
        {
            this.View.ShowOverlayView(Resources.CommonTexts_Loading);

            // PrepareHeaderData runs on a thread-pool thread; the view is only updated after it
            // completes.
            await Task.Run(PrepareHeaderData);

            // The subtitle is null when no product was resolved.
            this.View.Subtitle = _productInfo?.Name;

            //Set header data source
            this.View.SetHeaderDataSource(_header);
            // Called after binding the header; it also recomputes the header totals before
            // building the product rows.
            SetUDetails();

            //Prepare details (Items)
            await this.LoadDetailsDataAsync();
            await this.View.HideOverlayViewAsync();
            // Opens on the promotions tab rather than the header tab.
            this.View.SelectTab(1);
        }

        protected override void PrepareHeaderData()
        {
            if (this.View.ProductID != null)
                _productInfo = ProductInfo.GetByID(this.View.ProductID.Value);

            _operationTask.InitializePromotions(_productInfo?.ID);
        }

        protected override void OnUnloadData()
        {
            base.OnUnloadData();
            _productInfo = null;
        }

        protected override bool DisposeItemsBeforeLoading
        {
            // The list comes from the task's Promotions collection, which this presenter does not
            // create, so items are kept rather than disposed before loading.
            get { return false; }
        }

        protected override IBindingListViewEx ProvideDetailsItems()
        {
            return _operationTask.Promotions;
        }
        
        protected override IDelayedEnumerator CreateDetailsEnumerator()
        {
            // Details are supplied whole by ProvideDetailsItems, not through a delayed enumerator.
            throw new NotSupportedException();
        }

        protected override void ApplyFilterCore()
        {
            // Only visible promotions pass; with search text, a row must also match it on Name or
            // on Code, so "ab" keeps visible rows whose name or code matches "ab".
            var filterSpecification = BusinessObjectBase<PromotionInfoRowItem>.PropertyEquals(nameof(PromotionInfoRowItem.IsVisible), true);
            if (!string.IsNullOrEmpty(this.View.SearchBarText))
            {
                filterSpecification = filterSpecification.And(BusinessObjectBase<PromotionInfoRowItem>.PropertyFilteredBy(nameof(PromotionInfoRowItem.Name), this.View.SearchBarText, false, true)
                    .Or(BusinessObjectBase<PromotionInfoRowItem>.PropertyFilteredBy(nameof(PromotionInfoRowItem.Code), this.View.SearchBarText, false, true)));
            }

            ((BusinessObjectCollection<PromotionInfoRowItem>)(object)Items).ApplyFilter(filterSpecification);
        }

        protected override string FormatFooter(long count)
        {
            // Both the singular and plural promotion texts are passed so the footer wording can
            // follow the count.
            return Utilities.FormatCount(count, Resources.CommonTexts_Promotion, Resources.CommonTexts_PromotionPlural);
        }

        private async Task ShowExpressionDetailsAsync(ExpressionInfo expression)
        {
            // Nothing is shown when the condition or bonus has no product expression.
            if (expression == null)
                return;

            // The expression view is disposed once the dialog closes.
            using (var expressionView = this.GetView<IExpressionView>())
            {
                expressionView.CurrentExpression = expression;
                await this.View.DisplayPresentationViewAsync(expressionView, PredefinedButtons.OK, PresentationMode.Default);
            }
        }

        private void SetUDetails()
        {
            // Totals are recomputed first so the bound header values match the rows built below.
            _header.Compute();
            var uDetailsTemp = new BindingList<UDetailRowItem>();
            // Each document detail is wrapped in a row item; the header's own detail objects are
            // not copied.
            foreach (var item in _header.Details)
                uDetailsTemp.Add(new UDetailRowItem(item));

            var uDetails = new BusinessObjectCollection<UDetailRowItem>(uDetailsTemp);
            // Rows are ordered by UDetailRowItem.PromotionComparer before binding.
            uDetails.ApplySort(new UDetailRowItem.PromotionComparer());

            this.View.SetHeaderListDataBinding(uDetails);
            // The title is the product plural text followed by the row count in parentheses, for
            // example four details give a count of 4.
            this.View.SetHeaderListTitle(string.Format("{0} ({1})", Resources.CommonTexts_ProductPlural, uDetailsTemp.Count));
        }

        private void AddHeaderItem(string caption, string dataMember, string displayFormat,
            byte decimalPlaces, string imageName)
        {
            this.View.AddHeaderNumericItem(new DetailNumericItemDescriptor(caption, dataMember, 0)
            {
                Enabled = false,
                DisplayFormat = displayFormat,
                DecimalPlaces = decimalPlaces,
                ImageName = imageName
            });
        }

        private string GetOperationName()
        {
            switch (this.View.Operation)
            {
                case Operation.Order:
                    return Resources.CommonTexts_Order;
                case Operation.Sale:
                    return Resources.CommonTexts_Sale;
                case Operation.Return:
                    return Resources.CommonTexts_Return;
            }

            // Operations other than order, sale and return get a null tab name.
            return null;
        }
        #endregion

        #region IPreviewOperationPresenter implementation

        void IPreviewOperationPresenter.SetHeaders(Business.Model.Documents.UHeader mainHeader,
            Business.Model.Documents.UHeader retailHeader)
        {
            // This presenter works on the single header set through SetPerformingTask, so setting
            // main and retail headers is rejected.
            throw new NotSupportedException();
        }

        #endregion

        #region IOperationPromotionsPresenter implementation

        public void RefreshHeaderDetails(bool isRetail)
        {
            // Rebuilds the product rows from the working header; isRetail is not used.
            SetUDetails();
        }

        public bool ShouldDisplayDiscounts => _operationTask.Permissions.ShouldApplyDiscounts;

        public bool ShouldDisplayPromotions => _operationTask.Permissions.ShouldDisplayPromotions;

        public bool ShowPriceWithVAT
        {
            get
            {
                // Prices include VAT when the ShowPrice setting is either of the two with-VAT
                // modes.
                var showPriceSetting = ApplicationContext.Current.GetSetting<ShowPriceMode>("ShowPrice", false);
                return showPriceSetting == ShowPriceMode.CurrencyWithVAT || showPriceSetting == ShowPriceMode.DefaultCurrencyWithVAT;
            }
        }

        public bool AllowEdit => true;

        public async Task ShowPromotionConditionAsync(PromotionInfoRowItem promotionItem, PromotionConditionInfo conditionInfo)
        {
            // A used promotion opens the editable condition view; an unused one only shows the
            // condition's product expression.
            if (promotionItem.Used) //show condition config view.
            {
                using (var conditionView = this.GetView<IPromotionConditionView>())
                {
                    conditionView.PromotionID = promotionItem.ID;
                    conditionView.ConditionID = conditionInfo.ID;
                    var presenter = (PromotionConditionPresenter)conditionView.Presenter;
                    // The child presenter shares this task and working header, so its
                    // configuration applies to the same document state.
                    presenter.SetPerformingTask(_operationTask);
                    presenter.SetCurrentHeader(_header);

                    var result = await this.View.DisplayPresentationViewAsync(conditionView);
                    // Showing the child view can point the task at that view, so the task is
                    // pointed back here once the dialog closes.
                    _operationTask.SetCurrentView(this.View);

                    // Changes are applied only when the user confirmed and the configuration state
                    // is no longer Unchanged.
                    if (result == ViewResult.Yes && presenter.ConditionConfiguration.State != ObjectState.Unchanged)
                    {
                        //Update promotion counter & Totals in case the configuration was modified.
                        _operationTask.UpdateConditionConfiguration(_header, promotionItem, presenter.ConditionConfiguration);
                        
                        //Refetch to refresh attributes that modify displayed text
                        promotionItem.Refetch();
                        SetUDetails();
                    }
                }
            }
            else //show the condition expression in read-only mode.
            {
                await this.ShowExpressionDetailsAsync(conditionInfo?.ProductExpression);
            } 
        }

        public async Task ShowPromotionBonusAsync(PromotionInfoRowItem promotionItem, PromotionBonusInfo bonusInfo)
        {
            // Editing needs the promotion to be used and this bonus to be in its selected bonus
            // group; otherwise the bonus expression is shown read-only.
            if (promotionItem.Used && promotionItem.SelectedBonusGroup.Contains(bonusInfo.ID))
            {
                // Even then, the bonus can be edited only after all conditions are validated;
                // otherwise a warning is shown and nothing changes.
                if (promotionItem.AllConditionsValidated)
                {
                    using (var bonusView = this.GetView<IPromotionBonusView>())
                    {
                        bonusView.PromotionID = promotionItem.ID;
                        bonusView.BonusID = bonusInfo.ID;
                        var presenter = (PromotionBonusPresenter)bonusView.Presenter;
                        presenter.SetPerformingTask(_operationTask);
                        presenter.SetCurrentHeader(_header);

                        var result = await this.View.DisplayPresentationViewAsync(bonusView);
                        // Restores the task's current view after the bonus dialog, as for
                        // conditions.
                        _operationTask.SetCurrentView(this.View);

                        if (result == ViewResult.Yes && presenter.BonusConfiguration.State != ObjectState.Unchanged)
                        {
                            //Update promotion counter & Totals in case the configuration was modified.
                            _operationTask.UpdateBonusConfiguration(_header, promotionItem, presenter.BonusConfiguration);
                            
                            //Refetch to refresh attributes that modify displayed text
                            promotionItem.Refetch();
                            SetUDetails();
                        }
                    }
                }
                else
                {
                    await View.ShowWarningAsync(Resources.Promotions_CannotEditBonus); 
                }
            }
            else //show the bonus expression in read-only mode.
            {
                await this.ShowExpressionDetailsAsync(bonusInfo?.ProductExpression);
            }
        }

        public async Task UpdateSelectedBonusGroupAsync(PromotionInfoRowItem promotionItem, PromotionBonusGroup bonusGroup)
        {
            // Rows are refreshed only when the task reports that the bonus group was updated.
            if (await _operationTask.UpdatePromotionBonusGroupAsync(_header, promotionItem, bonusGroup))
            {
                //Refetch to refresh attributes that modify displayed text
                promotionItem.Refetch();
                SetUDetails();
            }
        }

        public async Task UpdatePromotionUsageAsync(PromotionInfoRowItem promotionItem)
        {
            // The product rows are rebuilt after every usage update, whatever the task changed.
            await _operationTask.UpdatePromotionUsageAsync(_header, promotionItem);
            SetUDetails();
        }

        public async Task<ValidatedValue> UpdatePromotionCounterAsync(PromotionInfoRowItem promotionItem, int proposedCounter)
        {
            // The result starts as the proposed value marked valid; only its value is replaced
            // afterwards.
            var result = new ValidatedValue(proposedCounter, true);
            promotionItem.Counter = proposedCounter;
            await _operationTask.TryUpdatePromotionCounterAsync(_header, promotionItem);
            // The task may change Counter while updating, so the returned value is what the task
            // left; if a proposal of 5 ends with Counter at 3, the result carries 3.
            result.Value = promotionItem.Counter;
            SetUDetails();

            return result;
        }
        #endregion
    }
}
