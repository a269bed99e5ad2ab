namespace Fenrovo.Taltedex.Business.Properties {
    using Fenrovo.CompactFramework.Localization;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "12.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static volatile AndroidResourceManager _resourceManager;
        
        private static System.Globalization.CultureInfo _resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(_resourceManager, null)) {
                    lock (_syncObject) {
                        if (object.ReferenceEquals(_resourceManager, null)) {
                            _resourceManager = new AndroidResourceManager("Fenrovo.Taltedex.Business.Properties.Resources", typeof(Resources).Assembly);
                        }
                    }
                }
                return _resourceManager;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                return _resourceCulture;
            }
            set {
                _resourceCulture = value;
            }
        }
        private static readonly object _syncObject = new object();
        
        public static class Names
        {
            public const string Resource_ActivityService_InvalidCurrentTime = "ActivityService_InvalidCurrentTime";
            public const string Resource_ActivityService_MidnightCurrentTime = "ActivityService_MidnightCurrentTime";
            public const string Resource_ActivityService_MissingPicturesWarning = "ActivityService_MissingPicturesWarning";
            public const string Resource_AggregateFunction_Avg = "AggregateFunction_Avg";
            public const string Resource_AggregateFunction_Max = "AggregateFunction_Max";
            public const string Resource_AggregateFunction_Min = "AggregateFunction_Min";
            public const string Resource_AggregateFunction_None = "AggregateFunction_None";
            public const string Resource_AggregateFunction_Sum = "AggregateFunction_Sum";
            public const string Resource_AssetRequestType_DecorationInstall = "AssetRequestType_DecorationInstall";
            public const string Resource_AssetRequestType_FridgeInstall = "AssetRequestType_FridgeInstall";
            public const string Resource_AssetRequestType_Relocation = "AssetRequestType_Relocation";
            public const string Resource_AssetRequestType_Service = "AssetRequestType_Service";
            public const string Resource_AssetRequestType_Uninstall = "AssetRequestType_Uninstall";
            public const string Resource_BusinessObject_InvalidPropertyLength = "BusinessObject_InvalidPropertyLength";
            public const string Resource_BusinessObject_MandatoryProperty = "BusinessObject_MandatoryProperty";
            public const string Resource_BusinessObject_Unknown = "BusinessObject_Unknown";
            public const string Resource_CommonTexts_AllF = "CommonTexts_AllF";
            public const string Resource_CommonTexts_AllM = "CommonTexts_AllM";
            public const string Resource_CommonTexts_BaseMeasureUnit = "CommonTexts_BaseMeasureUnit";
            public const string Resource_CommonTexts_No = "CommonTexts_No";
            public const string Resource_CommonTexts_Picture = "CommonTexts_Picture";
            public const string Resource_CommonTexts_Today = "CommonTexts_Today";
            public const string Resource_CommonTexts_Yes = "CommonTexts_Yes";
            public const string Resource_CommonTexts_Yesterday = "CommonTexts_Yesterday";
            public const string Resource_ConfigurationService_ApplicationOutdated = "ConfigurationService_ApplicationOutdated";
            public const string Resource_ConfigurationService_IncorrectOldPassword = "ConfigurationService_IncorrectOldPassword";
            public const string Resource_ConfigurationService_PasswordMismatch = "ConfigurationService_PasswordMismatch";
            public const string Resource_ConfigurationService_PasswordShort = "ConfigurationService_PasswordShort";
            public const string Resource_ControlStatus_Finished = "ControlStatus_Finished";
            public const string Resource_ControlStatus_None = "ControlStatus_None";
            public const string Resource_ControlStatus_Prepared = "ControlStatus_Prepared";
            public const string Resource_ControlStatus_Ready = "ControlStatus_Ready";
            public const string Resource_ControlStatus_Started = "ControlStatus_Started";
            public const string Resource_ControlStatus_Suspended = "ControlStatus_Suspended";
            public const string Resource_CreditController_DerogationUnderCredit = "CreditController_DerogationUnderCredit";
            public const string Resource_CreditController_Order_AvailablePaymentTypes = "CreditController_Order_AvailablePaymentTypes";
            public const string Resource_CreditController_Order_CreditExceeded = "CreditController_Order_CreditExceeded";
            public const string Resource_CreditController_Order_CreditExceeded_AvailablePaymentTypes = "CreditController_Order_CreditExceeded_AvailablePaymentTypes";
            public const string Resource_CreditController_Order_CreditExceeded_NoPaymentType = "CreditController_Order_CreditExceeded_NoPaymentType";
            public const string Resource_CreditController_Order_FullLockOnUnpaidInvoicesNo = "CreditController_Order_FullLockOnUnpaidInvoicesNo";
            public const string Resource_CreditController_Order_FullLockOnUnpaidOverdueDays = "CreditController_Order_FullLockOnUnpaidOverdueDays";
            public const string Resource_CreditController_Order_FullLockOnUnpaidOverdueNo = "CreditController_Order_FullLockOnUnpaidOverdueNo";
            public const string Resource_CreditController_Order_NoPaymentType = "CreditController_Order_NoPaymentType";
            public const string Resource_CreditController_Order_WarningOnUnpaidInvoicesNo = "CreditController_Order_WarningOnUnpaidInvoicesNo";
            public const string Resource_CreditController_Order_WarningOnUnpaidOverdueDays = "CreditController_Order_WarningOnUnpaidOverdueDays";
            public const string Resource_CreditController_Order_WarningOnUnpaidOverdueNo = "CreditController_Order_WarningOnUnpaidOverdueNo";
            public const string Resource_CreditController_Return_AvailablePaymentTypes = "CreditController_Return_AvailablePaymentTypes";
            public const string Resource_CreditController_Return_CreditExceeded = "CreditController_Return_CreditExceeded";
            public const string Resource_CreditController_Return_CreditExceeded_AvailablePaymentTypes = "CreditController_Return_CreditExceeded_AvailablePaymentTypes";
            public const string Resource_CreditController_Return_CreditExceeded_NoPaymentType = "CreditController_Return_CreditExceeded_NoPaymentType";
            public const string Resource_CreditController_Return_FullLockOnUnpaidInvoicesNo = "CreditController_Return_FullLockOnUnpaidInvoicesNo";
            public const string Resource_CreditController_Return_FullLockOnUnpaidOverdueDays = "CreditController_Return_FullLockOnUnpaidOverdueDays";
            public const string Resource_CreditController_Return_FullLockOnUnpaidOverdueNo = "CreditController_Return_FullLockOnUnpaidOverdueNo";
            public const string Resource_CreditController_Return_NoPaymentType = "CreditController_Return_NoPaymentType";
            public const string Resource_CreditController_Return_WarningOnUnpaidInvoicesNo = "CreditController_Return_WarningOnUnpaidInvoicesNo";
            public const string Resource_CreditController_Return_WarningOnUnpaidOverdueDays = "CreditController_Return_WarningOnUnpaidOverdueDays";
            public const string Resource_CreditController_Return_WarningOnUnpaidOverdueNo = "CreditController_Return_WarningOnUnpaidOverdueNo";
            public const string Resource_CreditController_Sale_AvailablePaymentTypes = "CreditController_Sale_AvailablePaymentTypes";
            public const string Resource_CreditController_Sale_CreditExceeded = "CreditController_Sale_CreditExceeded";
            public const string Resource_CreditController_Sale_CreditExceeded_AvailablePaymentTypes = "CreditController_Sale_CreditExceeded_AvailablePaymentTypes";
            public const string Resource_CreditController_Sale_CreditExceeded_NoPaymentType = "CreditController_Sale_CreditExceeded_NoPaymentType";
            public const string Resource_CreditController_Sale_FullLockOnUnpaidInvoicesNo = "CreditController_Sale_FullLockOnUnpaidInvoicesNo";
            public const string Resource_CreditController_Sale_FullLockOnUnpaidOverdueDays = "CreditController_Sale_FullLockOnUnpaidOverdueDays";
            public const string Resource_CreditController_Sale_FullLockOnUnpaidOverdueNo = "CreditController_Sale_FullLockOnUnpaidOverdueNo";
            public const string Resource_CreditController_Sale_NoPaymentType = "CreditController_Sale_NoPaymentType";
            public const string Resource_CreditController_Sale_WarningOnUnpaidInvoicesNo = "CreditController_Sale_WarningOnUnpaidInvoicesNo";
            public const string Resource_CreditController_Sale_WarningOnUnpaidOverdueDays = "CreditController_Sale_WarningOnUnpaidOverdueDays";
            public const string Resource_CreditController_Sale_WarningOnUnpaidOverdueNo = "CreditController_Sale_WarningOnUnpaidOverdueNo";
            public const string Resource_CreditRestriction_Limited = "CreditRestriction_Limited";
            public const string Resource_CreditRestriction_NoCredit = "CreditRestriction_NoCredit";
            public const string Resource_CreditRestriction_Unlimited = "CreditRestriction_Unlimited";
            public const string Resource_Days_Friday = "Days_Friday";
            public const string Resource_Days_Monday = "Days_Monday";
            public const string Resource_Days_None = "Days_None";
            public const string Resource_Days_Saturday = "Days_Saturday";
            public const string Resource_Days_Short_Friday = "Days_Short_Friday";
            public const string Resource_Days_Short_Monday = "Days_Short_Monday";
            public const string Resource_Days_Short_None = "Days_Short_None";
            public const string Resource_Days_Short_Saturday = "Days_Short_Saturday";
            public const string Resource_Days_Short_Sunday = "Days_Short_Sunday";
            public const string Resource_Days_Short_Thursday = "Days_Short_Thursday";
            public const string Resource_Days_Short_Tuesday = "Days_Short_Tuesday";
            public const string Resource_Days_Short_Wednesday = "Days_Short_Wednesday";
            public const string Resource_Days_Sunday = "Days_Sunday";
            public const string Resource_Days_Thursday = "Days_Thursday";
            public const string Resource_Days_Tuesday = "Days_Tuesday";
            public const string Resource_Days_Wednesday = "Days_Wednesday";
            public const string Resource_DerogationStatus_Accepted = "DerogationStatus_Accepted";
            public const string Resource_DerogationStatus_Pending = "DerogationStatus_Pending";
            public const string Resource_DerogationStatus_Rejected = "DerogationStatus_Rejected";
            public const string Resource_DiscountBonusType_Percent = "DiscountBonusType_Percent";
            public const string Resource_DiscountBonusType_Quantity = "DiscountBonusType_Quantity";
            public const string Resource_DiscountBonusType_Value = "DiscountBonusType_Value";
            public const string Resource_DiscountConditionType_Quantity = "DiscountConditionType_Quantity";
            public const string Resource_DiscountConditionType_Value = "DiscountConditionType_Value";
            public const string Resource_DiscountDetailInfo_Bonus = "DiscountDetailInfo_Bonus";
            public const string Resource_DiscountDetailInfo_BonusLimits = "DiscountDetailInfo_BonusLimits";
            public const string Resource_DiscountDetailInfo_Condition = "DiscountDetailInfo_Condition";
            public const string Resource_DiscountDetailInfo_ExtraCondition = "DiscountDetailInfo_ExtraCondition";
            public const string Resource_DiscountDetailInfo_PercentBonus = "DiscountDetailInfo_PercentBonus";
            public const string Resource_DiscountDetailInfo_QuantityBonus = "DiscountDetailInfo_QuantityBonus";
            public const string Resource_DiscountDetailInfo_QuantityCondition = "DiscountDetailInfo_QuantityCondition";
            public const string Resource_DiscountDetailInfo_ValueBonus = "DiscountDetailInfo_ValueBonus";
            public const string Resource_DiscountDetailInfo_ValueCondition = "DiscountDetailInfo_ValueCondition";
            public const string Resource_DiscountDetailInfo_ValueExtraCondition = "DiscountDetailInfo_ValueExtraCondition";
            public const string Resource_DiscountDetailInfo_ValueExtraConditionIterative = "DiscountDetailInfo_ValueExtraConditionIterative";
            public const string Resource_DiscountInfo_Advance = "DiscountInfo_Advance";
            public const string Resource_DiscountInfo_AffectsPriceList = "DiscountInfo_AffectsPriceList";
            public const string Resource_DiscountInfo_Exclusive = "DiscountInfo_Exclusive";
            public const string Resource_DiscountInfo_Global = "DiscountInfo_Global";
            public const string Resource_DiscountInfo_Iterative = "DiscountInfo_Iterative";
            public const string Resource_DiscountInfo_Line = "DiscountInfo_Line";
            public const string Resource_DiscountInfo_Mandatory = "DiscountInfo_Mandatory";
            public const string Resource_DiscountInfo_MarkOut = "DiscountInfo_MarkOut";
            public const string Resource_DiscountInfo_Modifiable = "DiscountInfo_Modifiable";
            public const string Resource_DiscountInfo_NeedsDerogation = "DiscountInfo_NeedsDerogation";
            public const string Resource_DiscountInfo_OnTerm = "DiscountInfo_OnTerm";
            public const string Resource_DiscountInfo_Rebate = "DiscountInfo_Rebate";
            public const string Resource_DiscountInfo_Selected = "DiscountInfo_Selected";
            public const string Resource_DocumentStatus_Confirmed = "DocumentStatus_Confirmed";
            public const string Resource_DocumentStatus_Invalidated = "DocumentStatus_Invalidated";
            public const string Resource_DocumentStatus_InvalidatedSeries = "DocumentStatus_InvalidatedSeries";
            public const string Resource_DocumentStatus_None = "DocumentStatus_None";
            public const string Resource_DocumentStatus_Printed = "DocumentStatus_Printed";
            public const string Resource_DocumentStatus_PrintFailed = "DocumentStatus_PrintFailed";
            public const string Resource_DocumentStatus_Printing = "DocumentStatus_Printing";
            public const string Resource_DocumentStatus_Transferring = "DocumentStatus_Transferring";
            public const string Resource_DocumentStatus_Waiting = "DocumentStatus_Waiting";
            public const string Resource_ExpressionInfo_AllCustomers = "ExpressionInfo_AllCustomers";
            public const string Resource_ExpressionInfo_AllProducts = "ExpressionInfo_AllProducts";
            public const string Resource_ExpressionInfo_AllUsers = "ExpressionInfo_AllUsers";
            public const string Resource_MerchandisingFeatures_AssetManagement = "MerchandisingFeatures_AssetManagement";
            public const string Resource_MerchandisingFeatures_IRPictures = "MerchandisingFeatures_IRPictures";
            public const string Resource_MerchandisingFeatures_Objectives = "MerchandisingFeatures_Objectives";
            public const string Resource_MerchandisingFeatures_Pictures = "MerchandisingFeatures_Pictures";
            public const string Resource_MerchandisingFeatures_Presentations = "MerchandisingFeatures_Presentations";
            public const string Resource_MerchandisingFeatures_PromoCampaigns = "MerchandisingFeatures_PromoCampaigns";
            public const string Resource_MerchandisingFeatures_Questionnaires = "MerchandisingFeatures_Questionnaires";
            public const string Resource_Modules_Merchandising = "Modules_Merchandising";
            public const string Resource_Modules_PreSales = "Modules_PreSales";
            public const string Resource_Modules_Receipts = "Modules_Receipts";
            public const string Resource_Modules_Sales = "Modules_Sales";
            public const string Resource_Modules_Supervisors = "Modules_Supervisors";
            public const string Resource_Modules_VanSales = "Modules_VanSales";
            public const string Resource_Months_April = "Months_April";
            public const string Resource_Months_August = "Months_August";
            public const string Resource_Months_December = "Months_December";
            public const string Resource_Months_February = "Months_February";
            public const string Resource_Months_January = "Months_January";
            public const string Resource_Months_July = "Months_July";
            public const string Resource_Months_June = "Months_June";
            public const string Resource_Months_March = "Months_March";
            public const string Resource_Months_May = "Months_May";
            public const string Resource_Months_November = "Months_November";
            public const string Resource_Months_October = "Months_October";
            public const string Resource_Months_September = "Months_September";
            public const string Resource_Numbers_1 = "Numbers_1";
            public const string Resource_Numbers_10 = "Numbers_10";
            public const string Resource_Numbers_100 = "Numbers_100";
            public const string Resource_Numbers_1000 = "Numbers_1000";
            public const string Resource_Numbers_1000000 = "Numbers_1000000";
            public const string Resource_Numbers_1000000s = "Numbers_1000000s";
            public const string Resource_Numbers_1000s = "Numbers_1000s";
            public const string Resource_Numbers_100s = "Numbers_100s";
            public const string Resource_Numbers_10s = "Numbers_10s";
            public const string Resource_Numbers_11 = "Numbers_11";
            public const string Resource_Numbers_12 = "Numbers_12";
            public const string Resource_Numbers_13 = "Numbers_13";
            public const string Resource_Numbers_14 = "Numbers_14";
            public const string Resource_Numbers_15 = "Numbers_15";
            public const string Resource_Numbers_16 = "Numbers_16";
            public const string Resource_Numbers_17 = "Numbers_17";
            public const string Resource_Numbers_18 = "Numbers_18";
            public const string Resource_Numbers_19 = "Numbers_19";
            public const string Resource_Numbers_1f = "Numbers_1f";
            public const string Resource_Numbers_2 = "Numbers_2";
            public const string Resource_Numbers_20 = "Numbers_20";
            public const string Resource_Numbers_2f = "Numbers_2f";
            public const string Resource_Numbers_3 = "Numbers_3";
            public const string Resource_Numbers_30 = "Numbers_30";
            public const string Resource_Numbers_4 = "Numbers_4";
            public const string Resource_Numbers_40 = "Numbers_40";
            public const string Resource_Numbers_5 = "Numbers_5";
            public const string Resource_Numbers_50 = "Numbers_50";
            public const string Resource_Numbers_6 = "Numbers_6";
            public const string Resource_Numbers_60 = "Numbers_60";
            public const string Resource_Numbers_7 = "Numbers_7";
            public const string Resource_Numbers_70 = "Numbers_70";
            public const string Resource_Numbers_8 = "Numbers_8";
            public const string Resource_Numbers_80 = "Numbers_80";
            public const string Resource_Numbers_9 = "Numbers_9";
            public const string Resource_Numbers_90 = "Numbers_90";
            public const string Resource_Numbers_And = "Numbers_And";
            public const string Resource_Numbers_Of = "Numbers_Of";
            public const string Resource_Offer_AcceptError = "Offer_AcceptError";
            public const string Resource_OfferDetail_NoDeliveryDaysError = "OfferDetail_NoDeliveryDaysError";
            public const string Resource_Operations_CannotRestoreReturn = "Operations_CannotRestoreReturn";
            public const string Resource_Operations_FillQuestionnaires_Mandatory = "Operations_FillQuestionnaires_Mandatory";
            public const string Resource_Operations_FillQuestionnaires_Prioritary = "Operations_FillQuestionnaires_Prioritary";
            public const string Resource_Operations_FillSurveys_Mandatory = "Operations_FillSurveys_Mandatory";
            public const string Resource_Operations_FillSurveys_Optional = "Operations_FillSurveys_Optional";
            public const string Resource_Operations_FillSurveys_Prioritary = "Operations_FillSurveys_Prioritary";
            public const string Resource_PaymentTypes_Advance = "PaymentTypes_Advance";
            public const string Resource_PaymentTypes_CustomerTerm = "PaymentTypes_CustomerTerm";
            public const string Resource_PaymentTypes_DownPayment = "PaymentTypes_DownPayment";
            public const string Resource_PaymentTypes_ExplicitTerm = "PaymentTypes_ExplicitTerm";
            public const string Resource_PaymentTypes_OwnerTerm = "PaymentTypes_OwnerTerm";
            public const string Resource_PaymentTypes_PreferredDay = "PaymentTypes_PreferredDay";
            public const string Resource_PaymentTypes_Term = "PaymentTypes_Term";
            public const string Resource_PreSalesFeatures_Derogations = "PreSalesFeatures_Derogations";
            public const string Resource_PreSalesFeatures_Distribution = "PreSalesFeatures_Distribution";
            public const string Resource_PreSalesFeatures_Offers = "PreSalesFeatures_Offers";
            public const string Resource_PrintConfigurationInfo_EmptyProposedSeries = "PrintConfigurationInfo_EmptyProposedSeries";
            public const string Resource_PrintConfigurationInfo_InvalidCopiesNumber = "PrintConfigurationInfo_InvalidCopiesNumber";
            public const string Resource_PrintConfigurationInfo_InvalidProposedSeries = "PrintConfigurationInfo_InvalidProposedSeries";
            public const string Resource_PrintConfigurationInfo_InvalidProposedSeriesLength = "PrintConfigurationInfo_InvalidProposedSeriesLength";
            public const string Resource_PrintConfigurationInfo_MissingPrintLayout = "PrintConfigurationInfo_MissingPrintLayout";
            public const string Resource_PrintConfigurationInfo_MissingPrintTemplate = "PrintConfigurationInfo_MissingPrintTemplate";
            public const string Resource_Printing_ErrorGettingPropertyValue = "Printing_ErrorGettingPropertyValue";
            public const string Resource_Printing_ErrorObjectType = "Printing_ErrorObjectType";
            public const string Resource_ProductManager_BaseMeasureUnit = "ProductManager_BaseMeasureUnit";
            public const string Resource_PromotionInfo_Exclusive = "PromotionInfo_Exclusive";
            public const string Resource_PromotionInfo_Iterative = "PromotionInfo_Iterative";
            public const string Resource_PromotionInfo_Linked = "PromotionInfo_Linked";
            public const string Resource_PromotionInfo_MarkOut = "PromotionInfo_MarkOut";
            public const string Resource_PropertyNames_City_CountyID = "PropertyNames_City_CountyID";
            public const string Resource_PropertyNames_City_Name = "PropertyNames_City_Name";
            public const string Resource_PropertyNames_Content = "PropertyNames_Content";
            public const string Resource_PropertyNames_DeliveryFeedback = "PropertyNames_DeliveryFeedback";
            public const string Resource_PropertyNames_Derogation_DerogationReasonID = "PropertyNames_Derogation_DerogationReasonID";
            public const string Resource_PropertyNames_Message_Content = "PropertyNames_Message_Content";
            public const string Resource_PropertyNames_Message_Receiver = "PropertyNames_Message_Receiver";
            public const string Resource_PropertyNames_Message_Subject = "PropertyNames_Message_Subject";
            public const string Resource_PropertyNames_OtherActivity_ActivityTypeID = "PropertyNames_OtherActivity_ActivityTypeID";
            public const string Resource_PropertyNames_PriceFeedback = "PropertyNames_PriceFeedback";
            public const string Resource_Receipt_Canceled = "Receipt_Canceled";
            public const string Resource_ReceiptTypes_Advance = "ReceiptTypes_Advance";
            public const string Resource_ReceiptTypes_Invoices = "ReceiptTypes_Invoices";
            public const string Resource_ReceiptTypes_Value = "ReceiptTypes_Value";
            public const string Resource_ReportCategory_DeliveredOrders = "ReportCategory_DeliveredOrders";
            public const string Resource_ReportCategory_Orders = "ReportCategory_Orders";
            public const string Resource_ReportCategory_Receipts = "ReportCategory_Receipts";
            public const string Resource_ReportCategory_Returns = "ReportCategory_Returns";
            public const string Resource_ReportCategory_Sales = "ReportCategory_Sales";
            public const string Resource_ReportType_OrdersDeliveredValue = "ReportType_OrdersDeliveredValue";
            public const string Resource_ReportType_OrdersDeliveredValueWithoutVAT = "ReportType_OrdersDeliveredValueWithoutVAT";
            public const string Resource_ReportType_OrdersDeliveredWeight = "ReportType_OrdersDeliveredWeight";
            public const string Resource_ReportType_OrdersValue = "ReportType_OrdersValue";
            public const string Resource_ReportType_OrdersValueWithoutVAT = "ReportType_OrdersValueWithoutVAT";
            public const string Resource_ReportType_OrdersWeight = "ReportType_OrdersWeight";
            public const string Resource_ReportType_ReceiptsPaymentModeValue = "ReportType_ReceiptsPaymentModeValue";
            public const string Resource_ReportType_ReceiptsTotalValue = "ReportType_ReceiptsTotalValue";
            public const string Resource_ReportType_ReturnsValue = "ReportType_ReturnsValue";
            public const string Resource_ReportType_ReturnsValueWithoutVAT = "ReportType_ReturnsValueWithoutVAT";
            public const string Resource_ReportType_ReturnsWeight = "ReportType_ReturnsWeight";
            public const string Resource_ReportType_SalesValue = "ReportType_SalesValue";
            public const string Resource_ReportType_SalesValueWithoutVAT = "ReportType_SalesValueWithoutVAT";
            public const string Resource_ReportType_SalesWeight = "ReportType_SalesWeight";
            public const string Resource_Sale_ReceiptMaxValueExceeded = "Sale_ReceiptMaxValueExceeded";
            public const string Resource_Sale_ReceiptPaymentModeWarning = "Sale_ReceiptPaymentModeWarning";
            public const string Resource_SalesFeatures_Assortments = "SalesFeatures_Assortments";
            public const string Resource_SalesFeatures_CreditController = "SalesFeatures_CreditController";
            public const string Resource_SalesFeatures_CurrencyPrices = "SalesFeatures_CurrencyPrices";
            public const string Resource_SalesFeatures_GPS = "SalesFeatures_GPS";
            public const string Resource_SalesFeatures_Messages = "SalesFeatures_Messages";
            public const string Resource_SalesFeatures_Promotions = "SalesFeatures_Promotions";
            public const string Resource_SalesFeatures_SyncOnline = "SalesFeatures_SyncOnline";
            public const string Resource_SalesFeatures_Targets = "SalesFeatures_Targets";
            public const string Resource_StockDocumentTypes_StockAdjustment = "StockDocumentTypes_StockAdjustment";
            public const string Resource_StockDocumentTypes_StockNote = "StockDocumentTypes_StockNote";
            public const string Resource_StockDocumentTypes_StockRequest = "StockDocumentTypes_StockRequest";
            public const string Resource_StockDocumentTypes_UnloadingNote = "StockDocumentTypes_UnloadingNote";
            public const string Resource_StockUnloadType_Partial = "StockUnloadType_Partial";
            public const string Resource_StockUnloadType_Return = "StockUnloadType_Return";
            public const string Resource_StockUnloadType_Total = "StockUnloadType_Total";
            public const string Resource_Survey_All = "Survey_All";
            public const string Resource_SurveyOperations_Packaging = "SurveyOperations_Packaging";
            public const string Resource_SurveyOperations_Price = "SurveyOperations_Price";
            public const string Resource_SurveyOperations_Stock = "SurveyOperations_Stock";
            public const string Resource_PropertyNames_ID = "PropertyNames_ID";
            public const string Resource_Exceptions_CannotSetReadonlyProperty = "Exceptions_CannotSetReadonlyProperty";
       }
        
        public static string ActivityService_InvalidCurrentTime {
            get {
                return ResourceManager.GetString("ActivityService_InvalidCurrentTime", _resourceCulture);
            }
        }
        
        public static string ActivityService_MidnightCurrentTime {
            get {
                return ResourceManager.GetString("ActivityService_MidnightCurrentTime", _resourceCulture);
            }
        }
        
        public static string ActivityService_MissingPicturesWarning {
            get {
                return ResourceManager.GetString("ActivityService_MissingPicturesWarning", _resourceCulture);
            }
        }
        
        public static string AggregateFunction_Avg {
            get {
                return ResourceManager.GetString("AggregateFunction_Avg", _resourceCulture);
            }
        }
        
        public static string AggregateFunction_Max {
            get {
                return ResourceManager.GetString("AggregateFunction_Max", _resourceCulture);
            }
        }
        
        public static string AggregateFunction_Min {
            get {
                return ResourceManager.GetString("AggregateFunction_Min", _resourceCulture);
            }
        }
        
        public static string AggregateFunction_None {
            get {
                return ResourceManager.GetString("AggregateFunction_None", _resourceCulture);
            }
        }
        
        public static string AggregateFunction_Sum {
            get {
                return ResourceManager.GetString("AggregateFunction_Sum", _resourceCulture);
            }
        }
        
        public static string AssetRequestType_DecorationInstall {
            get {
                return ResourceManager.GetString("AssetRequestType_DecorationInstall", _resourceCulture);
            }
        }
        
        public static string AssetRequestType_FridgeInstall {
            get {
                return ResourceManager.GetString("AssetRequestType_FridgeInstall", _resourceCulture);
            }
        }
        
        public static string AssetRequestType_Relocation {
            get {
                return ResourceManager.GetString("AssetRequestType_Relocation", _resourceCulture);
            }
        }
        
        public static string AssetRequestType_Service {
            get {
                return ResourceManager.GetString("AssetRequestType_Service", _resourceCulture);
            }
        }
        
        public static string AssetRequestType_Uninstall {
            get {
                return ResourceManager.GetString("AssetRequestType_Uninstall", _resourceCulture);
            }
        }
        
        public static string BusinessObject_InvalidPropertyLength {
            get {
                return ResourceManager.GetString("BusinessObject_InvalidPropertyLength", _resourceCulture);
            }
        }
        
        public static string BusinessObject_MandatoryProperty {
            get {
                return ResourceManager.GetString("BusinessObject_MandatoryProperty", _resourceCulture);
            }
        }
        
        public static string BusinessObject_Unknown {
            get {
                return ResourceManager.GetString("BusinessObject_Unknown", _resourceCulture);
            }
        }
        
        public static string CommonTexts_AllF {
            get {
                return ResourceManager.GetString("CommonTexts_AllF", _resourceCulture);
            }
        }
        
        public static string CommonTexts_AllM {
            get {
                return ResourceManager.GetString("CommonTexts_AllM", _resourceCulture);
            }
        }
        
        public static string CommonTexts_BaseMeasureUnit {
            get {
                return ResourceManager.GetString("CommonTexts_BaseMeasureUnit", _resourceCulture);
            }
        }
        
        public static string CommonTexts_No {
            get {
                return ResourceManager.GetString("CommonTexts_No", _resourceCulture);
            }
        }
        
        public static string CommonTexts_Picture {
            get {
                return ResourceManager.GetString("CommonTexts_Picture", _resourceCulture);
            }
        }
        
        public static string CommonTexts_Today {
            get {
                return ResourceManager.GetString("CommonTexts_Today", _resourceCulture);
            }
        }
        
        public static string CommonTexts_Yes {
            get {
                return ResourceManager.GetString("CommonTexts_Yes", _resourceCulture);
            }
        }
        
        public static string CommonTexts_Yesterday {
            get {
                return ResourceManager.GetString("CommonTexts_Yesterday", _resourceCulture);
            }
        }
        
        public static string ConfigurationService_ApplicationOutdated {
            get {
                return ResourceManager.GetString("ConfigurationService_ApplicationOutdated", _resourceCulture);
            }
        }
        
        public static string ConfigurationService_IncorrectOldPassword {
            get {
                return ResourceManager.GetString("ConfigurationService_IncorrectOldPassword", _resourceCulture);
            }
        }
        
        public static string ConfigurationService_PasswordMismatch {
            get {
                return ResourceManager.GetString("ConfigurationService_PasswordMismatch", _resourceCulture);
            }
        }
        
        public static string ConfigurationService_PasswordShort {
            get {
                return ResourceManager.GetString("ConfigurationService_PasswordShort", _resourceCulture);
            }
        }
        
        public static string ControlStatus_Finished {
            get {
                return ResourceManager.GetString("ControlStatus_Finished", _resourceCulture);
            }
        }
        
        public static string ControlStatus_None {
            get {
                return ResourceManager.GetString("ControlStatus_None", _resourceCulture);
            }
        }
        
        public static string ControlStatus_Prepared {
            get {
                return ResourceManager.GetString("ControlStatus_Prepared", _resourceCulture);
            }
        }
        
        public static string ControlStatus_Ready {
            get {
                return ResourceManager.GetString("ControlStatus_Ready", _resourceCulture);
            }
        }
        
        public static string ControlStatus_Started {
            get {
                return ResourceManager.GetString("ControlStatus_Started", _resourceCulture);
            }
        }
        
        public static string ControlStatus_Suspended {
            get {
                return ResourceManager.GetString("ControlStatus_Suspended", _resourceCulture);
            }
        }
        
        public static string CreditController_DerogationUnderCredit {
            get {
                return ResourceManager.GetString("CreditController_DerogationUnderCredit", _resourceCulture);
            }
        }
        
        public static string CreditController_Order_AvailablePaymentTypes {
            get {
                return ResourceManager.GetString("CreditController_Order_AvailablePaymentTypes", _resourceCulture);
            }
        }
        
        public static string CreditController_Order_CreditExceeded {
            get {
                return ResourceManager.GetString("CreditController_Order_CreditExceeded", _resourceCulture);
            }
        }
        
        public static string CreditController_Order_CreditExceeded_AvailablePaymentTypes {
            get {
                return ResourceManager.GetString("CreditController_Order_CreditExceeded_AvailablePaymentTypes", _resourceCulture);
            }
        }
        
        public static string CreditController_Order_CreditExceeded_NoPaymentType {
            get {
                return ResourceManager.GetString("CreditController_Order_CreditExceeded_NoPaymentType", _resourceCulture);
            }
        }
        
        public static string CreditController_Order_FullLockOnUnpaidInvoicesNo {
            get {
                return ResourceManager.GetString("CreditController_Order_FullLockOnUnpaidInvoicesNo", _resourceCulture);
            }
        }
        
        public static string CreditController_Order_FullLockOnUnpaidOverdueDays {
            get {
                return ResourceManager.GetString("CreditController_Order_FullLockOnUnpaidOverdueDays", _resourceCulture);
            }
        }
        
        public static string CreditController_Order_FullLockOnUnpaidOverdueNo {
            get {
                return ResourceManager.GetString("CreditController_Order_FullLockOnUnpaidOverdueNo", _resourceCulture);
            }
        }
        
        public static string CreditController_Order_NoPaymentType {
            get {
                return ResourceManager.GetString("CreditController_Order_NoPaymentType", _resourceCulture);
            }
        }
        
        public static string CreditController_Order_WarningOnUnpaidInvoicesNo {
            get {
                return ResourceManager.GetString("CreditController_Order_WarningOnUnpaidInvoicesNo", _resourceCulture);
            }
        }
        
        public static string CreditController_Order_WarningOnUnpaidOverdueDays {
            get {
                return ResourceManager.GetString("CreditController_Order_WarningOnUnpaidOverdueDays", _resourceCulture);
            }
        }
        
        public static string CreditController_Order_WarningOnUnpaidOverdueNo {
            get {
                return ResourceManager.GetString("CreditController_Order_WarningOnUnpaidOverdueNo", _resourceCulture);
            }
        }
        
        public static string CreditController_Return_AvailablePaymentTypes {
            get {
                return ResourceManager.GetString("CreditController_Return_AvailablePaymentTypes", _resourceCulture);
            }
        }
        
        public static string CreditController_Return_CreditExceeded {
            get {
                return ResourceManager.GetString("CreditController_Return_CreditExceeded", _resourceCulture);
            }
        }
        
        public static string CreditController_Return_CreditExceeded_AvailablePaymentTypes {
            get {
                return ResourceManager.GetString("CreditController_Return_CreditExceeded_AvailablePaymentTypes", _resourceCulture);
            }
        }
        
        public static string CreditController_Return_CreditExceeded_NoPaymentType {
            get {
                return ResourceManager.GetString("CreditController_Return_CreditExceeded_NoPaymentType", _resourceCulture);
            }
        }
        
        public static string CreditController_Return_FullLockOnUnpaidInvoicesNo {
            get {
                return ResourceManager.GetString("CreditController_Return_FullLockOnUnpaidInvoicesNo", _resourceCulture);
            }
        }
        
        public static string CreditController_Return_FullLockOnUnpaidOverdueDays {
            get {
                return ResourceManager.GetString("CreditController_Return_FullLockOnUnpaidOverdueDays", _resourceCulture);
            }
        }
        
        public static string CreditController_Return_FullLockOnUnpaidOverdueNo {
            get {
                return ResourceManager.GetString("CreditController_Return_FullLockOnUnpaidOverdueNo", _resourceCulture);
            }
        }
        
        public static string CreditController_Return_NoPaymentType {
            get {
                return ResourceManager.GetString("CreditController_Return_NoPaymentType", _resourceCulture);
            }
        }
        
        public static string CreditController_Return_WarningOnUnpaidInvoicesNo {
            get {
                return ResourceManager.GetString("CreditController_Return_WarningOnUnpaidInvoicesNo", _resourceCulture);
            }
        }
        
        public static string CreditController_Return_WarningOnUnpaidOverdueDays {
            get {
                return ResourceManager.GetString("CreditController_Return_WarningOnUnpaidOverdueDays", _resourceCulture);
            }
        }
        
        public static string CreditController_Return_WarningOnUnpaidOverdueNo {
            get {
                return ResourceManager.GetString("CreditController_Return_WarningOnUnpaidOverdueNo", _resourceCulture);
            }
        }
        
        public static string CreditController_Sale_AvailablePaymentTypes {
            get {
                return ResourceManager.GetString("CreditController_Sale_AvailablePaymentTypes", _resourceCulture);
            }
        }
        
        public static string CreditController_Sale_CreditExceeded {
            get {
                return ResourceManager.GetString("CreditController_Sale_CreditExceeded", _resourceCulture);
            }
        }
        
        public static string CreditController_Sale_CreditExceeded_AvailablePaymentTypes {
            get {
                return ResourceManager.GetString("CreditController_Sale_CreditExceeded_AvailablePaymentTypes", _resourceCulture);
            }
        }
        
        public static string CreditController_Sale_CreditExceeded_NoPaymentType {
            get {
                return ResourceManager.GetString("CreditController_Sale_CreditExceeded_NoPaymentType", _resourceCulture);
            }
        }
        
        public static string CreditController_Sale_FullLockOnUnpaidInvoicesNo {
            get {
                return ResourceManager.GetString("CreditController_Sale_FullLockOnUnpaidInvoicesNo", _resourceCulture);
            }
        }
        
        public static string CreditController_Sale_FullLockOnUnpaidOverdueDays {
            get {
                return ResourceManager.GetString("CreditController_Sale_FullLockOnUnpaidOverdueDays", _resourceCulture);
            }
        }
        
        public static string CreditController_Sale_FullLockOnUnpaidOverdueNo {
            get {
                return ResourceManager.GetString("CreditController_Sale_FullLockOnUnpaidOverdueNo", _resourceCulture);
            }
        }
        
        public static string CreditController_Sale_NoPaymentType {
            get {
                return ResourceManager.GetString("CreditController_Sale_NoPaymentType", _resourceCulture);
            }
        }
        
        public static string CreditController_Sale_WarningOnUnpaidInvoicesNo {
            get {
                return ResourceManager.GetString("CreditController_Sale_WarningOnUnpaidInvoicesNo", _resourceCulture);
            }
        }
        
        public static string CreditController_Sale_WarningOnUnpaidOverdueDays {
            get {
                return ResourceManager.GetString("CreditController_Sale_WarningOnUnpaidOverdueDays", _resourceCulture);
            }
        }
        
        public static string CreditController_Sale_WarningOnUnpaidOverdueNo {
            get {
                return ResourceManager.GetString("CreditController_Sale_WarningOnUnpaidOverdueNo", _resourceCulture);
            }
        }
        
        public static string CreditRestriction_Limited {
            get {
                return ResourceManager.GetString("CreditRestriction_Limited", _resourceCulture);
            }
        }
        
        public static string CreditRestriction_NoCredit {
            get {
                return ResourceManager.GetString("CreditRestriction_NoCredit", _resourceCulture);
            }
        }
        
        public static string CreditRestriction_Unlimited {
            get {
                return ResourceManager.GetString("CreditRestriction_Unlimited", _resourceCulture);
            }
        }
        
        public static string Days_Friday {
            get {
                return ResourceManager.GetString("Days_Friday", _resourceCulture);
            }
        }
        
        public static string Days_Monday {
            get {
                return ResourceManager.GetString("Days_Monday", _resourceCulture);
            }
        }
        
        public static string Days_None {
            get {
                return ResourceManager.GetString("Days_None", _resourceCulture);
            }
        }
        
        public static string Days_Saturday {
            get {
                return ResourceManager.GetString("Days_Saturday", _resourceCulture);
            }
        }
        
        public static string Days_Short_Friday {
            get {
                return ResourceManager.GetString("Days_Short_Friday", _resourceCulture);
            }
        }
        
        public static string Days_Short_Monday {
            get {
                return ResourceManager.GetString("Days_Short_Monday", _resourceCulture);
            }
        }
        
        public static string Days_Short_None {
            get {
                return ResourceManager.GetString("Days_Short_None", _resourceCulture);
            }
        }
        
        public static string Days_Short_Saturday {
            get {
                return ResourceManager.GetString("Days_Short_Saturday", _resourceCulture);
            }
        }
        
        public static string Days_Short_Sunday {
            get {
                return ResourceManager.GetString("Days_Short_Sunday", _resourceCulture);
            }
        }
        
        public static string Days_Short_Thursday {
            get {
                return ResourceManager.GetString("Days_Short_Thursday", _resourceCulture);
            }
        }
        
        public static string Days_Short_Tuesday {
            get {
                return ResourceManager.GetString("Days_Short_Tuesday", _resourceCulture);
            }
        }
        
        public static string Days_Short_Wednesday {
            get {
                return ResourceManager.GetString("Days_Short_Wednesday", _resourceCulture);
            }
        }
        
        public static string Days_Sunday {
            get {
                return ResourceManager.GetString("Days_Sunday", _resourceCulture);
            }
        }
        
        public static string Days_Thursday {
            get {
                return ResourceManager.GetString("Days_Thursday", _resourceCulture);
            }
        }
        
        public static string Days_Tuesday {
            get {
                return ResourceManager.GetString("Days_Tuesday", _resourceCulture);
            }
        }
        
        public static string Days_Wednesday {
            get {
                return ResourceManager.GetString("Days_Wednesday", _resourceCulture);
            }
        }
        
        public static string DerogationStatus_Accepted {
            get {
                return ResourceManager.GetString("DerogationStatus_Accepted", _resourceCulture);
            }
        }
        
        public static string DerogationStatus_Pending {
            get {
                return ResourceManager.GetString("DerogationStatus_Pending", _resourceCulture);
            }
        }
        
        public static string DerogationStatus_Rejected {
            get {
                return ResourceManager.GetString("DerogationStatus_Rejected", _resourceCulture);
            }
        }
        
        public static string DiscountBonusType_Percent {
            get {
                return ResourceManager.GetString("DiscountBonusType_Percent", _resourceCulture);
            }
        }
        
        public static string DiscountBonusType_Quantity {
            get {
                return ResourceManager.GetString("DiscountBonusType_Quantity", _resourceCulture);
            }
        }
        
        public static string DiscountBonusType_Value {
            get {
                return ResourceManager.GetString("DiscountBonusType_Value", _resourceCulture);
            }
        }
        
        public static string DiscountConditionType_Quantity {
            get {
                return ResourceManager.GetString("DiscountConditionType_Quantity", _resourceCulture);
            }
        }
        
        public static string DiscountConditionType_Value {
            get {
                return ResourceManager.GetString("DiscountConditionType_Value", _resourceCulture);
            }
        }
        
        public static string DiscountDetailInfo_Bonus {
            get {
                return ResourceManager.GetString("DiscountDetailInfo_Bonus", _resourceCulture);
            }
        }
        
        public static string DiscountDetailInfo_BonusLimits {
            get {
                return ResourceManager.GetString("DiscountDetailInfo_BonusLimits", _resourceCulture);
            }
        }
        
        public static string DiscountDetailInfo_Condition {
            get {
                return ResourceManager.GetString("DiscountDetailInfo_Condition", _resourceCulture);
            }
        }
        
        public static string DiscountDetailInfo_ExtraCondition {
            get {
                return ResourceManager.GetString("DiscountDetailInfo_ExtraCondition", _resourceCulture);
            }
        }
        
        public static string DiscountDetailInfo_PercentBonus {
            get {
                return ResourceManager.GetString("DiscountDetailInfo_PercentBonus", _resourceCulture);
            }
        }
        
        public static string DiscountDetailInfo_QuantityBonus {
            get {
                return ResourceManager.GetString("DiscountDetailInfo_QuantityBonus", _resourceCulture);
            }
        }
        
        public static string DiscountDetailInfo_QuantityCondition {
            get {
                return ResourceManager.GetString("DiscountDetailInfo_QuantityCondition", _resourceCulture);
            }
        }
        
        public static string DiscountDetailInfo_ValueBonus {
            get {
                return ResourceManager.GetString("DiscountDetailInfo_ValueBonus", _resourceCulture);
            }
        }
        
        public static string DiscountDetailInfo_ValueCondition {
            get {
                return ResourceManager.GetString("DiscountDetailInfo_ValueCondition", _resourceCulture);
            }
        }
        
        public static string DiscountDetailInfo_ValueExtraCondition {
            get {
                return ResourceManager.GetString("DiscountDetailInfo_ValueExtraCondition", _resourceCulture);
            }
        }
        
        public static string DiscountDetailInfo_ValueExtraConditionIterative {
            get {
                return ResourceManager.GetString("DiscountDetailInfo_ValueExtraConditionIterative", _resourceCulture);
            }
        }
        
        public static string DiscountInfo_Advance {
            get {
                return ResourceManager.GetString("DiscountInfo_Advance", _resourceCulture);
            }
        }
        
        public static string DiscountInfo_AffectsPriceList {
            get {
                return ResourceManager.GetString("DiscountInfo_AffectsPriceList", _resourceCulture);
            }
        }
        
        public static string DiscountInfo_Exclusive {
            get {
                return ResourceManager.GetString("DiscountInfo_Exclusive", _resourceCulture);
            }
        }
        
        public static string DiscountInfo_Global {
            get {
                return ResourceManager.GetString("DiscountInfo_Global", _resourceCulture);
            }
        }
        
        public static string DiscountInfo_Iterative {
            get {
                return ResourceManager.GetString("DiscountInfo_Iterative", _resourceCulture);
            }
        }
        
        public static string DiscountInfo_Line {
            get {
                return ResourceManager.GetString("DiscountInfo_Line", _resourceCulture);
            }
        }
        
        public static string DiscountInfo_Mandatory {
            get {
                return ResourceManager.GetString("DiscountInfo_Mandatory", _resourceCulture);
            }
        }
        
        public static string DiscountInfo_MarkOut {
            get {
                return ResourceManager.GetString("DiscountInfo_MarkOut", _resourceCulture);
            }
        }
        
        public static string DiscountInfo_Modifiable {
            get {
                return ResourceManager.GetString("DiscountInfo_Modifiable", _resourceCulture);
            }
        }
        
        public static string DiscountInfo_NeedsDerogation {
            get {
                return ResourceManager.GetString("DiscountInfo_NeedsDerogation", _resourceCulture);
            }
        }
        
        public static string DiscountInfo_OnTerm {
            get {
                return ResourceManager.GetString("DiscountInfo_OnTerm", _resourceCulture);
            }
        }
        
        public static string DiscountInfo_Rebate {
            get {
                return ResourceManager.GetString("DiscountInfo_Rebate", _resourceCulture);
            }
        }
        
        public static string DiscountInfo_Selected {
            get {
                return ResourceManager.GetString("DiscountInfo_Selected", _resourceCulture);
            }
        }
        
        public static string DocumentStatus_Confirmed {
            get {
                return ResourceManager.GetString("DocumentStatus_Confirmed", _resourceCulture);
            }
        }
        
        public static string DocumentStatus_Invalidated {
            get {
                return ResourceManager.GetString("DocumentStatus_Invalidated", _resourceCulture);
            }
        }
        
        public static string DocumentStatus_InvalidatedSeries {
            get {
                return ResourceManager.GetString("DocumentStatus_InvalidatedSeries", _resourceCulture);
            }
        }
        
        public static string DocumentStatus_None {
            get {
                return ResourceManager.GetString("DocumentStatus_None", _resourceCulture);
            }
        }
        
        public static string DocumentStatus_Printed {
            get {
                return ResourceManager.GetString("DocumentStatus_Printed", _resourceCulture);
            }
        }
        
        public static string DocumentStatus_PrintFailed {
            get {
                return ResourceManager.GetString("DocumentStatus_PrintFailed", _resourceCulture);
            }
        }
        
        public static string DocumentStatus_Printing {
            get {
                return ResourceManager.GetString("DocumentStatus_Printing", _resourceCulture);
            }
        }
        
        public static string DocumentStatus_Transferring {
            get {
                return ResourceManager.GetString("DocumentStatus_Transferring", _resourceCulture);
            }
        }
        
        public static string DocumentStatus_Waiting {
            get {
                return ResourceManager.GetString("DocumentStatus_Waiting", _resourceCulture);
            }
        }
        
        public static string ExpressionInfo_AllCustomers {
            get {
                return ResourceManager.GetString("ExpressionInfo_AllCustomers", _resourceCulture);
            }
        }
        
        public static string ExpressionInfo_AllProducts {
            get {
                return ResourceManager.GetString("ExpressionInfo_AllProducts", _resourceCulture);
            }
        }
        
        public static string ExpressionInfo_AllUsers {
            get {
                return ResourceManager.GetString("ExpressionInfo_AllUsers", _resourceCulture);
            }
        }
        
        public static string MerchandisingFeatures_AssetManagement {
            get {
                return ResourceManager.GetString("MerchandisingFeatures_AssetManagement", _resourceCulture);
            }
        }
        
        public static string MerchandisingFeatures_IRPictures {
            get {
                return ResourceManager.GetString("MerchandisingFeatures_IRPictures", _resourceCulture);
            }
        }
        
        public static string MerchandisingFeatures_Objectives {
            get {
                return ResourceManager.GetString("MerchandisingFeatures_Objectives", _resourceCulture);
            }
        }
        
        public static string MerchandisingFeatures_Pictures {
            get {
                return ResourceManager.GetString("MerchandisingFeatures_Pictures", _resourceCulture);
            }
        }
        
        public static string MerchandisingFeatures_Presentations {
            get {
                return ResourceManager.GetString("MerchandisingFeatures_Presentations", _resourceCulture);
            }
        }
        
        public static string MerchandisingFeatures_PromoCampaigns {
            get {
                return ResourceManager.GetString("MerchandisingFeatures_PromoCampaigns", _resourceCulture);
            }
        }
        
        public static string MerchandisingFeatures_Questionnaires {
            get {
                return ResourceManager.GetString("MerchandisingFeatures_Questionnaires", _resourceCulture);
            }
        }
        
        public static string Modules_Merchandising {
            get {
                return ResourceManager.GetString("Modules_Merchandising", _resourceCulture);
            }
        }
        
        public static string Modules_PreSales {
            get {
                return ResourceManager.GetString("Modules_PreSales", _resourceCulture);
            }
        }
        
        public static string Modules_Receipts {
            get {
                return ResourceManager.GetString("Modules_Receipts", _resourceCulture);
            }
        }
        
        public static string Modules_Sales {
            get {
                return ResourceManager.GetString("Modules_Sales", _resourceCulture);
            }
        }
        
        public static string Modules_Supervisors {
            get {
                return ResourceManager.GetString("Modules_Supervisors", _resourceCulture);
            }
        }
        
        public static string Modules_VanSales {
            get {
                return ResourceManager.GetString("Modules_VanSales", _resourceCulture);
            }
        }
        
        public static string Months_April {
            get {
                return ResourceManager.GetString("Months_April", _resourceCulture);
            }
        }
        
        public static string Months_August {
            get {
                return ResourceManager.GetString("Months_August", _resourceCulture);
            }
        }
        
        public static string Months_December {
            get {
                return ResourceManager.GetString("Months_December", _resourceCulture);
            }
        }
        
        public static string Months_February {
            get {
                return ResourceManager.GetString("Months_February", _resourceCulture);
            }
        }
        
        public static string Months_January {
            get {
                return ResourceManager.GetString("Months_January", _resourceCulture);
            }
        }
        
        public static string Months_July {
            get {
                return ResourceManager.GetString("Months_July", _resourceCulture);
            }
        }
        
        public static string Months_June {
            get {
                return ResourceManager.GetString("Months_June", _resourceCulture);
            }
        }
        
        public static string Months_March {
            get {
                return ResourceManager.GetString("Months_March", _resourceCulture);
            }
        }
        
        public static string Months_May {
            get {
                return ResourceManager.GetString("Months_May", _resourceCulture);
            }
        }
        
        public static string Months_November {
            get {
                return ResourceManager.GetString("Months_November", _resourceCulture);
            }
        }
        
        public static string Months_October {
            get {
                return ResourceManager.GetString("Months_October", _resourceCulture);
            }
        }
        
        public static string Months_September {
            get {
                return ResourceManager.GetString("Months_September", _resourceCulture);
            }
        }
        
        public static string Numbers_1 {
            get {
                return ResourceManager.GetString("Numbers_1", _resourceCulture);
            }
        }
        
        public static string Numbers_10 {
            get {
                return ResourceManager.GetString("Numbers_10", _resourceCulture);
            }
        }
        
        public static string Numbers_100 {
            get {
                return ResourceManager.GetString("Numbers_100", _resourceCulture);
            }
        }
        
        public static string Numbers_1000 {
            get {
                return ResourceManager.GetString("Numbers_1000", _resourceCulture);
            }
        }
        
        public static string Numbers_1000000 {
            get {
                return ResourceManager.GetString("Numbers_1000000", _resourceCulture);
            }
        }
        
        public static string Numbers_1000000s {
            get {
                return ResourceManager.GetString("Numbers_1000000s", _resourceCulture);
            }
        }
        
        public static string Numbers_1000s {
            get {
                return ResourceManager.GetString("Numbers_1000s", _resourceCulture);
            }
        }
        
        public static string Numbers_100s {
            get {
                return ResourceManager.GetString("Numbers_100s", _resourceCulture);
            }
        }
        
        public static string Numbers_10s {
            get {
                return ResourceManager.GetString("Numbers_10s", _resourceCulture);
            }
        }
        
        public static string Numbers_11 {
            get {
                return ResourceManager.GetString("Numbers_11", _resourceCulture);
            }
        }
        
        public static string Numbers_12 {
            get {
                return ResourceManager.GetString("Numbers_12", _resourceCulture);
            }
        }
        
        public static string Numbers_13 {
            get {
                return ResourceManager.GetString("Numbers_13", _resourceCulture);
            }
        }
        
        public static string Numbers_14 {
            get {
                return ResourceManager.GetString("Numbers_14", _resourceCulture);
            }
        }
        
        public static string Numbers_15 {
            get {
                return ResourceManager.GetString("Numbers_15", _resourceCulture);
            }
        }
        
        public static string Numbers_16 {
            get {
                return ResourceManager.GetString("Numbers_16", _resourceCulture);
            }
        }
        
        public static string Numbers_17 {
            get {
                return ResourceManager.GetString("Numbers_17", _resourceCulture);
            }
        }
        
        public static string Numbers_18 {
            get {
                return ResourceManager.GetString("Numbers_18", _resourceCulture);
            }
        }
        
        public static string Numbers_19 {
            get {
                return ResourceManager.GetString("Numbers_19", _resourceCulture);
            }
        }
        
        public static string Numbers_1f {
            get {
                return ResourceManager.GetString("Numbers_1f", _resourceCulture);
            }
        }
        
        public static string Numbers_2 {
            get {
                return ResourceManager.GetString("Numbers_2", _resourceCulture);
            }
        }
        
        public static string Numbers_20 {
            get {
                return ResourceManager.GetString("Numbers_20", _resourceCulture);
            }
        }
        
        public static string Numbers_2f {
            get {
                return ResourceManager.GetString("Numbers_2f", _resourceCulture);
            }
        }
        
        public static string Numbers_3 {
            get {
                return ResourceManager.GetString("Numbers_3", _resourceCulture);
            }
        }
        
        public static string Numbers_30 {
            get {
                return ResourceManager.GetString("Numbers_30", _resourceCulture);
            }
        }
        
        public static string Numbers_4 {
            get {
                return ResourceManager.GetString("Numbers_4", _resourceCulture);
            }
        }
        
        public static string Numbers_40 {
            get {
                return ResourceManager.GetString("Numbers_40", _resourceCulture);
            }
        }
        
        public static string Numbers_5 {
            get {
                return ResourceManager.GetString("Numbers_5", _resourceCulture);
            }
        }
        
        public static string Numbers_50 {
            get {
                return ResourceManager.GetString("Numbers_50", _resourceCulture);
            }
        }
        
        public static string Numbers_6 {
            get {
                return ResourceManager.GetString("Numbers_6", _resourceCulture);
            }
        }
        
        public static string Numbers_60 {
            get {
                return ResourceManager.GetString("Numbers_60", _resourceCulture);
            }
        }
        
        public static string Numbers_7 {
            get {
                return ResourceManager.GetString("Numbers_7", _resourceCulture);
            }
        }
        
        public static string Numbers_70 {
            get {
                return ResourceManager.GetString("Numbers_70", _resourceCulture);
            }
        }
        
        public static string Numbers_8 {
            get {
                return ResourceManager.GetString("Numbers_8", _resourceCulture);
            }
        }
        
        public static string Numbers_80 {
            get {
                return ResourceManager.GetString("Numbers_80", _resourceCulture);
            }
        }
        
        public static string Numbers_9 {
            get {
                return ResourceManager.GetString("Numbers_9", _resourceCulture);
            }
        }
        
        public static string Numbers_90 {
            get {
                return ResourceManager.GetString("Numbers_90", _resourceCulture);
            }
        }
        
        public static string Numbers_And {
            get {
                return ResourceManager.GetString("Numbers_And", _resourceCulture);
            }
        }
        
        public static string Numbers_Of {
            get {
                return ResourceManager.GetString("Numbers_Of", _resourceCulture);
            }
        }
        
        public static string Offer_AcceptError {
            get {
                return ResourceManager.GetString("Offer_AcceptError", _resourceCulture);
            }
        }
        
        public static string OfferDetail_NoDeliveryDaysError {
            get {
                return ResourceManager.GetString("OfferDetail_NoDeliveryDaysError", _resourceCulture);
            }
        }
        
        public static string Operations_CannotRestoreReturn {
            get {
                return ResourceManager.GetString("Operations_CannotRestoreReturn", _resourceCulture);
            }
        }
        
        public static string Operations_FillQuestionnaires_Mandatory {
            get {
                return ResourceManager.GetString("Operations_FillQuestionnaires_Mandatory", _resourceCulture);
            }
        }
        
        public static string Operations_FillQuestionnaires_Prioritary {
            get {
                return ResourceManager.GetString("Operations_FillQuestionnaires_Prioritary", _resourceCulture);
            }
        }
        
        public static string Operations_FillSurveys_Mandatory {
            get {
                return ResourceManager.GetString("Operations_FillSurveys_Mandatory", _resourceCulture);
            }
        }
        
        public static string Operations_FillSurveys_Optional {
            get {
                return ResourceManager.GetString("Operations_FillSurveys_Optional", _resourceCulture);
            }
        }
        
        public static string Operations_FillSurveys_Prioritary {
            get {
                return ResourceManager.GetString("Operations_FillSurveys_Prioritary", _resourceCulture);
            }
        }
        
        public static string PaymentTypes_Advance {
            get {
                return ResourceManager.GetString("PaymentTypes_Advance", _resourceCulture);
            }
        }
        
        public static string PaymentTypes_CustomerTerm {
            get {
                return ResourceManager.GetString("PaymentTypes_CustomerTerm", _resourceCulture);
            }
        }
        
        public static string PaymentTypes_DownPayment {
            get {
                return ResourceManager.GetString("PaymentTypes_DownPayment", _resourceCulture);
            }
        }
        
        public static string PaymentTypes_ExplicitTerm {
            get {
                return ResourceManager.GetString("PaymentTypes_ExplicitTerm", _resourceCulture);
            }
        }
        
        public static string PaymentTypes_OwnerTerm {
            get {
                return ResourceManager.GetString("PaymentTypes_OwnerTerm", _resourceCulture);
            }
        }
        
        public static string PaymentTypes_PreferredDay {
            get {
                return ResourceManager.GetString("PaymentTypes_PreferredDay", _resourceCulture);
            }
        }
        
        public static string PaymentTypes_Term {
            get {
                return ResourceManager.GetString("PaymentTypes_Term", _resourceCulture);
            }
        }
        
        public static string PreSalesFeatures_Derogations {
            get {
                return ResourceManager.GetString("PreSalesFeatures_Derogations", _resourceCulture);
            }
        }
        
        public static string PreSalesFeatures_Distribution {
            get {
                return ResourceManager.GetString("PreSalesFeatures_Distribution", _resourceCulture);
            }
        }
        
        public static string PreSalesFeatures_Offers {
            get {
                return ResourceManager.GetString("PreSalesFeatures_Offers", _resourceCulture);
            }
        }
        
        public static string PrintConfigurationInfo_EmptyProposedSeries {
            get {
                return ResourceManager.GetString("PrintConfigurationInfo_EmptyProposedSeries", _resourceCulture);
            }
        }
        
        public static string PrintConfigurationInfo_InvalidCopiesNumber {
            get {
                return ResourceManager.GetString("PrintConfigurationInfo_InvalidCopiesNumber", _resourceCulture);
            }
        }
        
        public static string PrintConfigurationInfo_InvalidProposedSeries {
            get {
                return ResourceManager.GetString("PrintConfigurationInfo_InvalidProposedSeries", _resourceCulture);
            }
        }
        
        public static string PrintConfigurationInfo_InvalidProposedSeriesLength {
            get {
                return ResourceManager.GetString("PrintConfigurationInfo_InvalidProposedSeriesLength", _resourceCulture);
            }
        }
        
        public static string PrintConfigurationInfo_MissingPrintLayout {
            get {
                return ResourceManager.GetString("PrintConfigurationInfo_MissingPrintLayout", _resourceCulture);
            }
        }
        
        public static string PrintConfigurationInfo_MissingPrintTemplate {
            get {
                return ResourceManager.GetString("PrintConfigurationInfo_MissingPrintTemplate", _resourceCulture);
            }
        }
        
        public static string Printing_ErrorGettingPropertyValue {
            get {
                return ResourceManager.GetString("Printing_ErrorGettingPropertyValue", _resourceCulture);
            }
        }
        
        public static string Printing_ErrorObjectType {
            get {
                return ResourceManager.GetString("Printing_ErrorObjectType", _resourceCulture);
            }
        }
        
        public static string ProductManager_BaseMeasureUnit {
            get {
                return ResourceManager.GetString("ProductManager_BaseMeasureUnit", _resourceCulture);
            }
        }
        
        public static string PromotionInfo_Exclusive {
            get {
                return ResourceManager.GetString("PromotionInfo_Exclusive", _resourceCulture);
            }
        }
        
        public static string PromotionInfo_Iterative {
            get {
                return ResourceManager.GetString("PromotionInfo_Iterative", _resourceCulture);
            }
        }
        
        public static string PromotionInfo_Linked {
            get {
                return ResourceManager.GetString("PromotionInfo_Linked", _resourceCulture);
            }
        }
        
        public static string PromotionInfo_MarkOut {
            get {
                return ResourceManager.GetString("PromotionInfo_MarkOut", _resourceCulture);
            }
        }
        
        public static string PropertyNames_City_CountyID {
            get {
                return ResourceManager.GetString("PropertyNames_City_CountyID", _resourceCulture);
            }
        }
        
        public static string PropertyNames_City_Name {
            get {
                return ResourceManager.GetString("PropertyNames_City_Name", _resourceCulture);
            }
        }
        
        public static string PropertyNames_Content {
            get {
                return ResourceManager.GetString("PropertyNames_Content", _resourceCulture);
            }
        }
        
        public static string PropertyNames_DeliveryFeedback {
            get {
                return ResourceManager.GetString("PropertyNames_DeliveryFeedback", _resourceCulture);
            }
        }
        
        public static string PropertyNames_Derogation_DerogationReasonID {
            get {
                return ResourceManager.GetString("PropertyNames_Derogation_DerogationReasonID", _resourceCulture);
            }
        }
        
        public static string PropertyNames_Message_Content {
            get {
                return ResourceManager.GetString("PropertyNames_Message_Content", _resourceCulture);
            }
        }
        
        public static string PropertyNames_Message_Receiver {
            get {
                return ResourceManager.GetString("PropertyNames_Message_Receiver", _resourceCulture);
            }
        }
        
        public static string PropertyNames_Message_Subject {
            get {
                return ResourceManager.GetString("PropertyNames_Message_Subject", _resourceCulture);
            }
        }
        
        public static string PropertyNames_OtherActivity_ActivityTypeID {
            get {
                return ResourceManager.GetString("PropertyNames_OtherActivity_ActivityTypeID", _resourceCulture);
            }
        }
        
        public static string PropertyNames_PriceFeedback {
            get {
                return ResourceManager.GetString("PropertyNames_PriceFeedback", _resourceCulture);
            }
        }
        
        public static string Receipt_Canceled {
            get {
                return ResourceManager.GetString("Receipt_Canceled", _resourceCulture);
            }
        }
        
        public static string ReceiptTypes_Advance {
            get {
                return ResourceManager.GetString("ReceiptTypes_Advance", _resourceCulture);
            }
        }
        
        public static string ReceiptTypes_Invoices {
            get {
                return ResourceManager.GetString("ReceiptTypes_Invoices", _resourceCulture);
            }
        }
        
        public static string ReceiptTypes_Value {
            get {
                return ResourceManager.GetString("ReceiptTypes_Value", _resourceCulture);
            }
        }
        
        public static string ReportCategory_DeliveredOrders {
            get {
                return ResourceManager.GetString("ReportCategory_DeliveredOrders", _resourceCulture);
            }
        }
        
        public static string ReportCategory_Orders {
            get {
                return ResourceManager.GetString("ReportCategory_Orders", _resourceCulture);
            }
        }
        
        public static string ReportCategory_Receipts {
            get {
                return ResourceManager.GetString("ReportCategory_Receipts", _resourceCulture);
            }
        }
        
        public static string ReportCategory_Returns {
            get {
                return ResourceManager.GetString("ReportCategory_Returns", _resourceCulture);
            }
        }
        
        public static string ReportCategory_Sales {
            get {
                return ResourceManager.GetString("ReportCategory_Sales", _resourceCulture);
            }
        }
        
        public static string ReportType_OrdersDeliveredValue {
            get {
                return ResourceManager.GetString("ReportType_OrdersDeliveredValue", _resourceCulture);
            }
        }
        
        public static string ReportType_OrdersDeliveredValueWithoutVAT {
            get {
                return ResourceManager.GetString("ReportType_OrdersDeliveredValueWithoutVAT", _resourceCulture);
            }
        }
        
        public static string ReportType_OrdersDeliveredWeight {
            get {
                return ResourceManager.GetString("ReportType_OrdersDeliveredWeight", _resourceCulture);
            }
        }
        
        public static string ReportType_OrdersValue {
            get {
                return ResourceManager.GetString("ReportType_OrdersValue", _resourceCulture);
            }
        }
        
        public static string ReportType_OrdersValueWithoutVAT {
            get {
                return ResourceManager.GetString("ReportType_OrdersValueWithoutVAT", _resourceCulture);
            }
        }
        
        public static string ReportType_OrdersWeight {
            get {
                return ResourceManager.GetString("ReportType_OrdersWeight", _resourceCulture);
            }
        }
        
        public static string ReportType_ReceiptsPaymentModeValue {
            get {
                return ResourceManager.GetString("ReportType_ReceiptsPaymentModeValue", _resourceCulture);
            }
        }
        
        public static string ReportType_ReceiptsTotalValue {
            get {
                return ResourceManager.GetString("ReportType_ReceiptsTotalValue", _resourceCulture);
            }
        }
        
        public static string ReportType_ReturnsValue {
            get {
                return ResourceManager.GetString("ReportType_ReturnsValue", _resourceCulture);
            }
        }
        
        public static string ReportType_ReturnsValueWithoutVAT {
            get {
                return ResourceManager.GetString("ReportType_ReturnsValueWithoutVAT", _resourceCulture);
            }
        }
        
        public static string ReportType_ReturnsWeight {
            get {
                return ResourceManager.GetString("ReportType_ReturnsWeight", _resourceCulture);
            }
        }
        
        public static string ReportType_SalesValue {
            get {
                return ResourceManager.GetString("ReportType_SalesValue", _resourceCulture);
            }
        }
        
        public static string ReportType_SalesValueWithoutVAT {
            get {
                return ResourceManager.GetString("ReportType_SalesValueWithoutVAT", _resourceCulture);
            }
        }
        
        public static string ReportType_SalesWeight {
            get {
                return ResourceManager.GetString("ReportType_SalesWeight", _resourceCulture);
            }
        }
        
        public static string Sale_ReceiptMaxValueExceeded {
            get {
                return ResourceManager.GetString("Sale_ReceiptMaxValueExceeded", _resourceCulture);
            }
        }
        
        public static string Sale_ReceiptPaymentModeWarning {
            get {
                return ResourceManager.GetString("Sale_ReceiptPaymentModeWarning", _resourceCulture);
            }
        }
        
        public static string SalesFeatures_Assortments {
            get {
                return ResourceManager.GetString("SalesFeatures_Assortments", _resourceCulture);
            }
        }
        
        public static string SalesFeatures_CreditController {
            get {
                return ResourceManager.GetString("SalesFeatures_CreditController", _resourceCulture);
            }
        }
        
        public static string SalesFeatures_CurrencyPrices {
            get {
                return ResourceManager.GetString("SalesFeatures_CurrencyPrices", _resourceCulture);
            }
        }
        
        public static string SalesFeatures_GPS {
            get {
                return ResourceManager.GetString("SalesFeatures_GPS", _resourceCulture);
            }
        }
        
        public static string SalesFeatures_Messages {
            get {
                return ResourceManager.GetString("SalesFeatures_Messages", _resourceCulture);
            }
        }
        
        public static string SalesFeatures_Promotions {
            get {
                return ResourceManager.GetString("SalesFeatures_Promotions", _resourceCulture);
            }
        }
        
        public static string SalesFeatures_SyncOnline {
            get {
                return ResourceManager.GetString("SalesFeatures_SyncOnline", _resourceCulture);
            }
        }
        
        public static string SalesFeatures_Targets {
            get {
                return ResourceManager.GetString("SalesFeatures_Targets", _resourceCulture);
            }
        }
        
        public static string StockDocumentTypes_StockAdjustment {
            get {
                return ResourceManager.GetString("StockDocumentTypes_StockAdjustment", _resourceCulture);
            }
        }
        
        public static string StockDocumentTypes_StockNote {
            get {
                return ResourceManager.GetString("StockDocumentTypes_StockNote", _resourceCulture);
            }
        }
        
        public static string StockDocumentTypes_StockRequest {
            get {
                return ResourceManager.GetString("StockDocumentTypes_StockRequest", _resourceCulture);
            }
        }
        
        public static string StockDocumentTypes_UnloadingNote {
            get {
                return ResourceManager.GetString("StockDocumentTypes_UnloadingNote", _resourceCulture);
            }
        }
        
        public static string StockUnloadType_Partial {
            get {
                return ResourceManager.GetString("StockUnloadType_Partial", _resourceCulture);
            }
        }
        
        public static string StockUnloadType_Return {
            get {
                return ResourceManager.GetString("StockUnloadType_Return", _resourceCulture);
            }
        }
        
        public static string StockUnloadType_Total {
            get {
                return ResourceManager.GetString("StockUnloadType_Total", _resourceCulture);
            }
        }
        
        public static string Survey_All {
            get {
                return ResourceManager.GetString("Survey_All", _resourceCulture);
            }
        }
        
        public static string SurveyOperations_Packaging {
            get {
                return ResourceManager.GetString("SurveyOperations_Packaging", _resourceCulture);
            }
        }
        
        public static string SurveyOperations_Price {
            get {
                return ResourceManager.GetString("SurveyOperations_Price", _resourceCulture);
            }
        }
        
        public static string SurveyOperations_Stock {
            get {
                return ResourceManager.GetString("SurveyOperations_Stock", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Cerca la stringa tradotta simile a ID.
        /// </summary>
        public static string PropertyNames_ID {
            get {
                return ResourceManager.GetString("PropertyNames_ID", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Cerca la stringa tradotta simile a The property {0} is read-only..
        /// </summary>
        public static string Exceptions_CannotSetReadonlyProperty {
            get {
                return ResourceManager.GetString("Exceptions_CannotSetReadonlyProperty", _resourceCulture);
            }
        }
    }
}
