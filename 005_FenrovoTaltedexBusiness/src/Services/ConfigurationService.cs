/*
 * Serves application configuration to the business layer: version and password checks, per-device
 * settings, navigation and dashboard contents, cache resets and error-log files. Values come from
 * three stores: settings read through ApplicationContext.Current and updated through the injected
 * configuration manager; application-state parameters held by the static
 * Data.ConfigurationManager; and the JSON-backed LocalSettings singleton. Four user-modifiable
 * toggles also have a "Changed" flag in LocalSettings. SaveSettingsData raises that flag, and
 * GetSettingsData reads it to decide whether the stored application-state value overrides the
 * global setting. Navigation groups and dashboard items pass through IsNavigationItemAccessible,
 * which combines licensing, authorization and data checks.
 */
namespace Fenrovo.Taltedex.Business.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;

    using Common;
    using CompactFramework.Collections;
    using CompactFramework.ComponentModel;
    using CompactFramework.IO;
    using CompactFramework.Licensing;
    using CompactFramework.Logging;
    using CompactFramework.Presentation;
    using Data;
    using Interfaces;
    using Model;
    using Model.Activities;
    using Model.AssetManagement;
    using Model.Campaigns;
    using Model.Common;
    using Model.Configuration;
    using Model.Customers;
    using Model.Documents;
    using Model.Expressions;
    using Model.Orders;
    using Model.Organization;
    using Model.Prices;
    using Model.Printing;
    using Model.Products;
    using Model.Questionnaires;
    using Model.Questionnaires.KPIs;
    using Model.Receipts;
    using Model.Reports;
    using Model.Sales;
    using Properties;

    /// <summary>
    /// Instance members delegate partly to the injected services and partly to static managers and
    /// singletons. Every instance therefore reads and writes the same process-wide state.
    /// </summary>
    internal class ConfigurationService : IConfigurationService
    {
        /// <summary>
        /// Stores the injected services as they are, with no null checks. Members that use them
        /// assume they were supplied.
        /// </summary>
        public ConfigurationService(IConfigurationManager configurationManager, IDatabaseManager databaseManager, IExpressionManager expressionManager, IAuthorizationService authorizationService, ILicensingService licensingService)
        {
            this.ConfigurationManager = configurationManager;
            this.DatabaseManager = databaseManager;
            this.ExpressionManager = expressionManager;
            this.Authorization = authorizationService;
            this.Licensing = licensingService;
        }

        public IConfigurationManager ConfigurationManager { get; }

        public IDatabaseManager DatabaseManager { get; }

        public IExpressionManager ExpressionManager { get; }

        public IAuthorizationService Authorization { get; }

        public ILicensingService Licensing { get; }

        public Version ApplicationVersion
        {
            get
            {
                // Read by CheckApplicationVersion as the current version to compare against the
                // configured minimum.
                return BusinessRuntimeModule.Instance.Version;
            }
        }

        public bool NeedsAuthentication
        {
            get
            {
                // Either condition alone is enough. A stored non-empty password requires
                // authentication even when PasswordBasedAuthentication is false.
                return ApplicationContext.Current.GetSetting<bool>("PasswordBasedAuthentication", false)
                    || !string.IsNullOrEmpty(Data.ConfigurationManager.GetApplicationStateParameter<string>("Password"));
            }
        }

        public bool ShouldCopyUnvisitedCustomers
        {
            get
            {
                // Returns true at most until the setter stamps today's date. If the feature is on
                // and the stored date is yesterday or was never set, it returns true. If the
                // stored date is today, it returns false. If the CopyUnvisitedCustomers setting is
                // off, it is always false.
                if (ApplicationContext.Current.GetSetting<bool>("CopyUnvisitedCustomers", false))
                {
                    DateTime? lastMoveDate = Data.ConfigurationManager.GetApplicationStateParameter<DateTime?>("CustomersLastMoveDate");
                    if (!lastMoveDate.HasValue || lastMoveDate.Value.Date != DateTime.Today)
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                // Only false is acted on. It records today's date, so the getter reports false
                // until the calendar day changes. Assigning true leaves the stored date as it was.
                if (!value)
                {
                    Data.ConfigurationManager.SetApplicationStateParameter<DateTime>("CustomersLastMoveDate", DateTime.Today);
                }
            }
        }

        public int SyncCustomerLUID
        {
            get
            {
                // Passes straight through to the "CustomerLUID" application-state parameter with
                // no validation in either direction.
                return Data.ConfigurationManager.GetApplicationStateParameter<int>("CustomerLUID");
            }
            set
            {
                Data.ConfigurationManager.SetApplicationStateParameter<int>("CustomerLUID", value);
            }
        }

        public ValidationResult CheckApplicationVersion()
        {
            var validationResult = new ValidationResult(true);
            Version currentVersion = this.ApplicationVersion;
            string minimumVersionStr = this.ConfigurationManager.GetSetting<string>("hhcVersion");
            Version minimumVersion;
            if (!string.IsNullOrEmpty(minimumVersionStr) && Version.TryParse(minimumVersionStr, out minimumVersion) && currentVersion < minimumVersion)
            {
                validationResult.IsValid = false;
                validationResult.Message = string.Format(Resources.ConfigurationService_ApplicationOutdated, currentVersion, minimumVersionStr);
            }
            return validationResult;
        }

        public ValidationResult UpdateApplicationPassword(bool usePassword, string oldPassword, string newPassword, string confirmedPassword)
        {
            var validationResult = new ValidationResult(true);
            string password = null;
            // The checks run in order and only the first failure is reported: old password, then
            // an exact ordinal (case-sensitive) match of new and confirmed, then a length of at
            // least 3. Example: new and confirmed both "ab" pass the match check and fail on
            // length. When usePassword is false, no check runs and password stays null.
            if (usePassword)
            {
                if (!this.ConfigurationManager.VerifyPassword(oldPassword))
                {
                    validationResult.IsValid = false;
                    validationResult.Message = Resources.ConfigurationService_IncorrectOldPassword;
                }
                else if (string.Compare(newPassword, confirmedPassword, StringComparison.Ordinal) != 0)
                {
                    validationResult.IsValid = false;
                    validationResult.Message = Resources.ConfigurationService_PasswordMismatch;
                }
                else if (newPassword.Length < 3)
                {
                    validationResult.IsValid = false;
                    validationResult.Message = Resources.ConfigurationService_PasswordShort;
                }
                else
                {
                    password = newPassword;
                }
            }
            // ChangePassword is reached only when every check passed. When passwords are switched
            // off, it receives null.
            if (validationResult.IsValid)
            {
                this.ConfigurationManager.ChangePassword(password);
            }
            return validationResult;
        }

        public IDictionary<string, string> GetProductDisplayProperties(string operationCode)
        {
            // Direct pass-through to the static data-layer lookup for the given operation code.
            return Data.ConfigurationManager.GetProductDisplayProperties(operationCode);
        }

        public void SetupLocalSettings()
        {
            // Without a database nothing is touched, neither settings nor picture or log paths.
            if (!this.DatabaseManager.DatabaseExists())
            {
                return;
            }
            // Round trip: the effective values are loaded and saved back. SaveSettingsData always
            // ends with LocalSettings.UpdateFrom and SaveJson, so the JSON file is rewritten from
            // the current effective values.
            SettingsData settingsData = this.GetSettingsData();
            this.SaveSettingsData(settingsData);
            // The picture path and thumbnail cleanup run only when the pictures feature is
            // licensed. Otherwise PicturesLocalPath is left unchanged.
            if (this.Licensing.IsFeatureLicensed(MerchandisingModule.PicturesFeature))
            {
                string localPath = ApplicationContext.Current.GetSetting<string>("PicturesLocalPath", false);
                string documentStoragePath = PictureManager.GetPicturesFolder(false);
                // The setting is updated only when the paths differ ignoring case. Paths that
                // differ only in letter case are not rewritten.
                if (string.Compare(localPath, documentStoragePath, StringComparison.CurrentCultureIgnoreCase) != 0)
                {
                    this.ConfigurationManager.UpdateSetting<string>("PicturesLocalPath", documentStoragePath);
                }
                PictureManager.DeleteObsoleteThumbnails();
            }
            // Same pattern as the picture path, but not gated by any license. The logger path is
            // always brought in line with the Logs documents folder.
            string localPath2 = ApplicationContext.Current.GetSetting<string>("LoggerLocalPath", false);
            string documentStoragePath2 = LocalSettings.GetDocumentsFolder("Logs", true);
            if (string.Compare(localPath2, documentStoragePath2, StringComparison.CurrentCultureIgnoreCase) != 0)
            {
                this.ConfigurationManager.UpdateSetting<string>("LoggerLocalPath", documentStoragePath2);
            }
        }

        public SettingsData GetSettingsData()
        {
            // Each nullable toggle stays null unless the user may modify it and LocalSettings
            // marks it as locally changed; a null then falls back to the global setting through
            // ??. Example: UseSyncOnlineChanged true, stored "UseSyncOnline" false, SyncOnline
            // setting true gives UseSyncOnline false. A null stored parameter also falls back.
            bool? useSyncOnline = null;
            if (this.Authorization.IsSyncOnLineSettingModifiable() && LocalSettings.Instance.UseSyncOnlineChanged)
            {
                useSyncOnline = Data.ConfigurationManager.GetApplicationStateParameter<bool?>("UseSyncOnline");
            }
            bool? useExitVisitConfirmation = null;
            if (this.Authorization.IsExitVisitConfirmationSettingModifiable() && LocalSettings.Instance.UseExitVisitConfirmationChanged)
            {
                useExitVisitConfirmation = Data.ConfigurationManager.GetApplicationStateParameter<bool?>("UseExitVisitConfirmation");
            }
            bool? useRecommendedProducts = null;
            if (this.Authorization.IsRecommendedProductsSettingModifiable() && LocalSettings.Instance.UseRecommendedProductsChanged)
            {
                useRecommendedProducts = Data.ConfigurationManager.GetApplicationStateParameter<bool?>("UseRecommendedProducts");
            }
            bool? hideProductsWithoutStock = null;
            if (this.Authorization.IsHideProductsWithoutStockSettingModifiable() && LocalSettings.Instance.HideProductsWithoutStockChanged)
            {
                hideProductsWithoutStock = Data.ConfigurationManager.GetApplicationStateParameter<bool?>("HideProductsWithoutStock");
            }
            SettingsData settingsData = new SettingsData()
            {
                UseSyncOnline = useSyncOnline ?? ApplicationContext.Current.GetSetting<bool>("SyncOnline", false),
                UseExitVisitConfirmation = useExitVisitConfirmation ?? ApplicationContext.Current.GetSetting<bool>("ExitVisitConfirmation", false),
                SearchCustomersByAddress = LocalSettings.Instance.SearchCustomersByAddress,
                UseRecommendedProducts = useRecommendedProducts ?? ApplicationContext.Current.GetSetting<bool>("RecommendedProducts", false),
                HideProductsWithoutStock = hideProductsWithoutStock ?? ApplicationContext.Current.GetSetting<bool>("HideProductsWithoutStock", false),
                MobilePrinterID = ApplicationContext.Current.GetSetting<int>("MobilePrinterID", false),
                BluetoothName = LocalSettings.Instance.BluetoothName,
                BluetoothAddress = LocalSettings.Instance.BluetoothAddress,
                UseRFIDBarcodeScanner = LocalSettings.Instance.UseRFIDBarcodeScanner
            };
            // Runs after every property has been assigned, so the loaded values form the object's
            // starting state. SaveSettingsData's IsPropertyValueChanged checks are made against
            // that state.
            settingsData.AcceptChanges();
            settingsData.TakeSnapshot();
            return settingsData;
        }

        public void SaveSettingsData(SettingsData data)
        {
            // A toggle is written only when it is modifiable and changed. Setting its Changed flag
            // makes later GetSettingsData calls prefer the stored value. The flag is never cleared
            // here.
            if (this.Authorization.IsSyncOnLineSettingModifiable() && data.IsPropertyValueChanged<bool>("UseSyncOnline"))
            {
                Data.ConfigurationManager.SetApplicationStateParameter<bool>("UseSyncOnline", data.UseSyncOnline);
                LocalSettings.Instance.UseSyncOnlineChanged = true;
            }
            if (this.Authorization.IsExitVisitConfirmationSettingModifiable() && data.IsPropertyValueChanged<bool>("UseExitVisitConfirmation"))
            {
                Data.ConfigurationManager.SetApplicationStateParameter<bool>("UseExitVisitConfirmation", data.UseExitVisitConfirmation);
                LocalSettings.Instance.UseExitVisitConfirmationChanged = true;
            }
            if (this.Authorization.IsRecommendedProductsSettingModifiable() && data.IsPropertyValueChanged<bool>("UseRecommendedProducts"))
            {
                Data.ConfigurationManager.SetApplicationStateParameter<bool>("UseRecommendedProducts", data.UseRecommendedProducts);
                LocalSettings.Instance.UseRecommendedProductsChanged = true;
            }
            if (this.Authorization.IsHideProductsWithoutStockSettingModifiable() && data.IsPropertyValueChanged<bool>("HideProductsWithoutStock"))
            {
                Data.ConfigurationManager.SetApplicationStateParameter<bool>("HideProductsWithoutStock", data.HideProductsWithoutStock);
                LocalSettings.Instance.HideProductsWithoutStockChanged = true;
            }
            // MobilePrinterID is stored as a setting through UpdateSetting, not as an
            // application-state parameter, and has no authorization check.
            if (data.IsPropertyValueChanged<int>("MobilePrinterID"))
            {
                this.ConfigurationManager.UpdateSetting<int>("MobilePrinterID", data.MobilePrinterID);
            }
            // Runs unconditionally. Bluetooth, scanner and address-search values are copied and
            // persisted to JSON even when no toggle changed.
            LocalSettings.Instance.UpdateFrom(data);
            LocalSettings.SaveJson();
        }

        public bool IsGpsUsable
        {
            get
            {
                // The GPS license is required. Beyond it, any one of the two customer-GPS
                // permissions or a GPSTracking mode other than None is enough. Example: licensed,
                // neither permission, tracking None gives false.
                return this.Licensing.IsFeatureLicensed(SalesModule.GPSFeature) && (
                    this.Authorization.CanUpdateCustomerGpsInfo() ||
                    this.Authorization.CanUpdateCustomerEmptyGpsInfo() ||
                    ApplicationContext.Current.GetSetting<GpsTrackingMode>("GPSTracking", false) != GpsTrackingMode.None
                    );
            }
        }

        public void ResetCachedData()
        {
            // Clears the application context, license key and permissions first, then each static
            // lookup cache, so later reads load fresh data. A cache that is not listed here keeps
            // its contents across this reset.
            ApplicationContext.Current.Reset();
            LicensingService.ResetLicenseKey();
            AuthorizationService.ResetPermissions();
            // reset caches
            EmployeeDayType.ClearCache();
            CustomAttributeInfo.ClearCache();
            EmployeeInfo.ClearCache();
            ActivityTypeInfo.ClearCache();
            DayInfo.ClearCache();
            CustomerInfo.ClearCache();
            CustomerCreditInfo.ClearCache();
            EmployeeCreditInfo.ClearCache();
            VisitFrequency.ClearCache();
            DocumentStatusInfo.ClearCache();
            DocumentTypeInfo.ClearCache();
            BankInfo.ClearCache();
            ExpressionInfo.ClearCache();
            CurrencyInfo.ClearCache();
            BanknoteInfo.ClearCache();
            PaymentModeInfo.ClearCache();
            PaymentTypeInfo.ClearCache();
            MeasureUnitInfo.ClearCache();
            ProductMeasureUnitInfoCache.Instance.Clear();
            DiscountInfo.ClearCache();
            PromotionInfo.ClearCache();
            DerogationReasonInfo.ClearCache();
            ManagementUnitInfo.ClearCache();
            DepotInfo.ClearCache();
            DistributorDepotInfo.ClearCache();
            Answer.ClearCache();
            AnswerClass.ClearCache();
            AnswerClassInfo.ClearCache();
            Questionnaire.ClearCache();
            QuestionProductInfo.ClearCache();
            ProductInfoResult.ClearCache();
            PrinterInfo.ClearCache();
            PrintLayoutInfo.ClearCache();
            SaleTypeInfo.ClearCache();
            FridgeInfo.ClearCache();
            FridgeTypeInfo.ClearCache();
            FridgeStatusInfo.ClearCache();
            FridgeCategoryInfo.ClearCache();
            FridgeSubcategoryInfo.ClearCache();
            ManufacturerInfo.ClearCache();
            WarehouseInfo.ClearCache();
            RequestStatusInfo.ClearCache();
            MalfunctionTypeInfo.ClearCache();
            UninstallReasonInfo.ClearCache();
        }

        public DashboardItem[] GetDashboardItems(NavigationContext context, int? customerID = null)
        {
            var items = new List<DashboardItem>();
            string customerCode = ApplicationContext.Current.GetSetting<string>("Customer", true);
            // This extra item appears only on the Home dashboard and only for the exact customer
            // code "Cylerex" (the comparison is case-sensitive). It is placed before all configured
            // items.
            if (context == NavigationContext.Main && !string.IsNullOrEmpty(customerCode) && customerCode == "Cylerex")
            {
                items.Add(new DashboardItem("Cylerex", "Big event colazione") { Description = "Periodo: 01.10.2018 - 31.10.2018", Tag = true });
            }
            // Order follows GetByContext. Navigation items that fail the accessibility check are
            // dropped. Items that are not navigation items are always kept, and Tag records which
            // kind each item is.
            var dashboardItems = DashboardItemInfo.GetByContext(context);
            foreach (var item in dashboardItems)
            {
                if (item.IsNavigationItem && !this.IsNavigationItemAccessible(item.Name, context, customerID))
                {
                    continue;
                }
                items.Add(new DashboardItem(item.Name, item.Caption)
                {
                    Action = item.Action,
                    Description = item.Description,
                    Tag = item.IsNavigationItem
                });
            }
            return items.ToArray();
        }

        public NavigationGroup[] GetNavigationGroups(NavigationContext context, int? customerID = null)
        {
            List<NavigationGroupInfo> groups = NavigationGroupInfo.GetByContext(context);
            // Items for all groups are fetched in one call by group ID and then split per group in
            // memory inside the loop.
            IList<NavigationItemInfo> items = this.ConfigurationManager.GetNavigationItems(groups.Select(x => x.ID).ToArray());
            var groupItems = new NavigationGroup[groups.Count];
            for (int i = 0; i < groups.Count; i++)
            {
                var groupInfo = groups[i];
                var group = new NavigationGroup(groupInfo.Name);
                // Read on every iteration, but the hidden extra item is added only to the first
                // group (i == 0) and only in the Main context.
                string customerCode = ApplicationContext.Current.GetSetting<string>("Customer", true);
                if (i == 0 && context == NavigationContext.Main && !string.IsNullOrEmpty(customerCode) && customerCode == "Cylerex")
                {
                    group.Items.Add(new NavigationItem("Cylerex", "Cylerex") { Visible = false });
                }
                // Within a group, items are filtered by group ID and accessibility, then sorted by
                // Position. A group with no accessible items is still returned, with an empty item
                // list.
                group.Items.AddRange(
                    from x in items
                    where x.GroupID == groupInfo.ID && this.IsNavigationItemAccessible(x.Name, context, customerID)
                    orderby x.Position
                    select new NavigationItem(x.Name, x.Caption, x.Description)
                    );
                groupItems[i] = group;
            }
            return groupItems;
        }

        public bool IsNavigationItemAccessible(string itemName, NavigationContext context, int? customerID)
        {
            // Unknown names fall to the default and return true, so a new item is visible unless a
            // case is added. Visit-only cases return false outside the Visit context. Supervisors
            // need customerID to be null, while Packagings and SalesPotential need it set.
            switch (itemName)
            {
                case "Supervisors":
                    return Licensing.IsModuleLicensed(ApplicationModule<SupervisorsModule>.Instance) && !customerID.HasValue && OrganizationManager.HasSubordinates();
                case "OtherActivities":
                    return ApplicationContext.Current.CurrentEmployeeDay.IsWorkingDay();
                case "DistributorCustomers":
                    return DistributorCustomer.GetCount() > 0;
                case "Products":
                    return this.Authorization.CanViewProducts();
                case "Messages":
                    return this.Authorization.CanViewMessages();
                case "Questionnaires":
                    return this.Authorization.CanFillQuestionnaires();
                case "Presentations":
                    return this.Authorization.CanShowPresentations(context);
                case "Offers":
                    return Licensing.IsFeatureLicensed(PreSalesModule.OffersFeature);
                case "Surveys":
                    return this.Authorization.CanFillSurveys();
                case "Orders":
                    return this.Authorization.CanTakeOrders();
                case "Sales":
                    return this.Authorization.CanMakeSales();
                case "Returns":
                    return this.Authorization.CanMakeReturns();
                case "Receipts":
                    return this.Authorization.CanMakeReceipts();
                case "StockDocuments":
                    return Licensing.IsModuleLicensed(ApplicationModule<VanSalesModule>.Instance);
                case "UnpaidInvoices":
                    return this.Authorization.CanViewUnpaidInvoices();
                case "DocumentSeries":
                    return this.Authorization.CanViewDocumentSeries();
                case "Stocks":
                    return Licensing.IsModuleLicensed(ApplicationModule<VanSalesModule>.Instance);
                case "Promotions":
                    return Licensing.IsFeatureLicensed(SalesModule.PromotionsFeature);
                case "Targets":
                    return Licensing.IsFeatureLicensed(SalesModule.TargetsFeature);
                case "Totals":
                    return this.Authorization.CanViewDaySummaryReports();
                case "CreditInfo":
                    return Licensing.IsFeatureLicensed(SalesModule.CreditControllerFeature);
                case "ExchangeRates":
                    // Both the currency-prices license and the UseCurrencyPrices setting are
                    // required. Either alone hides the item.
                    return Licensing.IsFeatureLicensed(SalesModule.CurrencyPricesFeature) && ApplicationContext.Current.GetSetting<bool>("UseCurrencyPrices", false);
                case "CustomerRanks":
                    return CustomerRankInfo.HasRecords();
                case "Packagings":
                    return Licensing.IsModuleLicensed(ApplicationModule<MerchandisingModule>.Instance) && customerID.HasValue && PackagingControlInfo.GetCount(customerID.Value) > 0;
                case "SalesPotential":
                    // Requires a customer, a non-zero SalesPotentialAttribute setting and stored
                    // values for that customer on the current employee day's date.
                    return customerID.HasValue && ApplicationContext.Current.GetSetting<int>("SalesPotentialAttribute", false) != 0 && SalesPotentialValueInfo.HasValues(ApplicationContext.Current.CurrentEmployeeDay.Date, customerID.Value);
                case "KPIs":
                    return Licensing.IsFeatureLicensed(MerchandisingModule.ObjectivesFeature) && KPIInfo.HasKPIs();
                case "KPIsVisitSummary":
                    return Licensing.IsFeatureLicensed(MerchandisingModule.ObjectivesFeature) && KPIInfo.HasKPIs();
                case "Campaigns":
                    return Licensing.IsFeatureLicensed(MerchandisingModule.PromoCampaignsFeature) && CampaignInfo.HasCampaigns();
                case "AssetRequests":
                case "AssetSurveys":
                case "AllAssets":
                    return this.Authorization.CanManageFridges();
                case "AssetInventories":
                    return this.Authorization.CanMakeAssetInventory();
                case "FillQuestionnaires":
                    return context == NavigationContext.Visit && this.Authorization.CanFillQuestionnaires();
                case "FillSurveys":
                    return context == NavigationContext.Visit && this.Authorization.CanFillSurveys();
                case "TakePictures":
                    return context == NavigationContext.Visit && this.Authorization.CanTakeVisitPictures();
                case "MakeReceipt":
                    return context == NavigationContext.Visit && this.Authorization.CanMakeReceipts();
                case "TakeOrder":
                    return context == NavigationContext.Visit && this.Authorization.CanTakeOrders();
                case "TakeRetailOrder":
                    return context == NavigationContext.Visit && this.Authorization.CanTakeRetailOrders() && ApplicationContext.Current.GetSetting<bool>("ExplicitRetailOrder", false);
                case "MakeSale":
                    return context == NavigationContext.Visit && this.Authorization.CanMakeSales();
                case "MakeReturn":
                    return context == NavigationContext.Visit && this.Authorization.CanMakeReturns();
                case "Assets":
                case "AssetSurvey":
                    return context == NavigationContext.Visit && this.Authorization.CanManageFridges();
                case "AssetInventory":
                    return context == NavigationContext.Visit && this.Authorization.CanMakeAssetInventory();
                default:
                    return true;
            }
        }

        public void PrepareSendErrorLog()
        {
            string filePath = LogManager.ErrorLogFilePath;
            string folderPath = LocalSettings.GetDocumentsFolder("Logs", true);
            // The name is built from DateTime.Now formatted as yyyyMMdd_HHmmss, which matches the
            // errorlog_*.txt pattern used by PreparedErrorLogExists. Two calls within the same
            // second produce the same target name.
            string newFileName = Path.Combine(folderPath, "errorlog_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".txt");
            // The move happens only when both the live error log and the Logs folder exist.
            // Otherwise the call does nothing.
            if (File.Exists(filePath) && Directory.Exists(folderPath))
            {
                FileHelper.SafeMove(filePath, newFileName);
            }
        }

        public bool ErrorLogExists()
        {
            // With no current sync profile, the answer is false even if log files exist. Otherwise
            // the live log file is checked first, then the prepared logs.
            if (LocalSettings.Instance.CurrentSyncProfile == null)
            {
                return false;
            }
            if (File.Exists(LogManager.ErrorLogFilePath))
            {
                return true;
            }
            return this.PreparedErrorLogExists();
        }

        public bool PreparedErrorLogExists()
        {
            string folderPath = LocalSettings.GetDocumentsFolder("Logs", false);
            // Prepared logs are files in Logs matching errorlog_*.txt, the names
            // PrepareSendErrorLog produces. A missing folder counts as none.
            if (Directory.Exists(folderPath) && new DirectoryInfo(folderPath).EnumerateFiles("errorlog_*.txt").Any())
            {
                return true;
            }
            return false;
        }
    }
}
