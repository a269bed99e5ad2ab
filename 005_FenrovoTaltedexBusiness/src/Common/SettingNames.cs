/*
 * Holds, as compile-time string constants, the keys under which the application's settings are
 * named, and maps an unpaid-invoice validation mode and type to one of nine such keys. Most
 * constants sit in blocks by the first letter of their name. For many of them the string equals
 * the constant's name, but several keys are spelled differently, so searches for a stored setting
 * should use the string value rather than the identifier. GetSettingName is the only logic here: a
 * nested switch that returns null for any combination it does not list.
 */
namespace Fenrovo.Taltedex.Business.Common {
	/// <summary>
	/// Every field is const, so each value is copied into every assembly that uses it when that
	/// assembly is compiled. Changing a string therefore needs all callers rebuilt. It also changes
	/// the key itself, so a value stored under the old string is no longer found; renaming only the
	/// identifier leaves the key as it was.
	/// </summary>
	public static class SettingNames {

		/// <summary>
		/// Renaming a constant is safe for stored data, but editing its quoted value is not, since
		/// the value is what is looked up.
		/// </summary>
		public const string ApplyDiscountsOnReturns = @"ApplyDiscountsOnReturns";
		public const string AssetManagementBrandLevel = @"AssetManagementBrandLevel";
		public const string AssetManagementName = @"AssetManagementName";
		public const string AssetManagementSgName = @"AssetManagementSgName";
		public const string AssetQuickInstallation = @"AssetQuickInstallation";
		public const string AssetRelocation = @"AssetRelocation";
		public const string BackupDataSDF = @"BackupDataSDF";
		public const string ConduitVersion = @"ConduitVersion";
		public const string ConsiderUnpaidPackagings = @"ConsiderUnpaidPackagings";
		public const string CopyUnvisitedCustomers = @"CopyUnvisitedCustomers";
		public const string CountUnpaidInvoiceDates = @"CountUnpaidInvoiceDates";
		public const string CustomerCodeValidation = @"CustomerCodeValidation";
		public const string CustomerImages = @"CustomerImages";
		public const string CustomerNaturalPersonAttributeID = @"CustomerNaturalPersonAttributeID";
		public const string CustomersTopGroupName = @"CustomersTopGroupName";
		public const string CampaignCustomerAttributeID = @"CampaignCustomerAttributeID";
		
		public const string DefaultCountryID = @"DefaultCountryID";
		public const string DefaultDiscountProductID = @"DefaultDiscountProductID";
		public const string DefaultPaymentTerm = @"DefaultPaymentTerm";
		public const string DeliveryAddressInOrder = @"DeliveryAddressInOrder";
		public const string DerogationCustomerExpressionID = @"DerogationCustomerExpressionID";
		public const string DerogationUnderCredit = @"DerogationUnderCredit";
		public const string DiscountPrecision = @"DiscountPrecision";
		public const string DiscountsOnAdvancePayment = @"DiscountsOnAdvancePayment";
		public const string DistributorDepotBasedOn = @"DistributorDepotBasedOn";

		public const string ERPSystem = @"ERPSystem";
		public const string ExchangeRatePrecision = @"ExchangeRatePrecision";
		public const string ExplicitRetailOrder = @"ExplicitRetailOrder";
		public const string ExportPDFViaWeb = @"ExportPDFViaWeb";
		public const string ExtendedOrders = @"ExtendedOrders";
		public const string ExitVisitConfirmation = @"ExitVisitConfirmation";

		public const string Filter1Level = @"Filter1Level";
		public const string Filter2Level = @"Filter2Level";
		/// <summary>
		/// These three keys, with the Lock and Warning triples further down, are the nine strings
		/// GetSettingName can return; each triple covers InvoicesNo, OverdueNo and OverdueDays in
		/// that order.
		/// </summary>
		public const string FullLockOnUnpaidInvoicesNo = @"FullLockOnUnpaidInvoicesNo";
		public const string FullLockOnUnpaidOverdueDays = @"FullLockOnUnpaidOverdueDays";
		public const string FullLockOnUnpaidOverdueNo = @"FullLockOnUnpaidOverdueNo";
		
		public const string GeneralSurveys = @"GeneralSurveys";
		public const string GlobalDiscountCascading = @"GlobalDiscountCascading";
		/// <summary>
		/// The identifiers use "Gps" but every key in this block is written with upper-case "GPS",
		/// so code that compares or builds key strings must use the values.
		/// </summary>
		public const string GpsMustBeEnabled = @"GPSMustBeEnabled";
		public const string GpsMaxDistance = @"GPSMaxDistance";
		public const string GpsTracking = @"GPSTracking";
		public const string GpsTimeout = @"GPSTimeout";
		public const string GpsVisitValidation = @"GPSVisitValidation";
		public const string GpsVisitValidationTimeout = @"GPSVisitValidationTimeout";

		/// <summary>
		/// The identifier is all capitals but the stored key starts with lower-case "hhc".
		/// </summary>
		public const string HHCVersion = @"hhcVersion";
		public const string HighlightDiscounts = @"HighlightDiscounts";
		public const string HideProductsWithoutStock = @"HideProductsWithoutStock";
		public const string HideProductsBasedOnTotalStock = @"HideProductsBasedOnTotalStock";
		
		public const string ImageComments = @"ImageComments";
		public const string ImageResolution = @"ImageResolution";

		/// <summary>
		/// LogsLocalPath maps to "LoggerLocalPath", and the two image tags map to the short keys
		/// "VImageTag" and "QImageTag", so none of these keys match their identifiers.
		/// </summary>
		public const string LogsLocalPath = @"LoggerLocalPath";
		public const string VisitImageTag = @"VImageTag";
		public const string QuestionnaireImageTag = @"QImageTag";
		/// <summary>
		/// The Questionnaire prefix is only in the identifiers; the keys themselves start with
		/// "IR".
		/// </summary>
		public const string QuestionnaireIRPresenceClassID = @"IRPresenceClassID";
		public const string QuestionnaireIRFacingClassID = @"IRFacingClassID";
		public const string QuestionnaireIRShelfSpaceClassID = @"IRShelfSpaceClassID";
		public const string QuestionnaireIRNoOfShelfsClassID = @"IRNoOfShelfsClassID";
		public const string QuestionnaireIRNoOfShelfsAttribute = @"IRNoOfShelfsAttribute";
		/// <summary>
		/// This constant holds the same string as QuestionnaireIRNoOfShelfsClassID, so both
		/// identifiers name one setting, and editing one value without the other would make them
		/// read different settings.
		/// </summary>
		public const string IRNoOfShelfsClassIDIRNoOfShelfsClassID = @"IRNoOfShelfsClassID";
		public const string IRProductMappingAttributeID = @"IRProductMappingAttributeID";
		public const string IRProductTrainedAttributeID = @"IRProductTrainedAttributeID";

		public const string KillProcessesMode = @"KillProcessesMode";

		public const string LanguageCode = @"LanguageCode";
		public const string LanguageLCID = @"LanguageLCID";
		public const string LastAgendasOnDevice = @"LastAgendasOnDevice";
		public const string LastOrdersOnPalm = @"LastOrdersOnPalm";
		public const string LastSalesOnPalm = @"LastSalesOnPalm";
		public const string LastStocksOnPalm = @"LastStocksOnPalm";
		public const string LineDiscountCascading = @"LineDiscountCascading";
		/// <summary>
		/// The key is the short string "LKey", not the identifier's text.
		/// </summary>
		public const string LicenseKey = @"LKey";
		/// <summary>
		/// Second triple returned by GetSettingName, used for the Lock mode.
		/// </summary>
		public const string LockOnUnpaidInvoicesNo = @"LockOnUnpaidInvoicesNo";
		public const string LockOnUnpaidOverdueDays = @"LockOnUnpaidOverdueDays";
		public const string LockOnUnpaidOverdueNo = @"LockOnUnpaidOverdueNo";

		public const string MaxActiveControls = @"MaxActiveControls";
		public const string MaxDerogations = @"MaxDerogations";
		public const string MaxDiscountPercent = @"MaxDiscountPercent";
		public const string MaxOrderExtraUnits = @"MaxOrderExtraUnits";
		public const string MaxOrderItems = @"MaxOrderItems";
		public const string MaxOrderWeight = @"MaxOrderWeight";
		public const string MaxPackagingWarnings = @"MaxPackagingWarnings";
		public const string MaxPaymentTerm = @"MaxPaymentTerm";
		public const string MaxPaymentTermFromCustomer = @"MaxPaymentTermFromCustomer";
		public const string MaxIRPicturesPerVisit = @"MaxIRPicturesPerVisit";
		public const string MaxPicturesPerQGroup = @"MaxPicturesPerQGroup";
		public const string MaxPicturesPerVisit = @"MaxPicturesPerVisit";
		public const string MaxPicturesSize = @"MaxPicturesSize";
		public const string MaxReceiptValue4LegalPerson = @"MaxReceiptValue4LegalPerson";
		public const string MaxReceiptValue4NaturalPerson = @"MaxReceiptValue4NaturalPerson";
		public const string MaxUnsyncVisits = @"MaxUnsyncVisits";
		public const string MaxUnsyncOrders = @"MaxUnsyncOrders";
		public const string MaxUnsyncSales = @"MaxUnsyncSales";
		public const string MaxUnsyncReceipts = @"MaxUnsyncReceipts";
				
		public const string DefaultDeliveryDays = @"DefaultDeliveryDays";
		public const string MinDeliveryDays = @"MinDeliveryDays";
		public const string MinInvoiceValue = @"MinInvoiceValue";
		public const string MinOrderValue = @"MinOrderValue";
		public const string MinOrderValueForDiscounts = @"MinOrderValueForDiscounts";
		public const string MinPicturesPerVisit = @"MinPicturesPerVisit";
		/// <summary>
		/// The identifier says Min but the key spells out "MinimumQuantityAttributeID".
		/// </summary>
		public const string MinQuantityAttributeID = @"MinimumQuantityAttributeID";
		public const string MinRetailValue = @"MinRetailValue";
		public const string MinRetailValueForDiscounts = @"MinRetailValueForDiscounts";
		public const string MinSaleValueForDiscounts = @"MinSaleValueForDiscounts";
		public const string MeasureUnitsFilter = @"MeasureUnitsFilter";
		public const string MobilePrinterID = @"MobilePrinterID";

		/// <summary>
		/// The key "NegativeInvoiceInReceipts" shares no word with the identifier ConsiderReturns,
		/// so a search for the identifier will not find stored values.
		/// </summary>
		public const string ConsiderReturns = @"NegativeInvoiceInReceipts";

		public const string OrderAdvancePaymentInCredit = @"OrderAdvancePaymentInCredit";
		public const string OrderBasedOnStock = @"OrderBasedOnStock";
		public const string OrderDerogation = @"OrderDerogation";
		public const string OrderDownPaymentInCredit = @"OrderDownPaymentInCredit";
		public const string OrderExtraUnitID = @"OrderExtraUnitID";
		public const string OrderFileNameTemplatePDF = @"OrderFileNameTemplatePDF";
		public const string OrderFileNameTemplateXLS = @"OrderFileNameTemplateXLS";
		public const string OrderInFullLockMode = @"OrderInFullLockMode";
		public const string OrderMinimalLayout = @"OrderMinimalLayout";
		public const string OrderPaymentTermSplit = @"OrderPaymentTermSplit";
		public const string OrderProposalType = @"OrderProposalType";
		public const string OrderTermPaymentInCredit = @"OrderTermPaymentInCredit";
		public const string OnlineStockUpdateOnOrder = @"OnlineStockUpdateOnOrder";

		public const string PackagingSurveys = @"PackagingSurveys";
		public const string PaymentTermDerogation = @"PaymentTermDerogation";
		public const string PendingOrders = @"PendingOrders";
		public const string PendingSales = @"PendingSales";
		public const string PicturesLocalPath = @"PicturesLocalPath";
		/// <summary>
		/// This value and a few others below are written without @. For strings with no backslash
		/// or quote, regular and verbatim literals give the same value, so the difference has no
		/// effect.
		/// </summary>
		public const string MailFromAgendaAndPictures = "MailFromAgendaAndPictures";
		public const string PlanNextVisit = @"PlanNextVisit";
		public const string PlanningSortOrderCriteria = @"PlanningSortOrderCriteria";
		public const string PriceSurveys = @"PriceSurveys";
		public const string PriceValidationLevel = @"PriceValidationLevel";
		public const string PrintMode = @"PrintMode";
		public const string ContinuousPrinting = "ContinuousPrinting";

		/// <summary>
		/// The document filter keys run from 1 to 5, each with a matching "AttributeN" key below.
		/// Any code that builds these keys from a number finds only these ten strings.
		/// </summary>
		public const string DocumentFilter1 = @"DocumentFilter1";
		public const string DocumentFilter2 = @"DocumentFilter2";
		public const string DocumentFilter3 = @"DocumentFilter3";
		public const string DocumentFilter4 = @"DocumentFilter4";
		public const string DocumentFilter5 = @"DocumentFilter5";

		public const string DocumentFilter1Attribute = @"DocumentFilter1Attribute";
		public const string DocumentFilter2Attribute = @"DocumentFilter2Attribute";
		public const string DocumentFilter3Attribute = @"DocumentFilter3Attribute";
		public const string DocumentFilter4Attribute = @"DocumentFilter4Attribute";
		public const string DocumentFilter5Attribute = @"DocumentFilter5Attribute";

		/// <summary>
		/// ProductFilters, the plural, is a separate key from the three numbered ProductFilter
		/// keys.
		/// </summary>
		public const string ProductFilter1 = @"ProductFilter1";
		public const string ProductFilter2 = @"ProductFilter2";
		public const string ProductFilter3 = @"ProductFilter3";
		public const string ProductFilters = @"ProductFilters";
		public const string ProductsSortOrder = @"ProductsSortOrder";

		/// <summary>
		/// The key omits the "Type" suffix that the identifier carries.
		/// </summary>
		public const string QuestionnaireResultHistoryType = @"QuestionnaireResultHistory";
		public const string QuestionnaireResultHistoryDays = @"QuestionnaireResultHistoryDays";
		public const string QuestionnaireResultHistoryFrom = @"QuestionnaireResultHistoryFrom";
		public const string QuestionnaireEditMode = @"QuestionnaireEditMode";

		public const string RebateProductPrice = @"RebateProductPrice";
		public const string RecommendedProducts = @"RecommendedProducts";
		public const string RecommendedVAT = @"RecommendedVAT";
		public const string ReturnMinimalLayout = @"ReturnMinimalLayout";

		public const string SaleAdvancePaymentInCredit = @"SaleAdvancePaymentInCredit";
		public const string SaleDownPaymentInCredit = @"SaleDownPaymentInCredit";
		public const string SaleMinimalLayout = @"SaleMinimalLayout";
		public const string SalePaymentTermSplit = @"SalePaymentTermSplit";
		public const string SaleProposalType = @"SaleProposalType";
		public const string SaleTermPaymentInCredit = @"SaleTermPaymentInCredit";
		public const string SendStockOnPalm = @"SendStockOnPalm";
		/// <summary>
		/// The key is "SNSerialMinimumLength", longer than the identifier suggests.
		/// </summary>
		public const string SerialNumberMinLength = @"SNSerialMinimumLength";
		public const string ServerDate = @"ServerDate";
		public const string ShowPrice = @"ShowPrice";
		public const string ShowDiscountedPrice = @"ShowDiscountedPrice";
		public const string SkipProcess = @"SkipProcess";
		public const string SortItems = @"SortItems";
		public const string SalesPotentialAttribute = @"SalesPotentialAttribute";
		public const string SalesInfoDays = @"SalesInfoDays";
		/// <summary>
		/// The key is "SplittingItems", not "SplitItems".
		/// </summary>
		public const string SplitItems = @"SplittingItems";
		public const string StockCheckInOperation = @"StockCheckInOperation";
		public const string StockSurveys = @"StockSurveys";
		public const string SyncOnline = @"SyncOnline";
		public const string SyncMandatoryOncePerDay = "SyncMandatoryOncePerDay";
		public const string SendPicturesOncePerDay = "SendPicturesOncePerDay";
		public const string SendPicturesOnMainDataSync = "SendPicturesOnMainDataSync";

		public const string TimeServer = @"TimeServer";
		public const string TimeSyncMinDifference = "TimeSyncMinDifference";
		public const string TPDCustomerAttributeID = @"TPDCustomerAttributeID";
		public const string TPDIntegrationMode = @"TPDIntegrationMode";
		public const string TPDProductAttributeID = @"TPDProductAttributeID";
		public const string TPDProductExpressionID = @"TPDProductExpressionID";
		public const string TradeEffectsInCredit = @"TradeEffectsInCredit";

		public const string UnloadReturns = @"UnloadReturns";
		public const string UnpaidInvoicesCashCollectorFilterAll = "UnpaidInvoicesCashCollectorFilterAll";
		public const string UnpaidInvoicesEmployeeFilterAll = "UnpaidInvoicesEmployeeFilterAll";
		public const string UnpaidInvoicesPackagingsFilter = @"UnpaidInvoicesPackagingsFilter";
		public const string UnpaidInvoicesOnPalm = @"UnpaidInvoicesOnPalm";
		public const string UploadPictures = @"UploadPictures";
		/// <summary>
		/// This key also starts with a lower-case letter: "urlTaltedexWeb".
		/// </summary>
		public const string URLTaltedexWeb = @"urlTaltedexWeb";
		public const string UseCurrencyPrices = @"UseCurrencyPrices";
		public const string UseEmployeeDepot = @"UseEmployeeDepot";
		public const string UseProductBarcodes = @"UseProductBarcodes";
		public const string UseProductShortName = @"UseProductShortName";

		public const string LoginBasedAuthentication = @"LoginBasedAuthentication";
		public const string PasswordBasedAuthentication = @"PasswordBasedAuthentication";

		public const string ViceTaxExchangeRate = @"ViceTaxExchangeRate";
		public const string ViceTaxProductExpressionID = @"ViceTaxProductExpressionID";
		public const string ViceTaxValue = @"ViceTaxValue";
		public const string VisitOrderIsMandatory = @"VisitOrderIsMandatory";
		public const string AgendaIsMandatory = @"AgendaIsMandatory";
		public const string PresentationsAreMandatory = @"PresentationsAreMandatory";
		public const string VolumeLMeasureUnitID = @"VolumeLMeasureUnitID";
		
		/// <summary>
		/// Third triple returned by GetSettingName, used for the Warning mode.
		/// </summary>
		public const string WarningOnUnpaidInvoicesNo = @"WarningOnUnpaidInvoicesNo";
		public const string WarningOnUnpaidOverdueDays = @"WarningOnUnpaidOverdueDays";
		public const string WarningOnUnpaidOverdueNo = @"WarningOnUnpaidOverdueNo";
		public const string WarningMissingPicturesDays = @"WarningMissingPicturesDays";
		public const string WeeksNoPerCycle = @"WeeksNoPerCycle";
		public const string WeightKGMeasureUnitID = @"WeightKGMeasureUnitID";

		/// <summary>
		/// The outer switch picks the mode and the inner switch picks the type, giving nine keys.
		/// For example, (Lock, OverdueDays) returns "LockOnUnpaidOverdueDays" and (Warning,
		/// InvoicesNo) returns "WarningOnUnpaidInvoicesNo". A mode or type value outside the three
		/// listed for each switch matches no case and leaves the result null. A new enum member
		/// needs a case here and a key above before it yields a key.
		/// </summary>
		public static string GetSettingName(Fenrovo.Taltedex.Business.Model.UnpaidValidationMode validationMode, Fenrovo.Taltedex.Business.Model.UnpaidValidationType validationType) {
			// Starting at null is what makes an unmatched mode or type come back as null, so
			// callers have to handle a null key.
			string settingName = null;
			switch(validationMode) {
				case Fenrovo.Taltedex.Business.Model.UnpaidValidationMode.FullLock:
				switch(validationType) {
					case Model.UnpaidValidationType.InvoicesNo:
						settingName = FullLockOnUnpaidInvoicesNo;
						break;
					case Model.UnpaidValidationType.OverdueNo:
						settingName = FullLockOnUnpaidOverdueNo;
						break;
					case Model.UnpaidValidationType.OverdueDays:
						settingName = FullLockOnUnpaidOverdueDays;
						break;
				}
				// C# does not allow one switch section to fall through into the next, so each
				// outer case ends with its own break after the inner switch.
				break;
				case Fenrovo.Taltedex.Business.Model.UnpaidValidationMode.Lock:
				switch(validationType) {
					case Model.UnpaidValidationType.InvoicesNo:
						settingName = LockOnUnpaidInvoicesNo;
						break;
					case Model.UnpaidValidationType.OverdueNo:
						settingName = LockOnUnpaidOverdueNo;
						break;
					case Model.UnpaidValidationType.OverdueDays:
						settingName = LockOnUnpaidOverdueDays;
						break;
				}
				break;
				case Fenrovo.Taltedex.Business.Model.UnpaidValidationMode.Warning:
				switch(validationType) {
					case Model.UnpaidValidationType.InvoicesNo:
						settingName = WarningOnUnpaidInvoicesNo;
						break;
					case Model.UnpaidValidationType.OverdueNo:
						settingName = WarningOnUnpaidOverdueNo;
						break;
					case Model.UnpaidValidationType.OverdueDays:
						settingName = WarningOnUnpaidOverdueDays;
						break;
				}
				break;
			}
			return settingName;
		}
	}
}
