/*
 * Drives the survey-filling screen for a customer visit. It has a header tab of survey questions
 * and a details tab of survey products. When View.SurveyVisitInfo is null it works on the current
 * visit: it offers a survey combo, cascading product filters and editable answers, and stock,
 * price and question answers are saved as they are entered. When SurveyVisitInfo is set it browses
 * that visit, showing either its questions (disabled) or its products. Loading runs
 * OnBeginLoadViewDataAsync (filter data), then OnLoadDataAsync (surveys, toolbar, filters, product
 * history, questions), then the details pipeline CreateDetailsEnumerator, PrepareDetailsData and
 * CreateDetailItem. Changes to the shared _filterData are routed through OnFilterDataChanged,
 * which reloads the lower filter levels and the products.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Threading.Tasks;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Surveys;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Products;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Surveys
{
    /// <summary>
    /// The mode of every step is chosen by View.SurveyVisitInfo: null means the current visit is
    /// being filled, and non-null means an existing survey visit is being shown.
    /// </summary>
    public class FillSurveysPresenter : BaseOperationPresenter<IFillSurveysView>
    {
        #region Fields

        /// <summary>
        /// The entry of _allSurveys currently picked in the survey combo. It starts as the combined
        /// entry at index 0 and decides the toolbar filters, the product expression used for filter
        /// lists and the packaging-related behaviour.
        /// </summary>
        private CustomerSurveyInfo _selectedSurvey;
        /// <summary>
        /// Filled only on the current-visit path: surveys whose PropertiesMask shares at least one
        /// bit with the enabled operations, with the combined entry inserted in front.
        /// </summary>
        private List<CustomerSurveyInfo> _allSurveys;
        /// <summary>
        /// Created in OnBeginLoadViewDataAsync unless a general survey visit is shown. Code that
        /// sets its properties wraps the change in SuppressChangeNotifications so that
        /// OnFilterDataChanged does not react to it.
        /// </summary>
        private SurveysFilterData _filterData;
        /// <summary>
        /// Rebuilt on every CreateDetailsEnumerator call. HandleProductsFilterChangedAsync compares
        /// its Packagings flag with the toolbar's current one.
        /// </summary>
        private SurveysFilterInfo _filterInfo; // last filter
        /// <summary>
        /// Questions shown in the header. OnQuestionAnswers_PropertyChanged finds the edited one
        /// here by ID.
        /// </summary>
        private List<SurveyQuestionInfo> _surveyQuestions;
        /// <summary>
        /// Header data source holding one dynamic property per question, named "Question_" plus the
        /// question ID.
        /// </summary>
        private NamedItem _bindValueAnswers;
        /// <summary>
        /// Cached by GetProductDisplayProperties and cleared on unload.
        /// </summary>
        private IDictionary<string, string> _productDisplayProperties;
        /// <summary>
        /// History rows grouped by product ID. It stays null when no history column is displayed or
        /// no product has history.
        /// </summary>
        private ILookup<int, ProductHistoryInfo> _productsHistory;
        /// <summary>
        /// IDs of the selected customer's products that have history. It is an empty list when no
        /// customer is selected, so no history action is offered.
        /// </summary>
        private IReadOnlyList<int> _productsWithHistory;
        /// <summary>
        /// Flags set in LoadProductsHistoryAsync that both drive the history query and tell
        /// SetHistoryQuantities which values to read.
        /// </summary>
        private ProductHistoryConfig _productHistoryConfig;

        /// <summary>
        /// Used both as the navigation action name in GetRowItemNavigationOptions and as the key
        /// matched in PerformActionAsync.
        /// </summary>
        private const string ShowProductHistoryAction = nameof(ShowProductHistory);

        #endregion

        #region ctor

        public FillSurveysPresenter(IOperationService operationService)
            : base(operationService)
        {
        }

        #endregion
        #region Methods

        #region IRowCentricPresenter

        /// <summary>
        /// No saving confirmation is requested, and details load only when their tab needs them.
        /// The title shows either a generic fill-survey text with the selected customer, or the
        /// visit's survey type with that visit's customer.
        /// </summary>
        public override void ConfigureView()
        {
            AddTabs();
            View.SetSearchMode((SearchMode.Simple | SearchMode.Advanced), Resources.CommonTexts_Product);
            View.DelayLoadDetails = true;
            View.NeedsSavingConfirmation = false;

            if (View.SurveyVisitInfo == null)
            {
                View.Title = Resources.Surveys_FillSurveyViewTitle;
                View.Subtitle = View.SelectedCustomer?.Name;
            }
            else
            {
                View.Title = View.SurveyVisitInfo.GetSurveyTypeFriendlyName();
                View.Subtitle = View.SurveyVisitInfo.CustomerInfo?.Name;
            }
            View.AllowSort = true;
            // Each entry pairs a property name with its localized label for the sort picker.
            var sortProperties = new List<PropertyNameInfo>
            {
                new PropertyNameInfo("Code", Resources.CommonTexts_Code),
                new PropertyNameInfo("Name", Resources.CommonTexts_Name),
                new PropertyNameInfo("Stock", Resources.CommonTexts_Stock),
                new PropertyNameInfo("Price", Resources.CommonTexts_Price),
                new PropertyNameInfo("Packagings", Resources.CommonTexts_Packaging)
            };
            View.SetSortingProperties(sortProperties);
        }
        /// <summary>
        /// Sorting and product search are enabled only on the details (products) category. On the
        /// questions tab, search is switched off with SearchMode.None.
        /// </summary>
        protected override void OnRefreshNavigationActions(string category, bool isDetailsCategory)
        {
            View.AllowSort = isDetailsCategory;
            View.SetSearchMode(isDetailsCategory ? (SearchMode.Simple | SearchMode.Advanced) : SearchMode.None, Resources.CommonTexts_Product);
        }
        /// <summary>
        /// Left empty because the header items are built from the questions in LoadSurveyQuestions.
        /// </summary>
        protected override void ConfigureHeaderView()
        {
        }
        protected override void ConfigureNavigationActions()
        {
        }
        /// <summary>
        /// Builds the filter from the search text and the toolbar's product filters. It always asks
        /// for both stock and price operations and keeps the result in _filterInfo for later
        /// comparison.
        /// </summary>
        protected override IDelayedEnumerator CreateDetailsEnumerator()
        {
            _filterInfo = new SurveysFilterInfo(View.SearchBarText, View.SurveyFilters, SurveyOperations.Stock | SurveyOperations.Price);
            return _operationService.ProductManager.GetSurveyProducts(_filterInfo, View.SortDescriptor);
        }
        /// <summary>
        /// Footer shows the row count, using the singular or plural product text.
        /// </summary>
        protected override string FormatFooter(long count)
        {
            return Business.Common.Utilities.FormatCount(count, Resources.CommonTexts_Product, Resources.CommonTexts_ProductPlural, false);
        }
        /// <summary>
        /// Before products are enumerated, the product manager prepares them for the three selected
        /// filter IDs. A shown visit uses that visit. Otherwise the current visit is used, together
        /// with the Packagings toolbar flag and the selected survey.
        /// </summary>
        protected override void PrepareDetailsData()
        {
            base.PrepareDetailsData();

            var isPackagings = View.SurveyFilters.HasFlag(SurveyProductFilters.Packagings);
            if (View.SurveyVisitInfo != null)
                _operationService.ProductManager.PrepareSurveyProducts(View.SurveyVisitInfo, _filterData.Filter1ID, _filterData.Filter2ID, _filterData.Filter3ID);
            else
            {
                _operationService.ProductManager.PrepareSurveyProducts(ApplicationContext.Current.CurrentVisit, _filterData.Filter1ID, _filterData.Filter2ID,
                    _filterData.Filter3ID, isPackagings, _selectedSurvey);
            }
        }
        /// <summary>
        /// Wraps each SurveyProduct in a row item and attaches its product thumbnail and any
        /// history quantities. Display values are prepared only for the configured display property
        /// keys.
        /// </summary>
        protected override object CreateDetailItem(object itemSource)
        {
            var item = new SurveyProductRowItem(itemSource as SurveyProduct);
            item.ImagePath = _operationService.PictureManager.GetThumbnailPath(ThumbnailType.Product, 0, item.BusinessObject.ID);
            SetHistoryQuantities(item);
            item.PrepareDisplayValues(GetProductDisplayProperties().Keys);
            return item;
        }
        /// <summary>
        /// The filter panel is set up unless a general survey visit is shown, since such a visit
        /// only has questions. The flag passed to ConfigureTargetView is true only on the
        /// current-visit path.
        /// </summary>
        protected override Task OnBeginLoadViewDataAsync()
        {
            if (View.SurveyVisitInfo == null || !View.SurveyVisitInfo.IsGeneralSurvey)
            {
                _filterData = new SurveysFilterData();
                _filterData.ConfigureTargetView(View, View.SurveyVisitInfo == null);
                _filterData.FilterChanged += OnFilterDataChanged;
                View.FiltersDataSource = _filterData;
                View.FiltersTitle = Resources.Products_FiltersTitle;
            }

            return base.OnBeginLoadViewDataAsync();
        }
        /// <summary>
        /// A shown visit is handled by LoadDataSurveyVisitInfo and the first tab is selected. The
        /// rest fills the current visit, with notifications suppressed while the survey list and
        /// SurveyID are set up so no filter reload fires early.
        /// </summary>
        protected override async Task OnLoadDataAsync()
        {
            if (View.SurveyVisitInfo != null)
            {
                await LoadDataSurveyVisitInfo();
                View.SelectTab(0);
                return;
            }

            _filterData.SuppressChangeNotifications = true;
            // Example: StockSurveys true, PriceSurveys false and PackagingSurveys 0 give a mask of
            // Stock only. A survey whose PropertiesMask holds only Price then fails the (mask &
            // PropertiesMask) > 0 test at the next step and is left out.
            var surveyMask = SurveyOperations.None;
            if (ApplicationContext.Current.GetSetting<bool>("StockSurveys", false))
                surveyMask |= SurveyOperations.Stock;
            if (ApplicationContext.Current.GetSetting<bool>("PriceSurveys", false))
                surveyMask |= SurveyOperations.Price;
            if (ApplicationContext.Current.GetSetting<int>("PackagingSurveys", false) != 0)
                surveyMask |= SurveyOperations.Packaging;
            _allSurveys = CustomerSurveyInfo.GetListAll().Where(p => (p.PropertiesMask & surveyMask) > 0).ToList();
            // The combined entry built from the filtered surveys goes to index 0 and is selected
            // first, so the toolbar is initially configured for it.
            var allSurveys = CustomerSurveyInfo.CreateAllSurveys(_allSurveys);
            _allSurveys.Insert(0, allSurveys);
            _selectedSurvey = _allSurveys[0];
            // Called with firstLoad true, so completed-count checks and the recommended-products
            // preference shape the initial toolbar filters before any filter list or product
            // loads.
            ConfigureProductsToolbar(true);
            var surveyDescriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>("SurveyID");
            surveyDescriptor.DataSource = _allSurveys;
            View.UpdateFilterProperties(surveyDescriptor);
            _filterData.SurveyID = _selectedSurvey.ID;
            // Registered here and removed again in OnUnloadData.
            SurveyProductRowItem.AddCustomAttributeProperties();
            _filterData.SuppressChangeNotifications = false;
            // fromFilterNo 1 refreshes all three filter levels. applyFilter is false because the
            // details are loaded explicitly after history and questions.
            await LoadFiltersDataAsync(1, false);
            // History is requested only for the display keys that are history info properties,
            // which decides whether last and previous quantities are prepared.
            await LoadProductsHistoryAsync(
                GetProductDisplayProperties().Keys.Where(SurveyProductRowItem.IsHistoryInfoProperty).ToArray()
            );
            await LoadSurveyQuestions();

            await LoadDetailsDataAsync();

            // Tab index 1 is selected only after questions and products have loaded.
            View.SelectTab(1);
        }
        /// <summary>
        /// For a general survey only the questions are loaded. Otherwise the product toolbar offers
        /// only Completed (plus Recommended and Focus when licensed), starts with Completed, and
        /// never offers packaging filters. Product history is loaded before the filter lists here.
        /// </summary>
        protected async Task LoadDataSurveyVisitInfo()
        {
            if (View.SurveyVisitInfo.IsGeneralSurvey)
            {
                await LoadSurveyQuestions();
            }
            else
            {
                var supportedFilters = SurveyProductFilters.Completed 
                    | SurveyProductFilters.Recommended
                    | SurveyProductFilters.Focus;
                var initialFilters = SurveyProductFilters.Completed;
                var useOnlyRecommendedProducts = false;

                // Without the assortments feature, Recommended and Focus are removed from the
                // offered filters.
                if (!ShouldDisplayRecommendedProducts)
                    supportedFilters &= ~(SurveyProductFilters.Recommended | SurveyProductFilters.Focus);

                View.ConfigureFiltersToolbar(supportedFilters, initialFilters, useOnlyRecommendedProducts);

                _filterData.SuppressChangeNotifications = true;
                // SurveyID 0 is set with notifications suppressed, so OnFilterDataChanged does not
                // run for it.
                _filterData.SurveyID = 0;
                SurveyProductRowItem.AddCustomAttributeProperties();
                _filterData.SuppressChangeNotifications = false;
                await LoadProductsHistoryAsync(
                    GetProductDisplayProperties().Keys.Where(SurveyProductRowItem.IsHistoryInfoProperty).ToArray()
                );
                await LoadFiltersDataAsync(1, false);

                await LoadDetailsDataAsync();
            }
        }
        /// <summary>
        /// The FilterChanged handler is detached before the filter data is disposed, so disposal
        /// cannot call back into this presenter. The static row attribute properties added during
        /// loading are removed before base unloading runs.
        /// </summary>
        protected override void OnUnloadData()
        {
            View.FiltersDataSource = null;
            if (_filterData != null)
            {
                _filterData.FilterChanged -= OnFilterDataChanged;
                DisposeHelper.DisposeAndNullify(ref _filterData);
            }
            _selectedSurvey = null;
            _allSurveys?.Clear();
            _allSurveys = null;
            _productDisplayProperties?.Clear();
            _productDisplayProperties = null;
            SurveyProductRowItem.RemoveCustomAttributeProperties();
            base.OnUnloadData();
        }
        /// <summary>
        /// The same filter values give a different key when the Packagings toolbar flag is on, so
        /// product and packaging results are kept apart.
        /// </summary>
        protected override int GetFiltersKey()
        {
            int key = _filterData.GetFilterKey();
            if (View.SurveyFilters.HasFlag(SurveyProductFilters.Packagings))
                return HashHelper.GetHashCode(key, 13); // 13: packagings
            return key;
        }
        protected override IBindingListViewEx ProvideDetailsItems()
        {
                    return null;
        }

        #endregion

        #region ISurveyQuestionsView

        /// <summary>
        /// Reassigns the presenter's existing answer and filter objects to the view without
        /// reloading them.
        /// </summary>
        public override void RebindData()
        {
            View.SetHeaderDataSource(_bindValueAnswers);
            View.FiltersDataSource = _filterData;
        }

        #endregion
        /// <summary>
        /// Reports changes only on the current-visit path. Browsing an existing survey visit never
        /// asks to save.
        /// </summary>
        public override bool IsDataChanged()
        {
            return View.SurveyVisitInfo == null;
        }
        /// <summary>
        /// After the base check, validation fails if any Mandatory or Prioritary question is still
        /// unanswered. Next, every non-optional survey's available operations, without General,
        /// must equal the operations the survey manager reports as completed. Example: available
        /// Stock|Price|General gives mask Stock|Price. If only Stock is reported completed, the
        /// values differ and validation fails with the incomplete-survey message.
        /// </summary>
        public async override Task<ValidationResult> ValidateDataAsync()
        {
            var result = await base.ValidateDataAsync();
            if (result.IsValid && _operationService.SurveyManager.GetVisitUncompletedSurveyQuestions(new[] { MerchandisingImportance.Mandatory, MerchandisingImportance.Prioritary }) > 0)
                result = new ValidationResult(false, Resources.CustomerInfoView_IncompleteSurveyOperation_Mandatory);

            if (result.IsValid)
            {
                foreach (var item in _allSurveys.Where(p => p.Importance != MerchandisingImportance.Optional))
                {
                    var mask = ~SurveyOperations.General & item.GetAvailableOperations();
                    var result2 = _operationService.SurveyManager.VerifyVisitCompletedSurvey(item);
                    if (mask != result2)
                    {
                        result = new ValidationResult(false, Resources.CustomerInfoView_IncompleteSurveyOperation_Mandatory);
                        break;
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// The current visit gets both tabs. A shown visit gets the questions tab only when its
        /// operations equal General exactly, and the products tab otherwise.
        /// </summary>
        protected void AddTabs()
        {
            if (View.SurveyVisitInfo == null)
            {
                View.AddHeaderTab(Resources.Surveys_TabQuestions);
                View.AddDetailsTab(Resources.Surveys_TabProducts);
            }
            else
            {
                if (View.SurveyVisitInfo.SurveyOperations == SurveyOperations.General)
                    View.AddHeaderTab(Resources.Surveys_TabQuestions);
                else
                    View.AddDetailsTab(Resources.Surveys_TabProducts);
            }
        }

        #region IFillSurveysPresenter

        /// <summary>
        /// False while the history list has not been loaded (null) as well as when the ID is
        /// absent.
        /// </summary>
        public bool IsProductHistoryAvailable(int productID)
        {
            return _productsWithHistory?.Contains(productID) == true;
        }

        public bool ShouldDisplayRecommendedProducts => IsFeatureLicensed(SalesModule.AssortmentsFeature);

        /// <summary>
        /// Opens the history view for the selected customer and product and waits for OK. It is
        /// reached through the row action, which is offered only when _productsWithHistory, filled
        /// from the selected customer, contains the product.
        /// </summary>
        public async Task ShowProductHistory(int productID)
        {
            var view = GetView<IProductHistoryView>();
            view.CustomerID = View.SelectedCustomer.ID;
            view.ProductID = productID;
            await View.DisplayPresentationViewAsync(view, PredefinedButtons.OK);
        }

        /// <summary>
        /// Works only on the current visit, matching the inline comment. Vandable products are
        /// saved as stock surveys and any other product type as packaging surveys, after which the
        /// row's business object is saved.
        /// </summary>
        public void SaveStock(SurveyProductRowItem selectedSurveyProduct)
        {
            if (View.SurveyVisitInfo != null)
                return; // only for company survey not browse survey

            var visitID = ApplicationContext.Current.CurrentVisit.ID;

            if (selectedSurveyProduct.BusinessObject.ProductType == ProductType.Vandable)
            {
                StockSurvey.SaveStock(visitID, selectedSurveyProduct.ID, selectedSurveyProduct.Stock);
            }
            else
            {
                PackagingSurvey.SaveStock(visitID, selectedSurveyProduct.ID, selectedSurveyProduct.Stock);
            }
            selectedSurveyProduct.SaveBusinessObject();
        }

        /// <summary>
        /// Works only on the current visit. It stores the row's price for the current visit, then
        /// saves the row's business object.
        /// </summary>
        public void SavePrice(SurveyProductRowItem selectedSurveyProduct)
        {
            if (View.SurveyVisitInfo != null)
                return; // only for company survey not browse survey

            PriceSurvey.SavePrice(ApplicationContext.Current.CurrentVisit.ID, selectedSurveyProduct.ID, selectedSurveyProduct.Price);
            selectedSurveyProduct.SaveBusinessObject();
        }

        /// <summary>
        /// Resets the filter data and reloads the products while a loading overlay is shown.
        /// </summary>
        public async Task HandleSurveyDataProductsFilterChangedAsync()
        {
            (View as IPresentationView).ShowOverlayView("Loading products...");
            _filterData.ResetFilters();
            await LoadDetailsDataAsync();
            await (View as IPresentationView).HideOverlayViewAsync();
        }
        /// <summary>
        /// The toolbar is rebuilt only for an ERPStock packaging survey whose Packagings toggle
        /// differs from the one used in the last load, because the ERPPackagings option depends on
        /// that toggle. SurveyID is then reassigned with notifications suppressed after the reset,
        /// so the product reload happens only once.
        /// </summary>
        public async Task HandleProductsFilterChangedAsync()
        {
            (View as IPresentationView).ShowOverlayView("Loading products...");
            // configure filter toolbar switches
            if ((_selectedSurvey.PackagingSurvey == PackagingSurveyTypes.ERPStock)
                && (View.SurveyFilters.HasFlag(SurveyProductFilters.Packagings) != _filterInfo.SurveyFilters.HasFlag(SurveyProductFilters.Packagings)))
            {
                ConfigureProductsToolbar(false);
            }

            _filterData.ResetFilters();
            _filterData.SuppressChangeNotifications = true;
            _filterData.SurveyID = _selectedSurvey.ID;
            _filterData.SuppressChangeNotifications = false;
            await LoadDetailsDataAsync();
            await (View as IPresentationView).HideOverlayViewAsync();
        }

        /// <summary>
        /// Works out which toolbar filters are offered and which start on. Example: assortments
        /// unlicensed, and a survey that is neither price nor stock with PackagingSurvey ERPStock.
        /// Offered becomes Completed|Packagings|ERPPackagings, and Packagings is switched on. With
        /// PackagingSurvey None, both packaging options are removed and the forced Packagings is
        /// masked away at the end.
        /// </summary>
        private void ConfigureProductsToolbar(bool firstLoad = false)
        {
            var supportedFilters = SurveyProductFilters.Completed
                | SurveyProductFilters.Recommended
                | SurveyProductFilters.Focus
                | SurveyProductFilters.Packagings
                | SurveyProductFilters.ERPPackagings;
            var initialFilters = View.SurveyFilters;
            var useOnlyRecommendedProducts = false;

            // On first load Recommended is preselected when only recommended products may be used
            // or the local setting asks for them.
            if (ShouldDisplayRecommendedProducts)
            {
                useOnlyRecommendedProducts = _operationService.UseOnlyRecommendedProducts;
                if (firstLoad && (useOnlyRecommendedProducts || LocalSettings.Instance.UseRecommendedProducts))
                    initialFilters |= SurveyProductFilters.Recommended;
            }
            else
                supportedFilters &= ~(SurveyProductFilters.Recommended | SurveyProductFilters.Focus);

            // A survey that is neither price nor stock can only be entered by packaging, so
            // Packagings is switched on.
            if (!_selectedSurvey.IsPriceSurvey && !_selectedSurvey.IsStockSurvey)
                initialFilters |= SurveyProductFilters.Packagings;

            var hasPackagingEntryMode = initialFilters.HasFlag(SurveyProductFilters.Packagings)
                && (_selectedSurvey.PackagingSurvey != PackagingSurveyTypes.None);

            if (_selectedSurvey.PackagingSurvey == PackagingSurveyTypes.None)
                supportedFilters &= ~SurveyProductFilters.Packagings;

            // ERPPackagings stays offered only when packaging entry is on and the survey's
            // packaging type is ERPStock.
            if (!hasPackagingEntryMode || _selectedSurvey.PackagingSurvey != PackagingSurveyTypes.ERPStock)
                supportedFilters &= ~SurveyProductFilters.ERPPackagings;

            // On first load, existing results switch the toolbar to Completed. Price is checked
            // first, then stock, and either drops Recommended. If neither has results, a packaging
            // survey with completed packaging counts turns on both Completed and Packagings.
            if (firstLoad)
            {
                var visitID = ApplicationContext.Current.CurrentVisit.ID;
                bool hasCompleted = false;

                if (_selectedSurvey.IsPriceSurvey)
                {
                    hasCompleted = PriceSurvey.GetCountCompleted(visitID, _selectedSurvey) > 0;
                }
                if (!hasCompleted && _selectedSurvey.IsStockSurvey)
                {
                    hasCompleted = StockSurvey.GetCountCompleted(visitID, _selectedSurvey) > 0;
                }

                if (hasCompleted)
                {
                    initialFilters &= ~SurveyProductFilters.Recommended;
                    initialFilters |= SurveyProductFilters.Completed;
                }
                else
                {
                    if (_selectedSurvey.IsPackagingSurvey)
                    {
                        if (PackagingSurvey.GetCountCompleted(visitID, _selectedSurvey) > 0)
                        {
                            initialFilters |= SurveyProductFilters.Completed;
                            initialFilters |= SurveyProductFilters.Packagings;
                        }
                    }
                }
            }

            // Clears any initial filter that is not offered, so the toolbar never starts with an
            // unsupported switch on.
            initialFilters &= supportedFilters;

            View.ConfigureFiltersToolbar(supportedFilters, initialFilters, useOnlyRecommendedProducts);
        }

        /// <summary>
        /// A shown visit loads its answered questions with every item disabled. The current visit
        /// loads the current questions with items enabled. Each question becomes a header item plus
        /// a nullable dynamic property (a string property for text answers), and the item's image
        /// marks Mandatory or Prioritary importance.
        /// </summary>
        private async Task LoadSurveyQuestions()
        {
            bool isItemEnabled = true;
            if (View.SurveyVisitInfo != null)
            {
                isItemEnabled = false;
                _surveyQuestions = await Task.Run(() => _operationService.SurveyManager.GetSurveysQuestionsAnswered(View.SurveyVisitInfo.VisitID));
            }
            else
            {
                _surveyQuestions = await Task.Run(() => _operationService.SurveyManager.GetSurveysQuestions());
            }

            _bindValueAnswers = new NamedItem(1, String.Empty);
            // Starting at -1 makes the first question check for a category separator. After that,
            // a separator is added each time CategoryID differs from the previous question's, so
            // consecutive questions of one category share one separator.
            int categoryID = -1;
            var categories = SurveyCategoryInfo.GetAll();
            View.BeginUpdateHeaderLayout(true);
            foreach (var sq in _surveyQuestions)
            {
                if (categoryID != sq.CategoryID)
                {
                    categoryID = sq.CategoryID;
                    var category = categories.FirstOrDefault(p => p.ID == categoryID);
                    if (category != null)
                        View.AddHeaderSeparatorItem(new DetailSeparatorItemDescriptor(category.Name));
                }
                // The "Question_" prefix is 9 characters long. OnQuestionAnswers_PropertyChanged
                // strips exactly that many characters to read the ID back.
                var descriptorName = $"Question_{sq.ID}";
                var displayName = sq.Text;
                var placeHolder = "SurveyPlaceHolder";
                if (sq.Importance == MerchandisingImportance.Mandatory)
                    placeHolder = "SurveyMandatoryPlaceHolder";
                if (sq.Importance == MerchandisingImportance.Prioritary)
                    placeHolder = "SurveyPriorityPlaceHolder";
                switch (sq.AnswerType)
                {
                    case AnswerType.CheckBox:
                        var yesNoItem = new DetailCheckBoxItemDescriptor(displayName, descriptorName) { ImageName = placeHolder, Enabled = isItemEnabled };
                        View.AddHeaderCheckBoxItem(yesNoItem);
                        _bindValueAnswers.AddDynamicProperty(descriptorName, typeof(bool?), null, sq.GetAnswerValue());
                        break;
                    case AnswerType.Integer:
                        // Integer answers use 0 decimals and decimal answers use 2. Both allow an
                        // empty value, matching their nullable property types.
                        var intItem = new DetailNumericItemDescriptor(displayName, descriptorName, 0) { ImageName = placeHolder, AllowEmptyValue = true, Enabled = isItemEnabled };
                        View.AddHeaderNumericItem(intItem);
                        _bindValueAnswers.AddDynamicProperty(descriptorName, typeof(int?), null, sq.GetAnswerValue());
                        break;
                    case AnswerType.Decimal:
                        var decimalItem = new DetailNumericItemDescriptor(displayName, descriptorName, 2) { ImageName = placeHolder, AllowEmptyValue = true, Enabled = isItemEnabled };
                        View.AddHeaderNumericItem(decimalItem);
                        _bindValueAnswers.AddDynamicProperty(descriptorName, typeof(decimal?), null, sq.GetAnswerValue());
                        break;
                    case AnswerType.Text:
                        var textItem = new DetailTextItemDescriptor(displayName, descriptorName, 50) { ImageName = placeHolder, Enabled = isItemEnabled };
                        View.AddHeaderTextItem(textItem);
                        _bindValueAnswers.AddDynamicProperty(descriptorName, typeof(string), String.Empty, sq.GetAnswerValue());
                        break;
                    case AnswerType.List:
                        var answers = SurveyAnswerInfo.GetListByQuestionID(sq.ID);
                        // List answers bind to the answer rows' ID and Answer members. The chosen
                        // answer ID is stored as a nullable int.
                        var enumItem = new DetailComboBoxItemDescriptor(displayName, descriptorName, "ID", "Answer", answers) { ImageName = placeHolder, Enabled = isItemEnabled };
                        enumItem.Name = sq.ID.ToString();
                        enumItem.AllowEmptySelection = true;
                        enumItem.Value = sq.GetAnswerValue();
                        View.AddHeaderComboBoxItem(enumItem);
                        _bindValueAnswers.AddDynamicProperty(descriptorName, typeof(int?), null, sq.GetAnswerValue());
                        break;
                }
            }

            View.EndUpdateHeaderLayout(true);
            // The handler is attached only after every property has its initial value, so building
            // the form triggers no saves.
            _bindValueAnswers.PropertyChanged += OnQuestionAnswers_PropertyChanged;
            View.SetHeaderDataSource(_bindValueAnswers);
            // enforce previous answers for mandatory questions if not present
            foreach (var q in _surveyQuestions.Where(p => p.AnswerType == AnswerType.CheckBox))
            {
                if (q.Importance == MerchandisingImportance.Mandatory
                    || q.Importance == MerchandisingImportance.Prioritary)
                {
                    if (String.IsNullOrEmpty(q.Answer))
                    {
                        var dbAnswer = q.FormatValueToDB(false);
                        GeneralSurvey.SaveAnswer(ApplicationContext.Current.CurrentVisit.ID, q.ID, dbAnswer);
                    }
                }
            }
        }

        /// <summary>
        /// Loads which products have history for the selected customer, then the stock history
        /// itself, on a background thread. If no history column is displayed or no product has
        /// history, _productsHistory stays null and rows get no history quantities.
        /// </summary>
        private async Task LoadProductsHistoryAsync(string[] historyDisplayProperties)
        {
            if (View.SelectedCustomer != null)
            {
                _productsWithHistory = _operationService.ProductManager.GetProductsWithHistory(View.SelectedCustomer.ID);
            }
            else
            {
                _productsWithHistory = new List<int>();
            }

            _productsHistory = null;
            if (historyDisplayProperties.IsNullOrEmpty() || _productsWithHistory.IsNullOrEmpty())
                return;

            // Last and previous info are prepared only when their formatted quantity columns are
            // among the requested properties. Only stock is prepared, not orders or sales.
            _productHistoryConfig.PrepareLastInfo = Array.IndexOf(historyDisplayProperties, nameof(SurveyProductRowItem.FormattedLastQuantity)) != -1;
            _productHistoryConfig.PreparePreviousInfo = Array.IndexOf(historyDisplayProperties, nameof(SurveyProductRowItem.FormattedPreviousQuantity)) != -1;
            _productHistoryConfig.ShouldPrepareStock = true;
            _productHistoryConfig.ShouldPrepareOrders = false;
            _productHistoryConfig.ShouldPrepareSales = false;

            await Task.Run(() =>
            {
                _productsHistory = ProductHistoryInfo.GetByConfig(View.SelectedCustomer.ID, _productHistoryConfig)
                    .ToLookup(x => x.ID, x => x);
            });
        }

        /// <summary>
        /// Refreshes the cascading filter lists starting at fromFilterNo. Example: fromFilterNo 2
        /// leaves level 1 alone and reloads levels 2 and 3. Levels 2 and 3 are skipped when the
        /// view has no descriptor for them. A selected ID not in its new list is replaced by the
        /// list's first item, and the next level is then queried with that value.
        /// </summary>
        private async Task LoadFiltersDataAsync(byte fromFilterNo, bool applyFilter, bool showNotifications = false)
        {
            var filter1Descriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>("Filter1ID");
            var filter2Descriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>("Filter2ID");
            var filter3Descriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>("Filter3ID");
            List<ProductFilterItem> filter1Items = null, filter2Items = null, filter3Items = null;
            // adjust for packagings, products or reunions
            var isPackagings = View.SurveyFilters.HasFlag(SurveyProductFilters.Packagings);
            // Packaging mode lists Package products, otherwise Vandable ones.
            ProductType productType = isPackagings ? ProductType.Package : ProductType.Vandable;
            if (showNotifications)
                (View as IPresentationView).UpdateOverlayView("Loading filters");
            // Notifications are suppressed while the IDs are corrected, so these corrections do
            // not re-enter OnFilterDataChanged.
            _filterData.SuppressChangeNotifications = true;
            await Task.Run(() =>
            {
                // With packagings on, a reunion survey restricts by its pack product expression.
                // Otherwise the survey's product expression applies, where -1 becomes null (no
                // restriction). A shown visit ignores this and queries by the visit.
                int? productExpressionID = null;
                if (_selectedSurvey != null)
                {
                    if (isPackagings && _selectedSurvey.IsReunion)
                    {
                        productExpressionID = _selectedSurvey.PackProductExpressionID;
                    }
                    else
                    {
                        productExpressionID = _selectedSurvey.ProductExpressionID;
                        if (productExpressionID == -1)
                            productExpressionID = null;
                    }
                }

                if (fromFilterNo == 1)
                {
                    filter1Items = View.SurveyVisitInfo != null ? _operationService.ProductManager.GetFilter1Items(View.SurveyVisitInfo)
                        : _operationService.ProductManager.GetFilter1Items(productType, productExpressionID);
                    if (!filter1Items.Any(p => p.ID == _filterData.Filter1ID))
                        _filterData.Filter1ID = filter1Items[0].ID;
                }
                if (filter2Descriptor != null)
                {
                    if (fromFilterNo == 1 || fromFilterNo == 2)
                    {
                        filter2Items = View.SurveyVisitInfo != null ? _operationService.ProductManager.GetFilter2Items(View.SurveyVisitInfo, _filterData.Filter1ID)
                            : _operationService.ProductManager.GetFilter2Items(productType, productExpressionID, _filterData.Filter1ID);
                        if (!filter2Items.Any(item => item.ID == _filterData.Filter2ID))
                            _filterData.Filter2ID = filter2Items[0].ID;
                    }
                }
                if (filter3Descriptor != null)
                {
                    if (fromFilterNo == 1 || fromFilterNo == 2 || fromFilterNo == 3)
                    {
                        filter3Items = View.SurveyVisitInfo != null ? _operationService.ProductManager.GetFilter3Items(View.SurveyVisitInfo, _filterData.Filter1ID, _filterData.Filter2ID)
                            : _operationService.ProductManager.GetFilter3Items(productType, productExpressionID, _filterData.Filter1ID, _filterData.Filter2ID);
                        if (!filter3Items.Any(item => item.ID == _filterData.Filter3ID))
                            _filterData.Filter3ID = filter3Items[0].ID;
                    }
                }
            });
            _filterData.SuppressChangeNotifications = false;
            // Descriptors are updated after the background work, and only for the levels that were
            // reloaded.
            if (filter1Descriptor != null && filter1Items != null)
            {
                filter1Descriptor.DataSource = filter1Items;
                View.UpdateFilterProperties(filter1Descriptor);
            }
            if (filter2Descriptor != null && filter2Items != null)
            {
                filter2Descriptor.DataSource = filter2Items;
                View.UpdateFilterProperties(filter2Descriptor);
            }
            if (filter3Descriptor != null && filter3Items != null)
            {
                filter3Descriptor.DataSource = filter3Items;
                View.UpdateFilterProperties(filter3Descriptor);
            }
            // Products are reloaded only when requested. The initial load passes false and loads
            // details itself.
            if (applyFilter)
            {
                if (showNotifications)
                    (View as IPresentationView).UpdateOverlayView("Loading products");
                await ApplyFilterAsync();
            }
            if (showNotifications)
                await (View as IPresentationView).HideOverlayViewAsync();
        }

        /// <summary>
        /// The previous stock is read from the history row with StockRank 1, and only when previous
        /// info and stock were prepared. The last stock comes from the row with VisitRank 1. Both
        /// stay null when there is no history.
        /// </summary>
        private void SetHistoryQuantities(SurveyProductRowItem productItem)
        {
            decimal? prevStock = null;
            decimal? lastStock = null;

            if (_productsHistory != null)
            {
                var productHistory = _productsHistory[productItem.ID].ToArray();
                if (!productHistory.IsNullOrEmpty())
                {
                    if (_productHistoryConfig.PreparePreviousInfo && _productHistoryConfig.ShouldPrepareStock)
                        prevStock = productHistory.FirstOrDefault(x => x.StockRank == 1)?.Stock;

                    if (_productHistoryConfig.PrepareLastInfo)
                    {
                        var lastOrderInfo = productHistory.FirstOrDefault(x => x.VisitRank == 1);
                        if (lastOrderInfo != null)
                            lastStock = lastOrderInfo.Stock;
                    }
                }
            }

            productItem.SetHistoryQuantities(prevStock, lastStock);
        }

        /// <summary>
        /// Loaded once from the "FillSurveys" configuration and cached until unload.
        /// </summary>
        public IDictionary<string, string> GetProductDisplayProperties()
        {
            return _productDisplayProperties ?? (_productDisplayProperties =
                _operationService.ConfigurationService.GetProductDisplayProperties("FillSurveys"));
        }

        /// <summary>
        /// Returns a group with the product-history action only for products that have history.
        /// Otherwise it returns null.
        /// </summary>
        public NavigationGroup GetRowItemNavigationOptions(SurveyProductRowItem rowItem)
        {
            if (IsProductHistoryAvailable(rowItem.BusinessObject.ID))
            {
                var navGroup = new NavigationGroup("SurveyProductOptions", null);
                navGroup.Items.Add(new NavigationAction(
                    ShowProductHistoryAction,
                    Resources.Operations_ProductHistory,
                    null,
                    "ButtonInfo"
                ));
                return navGroup;
            }

            return null;
        }

        /// <summary>
        /// Only the product-history action is handled. Other action names are ignored.
        /// </summary>
        public async Task PerformActionAsync(NavigationItem action, SurveyProductRowItem rowItem)
        {
            if (action.Name == ShowProductHistoryAction)
                await ShowProductHistory(rowItem.ID);
        }
        #endregion

        /// <summary>
        /// Example: "Question_42" gives Substring(9) "42", which parses to 42. The answer is
        /// formatted for storage and saved for the current visit. Names without the prefix, or that
        /// do not parse, leave -1 or 0, no question matches, and nothing is saved.
        /// </summary>
        private void OnQuestionAnswers_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var questionID = -1;
            if (e.PropertyName.StartsWith("Question_"))
                int.TryParse(e.PropertyName.Substring(9), out questionID);
            var question = _surveyQuestions.FirstOrDefault(p => p.ID == questionID);
            if (question != null)
            {
                var value = _bindValueAnswers.GetPropertyValue(e.PropertyName);
                var dbAnswer = question.FormatValueToDB(value);
                GeneralSurvey.SaveAnswer(ApplicationContext.Current.CurrentVisit.ID, questionID, dbAnswer);
            }
        }
        /// <summary>
        /// Ignores the change when the view lock cannot be taken, which also blocks re-entry during
        /// a reload. A survey change reselects the survey, rebuilds the toolbar and reloads all
        /// filter levels. Filter1 or Filter2 reloads the levels below it. Filter3 only reapplies
        /// the filter. An empty property name reloads everything. The finally block always clears
        /// IsBusy and releases the lock.
        /// </summary>
        private async void OnFilterDataChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!AquireViewLock(true))
                return;
            try
            {
                _filterData.IsBusy = true;
                switch (e.PropertyName)
                {
                    case "SurveyID":
                        _selectedSurvey = _allSurveys.FirstOrDefault(p => p.ID == _filterData.SurveyID);
                        ConfigureProductsToolbar();
                        await LoadFiltersDataAsync(1, true);
                        break;
                    case "Filter1ID":
                        await LoadFiltersDataAsync(2, true);
                        break;
                    case "Filter2ID":
                        await LoadFiltersDataAsync(3, true);
                        break;
                    case "Filter3ID":
                        await ApplyFilterAsync();
                        break;
                    default:
                        if (String.IsNullOrEmpty(e.PropertyName))
                        {
                            await LoadFiltersDataAsync(1, true);
                        }
                        break;
                }
            }
            finally
            {
                _filterData.IsBusy = false;
                ReleaseViewLock();
            }
        }
        #endregion
    }
}
