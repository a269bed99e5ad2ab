/*
 * Registers a factory for every presenter of the application in the dependency container, grouped
 * by screen area with regions. Each call hands the container a lambda that builds one concrete
 * presenter and pulls the services it needs from the container through c.Resolve. No presenter or
 * service is created while Configure runs; the lambdas run only when a presenter is later
 * resolved. So every service interface named here must be registered in the container by then, and
 * each constructor call must keep matching its presenter's parameter list.
 */
using Fenrovo.CompactFramework.Connectivity;
using Fenrovo.CompactFramework.Funq;
using Fenrovo.CompactFramework.Geolocation;
using Fenrovo.CompactFramework.IO;
using Fenrovo.CompactFramework.Mailing;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.Pdf;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.CompactFramework.Scanning;
using Fenrovo.CompactFramework.Synchronization;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Services;

namespace Fenrovo.Taltedex.Presenters
{
    /// <summary>
    /// Runtime module for the presenter layer; the generic argument is the module's own type, and
    /// Configure is the only member it adds.
    /// </summary>
    public class PresentersRuntimeModule : RuntimeModule<PresentersRuntimeModule>
    {
        /// <summary>
        /// Fills the given container with presenter factories; the order of the Register calls does
        /// not matter, because nothing is resolved until a factory is invoked.
        /// </summary>
        public override void Configure(Container container)
        {
            #region Common

            // The presenter type is inferred from the lambda's return value, so it is registered
            // under the concrete class MainPresenter rather than under an interface, and callers
            // must resolve it by that class.
            container.Register(c => new MainPresenter(c.Resolve<IConfigurationService>(), c.Resolve<IActivityService>(), c.Resolve<IOperationService>()));
            // Inside each lambda, c is the container doing the resolve, and its Resolve calls run
            // every time this factory is invoked, not once here.
            container.Register(c => new AboutPresenter(c.Resolve<IConfigurationService>(), c.Resolve<IDocumentManager>()));
            // Regions only group source text, so this Reports presenter sitting in the Common
            // region behaves exactly like one placed under Reports.
            container.Register(c => new Reports.CreditInfoPresenter(c.Resolve<ICreditControllerService>(), c.Resolve<IAuthorizationService>()));
            
            #endregion

            #region Configuration

            // The import presenter depends only on IDatabaseManager; if that interface is not
            // registered when this presenter is requested, the failure appears at that request
            // rather than during Configure.
            container.Register(c => new Configuration.ImportSyncConfigPresenter(c.Resolve<IDatabaseManager>()));
            container.Register(c => new Configuration.SettingsPresenter(c.Resolve<IConfigurationService>()));
            // Presenters with parameterless constructors are still registered so that every screen
            // obtains its presenter the same way, through the container.
            container.Register(c => new Configuration.CustomAttributeHierarchyPresenter());
            // Arguments are resolved left to right, as C# evaluates them, so IBluetoothService is
            // resolved before IPrintingService.
            container.Register(c => new Configuration.BluetoothSettingsPresenter(c.Resolve<IBluetoothService>(), c.Resolve<IPrintingService>()));

            #endregion

            #region Security

            // LoginPresenter takes IConfigurationManager while PasswordPresenter takes
            // IConfigurationService; these are separate interfaces, and each needs its own
            // registration.
            container.Register(c => new Security.LoginPresenter(c.Resolve<IConfigurationManager>()));
            container.Register(c => new Security.PasswordPresenter(c.Resolve<IConfigurationService>()));

            #endregion

            #region Synchronization

            // Five services are resolved for each SynchronizationPresenter; their order must match
            // the constructor's parameter order, which the compiler enforces only where the
            // adjacent types differ.
            container.Register(c => new Synchronization.SynchronizationPresenter(c.Resolve<INexusService>(), c.Resolve<IConfigurationService>(), c.Resolve<INetworkService>(), c.Resolve<IDownloadService>(), c.Resolve<IOperationService>()));
            container.Register(c => new Synchronization.SyncProfilesPresenter(c.Resolve<IConfigurationService>()));
            // Both sync editing presenters below are built with no dependencies.
            container.Register(c => new Synchronization.EditSyncTablePresenter());
            container.Register(c => new Synchronization.SyncPasswordPresenter());

            #endregion

            #region Activities

            // Several Activities presenters take IActivityManager; whether they share one instance
            // depends on how that interface itself is registered, not on anything in this module.
            container.Register(c => new Activities.OpenCloseDayPresenter(c.Resolve<IActivityManager>(), c.Resolve<IOperationService>()));
            container.Register(c => new Activities.CloseDaysPresenter(c.Resolve<IActivityManager>()));
            container.Register(c => new Activities.NextVisitPresenter(c.Resolve<IActivityManager>()));
            // AgendaPresenter takes its services in the order operation service, then activity
            // manager, the reverse of OpenCloseDayPresenter above.
            container.Register(c => new Activities.AgendaPresenter(c.Resolve<IOperationService>(), c.Resolve<IActivityManager>()));
            container.Register(c => new Activities.OtherActivitiesPresenter(c.Resolve<IActivityManager>()));
            container.Register(c => new Activities.EditOtherActivityPresenter());
            container.Register(c => new Activities.ReasonsPresenter());

            #endregion

            #region Customers

            // CustomersPresenter needs four services, including IGeolocationService, which is also
            // injected into the two map-related presenters further down.
            container.Register(c => new Customers.CustomersPresenter(c.Resolve<IActivityService>(), c.Resolve<IOperationService>(), c.Resolve<IConfigurationService>(), c.Resolve<IGeolocationService>()));
            container.Register(c => new Customers.CustomerDetailPresenter(c.Resolve<ICustomerManager>()));
            container.Register(c => new Customers.OwnerDetailPresenter(c.Resolve<ICustomerManager>()));
            container.Register(c => new Customers.AddressPresenter(c.Resolve<IConfigurationService>()));
            container.Register(c => new Customers.ContactsPresenter());
            container.Register(c => new Customers.ContactDetailsPresenter());
            container.Register(c => new Customers.ContactDetailPresenter());
            container.Register(c => new Customers.DeliveryAddressPresenter(c.Resolve<IConfigurationService>()));
            container.Register(c => new Customers.DeliveryAddressesPresenter());
            // CustomerInfoPresenter takes INetworkService in addition to the operation,
            // configuration and activity services.
            container.Register(c => new Customers.CustomerInfoPresenter(c.Resolve<IOperationService>(), c.Resolve<IConfigurationService>(), c.Resolve<IActivityService>(), c.Resolve<INetworkService>()));
            // ChooseCustomersPresenter combines customer, planning and picture managers with the
            // configuration service, four resolves per construction.
            container.Register(c => new Customers.ChooseCustomersPresenter(c.Resolve<ICustomerManager>(), c.Resolve<IPlanningManager>(), c.Resolve<IPictureManager>(), c.Resolve<IConfigurationService>()));
            container.Register(c => new Customers.OwnersListPresenter(c.Resolve<ICustomerManager>(), c.Resolve<IPictureManager>(), c.Resolve<IConfigurationManager>()));
            container.Register(c => new Customers.VisitDaysPresenter());

            // Both geolocation-related presenters depend on IGeolocationService alone.
            container.Register(c => new Customers.GeolocationPresenter(c.Resolve<IGeolocationService>()));
            container.Register(c => new Customers.CustomersMapPresenter(c.Resolve<IGeolocationService>()));

            #endregion

            #region Documents

            // The multimedia presenter pairs IDocumentManager with the download and network
            // services.
            container.Register(c => new Documents.MultimediaDocumentsPresenter(c.Resolve<IDocumentManager>(), c.Resolve<IDownloadService>(), c.Resolve<INetworkService>()));
            container.Register(c => new Documents.DocumentSeriesPresenter(c.Resolve<IConfigurationService>(), c.Resolve<IDocumentManager>()));
            container.Register(c => new Documents.SignaturePresenter(c.Resolve<IDocumentManager>()));
            container.Register(c => new Documents.SaleDocumentsPresenter(c.Resolve<IOperationService>()));

            #endregion

            #region Expression

            // ExpressionPresenter uses the same two dependencies, IExpressionManager and
            // IPictureManager, as TargetCustomerExpressionPresenter in the Targets region.
            container.Register(c => new Expressions.ExpressionPresenter(c.Resolve<IExpressionManager>(), c.Resolve<IPictureManager>()));

            #endregion

            #region Products

            // ProductsPresenter and ProductSeriesPresenter both take IBarcodeService next to
            // IOperationService.
            container.Register(c => new Products.ProductsPresenter(c.Resolve<IOperationService>(), c.Resolve<IBarcodeService>()));
            container.Register(c => new Products.ProductDetailsPresenter(c.Resolve<IOperationService>()));
            container.Register(c => new Products.ProductHistoryPresenter());
            container.Register(c => new Products.PackagingsPresenter(c.Resolve<IProductManager>()));
            container.Register(c => new Products.ProductSeriesPresenter(c.Resolve<IOperationService>(), c.Resolve<IBarcodeService>()));

            #endregion

            #region Targets

            container.Register(c => new Targets.TargetsPresenter(c.Resolve<ITargetManager>(), c.Resolve<IPlanningManager>()));
            container.Register(c => new Targets.TargetDetailsPresenter(c.Resolve<ITargetManager>()));
            // Registered in Targets, although its dependencies mirror the Expression presenter's.
            container.Register(c => new Targets.TargetCustomerExpressionPresenter(c.Resolve<IExpressionManager>(), c.Resolve<IPictureManager>()));

            #endregion


            #region Prices

            // PromotionsPresenter reads prices through IPriceManager; the condition and bonus
            // presenters below use IOperationService instead.
            container.Register(c => new Prices.PromotionsPresenter(c.Resolve<IPriceManager>(), c.Resolve<IConfigurationService>()));
            container.Register(c => new Prices.PromotionConditionPresenter(c.Resolve<IOperationService>()));
            container.Register(c => new Prices.PromotionBonusPresenter(c.Resolve<IOperationService>()));

            #endregion

            #region Receipts

            container.Register(c => new Receipts.MakeReceiptPresenter(c.Resolve<IOperationService>(), c.Resolve<IActivityService>()));
            // ReceiptsPresenter has five dependencies, including the PDF and mail services; a
            // change to its constructor must be mirrored here.
            container.Register(c => new Receipts.ReceiptsPresenter(c.Resolve<IConfigurationService>(), c.Resolve<ICreditControllerService>(), c.Resolve<IReceiptManager>(), c.Resolve<IPdfService>(), c.Resolve<IMailService>()));
            container.Register(c => new Receipts.UnpaidInvoicesPresenter(c.Resolve<IPdfService>(), c.Resolve<IMailService>(), c.Resolve<IOperationService>(), c.Resolve<IReceiptManager>()));
            container.Register(c => new Receipts.PreviewReceiptPresenter(c.Resolve<IOperationService>()));
            container.Register(c => new Receipts.CashRegisterPresenter(c.Resolve<IReceiptManager>()));
            // ExchangeRatesPresenter belongs to the Prices namespace but is registered among the
            // receipt presenters; the region has no effect on resolution.
            container.Register(c => new Prices.ExchangeRatesPresenter(c.Resolve<IOperationService>()));
            container.Register(c => new Receipts.UnpaidInvoiceReceiptsPresenter());
            #endregion

            #region Orders

            // The order-taking flow registers one presenter per screen, most of them needing only
            // IOperationService.
            container.Register(c => new Orders.TakeOrderPresenter(c.Resolve<IOperationService>(), c.Resolve<IBarcodeService>()));
            container.Register(c => new Orders.TakeOrderProductPresenter(c.Resolve<IOperationService>()));
            container.Register(c => new Orders.TakeOrderPromotionsPresenter(c.Resolve<IOperationService>()));
            // MarkOutDiscountsPresenter comes from the Prices namespace and depends only on
            // IConfigurationService.
            container.Register(c => new Prices.MarkOutDiscountsPresenter(c.Resolve<IConfigurationService>()));
            container.Register(c => new Orders.PreviewOrderPresenter(c.Resolve<IOperationService>()));
            // OrdersPresenter takes the same five service types, in the same order, as
            // SalesPresenter in the Sales region.
            container.Register(c => new Orders.OrdersPresenter(c.Resolve<IOperationService>(), c.Resolve<IPdfService>(), c.Resolve<IMailService>(), c.Resolve<INetworkService>(), c.Resolve<IDocumentManager>()));
            container.Register(c => new Orders.OrderPresenter(c.Resolve<IOperationService>()));
            container.Register(c => new Orders.UndeliveredProposalsPresenter(c.Resolve<IOperationService>()));
            container.Register(c => new Orders.OrderProposalsPresenter(c.Resolve<IOperationService>()));
            container.Register(c => new Orders.DerogationsPresenter(c.Resolve<IOperationService>()));
            container.Register(c => new Orders.EditDerogationPresenter(c.Resolve<IOperationService>()));

            #endregion

            #region Sales

            container.Register(c => new Sales.MakeSalePresenter(c.Resolve<IOperationService>(), c.Resolve<IBarcodeService>()));
            container.Register(c => new Sales.MakeSaleProductPresenter(c.Resolve<IOperationService>()));
            container.Register(c => new Sales.MakeSalePromotionsPresenter(c.Resolve<IOperationService>()));
            container.Register(c => new Sales.PreviewSalePresenter(c.Resolve<IOperationService>()));
            // SalesPresenter mirrors OrdersPresenter's dependency list: operation, PDF, mail,
            // network and document services.
            container.Register(c => new Sales.SalesPresenter(c.Resolve<IOperationService>(), c.Resolve<IPdfService>(), c.Resolve<IMailService>(), c.Resolve<INetworkService>(), c.Resolve<IDocumentManager>()));
            container.Register(c => new Sales.SalePresenter(c.Resolve<IOperationService>()));
            container.Register(c => new Sales.SaleProposalsPresenter(c.Resolve<IOperationService>()));

            #endregion

            #region Printing

            container.Register(c => new Printing.PrintConfigurationPresenter(c.Resolve<IOperationService>()));
            // PrintDocumentsPresenter is the only registration here that resolves
            // IPermissionsService.
            container.Register(c => new Printing.PrintDocumentsPresenter(c.Resolve<IOperationService>(), c.Resolve<IPrintingService>(), c.Resolve<IPermissionsService>()));

            #endregion

            #region Pictures

            // The picture presenters share IPictureManager and IMediaService; the editing ones add
            // IDownloadService, and PicturesPresenter adds IMailService.
            container.Register(c => new Pictures.PicturesPresenter(c.Resolve<IPictureManager>(), c.Resolve<IMediaService>(), c.Resolve<IMailService>()));
            container.Register(c => new Pictures.EditPicturePresenter(c.Resolve<IPictureManager>(), c.Resolve<IMediaService>(), c.Resolve<IDownloadService>()));
            container.Register(c => new Pictures.PictureInfoPresenter());
            // IRPicturesPresenter and IRPictures2Presenter are separate classes with identical
            // dependency lists, so each needs its own registration.
            container.Register(c => new Pictures.IRPicturesPresenter(c.Resolve<IPictureManager>(), c.Resolve<IQuestionnaireManager>(), c.Resolve<IMediaService>()));
            container.Register(c => new Pictures.IRPictures2Presenter(c.Resolve<IPictureManager>(), c.Resolve<IQuestionnaireManager>(), c.Resolve<IMediaService>()));
            container.Register(c => new Pictures.EditIRPicturePresenter(c.Resolve<IPictureManager>(), c.Resolve<IMediaService>(), c.Resolve<IDownloadService>()));

            #endregion

            #region Surveys/Questionnaire

            // Survey presenters need only IOperationService; the questionnaire presenters below
            // vary from none to four dependencies.
            container.Register(c => new Surveys.FillSurveysPresenter(c.Resolve<IOperationService>()));
            container.Register(c => new Surveys.SurveysPresenter(c.Resolve<IOperationService>()));
            container.Register(c => new Questionnaires.FillQuestionnairesListPresenter(c.Resolve<IOperationService>(), c.Resolve<IActivityService>()));
            container.Register(c => new Questionnaires.Questionnaire2Presenter(c.Resolve<IConfigurationService>(), c.Resolve<IQuestionnaireManager>(), c.Resolve<IPictureManager>(), c.Resolve<IBarcodeService>()));
            container.Register(c => new Questionnaires.QuestionnairePackPresenter(c.Resolve<IConfigurationService>(), c.Resolve<IQuestionnaireManager>(), c.Resolve<IPictureManager>(), c.Resolve<IBarcodeService>()));
            container.Register(c => new Questionnaires.QuestionnairesPresenter());
            container.Register(c => new Questionnaires.ChooseQuestionnairesPresenter());
            // The class is referenced through the nested Questionnaires.IR.SyraRix namespace; the
            // namespace path must match the class's declaration for this line to compile.
            container.Register(c => new Questionnaires.IR.SyraRix.IRSummaryResultsPresenter(c.Resolve<IOperationService>()));
            container.Register(c => new Questionnaires.IR.ProductResultsIRPresenter(c.Resolve<IOperationService>()));
            container.Register(c => new Questionnaires.IR.ReasonPhotoNotTakenPresenter());
            container.Register(c => new Questionnaires.IR.ReportsIRPresenter());
            container.Register(c => new Questionnaires.ReportTotalPresencePresenter());
            container.Register(c => new Questionnaires.SummaryPhotoPresencePresenter(c.Resolve<IQuestionnaireManager>()));
            
            // These presenters read questionnaire data through IQuestionnaireManager alone.
            container.Register(c => new Questionnaires.KPIs.KPIsPresenter(c.Resolve<IQuestionnaireManager>()));
            container.Register(c => new Questionnaires.IR.ShareOfShelfPresenter(c.Resolve<IQuestionnaireManager>()));
            container.Register(c => new Questionnaires.KPIs.VisitSummaryPresenter(c.Resolve<IQuestionnaireManager>()));

            // The QR collection presenter takes IBarcodeService next to IOperationService, while
            // its details presenter takes only the operation service.
            container.Register(c => new Questionnaires.ProductsCollectQRPresenter(c.Resolve<IOperationService>(), c.Resolve<IBarcodeService>()));
            container.Register(c => new Questionnaires.ProductCollectQRDetailsPresenter(c.Resolve<IOperationService>()));

            container.Register(c => new Questionnaires.ProductsInfoResultsPresenter());
            #endregion

            #region Campaigns

            // CampaignsPresenter has no dependencies; CampaignProductsPresenter resolves
            // IExpressionManager.
            container.Register(c => new Campaigns.CampaignsPresenter());
            container.Register(c => new Campaigns.CampaignProductsPresenter(c.Resolve<IExpressionManager>()));

            #endregion

            #region Organization

            container.Register(c => new Organization.CitiesPresenter());
            container.Register(c => new Organization.AddCityPresenter());
            // Only DistributorCustomersPresenter in this region needs a service,
            // IOrganizationManager, which ControlsPresenter under Supervisors also uses.
            container.Register(c => new Organization.DistributorCustomersPresenter(c.Resolve<IOrganizationManager>()));

            #endregion

            #region Messages

            // Both message presenters depend on IMessageManager; the list presenter also takes the
            // configuration service.
            container.Register(c => new Messages.MessagesPresenter(c.Resolve<IMessageManager>(), c.Resolve<IConfigurationService>()));
            container.Register(c => new Messages.EditMessagePresenter(c.Resolve<IMessageManager>()));

            #endregion

            #region Stocks

            // Most stock presenters use IOperationService; StockDocumentsPresenter instead takes
            // IStockManager and the configuration service.
            container.Register(c => new Stocks.StocksPresenter(c.Resolve<IOperationService>()));
            container.Register(c => new Stocks.MakeStockDocumentPresenter(c.Resolve<IOperationService>()));
            // StockDocumentsPresenter's constructor takes IStockManager first, then
            // IConfigurationService.
            container.Register(c => new Stocks.StockDocumentsPresenter(c.Resolve<IStockManager>(), c.Resolve<IConfigurationService>()));
            container.Register(c => new Stocks.PreviewStockDocumentPresenter(c.Resolve<IOperationService>()));
            container.Register(c => new Stocks.StockProposalPresenter(c.Resolve<IOperationService>()));
            container.Register(c => new Stocks.ProductBatchesPresenter(c.Resolve<IOperationService>()));
            container.Register(c => new Stocks.MakeProductBatchPresenter());

           #endregion

            #region Reports

            // TotalsPresenter shares IAuthorizationService with CreditInfoPresenter registered in
            // Common.
            container.Register(c => new Reports.TotalsPresenter(c.Resolve<IReportManager>(), c.Resolve<IAuthorizationService>()));
            container.Register(c => new Reports.ReportDetailsPresenter(c.Resolve<IReportManager>(), c.Resolve<IProductManager>()));
            container.Register(c => new Reports.RealSalesPresenter(c.Resolve<IReportManager>(), c.Resolve<IProductManager>()));
            container.Register(c => new Reports.CustomerRanksPresenter());
            container.Register(c => new Reports.SalesPotentialPresenter());
            // UnvisitedCustomersPresenter lives in the Customers namespace but is grouped with
            // reports; registration depends on the class, not the region.
            container.Register(c => new Customers.UnvisitedCustomersPresenter(c.Resolve<ICustomerManager>(), c.Resolve<IConfigurationService>(), c.Resolve<IPictureManager>()));

            #endregion

            #region Offers

            // Only EditOfferPresenter among the offer presenters needs a service.
            container.Register(c => new Offers.OffersPresenter());
            container.Register(c => new Offers.EditOfferPresenter(c.Resolve<IOperationService>()));
            container.Register(c => new Offers.EditOfferDetailPresenter());

            #endregion

            #region Supervisors

            // ControlsPresenter takes IOrganizationManager, while ChooseEmployeesPresenter is
            // built without dependencies.
            container.Register(c => new Supervisors.ControlsPresenter(c.Resolve<IOrganizationManager>()));
            container.Register(c => new Supervisors.ChooseEmployeesPresenter());

            #endregion

            #region AssetManagement

            // Asset presenters split between those built with no arguments and those that resolve
            // IAssetManager, IOperationService or both.
            container.Register(c => new AssetManagement.FridgesPresenter());
            container.Register(c => new AssetManagement.FridgeInfoPresenter(c.Resolve<IAssetManager>()));
            container.Register(c => new AssetManagement.MakeNewInstallRequestPresenter(c.Resolve<IOperationService>(), c.Resolve<IAssetManager>()));
            container.Register(c => new AssetManagement.MakeNewServiceRequestPresenter());
            container.Register(c => new AssetManagement.MakeNewUninstallRequestPresenter());
            container.Register(c => new AssetManagement.AssetRequestsPresenter(c.Resolve<IAssetManager>()));
            container.Register(c => new AssetManagement.MakeNewAssetInventoryPresenter(c.Resolve<IOperationService>()));
            container.Register(c => new AssetManagement.AssetInventoriesPresenter());
            container.Register(c => new AssetManagement.MakeNewAssetSurveyPresenter(c.Resolve<IOperationService>()));
            container.Register(c => new AssetManagement.MakeNewAssetSurveyDetailPresenter(c.Resolve<IOperationService>()));
            container.Register(c => new AssetManagement.AssetSurveysPresenter());
            container.Register(c => new AssetManagement.ChooseFridgePresenter(c.Resolve<IAssetManager>()));
            // AllAssetsPresenter is the only asset presenter that also takes
            // IConfigurationService.
            container.Register(c => new AssetManagement.AllAssetsPresenter(c.Resolve<IAssetManager>(), c.Resolve<IConfigurationService>()));
            container.Register(c => new AssetManagement.EditAssetPresenter(c.Resolve<IAssetManager>()));

            #endregion

            #region Charts
            // CylerexPresenter is in the Reports namespace, sits alone in the Charts region and
            // resolves only ICustomerManager.
            container.Register(c => new Reports.CylerexPresenter(c.Resolve<ICustomerManager>()));
            #endregion
        }
    }
}
