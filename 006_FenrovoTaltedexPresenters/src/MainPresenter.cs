/*
 * Runs the application's main shell. On load it picks one of three paths: a first synchronization
 * when no database exists, an auto-started "SyncUpdate" when the last synced app version differs
 * from the running one, or the normal startup. Normal startup checks the version, aligns the
 * culture, may ask for login and then handles the open/close-day flow. Menu items pass through
 * CanNavigateToAsync, which enforces the daily data and photo sync rules, and are then mapped by
 * name in NavigateToAsync to child views; after a child view closes, the affected dashboard
 * widgets are reloaded. Toolbar actions are created by AddNavigationActions with most of them
 * hidden, and PrepareNavigationActions shows or hides them according to the day state. The cached
 * NavigationConfigurator and the time of the last successful login are shared between these flows.
 */
namespace Fenrovo.Taltedex.Presenters
{
	using System;
	using System.Linq;
	using System.Threading.Tasks;
	using Fenrovo.CompactFramework.Collections;
	using Fenrovo.CompactFramework.ComponentModel;
	using Fenrovo.CompactFramework.Logging;
	using Fenrovo.CompactFramework.Presentation;
	using Fenrovo.CompactFramework.Utils;
	using Fenrovo.Taltedex.Business.Common;
	using Fenrovo.Taltedex.Business.Model;
	using Fenrovo.Taltedex.Business.Model.Activities;
	using Fenrovo.Taltedex.Business.Services;
	using Fenrovo.Taltedex.Presenters.Activities;
	using Fenrovo.Taltedex.Presenters.AssetManagement;
	using Fenrovo.Taltedex.Presenters.Campaigns;
	using Fenrovo.Taltedex.Presenters.Configuration;
	using Fenrovo.Taltedex.Presenters.Customers;
	using Fenrovo.Taltedex.Presenters.Documents;
	using Fenrovo.Taltedex.Presenters.Messages;
	using Fenrovo.Taltedex.Presenters.Offers;
	using Fenrovo.Taltedex.Presenters.Orders;
	using Fenrovo.Taltedex.Presenters.Organization;
	using Fenrovo.Taltedex.Presenters.Prices;
	using Fenrovo.Taltedex.Presenters.Products;
	using Fenrovo.Taltedex.Presenters.Properties;
	using Fenrovo.Taltedex.Presenters.Questionnaires;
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

	public class MainPresenter : SmartPartContainerPresenter<IMainView>
	{
		private readonly IConfigurationService _configurationService;
		private readonly IActivityService _activityService;
		private readonly IOperationService _operationService;
		/// <summary>
		/// Set by ShowLoginView after each successful login and read by DisplayOpenCloseDayView to
		/// skip a second login within five minutes; it stays null until the first successful login.
		/// </summary>
		private DateTime? _appLastAuthentificated;
		/// <summary>
		/// Created on first access through the NavigationConfigurator property and disposed and
		/// nulled by ClearNavigationItems, so the next access builds a fresh one with current
		/// settings and culture.
		/// </summary>
		private NavigationConfigurator _navigationConfigurator;

		/// <summary>
		/// PerformActionAsync switches on these names, so each must match the name given to the
		/// NavigationAction built in AddNavigationActions or the action falls through to the
		/// default case.
		/// </summary>
		public const string NavigationActionLogin = "Login";
		public const string NavigationActionCashRegister = "CashRegister";
		public const string NavigationActionSyncOnline = "SyncOnline";
		public const string NavigationActionSyncPictures = "SyncPictures";
		public const string NavigationActionOpenDay = "OpenDay";
		public const string NavigationActionCloseDay = "CloseDay";
		public const string NavigationActionNewMessage = "New message";
		public const string NavigationActionQuickSupport = "QuickSupport";
		public const string NavigationActionDeleteProfileJson = "DeleteProfileJson";
		public const string NavigationActionTestSyncTable = "ST";

		public MainPresenter(IConfigurationService configurationService, IActivityService activityService, IOperationService operationService)
		{
			_configurationService = configurationService;
			_activityService = activityService;
			_operationService = operationService;
		}

		public override void ConfigureView()
		{
			// Rebuilds the toolbar actions with their default visibility; PrepareNavigationActions
			// later decides which hidden ones to show.
			AddNavigationActions();
		}

		public override void RebindData()
		{
			// Clears and rebuilds the menu groups and dashboard, then shows the actions that apply
			// to an open day.
			ReloadNavigationItems();
		}

		protected override async Task OnLoadDataAsync()
		{
			try
			{
				// The profile-recovery warning is shown before any database check, so it appears
				// on every load while that setting is on.
				if (LocalSettings.ProfileRecoverFromDB)
				{
					await View.ShowWarningAsync(Resources.SynchronizationConfig_RecoveryProfile);
				}

				if (!_configurationService.DatabaseManager.DatabaseExists())
				{
					// A missing database leaves nothing to start from, so the sync view opens with
					// no operation and without auto-start, and the user starts it.
					await PerformSynchronizationAsync(null, false); // Navigate to sync view
				}
				else
				{
					// Traced receipts are exported before either the version comparison or the
					// startup, so this runs on every load that finds a database.
					_operationService.ExportTracedReceipts();
					var lastSyncVersion = _configurationService.DatabaseManager.GetLastSyncAppVersion();
					// Startup continues only when a last synced version is recorded and equals the
					// running version; a null value or any difference auto-starts a "SyncUpdate"
					// sync, which reruns startup itself if the sync presenter reports a changed
					// context.
					if (lastSyncVersion != null && _configurationService.ApplicationVersion == lastSyncVersion)
					{
						await PerformStartupOperationsAsync(true);
					}
					else
					{
						await PerformSynchronizationAsync("SyncUpdate", true);
					}
				}
			}
			catch (Exception error)
			{
				// Any exception from the steps above is handed to the view rather than escaping
				// the load.
				await View.HandleExceptionAsync(error);
			}
		}

		public override async Task PerformActionAsync(NavigationAction action)
		{
			switch (action.Name)
			{
				case NavigationActionLogin:
					// After a successful login the actions are rebuilt, all hidden except sync and
					// quick support, and the open/close-day flow then sets their visibility.
					if (await ShowLoginView())
					{
						AddNavigationActions();
						await PerformOpenCloseDaysAsync();
					}
					break;

				case NavigationActionCashRegister:
					using (var cashRegisterView = GetView<ICashRegisterView>())
					{
						await View.DisplayPresentationViewAsync(cashRegisterView, (PredefinedButtons.OK | PredefinedButtons.Cancel));
					}
					break;

				case NavigationActionSyncOnline:
					await PerformSynchronizationAsync();
					break;

				case NavigationActionSyncPictures:
					await PerformSynchronizationAsync("SendPictures", true);
					break;

				case NavigationActionNewMessage:
					using (var messageView = GetView<IEditMessageView>())
					{
						messageView.Message = null;
						messageView.Category = MessageCategories.None;
						await View.DisplayPresentationViewAsync(messageView, (PredefinedButtons.OK | PredefinedButtons.Cancel));
					}
					break;

				case NavigationActionQuickSupport:
					await View.ShowQuickSupport();
					break;

				case NavigationActionOpenDay:
					await PerformOpenCloseDaysAsync();
					break;

				case NavigationActionCloseDay:
					// On OK, DisplayOpenCloseDayView has already reset the current employee day;
					// the menu and dashboard are then cleared, the configurator disposed, and only
					// Open Day is left visible among the day-gated actions.
					var closeDayConfirmed = await DisplayOpenCloseDayView(OpenCloseDayAction.Close, ApplicationContext.Current.CurrentEmployeeDay);
					if (closeDayConfirmed)
					{
						Log.Info("Day closed... should reconfigure view.");
						ClearNavigationItems();
						PrepareNavigationActions(OpenCloseDayAction.Open);
					}
					break;

				case NavigationActionDeleteProfileJson:
					// Both the XML and the JSON settings files are deleted when either one exists,
					// and an info message is shown; when neither exists a warning is shown.
					if (LocalSettings.ExistJsonSettings() || LocalSettings.ExistXmlSettings())
					{
						LocalSettings.DeleteXml();
						LocalSettings.DeleteJson();
						await View.ShowInfoAsync("Fisierul de configurare a fost sters.");
					}
					else
					{
						await View.ShowWarningAsync("Fisierul de configurare nu a fost gasit !");
					}
					break;

				case NavigationActionTestSyncTable:
					using (var view = GetView<IEditSyncTableView>())
					{
						await View.DisplayPresentationViewAsync(view, (PredefinedButtons.Save | PredefinedButtons.Close));
					}
					break;

				default:
					// Unknown action names just show their caption text.
					await View.ShowInfoAsync(action.Text);
					break;
			}
		}

		protected override async Task<bool> CanNavigateToAsync(NavigationItem item)
		{
			// Only the "Customers" item is gated; every other item is always allowed.
			if (item.Name == "Customers")
			{
				// With SyncMandatoryOncePerDay on, a missing last data sync or one on an earlier
				// calendar date blocks entry; a sync yesterday at 23:50 blocks entry today at
				// 00:10 because only the dates are compared.
				if (ApplicationContext.Current.GetSetting("SyncMandatoryOncePerDay", false))
				{
					var lastSyncDataDateTime = _configurationService.DatabaseManager.GetLastTimeSync(SyncOperations.DataCommands);
					if (!lastSyncDataDateTime.HasValue || lastSyncDataDateTime?.Date < DateTime.Now.Date)
					{
						await View.ShowWarningAsync(Resources.Synchronization_NeedSyncDataOnceDay);
						return false;
					}
				}

				// The photo rule applies only while photos are waiting to be sent; the
				// "SendPictures" key is the same operation name that the SyncPictures action
				// passes to the sync view.
				if (ApplicationContext.Current.GetSetting("SendPicturesOncePerDay", false) && _operationService.PictureManager.HasPhotosToSend())
				{
					var lastSyncPicturesDateTime = _configurationService.DatabaseManager.GetLastTimeSync("SendPictures");
					if (!lastSyncPicturesDateTime.HasValue || lastSyncPicturesDateTime?.Date < DateTime.Now.Date)
					{
						await View.ShowWarningAsync(Resources.Synchronization_NeedSyncPhotosOnceDay);
						return false;
					}
				}
			}
			return true;
		}

		protected override async Task NavigateToAsync(NavigationItem item)
		{
			switch (item.Name)
			{
				case "Supervisors":
					using (var controlsView = GetView<IControlsView>())
					{
						await View.DisplayPresentationViewAsync(controlsView);
					}
					break;

				case "Customers":
					// When the current employee day is not today and the user lacks the right to
					// close working days, the open/close-day flow runs instead of the customer
					// list.
					if (ApplicationContext.Current.CurrentEmployeeDay.Date.Date != DateTime.Now.Date && !_configurationService.Authorization.CanCloseWorkingDay()) // Open/close day if needed.
					{
						await PerformOpenCloseDaysAsync();
						return;
					}

					await ShowCustomersAsync();

					// The same check is repeated after the customer list closes, since the current
					// day may have changed while it was shown, and the open/close flow then runs
					// again.
					if (ApplicationContext.Current.CurrentEmployeeDay.Date.Date != DateTime.Now.Date && !_configurationService.Authorization.CanCloseWorkingDay()) // Open/close autoclosed day. 
					{
						await PerformOpenCloseDaysAsync();
						return;
					}
					break;

				case "OtherActivities":
					using (var otherActivitiesView = GetView<IOtherActivitiesView>())
					{
						await View.DisplayPresentationViewAsync(otherActivitiesView);
					}
					// After a child view closes, the dashboard widgets whose data it can change
					// are reloaded by their DashboardWidgetAction names.
					await View.ReloadDashboardItemsAsync(nameof(DashboardWidgetAction.ActivityReport));
					break;

				case "DistributorCustomers":
					using (var distributorCustomersMappingView = GetView<IDistributorCustomersView>())
					{
						await View.DisplayPresentationViewAsync(distributorCustomersMappingView);
					}
					break;

				case "Messages":
					using (var messagesView = GetView<IMessagesView>())
					{
						messagesView.Title = item.Text;
						messagesView.VerifyReadMessages = false;
						await View.DisplayPresentationViewAsync(messagesView);
					}
					await View.ReloadDashboardItemsAsync(nameof(DashboardWidgetAction.Messages));
					break;

				case "Security":
					await ShowChangePasswordAsync();
					break;

				case "Settings":
					using (var configurationView = GetView<ISettingsView>())
					{
						await View.DisplayPresentationViewAsync(configurationView, (PredefinedButtons.OK | PredefinedButtons.Cancel | PredefinedButtons.Save));
					}
					break;

				case "Questionnaires":
					using (var view = GetView<IQuestionnairesView>())
					{
						view.Title = item.Text;
						view.SelectedCustomer = null;
						await View.DisplayPresentationViewAsync(view);
					}
					break;

				case "Surveys":
					using (var view = GetView<ISurveysView>())
					{
						view.SelectedCustomer = null;
						await View.DisplayPresentationViewAsync(view);
					}
					break;

				case "ProductInfo":
					using (var presentationView = GetView<IProductsInfoResultView>())
					{
						presentationView.SelectedCustomer = null;
						await View.DisplayPresentationViewAsync(presentationView);
					}
					break;

				case "Presentations":
					using (var view = GetView<IMultimediaDocumentsView>())
					{
						view.SelectedCustomer = null;
						view.Title = item.Text;
						await View.DisplayPresentationViewAsync(view);
					}
					break;

				case "Offers":
					using (var view = GetView<IOffersView>())
					{
						await View.DisplayPresentationViewAsync(view);
					}
					break;

				case "Orders":
					using (var ordersView = GetView<IOrdersView>())
					{
						await View.DisplayPresentationViewAsync(ordersView);
					}
					await View.ReloadDashboardItemsAsync(nameof(DashboardWidgetAction.Orders), nameof(DashboardWidgetAction.Totals));
					break;

				case "Sales":
					using (var salesView = GetView<ISalesView>())
					{
						await View.DisplayPresentationViewAsync(salesView);
					}
					await View.ReloadDashboardItemsAsync(nameof(DashboardWidgetAction.Sales), nameof(DashboardWidgetAction.Totals));
					break;

				case "Returns":
					using (var salesView = GetView<ISalesView>())
					{
						// Returns reuse the sales view with DisplayReturns set, and reload the
						// returns and totals widgets instead of sales.
						salesView.DisplayReturns = true;
						await View.DisplayPresentationViewAsync(salesView);
					}
					await View.ReloadDashboardItemsAsync(nameof(DashboardWidgetAction.Returns), nameof(DashboardWidgetAction.Totals));
					break;

				case "Receipts":
					using (var view = GetView<IReceiptsView>())
					{
						view.SelectedCustomer = null;
						await View.DisplayPresentationViewAsync(view);
					}
					await View.ReloadDashboardItemsAsync(nameof(DashboardWidgetAction.Receipts), nameof(DashboardWidgetAction.Totals));
					break;

				case "UnpaidInvoices":
					using (var view = GetView<IUnpaidInvoicesView>())
					{
						view.SelectedCustomer = null;
						await View.DisplayPresentationViewAsync(view);
					}
					break;

				case "DocumentSeries":
					using (var view = GetView<IDocumentSeriesView>())
					{
						// The series view opens for no particular document type, with no print
						// layout and without forcing series activation.
						view.DocumentType = DocumentType.Unspecified;
						view.PrintLayout = null;
						view.MandatorySeriesActivation = false;
						await View.DisplayPresentationViewAsync(view);
					}
					break;

				case "Stocks":
					using (var stocksView = GetView<IStocksView>())
					{
						await View.DisplayPresentationViewAsync(stocksView);
					}
					break;

				case "StockDocuments":
					using (var view = GetView<IStockDocumentsView>())
					{
						// Both stock note and unloading note types are combined as flags, and
						// stock operations are allowed from this entry point.
						view.StockTypes = StockDocumentTypes.StockNote | StockDocumentTypes.UnloadingNote;
						view.AllowStockOperations = true;
						await View.DisplayPresentationViewAsync(view);
					}
					await View.ReloadDashboardItemsAsync(nameof(DashboardWidgetAction.StockDocuments), nameof(DashboardWidgetAction.Stocks));
					break;

				case "Promotions":
					using (var promotionsView = GetView<IPromotionsView>())
					{
						await View.DisplayPresentationViewAsync(promotionsView);
					}
					break;

				case "CreditInfo":
					using (var view = GetView<ICreditInfoView>())
					{
						await View.DisplayPresentationViewAsync(view);
					}
					break;

				case "Targets":
					using (var view = GetView<ITargetsView>())
					{
						await View.DisplayPresentationViewAsync(view);
					}
					break;

				case "ExchangeRates":
					using (var view = GetView<IExchangeRatesView>())
					{
						view.ExchageRateContext = ExchageRateContext.Bank;
						await View.DisplayPresentationViewAsync(view, (PredefinedButtons.OK | PredefinedButtons.Cancel), PresentationMode.Default);
					}
					break;

				case "About":
					using (var view = GetView<IAboutView>())
					{
						await View.DisplayPresentationViewAsync(view, (PredefinedButtons.OK | PredefinedButtons.Cancel), PresentationMode.Default);
					}
					break;

				case "Products":
					using (var view = GetView<IProductsView>())
					{
						view.Title = item.Text;
						await View.DisplayPresentationViewAsync(view);
					}
					break;

				case "Totals":
					using (var view = GetView<ITotalsView>())
					{
						await View.DisplayPresentationViewAsync(view);
					}
					break;

				case "CustomerRanks":
					using (var view = GetView<ICustomerRanksView>())
					{
						await View.DisplayPresentationViewAsync(view);
					}
					break;

				case "KPIs":
					using (var view = GetView<IKPIsView>())
					{
						view.CustomerID = null;
						await View.DisplayPresentationViewAsync(view);
					}
					break;

				case "Campaigns":
					using (var view = GetView<ICampaignsView>())
					{
						view.CustomerID = null;
						view.Title = item.Text;
						await View.DisplayPresentationViewAsync(view);
					}
					break;

				case "AssetRequests":
					using (var view = GetView<IAssetRequestsView>())
					{
						view.SelectedCustomer = null;
						await View.DisplayPresentationViewAsync(view);
					}
					break;

				case "AssetInventories":
					using (var view = GetView<IAssetInventoriesView>())
					{
						view.SelectedCustomer = null;
						await View.DisplayPresentationViewAsync(view);
					}
					break;

				case "AssetSurveys":
					using (var view = GetView<IAssetSurveysView>())
					{
						view.SelectedCustomer = null;
						await View.DisplayPresentationViewAsync(view);
					}
					break;

				case "AllAssets":
					using (var view = GetView<IAllAssetsView>())
					{
						await View.DisplayPresentationViewAsync(view);
					}
					break;

				case "Cylerex":
					using (var view = GetView<ICylerexView>())
					{
						await View.DisplayPresentationViewAsync(view);
					}
					break;

				default:
					// Item names with no matching case only show their text.
					await View.ShowInfoAsync(item.Text);
					break;
			}
		}

		public async Task ReloadNavigationItems()
		{
			// Groups and dashboard are cleared first so AddNavigationItemsAsync does not add them
			// a second time.
			View.ClearNavigationGroups(refresh: true);
			View.ClearDashboardItems();
			await AddNavigationItemsAsync();
			PrepareNavigationActions(OpenCloseDayAction.Close);
		}

		/// <summary>
		/// True only while no database exists, the same condition that sends OnLoadDataAsync
		/// straight to synchronization.
		/// </summary>
		public bool IsNeededSyncronization => !_configurationService.DatabaseManager.DatabaseExists();

		public NavigationConfigurator NavigationConfigurator =>
			_navigationConfigurator ?? (_navigationConfigurator = new NavigationConfigurator(_configurationService, NavigationContext.Main));

		private async Task AddNavigationItemsAsync()
		{
			var loginItem = View.GetNavigationAction(NavigationActionLogin);
			// Groups and dashboard are added only while the view has no Login action; the splash
			// is hidden once they are in place.
			if (loginItem == null)
			{
				View.AddNavigationGroups(NavigationConfigurator.NavigationGroups, refresh: true);
				await NavigationConfigurator.ConfigureDashboardAsync(View);
				View.SetBackgorundSplashVisible(false);
			}
		}

		private void ClearNavigationItems()
		{
			View.ClearNavigationGroups(refresh: true);
			View.ClearDashboardItems();
			View.SetBackgorundSplashVisible(true);
			// Disposing and nulling the configurator makes the next NavigationConfigurator access
			// build a new one, so menu groups are rebuilt after a day close or restart.
			DisposeHelper.DisposeAndNullify(ref _navigationConfigurator);
		}

		/// <summary>
		/// Returns true only when the sync presenter reports that the sync context changed; in that
		/// case startup runs again before returning.
		/// </summary>
		private async Task<bool> PerformSynchronizationAsync(string syncOperation = null, bool autoStartSync = false)
		{
			using (var view = GetView<ISynchronizationView>())
			{
				var viewMode = PresentationMode.Default;
				view.SyncOperation = syncOperation;
				view.AutoStartSync = autoStartSync;
				await View.DisplayPresentationViewAsync(view, (PredefinedButtons.OK | PredefinedButtons.Cancel), viewMode);

				var customerDirectiveView = view.Presenter as SynchronizationPresenter;
				if (customerDirectiveView?.VerifySyncContextChanged() == true)
				{
					await Task.Delay(300);
					// Database readiness is queried again because the sync may have created it,
					// and authentication is skipped on this rerun.
					await PerformStartupOperationsAsync(_configurationService.DatabaseManager.DatabaseExists(), true);
					return true;
				}
			}
			return false;
		}

		private async Task PerformStartupOperationsAsync(bool isDatabaseReady, bool skipAuthentication = false)
		{
			// Navigation is always cleared first, so every exit below leaves the menu empty unless
			// the open/close-day flow succeeds.
			ClearNavigationItems();

			if (isDatabaseReady)
			{
				var versionValidationResult = _configurationService.CheckApplicationVersion();
				if (!versionValidationResult.IsValid)
				{
					await View.ShowWarningAsync(versionValidationResult.Message);
					// With None, the cash register, pictures, new message, open day and close day
					// actions are all hidden, leaving only sync and quick support usable after a
					// version failure.
					PrepareNavigationActions(OpenCloseDayAction.None);
					return;
				}

				var settingsLCID = _configurationService.ConfigurationManager.GetDefaultLCID();
				// When the configured LCID differs from the saved one, it is saved to JSON and set
				// as the default culture, and the actions are rebuilt so their captions are read
				// again from Resources.
				if (LocalSettings.Instance.LCID != settingsLCID)
				{
					LocalSettings.Instance.LCID = settingsLCID;
					LocalSettings.SaveJson();

					var culture = new System.Globalization.CultureInfo(settingsLCID);
					System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = culture;
					System.Globalization.CultureInfo.DefaultThreadCurrentCulture = culture;
					AddNavigationActions();
				}

				var goOn = true;
				// Login is asked only when startup is not a rerun after sync and the configuration
				// requires it; a cancelled login stops before the open/close-day flow.
				if (!skipAuthentication && _configurationService.NeedsAuthentication)
				{
					goOn = await ShowLoginView();
				}

				if (goOn)
				{
					await PerformOpenCloseDaysAsync();
				}
			}
			else
			{
				Log.Info("Database is not ready...");
				PrepareNavigationActions(OpenCloseDayAction.None);
			}
		}

		/// <summary>
		/// Decides from the last recorded employee day whether to reject, close, reopen or open a
		/// day, then either enables the full navigation or leaves only Open Day available.
		/// </summary>
		private async Task PerformOpenCloseDaysAsync()
		{
			var goOn = true;
			var lastEmployeeDay = _activityService.ActivityManager.GetLastEmployeeDay();
			if (lastEmployeeDay != null)
			{
				// A last day dated after today is reported and the flow stops, so no day is
				// opened.
				if (lastEmployeeDay.Date > DateTime.Today)
				{
					await View.ShowInfoAsync(string.Format(Resources.OpenCloseDays_InvalidEmployeeDayDate, lastEmployeeDay.Date));
					goOn = false;
				}
				else if (lastEmployeeDay.Date < DateTime.Today)
				{
					// A past day that was a working day, or whose type tracks kilometers, must be
					// closed first when still open; cancelling that close stops the flow.
					if (lastEmployeeDay.IsWorkingDay() || lastEmployeeDay.DayType.TrackKm)
					{
						if (!lastEmployeeDay.IsClosed())
						{
							goOn = await DisplayOpenCloseDayView(OpenCloseDayAction.Close, lastEmployeeDay); // Last day should be closed along game.
						}
					}

					var unclosedDays = false;
					if (goOn)
					{
						// Business days run from the day after the last recorded day up to today;
						// for example a last day of Monday and a today of Thursday asks for
						// Tuesday through Thursday.
						var businessDays = _activityService.ActivityManager.GetBusinessDays(lastEmployeeDay.Date.AddDays(1), DateTime.Today);
						unclosedDays = !businessDays.IsNullOrEmpty();
						if (unclosedDays)
						{
							// The plural message with a count is used when more than one day is
							// returned, and the singular one otherwise.
							var warningText = businessDays.Count > 1 ? string.Format(Resources.OpenCloseDays_UnclosedDaysMessage, businessDays.Count, lastEmployeeDay.Date.FormatShortDate(), DateTime.Today.FormatShortDate()) :
								string.Format(Resources.OpenCloseDays_UnclosedDayMessage, lastEmployeeDay.Date.FormatShortDate(), DateTime.Today.FormatShortDate());
							// Only a No answer continues to the close-days view; Yes stops the
							// flow, and the close-days view must then end with OK to go on.
							goOn = await View.ShowYesNoQuestionAsync(warningText) == ViewResult.No;
							if (goOn)
							{
								using (var closeDaysView = GetView<ICloseDaysView>())
								{
									closeDaysView.BusinessDays = businessDays;
									goOn = await View.DisplayPresentationViewAsync(closeDaysView, (PredefinedButtons.OK | PredefinedButtons.Cancel), PresentationMode.Default) == ViewResult.OK;
								}
							}
						}
					}

					if (goOn)
					{
						// The 250 ms pause is added only when no unclosed-days dialogs were shown
						// just before the open-day view.
						if (!unclosedDays)
						{
							await Task.Delay(250);
						}
						goOn = await DisplayOpenCloseDayView(OpenCloseDayAction.Open, null);
					}
				}
				else
				{
					// For a day already dated today, a closed working day is offered for reopening
					// and a non-working day is opened over that same day; an open working day
					// needs no view and goOn stays true.
					if (lastEmployeeDay.IsWorkingDay() && lastEmployeeDay.IsClosed())
					{
						goOn = await DisplayOpenCloseDayView(OpenCloseDayAction.Reopen, lastEmployeeDay);
					}
					else if (!lastEmployeeDay.IsWorkingDay())
					{
						goOn = await DisplayOpenCloseDayView(OpenCloseDayAction.Open, lastEmployeeDay);
					}
				}
			}
			else
			{
				// With no recorded day at all, a new day is opened.
				goOn = await DisplayOpenCloseDayView(OpenCloseDayAction.Open, null);
			}

			if (goOn)
			{
				// On success the menu is built first, then the actions are set for an open day,
				// then messages, exchange rates and unconfirmed orders are checked in that order.
				await AddNavigationItemsAsync();
				PrepareNavigationActions(OpenCloseDayAction.Close); // Enable navigation actions
				// VerifyNewMessages reads the configurator field directly, so it relies on
				// AddNavigationItemsAsync having created it just above.
				await VerifyNewMessages();
				await VerifyExchangeRates();
				await new ValidateUnconfirmedOrdersTask(View, _operationService.OrderManager).ExecuteAsync();
			}
			else
			{
				PrepareNavigationActions(OpenCloseDayAction.Open);
			}
		}

		private async Task<bool> DisplayOpenCloseDayView(OpenCloseDayAction action, EmployeeDay employeeDay)
		{
			// A login is required only for opening a day under password-based authentication, and
			// it is skipped when the last successful login was under five minutes ago: a login at
			// 08:00 skips it at 08:03 but not at 08:06.
			if (action == OpenCloseDayAction.Open && ApplicationContext.Current.GetSetting("PasswordBasedAuthentication", false))
			{
				bool goOn = true;
				if (_appLastAuthentificated.HasValue)
				{
					if ((DateTime.Now - _appLastAuthentificated.Value).TotalMinutes < 5)
					{
						goOn = false;
					}
				}
				if (goOn)
				{
					// A cancelled login returns false without showing the day view.
					if (!await ShowLoginView())
						return false;
				}
			}

			using (var openCloseDayView = GetView<IOpenCloseDayView>())
			{
				openCloseDayView.Action = action;
				openCloseDayView.EmployeeDay = employeeDay;
				// The day view always saves the day itself and never allows changing the day type.
				openCloseDayView.ShouldSaveDay = true;
				openCloseDayView.CanChangeDayType = false;

				var goOn = await View.DisplayPresentationViewAsync(openCloseDayView, (PredefinedButtons.OK | PredefinedButtons.Cancel), PresentationMode.Default) == ViewResult.OK;
				if (goOn && action == OpenCloseDayAction.Close)
				{
					// Only a confirmed close resets the current employee day held in the
					// application context.
					ApplicationContext.Current.ResetCurrentEmployeeDay();
				}
				return goOn;
			}
		}

		private async Task VerifyExchangeRates()
		{
			// Missing exchange rates for today only produce a warning and never block the flow.
			if (_operationService.UseCurrencyPrices)
			{
				if (!_operationService.PriceManager.HasExchangeRates(DateTime.Today))
				{
					await View.ShowWarningAsync(Resources.Prices_MissingTodayExchangeRates);
				}
			}
		}

		private async Task VerifyNewMessages()
		{
			if (_configurationService.Authorization.CanViewMessages())
			{
				var newMessagesCount = _activityService.MessageManager.GetNewMessagesCount();
				// A positive unread count triggers a warning with that count, then the messages
				// view in read-verification mode with only a Cancel button.
				if (newMessagesCount > 0)
				{
					await View.ShowWarningAsync(string.Format(Resources.Messages_VerifyUnreadMessages, newMessagesCount));
					using (var messagesView = GetView<IMessagesView>())
					{
						messagesView.VerifyReadMessages = true;
						// The title comes from the first menu group that contains a "Messages"
						// item; when none does, the view keeps its own title.
						var navigationItem = _navigationConfigurator.NavigationGroups.Select(p => p.GetNavigationItem("Messages")).FirstOrDefault(p => p != null);
						if (navigationItem != null)
						{
							messagesView.Title = navigationItem.Text;
						}
						await View.DisplayPresentationViewAsync(messagesView, PredefinedButtons.Cancel);
					}
				}
			}
		}

		private void PrepareNavigationActions(OpenCloseDayAction action)
		{
			var loginItem = View.GetNavigationAction(NavigationActionLogin);
			// Visibility is changed only while the view has no Login action; each lookup result is
			// used without a null check, so AddNavigationActions must have run first.
			if (loginItem == null)
			{
				// Change notifications are suppressed so the five visibility updates apply as one
				// batch, and they are restored afterwards.
				View.SuppressNavigationActionsChangeNotifications = true;

				var cashRegisterItem = View.GetNavigationAction(NavigationActionCashRegister);
				// With Close, the cash register, pictures, new message and close-day actions each
				// follow their permission check; with Open only Open Day shows; with None all five
				// are hidden.
				cashRegisterItem.Visible = action == OpenCloseDayAction.Close && _configurationService.Authorization.IsCashRegisterAvailable();

				var syncPhotosItem = View.GetNavigationAction(NavigationActionSyncPictures);
				syncPhotosItem.Visible = action == OpenCloseDayAction.Close && _configurationService.Authorization.CanSyncPictures();

				var messageItem = View.GetNavigationAction(NavigationActionNewMessage);
				messageItem.Visible = action == OpenCloseDayAction.Close && _configurationService.Authorization.CanSendMessages();

				var openDayItem = View.GetNavigationAction(NavigationActionOpenDay);
				openDayItem.Visible = action == OpenCloseDayAction.Open;

				var closeDayItem = View.GetNavigationAction(NavigationActionCloseDay);
				closeDayItem.Visible = action == OpenCloseDayAction.Close && _configurationService.Authorization.CanCloseWorkingDay();

				View.SuppressNavigationActionsChangeNotifications = false;
			}
		}

		private void AddNavigationActions()
		{
			// Existing actions are reset before adding, so repeated calls do not duplicate them.
			View.ResetNavigationActions();
			View.AddNavigationActions(new[]
			{
				new NavigationAction(NavigationActionCashRegister, Resources.NavigationAction_CashRegister)
				{
					// All actions start hidden except sync, which is always shown, and quick
					// support, which is visible but not always shown, until
					// PrepareNavigationActions applies the day state.
					Visible = false
				},
				new NavigationAction(NavigationActionSyncOnline, Resources.NavigationAction_Synchronize, Resources.NavigationAction_SynchronizeDescription, "ActionSyncOnline")
				{
					AlwaysShown = true
				},
				new NavigationAction(NavigationActionSyncPictures, Resources.NavigationAction_SyncPictures, Resources.NavigationAction_SyncPicturesDescription, "ActionSyncPictures")
				{
					Visible = false
				},
				new NavigationAction(NavigationActionNewMessage, Resources.Messages_NewMessage,  Resources.NavigationAction_NewMessageDescription, "ActionCreateMessage")
				{
					Visible = false
				},
				new NavigationAction(NavigationActionOpenDay, Resources.OpenCloseDays_OpenAction,  Resources.OpenCloseDays_OpenActionDescription, "ActionOpenDay")
				{
					Visible = false
				},
				new NavigationAction(NavigationActionCloseDay, Resources.OpenCloseDays_CloseAction,  Resources.OpenCloseDays_CloseActionDescription, "ActionCloseDay")
				{
					Visible = false
				},
				new NavigationAction(NavigationActionQuickSupport, Resources.NavigationAction_QuickSupport, Resources.NavigationAction_QuickSupportDescription, "ActionQuickSupport")
				{
					Visible = true,
					AlwaysShown = false
				}
			});
		}

		private async Task ShowCustomersAsync()
		{
			// The offer to copy unvisited customers is made only on a working day while the flag
			// is set and at least one unvisited customer exists in the current planning.
			if (ApplicationContext.Current.CurrentEmployeeDay.IsWorkingDay() && _configurationService.ShouldCopyUnvisitedCustomers)
			{
				if (_activityService.PlanningManager.GetUnvisitedCustomersCount(ApplicationContext.Current.CurrentPlanningID) > 0)
				{
					if (await View.ShowYesNoQuestionAsync(Resources.Customers_ConfirmCopyUnvisitedCustomers) == ViewResult.Yes)
					{
						_activityService.PlanningManager.CopyUnvisitedCustomers(ApplicationContext.Current.CurrentPlanningID, ApplicationContext.Current.CurrentEmployeeInfo.ID);
					}
					// The flag is cleared whatever the answer, so the question is asked once; when
					// the count is zero the flag stays set for a later visit.
					_configurationService.ShouldCopyUnvisitedCustomers = false;
				}
			}

			using (var customersView = GetView<ICustomersView>())
			{
				customersView.CurrentEmployee = ApplicationContext.Current.CurrentEmployeeInfo;
				await View.DisplayPresentationViewAsync(customersView);
			}
			// The customer flow can affect visits, orders, sales and stocks, so all seven related
			// widgets are reloaded after it.
			await View.ReloadDashboardItemsAsync(nameof(DashboardWidgetAction.ActivityReport), nameof(DashboardWidgetAction.VisitsReport),
				nameof(DashboardWidgetAction.Orders), nameof(DashboardWidgetAction.Sales), nameof(DashboardWidgetAction.StockDocuments), nameof(DashboardWidgetAction.Stocks),
				nameof(DashboardWidgetAction.Totals));
		}

		private async Task ShowChangePasswordAsync(bool requestChangePassword = false)
		{
			using (var view = GetView<IPasswordView>())
			{
				// True only when the login view requires a password change, which makes the change
				// mandatory rather than optional.
				view.RequestChangePassword = requestChangePassword;
				await View.DisplayPresentationViewAsync(view, (PredefinedButtons.OK | PredefinedButtons.Cancel), PresentationMode.Default);
			}
		}

		private async Task<bool> ShowLoginView()
		{
			var canContinue = true;
			using (var view = GetView<ILoginView>())
			{
				// OK records the login time after any forced password change; any other result
				// sets the main view's Result to Cancel and returns false.
				var result = await View.DisplayPresentationViewAsync(view, (PredefinedButtons.OK | PredefinedButtons.Cancel), PresentationMode.Default);
				canContinue = result == ViewResult.OK;
				if (canContinue)
				{
					if (view.RequestPasswordChange)
					{
						await ShowChangePasswordAsync(true);
					}
					_appLastAuthentificated = DateTime.Now;
				}
				else
				{
					View.Result = ViewResult.Cancel;
				}
			}
			return canContinue;
		}
	}
}
