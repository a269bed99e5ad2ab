/*
 * Registers the application's screens in a dependency-injection container, so that code resolving
 * a view interface gets a new concrete proxy that already has its presenter attached. Configure is
 * a flat list of RegisterActivity calls, one per screen, and each call names a concrete proxy
 * class, the interface it implements and the presenter type to attach. RegisterActivity only
 * stores a factory and an initializer, so Configure creates no screen objects. Objects are built
 * later, each time a view interface is resolved: the factory creates the proxy, then the
 * initializer resolves the presenter from the same container and assigns it to the proxy.
 * Configure therefore has to run before any of these interfaces is resolved.
 */
using Fenrovo.CompactFramework.Funq;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.Taltedex.Presenters;
using Fenrovo.Taltedex.Presenters.Activities;
using Fenrovo.Taltedex.Presenters.AssetManagement;
using Fenrovo.Taltedex.Presenters.Campaigns;
using Fenrovo.Taltedex.Presenters.Configuration;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Expressions;
using Fenrovo.Taltedex.Presenters.Messages;
using Fenrovo.Taltedex.Presenters.Offers;
using Fenrovo.Taltedex.Presenters.Orders;
using Fenrovo.Taltedex.Presenters.Organization;
using Fenrovo.Taltedex.Presenters.Pictures;
using Fenrovo.Taltedex.Presenters.Prices;
using Fenrovo.Taltedex.Presenters.Printing;
using Fenrovo.Taltedex.Presenters.Products;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using Fenrovo.Taltedex.Presenters.Questionnaires.IR.SyraRix;
using Fenrovo.Taltedex.Presenters.Questionnaires.KPIs;
using Fenrovo.Taltedex.Presenters.Receipts;
using Fenrovo.Taltedex.Presenters.Reports;
using Fenrovo.Taltedex.Presenters.Sales;
using Fenrovo.Taltedex.Presenters.Security;
using Fenrovo.Taltedex.Presenters.Stocks;
using Fenrovo.Taltedex.Presenters.Supervisors;
using Fenrovo.Taltedex.Presenters.Surveys;
using Fenrovo.Taltedex.Presenters.Synchronization;
using Fenrovo.Taltedex.Presenters.Targets;
using Fenrovo.Taltedex.Questionnaires;
using Fenrovo.Taltedex.Questionnaires.IR;
using Fenrovo.Taltedex.Questionnaires.IR.SyraRix;
using Fenrovo.Taltedex.Questionnaires.KPIs;
using Fenrovo.Taltedex.Reports;

namespace Fenrovo.Taltedex
{
   /// <summary>
   /// UI modulu iz compact frameworka
   /// </summary>
   public class UIRuntimeModule
      : RuntimeModule<UIRuntimeModule>
   {
      /// <summary>
      /// Registriranje tipova
      /// </summary>
      /// <param name="container"></param>
      public override void Configure( Container container )
      {
         // Every call passes three types in a fixed order: the concrete proxy to instantiate, the
         // interface callers resolve, and the presenter to attach. The registration is keyed by
         // the interface, so only a resolve of IMainView reaches this entry. For example,
         // resolving IMainView creates a MainViewProxy, then resolves MainPresenter from the
         // container and stores it in the new proxy's Presenter property before the proxy is
         // returned to the caller.
         RegisterActivity<MainViewProxy, IMainView, MainPresenter>( container );
         // From here on the type arguments are fully qualified, so each line names its types
         // without relying on the using directives above. In these calls the proxy sits in a
         // Fenrovo.Taltedex area namespace, and its interface and presenter sit in the matching
         // Fenrovo.Taltedex.Presenters area namespace.
         RegisterActivity<Fenrovo.Taltedex.Configuration.ImportSyncConfigViewProxy, Fenrovo.Taltedex.Presenters.Configuration.IImportSyncConfigView, Fenrovo.Taltedex.Presenters.Configuration.ImportSyncConfigPresenter>( container );
         // Short names work on this line because the using directives, or the enclosing
         // Fenrovo.Taltedex namespace, bring AboutViewProxy, IAboutView and AboutPresenter into
         // scope. Either form produces the same registration.
         RegisterActivity<AboutViewProxy, IAboutView, AboutPresenter>( container );
         // The credit-info screen comes from the Reports area but is registered among the
         // configuration screens. The order of registrations does not affect resolution here,
         // because each line only stores an entry under its own interface and no interface appears
         // twice in this method. Moving a line to another group changes nothing at run time.
         RegisterActivity<Fenrovo.Taltedex.Reports.CreditInfoViewProxy, Fenrovo.Taltedex.Presenters.Reports.ICreditInfoView, Fenrovo.Taltedex.Presenters.Reports.CreditInfoPresenter>( container );
         // The generic constraints on RegisterActivity are checked at compile time. A line like
         // this builds only if SettingsViewProxy is a class with a public parameterless
         // constructor that implements ISettingsView. ISettingsView must derive from IView, and
         // SettingsPresenter must implement IPresenter.
         RegisterActivity<Fenrovo.Taltedex.Configuration.SettingsViewProxy, Fenrovo.Taltedex.Presenters.Configuration.ISettingsView, Fenrovo.Taltedex.Presenters.Configuration.SettingsPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Configuration.CustomAttributeHierarchyViewProxy, Fenrovo.Taltedex.Presenters.Configuration.ICustomAttributeHierarchyView, Fenrovo.Taltedex.Presenters.Configuration.CustomAttributeHierarchyPresenter>( container );
         // The Bluetooth settings screen is registered the same way as the other screens. Its
         // presenter is fetched from the container when the view is resolved, so this line does
         // not require the presenter to be constructible at the moment Configure runs.
         RegisterActivity<Fenrovo.Taltedex.Configuration.BluetoothSettingsViewProxy, Fenrovo.Taltedex.Presenters.Configuration.IBluetoothSettingsView, Fenrovo.Taltedex.Presenters.Configuration.BluetoothSettingsPresenter>( container );
         // izvjestaji
         RegisterActivity<Fenrovo.Taltedex.Activities.OpenCloseDayViewProxy, Fenrovo.Taltedex.Presenters.Activities.IOpenCloseDayView, Fenrovo.Taltedex.Presenters.Activities.OpenCloseDayPresenter>( container );
         // Despite the group heading above, this block holds the Activities screens (closing days,
         // agenda, next visit, other activities and reasons), and the opening and closing day
         // screen is registered just before it. Each of these interfaces has its own presenter
         // type.
         RegisterActivity<Fenrovo.Taltedex.Activities.CloseDaysViewProxy, Fenrovo.Taltedex.Presenters.Activities.ICloseDaysView, Fenrovo.Taltedex.Presenters.Activities.CloseDaysPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Activities.AgendaViewProxy, Fenrovo.Taltedex.Presenters.Activities.IAgendaView, Fenrovo.Taltedex.Presenters.Activities.AgendaPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Activities.NextVisitViewProxy, Fenrovo.Taltedex.Presenters.Activities.INextVisitView, Fenrovo.Taltedex.Presenters.Activities.NextVisitPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Activities.OtherActivitiesViewProxy, Fenrovo.Taltedex.Presenters.Activities.IOtherActivitiesView, Fenrovo.Taltedex.Presenters.Activities.OtherActivitiesPresenter>( container );
         // The editor for a single other activity has its own interface and presenter, separate
         // from the list registered on the previous line. Resolving the list view never attaches
         // EditOtherActivityPresenter, because each registration attaches only the presenter named
         // in its own call.
         RegisterActivity<Fenrovo.Taltedex.Activities.EditOtherActivityViewProxy, Fenrovo.Taltedex.Presenters.Activities.IEditOtherActivityView, Fenrovo.Taltedex.Presenters.Activities.EditOtherActivityPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Activities.ReasonsViewProxy, Fenrovo.Taltedex.Presenters.Activities.IReasonsView, Fenrovo.Taltedex.Presenters.Activities.ReasonsPresenter>( container );
         // The Customers screens start here without a heading of their own and run through the
         // delivery-address editor. They cover the list, info and detail screens, addresses,
         // contacts, customer selection, geolocation, visit days, owners, the map and delivery
         // addresses.
         RegisterActivity<Fenrovo.Taltedex.Customers.CustomersViewProxy, Fenrovo.Taltedex.Presenters.Customers.ICustomersView, Fenrovo.Taltedex.Presenters.Customers.CustomersPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Customers.CustomerInfoViewProxy, Fenrovo.Taltedex.Presenters.Customers.ICustomerInfoView, Fenrovo.Taltedex.Presenters.Customers.CustomerInfoPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Customers.CustomerDetailViewProxy, Fenrovo.Taltedex.Presenters.Customers.ICustomerDetailView, Fenrovo.Taltedex.Presenters.Customers.CustomerDetailPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Customers.AddressViewProxy, Fenrovo.Taltedex.Presenters.Customers.IAddressView, Fenrovo.Taltedex.Presenters.Customers.AddressPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Customers.ContactsViewProxy, Fenrovo.Taltedex.Presenters.Customers.IContactsView, Fenrovo.Taltedex.Presenters.Customers.ContactsPresenter>( container );
         // IContactDetailsView and the IContactDetailView registered on the next line are
         // different interfaces with different proxies and presenters. Because the container is
         // keyed by type, both entries coexist, and a caller gets whichever screen matches the
         // exact interface it resolves. Renaming one of them does not affect the other.
         RegisterActivity<Fenrovo.Taltedex.Customers.ContactDetailsViewProxy, Fenrovo.Taltedex.Presenters.Customers.IContactDetailsView, Fenrovo.Taltedex.Presenters.Customers.ContactDetailsPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Customers.ContactDetailViewProxy, Fenrovo.Taltedex.Presenters.Customers.IContactDetailView, Fenrovo.Taltedex.Presenters.Customers.ContactDetailPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Customers.ChooseCustomersViewProxy, Fenrovo.Taltedex.Presenters.Customers.IChooseCustomersView, Fenrovo.Taltedex.Presenters.Customers.ChooseCustomersPresenter>( container );
         // Each resolve of IGeolocationView builds a new proxy and attaches GeolocationPresenter
         // to it, because the registration uses no reuse scope. Whether two such proxies share one
         // presenter object depends on how GeolocationPresenter itself is registered, not on this
         // call.
         RegisterActivity<Fenrovo.Taltedex.Customers.GeolocationViewProxy, Fenrovo.Taltedex.Presenters.Customers.IGeolocationView, Fenrovo.Taltedex.Presenters.Customers.GeolocationPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Customers.VisitDaysViewProxy, Fenrovo.Taltedex.Presenters.Customers.IVisitDaysView, Fenrovo.Taltedex.Presenters.Customers.VisitDaysPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Customers.OwnersListViewProxy, Fenrovo.Taltedex.Presenters.Customers.IOwnersListView, Fenrovo.Taltedex.Presenters.Customers.OwnersListPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Customers.OwnerDetailViewProxy, Fenrovo.Taltedex.Presenters.Customers.IOwnerDetailView, Fenrovo.Taltedex.Presenters.Customers.OwnerDetailPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Customers.CustomersMapViewProxy, Fenrovo.Taltedex.Presenters.Customers.ICustomersMapView, Fenrovo.Taltedex.Presenters.Customers.CustomersMapPresenter>( container );
         // IDeliveryAddressesView and IDeliveryAddressView differ only by plural and singular.
         // They are still separate keys with separate proxies and presenters, in the same way as
         // the contact pair above.
         RegisterActivity<Fenrovo.Taltedex.Customers.DeliveryAddressesViewProxy, Fenrovo.Taltedex.Presenters.Customers.IDeliveryAddressesView, Fenrovo.Taltedex.Presenters.Customers.DeliveryAddressesPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Customers.DeliveryAddressViewProxy, Fenrovo.Taltedex.Presenters.Customers.IDeliveryAddressView, Fenrovo.Taltedex.Presenters.Customers.DeliveryAddressPresenter>( container );
         // mjerljivi pokazatelji
         RegisterActivity<Fenrovo.Taltedex.Expressions.ExpressionViewProxy, Fenrovo.Taltedex.Presenters.Expressions.IExpressionView, Fenrovo.Taltedex.Presenters.Expressions.ExpressionPresenter>( container );
         // The product screens (list, details, packagings and history) and then the target screens
         // are registered under the measurable-indicators heading, after the expression screen.
         RegisterActivity<Fenrovo.Taltedex.Products.ProductsViewProxy, Fenrovo.Taltedex.Presenters.Products.IProductsView, Fenrovo.Taltedex.Presenters.Products.ProductsPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Products.ProductDetailsViewProxy, Fenrovo.Taltedex.Presenters.Products.IProductDetailsView, Fenrovo.Taltedex.Presenters.Products.ProductDetailsPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Products.PackagingsViewProxy, Fenrovo.Taltedex.Presenters.Products.IPackagingsView, Fenrovo.Taltedex.Presenters.Products.PackagingsPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Products.ProductHistoryViewProxy, Fenrovo.Taltedex.Presenters.Products.IProductHistoryView, Fenrovo.Taltedex.Presenters.Products.ProductHistoryPresenter>( container );
         // The three target screens each get their own presenter. The customer-expression screen
         // is the third, so resolving ITargetCustomerExpressionView attaches
         // TargetCustomerExpressionPresenter and nothing from the two lines above.
         RegisterActivity<Fenrovo.Taltedex.Targets.TargetsViewProxy, Fenrovo.Taltedex.Presenters.Targets.ITargetsView, Fenrovo.Taltedex.Presenters.Targets.TargetsPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Targets.TargetDetailsViewProxy, Fenrovo.Taltedex.Presenters.Targets.ITargetDetailsView, Fenrovo.Taltedex.Presenters.Targets.TargetDetailsPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Targets.TargetCustomerExpressionViewProxy, Fenrovo.Taltedex.Presenters.Targets.ITargetCustomerExpressionView, Fenrovo.Taltedex.Presenters.Targets.TargetCustomerExpressionPresenter>( container );
         // promocije
         RegisterActivity<Fenrovo.Taltedex.Prices.PromotionsViewProxy, Fenrovo.Taltedex.Presenters.Prices.IPromotionsView, Fenrovo.Taltedex.Presenters.Prices.PromotionsPresenter>( container );
         // The promotion condition and bonus screens follow the promotions list. All three come
         // from the Prices area, as the exchange-rate and mark-out-discount screens do further
         // down.
         RegisterActivity<Fenrovo.Taltedex.Prices.PromotionConditionViewProxy, Fenrovo.Taltedex.Presenters.Prices.IPromotionConditionView, Fenrovo.Taltedex.Presenters.Prices.PromotionConditionPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Prices.PromotionBonusViewProxy, Fenrovo.Taltedex.Presenters.Prices.IPromotionBonusView, Fenrovo.Taltedex.Presenters.Prices.PromotionBonusPresenter>( container );
         // anamneze
         RegisterActivity<Fenrovo.Taltedex.Questionnaires.FillQuestionnairesListViewProxy, Fenrovo.Taltedex.Presenters.Questionnaires.IFillQuestionnairesListView, Fenrovo.Taltedex.Presenters.Questionnaires.FillQuestionnairesListPresenter>( container );
         // The proxy registered for IQuestionnaireView is paired with Questionnaire2Presenter. A
         // resolve attaches whatever type is passed as the third argument, so changing the
         // presenter for this screen means editing only that argument. The edit compiles as long
         // as the new type implements IPresenter and can be assigned to the view's Presenter
         // property.
         RegisterActivity<Fenrovo.Taltedex.Questionnaires.QuestionnaireViewProxy, Fenrovo.Taltedex.Presenters.Questionnaires.IQuestionnaireView, Fenrovo.Taltedex.Presenters.Questionnaires.Questionnaire2Presenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Questionnaires.QuestionnairePackViewProxy, Fenrovo.Taltedex.Presenters.Questionnaires.IQuestionnairePackView, Fenrovo.Taltedex.Presenters.Questionnaires.QuestionnairePackPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Questionnaires.QuestionnairesViewProxy, Fenrovo.Taltedex.Presenters.Questionnaires.IQuestionnairesView, Fenrovo.Taltedex.Presenters.Questionnaires.QuestionnairesPresenter>( container );
         // Choosing questionnaires is registered separately from the questionnaire list on the
         // line above. A screen that opens the chooser resolves IChooseQuestionnairesView and gets
         // ChooseQuestionnairesPresenter.
         RegisterActivity<Fenrovo.Taltedex.Questionnaires.ChooseQuestionnairesViewProxy, Fenrovo.Taltedex.Presenters.Questionnaires.IChooseQuestionnairesView, Fenrovo.Taltedex.Presenters.Questionnaires.ChooseQuestionnairesPresenter>( container );
         // These lines pull types from the nested IR and IR.SyraRix namespaces. The proxy and the
         // presenter-side types still sit in namespaces that mirror each other, with
         // Fenrovo.Taltedex.Presenters inserted in front. The namespace depth has no effect on how
         // the registration behaves.
         RegisterActivity<Fenrovo.Taltedex.Questionnaires.IR.SyraRix.IRSummaryResultsViewProxy, Fenrovo.Taltedex.Presenters.Questionnaires.IR.SyraRix.IIRSummaryResultsView, Fenrovo.Taltedex.Presenters.Questionnaires.IR.SyraRix.IRSummaryResultsPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Questionnaires.IR.ProductResultsIRViewProxy, Fenrovo.Taltedex.Presenters.Questionnaires.IR.IProductResultsIRView, Fenrovo.Taltedex.Presenters.Questionnaires.IR.ProductResultsIRPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Questionnaires.IR.ReasonPhotoNotTakenViewProxy, Fenrovo.Taltedex.Presenters.Questionnaires.IR.IReasonPhotoNotTakenView, Fenrovo.Taltedex.Presenters.Questionnaires.IR.ReasonPhotoNotTakenPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Questionnaires.IR.ShareOfShelfViewProxy, Fenrovo.Taltedex.Presenters.Questionnaires.IR.IShareOfShelfView, Fenrovo.Taltedex.Presenters.Questionnaires.IR.ShareOfShelfPresenter>( container );
         // The KPI screen and the visit summary come from the Questionnaires.KPIs namespaces. Both
         // are registered with no reuse, so every resolve returns a new proxy with a freshly
         // resolved presenter.
         RegisterActivity<Fenrovo.Taltedex.Questionnaires.KPIs.KPIsViewProxy, Fenrovo.Taltedex.Presenters.Questionnaires.KPIs.IKPIsView, Fenrovo.Taltedex.Presenters.Questionnaires.KPIs.KPIsPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Questionnaires.KPIs.VisitSummaryViewProxy, Fenrovo.Taltedex.Presenters.Questionnaires.KPIs.IVisitSummaryView, Fenrovo.Taltedex.Presenters.Questionnaires.KPIs.VisitSummaryPresenter>( container );
         // The QR product collection list and its details screen form a pair registered on
         // consecutive lines. Each has its own interface, so the details screen is resolved
         // separately from the list.
         RegisterActivity<Fenrovo.Taltedex.Questionnaires.ProductsCollectQRViewProxy, Fenrovo.Taltedex.Presenters.Questionnaires.IProductsCollectQRView, Fenrovo.Taltedex.Presenters.Questionnaires.ProductsCollectQRPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Questionnaires.ProductCollectQRDetailsViewProxy, Fenrovo.Taltedex.Presenters.Questionnaires.IProductCollectQRDetailsView, Fenrovo.Taltedex.Presenters.Questionnaires.ProductCollectQRDetailsPresenter>( container );
         // ProductsInfoResultsViewProxy is registered for IProductsInfoResultView, which is
         // singular. The TView constraint makes the compiler check that the proxy implements
         // exactly that interface, so this call compiles only if the pairing holds.
         RegisterActivity<Fenrovo.Taltedex.Questionnaires.ProductsInfoResultsViewProxy, Fenrovo.Taltedex.Presenters.Questionnaires.IProductsInfoResultView, Fenrovo.Taltedex.Presenters.Questionnaires.ProductsInfoResultsPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Questionnaires.ReportTotalPresenceViewProxy, Fenrovo.Taltedex.Presenters.Questionnaires.IReportTotalPresenceView, Fenrovo.Taltedex.Presenters.Questionnaires.ReportTotalPresencePresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Questionnaires.SummaryPhotoPresenceViewProxy, Fenrovo.Taltedex.Presenters.Questionnaires.ISummaryPhotoPresenceView, Fenrovo.Taltedex.Presenters.Questionnaires.SummaryPhotoPresencePresenter>( container );
         // The IR reports screen returns to the IR namespace after the presence reports. It closes
         // the questionnaire block; the campaign screens follow.
         RegisterActivity<Fenrovo.Taltedex.Questionnaires.IR.ReportsIRViewProxy, Fenrovo.Taltedex.Presenters.Questionnaires.IR.IReportsIRView, Fenrovo.Taltedex.Presenters.Questionnaires.IR.ReportsIRPresenter>( container );
         // kampanje
         RegisterActivity<Fenrovo.Taltedex.Campaigns.CampaignsViewProxy, Fenrovo.Taltedex.Presenters.Campaigns.ICampaignsView, Fenrovo.Taltedex.Presenters.Campaigns.CampaignsPresenter>( container );
         // Campaign products have their own screen next to the campaign list. Callers resolve
         // ICampaignProductsView to get the proxy with CampaignProductsPresenter attached.
         RegisterActivity<Fenrovo.Taltedex.Campaigns.CampaignProductsViewProxy, Fenrovo.Taltedex.Presenters.Campaigns.ICampaignProductsView, Fenrovo.Taltedex.Presenters.Campaigns.CampaignProductsPresenter>( container );
         // upitnici
         RegisterActivity<Fenrovo.Taltedex.Surveys.FillSurveysViewProxy, Fenrovo.Taltedex.Presenters.Surveys.IFillSurveysView, Fenrovo.Taltedex.Presenters.Surveys.FillSurveysPresenter>( container );
         // The survey list is registered after the fill-surveys screen. The two are independent
         // registrations with separate presenters.
         RegisterActivity<Fenrovo.Taltedex.Surveys.SurveysViewProxy, Fenrovo.Taltedex.Presenters.Surveys.ISurveysView, Fenrovo.Taltedex.Presenters.Surveys.SurveysPresenter>( container );
         // dokumenti
         RegisterActivity<Fenrovo.Taltedex.Documents.MultimediaDocumentsViewProxy, Fenrovo.Taltedex.Presenters.Documents.IMultimediaDocumentsView, Fenrovo.Taltedex.Presenters.Documents.MultimediaDocumentsPresenter>( container );
         // The document screens cover multimedia documents, document series, signature capture and
         // sale documents. Each call stores one entry keyed by its interface.
         RegisterActivity<Fenrovo.Taltedex.Documents.DocumentSeriesViewProxy, Fenrovo.Taltedex.Presenters.Documents.IDocumentSeriesView, Fenrovo.Taltedex.Presenters.Documents.DocumentSeriesPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Documents.SignatureViewProxy, Fenrovo.Taltedex.Presenters.Documents.ISignatureView, Fenrovo.Taltedex.Presenters.Documents.SignaturePresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Documents.SaleDocumentsViewProxy, Fenrovo.Taltedex.Presenters.Documents.ISaleDocumentsView, Fenrovo.Taltedex.Presenters.Documents.SaleDocumentsPresenter>( container );
         // placanja
         RegisterActivity<Fenrovo.Taltedex.Receipts.MakeReceiptViewProxy, Fenrovo.Taltedex.Presenters.Receipts.IMakeReceiptView, Fenrovo.Taltedex.Presenters.Receipts.MakeReceiptPresenter>( container );
         // The payment block registers receipt creation, unpaid invoices, receipt preview, the
         // receipt list, the cash register and unpaid-invoice receipts.
         RegisterActivity<Fenrovo.Taltedex.Receipts.UnpaidInvoicesViewProxy, Fenrovo.Taltedex.Presenters.Receipts.IUnpaidInvoicesView, Fenrovo.Taltedex.Presenters.Receipts.UnpaidInvoicesPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Receipts.PreviewReceiptViewProxy, Fenrovo.Taltedex.Presenters.Receipts.IPreviewReceiptView, Fenrovo.Taltedex.Presenters.Receipts.PreviewReceiptPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Receipts.ReceiptsViewProxy, Fenrovo.Taltedex.Presenters.Receipts.IReceiptsView, Fenrovo.Taltedex.Presenters.Receipts.ReceiptsPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Receipts.CashRegisterViewProxy, Fenrovo.Taltedex.Presenters.Receipts.ICashRegisterView, Fenrovo.Taltedex.Presenters.Receipts.CashRegisterPresenter>( container );
         // The exchange-rate screen is taken from the Prices area and placed among the payment
         // screens. As elsewhere, its position in this method has no effect, because nothing is
         // resolved until a caller asks for IExchangeRatesView.
         RegisterActivity<Fenrovo.Taltedex.Prices.ExchangeRatesViewProxy, Fenrovo.Taltedex.Presenters.Prices.IExchangeRatesView, Fenrovo.Taltedex.Presenters.Prices.ExchangeRatesPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Receipts.UnpaidInvoiceReceiptsViewProxy, Fenrovo.Taltedex.Presenters.Receipts.IUnpaidInvoiceReceiptsView, Fenrovo.Taltedex.Presenters.Receipts.UnpaidInvoiceReceiptsPresenter>( container );
         // narudzbe
         RegisterActivity<Fenrovo.Taltedex.Orders.TakeOrderViewProxy, Fenrovo.Taltedex.Presenters.Orders.ITakeOrderView, Fenrovo.Taltedex.Presenters.Orders.TakeOrderPresenter>( container );
         // The order block registers taking an order, editing a product line and promotions within
         // an order, previewing and listing orders, a single order, proposals and derogations.
         RegisterActivity<Fenrovo.Taltedex.Orders.TakeOrderProductViewProxy, Fenrovo.Taltedex.Presenters.Orders.ITakeOrderProductView, Fenrovo.Taltedex.Presenters.Orders.TakeOrderProductPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Orders.TakeOrderPromotionsViewProxy, Fenrovo.Taltedex.Presenters.Orders.ITakeOrderPromotionsView, Fenrovo.Taltedex.Presenters.Orders.TakeOrderPromotionsPresenter>( container );
         // The mark-out-discounts screen comes from the Prices area and is grouped with order
         // taking. It is resolved through IMarkOutDiscountsView like any other entry.
         RegisterActivity<Fenrovo.Taltedex.Prices.MarkOutDiscountsViewProxy, Fenrovo.Taltedex.Presenters.Prices.IMarkOutDiscountsView, Fenrovo.Taltedex.Presenters.Prices.MarkOutDiscountsPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Orders.PreviewOrderViewProxy, Fenrovo.Taltedex.Presenters.Orders.IPreviewOrderView, Fenrovo.Taltedex.Presenters.Orders.PreviewOrderPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Orders.OrdersViewProxy, Fenrovo.Taltedex.Presenters.Orders.IOrdersView, Fenrovo.Taltedex.Presenters.Orders.OrdersPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Orders.OrderViewProxy, Fenrovo.Taltedex.Presenters.Orders.IOrderView, Fenrovo.Taltedex.Presenters.Orders.OrderPresenter>( container );
         // Undelivered proposals and order proposals are two separate screens. Keep the two
         // interface names distinct when adding similar screens, since each interface can hold
         // only one registration.
         RegisterActivity<Fenrovo.Taltedex.Orders.UndeliveredProposalsViewProxy, Fenrovo.Taltedex.Presenters.Orders.IUndeliveredProposalsView, Fenrovo.Taltedex.Presenters.Orders.UndeliveredProposalsPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Orders.OrderProposalsViewProxy, Fenrovo.Taltedex.Presenters.Orders.IOrderProposalsView, Fenrovo.Taltedex.Presenters.Orders.OrderProposalsPresenter>( container );
         // The derogation list and the derogation editor on the next line are separate
         // registrations, so each resolve attaches only the presenter for that one screen.
         RegisterActivity<Fenrovo.Taltedex.Orders.DerogationsViewProxy, Fenrovo.Taltedex.Presenters.Orders.IDerogationsView, Fenrovo.Taltedex.Presenters.Orders.DerogationsPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Orders.EditDerogationViewProxy, Fenrovo.Taltedex.Presenters.Orders.IEditDerogationView, Fenrovo.Taltedex.Presenters.Orders.EditDerogationPresenter>( container );
         // izdavanja
         RegisterActivity<Fenrovo.Taltedex.Sales.MakeSaleViewProxy, Fenrovo.Taltedex.Presenters.Sales.IMakeSaleView, Fenrovo.Taltedex.Presenters.Sales.MakeSalePresenter>( container );
         // The sales block mirrors the order block. It registers the make-sale screen with its
         // product and promotions sub-screens, preview, list, single sale and proposals, each as
         // its own interface and presenter.
         RegisterActivity<Fenrovo.Taltedex.Sales.MakeSaleProductViewProxy, Fenrovo.Taltedex.Presenters.Sales.IMakeSaleProductView, Fenrovo.Taltedex.Presenters.Sales.MakeSaleProductPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Sales.MakeSalePromotionsViewProxy, Fenrovo.Taltedex.Presenters.Sales.IMakeSalePromotionsView, Fenrovo.Taltedex.Presenters.Sales.MakeSalePromotionsPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Sales.PreviewSaleViewProxy, Fenrovo.Taltedex.Presenters.Sales.IPreviewSaleView, Fenrovo.Taltedex.Presenters.Sales.PreviewSalePresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Sales.SalesViewProxy, Fenrovo.Taltedex.Presenters.Sales.ISalesView, Fenrovo.Taltedex.Presenters.Sales.SalesPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Sales.SaleViewProxy, Fenrovo.Taltedex.Presenters.Sales.ISaleView, Fenrovo.Taltedex.Presenters.Sales.SalePresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Sales.SaleProposalsViewProxy, Fenrovo.Taltedex.Presenters.Sales.ISaleProposalsView, Fenrovo.Taltedex.Presenters.Sales.SaleProposalsPresenter>( container );
         // zalihe
         RegisterActivity<Fenrovo.Taltedex.Stocks.StocksViewProxy, Fenrovo.Taltedex.Presenters.Stocks.IStocksView, Fenrovo.Taltedex.Presenters.Stocks.StocksPresenter>( container );
         // The stock block registers the stock list, stock documents with preview and creation,
         // stock proposals, and product batches with batch creation.
         RegisterActivity<Fenrovo.Taltedex.Stocks.StockDocumentsViewProxy, Fenrovo.Taltedex.Presenters.Stocks.IStockDocumentsView, Fenrovo.Taltedex.Presenters.Stocks.StockDocumentsPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Stocks.PreviewStockDocumentViewProxy, Fenrovo.Taltedex.Presenters.Stocks.IPreviewStockDocumentView, Fenrovo.Taltedex.Presenters.Stocks.PreviewStockDocumentPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Stocks.MakeStockDocumentViewProxy, Fenrovo.Taltedex.Presenters.Stocks.IMakeStockDocumentView, Fenrovo.Taltedex.Presenters.Stocks.MakeStockDocumentPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Stocks.StockProposalViewProxy, Fenrovo.Taltedex.Presenters.Stocks.IStockProposalView, Fenrovo.Taltedex.Presenters.Stocks.StockProposalPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Stocks.ProductBatchesViewProxy, Fenrovo.Taltedex.Presenters.Stocks.IProductBatchesView, Fenrovo.Taltedex.Presenters.Stocks.ProductBatchesPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Stocks.MakeProductBatchViewProxy, Fenrovo.Taltedex.Presenters.Stocks.IMakeProductBatchView, Fenrovo.Taltedex.Presenters.Stocks.MakeProductBatchPresenter>( container );
         // poruke
         RegisterActivity<Fenrovo.Taltedex.Messages.MessagesViewProxy, Fenrovo.Taltedex.Presenters.Messages.IMessagesView, Fenrovo.Taltedex.Presenters.Messages.MessagesPresenter>( container );
         // The message editor is registered after the message list. Each resolve returns a new
         // proxy, so two editors open at once are separate objects.
         RegisterActivity<Fenrovo.Taltedex.Messages.EditMessageViewProxy, Fenrovo.Taltedex.Presenters.Messages.IEditMessageView, Fenrovo.Taltedex.Presenters.Messages.EditMessagePresenter>( container );
         // gradovi i kupci iz distributivne mreze
         RegisterActivity<Fenrovo.Taltedex.Organization.CitiesViewProxy, Fenrovo.Taltedex.Presenters.Organization.ICitiesView, Fenrovo.Taltedex.Presenters.Organization.CitiesPresenter>( container );
         // The organization screens cover the city list, adding a city and distributor customers,
         // under the distribution-network heading.
         RegisterActivity<Fenrovo.Taltedex.Organization.AddCityViewProxy, Fenrovo.Taltedex.Presenters.Organization.IAddCityView, Fenrovo.Taltedex.Presenters.Organization.AddCityPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Organization.DistributorCustomersViewProxy, Fenrovo.Taltedex.Presenters.Organization.IDistributorCustomersView, Fenrovo.Taltedex.Presenters.Organization.DistributorCustomersPresenter>( container );
         // prikazi slike
         RegisterActivity<Fenrovo.Taltedex.Pictures.PicturesViewProxy, Fenrovo.Taltedex.Presenters.Pictures.IPicturesView, Fenrovo.Taltedex.Presenters.Pictures.PicturesPresenter>( container );
         // The picture screens cover the list, picture info, editing, two IR picture lists and
         // editing an IR picture.
         RegisterActivity<Fenrovo.Taltedex.Pictures.PictureInfoViewProxy, Fenrovo.Taltedex.Presenters.Pictures.IPictureInfoView, Fenrovo.Taltedex.Presenters.Pictures.PictureInfoPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Pictures.EditPictureViewProxy, Fenrovo.Taltedex.Presenters.Pictures.IEditPictureView, Fenrovo.Taltedex.Presenters.Pictures.EditPicturePresenter>( container );
         // IIRPicturesView and IIRPictures2View are distinct interfaces with distinct proxies and
         // presenters. Resolving one never returns the other's proxy.
         RegisterActivity<Fenrovo.Taltedex.Pictures.IRPicturesViewProxy, Fenrovo.Taltedex.Presenters.Pictures.IIRPicturesView, Fenrovo.Taltedex.Presenters.Pictures.IRPicturesPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Pictures.IRPictures2ViewProxy, Fenrovo.Taltedex.Presenters.Pictures.IIRPictures2View, Fenrovo.Taltedex.Presenters.Pictures.IRPictures2Presenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Pictures.EditIRPictureViewProxy, Fenrovo.Taltedex.Presenters.Pictures.IEditIRPictureView, Fenrovo.Taltedex.Presenters.Pictures.EditIRPicturePresenter>( container );
         // ispis dokumenta
         RegisterActivity<Fenrovo.Taltedex.Printing.PrintConfigurationViewProxy, Fenrovo.Taltedex.Presenters.Printing.IPrintConfigurationView, Fenrovo.Taltedex.Presenters.Printing.PrintConfigurationPresenter>( container );
         // Print configuration and document printing are registered as two screens. Each resolve
         // attaches its presenter through the same initializer path as every other entry.
         RegisterActivity<Fenrovo.Taltedex.Printing.PrintDocumentsViewProxy, Fenrovo.Taltedex.Presenters.Printing.IPrintDocumentsView, Fenrovo.Taltedex.Presenters.Printing.PrintDocumentsPresenter>( container );
         // sigurnost
         RegisterActivity<Fenrovo.Taltedex.Security.LoginViewProxy, Fenrovo.Taltedex.Presenters.Security.ILoginView, Fenrovo.Taltedex.Presenters.Security.LoginPresenter>( container );
         // Login and password screens are registered like the rest, with no reuse. Each resolve
         // therefore creates a new proxy rather than returning one kept from an earlier resolve.
         RegisterActivity<Fenrovo.Taltedex.Security.PasswordViewProxy, Fenrovo.Taltedex.Presenters.Security.IPasswordView, Fenrovo.Taltedex.Presenters.Security.PasswordPresenter>( container );
         // sinkronizacija
         RegisterActivity<Fenrovo.Taltedex.Synchronization.SynchronizationViewProxy, Fenrovo.Taltedex.Presenters.Synchronization.ISynchronizationView, Fenrovo.Taltedex.Presenters.Synchronization.SynchronizationPresenter>( container );
         // The synchronization block registers the main sync screen, sync profiles, the sync table
         // editor and the sync password screen.
         RegisterActivity<Fenrovo.Taltedex.Synchronization.SyncProfilesViewProxy, Fenrovo.Taltedex.Presenters.Synchronization.ISyncProfilesView, Fenrovo.Taltedex.Presenters.Synchronization.SyncProfilesPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Synchronization.EditSyncTableViewProxy, Fenrovo.Taltedex.Presenters.Synchronization.IEditSyncTableView, Fenrovo.Taltedex.Presenters.Synchronization.EditSyncTablePresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Synchronization.SyncPasswordViewProxy, Fenrovo.Taltedex.Presenters.Synchronization.ISyncPasswordView, Fenrovo.Taltedex.Presenters.Synchronization.SyncPasswordPresenter>( container );
         // ostali izvjestaji
         RegisterActivity<Fenrovo.Taltedex.Reports.TotalsViewProxy, Fenrovo.Taltedex.Presenters.Reports.ITotalsView, Fenrovo.Taltedex.Presenters.Reports.TotalsPresenter>( container );
         // The remaining reports (totals, report details, real sales, customer ranks and sales
         // potential) follow. The unvisited-customers screen from the Customers area comes after
         // them under a repeated heading.
         RegisterActivity<Fenrovo.Taltedex.Reports.ReportDetailsViewProxy, Fenrovo.Taltedex.Presenters.Reports.IReportDetailsView, Fenrovo.Taltedex.Presenters.Reports.ReportDetailsPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Reports.RealSalesViewProxy, Fenrovo.Taltedex.Presenters.Reports.IRealSalesView, Fenrovo.Taltedex.Presenters.Reports.RealSalesPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Reports.CustomerRanksViewProxy, Fenrovo.Taltedex.Presenters.Reports.ICustomerRanksView, Fenrovo.Taltedex.Presenters.Reports.CustomerRanksPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Reports.SalesPotentialViewProxy, Fenrovo.Taltedex.Presenters.Reports.ISalesPotentialView, Fenrovo.Taltedex.Presenters.Reports.SalesPotentialPresenter>( container );
         // ostali izvjestaji
         RegisterActivity<Fenrovo.Taltedex.Customers.UnvisitedCustomersViewProxy, Fenrovo.Taltedex.Presenters.Customers.IUnvisitedCustomersView, Fenrovo.Taltedex.Presenters.Customers.UnvisitedCustomersPresenter>( container );
         // obavijesti
         RegisterActivity<Fenrovo.Taltedex.Offers.OffersViewProxy, Fenrovo.Taltedex.Presenters.Offers.IOffersView, Fenrovo.Taltedex.Presenters.Offers.OffersPresenter>( container );
         // The offer editor and the offer detail editor are separate screens registered after the
         // offer list.
         RegisterActivity<Fenrovo.Taltedex.Offers.EditOfferViewProxy, Fenrovo.Taltedex.Presenters.Offers.IEditOfferView, Fenrovo.Taltedex.Presenters.Offers.EditOfferPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.Offers.EditOfferDetailViewProxy, Fenrovo.Taltedex.Presenters.Offers.IEditOfferDetailView, Fenrovo.Taltedex.Presenters.Offers.EditOfferDetailPresenter>( container );
         // supervizija
         RegisterActivity<Fenrovo.Taltedex.Supervisors.ControlsViewProxy, Fenrovo.Taltedex.Presenters.Supervisors.IControlsView, Fenrovo.Taltedex.Presenters.Supervisors.ControlsPresenter>( container );
         // The supervision screens register the controls view and employee selection.
         RegisterActivity<Fenrovo.Taltedex.Supervisors.ChooseEmployeesViewProxy, Fenrovo.Taltedex.Presenters.Supervisors.IChooseEmployeesView, Fenrovo.Taltedex.Presenters.Supervisors.ChooseEmployeesPresenter>( container );
         // asset management
         RegisterActivity<Fenrovo.Taltedex.AssetManagement.FridgesViewProxy, Fenrovo.Taltedex.Presenters.AssetManagement.IFridgesView, Fenrovo.Taltedex.Presenters.AssetManagement.FridgesPresenter>( container );
         // The asset-management block covers fridges and fridge info, install, service and
         // uninstall requests, asset requests, inventories and surveys, fridge selection, the
         // all-assets list and the asset editor.
         RegisterActivity<Fenrovo.Taltedex.AssetManagement.FridgeInfoViewProxy, Fenrovo.Taltedex.Presenters.AssetManagement.IFridgeInfoView, Fenrovo.Taltedex.Presenters.AssetManagement.FridgeInfoPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.AssetManagement.MakeNewInstallRequestViewProxy, Fenrovo.Taltedex.Presenters.AssetManagement.IMakeNewInstallRequestView, Fenrovo.Taltedex.Presenters.AssetManagement.MakeNewInstallRequestPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.AssetManagement.MakeNewServiceRequestViewProxy, Fenrovo.Taltedex.Presenters.AssetManagement.IMakeNewServiceRequestView, Fenrovo.Taltedex.Presenters.AssetManagement.MakeNewServiceRequestPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.AssetManagement.MakeNewUninstallRequestViewProxy, Fenrovo.Taltedex.Presenters.AssetManagement.IMakeNewUninstallRequestView, Fenrovo.Taltedex.Presenters.AssetManagement.MakeNewUninstallRequestPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.AssetManagement.AssetRequestsViewProxy, Fenrovo.Taltedex.Presenters.AssetManagement.IAssetRequestsView, Fenrovo.Taltedex.Presenters.AssetManagement.AssetRequestsPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.AssetManagement.MakeNewAssetInventoryViewProxy, Fenrovo.Taltedex.Presenters.AssetManagement.IMakeNewAssetInventoryView, Fenrovo.Taltedex.Presenters.AssetManagement.MakeNewAssetInventoryPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.AssetManagement.AssetInventoriesViewProxy, Fenrovo.Taltedex.Presenters.AssetManagement.IAssetInventoriesView, Fenrovo.Taltedex.Presenters.AssetManagement.AssetInventoriesPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.AssetManagement.MakeNewAssetSurveyViewProxy, Fenrovo.Taltedex.Presenters.AssetManagement.IMakeNewAssetSurveyView, Fenrovo.Taltedex.Presenters.AssetManagement.MakeNewAssetSurveyPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.AssetManagement.MakeNewAssetSurveyDetailViewProxy, Fenrovo.Taltedex.Presenters.AssetManagement.IMakeNewAssetSurveyDetailView, Fenrovo.Taltedex.Presenters.AssetManagement.MakeNewAssetSurveyDetailPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.AssetManagement.AssetSurveysViewProxy, Fenrovo.Taltedex.Presenters.AssetManagement.IAssetSurveysView, Fenrovo.Taltedex.Presenters.AssetManagement.AssetSurveysPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.AssetManagement.ChooseFridgeViewProxy, Fenrovo.Taltedex.Presenters.AssetManagement.IChooseFridgeView, Fenrovo.Taltedex.Presenters.AssetManagement.ChooseFridgePresenter>( container );
         // AllFridgesViewProxy is registered for IAllAssetsView with AllAssetsPresenter. Callers
         // must resolve IAllAssetsView to reach it, because the key is the interface and not the
         // proxy's name.
         RegisterActivity<Fenrovo.Taltedex.AssetManagement.AllFridgesViewProxy, Fenrovo.Taltedex.Presenters.AssetManagement.IAllAssetsView, Fenrovo.Taltedex.Presenters.AssetManagement.AllAssetsPresenter>( container );
         RegisterActivity<Fenrovo.Taltedex.AssetManagement.EditAssetViewProxy, Fenrovo.Taltedex.Presenters.AssetManagement.IEditAssetView, Fenrovo.Taltedex.Presenters.AssetManagement.EditAssetPresenter>( container );
         // CylerexViewProxy and its interface and presenter come from the Reports namespaces but
         // are registered at the end of the asset-management block. The product-series screen that
         // follows is the last registration in Configure.
         RegisterActivity<Fenrovo.Taltedex.Reports.CylerexViewProxy, Fenrovo.Taltedex.Presenters.Reports.ICylerexView, Fenrovo.Taltedex.Presenters.Reports.CylerexPresenter>( container );
         // serije artikala i ostali izvjestaji
         RegisterActivity<Fenrovo.Taltedex.Products.ProductSeriesViewProxy, Fenrovo.Taltedex.Presenters.Products.IProductSeriesView, Fenrovo.Taltedex.Presenters.Products.ProductSeriesPresenter>( container );
      }

      /// <summary>
      /// Registrira UI activity kao sto je <see cref="MainViewProxy"/>
      /// u Funq spremnik. Na ovaj nacin se koristi Service Location desgin 
      /// pattern sa nize navedenim prednostima.
      /// 
      /// - Mogucnost zamjene View implementacije bez zadiranja u svaki modul. 
      ///   Prezenteri kao MainPresenter ovise direktno o sucelju IMainView a ne o njegovoj konkretnoj implementaciji.
      /// - Zamjenom UI modula sa josto tipa UIUnitTestsModule svi prezenteri u vise slojnoj arhitektuci iznad prezentacije
      ///   se mogu unit testirati bez podizanja konkretne GUI platforme.
      /// 
      /// Pri svakom resolviranju (fetchu) IView instance se poziva inicijalizacija metoda koja postavlja Presenter
      /// na novo kreirani konkretni View. Presenteri su fokusirani na logiku vezanu za konkretni View, komponente
      /// ili klijente koji pozivaju akcije MODEL sloja u svrhu prebacivanja u obrade poruka u threadove koji nisu
      /// GUI activne.
      /// </summary>
      /// <typeparam name="TViewProxy">Konkretna klasa UI objekta proxija koja se registrira u Funq IOC spremnik</typeparam>
      /// <typeparam name="TView">View interface koji stvarni/proxy view implementira</typeparam>
      /// <typeparam name="TPresenter">U pozadini se nalazi jedan Presenter za svaki View</typeparam>
      /// <param name="container">Factory dizajn patern zahtjeva da se instance UI view objekata dobivaju 
      /// kroz Service Location interface.</param>
      void RegisterActivity<TViewProxy, TView, TPresenter>( Container container )
         where TViewProxy : class, TView, new()
         where TView : IView
         where TPresenter : IPresenter
      {
         // Register<TView> stores a factory keyed by the interface and creates nothing yet. The
         // lambda ignores its container argument and calls new TViewProxy(), which the new()
         // constraint allows. The class and TView constraints make the created proxy convertible
         // to TView, so the factory's result matches the registered type. ReuseScope.None makes
         // the container run the factory on every resolve instead of caching an instance, so two
         // resolves of IMainView give two different MainViewProxy objects.
         container
         .Register<TView>( c => new TViewProxy() )
            .InitializedBy( ( c, v ) => { 
               // The initializer runs once on each newly created view, before the resolved view
               // reaches the caller. It fetches the presenter from the same container at that
               // moment, so a presenter that cannot be resolved fails the view's resolve, not
               // Configure. The TView : IView constraint is what gives v a Presenter property.
               v.Presenter = c.Resolve<TPresenter>(); 
         } )
         .ReusedWithin( ReuseScope.None );
      }
   }
}
