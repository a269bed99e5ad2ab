/*
 * Builds the business layer's dependency container: every manager, device service and higher-level
 * business service is registered against its interface with a factory lambda. Factories run only
 * when a type is first resolved, so the calls to c.Resolve inside them pull in dependencies at
 * that time, and registration order matters only in that everything must be registered before the
 * first resolve. Almost every registration is scoped to the container, so callers share one
 * instance per container. The composite services (licensing, authorization, configuration,
 * activity, credit control, operation) are wired from the managers and from each other.
 */
using Fenrovo.CompactFramework.Funq;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Services;

namespace Fenrovo.Taltedex.Business
{
	/// <summary>
	/// Registers the business-layer managers and services in the Funq container used by the Taltedex
	/// runtime.
	/// </summary>
	public class BusinessRuntimeModule : RuntimeModule<BusinessRuntimeModule>
	{
		/// <summary>
		/// Must run before anything is resolved from the container, because each service registered
		/// further down is built lazily from entries registered here.
		/// </summary>
		public override void Configure(Container container)
		{
			// The configuration and database managers are the base that licensing, authorization
			// and configuration services are later resolved from.
			container.Register<IConfigurationManager>(c => new ConfigurationManager()).ReusedWithin(ReuseScope.Container);
			container.Register<IDatabaseManager>(c => new DatabaseManager()).ReusedWithin(ReuseScope.Container);

			// Managers are built with parameterless constructors, so the container supplies no
			// dependencies to them; only the services below receive injected managers.
			container.Register<IActivityManager>(c => new ActivityManager()).ReusedWithin(ReuseScope.Container);
			container.Register<ICustomerManager>(c => new CustomerManager()).ReusedWithin(ReuseScope.Container);
			container.Register<IDocumentManager>(c => new DocumentManager()).ReusedWithin(ReuseScope.Container);
			container.Register<IExpressionManager>(c => new ExpressionManager()).ReusedWithin(ReuseScope.Container);
			container.Register<IMessageManager>(c => new MessageManager()).ReusedWithin(ReuseScope.Container);
			container.Register<IOrganizationManager>(c => new OrganizationManager()).ReusedWithin(ReuseScope.Container);

			container.Register<IOrderManager>(c => new OrderManager()).ReusedWithin(ReuseScope.Container);
			container.Register<IReceiptManager>(c => new ReceiptManager()).ReusedWithin(ReuseScope.Container);
			container.Register<ISaleManager>(c => new SaleManager()).ReusedWithin(ReuseScope.Container);
			container.Register<IProductManager>(c => new ProductManager()).ReusedWithin(ReuseScope.Container);
			container.Register<IStockManager>(c => new StockManager()).ReusedWithin(ReuseScope.Container);
			container.Register<IPictureManager>(c => new PictureManager()).ReusedWithin(ReuseScope.Container);

			container.Register<IPlanningManager>(c => new PlanningManager()).ReusedWithin(ReuseScope.Container);
			container.Register<IPriceManager>(c => new PriceManager()).ReusedWithin(ReuseScope.Container);
			container.Register<IQuestionnaireManager>(c => new QuestionnaireManager()).ReusedWithin(ReuseScope.Container);
			container.Register<ISurveyManager>(c => new SurveyManager()).ReusedWithin(ReuseScope.Container);
			container.Register<ITargetManager>(c => new TargetManager()).ReusedWithin(ReuseScope.Container);
			container.Register<IReportManager>(c => new ReportManager()).ReusedWithin(ReuseScope.Container);

			container.Register<IAssetManager>(c => new AssetManager()).ReusedWithin(ReuseScope.Container);

			// Required services
			container.Register<CompactFramework.Synchronization.INexusService>(c => new CompactFramework.Synchronization.NexusService()).ReusedWithin(ReuseScope.Container);
			// These platform services also take no constructor arguments and are shared for the
			// lifetime of the container.
			container.Register<CompactFramework.IO.IDownloadService>(c => new CompactFramework.IO.DownloadService()).ReusedWithin(ReuseScope.Container);
			container.Register<CompactFramework.Geolocation.IGeolocationService>(c => new CompactFramework.Geolocation.GeolocationService()).ReusedWithin(ReuseScope.Container);
			container.Register<CompactFramework.Media.IMediaService>(c => new CompactFramework.Media.MediaService()).ReusedWithin(ReuseScope.Container);
			container.Register<CompactFramework.Scanning.IBarcodeService>(c => new CompactFramework.Scanning.BarcodeService()).ReusedWithin(ReuseScope.Container);
			container.Register<CompactFramework.Connectivity.IBluetoothService>(c => new CompactFramework.Connectivity.BluetoothService()).ReusedWithin(ReuseScope.Container);
			container.Register<CompactFramework.Connectivity.INetworkService>(c => new CompactFramework.Connectivity.NetworkService()).ReusedWithin(ReuseScope.Container);

			// The printing service is registered against the business-layer interface rather than
			// a CompactFramework one.
			container.Register<IPrintingService>(c => new PrintingService()).ReusedWithin(ReuseScope.Container);

			// Singleton Services
			container.Register<CompactFramework.Licensing.ILicensingService>(c => new LicensingService(
				c.Resolve<IConfigurationManager>())).ReusedWithin(ReuseScope.Container);

			// Depends on the licensing registration above, so resolving authorization also creates
			// or reuses the shared licensing service.
			container.Register<IAuthorizationService>(c => new AuthorizationService(
				c.Resolve<IConfigurationManager>(), c.Resolve<CompactFramework.Licensing.ILicensingService>()))
				.ReusedWithin(ReuseScope.Container);

			// Resolving this pulls in the whole chain of configuration manager, licensing,
			// authorization, database and expression managers, all as the shared container
			// instances.
			container.Register<IConfigurationService>(c => new ConfigurationService(
				c.Resolve<IConfigurationManager>(), c.Resolve<IDatabaseManager>(), c.Resolve<IExpressionManager>(), 
				c.Resolve<IAuthorizationService>(), c.Resolve<CompactFramework.Licensing.ILicensingService>()))
				.ReusedWithin(ReuseScope.Container);

			// Receives six managers, the same shared instances other services get, so state held
			// in a manager is seen by every service using it.
			container.Register<IActivityService>(c => new ActivityService(
				c.Resolve<IActivityManager>(), c.Resolve<IPlanningManager>(), c.Resolve<IOrganizationManager>(),
				c.Resolve<ICustomerManager>(), c.Resolve<IDocumentManager>(), c.Resolve<IMessageManager>()))
				.ReusedWithin(ReuseScope.Container);

			// Registered separately so the operation service below can take it as a dependency
			// instead of building its own.
			container.Register<ICreditControllerService>(c => new CreditControllerService(
				c.Resolve<IDocumentManager>(), c.Resolve<IReceiptManager>()))
				.ReusedWithin(ReuseScope.Container);

			// The widest service: it takes ten managers plus the credit controller and
			// configuration services, so its first resolve triggers construction of most of the
			// graph.
			container.Register<IOperationService>(c => new OperationService(
				c.Resolve<IOrderManager>(), c.Resolve<ISaleManager>(), c.Resolve<IDocumentManager>(), c.Resolve<IProductManager>(),
				c.Resolve<IPriceManager>(), c.Resolve<IStockManager>(), c.Resolve<IReceiptManager>(), c.Resolve<IQuestionnaireManager>(),
				c.Resolve<ISurveyManager>(), c.Resolve<IPictureManager>(), c.Resolve<ICreditControllerService>(), c.Resolve<IConfigurationService>()))
				.ReusedWithin(ReuseScope.Container);

			// The only registration using ReuseScope.Request; InitializedBy runs on each instance
			// the container creates, setting its default path to the Pdf documents folder before
			// the caller receives it.
			container.Register<CompactFramework.Pdf.IPdfService>(c => new CompactFramework.Pdf.PdfService())
				.InitializedBy((c, service) => service.SetDefaultPath(Common.LocalSettings.GetDocumentsFolder("Pdf", false)))
				.ReusedWithin(ReuseScope.Request);

			container.Register<CompactFramework.Mailing.IMailService>(c => new CompactFramework.Mailing.MailService())
				.ReusedWithin(ReuseScope.Container);

			// The factory returns the existing PermissionsService.Current object rather than
			// constructing one, so the container hands out that static instance.
			container.Register<CompactFramework.Runtime.IPermissionsService>(c => CompactFramework.Runtime.PermissionsService.Current)
				.ReusedWithin(ReuseScope.Container);
		}
	}
}
