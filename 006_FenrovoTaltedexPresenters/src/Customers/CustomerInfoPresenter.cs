/*
 * Drives the customer dashboard screen. It fills the view's navigation groups and dashboard tiles,
 * decides which tiles may open, opens the child screen for each tile, and decides whether a visit
 * may be left. Control enters through the lifecycle overrides (ConfigureView, OnLoadDataAsync,
 * OnEndLoadViewDataAsync), then through CanNavigateToAsync followed by NavigateToAsync for each
 * tapped tile, and finally PrepareCloseView when the user leaves. Order, sale and return tiles run
 * a longer chain in PerformOperationAsync: a customer block check, the choice of a pending
 * document to modify, restriction and derogation checks, and then the editing screen. Visit state
 * is shared through ApplicationContext.Current.CurrentVisit, which several paths read without a
 * null test, so those paths expect a visit to be open.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Connectivity;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.AssetManagement;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Orders;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Business.Model.Sales;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Activities;
using Fenrovo.Taltedex.Presenters.AssetManagement;
using Fenrovo.Taltedex.Presenters.Campaigns;
using Fenrovo.Taltedex.Presenters.Configuration;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Offers;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Orders;
using Fenrovo.Taltedex.Presenters.Pictures;
using Fenrovo.Taltedex.Presenters.Prices;
using Fenrovo.Taltedex.Presenters.Products;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using Fenrovo.Taltedex.Presenters.Questionnaires.KPIs;
using Fenrovo.Taltedex.Presenters.Receipts;
using Fenrovo.Taltedex.Presenters.Reports;
using Fenrovo.Taltedex.Presenters.Sales;
using Fenrovo.Taltedex.Presenters.Stocks;
using Fenrovo.Taltedex.Presenters.Surveys;
using Fenrovo.Taltedex.Presenters.Synchronization;
using Fenrovo.Taltedex.Presenters.Targets;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    /// <summary>
    /// Presenter for ICustomerInfoView. The view supplies the selected customer, navigation
    /// context, employee ID and default navigation item, and this class responds to the view's
    /// lifecycle and navigation callbacks.
    /// </summary>
    public class CustomerInfoPresenter : SmartPartContainerPresenter<ICustomerInfoView>
    {
        /// <summary>
        /// Services are injected once through the constructor. The operation service exposes the
        /// order, sale, receipt, stock and document managers used by the checks below, and the
        /// activity service supplies the time and missing-picture checks.
        /// </summary>
        private readonly IOperationService _operationService;
        private readonly IConfigurationService _configurationService;
        private readonly IActivityService _activityService;
        private readonly INetworkService _networkService;

        /// <summary>
        /// Built on the first read of NavigationConfigurator from the view's state at that moment.
        /// OnUnloadData sets it back to null, so a later load builds a fresh one for the customer
        /// selected then.
        /// </summary>
        private NavigationConfigurator _navigationConfigurator;

        /// <summary>
        /// Names of the navigation actions. PerformActionAsync switches on these strings, so an
        /// action whose Name matches none of them does nothing there.
        /// </summary>
        private const string NavigationActionNextVisit = "NextVisit";
        private const string NavigationActionVisitAgenda = "VisitAgenda";
        private const string NavigationActionCorruptDB = "CorruptDB";
        private const string NavigationActionTestSyncTable = "ST";

        /// <summary>
        /// Stores the four services and does no other work; everything else waits for the view
        /// lifecycle to call in.
        /// </summary>
        public CustomerInfoPresenter(IOperationService operationService, IConfigurationService configurationService, IActivityService activityService, INetworkService networkService)
        {
            _operationService = operationService;
            _configurationService = configurationService;
            _activityService = activityService;
            _networkService = networkService;
        }

        /// <summary>
        /// Lazy accessor. Every use in this class goes through it, so the configurator is created
        /// on demand after each unload.
        /// </summary>
        public NavigationConfigurator NavigationConfigurator
        {
            get
            {
                // The customer ID is passed as null when no customer is selected. Whatever the
                // configurator builds stays fixed until OnUnloadData disposes it.
                if (_navigationConfigurator == null)
                    _navigationConfigurator = new NavigationConfigurator(_configurationService, View.NavigationContext, View.SelectedCustomer?.ID);

                return _navigationConfigurator;
            }
        }

        #region ViewPresenter overrides

        public override void ConfigureView()
        {
            // Both actions start hidden. OnLoadDataAsync decides their visibility on every load,
            // once it is known whether a visit is open.
            var navigationActions = new[] {
                new NavigationAction(NavigationActionNextVisit, Resources.NavigationAction_NextVisit, Resources.NavigationAction_NextVisitDescription) { Visible = false},
                new NavigationAction(NavigationActionVisitAgenda, Resources.NavigationAction_VisitAgenda, Resources.NavigationAction_VisitAgendaDescription) { Visible = false},
            };

            View.AddNavigationActions(navigationActions);
        }

        /// <summary>
        /// Runs on every load and again from RebindData. It sets the title from the customer,
        /// rebuilds groups and dashboard, sets action visibility, and refreshes unpaid credit
        /// values.
        /// </summary>
        protected override async Task OnLoadDataAsync()
        {
            View.Title = View.SelectedCustomer.Name;
            // Groups are cleared before being re-added so that a rerun through RebindData does not
            // add a second copy of the configurator's groups.
            View.ClearNavigationGroups(false);
            View.AddNavigationGroups(NavigationConfigurator.NavigationGroups);

            // Runs after the groups are in the view, and the configurator is handed the view
            // itself to set up the dashboard.
            await NavigationConfigurator.ConfigureDashboardAsync(View);

            // Change notifications are suppressed while both visibilities are set and re-enabled
            // afterwards. Example: with a current visit and the PlanNextVisit setting equal to
            // Option, both actions show. With a visit but a different setting value, only the
            // agenda shows. With no visit, neither shows.
            View.SuppressNavigationActionsChangeNotifications = true;
            View.GetNavigationAction(NavigationActionNextVisit).Visible = ApplicationContext.Current.CurrentVisit is null == false &&
                ApplicationContext.Current.GetSetting<PlanNextVisit>(SettingNames.PlanNextVisit) == PlanNextVisit.Option;

            View.GetNavigationAction(NavigationActionVisitAgenda).Visible = ApplicationContext.Current.CurrentVisit is null == false;
            View.SuppressNavigationActionsChangeNotifications = false;

            // Unpaid credit values are refreshed only when the dashboard belongs to the logged-in
            // employee. For another employee's view, the stored values are left as they are.
            if (View.CurrentEmployeeID == ApplicationContext.Current.CurrentEmployeeInfo.ID)
            {
                _operationService.CreditControllerService.UpdateCustomerCreditUnpaidValues(View.SelectedCustomer.ID);
            }
        }

        /// <summary>
        /// Runs after the base end-of-load work. It shows a visit reminder and then, when the
        /// dashboard was opened for a specific tile, jumps straight to that tile.
        /// </summary>
        protected override async Task OnEndLoadViewDataAsync()
        {
            await base.OnEndLoadViewDataAsync();

            // The missing-pictures reminder is only a warning and never stops the load. The same
            // check runs again in PrepareCloseView.
            if (View.NavigationContext == NavigationContext.Visit)
            {
                var validationResult = _activityService.VerifyCustomerMissingPicturesDays();
                if (!string.IsNullOrEmpty(validationResult.Message))
                    await View.ShowWarningAsync(validationResult.Message);
            }

            // A non-empty default item name means the dashboard was opened to go straight to one
            // tile.
            if (!string.IsNullOrEmpty(View.DefaultNavigationItemName))
            {
                // Vai direto na telinha de pedidos ou vendas ou produtos
                var defaultItem = View.GetNavigationItem(View.DefaultNavigationItemName);

                // The dashboard is hidden for every default tile except SalesPotential, so for the
                // others the user sees only the target screen. NavigateToAsync then sets the
                // dashboard's Result to OK when that screen returns.
                if (defaultItem != null && defaultItem.Visible)
                {
                    if (defaultItem.Name != "SalesPotential")
                    {
                        View.Hide();
                    }
                    await TryNavigateToAsync(defaultItem);
                }
                else
                {
                    // An unknown or hidden default item is dropped by clearing the name.
                    // NavigateToAsync and PrepareCloseView then treat this as an ordinary
                    // dashboard, and PrepareCloseView runs its full visit checks.
                    View.DefaultNavigationItemName = string.Empty;
                }
            }
        }

        /// <summary>
        /// Reruns the full load: title, groups, dashboard, action visibility and credit refresh.
        /// Because the method is async void, the caller cannot await it and continues before the
        /// reload ends.
        /// </summary>
        public override async void RebindData()
        {
            await OnLoadDataAsync();
        }

        protected override void OnUnloadData()
        {
            base.OnUnloadData();
            // Disposing and clearing the configurator forces the NavigationConfigurator getter to
            // build a new one on the next load, using the customer and context current at that
            // time.
            DisposeHelper.DisposeAndNullify(ref _navigationConfigurator);
        }

        /// <summary>
        /// Checks run as a chain: base validation, then presentations and merchandising (skipped
        /// for the client flagged by TaltedexClients), then agenda, then minimum pictures. In this
        /// class only PrepareCloseView calls it, and only in the Visit context, which matters
        /// because each step reads CurrentVisit directly.
        /// </summary>
        public override async Task<ValidationResult> ValidateDataAsync()
        {
            // Faz a verificação padrão do presenter
            var result = await base.ValidateDataAsync();

            // Se for Fenrevan, não verifica nada
            // (vé se a presentation é mandatório combinado com getTotalPresentationsWithPicturesOfCustomer=0)
            if (!TaltedexClients.IsFenrevan)
            {
                // Valida se consegue mudar de contexto e se verificarão pendências.
                if (View.GetNavigationItem("Presentations") is not null
                && !ApplicationContext.Current.CurrentVisit.HasPresentations
                && ApplicationContext.Current.GetSetting<bool>(SettingNames.PresentationsAreMandatory, false))
                {
                    // This marks the result invalid even when the base check has already failed,
                    // and replaces its message. The merchandising check below is then skipped
                    // because the result is no longer valid.
                    result.IsValid = false;
                    result.Message = Resources.Customers_MultimediaDocumentsNotPresented;
                }

                // The merchandising validation replaces the result object entirely, so any message
                // from the base check is lost when this step runs.
                if (result.IsValid)
                    result = _operationService.ValidateMerchandisingOperations(ApplicationContext.Current.CurrentVisit);
            }

            // A mandatory agenda counts as missing only when the visit's Agenda is null or empty;
            // a text of spaces passes this test.
            if (result.IsValid && ApplicationContext.Current.GetSetting<bool>(SettingNames.AgendaIsMandatory, false) && string.IsNullOrEmpty(ApplicationContext.Current.CurrentVisit.Agenda))
            {
                result.IsValid = false;
                result.Message = Resources.Visit_MandatoryNote;
            }

            // Se "precisa tirar foto", então validamos se as fotos obrigatórias do dia foram tiradas
            // não se aplica à prospects
            if (result.IsValid && View.GetNavigationItem("TakePictures") is not null && View.SelectedCustomer.IsSynchronized)
            {
                // A setting of zero or below turns the rule off. Example: with 3 required and 2
                // pictures on the visit, the result fails and the message is formatted with 3.
                // With 3 pictures, it passes.
                var minPicturesPerVisit = ApplicationContext.Current.GetSetting<int>(SettingNames.MinPicturesPerVisit);
                if (minPicturesPerVisit > 0 && ApplicationContext.Current.CurrentVisit.Pictures < minPicturesPerVisit)
                {
                    result.IsValid = false;
                    result.Message = string.Format(Resources.Pictures_MinimumMandatoryPictures, minPicturesPerVisit);
                }
            }

            return result;
        }

        /// <summary>
        /// Handles the dashboard's extra actions. Each view is created through GetView inside a
        /// using block, so it is disposed as soon as its display call returns.
        /// </summary>
        public override async Task PerformActionAsync(NavigationAction action)
        {
            switch (action.Name)
            {
                case NavigationActionNextVisit:

                    using (var view = GetView<INextVisitView>())
                    {
                        view.CurrentVisit = ApplicationContext.Current.CurrentVisit;
                        // Opened modally with Save and Cancel. The display result is not read back
                        // here.
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Save | PredefinedButtons.Cancel, PresentationMode.Modal);
                    }
                    break;
                case NavigationActionVisitAgenda:

                    using (var view = GetView<Activities.IAgendaView>())
                    {
                        view.CurrentVisit = ApplicationContext.Current.CurrentVisit;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back | PredefinedButtons.Save, PresentationMode.Modal);
                    }
                    break;
                // The ST action opens the sync-table editor in normal mode, unlike the two modal
                // visit actions above.
                case NavigationActionTestSyncTable:

                    using (var view = GetView<IEditSyncTableView>())
                    {
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.OK | PredefinedButtons.Cancel, PresentationMode.Normal);
                    }
                    break;
                case NavigationActionCorruptDB:

                    // Calls CorruptDB directly, with no confirmation prompt.
                    CorruptDB();
                    break;
            }
        }

        /// <summary>
        /// Decides whether the tapped tile may open and shows the blocking reason as a warning.
        /// Operation tiles must first pass a time check and a merchandising check. Order, sale and
        /// receipt tiles then must pass a limit on unsynchronized documents.
        /// </summary>
        protected override async Task<bool> CanNavigateToAsync(NavigationItem item)
        {
            var canNavigate = true;

            if (NavigationItemNames.IsOperation(item.Name))
            {
                // Verifica a validade da hora
                var result = _activityService.VerifyCurrentTime();

                // An invalid device time blocks every operation tile before any merchandising rule
                // is checked.
                if (!result.IsValid)
                {
                    canNavigate = false;
                    await View.ShowWarningAsync(result.Message);
                }
                else
                {
                    // Se tem apresentações pendentes, só se consegue fazer coleta de dados de produtos
                    var requiredOperations = MerchandisingOperations.Questionnaires | MerchandisingOperations.Surveys;

                    // By default, both questionnaires and surveys must be done before an operation
                    // tile opens. Example: for FillQuestionnaires, when the mandatory
                    // questionnaires are done, only surveys stay required. When they are not done,
                    // nothing is required, so the user can still open the tile that completes
                    // them. For FillSurveys, only questionnaires stay required.
                    if (item.Name == "FillQuestionnaires")
                    {
                        // Se consegue fazer dados de produtos, não verifica isso ...
                        if (_operationService.CheckMerchandisingOperations(ApplicationContext.Current.CurrentVisit, MerchandisingOperations.Questionnaires, MerchandisingImportance.Mandatory).IsValid)
                            requiredOperations &= ~MerchandisingOperations.Questionnaires;
                        else
                            requiredOperations = MerchandisingOperations.None;
                    }
                    else if (item.Name == "FillSurveys")
                    {
                        //... e nem verifica se conseguiu fazer pesquisas.
                        requiredOperations &= ~MerchandisingOperations.Surveys;
                    }

                    // When nothing is required, the time-check result stays in place; it is valid
                    // at this point, so the tile is allowed.
                    if (requiredOperations != MerchandisingOperations.None)
                    {
                        result = _operationService.CheckMerchandisingOperations(ApplicationContext.Current.CurrentVisit, requiredOperations, MerchandisingImportance.Mandatory);
                    }

                    // A failed merchandising check takes priority over the picture rule. The
                    // picture rule only applies to TakePictures when IsOperation classes it as an
                    // operation tile, and it blocks customers who are not yet synchronized.
                    if (!result.IsValid)
                    {
                        canNavigate = false;
                        await View.ShowWarningAsync(result.Message);
                    }
                    else if (item.Name == "TakePictures" && !View.SelectedCustomer.IsSynchronized)
                    {
                        canNavigate = false;
                        await View.ShowWarningAsync(Resources.Customers_NewCustomerTakePicturesWarning);
                    }
                }
            }

            if (canNavigate)
            {
                // Unsynchronized-document limits: a setting of zero or below disables the limit,
                // otherwise reaching it blocks the tile. Example: with MaxUnsyncOrders at 5, five
                // unsynchronized orders block TakeOrder and TakeRetailOrder, while four allow
                // them. Sales and receipts follow the same rule with their own setting and
                // counter.
                if (item.Name == "TakeOrder" || item.Name == "TakeRetailOrder")
                {
                    var maxUnsyncOrders = ApplicationContext.Current.GetSetting<int>(SettingNames.MaxUnsyncOrders);
                    if (maxUnsyncOrders > 0 && maxUnsyncOrders <= _operationService.OrderManager.GetUnsynchronizedOrdersCount())
                    {
                        await View.ShowWarningAsync(Resources.Synchronization_NeedSyncOrders);
                        canNavigate = false;
                    }
                }
                else if (item.Name == "MakeSale")
                {
                    var maxUnsyncSales = ApplicationContext.Current.GetSetting<int>(SettingNames.MaxUnsyncSales);
                    if (maxUnsyncSales > 0 && maxUnsyncSales <= _operationService.SaleManager.GetUnsynchronizedSalesCount())
                    {
                        await View.ShowWarningAsync(Resources.Synchronization_NeedSyncSales);
                        canNavigate = false;
                    }
                }
                else if (item.Name == "MakeReceipt")
                {
                    var maxUnsyncReceipts = ApplicationContext.Current.GetSetting<int>(SettingNames.MaxUnsyncReceipts);
                    if (maxUnsyncReceipts > 0 && maxUnsyncReceipts <= _operationService.ReceiptManager.GetUnsynchronizedReceipsCount())
                    {
                        await View.ShowWarningAsync(Resources.Synchronization_NeedSyncReceipts);
                        canNavigate = false;
                    }
                }
            }

            return canNavigate;
        }

        /// <summary>
        /// Opens the child screen for each tile. Where that screen can change figures shown on
        /// dashboard tiles, the affected tiles are reloaded by name afterwards.
        /// </summary>
        protected override async Task NavigateToAsync(NavigationItem item)
        {
            switch (item.Name)
            {
                case "TakePictures":

                    using (var view = GetView<IPicturesView>())
                    {
                        // Pictures are tied to the current employee, the customer's business
                        // object and today's date, with capture enabled.
                        view.PictureContextInfo = new VisitPictureContextInfo(ApplicationContext.Current.CurrentEmployeeInfo, View.SelectedCustomer.BusinessObject, DateTime.Today)
                        {
                            AllowTakePicture = true
                        };
                        view.Title = item.Text;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                        // Reloads the tile named by the item so that it reflects what was done in
                        // the pictures screen.
                        await View.ReloadDashboardItemsAsync(item.Name);
                    }

                    break;
                case "FillQuestionnaires":

                    using (var view = GetView<IFillQuestionnairesListView>())
                    {
                        view.Title = item.Text;
                        view.SelectedCustomer = View.SelectedCustomer;
                        view.CurrentEmployeeID = View.CurrentEmployeeID;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                    }
                    break;
                case "FillSurveys":

                    using (var view = GetView<IFillSurveysView>())
                    {
                        view.SelectedCustomer = View.SelectedCustomer;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                    }
                    break;

                case "FillProductInfo":

                    using (var view = GetView<IProductsCollectQRView>())
                    {
                        view.SelectedCustomer = View.SelectedCustomer;
                        // Opened for live data entry: editable, not history, and with no
                        // preselected result IDs.
                        view.IsReadOnly = false;
                        view.IsHistory = false;
                        view.ProductInfoResultIDs = null;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                        // Product info collection reloads the TakePictures tile rather than a tile
                        // with its own name.
                        await View.ReloadDashboardItemsAsync("TakePictures");
                    }
                    break;

                case "MakeReceipt":

                    using (var view = GetView<IMakeReceiptView>())
                    {
                        view.SelectedCustomer = View.SelectedCustomer;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back | PredefinedButtons.Custom, PresentationMode.Normal);
                        await View.ReloadDashboardItemsAsync("CreditInfo");
                    }
                    break;
                case "TakeOrder":

                    // Main orders are always allowed here. Example: with ExplicitRetailOrder off
                    // and the user authorized for retail orders, the screen allows Main and
                    // Retail. With ExplicitRetailOrder on, retail orders are only reachable
                    // through TakeRetailOrder.
                    var allowedOperationTypes = OperationTypes.Main;

                    if (!ApplicationContext.Current.GetSetting<bool>(SettingNames.ExplicitRetailOrder, false)
                    && _configurationService.Authorization.CanTakeRetailOrders())
                        allowedOperationTypes |= OperationTypes.Retail;

                    await PerformOperationAsync(View.SelectedCustomer, ApplicationContext.Current.CurrentVisit, Operation.Order, allowedOperationTypes, "TakeOrder");
                    break;
                case "TakeRetailOrder":

                    // Retail-only orders still pass the operation code TakeOrder.
                    await PerformOperationAsync(View.SelectedCustomer, ApplicationContext.Current.CurrentVisit, Operation.Order, OperationTypes.Retail, "TakeOrder");
                    break;
                case "MakeSale":

                    await PerformOperationAsync(View.SelectedCustomer, ApplicationContext.Current.CurrentVisit, Operation.Sale, OperationTypes.Main, "MakeSale");
                    break;
                case "MakeReturn":

                    await PerformOperationAsync(View.SelectedCustomer, ApplicationContext.Current.CurrentVisit, Operation.Return, OperationTypes.Main, "MakeReturn");
                    break;
                case "Presentations":

                    using (var view = GetView<IMultimediaDocumentsView>())
                    {
                        view.Title = item.Text;
                        view.SelectedCustomer = View.SelectedCustomer;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                    }

                    // The flag is set after the screen closes, whatever the user did inside it.
                    // This satisfies the mandatory-presentations rule in ValidateDataAsync.
                    ApplicationContext.Current.CurrentVisit.HasPresentations = true;
                    break;
                case "Offers":

                    using (var view = GetView<IOffersView>())
                    {
                        view.SelectedCustomer = View.SelectedCustomer;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                    }
                    break;
                case "Questionnaires":

                    using (var view = GetView<IQuestionnairesView>())
                    {
                        view.Title = item.Text;
                        view.SelectedCustomer = View.SelectedCustomer;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                    }
                    break;
                case "Surveys":

                    using (var view = GetView<ISurveysView>())
                    {
                        view.SelectedCustomer = View.SelectedCustomer;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                    }
                    break;
                case "ProductInfo":

                    using (var view = GetView<IProductsInfoResultView>())
                    {
                        view.SelectedCustomer = View.SelectedCustomer;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                    }
                    break;
                case "Orders":

                    using (var view = GetView<IOrdersView>())
                    {
                        view.SelectedCustomer = View.SelectedCustomer;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                    }

                    // The orders, sales, returns and receipts lists reload the tiles whose figures
                    // they can change, including stock and credit where relevant.
                    await View.ReloadDashboardItemsAsync("Orders", "Stocks", "CreditInfo");
                    break;
                case "Sales":

                    using (var view = GetView<ISalesView>())
                    {
                        view.SelectedCustomer = View.SelectedCustomer;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                    }

                    await View.ReloadDashboardItemsAsync("Sales", "Stocks", "CreditInfo");
                    break;
                case "Returns":

                    using (var view = GetView<ISalesView>())
                    {
                        view.SelectedCustomer = View.SelectedCustomer;
                        // Returns reuse the sales list with DisplayReturns set.
                        view.DisplayReturns = true;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                    }

                    await View.ReloadDashboardItemsAsync("Returns", "Stocks");
                    break;
                case "Receipts":

                    using (var view = GetView<IReceiptsView>())
                    {
                        view.SelectedCustomer = View.SelectedCustomer;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                    }

                    await View.ReloadDashboardItemsAsync("Receipts", "CreditInfo");
                    break;
                case "UnpaidInvoices":

                    using (var view = GetView<IUnpaidInvoicesView>())
                    {
                        view.SelectedCustomer = View.SelectedCustomer;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                    }
                    break;

                case "DocumentSeries":

                    using (var view = GetView<IDocumentSeriesView>())
                    {
                        // Document series are opened for receipts, with no print layout and
                        // without forcing series activation.
                        view.DocumentType = DocumentType.Receipt;
                        view.PrintLayout = null;
                        view.MandatorySeriesActivation = false;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                    }
                    break;

                case "Promotions":

                    using (var view = GetView<IPromotionsView>())
                    {
                        view.SelectedCustomer = View.SelectedCustomer;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                    }
                    break;
                case "CreditInfo":

                    using (var view = GetView<ICreditInfoView>())
                    {
                        view.SelectedCustomer = View.SelectedCustomer;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                    }
                    break;
                case "Targets":

                    using (var view = GetView<ITargetsView>())
                    {
                        // Targets is the only case that reads the customer ID through a
                        // null-conditional. The other CustomerID and SelectedCustomerID
                        // assignments read SelectedCustomer.ID directly.
                        view.CustomerID = View.SelectedCustomer?.ID;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                    }
                    break;
                case "Stocks":

                    using (var view = GetView<IStocksView>())
                    {
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                    }
                    break;
                case "StockDocuments":

                    using (var view = GetView<IStockDocumentsView>())
                    {
                        // Stock documents of every type are listed with stock operations turned
                        // off.
                        view.StockTypes = StockDocumentTypes.All;
                        view.AllowStockOperations = false;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                    }

                    await View.ReloadDashboardItemsAsync("StockDocuments", "Stocks");
                    break;
                case "Products":

                    using (var view = GetView<IProductsView>())
                    {
                        view.SelectedCustomer = View.SelectedCustomer;
                        view.Title = item.Text;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                    }
                    break;
                case "RealSales":

                    using (var viewRealSales = GetView<IRealSalesView>())
                    {
                        viewRealSales.SelectedCustomerID = View.SelectedCustomer.ID;
                        await View.DisplayPresentationViewAsync(viewRealSales, PredefinedButtons.Back, PresentationMode.Normal);
                    }
                    break;
                case "SalesPotential":

                    // Para efeitos de debug, limpa o conteudo da propriedade DefaultNavigationItemName
                    // Para ser computado o tempo de display do dashboard
                    if (View.DefaultNavigationItemName == "SalesPotential")
                        View.DefaultNavigationItemName = string.Empty;

                    // Because the default name is cleared first, the check at the end of this
                    // method no longer matches. A SalesPotential default therefore leaves the
                    // dashboard open instead of setting Result to OK.
                    using (var view = GetView<ISalesPotentialView>())
                    {
                        view.SelectedCustomer = View.SelectedCustomer;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                    }
                    break;
                case "Packagings":

                    using (var view = GetView<IPackagingsView>())
                    {
                        view.CustomerID = View.SelectedCustomer.ID;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                    }
                    break;
                case "CustomerRanks":

                    using (var view = GetView<ICustomerRanksView>())
                    {
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                    }
                    break;
                case "KPIsVisitSummary":

                    using (var view = GetView<IVisitSummaryView>())
                    {
                        view.CustomerID = View.SelectedCustomer.ID;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                    }
                    break;
                case "KPIs":

                    using (var view = GetView<IKPIsView>())
                    {
                        view.CustomerID = View.SelectedCustomer.ID;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                    }
                    break;
                case "Campaigns":

                    using (var view = GetView<ICampaignsView>())
                    {
                        view.Title = item.Text;
                        view.CustomerID = View.SelectedCustomer.ID;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                    }
                    break;
                case "Assets":

                    using (var view = GetView<IFridgesView>())
                    {
                        view.SelectedCustomer = View.SelectedCustomer;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                    }
                    break;
                case "AssetRequests":

                    using (var view = GetView<IAssetRequestsView>())
                    {
                        view.SelectedCustomer = View.SelectedCustomer;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                    }
                    break;
                case "AssetInventory":

                    using (var view = GetView<IMakeNewAssetInventoryView>())
                    {
                        view.SelectedCustomer = View.SelectedCustomer;
                        // Editing is only allowed inside a visit. When a visit is open and has a
                        // current inventory, that inventory is passed to the presenter through
                        // SetDatasource; otherwise nothing is passed.
                        view.AllowEdit = View.NavigationContext == NavigationContext.Visit;
                        var datasource = ApplicationContext.Current.CurrentVisit is object ? AssetInventory.GetCurrentByVisit(ApplicationContext.Current.CurrentVisit.ID) : null;
                        if (datasource is object)
                        {
                            ((MakeNewAssetInventoryPresenter)view.Presenter).SetDatasource(datasource);
                        }
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back | PredefinedButtons.OK, PresentationMode.Normal);
                    }
                    break;
                case "AssetInventories":

                    using (var view = GetView<IAssetInventoriesView>())
                    {
                        view.SelectedCustomer = View.SelectedCustomer;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                    }
                    break;
                case "AssetSurvey":

                    using (var view = GetView<IMakeNewAssetSurveyView>())
                    {
                        view.SelectedCustomer = View.SelectedCustomer;
                        view.AllowEdit = View.NavigationContext == NavigationContext.Visit;
                        // Follows the same pattern as AssetInventory, using the visit's current
                        // asset survey.
                        var datasource = ApplicationContext.Current.CurrentVisit is object ? Business.Model.AssetManagement.AssetSurvey.GetCurrentByVisit(ApplicationContext.Current.CurrentVisit.ID) : null;
                        if (datasource is object)
                        {
                            ((MakeNewAssetSurveyPresenter)view.Presenter).SetDatasource(datasource);
                        }
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back | PredefinedButtons.OK, PresentationMode.Normal);
                    }
                    break;
                case "AssetSurveys":

                    using (var view = GetView<IAssetSurveysView>())
                    {
                        view.SelectedCustomer = View.SelectedCustomer;
                        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back, PresentationMode.Normal);
                    }
                    break;
                default:

                    // Any item name without a case only shows its text as an information message.
                    await View.ShowInfoAsync(item.Text);
                    break;
            }

            // Verifica se consegue fechar a tela e volta ao menu
            if (!string.IsNullOrEmpty(View.DefaultNavigationItemName) && View.DefaultNavigationItemName == item.Name)
            {
                // Applies only when the tapped item is the default item the dashboard was opened
                // for. Tiles opened normally leave Result untouched.
                View.Result = ViewResult.OK;
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Decides whether the dashboard may close: it returns OK to allow closing and None to keep
        /// the dashboard open. A view lock is taken first, and if it cannot be acquired the call
        /// returns None at once. Every later path releases the lock in the finally block.
        /// </summary>
        public async Task<ViewResult> PrepareCloseView()
        {
            if (!AquireViewLock(true))
                return ViewResult.None;

            try
            {
                // Outside a visit, or when opened for a default tile, no visit checks run and
                // closing is allowed.
                if (View.NavigationContext != NavigationContext.Visit || !string.IsNullOrEmpty(View.DefaultNavigationItemName))
                    return ViewResult.OK;

                // A failing validation keeps the dashboard open. The warning appears only when the
                // result carries a message.
                var result = await ValidateDataAsync();
                if (!result.IsValid)
                {
                    if (!string.IsNullOrEmpty(result.Message))
                        await View.ShowWarningAsync(result.Message);

                    return ViewResult.None;
                }

                // Unlike validation, the missing-pictures check only warns and never keeps the
                // dashboard open.
                result = _activityService.VerifyCustomerMissingPicturesDays();
                if (!string.IsNullOrEmpty(result.Message))
                    await View.ShowWarningAsync(result.Message);

                var kpisVisitSummary = View.GetNavigationItem("KPIsVisitSummary");
                // The visit summary is shown once before leaving, only when its tile is visible
                // and HasNavigatedTo reports it as not yet visited.
                if (kpisVisitSummary is object && kpisVisitSummary.Visible && !HasNavigatedTo(kpisVisitSummary.Name))
                {
                    await TryNavigateToAsync(kpisVisitSummary);
                }

                // confirm is reused with an inverted meaning: after the question, it is true when
                // the user answered No, meaning stay. Example: with the setting on, answering No
                // returns None. Answering Yes, or having the setting off, continues.
                var confirm = LocalSettings.Instance.UseExitVisitConfirmation;

                if (confirm)
                    confirm = await View.ShowYesNoQuestionAsync(Resources.Customers_ConfirmExitVisit) == ViewResult.No;

                if (confirm)
                    return ViewResult.None;

                // Reason selection is skipped for prospects, and their visit's ReasonID is left
                // unchanged.
                if (!View.SelectedCustomer.BusinessObject.IsProspect)
                {
                    var reasonTypes = _operationService.FindReasonTypes(ApplicationContext.Current.CurrentVisit.ID);
                    // When the service reports reason types, the reasons list opens with the
                    // visit's current reason preselected. OK stores the first selected reason's
                    // ID, or null if nothing is selected; Cancel keeps the dashboard open. When
                    // there are no reason types, any stored reason is cleared.
                    if (reasonTypes != ReasonTypes.None)
                    {
                        using (var view = GetView<IReasonsView>())
                        {
                            view.ReasonTypes = reasonTypes;
                            view.SelectedReasonID = ApplicationContext.Current.CurrentVisit.ReasonID;

                            if (await View.DisplayPresentationViewAsync(view, PredefinedButtons.OK | PredefinedButtons.Cancel, PresentationMode.Modal) == ViewResult.OK)
                            {
                                var reasonItem = view.GetSelectedItems()?.FirstOrDefault() as ReasonInfoRowItem;
                                ApplicationContext.Current.CurrentVisit.ReasonID = reasonItem?.ID;
                            }
                            else
                            {
                                return ViewResult.None;
                            }
                        }
                    }
                    else
                    {
                        ApplicationContext.Current.CurrentVisit.ReasonID = null;
                    }
                }

                return ViewResult.OK;
            }
            finally
            {
                ReleaseViewLock();
            }
        }

        #endregion

        #region Auxiliary methods

        /// <summary>
        /// Runs the order, sale or return flow for the customer in this order: check the customer's
        /// block status, offer to modify a pending document, check that the document can be
        /// modified, compute restrictions, then ask CanTakeOrderAsync or CanMakeSaleAsync before
        /// opening the editing screen. headerID stays null for a new document and holds the pending
        /// document's header ID when one is chosen.
        /// </summary>
        private async Task PerformOperationAsync(CustomerRowItem customerItem, Visit visit, Operation operation, OperationTypes allowedOperationTypes, string operationCode)
        {
            // Enquanto o overlay está exibido, usuário não pode ...
            // Navegar: não faz efeito.
            // Sair da tela: fica parado, então podemos liberar o ExecutionWatcher
            new ExecutionWatcher(Log);

            View.UpdateOverlayView(Resources.CommonTexts_PleaseWait);
            if (await VerifyCustomerStatus(customerItem.BusinessObject, visit, operation, allowedOperationTypes.HasFlag(OperationTypes.Main)))
            {
                int? headerID = null;
                bool isReturn = operation == Operation.Return;
                // Pending documents are counted only for this visit, operation and set of allowed
                // types.
                int pendingCount = _operationService.DocumentManager.GetPendingDocumentsCount(visit.ID, operation, allowedOperationTypes);

                if (pendingCount > 0)
                {
                    // Há pedidos/vendas/devoluções pendentes para serem alterados
                    await View.HideOverlayViewAsync();
                    // The overlay is hidden while the user answers. Orders go through the order
                    // chooser with the allowed types; sales and returns go through the sale
                    // chooser with the return flag.
                    headerID = operation == Operation.Order ? await ChooseOrderToModifyAsync(customerItem, visit, allowedOperationTypes, pendingCount) : await ChooseSaleToModifyAsync(customerItem, visit, pendingCount, isReturn);
                }

                View.UpdateOverlayView(Resources.CommonTexts_PleaseWait);

                // valueThatAffectsCredit stays 0 for a new document. For a modified document, it
                // is the existing header's credit-affecting value, passed to CanPerformOperation
                // together with the header ID.
                decimal valueThatAffectsCredit = 0;
                if (headerID.HasValue)
                {
                    var validationResult = operation == Operation.Order ? CanModifyOrder(headerID.Value, out valueThatAffectsCredit) : CanModifySale(headerID.Value, operation == Operation.Return, out valueThatAffectsCredit);
                    if (!validationResult.IsValid)
                    {
                        await View.ShowWarningAsync(validationResult.Message);
                        return;
                    }
                }

                // Restrictions are computed once here. The same object is passed to the check
                // method and then to the editing screen, and CanTakeOrderAsync may change its
                // exception mask and derogation fields in between.
                View.UpdateOverlayView(Resources.Operations_CheckingRestrictions);
                var restrictions = _operationService.CanPerformOperation(operation, allowedOperationTypes, visit.ID, headerID, customerItem.BusinessObject, valueThatAffectsCredit);
                // Orders use the derogation-aware check with the customer; sales and returns only
                // need the restrictions.
                if (await (operation == Operation.Order ? CanTakeOrderAsync(customerItem.BusinessObject, restrictions) : CanMakeSaleAsync(restrictions)))
                {
                    // Faz a coleta de Lixo antes de Tirar Pedido / Tirar Venda, para Liberar memória do Device e Melhorar a Performance do Aplicativo
                    Device.Current.ReclaimMemory(true);
                    // Orders get the allowed types and the operation code. MakeSaleAsync works out
                    // return mode from the operation code and always uses Main types.
                    if (operation == Operation.Order)
                    {
                        await TakeOrderAsync(customerItem, headerID, operationCode, allowedOperationTypes, restrictions);
                    }
                    else
                    {
                        await MakeSaleAsync(customerItem, headerID, operationCode, restrictions);
                    }
                }
                else
                {
                    await View.HideOverlayViewAsync();
                }
            }
        }

        /// <summary>
        /// Returns true when the operation may go ahead despite the block status; a customer who is
        /// not blocked always passes. For a blocked customer, the block's exception mask is
        /// trimmed, a warning or question is shown, and the result comes from the user's answer or
        /// from an existing derogation.
        /// </summary>
        private async Task<bool> VerifyCustomerStatus(Customer customer, Visit visit, Operation operation, bool main)
        {
            bool ignoreTotalCreditLimit = false;

            // Verifica se cliente está bloqueado
            if (customer.IsBlockedForOperation())
            {
                View.UpdateOverlayView(Resources.Operations_CheckCustomerStatus);

                string blockedMessage = null;
                string derogationQuestionMessage = null;
                bool askQuestion = false;

                // The CreditLimit bit is dropped for returns and, when retail orders are explicit,
                // for non-main orders. Because && binds tighter than ||, the setting only matters
                // for orders. If nothing remains in the mask, the customer is treated as not
                // blocked.
                var blockedExceptionsMask = customer.GetIsBlockedExceptions();

                // Se a ordem é normal ou devolução, ou a ordem não é normal mas o cliente já tem uma normal pendente, valida a Exceção de Limite de Crédito Total
                if ((operation == Operation.Order && !main && ApplicationContext.Current.GetSetting<bool>(SettingNames.ExplicitRetailOrder, false) || operation == Operation.Return))
                    blockedExceptionsMask &= ~(OperationExceptionsMask.CreditLimit);

                // Se a única exceção é ReturnDays (não merece derrogação) ou MinSales (vai derivar em exceção para Credit/Stock maior), ou ignora exceção de crédito total, segue o fluxo normal
                if (blockedExceptionsMask == OperationExceptionsMask.None)
                    return true;

                switch (operation)
                {
                    case Operation.Order:

                        if (blockedExceptionsMask.HasFlag(OperationExceptionsMask.CreditLimit))
                            blockedMessage = Resources.Operations_CustomerExtendedBlockedForOrder;
                        else
                            blockedMessage = Resources.Operations_CustomerBlockedForOrder;

                        // Valida se pode derogar, e flega ignoreTotalCreditLimit
                        derogationQuestionMessage = null;
                        // When the order may be derogated, an existing derogation that is not
                        // rejected clears the message and sets ignoreTotalCreditLimit, so the
                        // method returns true with no prompt. A missing or rejected derogation
                        // adds the derogation question. Without derogation rights, full lock mode
                        // adds the lock question instead.
                        if (_operationService.CanDerogateOrder(customer))
                        {
                            View.UpdateOverlayView(Resources.Orders_CheckingDerogation);
                            var lastDerogation = await _operationService.GetLastDerogationAsync(customer.ID, visit.ID);
                            if (lastDerogation is null || lastDerogation.DerogationStatus == DerogationStatus.Rejected)
                                derogationQuestionMessage = Resources.Operations_OrderDerogationQuestion;
                            else
                            {
                                blockedMessage = null;
                                ignoreTotalCreditLimit = true;
                            }
                        }
                        else if (ApplicationContext.Current.GetSetting<bool>(SettingNames.OrderInFullLockMode, false))
                            derogationQuestionMessage = Resources.Operations_OrderInFullLockQuestion;

                        if (!string.IsNullOrEmpty(derogationQuestionMessage))
                        {
                            blockedMessage += Environment.NewLine + derogationQuestionMessage;
                            // Sempre pergunta, mesmo quando é full lock, assim gera solicitação da derrogação
                            askQuestion = true;
                        }

                        break;

                    case Operation.Sale:

                        if (blockedExceptionsMask.HasFlag(OperationExceptionsMask.CreditLimit))
                            blockedMessage = Resources.Operations_CustomerExtendedBlockedForSale;
                        else
                            blockedMessage = Resources.Operations_CustomerBlockedForSale;

                        break;
                    case Operation.Return:

                        blockedMessage = Resources.Operations_CustomerBlockedForReturn;
                        break;
                }

                // With a question, Yes returns true and No falls through to return
                // ignoreTotalCreditLimit, which is false on every path that asks. Without a
                // question, the warning is shown and the method returns false: for sales, for
                // returns, and for orders with no derogation route. An operation value outside the
                // three cases gets no message and returns false.
                if (!string.IsNullOrEmpty(blockedMessage))
                {
                    // Mensagem sempre, caso haja.
                    // Pergunta se for derrogável e primeira tentativa, ou mensagem em qualquer outra situação
                    if (askQuestion)
                    {
                        if (await View.ShowYesNoQuestionAsync(blockedMessage) == ViewResult.Yes)
                            return true;
                    }
                    else
                        await View.ShowWarningAsync(blockedMessage);
                }

                return ignoreTotalCreditLimit;
            }

            return true;
        }

        /// <summary>
        /// Returns the header ID of the pending order to modify, or null for a new order when the
        /// user declines or selects nothing. With one pending order, the last pending one is used
        /// directly. With several, the orders list opens in single selection, hiding synchronized
        /// orders, limited to the allowed main and retail types, and excluding orders related to
        /// derogations. Example: a pendingCount of 3 formats the plural question with 3.
        /// </summary>
        private async Task<int?> ChooseOrderToModifyAsync(CustomerRowItem customerItem, Visit visit, OperationTypes allowedOperationTypes, int pendingCount)
        {
            int? headerID = null;
            if (pendingCount > 0)
            {
                var message = pendingCount == 1 ? Resources.Operations_ModifyPendingOrder : string.Format(Resources.Operations_ModifyPendingOrders, pendingCount);
                if (await View.ShowYesNoQuestionAsync(message) == ViewResult.Yes)
                {
                    if (pendingCount == 1)
                    {
                        headerID = _operationService.OrderManager.GetLastPendingOrderID(visit.ID, allowedOperationTypes);
                    }
                    else
                    {
                        using (var view = GetView<IOrdersView>())
                        {
                            // Inicializa seleção
                            view.SelectedCustomer = customerItem;
                            view.SelectionMode = SelectionMode.Single;
                            view.ShowDocumentsCategories = false;
                            view.ShowSynchronizedOrders = false;
                            view.ShowOnlyUnconfirmedOrders = false;
                            view.ShowMainOrders = allowedOperationTypes.HasFlag(OperationTypes.Main);
                            view.ShowRetailOrders = allowedOperationTypes.HasFlag(OperationTypes.Retail);
                            view.ExcludeDerogationRelatedOrders = true;

                            if (await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back | PredefinedButtons.OK, PresentationMode.Normal) == ViewResult.OK)
                            {
                                if (view.GetSelectedItems()?.FirstOrDefault() is OrderRowItem orderItem)
                                {
                                    headerID = orderItem.BusinessObject.UHeaderID;
                                }
                            }
                        }
                    }
                }
            }

            return headerID;
        }

        /// <summary>
        /// Returns a valid result unless the order cannot be modified, and sets
        /// valueThatAffectsCredit from its header. An unknown-context description blocks the change
        /// and leaves the value at 0. Otherwise, the change is blocked when the local setting hides
        /// products without stock, total-stock hiding is off, and the header holds products without
        /// stock. The credit value is still read in that blocked case.
        /// </summary>
        private ValidationResult CanModifyOrder(int headerID, out decimal valueThatAffectsCredit)
        {
            valueThatAffectsCredit = 0;
            var result = new ValidationResult(true);

            var item = new OrderRowItem(Order.GetUnfinishedByID(headerID));
            var unknownContextMessage = item.GetUnknownContextDescription();
            if (!string.IsNullOrEmpty(unknownContextMessage))
            {
                result.IsValid = false;
                result.Message = string.Format(Resources.Operations_CannotModifyUnknownOrder, unknownContextMessage);
            }
            else
            {
                var uHeader = UHeader.GetByID(headerID);
                if (LocalSettings.Instance.HideProductsWithoutStock && !ApplicationContext.Current.GetSetting<bool>(SettingNames.HideProductsBasedOnTotalStock, false) && uHeader.ProductsWithoutStock)
                {
                    result.IsValid = false;
                    result.Message = string.Format(Resources.Operations_CannotModifyOrder_ProductsWithoutStock, Resources.Settings_HideProductsWithoutStock);
                }

                valueThatAffectsCredit = uHeader.GetValueThatAffectsCredit();
            }

            return result;
        }

        /// <summary>
        /// Sale and return counterpart of CanModifyOrder. An unknown context blocks with a sale or
        /// return message, and a return whose employee product stock cannot be restored is blocked.
        /// Only the last branch reads the credit value, so it stays 0 on every failure.
        /// </summary>
        private ValidationResult CanModifySale(int headerID, bool isReturn, out decimal valueThatAffectsCredit)
        {
            valueThatAffectsCredit = 0;
            var result = new ValidationResult(true);

            var item = new SaleRowItem(Sale.GetUnfinishedByID(headerID));
            var unknownContextMessage = item.GetUnknownContextDescription();
            if (!string.IsNullOrEmpty(unknownContextMessage))
            {
                result.IsValid = false;
                result.Message = string.Format(isReturn ? Resources.Operations_CannotModifyUnknownReturn : Resources.Operations_CannotModifyUnknownSale, unknownContextMessage);
            }
            else if (isReturn && !_operationService.StockManager.CanRestoreEmployeeProductsStock(headerID))
            {
                result.IsValid = false;
                result.Message = Resources.Operations_CannotModifyIncompleteReturn;
            }
            else
            {
                var uHeader = UHeader.GetByID(headerID);
                valueThatAffectsCredit = uHeader.GetValueThatAffectsCredit();
            }

            return result;
        }

        /// <summary>
        /// Same flow as ChooseOrderToModifyAsync, for sales or returns. The question uses return or
        /// sale wording in singular or plural form. One pending document is taken directly; several
        /// open the sales list showing only pending documents of the requested kind.
        /// </summary>
        private async Task<int?> ChooseSaleToModifyAsync(CustomerRowItem customerItem, Visit visit, int pendingCount, bool isReturn)
        {
            int? headerID = null;
            if (pendingCount > 0)
            {
                var defaultMessage = pendingCount == 1 ? (isReturn ? Resources.Operations_ModifyPendingReturn : Resources.Operations_ModifyPendingSale) : string.Format(isReturn ? Resources.Operations_ModifyPendingReturns : Resources.Operations_ModifyPendingSales, pendingCount);

                if (await View.ShowYesNoQuestionAsync(defaultMessage) == ViewResult.Yes)
                {
                    if (pendingCount == 1)
                    {
                        headerID = _operationService.SaleManager.GetLastPendingSaleID(visit.ID, isReturn);
                    }
                    else
                    {
                        using (var view = GetView<ISalesView>())
                        {
                            view.SelectedCustomer = customerItem;
                            view.SelectionMode = SelectionMode.Single;
                            view.ShowDocumentsCategories = false;
                            view.ShowOnlyPendingSales = true;
                            view.DisplayReturns = isReturn;

                            if (await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back | PredefinedButtons.OK, PresentationMode.Normal) == ViewResult.OK)
                            {
                                if (view.GetSelectedItems()?.FirstOrDefault() is SaleRowItem saleItem)
                                    headerID = saleItem.BusinessObject.UHeaderID;
                            }
                        }
                    }
                }
            }

            return headerID;
        }

        /// <summary>
        /// Decides whether order entry may start, in two stages. First the restriction message is
        /// shown, with a question when a derogation or full lock applies. Then, when a derogation
        /// is possible, the derogation request flow runs. It may change restrictions in place:
        /// clearing the credit-limit exception, dropping the derogation, or setting
        /// CurrentDerogationID or the edited derogation.
        /// </summary>
        private async Task<bool> CanTakeOrderAsync(Customer customer, OperationValidationResult restrictions)
        {
            if (!restrictions.IsValid)
            {
                // Invalid restrictions stop the order at once, with a warning titled with the
                // locking text.
                await View.ShowWarningAsync(restrictions.Message, Resources.CommonTexts_Locking);
                return false;
            }

            Derogation lastDerogation = null;
            // A derogation object on the restrictions marks that a derogation is possible. Only
            // then is the last derogation for this customer and visit fetched.
            var canDerogateOrder = restrictions.Derogation is object;

            if (canDerogateOrder)
                lastDerogation = await _operationService.GetLastDerogationAsync(customer.ID, ApplicationContext.Current.CurrentVisit.ID);

            // Blocked customers were already prompted in VerifyCustomerStatus, so only customers
            // who are not blocked are asked here. The message is chosen as follows: a missing or
            // rejected derogation adds the derogation question; a pending or accepted one
            // suppresses the prompt; without derogation, full lock mode adds the lock question;
            // otherwise the bare restriction message is asked.
            if (!customer.IsBlockedForOperation() && restrictions.ExceptionsMask != OperationExceptionsMask.None)
            {
                string message = restrictions.Message;
                if (canDerogateOrder)
                {
                    if (lastDerogation is null || lastDerogation.DerogationStatus == DerogationStatus.Rejected)
                    {
                        message = restrictions.Message + Environment.NewLine + Resources.Operations_OrderDerogationQuestion;
                    }
                    else
                    {
                        message = null;
                    }
                }
                else if (ApplicationContext.Current.GetSetting<bool>(SettingNames.OrderInFullLockMode, false))
                {
                    message = restrictions.Message + Environment.NewLine + Resources.Operations_OrderInFullLockQuestion;
                }

                if (!string.IsNullOrEmpty(message))
                {
                    // Answering No lets the order go ahead only when credit limit is the only
                    // exception. In that case the mask is cleared, the derogation's credit-limit
                    // exception is removed, and the order starts without a derogation step. Any
                    // other mix of exceptions ends the flow with false. Yes continues to the
                    // derogation stage.
                    if (await View.ShowYesNoQuestionAsync(message) == ViewResult.No)
                    {
                        if (restrictions.ExceptionsMask == OperationExceptionsMask.CreditLimit)
                        {
                            restrictions.ExceptionsMask = OperationExceptionsMask.None;
                            restrictions.Derogation?.ClearCreditLimitException();
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }
            else if (!customer.IsBlockedForOperation() && !string.IsNullOrEmpty(restrictions.Message))
            {
                // Se o cliente não está bloqueado, mas pelo motivo atual as vendas/ordens não estão autorizadas,
                // exibe o alerta e prossegue, a menos que concordando em realizar derrogação (mesmo com o sistema na configuração
                // sem derrogação, o bloqueio acontece aqui - setting derogation at disable => 
                // CanMakeOrder<-CanDerogateOrder<-AllowDerogation),
                await View.ShowWarningAsync(restrictions.Message);
            }

            if (canDerogateOrder)
            {
                // allowedPending tells whether another pending derogation may still be raised.
                // When it is false and there is no previous derogation, or the previous one is
                // still pending, the user is shown the MaxDerogations limit and the order stops.
                var derogationMode = ApplicationContext.Current.GetSetting<OrderDerogationMode>(SettingNames.OrderDerogation);
                var allowedPending = await _operationService.PendingDerogationsAllowed(customer.ID, ApplicationContext.Current.CurrentVisit.ID);

                if (lastDerogation is null && !allowedPending)
                {
                    await View.ShowWarningAsync(string.Format(Resources.Operations_DerogationRequestInPending, ApplicationContext.Current.GetSetting<int>(SettingNames.MaxDerogations)));
                    return false;
                }

                if (lastDerogation is object)
                {
                    if (lastDerogation.DerogationStatus == DerogationStatus.Pending && !allowedPending)
                    {
                        await View.ShowWarningAsync(string.Format(Resources.Operations_DerogationRequestInPending, ApplicationContext.Current.GetSetting<int>(SettingNames.MaxDerogations)));
                        return false;
                    }

                    // Feedback on the last derogation is shown read-only first. When that
                    // derogation was rejected, or the mode is After, a short delay follows before
                    // any further dialog.
                    if (!string.IsNullOrEmpty(lastDerogation.Feedback))
                    {
                        using (var derogationView = GetView<IEditDerogationView>())
                        {
                            derogationView.AllowUpdate = false;
                            derogationView.Derogation = lastDerogation;
                            await View.HideOverlayViewAsync();
                            await View.DisplayPresentationViewAsync(derogationView, PredefinedButtons.Back, PresentationMode.Modal);
                        }

                        if ((lastDerogation.DerogationStatus == DerogationStatus.Rejected) || (derogationMode == OrderDerogationMode.After))
                        {
                            // Dá tempo para exibição da mensagem
                            await Task.Delay(250);
                        }
                    }

                    // In Before mode, an accepted derogation, or a pending one while more are
                    // allowed, lets the order start under it. The new derogation is dropped and
                    // the existing one's ID is recorded as CurrentDerogationID.
                    if ((lastDerogation.DerogationStatus == DerogationStatus.Accepted) || ((lastDerogation.DerogationStatus == DerogationStatus.Pending) && allowedPending))
                    {
                        if (derogationMode == OrderDerogationMode.Before)
                        {
                            restrictions.Derogation = null;
                            restrictions.CurrentDerogationID = lastDerogation.ID;
                            return true;
                        }
                    }
                }

                // If the proposed derogation still carries exceptions, the editable form opens.
                // The order then starts only in After mode after a Yes save, using the edited
                // derogation. A cancel, or any save in Before mode, returns false. With no
                // exceptions left, the order starts.
                if (restrictions.Derogation.ExceptionsMask != OperationExceptionsMask.None)
                {
                    using (var derogationView = GetView<IEditDerogationView>())
                    {
                        derogationView.AllowUpdate = true;
                        derogationView.Derogation = restrictions.Derogation;
                        await View.HideOverlayViewAsync();
                        await View.DisplayPresentationViewAsync(derogationView, PredefinedButtons.Save | PredefinedButtons.Cancel, PresentationMode.Modal);

                        if (derogationView.SavingResult == ViewResult.Yes && derogationMode == OrderDerogationMode.After)
                        {
                            restrictions.Derogation = ((EditDerogationPresenter)derogationView.Presenter).EditedDerogation;
                            return true;
                        }

                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Any restriction message is shown as a warning whether or not the sale is allowed. The
        /// result is just restrictions.IsValid.
        /// </summary>
        private async Task<bool> CanMakeSaleAsync(OperationValidationResult restrictions)
        {
            if (!string.IsNullOrEmpty(restrictions.Message))
            {
                await View.ShowWarningAsync(restrictions.Message);
            }

            return restrictions.IsValid;
        }

        /// <summary>
        /// Opens the order entry screen with the chosen header, operation code, allowed types and
        /// the restrictions prepared by CanTakeOrderAsync.
        /// </summary>
        private async Task TakeOrderAsync(CustomerRowItem customerItem, int? headerID, string operationCode, OperationTypes allowedOperationTypes, OperationValidationResult restrictions)
        {
            // With the online stock setting on, depot stock is refreshed before the order screen
            // opens. A failed refresh only informs the user and never stops the order.
            if (ApplicationContext.Current.GetSetting<bool>(SettingNames.OnlineStockUpdateOnOrder, false))
            {
                await UpdateStockAsync();
            }

            using (var view = GetView<ITakeOrderView>())
            {
                view.SelectedCustomer = customerItem;
                view.HeaderID = headerID;
                view.OperationCode = operationCode;
                view.AllowedOperationTypes = allowedOperationTypes;
                view.Restrictions = restrictions;

                await View.HideOverlayViewAsync();
                await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back | PredefinedButtons.OK, PresentationMode.Normal);
                // After the order screen closes, the tiles it can affect are reloaded.
                await View.ReloadDashboardItemsAsync("Orders", "Stocks", "CreditInfo");
            }
        }

        /// <summary>
        /// Skips the refresh when no internet connection is reachable. Example: a count of 4 shows
        /// the changed-products message, with the count formatted by Utilities.FormatCount from the
        /// singular and plural product words. A count of 0 shows the no-changes message, and a
        /// negative count shows nothing. A timeout and any other exception each hide the overlay
        /// and show their own information message.
        /// </summary>
        private async Task UpdateStockAsync()
        {
            if (_networkService.InternetConnectionStatus() == NetworkStatus.NotReachable) return;

            try
            {
                View.UpdateOverlayView(Resources.Orders_OnlineStockUpdating);
                int updatedCount = await _operationService.UpdateDepotStocks(ApplicationContext.Current.CurrentEmployeeInfo.ID);
                await View.HideOverlayViewAsync();

                if (updatedCount > 0)
                {
                    var message = string.Format(Resources.Orders_OnlineStockProductChanges, Utilities.FormatCount(updatedCount, Resources.CommonTexts_Product, Resources.CommonTexts_ProductPlural));
                    await View.ShowInfoAsync(message);
                }
                else if (updatedCount == 0)
                {
                    await View.ShowInfoAsync(Resources.Orders_OnlineStockNoChanges);
                }
            }
            catch (TimeoutException)
            {
                await View.HideOverlayViewAsync();
                await View.ShowInfoAsync(Resources.Orders_OnlineStockTimout);
            }
            catch (Exception)
            {
                await View.HideOverlayViewAsync();
                await View.ShowInfoAsync(Resources.Orders_OnlineStockError);
            }
        }

        /// <summary>
        /// Opens the sale or return entry screen, first offering pending unloading notes for sales.
        /// </summary>
        private async Task MakeSaleAsync(CustomerRowItem customerItem, int? headerID, string operationCode, OperationValidationResult restrictions)
        {
            // Return mode comes only from the operation code, so the return flow must pass
            // MakeReturn.
            var isReturn = operationCode == "MakeReturn";
            if (!isReturn)
            {
                // For sales, available stock notes trigger a question. Yes opens the unloading
                // notes before the sale screen; No, or having no notes, goes straight on. Returns
                // skip this step.
                var stockNotesAvailable = _operationService.StockManager.GetAvailableStockNotesCount() > 0;
                if (stockNotesAvailable)
                    stockNotesAvailable = await View.ShowYesNoQuestionAsync(Resources.Operations_PendingStockNotesConfirmation) == ViewResult.Yes;

                if (stockNotesAvailable)
                {
                    using (var stockDocumentsView = GetView<IStockDocumentsView>())
                    {
                        stockDocumentsView.StockTypes = StockDocumentTypes.UnloadingNote;
                        stockDocumentsView.AllowStockOperations = false;

                        await View.HideOverlayViewAsync();
                        await View.DisplayPresentationViewAsync(stockDocumentsView, PredefinedButtons.Back, PresentationMode.Normal);
                    }
                }
            }

            using (var view = GetView<IMakeSaleView>())
            {
                view.SelectedCustomer = customerItem;
                view.HeaderID = headerID;
                view.OperationCode = operationCode;
                view.IsReturn = isReturn;
                // Sales and returns always run with Main operation types.
                view.AllowedOperationTypes = OperationTypes.Main;
                view.Restrictions = restrictions;

                await View.HideOverlayViewAsync();
                await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back | PredefinedButtons.OK, PresentationMode.Normal);
                // After the sale screen closes, the sales, returns, stock and credit tiles are
                // reloaded.
                await View.ReloadDashboardItemsAsync("Sales", "Returns", "Stocks", "CreditInfo");
            }
        }

        #endregion

        #region Validations

        /// <summary>
        /// Overwrites the start of the current sync profile's database file: it reads 1024 bytes
        /// from offset 1000 and writes them back at offset 0. If the read returns fewer bytes, the
        /// rest of the buffer keeps its zeros and those are written too. The using block closes the
        /// file.
        /// </summary>
        public void CorruptDB()
        {
            // Força a DB a estar corrompida, mesmo !!
            var fileDatabase = _configurationService.DatabaseManager.GetDatabaseLocation(LocalSettings.Instance.GetCurrentSyncProfile(), false, true);

            using (var fsSource = new FileStream(fileDatabase, FileMode.Open, FileAccess.ReadWrite))
            {
                fsSource.Position = 1000;

                byte[] buffer = new byte[1024];
                fsSource.Read(buffer, 0, buffer.Length);

                fsSource.Position = 0;
                fsSource.Write(buffer, 0, buffer.Length);
            }
        }
        #endregion
    }
}
