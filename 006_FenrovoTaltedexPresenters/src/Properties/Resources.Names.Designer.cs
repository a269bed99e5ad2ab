namespace Fenrovo.Taltedex.Presenters.Properties {
    
    
    internal partial class Resources {
        public static class Names
        {
            public const string Resource_AboutView_Copyright = "AboutView_Copyright";
            
            public const string Resource_AboutView_Disclaimer = "AboutView_Disclaimer";
            
            public const string Resource_AboutView_Title = "AboutView_Title";
            
            public const string Resource_Activities_AgendaCaption = "Activities_AgendaCaption";
            
            public const string Resource_Activities_AgendaCompletedBy = "Activities_AgendaCompletedBy";
            
            public const string Resource_Activities_CreateOtherActivity = "Activities_CreateOtherActivity";
            
            public const string Resource_Activities_CurrentAgenda = "Activities_CurrentAgenda";
            
            public const string Resource_Activities_DeleteActivityConfirmation = "Activities_DeleteActivityConfirmation";
            
            public const string Resource_Activities_HistoryAgenda = "Activities_HistoryAgenda";
            
            public const string Resource_Activities_InvalidNextVisitDate = "Activities_InvalidNextVisitDate";
            
            public const string Resource_Activities_MandatoryAnswer = "Activities_MandatoryAnswer";
            
            public const string Resource_Activities_NewActivity = "Activities_NewActivity";
            
            public const string Resource_Activities_NextVisitCaption = "Activities_NextVisitCaption";
            
            public const string Resource_Activities_Other = "Activities_Other";
            
            public const string Resource_Activities_OtherActivities = "Activities_OtherActivities";
            
            public const string Resource_Activities_SelectActivityType = "Activities_SelectActivityType";
            
            public const string Resource_Activities_TravelTime = "Activities_TravelTime";
            
            public const string Resource_AgendaCategory_Current = "AgendaCategory_Current";
            
            public const string Resource_AgendaCategory_History = "AgendaCategory_History";
            
            public const string Resource_Assets_AllowedProducts = "Assets_AllowedProducts";
            
            public const string Resource_Assets_AlreadyUnderProcessing = "Assets_AlreadyUnderProcessing";
            
            public const string Resource_Assets_AssetDetails = "Assets_AssetDetails";
            
            public const string Resource_Assets_AssetInstallRequest = "Assets_AssetInstallRequest";
            
            public const string Resource_Assets_AssetSurvey = "Assets_AssetSurvey";
            
            public const string Resource_Assets_AssetSurveyPlural = "Assets_AssetSurveyPlural";
            
            public const string Resource_Assets_Available = "Assets_Available";
            
            public const string Resource_Assets_Brand = "Assets_Brand";
            
            public const string Resource_Assets_Capacity = "Assets_Capacity";
            
            public const string Resource_Assets_Category = "Assets_Category";
            
            public const string Resource_Assets_ChangeWarehouse = "Assets_ChangeWarehouse";
            
            public const string Resource_Assets_Choose = "Assets_Choose";
            
            public const string Resource_Assets_Condition = "Assets_Condition";
            
            public const string Resource_Assets_ConfirmDeleteInventory = "Assets_ConfirmDeleteInventory";
            
            public const string Resource_Assets_ConfirmDeleteRequest = "Assets_ConfirmDeleteRequest";
            
            public const string Resource_Assets_ConfirmDeleteSurvey = "Assets_ConfirmDeleteSurvey";
            
            public const string Resource_Assets_ConformContract = "Assets_ConformContract";
            
            public const string Resource_Assets_CouldNotReleasePrevious = "Assets_CouldNotReleasePrevious";
            
            public const string Resource_Assets_CouldNotReserveSelected = "Assets_CouldNotReserveSelected";
            
            public const string Resource_Assets_CouldNotUpdateSelected = "Assets_CouldNotUpdateSelected";
            
            public const string Resource_Assets_CouldNotVerifyAvailability = "Assets_CouldNotVerifyAvailability";
            
            public const string Resource_Assets_Decoration = "Assets_Decoration";
            
            public const string Resource_Assets_DecorationPlural = "Assets_DecorationPlural";
            
            public const string Resource_Assets_DecorationSelectWarning = "Assets_DecorationSelectWarning";
            
            public const string Resource_Assets_DecorationsInstallRequest = "Assets_DecorationsInstallRequest";
            
            public const string Resource_Assets_EnergyConsumption = "Assets_EnergyConsumption";
            
            public const string Resource_Assets_InstallationArea = "Assets_InstallationArea";
            
            public const string Resource_Assets_InstallationDate = "Assets_InstallationDate";
            
            public const string Resource_Assets_Installed = "Assets_Installed";
            
            public const string Resource_Assets_InstalledAt = "Assets_InstalledAt";
            
            public const string Resource_Assets_InstallRequestDetails = "Assets_InstallRequestDetails";
            
            public const string Resource_Assets_Inventory = "Assets_Inventory";
            
            public const string Resource_Assets_InventoryNo = "Assets_InventoryNo";
            
            public const string Resource_Assets_InventoryPlural = "Assets_InventoryPlural";
            
            public const string Resource_Assets_LastInventoryDate = "Assets_LastInventoryDate";
            
            public const string Resource_Assets_MalfunctionType = "Assets_MalfunctionType";
            
            public const string Resource_Assets_Manufacturer = "Assets_Manufacturer";
            
            public const string Resource_Assets_MonthlySales = "Assets_MonthlySales";
            
            public const string Resource_Assets_MonthlyTarget = "Assets_MonthlyTarget";
            
            public const string Resource_Assets_MoveToWarehouse = "Assets_MoveToWarehouse";
            
            public const string Resource_Assets_ProductionCountry = "Assets_ProductionCountry";
            
            public const string Resource_Assets_ProductSelectWarning = "Assets_ProductSelectWarning";
            
            public const string Resource_Assets_PurchaseDate = "Assets_PurchaseDate";
            
            public const string Resource_Assets_RefrigerantType = "Assets_RefrigerantType";
            
            public const string Resource_Assets_RelocatedFrom = "Assets_RelocatedFrom";
            
            public const string Resource_Assets_RelocatedTo = "Assets_RelocatedTo";
            
            public const string Resource_Assets_Relocation = "Assets_Relocation";
            
            public const string Resource_Assets_RelocationRequestNo = "Assets_RelocationRequestNo";
            
            public const string Resource_Assets_Request = "Assets_Request";
            
            public const string Resource_Assets_RequestDate = "Assets_RequestDate";
            
            public const string Resource_Assets_RequestPlural = "Assets_RequestPlural";
            
            public const string Resource_Assets_RequestType = "Assets_RequestType";
            
            public const string Resource_Assets_RetrieveAvailable = "Assets_RetrieveAvailable";
            
            public const string Resource_Assets_RetrievingAvailable = "Assets_RetrievingAvailable";
            
            public const string Resource_Assets_ServiceRequest = "Assets_ServiceRequest";
            
            public const string Resource_Assets_ServiceRequestDetails = "Assets_ServiceRequestDetails";
            
            public const string Resource_Assets_Subcategory = "Assets_Subcategory";
            
            public const string Resource_Assets_Unavailable = "Assets_Unavailable";
            
            public const string Resource_Assets_UnderProcessing = "Assets_UnderProcessing";
            
            public const string Resource_Assets_UninstallReason = "Assets_UninstallReason";
            
            public const string Resource_Assets_UninstallRequest = "Assets_UninstallRequest";
            
            public const string Resource_Assets_UninstallRequestDetails = "Assets_UninstallRequestDetails";
            
            public const string Resource_Assets_Unknown = "Assets_Unknown";
            
            public const string Resource_Assets_Warehouse = "Assets_Warehouse";
            
            public const string Resource_CashRegister_TotalCash = "CashRegister_TotalCash";
            
            public const string Resource_CashRegister_TotalReceiptsCash = "CashRegister_TotalReceiptsCash";
            
            public const string Resource_Cities_CityAlreadyExists = "Cities_CityAlreadyExists";
            
            public const string Resource_Cities_NewCity = "Cities_NewCity";
            
            public const string Resource_Cities_OrganizationalStructure = "Cities_OrganizationalStructure";
            
            public const string Resource_Cities_SelectCounty = "Cities_SelectCounty";
            
            public const string Resource_CommonActions_Cancel = "CommonActions_Cancel";
            
            public const string Resource_CommonActions_Delete = "CommonActions_Delete";
            
            public const string Resource_CommonActions_Discard = "CommonActions_Discard";
            
            public const string Resource_CommonActions_Edit = "CommonActions_Edit";
            
            public const string Resource_CommonActions_ExportToPdf = "CommonActions_ExportToPdf";
            
            public const string Resource_CommonActions_Finalize = "CommonActions_Finalize";
            
            public const string Resource_CommonActions_Modify = "CommonActions_Modify";
            
            public const string Resource_CommonActions_Print = "CommonActions_Print";
            
            public const string Resource_CommonActions_Receipt = "CommonActions_Receipt";
            
            public const string Resource_CommonActions_Reprint = "CommonActions_Reprint";
            
            public const string Resource_CommonActions_Save = "CommonActions_Save";
            
            public const string Resource_CommonActions_Send = "CommonActions_Send";
            
            public const string Resource_CommonActions_ViewQRCode = "CommonActions_ViewQRCode";
            
            public const string Resource_CommonTexts_Activity = "CommonTexts_Activity";
            
            public const string Resource_CommonTexts_ActivityPlural = "CommonTexts_ActivityPlural";
            
            public const string Resource_CommonTexts_Add = "CommonTexts_Add";
            
            public const string Resource_CommonTexts_All = "CommonTexts_All";
            
            public const string Resource_CommonTexts_AllM = "CommonTexts_AllM";
            
            public const string Resource_CommonTexts_And = "CommonTexts_And";
            
            public const string Resource_CommonTexts_Answer = "CommonTexts_Answer";
            
            public const string Resource_CommonTexts_AnswerPlural = "CommonTexts_AnswerPlural";
            
            public const string Resource_CommonTexts_Available = "CommonTexts_Available";
            
            public const string Resource_CommonTexts_Bank = "CommonTexts_Bank";
            
            public const string Resource_CommonTexts_BankPlural = "CommonTexts_BankPlural";
            
            public const string Resource_CommonTexts_Batch = "CommonTexts_Batch";
            
            public const string Resource_CommonTexts_BatchPlural = "CommonTexts_BatchPlural";
            
            public const string Resource_CommonTexts_Cancel = "CommonTexts_Cancel";
            
            public const string Resource_CommonTexts_City = "CommonTexts_City";
            
            public const string Resource_CommonTexts_CityPlural = "CommonTexts_CityPlural";
            
            public const string Resource_CommonTexts_Code = "CommonTexts_Code";
            
            public const string Resource_CommonTexts_Comment = "CommonTexts_Comment";
            
            public const string Resource_CommonTexts_Control = "CommonTexts_Control";
            
            public const string Resource_CommonTexts_ControlPlural = "CommonTexts_ControlPlural";
            
            public const string Resource_CommonTexts_CouldNotGenerateFileOnWebServer = "CommonTexts_CouldNotGenerateFileOnWebServer";
            
            public const string Resource_CommonTexts_CouldNotRetrieveInformation = "CommonTexts_CouldNotRetrieveInformation";
            
            public const string Resource_CommonTexts_County = "CommonTexts_County";
            
            public const string Resource_CommonTexts_CountyPlural = "CommonTexts_CountyPlural";
            
            public const string Resource_CommonTexts_Currency = "CommonTexts_Currency";
            
            public const string Resource_CommonTexts_CurrencyPlural = "CommonTexts_CurrencyPlural";
            
            public const string Resource_CommonTexts_Customer = "CommonTexts_Customer";
            
            public const string Resource_CommonTexts_CustomerPlural = "CommonTexts_CustomerPlural";
            
            public const string Resource_CommonTexts_Date = "CommonTexts_Date";
            
            public const string Resource_CommonTexts_Day = "CommonTexts_Day";
            
            public const string Resource_CommonTexts_DayPlural = "CommonTexts_DayPlural";
            
            public const string Resource_CommonTexts_Delivered = "CommonTexts_Delivered";
            
            public const string Resource_CommonTexts_DeliveryAddress = "CommonTexts_DeliveryAddress";
            
            public const string Resource_CommonTexts_DeliveryAddressPlural = "CommonTexts_DeliveryAddressPlural";
            
            public const string Resource_CommonTexts_Depot = "CommonTexts_Depot";
            
            public const string Resource_CommonTexts_Detail = "CommonTexts_Detail";
            
            public const string Resource_CommonTexts_DetailPlural = "CommonTexts_DetailPlural";
            
            public const string Resource_CommonTexts_Discount = "CommonTexts_Discount";
            
            public const string Resource_CommonTexts_DiscountPlural = "CommonTexts_DiscountPlural";
            
            public const string Resource_CommonTexts_DiscountValue = "CommonTexts_DiscountValue";
            
            public const string Resource_CommonTexts_Document = "CommonTexts_Document";
            
            public const string Resource_CommonTexts_DocumentPlural = "CommonTexts_DocumentPlural";
            
            public const string Resource_CommonTexts_DocumentSeries = "CommonTexts_DocumentSeries";
            
            public const string Resource_CommonTexts_DocumentSeriesPlural = "CommonTexts_DocumentSeriesPlural";
            
            public const string Resource_CommonTexts_Duration = "CommonTexts_Duration";
            
            public const string Resource_CommonTexts_Employee = "CommonTexts_Employee";
            
            public const string Resource_CommonTexts_EmployeePlural = "CommonTexts_EmployeePlural";
            
            public const string Resource_CommonTexts_Feedback = "CommonTexts_Feedback";
            
            public const string Resource_CommonTexts_FilterPlural = "CommonTexts_FilterPlural";
            
            public const string Resource_CommonTexts_General = "CommonTexts_General";
            
            public const string Resource_CommonTexts_GeneratingFileOnWebServer = "CommonTexts_GeneratingFileOnWebServer";
            
            public const string Resource_CommonTexts_Group = "CommonTexts_Group";
            
            public const string Resource_CommonTexts_GroupPlural = "CommonTexts_GroupPlural";
            
            public const string Resource_CommonTexts_Image = "CommonTexts_Image";
            
            public const string Resource_CommonTexts_Installed = "CommonTexts_Installed";
            
            public const string Resource_CommonTexts_Invoice = "CommonTexts_Invoice";
            
            public const string Resource_CommonTexts_InvoicePlural = "CommonTexts_InvoicePlural";
            
            public const string Resource_CommonTexts_KeepDataChangesConfirmation = "CommonTexts_KeepDataChangesConfirmation";
            
            public const string Resource_CommonTexts_Loading = "CommonTexts_Loading";
            
            public const string Resource_CommonTexts_LoadingFilters = "CommonTexts_LoadingFilters";
            
            public const string Resource_CommonTexts_Locking = "CommonTexts_Locking";
            
            public const string Resource_CommonTexts_Map = "CommonTexts_Map";
            
            public const string Resource_CommonTexts_MeasureUnit = "CommonTexts_MeasureUnit";
            
            public const string Resource_CommonTexts_Message = "CommonTexts_Message";
            
            public const string Resource_CommonTexts_MessagePlural = "CommonTexts_MessagePlural";
            
            public const string Resource_CommonTexts_Name = "CommonTexts_Name";
            
            public const string Resource_CommonTexts_No = "CommonTexts_No";
            
            public const string Resource_CommonTexts_NoneF = "CommonTexts_NoneF";
            
            public const string Resource_CommonTexts_NoneM = "CommonTexts_NoneM";
            
            public const string Resource_CommonTexts_Number = "CommonTexts_Number";
            
            public const string Resource_CommonTexts_Offer = "CommonTexts_Offer";
            
            public const string Resource_CommonTexts_OfferPlural = "CommonTexts_OfferPlural";
            
            public const string Resource_CommonTexts_Order = "CommonTexts_Order";
            
            public const string Resource_CommonTexts_OrderPlural = "CommonTexts_OrderPlural";
            
            public const string Resource_CommonTexts_Other = "CommonTexts_Other";
            
            public const string Resource_CommonTexts_Owner = "CommonTexts_Owner";
            
            public const string Resource_CommonTexts_OwnerPlural = "CommonTexts_OwnerPlural";
            
            public const string Resource_CommonTexts_Packaging = "CommonTexts_Packaging";
            
            public const string Resource_CommonTexts_PackagingPlural = "CommonTexts_PackagingPlural";
            
            public const string Resource_CommonTexts_PaymentMode = "CommonTexts_PaymentMode";
            
            public const string Resource_CommonTexts_PaymentType = "CommonTexts_PaymentType";
            
            public const string Resource_CommonTexts_Percent = "CommonTexts_Percent";
            
            public const string Resource_CommonTexts_Period = "CommonTexts_Period";
            
            public const string Resource_CommonTexts_Picture = "CommonTexts_Picture";
            
            public const string Resource_CommonTexts_PicturePlural = "CommonTexts_PicturePlural";
            
            public const string Resource_CommonTexts_PleaseWait = "CommonTexts_PleaseWait";
            
            public const string Resource_CommonTexts_Price = "CommonTexts_Price";
            
            public const string Resource_CommonTexts_PricePlural = "CommonTexts_PricePlural";
            
            public const string Resource_CommonTexts_PriceWithVAT = "CommonTexts_PriceWithVAT";
            
            public const string Resource_CommonTexts_Product = "CommonTexts_Product";
            
            public const string Resource_CommonTexts_ProductPlural = "CommonTexts_ProductPlural";
            
            public const string Resource_CommonTexts_Promotion = "CommonTexts_Promotion";
            
            public const string Resource_CommonTexts_PromotionPlural = "CommonTexts_PromotionPlural";
            
            public const string Resource_CommonTexts_Questionnaire = "CommonTexts_Questionnaire";
            
            public const string Resource_CommonTexts_QuestionnairePlural = "CommonTexts_QuestionnairePlural";
            
            public const string Resource_CommonTexts_Receipt = "CommonTexts_Receipt";
            
            public const string Resource_CommonTexts_ReceiptPlural = "CommonTexts_ReceiptPlural";
            
            public const string Resource_CommonTexts_Request = "CommonTexts_Request";
            
            public const string Resource_CommonTexts_RequestPlural = "CommonTexts_RequestPlural";
            
            public const string Resource_CommonTexts_RetrievingInformation = "CommonTexts_RetrievingInformation";
            
            public const string Resource_CommonTexts_Return = "CommonTexts_Return";
            
            public const string Resource_CommonTexts_ReturnPlural = "CommonTexts_ReturnPlural";
            
            public const string Resource_CommonTexts_Sale = "CommonTexts_Sale";
            
            public const string Resource_CommonTexts_SalePlural = "CommonTexts_SalePlural";
            
            public const string Resource_CommonTexts_Scanning = "CommonTexts_Scanning";
            
            public const string Resource_CommonTexts_Selected = "CommonTexts_Selected";
            
            public const string Resource_CommonTexts_SelectedPlural = "CommonTexts_SelectedPlural";
            
            public const string Resource_CommonTexts_SelectedPluralM = "CommonTexts_SelectedPluralM";
            
            public const string Resource_CommonTexts_Series = "CommonTexts_Series";
            
            public const string Resource_CommonTexts_SeriesPlural = "CommonTexts_SeriesPlural";
            
            public const string Resource_CommonTexts_Status = "CommonTexts_Status";
            
            public const string Resource_CommonTexts_Stock = "CommonTexts_Stock";
            
            public const string Resource_CommonTexts_StockPlural = "CommonTexts_StockPlural";
            
            public const string Resource_CommonTexts_StoragePermissionIsRequired = "CommonTexts_StoragePermissionIsRequired";
            
            public const string Resource_CommonTexts_Supplier = "CommonTexts_Supplier";
            
            public const string Resource_CommonTexts_Survey = "CommonTexts_Survey";
            
            public const string Resource_CommonTexts_SurveyPlural = "CommonTexts_SurveyPlural";
            
            public const string Resource_CommonTexts_Target = "CommonTexts_Target";
            
            public const string Resource_CommonTexts_TargetPlural = "CommonTexts_TargetPlural";
            
            public const string Resource_CommonTexts_ToggleSelection = "CommonTexts_ToggleSelection";
            
            public const string Resource_CommonTexts_Total = "CommonTexts_Total";
            
            public const string Resource_CommonTexts_TotalPlural = "CommonTexts_TotalPlural";
            
            public const string Resource_CommonTexts_TotalQuantity = "CommonTexts_TotalQuantity";
            
            public const string Resource_CommonTexts_TotalValue = "CommonTexts_TotalValue";
            
            public const string Resource_CommonTexts_TotalWeight = "CommonTexts_TotalWeight";
            
            public const string Resource_CommonTexts_Type = "CommonTexts_Type";
            
            public const string Resource_CommonTexts_UnpaidInvoice = "CommonTexts_UnpaidInvoice";
            
            public const string Resource_CommonTexts_UnpaidInvoicePlural = "CommonTexts_UnpaidInvoicePlural";
            
            public const string Resource_CommonTexts_User = "CommonTexts_User";
            
            public const string Resource_CommonTexts_UserPlural = "CommonTexts_UserPlural";
            
            public const string Resource_CommonTexts_Value = "CommonTexts_Value";
            
            public const string Resource_CommonTexts_VAT = "CommonTexts_VAT";
            
            public const string Resource_CommonTexts_VATValue = "CommonTexts_VATValue";
            
            public const string Resource_CommonTexts_Visit = "CommonTexts_Visit";
            
            public const string Resource_CommonTexts_VisitPlural = "CommonTexts_VisitPlural";
            
            public const string Resource_CommonTexts_Weight = "CommonTexts_Weight";
            
            public const string Resource_CommonTexts_WithoutDetails = "CommonTexts_WithoutDetails";
            
            public const string Resource_CommonTexts_Yes = "CommonTexts_Yes";
            
            public const string Resource_ContactPerson_Details = "ContactPerson_Details";
            
            public const string Resource_Controls_ActiveControlError = "Controls_ActiveControlError";
            
            public const string Resource_Controls_ChooseEmployees = "Controls_ChooseEmployees";
            
            public const string Resource_Controls_CurrentControls = "Controls_CurrentControls";
            
            public const string Resource_Controls_EnterControl = "Controls_EnterControl";
            
            public const string Resource_Controls_EnterControlConfirmation = "Controls_EnterControlConfirmation";
            
            public const string Resource_Controls_EnterControlSuspendOtherConfirmation = "Controls_EnterControlSuspendOtherConfirmation";
            
            public const string Resource_Controls_FinishControl = "Controls_FinishControl";
            
            public const string Resource_Controls_FinishControlConfirmation = "Controls_FinishControlConfirmation";
            
            public const string Resource_Controls_MaxControlsExceededError = "Controls_MaxControlsExceededError";
            
            public const string Resource_Controls_MaxEmployeesExceeded = "Controls_MaxEmployeesExceeded";
            
            public const string Resource_CreditInfo_Available = "CreditInfo_Available";
            
            public const string Resource_CreditInfo_CustomerCredit = "CreditInfo_CustomerCredit";
            
            public const string Resource_CreditInfo_EmployeeCredit = "CreditInfo_EmployeeCredit";
            
            public const string Resource_CreditInfo_MaxCredit = "CreditInfo_MaxCredit";
            
            public const string Resource_CreditInfo_Orders = "CreditInfo_Orders";
            
            public const string Resource_CreditInfo_OrdersNotInvoiced = "CreditInfo_OrdersNotInvoiced";
            
            public const string Resource_CreditInfo_Receipts = "CreditInfo_Receipts";
            
            public const string Resource_CreditInfo_RetrievingProforme = "CreditInfo_RetrievingProforme";
            
            public const string Resource_CreditInfo_Sales = "CreditInfo_Sales";
            
            public const string Resource_CreditInfo_UnpaidInvoicesOnCashCollectCenter = "CreditInfo_UnpaidInvoicesOnCashCollectCenter";
            
            public const string Resource_Customer_AddressInfo = "Customer_AddressInfo";
            
            public const string Resource_Customer_BankAccount = "Customer_BankAccount";
            
            public const string Resource_Customer_CustomerInfo = "Customer_CustomerInfo";
            
            public const string Resource_Customer_FiscalCode = "Customer_FiscalCode";
            
            public const string Resource_Customer_RegistrationNo = "Customer_RegistrationNo";
            
            public const string Resource_Customer_UniqueCode = "Customer_UniqueCode";
            
            public const string Resource_CustomerDetails_DuplicateCode = "CustomerDetails_DuplicateCode";
            
            public const string Resource_CustomerDetails_InvalidCode = "CustomerDetails_InvalidCode";
            
            public const string Resource_CustomerInfoView_IncompleteSurveyOperation_Mandatory = "CustomerInfoView_IncompleteSurveyOperation_Mandatory";
            
            public const string Resource_CustomerInfoView_IncompleteSurveyOperation_Optional = "CustomerInfoView_IncompleteSurveyOperation_Optional";
            
            public const string Resource_CustomerInfoView_IncompleteSurveyOperation_Prioritary = "CustomerInfoView_IncompleteSurveyOperation_Prioritary";
            
            public const string Resource_Customers_ChooseAll = "Customers_ChooseAll";
            
            public const string Resource_Customers_ChooseCustomers = "Customers_ChooseCustomers";
            
            public const string Resource_Customers_ChooseCustomersDescription = "Customers_ChooseCustomersDescription";
            
            public const string Resource_Customers_ChooseOwner = "Customers_ChooseOwner";
            
            public const string Resource_Customers_ChoosePlanned = "Customers_ChoosePlanned";
            
            public const string Resource_Customers_ChooseUnplanned = "Customers_ChooseUnplanned";
            
            public const string Resource_Customers_ConfirmCopyUnvisitedCustomers = "Customers_ConfirmCopyUnvisitedCustomers";
            
            public const string Resource_Customers_ConfirmExitVisit = "Customers_ConfirmExitVisit";
            
            public const string Resource_Customers_CustomerAlreadyPlanned = "Customers_CustomerAlreadyPlanned";
            
            public const string Resource_Customers_DeleteContactConfirmation = "Customers_DeleteContactConfirmation";
            
            public const string Resource_Customers_FilterFromLastVisitedDate = "Customers_FilterFromLastVisitedDate";
            
            public const string Resource_Customers_FiltersTitle = "Customers_FiltersTitle";
            
            public const string Resource_Customers_GpsDisabledWarning = "Customers_GpsDisabledWarning";
            
            public const string Resource_Customers_GpsVisitValidationError = "Customers_GpsVisitValidationError";
            
            public const string Resource_Customers_GpsVisitValidationWarning = "Customers_GpsVisitValidationWarning";
            
            public const string Resource_Customers_InvalidVisitTime = "Customers_InvalidVisitTime";
            
            public const string Resource_Customers_LastVisitDate = "Customers_LastVisitDate";
            
            public const string Resource_Customers_MissingCustomerAfterSync = "Customers_MissingCustomerAfterSync";
            
            public const string Resource_Customers_MultimediaDocumentsNotPresented = "Customers_MultimediaDocumentsNotPresented";
            
            public const string Resource_Customers_NewCustomer = "Customers_NewCustomer";
            
            public const string Resource_Customers_NewCustomerDescription = "Customers_NewCustomerDescription";
            
            public const string Resource_Customers_NewCustomerTakePicturesWarning = "Customers_NewCustomerTakePicturesWarning";
            
            public const string Resource_Customers_NoGpsVisitConfirmation = "Customers_NoGpsVisitConfirmation";
            
            public const string Resource_Customers_NotVisited = "Customers_NotVisited";
            
            public const string Resource_Customers_NotVisitedExtra = "Customers_NotVisitedExtra";
            
            public const string Resource_Customers_SearchByName = "Customers_SearchByName";
            
            public const string Resource_Customers_SearchByNameOrAddress = "Customers_SearchByNameOrAddress";
            
            public const string Resource_Customers_StartingVisit = "Customers_StartingVisit";
            
            public const string Resource_Customers_UnvisitedCustomers = "Customers_UnvisitedCustomers";
            
            public const string Resource_Customers_UnvisitedCustomersDescription = "Customers_UnvisitedCustomersDescription";
            
            public const string Resource_Customers_VisitDoneFarther = "Customers_VisitDoneFarther";
            
            public const string Resource_Customers_Visited = "Customers_Visited";
            
            public const string Resource_Customers_VisitedExtra = "Customers_VisitedExtra";
            
            public const string Resource_Customers_VisitedTotal = "Customers_VisitedTotal";
            
            public const string Resource_Customers_VisitGpsInfoInaccurate = "Customers_VisitGpsInfoInaccurate";
            
            public const string Resource_Customers_VisitGpsInfoNotRead = "Customers_VisitGpsInfoNotRead";
            
            public const string Resource_Customers_VisitGpsInfoRead = "Customers_VisitGpsInfoRead";
            
            public const string Resource_Customers_VisitOrderMandatory = "Customers_VisitOrderMandatory";
            
            public const string Resource_Customers_VisitsAllowedForWorkingDays = "Customers_VisitsAllowedForWorkingDays";
            
            public const string Resource_Customers_VisitsAllowedOnlyToday = "Customers_VisitsAllowedOnlyToday";
            
            public const string Resource_Customers_VisitsNotAllowedBackward = "Customers_VisitsNotAllowedBackward";
            
            public const string Resource_Customers_VisitsNotAllowedForward = "Customers_VisitsNotAllowedForward";
            
            public const string Resource_Customers_VisitsReportDescription = "Customers_VisitsReportDescription";
            
            public const string Resource_CustomersMap_PlannedCustomers = "CustomersMap_PlannedCustomers";
            
            public const string Resource_CustomPdf_CNP = "CustomPdf_CNP";
            
            public const string Resource_CustomPdf_ContractObject = "CustomPdf_ContractObject";
            
            public const string Resource_CustomPdf_ContractParts1 = "CustomPdf_ContractParts1";
            
            public const string Resource_CustomPdf_ContractParts2 = "CustomPdf_ContractParts2";
            
            public const string Resource_CustomPdf_Disclaimer = "CustomPdf_Disclaimer";
            
            public const string Resource_CustomPdf_Distributor = "CustomPdf_Distributor";
            
            public const string Resource_CustomPdf_Email = "CustomPdf_Email";
            
            public const string Resource_CustomPdf_Fullname = "CustomPdf_Fullname";
            
            public const string Resource_CustomPdf_GDPR = "CustomPdf_GDPR";
            
            public const string Resource_CustomPdf_GDPR_Paragraph1 = "CustomPdf_GDPR_Paragraph1";
            
            public const string Resource_CustomPdf_GDPR_Paragraph2 = "CustomPdf_GDPR_Paragraph2";
            
            public const string Resource_CustomPdf_Given = "CustomPdf_Given";
            
            public const string Resource_CustomPdf_Header1 = "CustomPdf_Header1";
            
            public const string Resource_CustomPdf_NetPrice = "CustomPdf_NetPrice";
            
            public const string Resource_CustomPdf_NetSum = "CustomPdf_NetSum";
            
            public const string Resource_CustomPdf_OfferDisclaimer = "CustomPdf_OfferDisclaimer";
            
            public const string Resource_CustomPdf_Period = "CustomPdf_Period";
            
            public const string Resource_CustomPdf_PhoneNumber = "CustomPdf_PhoneNumber";
            
            public const string Resource_CustomPdf_PriceOffer = "CustomPdf_PriceOffer";
            
            public const string Resource_CustomPdf_Received = "CustomPdf_Received";
            
            public const string Resource_CustomPdf_Receiver = "CustomPdf_Receiver";
            
            public const string Resource_CustomPdf_SalesRepresentative = "CustomPdf_SalesRepresentative";
            
            public const string Resource_CustomPdf_Signature = "CustomPdf_Signature";
            
            public const string Resource_CustomPdf_Title = "CustomPdf_Title";
            
            public const string Resource_DeliveryAddresses_ConfirmDeleteAddress = "DeliveryAddresses_ConfirmDeleteAddress";
            
            public const string Resource_DeliveryAddresses_MandatorySelection = "DeliveryAddresses_MandatorySelection";
            
            public const string Resource_Discounts_EditBonus = "Discounts_EditBonus";
            
            public const string Resource_Discounts_EnterBonusValue = "Discounts_EnterBonusValue";
            
            public const string Resource_Discounts_EnterDiscountedPrice = "Discounts_EnterDiscountedPrice";
            
            public const string Resource_Discounts_InvalidBonusLimits = "Discounts_InvalidBonusLimits";
            
            public const string Resource_Discounts_InvalidBonusLimitsDerogation = "Discounts_InvalidBonusLimitsDerogation";
            
            public const string Resource_Discounts_InvalidDiscountedPriceLimits = "Discounts_InvalidDiscountedPriceLimits";
            
            public const string Resource_Discounts_InvalidDiscountedPriceLimitsDerogation = "Discounts_InvalidDiscountedPriceLimitsDerogation";
            
            public const string Resource_Discounts_MandatoryBonus = "Discounts_MandatoryBonus";
            
            public const string Resource_DistributorCustomers_CannotModifySyncCustomer = "DistributorCustomers_CannotModifySyncCustomer";
            
            public const string Resource_DistributorCustomers_ChooseCustomers = "DistributorCustomers_ChooseCustomers";
            
            public const string Resource_DistributorCustomers_ChooseCustomersDescription = "DistributorCustomers_ChooseCustomersDescription";
            
            public const string Resource_DistributorCustomers_ConfirmRemap = "DistributorCustomers_ConfirmRemap";
            
            public const string Resource_DistributorCustomers_ConfirmUnmap = "DistributorCustomers_ConfirmUnmap";
            
            public const string Resource_DistributorCustomers_Distributor = "DistributorCustomers_Distributor";
            
            public const string Resource_DistributorCustomers_Mapped = "DistributorCustomers_Mapped";
            
            public const string Resource_DistributorCustomers_NewCustomer = "DistributorCustomers_NewCustomer";
            
            public const string Resource_DistributorCustomers_NewCustomerDescription = "DistributorCustomers_NewCustomerDescription";
            
            public const string Resource_DistributorCustomers_NoneSelected = "DistributorCustomers_NoneSelected";
            
            public const string Resource_DistributorCustomers_RechooseCustomers = "DistributorCustomers_RechooseCustomers";
            
            public const string Resource_DistributorCustomers_RechooseCustomersDescription = "DistributorCustomers_RechooseCustomersDescription";
            
            public const string Resource_DistributorCustomers_RemapNewCustomer = "DistributorCustomers_RemapNewCustomer";
            
            public const string Resource_DistributorCustomers_RemapNewCustomerDescription = "DistributorCustomers_RemapNewCustomerDescription";
            
            public const string Resource_DistributorCustomers_ShouldSelectAtLeastOne = "DistributorCustomers_ShouldSelectAtLeastOne";
            
            public const string Resource_DistributorCustomers_ShouldSelectOnlyOne = "DistributorCustomers_ShouldSelectOnlyOne";
            
            public const string Resource_DistributorCustomers_UnmapCustomer = "DistributorCustomers_UnmapCustomer";
            
            public const string Resource_DistributorCustomers_UnmapCustomerDescription = "DistributorCustomers_UnmapCustomerDescription";
            
            public const string Resource_DocumentsCategory_All = "DocumentsCategory_All";
            
            public const string Resource_DocumentsCategory_History = "DocumentsCategory_History";
            
            public const string Resource_DocumentsCategory_Today = "DocumentsCategory_Today";
            
            public const string Resource_DocumentSeries_ActivateSeries = "DocumentSeries_ActivateSeries";
            
            public const string Resource_DocumentSeries_ActivationConfirmation = "DocumentSeries_ActivationConfirmation";
            
            public const string Resource_DocumentSeries_Consumed = "DocumentSeries_Consumed";
            
            public const string Resource_DocumentSeries_DocumentType = "DocumentSeries_DocumentType";
            
            public const string Resource_DocumentSeries_NoDocumentTypeAvailable = "DocumentSeries_NoDocumentTypeAvailable";
            
            public const string Resource_DocumentSeries_NoSeriesActivated = "DocumentSeries_NoSeriesActivated";
            
            public const string Resource_DocumentSeries_Number = "DocumentSeries_Number";
            
            public const string Resource_DocumentSeries_Prefix = "DocumentSeries_Prefix";
            
            public const string Resource_DocumentSeries_PrintLayout = "DocumentSeries_PrintLayout";
            
            public const string Resource_DocumentSeries_Suffix = "DocumentSeries_Suffix";
            
            public const string Resource_EntityDetails_NewCustomer = "EntityDetails_NewCustomer";
            
            public const string Resource_EntityDetails_NewOwner = "EntityDetails_NewOwner";
            
            public const string Resource_Expressions_CustomersSet = "Expressions_CustomersSet";
            
            public const string Resource_Expressions_ProductsSet = "Expressions_ProductsSet";
            
            public const string Resource_Expressions_UsersSet = "Expressions_UsersSet";
            
            public const string Resource_Geolocation_Accuracy = "Geolocation_Accuracy";
            
            public const string Resource_Geolocation_Altitude = "Geolocation_Altitude";
            
            public const string Resource_Geolocation_AltitudeAccuracy = "Geolocation_AltitudeAccuracy";
            
            public const string Resource_Geolocation_Block = "Geolocation_Block";
            
            public const string Resource_Geolocation_CurrentLocationWasNotFound = "Geolocation_CurrentLocationWasNotFound";
            
            public const string Resource_Geolocation_DiscoveringCurrentLocation = "Geolocation_DiscoveringCurrentLocation";
            
            public const string Resource_Geolocation_InvalidAccuracy = "Geolocation_InvalidAccuracy";
            
            public const string Resource_Geolocation_Latitude = "Geolocation_Latitude";
            
            public const string Resource_Geolocation_Localization = "Geolocation_Localization";
            
            public const string Resource_Geolocation_Longitude = "Geolocation_Longitude";
            
            public const string Resource_Geolocation_Provider = "Geolocation_Provider";
            
            public const string Resource_Geolocation_Speed = "Geolocation_Speed";
            
            public const string Resource_Geolocation_Time = "Geolocation_Time";
            
            public const string Resource_Geolocation_UpdateLocationConfirmation = "Geolocation_UpdateLocationConfirmation";
            
            public const string Resource_IRPictures_ImageSent = "IRPictures_ImageSent";
            
            public const string Resource_IRPictures_ResponseProcessed = "IRPictures_ResponseProcessed";
            
            public const string Resource_IRPictures_ResponseReceived = "IRPictures_ResponseReceived";
            
            public const string Resource_IRPictures_Title = "IRPictures_Title";
            
            public const string Resource_IRSummaryResults_NotTrained = "IRSummaryResults_NotTrained";
            
            public const string Resource_IRSummaryResults_Photo = "IRSummaryResults_Photo";
            
            public const string Resource_IRSummaryResults_RecognizedProducts = "IRSummaryResults_RecognizedProducts";
            
            public const string Resource_IRSummaryResults_Scene = "IRSummaryResults_Scene";
            
            public const string Resource_KPIs_TabKPIs = "KPIs_TabKPIs";
            
            public const string Resource_KPIs_Title = "KPIs_Title";
            
            public const string Resource_KPIs_VisitSummaryTitle = "KPIs_VisitSummaryTitle";
            
            public const string Resource_LoginView_InvalidPassword = "LoginView_InvalidPassword";
            
            public const string Resource_LoginView_Title = "LoginView_Title";
            
            public const string Resource_MarkOutDiscounts_CannotGroupByDiscountProduct = "MarkOutDiscounts_CannotGroupByDiscountProduct";
            
            public const string Resource_MarkOutDiscounts_MainOrderItemsExceeded = "MarkOutDiscounts_MainOrderItemsExceeded";
            
            public const string Resource_MarkOutDiscounts_MandatoryVAT = "MarkOutDiscounts_MandatoryVAT";
            
            public const string Resource_MarkOutDiscounts_RetailOrderItemsExceeded = "MarkOutDiscounts_RetailOrderItemsExceeded";
            
            public const string Resource_MarkOutDiscounts_SaleItemsExceeded = "MarkOutDiscounts_SaleItemsExceeded";
            
            public const string Resource_MarkOutDiscounts_Title = "MarkOutDiscounts_Title";
            
            public const string Resource_Message_TapToViewAsset = "Message_TapToViewAsset";
            
            public const string Resource_Message_TapToViewDerogation = "Message_TapToViewDerogation";
            
            public const string Resource_Message_TapToViewPicture = "Message_TapToViewPicture";
            
            public const string Resource_Message_TapToViewRequest = "Message_TapToViewRequest";
            
            public const string Resource_Messages_CannotAccessDerogation = "Messages_CannotAccessDerogation";
            
            public const string Resource_Messages_CannotAccessPicture = "Messages_CannotAccessPicture";
            
            public const string Resource_Messages_CategoryInbox = "Messages_CategoryInbox";
            
            public const string Resource_Messages_CategoryInboxUnread = "Messages_CategoryInboxUnread";
            
            public const string Resource_Messages_CategorySent = "Messages_CategorySent";
            
            public const string Resource_Messages_ConfirmDelete = "Messages_ConfirmDelete";
            
            public const string Resource_Messages_ConfirmSync = "Messages_ConfirmSync";
            
            public const string Resource_Messages_Content = "Messages_Content";
            
            public const string Resource_Messages_From = "Messages_From";
            
            public const string Resource_Messages_Important = "Messages_Important";
            
            public const string Resource_Messages_NewMessage = "Messages_NewMessage";
            
            public const string Resource_Messages_NewMessagePlural = "Messages_NewMessagePlural";
            
            public const string Resource_Messages_NewMessagesWarning = "Messages_NewMessagesWarning";
            
            public const string Resource_Messages_ReceivedMessage = "Messages_ReceivedMessage";
            
            public const string Resource_Messages_Receiver = "Messages_Receiver";
            
            public const string Resource_Messages_Reply = "Messages_Reply";
            
            public const string Resource_Messages_ReplyMessage = "Messages_ReplyMessage";
            
            public const string Resource_Messages_ReplySubjectFormat = "Messages_ReplySubjectFormat";
            
            public const string Resource_Messages_SavingConfirmation = "Messages_SavingConfirmation";
            
            public const string Resource_Messages_SavingText = "Messages_SavingText";
            
            public const string Resource_Messages_SentMessage = "Messages_SentMessage";
            
            public const string Resource_Messages_Subject = "Messages_Subject";
            
            public const string Resource_Messages_SyncMessages = "Messages_SyncMessages";
            
            public const string Resource_Messages_To = "Messages_To";
            
            public const string Resource_Messages_UnreadMessagesValidation = "Messages_UnreadMessagesValidation";
            
            public const string Resource_Messages_VerifyUnreadMessages = "Messages_VerifyUnreadMessages";
            
            public const string Resource_Messages_ViewInbox = "Messages_ViewInbox";
            
            public const string Resource_Messages_ViewOnlyUnread = "Messages_ViewOnlyUnread";
            
            public const string Resource_MultimediaDocuments_ClearFileConfirmation = "MultimediaDocuments_ClearFileConfirmation";
            
            public const string Resource_MultimediaDocuments_ClearFiles = "MultimediaDocuments_ClearFiles";
            
            public const string Resource_MultimediaDocuments_ClearFilesConfirmation = "MultimediaDocuments_ClearFilesConfirmation";
            
            public const string Resource_MultimediaDocuments_ClearFilesDescription = "MultimediaDocuments_ClearFilesDescription";
            
            public const string Resource_MultimediaDocuments_Download = "MultimediaDocuments_Download";
            
            public const string Resource_MultimediaDocuments_Downloading = "MultimediaDocuments_Downloading";
            
            public const string Resource_MultimediaDocuments_FiltersTitle = "MultimediaDocuments_FiltersTitle";
            
            public const string Resource_MultimediaDocuments_MandatoryWarning = "MultimediaDocuments_MandatoryWarning";
            
            public const string Resource_MultimediaDocuments_NotDownloaded = "MultimediaDocuments_NotDownloaded";
            
            public const string Resource_MultimediaDocuments_NothingToClear = "MultimediaDocuments_NothingToClear";
            
            public const string Resource_MultimediaDocuments_NothingToDownload = "MultimediaDocuments_NothingToDownload";
            
            public const string Resource_MultimediaDocuments_NothingToUpdate = "MultimediaDocuments_NothingToUpdate";
            
            public const string Resource_MultimediaDocuments_ResetPresentation = "MultimediaDocuments_ResetPresentation";
            
            public const string Resource_MultimediaDocuments_RestartPresentation = "MultimediaDocuments_RestartPresentation";
            
            public const string Resource_MultimediaDocuments_StartPresentation = "MultimediaDocuments_StartPresentation";
            
            public const string Resource_MultimediaDocuments_Title = "MultimediaDocuments_Title";
            
            public const string Resource_MultimediaDocuments_UnknownType = "MultimediaDocuments_UnknownType";
            
            public const string Resource_MultimediaDocuments_UpdateFiles = "MultimediaDocuments_UpdateFiles";
            
            public const string Resource_MultimediaDocuments_UpdateFilesDescription = "MultimediaDocuments_UpdateFilesDescription";
            
            public const string Resource_MultimediaDocuments_Updating = "MultimediaDocuments_Updating";
            
            public const string Resource_NavigationAction_CashRegister = "NavigationAction_CashRegister";
            
            public const string Resource_NavigationAction_CloseDay = "NavigationAction_CloseDay";
            
            public const string Resource_NavigationAction_DeleteDatabase = "NavigationAction_DeleteDatabase";
            
            public const string Resource_NavigationAction_EditSyncProfile = "NavigationAction_EditSyncProfile";
            
            public const string Resource_NavigationAction_EditSyncProfileDescription = "NavigationAction_EditSyncProfileDescription";
            
            public const string Resource_NavigationAction_ExportErrorLog = "NavigationAction_ExportErrorLog";
            
            public const string Resource_NavigationAction_NewMessageDescription = "NavigationAction_NewMessageDescription";
            
            public const string Resource_NavigationAction_NextVisit = "NavigationAction_NextVisit";
            
            public const string Resource_NavigationAction_NextVisitDescription = "NavigationAction_NextVisitDescription";
            
            public const string Resource_NavigationAction_QuickSupport = "NavigationAction_QuickSupport";
            
            public const string Resource_NavigationAction_QuickSupportDescription = "NavigationAction_QuickSupportDescription";
            
            public const string Resource_NavigationAction_SendDatabase = "NavigationAction_SendDatabase";
            
            public const string Resource_NavigationAction_SendEmail = "NavigationAction_SendEmail";
            
            public const string Resource_NavigationAction_SendErrorLog = "NavigationAction_SendErrorLog";
            
            public const string Resource_NavigationAction_Synchronize = "NavigationAction_Synchronize";
            
            public const string Resource_NavigationAction_SynchronizeDescription = "NavigationAction_SynchronizeDescription";
            
            public const string Resource_NavigationAction_SyncOnline = "NavigationAction_SyncOnline";
            
            public const string Resource_NavigationAction_SyncPictures = "NavigationAction_SyncPictures";
            
            public const string Resource_NavigationAction_SyncPicturesDescription = "NavigationAction_SyncPicturesDescription";
            
            public const string Resource_NavigationAction_VisitAgenda = "NavigationAction_VisitAgenda";
            
            public const string Resource_NavigationAction_VisitAgendaDescription = "NavigationAction_VisitAgendaDescription";
            
            public const string Resource_NavigationGroup_Documents = "NavigationGroup_Documents";
            
            public const string Resource_NavigationGroup_General = "NavigationGroup_General";
            
            public const string Resource_NavigationGroup_Information = "NavigationGroup_Information";
            
            public const string Resource_NavigationGroup_Operations = "NavigationGroup_Operations";
            
            public const string Resource_NavigationItem_About = "NavigationItem_About";
            
            public const string Resource_NavigationItem_AboutDescription = "NavigationItem_AboutDescription";
            
            public const string Resource_NavigationItem_Campaigns = "NavigationItem_Campaigns";
            
            public const string Resource_NavigationItem_CreditInfo = "NavigationItem_CreditInfo";
            
            public const string Resource_NavigationItem_CreditInfoDescription = "NavigationItem_CreditInfoDescription";
            
            public const string Resource_NavigationItem_CustomerCampaignsDescription = "NavigationItem_CustomerCampaignsDescription";
            
            public const string Resource_NavigationItem_CustomerCreditInfoDescription = "NavigationItem_CustomerCreditInfoDescription";
            
            public const string Resource_NavigationItem_CustomerRanks = "NavigationItem_CustomerRanks";
            
            public const string Resource_NavigationItem_CustomerRanksDescription = "NavigationItem_CustomerRanksDescription";
            
            public const string Resource_NavigationItem_CustomersDescription = "NavigationItem_CustomersDescription";
            
            public const string Resource_NavigationItem_DistributorCustomers = "NavigationItem_DistributorCustomers";
            
            public const string Resource_NavigationItem_DistributorCustomersDescription = "NavigationItem_DistributorCustomersDescription";
            
            public const string Resource_NavigationItem_DocumentSeries = "NavigationItem_DocumentSeries";
            
            public const string Resource_NavigationItem_DocumentSeriesDescription = "NavigationItem_DocumentSeriesDescription";
            
            public const string Resource_NavigationItem_FillQuestionnaires = "NavigationItem_FillQuestionnaires";
            
            public const string Resource_NavigationItem_FillQuestionnairesDescription = "NavigationItem_FillQuestionnairesDescription";
            
            public const string Resource_NavigationItem_FillSurveysDescription = "NavigationItem_FillSurveysDescription";
            
            public const string Resource_NavigationItem_MakeReceipt = "NavigationItem_MakeReceipt";
            
            public const string Resource_NavigationItem_MakeReceiptDescription = "NavigationItem_MakeReceiptDescription";
            
            public const string Resource_NavigationItem_MakeReturn = "NavigationItem_MakeReturn";
            
            public const string Resource_NavigationItem_MakeReturnDescription = "NavigationItem_MakeReturnDescription";
            
            public const string Resource_NavigationItem_MakeSale = "NavigationItem_MakeSale";
            
            public const string Resource_NavigationItem_MakeSaleDescription = "NavigationItem_MakeSaleDescription";
            
            public const string Resource_NavigationItem_Messages = "NavigationItem_Messages";
            
            public const string Resource_NavigationItem_MessagesDescription = "NavigationItem_MessagesDescription";
            
            public const string Resource_NavigationItem_OtherActivities = "NavigationItem_OtherActivities";
            
            public const string Resource_NavigationItem_OtherActivitiesDescription = "NavigationItem_OtherActivitiesDescription";
            
            public const string Resource_NavigationItem_Presentations = "NavigationItem_Presentations";
            
            public const string Resource_NavigationItem_PresentationsDescription = "NavigationItem_PresentationsDescription";
            
            public const string Resource_NavigationItem_ProductsDescription = "NavigationItem_ProductsDescription";
            
            public const string Resource_NavigationItem_QuestionnairesDescription = "NavigationItem_QuestionnairesDescription";
            
            public const string Resource_NavigationItem_Security = "NavigationItem_Security";
            
            public const string Resource_NavigationItem_SecurityDescription = "NavigationItem_SecurityDescription";
            
            public const string Resource_NavigationItem_Settings = "NavigationItem_Settings";
            
            public const string Resource_NavigationItem_SettingsDescription = "NavigationItem_SettingsDescription";
            
            public const string Resource_NavigationItem_StockDocuments = "NavigationItem_StockDocuments";
            
            public const string Resource_NavigationItem_StockDocumentsDescription = "NavigationItem_StockDocumentsDescription";
            
            public const string Resource_NavigationItem_StocksDescription = "NavigationItem_StocksDescription";
            
            public const string Resource_NavigationItem_TakeOrder = "NavigationItem_TakeOrder";
            
            public const string Resource_NavigationItem_TakeOrderDescription = "NavigationItem_TakeOrderDescription";
            
            public const string Resource_NavigationItem_TakePictures = "NavigationItem_TakePictures";
            
            public const string Resource_NavigationItem_TakePicturesDescription = "NavigationItem_TakePicturesDescription";
            
            public const string Resource_NavigationItem_TakeRetailOrder = "NavigationItem_TakeRetailOrder";
            
            public const string Resource_NavigationItem_TakeRetailOrderDescription = "NavigationItem_TakeRetailOrderDescription";
            
            public const string Resource_NavigationItem_TargetsDescription = "NavigationItem_TargetsDescription";
            
            public const string Resource_NavigationItem_Totals = "NavigationItem_Totals";
            
            public const string Resource_NavigationItem_TotalsDescription = "NavigationItem_TotalsDescription";
            
            public const string Resource_NavigationItem_ViewCustomerOrdersDescription = "NavigationItem_ViewCustomerOrdersDescription";
            
            public const string Resource_NavigationItem_ViewCustomerPromotionsDescription = "NavigationItem_ViewCustomerPromotionsDescription";
            
            public const string Resource_NavigationItem_ViewCustomerReceiptsDescription = "NavigationItem_ViewCustomerReceiptsDescription";
            
            public const string Resource_NavigationItem_ViewCustomerReturnsDescription = "NavigationItem_ViewCustomerReturnsDescription";
            
            public const string Resource_NavigationItem_ViewCustomerSalesDescription = "NavigationItem_ViewCustomerSalesDescription";
            
            public const string Resource_NavigationItem_ViewCustomerSurveysDescription = "NavigationItem_ViewCustomerSurveysDescription";
            
            public const string Resource_NavigationItem_ViewCustomerUnpaidInvoicesDescription = "NavigationItem_ViewCustomerUnpaidInvoicesDescription";
            
            public const string Resource_NavigationItem_ViewOrdersDescription = "NavigationItem_ViewOrdersDescription";
            
            public const string Resource_NavigationItem_ViewPackaging = "NavigationItem_ViewPackaging";
            
            public const string Resource_NavigationItem_ViewPackagingDescription = "NavigationItem_ViewPackagingDescription";
            
            public const string Resource_NavigationItem_ViewPresentationsDescription = "NavigationItem_ViewPresentationsDescription";
            
            public const string Resource_NavigationItem_ViewPromotionsDescription = "NavigationItem_ViewPromotionsDescription";
            
            public const string Resource_NavigationItem_ViewQuestionnairesDescription = "NavigationItem_ViewQuestionnairesDescription";
            
            public const string Resource_NavigationItem_ViewRealSales = "NavigationItem_ViewRealSales";
            
            public const string Resource_NavigationItem_ViewRealSalesDescription = "NavigationItem_ViewRealSalesDescription";
            
            public const string Resource_NavigationItem_ViewReceiptsDescription = "NavigationItem_ViewReceiptsDescription";
            
            public const string Resource_NavigationItem_ViewReturnsDescription = "NavigationItem_ViewReturnsDescription";
            
            public const string Resource_NavigationItem_ViewSalesDescription = "NavigationItem_ViewSalesDescription";
            
            public const string Resource_NavigationItem_ViewSalesPotential = "NavigationItem_ViewSalesPotential";
            
            public const string Resource_NavigationItem_ViewSalesPotentialDescription = "NavigationItem_ViewSalesPotentialDescription";
            
            public const string Resource_NavigationItem_ViewSurveysDescription = "NavigationItem_ViewSurveysDescription";
            
            public const string Resource_NavigationItem_ViewUnpaidInvoicesDescription = "NavigationItem_ViewUnpaidInvoicesDescription";
            
            public const string Resource_Network_NotReachable = "Network_NotReachable";
            
            public const string Resource_Offers_Accepted = "Offers_Accepted";
            
            public const string Resource_Offers_CreatedBy = "Offers_CreatedBy";
            
            public const string Resource_Offers_Delivery = "Offers_Delivery";
            
            public const string Resource_Offers_DeliveryFeedback = "Offers_DeliveryFeedback";
            
            public const string Resource_Offers_ExpirationDate = "Offers_ExpirationDate";
            
            public const string Resource_Offers_Feedback = "Offers_Feedback";
            
            public const string Resource_Offers_OfferDate = "Offers_OfferDate";
            
            public const string Resource_Offers_OtherDeliveryFeedback = "Offers_OtherDeliveryFeedback";
            
            public const string Resource_Offers_OtherPriceFeedback = "Offers_OtherPriceFeedback";
            
            public const string Resource_Offers_PriceFeedback = "Offers_PriceFeedback";
            
            public const string Resource_Offers_RequestDate = "Offers_RequestDate";
            
            public const string Resource_Offers_RequestedOn = "Offers_RequestedOn";
            
            public const string Resource_OpenCloseDays_ChooseDayType = "OpenCloseDays_ChooseDayType";
            
            public const string Resource_OpenCloseDays_CloseAction = "OpenCloseDays_CloseAction";
            
            public const string Resource_OpenCloseDays_CloseActionDescription = "OpenCloseDays_CloseActionDescription";
            
            public const string Resource_OpenCloseDays_CloseAllAction = "OpenCloseDays_CloseAllAction";
            
            public const string Resource_OpenCloseDays_CloseAllCaption = "OpenCloseDays_CloseAllCaption";
            
            public const string Resource_OpenCloseDays_CloseCaption = "OpenCloseDays_CloseCaption";
            
            public const string Resource_OpenCloseDays_DayType = "OpenCloseDays_DayType";
            
            public const string Resource_OpenCloseDays_InvalidEmployeeDay = "OpenCloseDays_InvalidEmployeeDay";
            
            public const string Resource_OpenCloseDays_InvalidEmployeeDayDate = "OpenCloseDays_InvalidEmployeeDayDate";
            
            public const string Resource_OpenCloseDays_InvalidEmployeeDays = "OpenCloseDays_InvalidEmployeeDays";
            
            public const string Resource_OpenCloseDays_KmAfter = "OpenCloseDays_KmAfter";
            
            public const string Resource_OpenCloseDays_KmBefore = "OpenCloseDays_KmBefore";
            
            public const string Resource_OpenCloseDays_OpenAction = "OpenCloseDays_OpenAction";
            
            public const string Resource_OpenCloseDays_OpenActionDescription = "OpenCloseDays_OpenActionDescription";
            
            public const string Resource_OpenCloseDays_OpenCaption = "OpenCloseDays_OpenCaption";
            
            public const string Resource_OpenCloseDays_ReopenAction = "OpenCloseDays_ReopenAction";
            
            public const string Resource_OpenCloseDays_ReopenCaption = "OpenCloseDays_ReopenCaption";
            
            public const string Resource_OpenCloseDays_UnclosedDayMessage = "OpenCloseDays_UnclosedDayMessage";
            
            public const string Resource_OpenCloseDays_UnclosedDaysMessage = "OpenCloseDays_UnclosedDaysMessage";
            
            public const string Resource_Operations_AdjustedQuantitiesOnMinQuantity = "Operations_AdjustedQuantitiesOnMinQuantity";
            
            public const string Resource_Operations_AdjustedQuantitiesOnStock = "Operations_AdjustedQuantitiesOnStock";
            
            public const string Resource_Operations_ApplyingPromotions = "Operations_ApplyingPromotions";
            
            public const string Resource_Operations_ApplyPromotions = "Operations_ApplyPromotions";
            
            public const string Resource_Operations_Attributes = "Operations_Attributes";
            
            public const string Resource_Operations_AutomaticMailBody = "Operations_AutomaticMailBody";
            
            public const string Resource_Operations_CannotModifyIncompleteReturn = "Operations_CannotModifyIncompleteReturn";
            
            public const string Resource_Operations_CannotModifyOrder_ProductsWithoutStock = "Operations_CannotModifyOrder_ProductsWithoutStock";
            
            public const string Resource_Operations_CannotModifyUnknownOrder = "Operations_CannotModifyUnknownOrder";
            
            public const string Resource_Operations_CannotModifyUnknownReturn = "Operations_CannotModifyUnknownReturn";
            
            public const string Resource_Operations_CannotModifyUnknownSale = "Operations_CannotModifyUnknownSale";
            
            public const string Resource_Operations_CheckCustomerStatus = "Operations_CheckCustomerStatus";
            
            public const string Resource_Operations_CheckingRestrictions = "Operations_CheckingRestrictions";
            
            public const string Resource_Operations_ConfirmFinalizeOrder = "Operations_ConfirmFinalizeOrder";
            
            public const string Resource_Operations_ConfirmFinalizeReturn = "Operations_ConfirmFinalizeReturn";
            
            public const string Resource_Operations_ConfirmFinalizeSale = "Operations_ConfirmFinalizeSale";
            
            public const string Resource_Operations_CreditExceededForOrder = "Operations_CreditExceededForOrder";
            
            public const string Resource_Operations_CreditExceededForSale = "Operations_CreditExceededForSale";
            
            public const string Resource_Operations_CurrencyPrice = "Operations_CurrencyPrice";
            
            public const string Resource_Operations_CurrencyPriceValidation = "Operations_CurrencyPriceValidation";
            
            public const string Resource_Operations_CurrencyPriceWithPromotion = "Operations_CurrencyPriceWithPromotion";
            
            public const string Resource_Operations_CurrencyPriceWithVAT = "Operations_CurrencyPriceWithVAT";
            
            public const string Resource_Operations_CustomAttributes = "Operations_CustomAttributes";
            
            public const string Resource_Operations_CustomerBlockedForOrder = "Operations_CustomerBlockedForOrder";
            
            public const string Resource_Operations_CustomerBlockedForReturn = "Operations_CustomerBlockedForReturn";
            
            public const string Resource_Operations_CustomerBlockedForSale = "Operations_CustomerBlockedForSale";
            
            public const string Resource_Operations_CustomerExtendedBlockedForOrder = "Operations_CustomerExtendedBlockedForOrder";
            
            public const string Resource_Operations_CustomerExtendedBlockedForReturn = "Operations_CustomerExtendedBlockedForReturn";
            
            public const string Resource_Operations_CustomerExtendedBlockedForSale = "Operations_CustomerExtendedBlockedForSale";
            
            public const string Resource_Operations_CustomerStock = "Operations_CustomerStock";
            
            public const string Resource_Operations_Damaged = "Operations_Damaged";
            
            public const string Resource_Operations_DeliveredTotalValue = "Operations_DeliveredTotalValue";
            
            public const string Resource_Operations_DeliveredWeight = "Operations_DeliveredWeight";
            
            public const string Resource_Operations_DeliveryDate = "Operations_DeliveryDate";
            
            public const string Resource_Operations_DepotStock = "Operations_DepotStock";
            
            public const string Resource_Operations_DerogationReason = "Operations_DerogationReason";
            
            public const string Resource_Operations_DerogationRequestInPending = "Operations_DerogationRequestInPending";
            
            public const string Resource_Operations_DerogationSendConfirmation = "Operations_DerogationSendConfirmation";
            
            public const string Resource_Operations_DerogationStatus = "Operations_DerogationStatus";
            
            public const string Resource_Operations_Details = "Operations_Details";
            
            public const string Resource_Operations_DiscountDerogationConfirmation = "Operations_DiscountDerogationConfirmation";
            
            public const string Resource_Operations_DiscountedCurrencyPrice = "Operations_DiscountedCurrencyPrice";
            
            public const string Resource_Operations_DiscountedCurrencyPriceValidation = "Operations_DiscountedCurrencyPriceValidation";
            
            public const string Resource_Operations_DiscountedPrice = "Operations_DiscountedPrice";
            
            public const string Resource_Operations_DiscountedPriceValidationError = "Operations_DiscountedPriceValidationError";
            
            public const string Resource_Operations_DiscountedPriceValidationWarning = "Operations_DiscountedPriceValidationWarning";
            
            public const string Resource_Operations_DiscountedPriceWithVAT = "Operations_DiscountedPriceWithVAT";
            
            public const string Resource_Operations_DiscountPercent = "Operations_DiscountPercent";
            
            public const string Resource_Operations_Distributor = "Operations_Distributor";
            
            public const string Resource_Operations_DistributorDepot = "Operations_DistributorDepot";
            
            public const string Resource_Operations_ExclusivePromotionWarning = "Operations_ExclusivePromotionWarning";
            
            public const string Resource_Operations_Finished = "Operations_Finished";
            
            public const string Resource_Operations_GeneratingOrder = "Operations_GeneratingOrder";
            
            public const string Resource_Operations_GeneratingSale = "Operations_GeneratingSale";
            
            public const string Resource_Operations_GlobalDiscounts = "Operations_GlobalDiscounts";
            
            public const string Resource_Operations_Header = "Operations_Header";
            
            public const string Resource_Operations_LineDiscounts = "Operations_LineDiscounts";
            
            public const string Resource_Operations_LineNo = "Operations_LineNo";
            
            public const string Resource_Operations_Links = "Operations_Links";
            
            public const string Resource_Operations_MainComment = "Operations_MainComment";
            
            public const string Resource_Operations_MainOrder = "Operations_MainOrder";
            
            public const string Resource_Operations_MainOrderMaxDiscountExceeded = "Operations_MainOrderMaxDiscountExceeded";
            
            public const string Resource_Operations_MainOrderMinValueRestriction = "Operations_MainOrderMinValueRestriction";
            
            public const string Resource_Operations_MainQuantity = "Operations_MainQuantity";
            
            public const string Resource_Operations_ManagementUnit = "Operations_ManagementUnit";
            
            public const string Resource_Operations_MinPrice = "Operations_MinPrice";
            
            public const string Resource_Operations_MinPriceWithVAT = "Operations_MinPriceWithVAT";
            
            public const string Resource_Operations_MinQuantityStockValidation = "Operations_MinQuantityStockValidation";
            
            public const string Resource_Operations_MinQuantityValidation = "Operations_MinQuantityValidation";
            
            public const string Resource_Operations_MinValueForDiscountsMainOrderRestriction = "Operations_MinValueForDiscountsMainOrderRestriction";
            
            public const string Resource_Operations_MinValueForDiscountsRetailOrderRestriction = "Operations_MinValueForDiscountsRetailOrderRestriction";
            
            public const string Resource_Operations_MinValueForDiscountsSaleRestriction = "Operations_MinValueForDiscountsSaleRestriction";
            
            public const string Resource_Operations_MissingExchangeRate = "Operations_MissingExchangeRate";
            
            public const string Resource_Operations_ModifyPendingOrder = "Operations_ModifyPendingOrder";
            
            public const string Resource_Operations_ModifyPendingOrders = "Operations_ModifyPendingOrders";
            
            public const string Resource_Operations_ModifyPendingReturn = "Operations_ModifyPendingReturn";
            
            public const string Resource_Operations_ModifyPendingReturns = "Operations_ModifyPendingReturns";
            
            public const string Resource_Operations_ModifyPendingSale = "Operations_ModifyPendingSale";
            
            public const string Resource_Operations_ModifyPendingSales = "Operations_ModifyPendingSales";
            
            public const string Resource_Operations_NewOrder = "Operations_NewOrder";
            
            public const string Resource_Operations_NewReceipt = "Operations_NewReceipt";
            
            public const string Resource_Operations_NewReturn = "Operations_NewReturn";
            
            public const string Resource_Operations_NewSale = "Operations_NewSale";
            
            public const string Resource_Operations_NoBankAvailable = "Operations_NoBankAvailable";
            
            public const string Resource_Operations_NoDepotAvailable = "Operations_NoDepotAvailable";
            
            public const string Resource_Operations_NoDistributorDepotAvailable = "Operations_NoDistributorDepotAvailable";
            
            public const string Resource_Operations_NoOrderToPreview = "Operations_NoOrderToPreview";
            
            public const string Resource_Operations_NoPaymentModeAvailable = "Operations_NoPaymentModeAvailable";
            
            public const string Resource_Operations_NoPaymentTypeAvailable = "Operations_NoPaymentTypeAvailable";
            
            public const string Resource_Operations_NoProductFound = "Operations_NoProductFound";
            
            public const string Resource_Operations_NoReturnToPreview = "Operations_NoReturnToPreview";
            
            public const string Resource_Operations_NoSaleToPreview = "Operations_NoSaleToPreview";
            
            public const string Resource_Operations_Operator = "Operations_Operator";
            
            public const string Resource_Operations_OrderDate = "Operations_OrderDate";
            
            public const string Resource_Operations_OrderDerogation = "Operations_OrderDerogation";
            
            public const string Resource_Operations_OrderDerogationQuestion = "Operations_OrderDerogationQuestion";
            
            public const string Resource_Operations_Ordered = "Operations_Ordered";
            
            public const string Resource_Operations_OrderInFullLockQuestion = "Operations_OrderInFullLockQuestion";
            
            public const string Resource_Operations_OrderPreview = "Operations_OrderPreview";
            
            public const string Resource_Operations_OrderProposal = "Operations_OrderProposal";
            
            public const string Resource_Operations_OrderProposalConfirmation1 = "Operations_OrderProposalConfirmation1";
            
            public const string Resource_Operations_OrderProposalConfirmation2 = "Operations_OrderProposalConfirmation2";
            
            public const string Resource_Operations_OrderProposalConfirmationX = "Operations_OrderProposalConfirmationX";
            
            public const string Resource_Operations_OrderProposalReplaceConfirmation = "Operations_OrderProposalReplaceConfirmation";
            
            public const string Resource_Operations_OrderProposalType_AverageSales = "Operations_OrderProposalType_AverageSales";
            
            public const string Resource_Operations_OrderProposalType_LastOrder = "Operations_OrderProposalType_LastOrder";
            
            public const string Resource_Operations_OrderProposalType_LastWeekOrder = "Operations_OrderProposalType_LastWeekOrder";
            
            public const string Resource_Operations_OrderProposalType_ProductCounter = "Operations_OrderProposalType_ProductCounter";
            
            public const string Resource_Operations_OrderProposalUnavailable = "Operations_OrderProposalUnavailable";
            
            public const string Resource_Operations_OrderWithoutDetails = "Operations_OrderWithoutDetails";
            
            public const string Resource_Operations_PaymentTerm = "Operations_PaymentTerm";
            
            public const string Resource_Operations_PaymentTermDerogationConfirmation = "Operations_PaymentTermDerogationConfirmation";
            
            public const string Resource_Operations_PaymentTermDerogationNotNeeded = "Operations_PaymentTermDerogationNotNeeded";
            
            public const string Resource_Operations_PendingStockNotesConfirmation = "Operations_PendingStockNotesConfirmation";
            
            public const string Resource_Operations_PriceInfo = "Operations_PriceInfo";
            
            public const string Resource_Operations_ProductDetails = "Operations_ProductDetails";
            
            public const string Resource_Operations_ProductHistory = "Operations_ProductHistory";
            
            public const string Resource_Operations_ProductPriceValidationError = "Operations_ProductPriceValidationError";
            
            public const string Resource_Operations_ProductPriceValidationWarning = "Operations_ProductPriceValidationWarning";
            
            public const string Resource_Operations_PromotionQuantityValidation = "Operations_PromotionQuantityValidation";
            
            public const string Resource_Operations_Quantity = "Operations_Quantity";
            
            public const string Resource_Operations_QuantityStockValidation = "Operations_QuantityStockValidation";
            
            public const string Resource_Operations_RealSalesUnavailable = "Operations_RealSalesUnavailable";
            
            public const string Resource_Operations_RebateQuantity = "Operations_RebateQuantity";
            
            public const string Resource_Operations_RetailComment = "Operations_RetailComment";
            
            public const string Resource_Operations_RetailOrder = "Operations_RetailOrder";
            
            public const string Resource_Operations_RetailOrderMaxDiscountExceeded = "Operations_RetailOrderMaxDiscountExceeded";
            
            public const string Resource_Operations_RetailOrderMinValueRestriction = "Operations_RetailOrderMinValueRestriction";
            
            public const string Resource_Operations_RetailQuantity = "Operations_RetailQuantity";
            
            public const string Resource_Operations_ReturnMaxDiscountExceeded = "Operations_ReturnMaxDiscountExceeded";
            
            public const string Resource_Operations_ReturnPreview = "Operations_ReturnPreview";
            
            public const string Resource_Operations_ReturnType = "Operations_ReturnType";
            
            public const string Resource_Operations_ReturnWithoutDetails = "Operations_ReturnWithoutDetails";
            
            public const string Resource_Operations_SaleMaxDiscountExceeded = "Operations_SaleMaxDiscountExceeded";
            
            public const string Resource_Operations_SaleMinValueRestriction = "Operations_SaleMinValueRestriction";
            
            public const string Resource_Operations_SalePreview = "Operations_SalePreview";
            
            public const string Resource_Operations_SaleProposal = "Operations_SaleProposal";
            
            public const string Resource_Operations_SaleProposalConfirmation = "Operations_SaleProposalConfirmation";
            
            public const string Resource_Operations_SaleProposalConfirmation2 = "Operations_SaleProposalConfirmation2";
            
            public const string Resource_Operations_SaleProposalConfirmation3 = "Operations_SaleProposalConfirmation3";
            
            public const string Resource_Operations_SaleProposalReplaceConfirmation = "Operations_SaleProposalReplaceConfirmation";
            
            public const string Resource_Operations_SaleProposalType_AverageSales = "Operations_SaleProposalType_AverageSales";
            
            public const string Resource_Operations_SaleProposalType_LastSale = "Operations_SaleProposalType_LastSale";
            
            public const string Resource_Operations_SaleProposalType_LastWeekSale = "Operations_SaleProposalType_LastWeekSale";
            
            public const string Resource_Operations_SaleProposalType_ProductCounter = "Operations_SaleProposalType_ProductCounter";
            
            public const string Resource_Operations_SaleProposalUnavailable = "Operations_SaleProposalUnavailable";
            
            public const string Resource_Operations_SalesPotentialUnavailable = "Operations_SalesPotentialUnavailable";
            
            public const string Resource_Operations_SaleType = "Operations_SaleType";
            
            public const string Resource_Operations_SaleWithoutDetails = "Operations_SaleWithoutDetails";
            
            public const string Resource_Operations_SeeNextLine = "Operations_SeeNextLine";
            
            public const string Resource_Operations_UndeliveredProposal = "Operations_UndeliveredProposal";
            
            public const string Resource_Operations_UndeliveredProposalReplaceConfirmation = "Operations_UndeliveredProposalReplaceConfirmation";
            
            public const string Resource_Operations_UndeliveredProposalUnavailable = "Operations_UndeliveredProposalUnavailable";
            
            public const string Resource_Operations_Unfinished = "Operations_Unfinished";
            
            public const string Resource_Operations_UpdatedQuantitiesForConversion = "Operations_UpdatedQuantitiesForConversion";
            
            public const string Resource_Operations_VanStock = "Operations_VanStock";
            
            public const string Resource_Orders_CannotDeleteFirstOrder = "Orders_CannotDeleteFirstOrder";
            
            public const string Resource_Orders_CannotFinalizeUnknownOrder = "Orders_CannotFinalizeUnknownOrder";
            
            public const string Resource_Orders_CannotModifyUnknownOrder = "Orders_CannotModifyUnknownOrder";
            
            public const string Resource_Orders_CheckingDerogation = "Orders_CheckingDerogation";
            
            public const string Resource_Orders_ConfirmDeleteOrder = "Orders_ConfirmDeleteOrder";
            
            public const string Resource_Orders_DeliveredInfo = "Orders_DeliveredInfo";
            
            public const string Resource_Orders_DerogationRequests = "Orders_DerogationRequests";
            
            public const string Resource_Orders_OnlineStockError = "Orders_OnlineStockError";
            
            public const string Resource_Orders_OnlineStockNoChanges = "Orders_OnlineStockNoChanges";
            
            public const string Resource_Orders_OnlineStockProductChanges = "Orders_OnlineStockProductChanges";
            
            public const string Resource_Orders_OnlineStockTimout = "Orders_OnlineStockTimout";
            
            public const string Resource_Orders_OnlineStockUpdating = "Orders_OnlineStockUpdating";
            
            public const string Resource_Orders_OrderMaxQuantityExceeded = "Orders_OrderMaxQuantityExceeded";
            
            public const string Resource_Orders_OrderMaxWeightExceeded = "Orders_OrderMaxWeightExceeded";
            
            public const string Resource_Orders_OrderMinDeliveryDate = "Orders_OrderMinDeliveryDate";
            
            public const string Resource_Orders_UnconfirmedOrders = "Orders_UnconfirmedOrders";
            
            public const string Resource_Orders_UnconfirmedOrdersQuestion = "Orders_UnconfirmedOrdersQuestion";
            
            public const string Resource_Orders_ViewDerogation = "Orders_ViewDerogation";
            
            public const string Resource_PackagingsView_Title = "PackagingsView_Title";
            
            public const string Resource_PasswordView_Title = "PasswordView_Title";
            
            public const string Resource_PictureInfoCategory_Comment = "PictureInfoCategory_Comment";
            
            public const string Resource_PictureInfoCategory_Tags = "PictureInfoCategory_Tags";
            
            public const string Resource_Pictures_DeletePictureConfirmation = "Pictures_DeletePictureConfirmation";
            
            public const string Resource_Pictures_DownloadingImage = "Pictures_DownloadingImage";
            
            public const string Resource_Pictures_EnterPictureComment = "Pictures_EnterPictureComment";
            
            public const string Resource_Pictures_MinimumMandatoryPictures = "Pictures_MinimumMandatoryPictures";
            
            public const string Resource_Pictures_PictureInfo = "Pictures_PictureInfo";
            
            public const string Resource_Pictures_PictureInfoTitle = "Pictures_PictureInfoTitle";
            
            public const string Resource_Pictures_PictureInPending = "Pictures_PictureInPending";
            
            public const string Resource_Pictures_PictureSynchronized = "Pictures_PictureSynchronized";
            
            public const string Resource_Pictures_PictureUnavailable = "Pictures_PictureUnavailable";
            
            public const string Resource_Pictures_RetakePicture = "Pictures_RetakePicture";
            
            public const string Resource_Pictures_TotalTaken = "Pictures_TotalTaken";
            
            public const string Resource_Pictures_UploadPicture = "Pictures_UploadPicture";
            
            public const string Resource_Prices_ExchangeRates = "Prices_ExchangeRates";
            
            public const string Resource_Prices_MissingTodayExchangeRates = "Prices_MissingTodayExchangeRates";
            
            public const string Resource_Printing_BluetoothUnavailable = "Printing_BluetoothUnavailable";
            
            public const string Resource_Printing_ChooseBluetoothPrinter = "Printing_ChooseBluetoothPrinter";
            
            public const string Resource_Printing_ConfigurationCaption = "Printing_ConfigurationCaption";
            
            public const string Resource_Printing_ConsumedDocumentSeries = "Printing_ConsumedDocumentSeries";
            
            public const string Resource_Printing_Contact = "Printing_Contact";
            
            public const string Resource_Printing_ContinuePrinting = "Printing_ContinuePrinting";
            
            public const string Resource_Printing_CopiesNumber = "Printing_CopiesNumber";
            
            public const string Resource_Printing_Delegate = "Printing_Delegate";
            
            public const string Resource_Printing_DocumentsCaption = "Printing_DocumentsCaption";
            
            public const string Resource_Printing_EmptyTemplateSelection = "Printing_EmptyTemplateSelection";
            
            public const string Resource_Printing_ICIssuedBy = "Printing_ICIssuedBy";
            
            public const string Resource_Printing_ICNumber = "Printing_ICNumber";
            
            public const string Resource_Printing_ICSerial = "Printing_ICSerial";
            
            public const string Resource_Printing_InvalidPrintMode = "Printing_InvalidPrintMode";
            
            public const string Resource_Printing_MissingBluetoothAddress = "Printing_MissingBluetoothAddress";
            
            public const string Resource_Printing_PersonalCode = "Printing_PersonalCode";
            
            public const string Resource_Printing_PrintAll = "Printing_PrintAll";
            
            public const string Resource_Printing_PrintFinished = "Printing_PrintFinished";
            
            public const string Resource_Printing_Printing = "Printing_Printing";
            
            public const string Resource_Printing_PrintLayout = "Printing_PrintLayout";
            
            public const string Resource_Printing_PrintTemplate = "Printing_PrintTemplate";
            
            public const string Resource_Printing_RegistrationNo = "Printing_RegistrationNo";
            
            public const string Resource_Printing_Shipping = "Printing_Shipping";
            
            public const string Resource_Printing_UnavailableDocumentSeries = "Printing_UnavailableDocumentSeries";
            
            public const string Resource_Printing_Vehicle = "Printing_Vehicle";
            
            public const string Resource_Product_DetailsShortName = "Product_DetailsShortName";
            
            public const string Resource_Product_DetailsTitle = "Product_DetailsTitle";
            
            public const string Resource_Product_Series = "Product_Series";
            
            public const string Resource_ProductBarcodes_ConfirmDeleteAllSeries = "ProductBarcodes_ConfirmDeleteAllSeries";
            
            public const string Resource_ProductBarcodes_ScanningFailed = "ProductBarcodes_ScanningFailed";
            
            public const string Resource_ProductBatches_Caption = "ProductBatches_Caption";
            
            public const string Resource_ProductBatches_DeleteConfirmation = "ProductBatches_DeleteConfirmation";
            
            public const string Resource_ProductHistoryView_Title = "ProductHistoryView_Title";
            
            public const string Resource_ProductInfo_FillInfoTitle = "ProductInfo_FillInfoTitle";
            
            public const string Resource_ProductInfo_MandatoryNotCompleted = "ProductInfo_MandatoryNotCompleted";
            
            public const string Resource_ProductInfo_ResultsTitle = "ProductInfo_ResultsTitle";
            
            public const string Resource_ProductInfo_SearchByCustomerAndInfo = "ProductInfo_SearchByCustomerAndInfo";
            
            public const string Resource_ProductInfo_SearchByInfo = "ProductInfo_SearchByInfo";
            
            public const string Resource_ProductInfo_TabInformation = "ProductInfo_TabInformation";
            
            public const string Resource_Products_FiltersTitle = "Products_FiltersTitle";
            
            public const string Resource_Products_SearchByBarcode = "Products_SearchByBarcode";
            
            public const string Resource_Products_SearchByNameOrCode = "Products_SearchByNameOrCode";
            
            public const string Resource_Products_Vandable = "Products_Vandable";
            
            public const string Resource_ProductSeries_ConfirmDeleteSeries = "ProductSeries_ConfirmDeleteSeries";
            
            public const string Resource_ProductSeries_IncompleteSeries = "ProductSeries_IncompleteSeries";
            
            public const string Resource_ProductSeries_SeriesAlreadyExists = "ProductSeries_SeriesAlreadyExists";
            
            public const string Resource_ProductSeries_SeriesCompleted = "ProductSeries_SeriesCompleted";
            
            public const string Resource_ProductSeries_SeriesInvalid = "ProductSeries_SeriesInvalid";
            
            public const string Resource_ProductSeries_SeriesMinLengthWarning = "ProductSeries_SeriesMinLengthWarning";
            
            public const string Resource_Promotions_ApplicableBonusMessage = "Promotions_ApplicableBonusMessage";
            
            public const string Resource_Promotions_Available = "Promotions_Available";
            
            public const string Resource_Promotions_BonusValidated = "Promotions_BonusValidated";
            
            public const string Resource_Promotions_CannotEditBonus = "Promotions_CannotEditBonus";
            
            public const string Resource_Promotions_CannotEditCounter = "Promotions_CannotEditCounter";
            
            public const string Resource_Promotions_ConditionMandatoryProduct = "Promotions_ConditionMandatoryProduct";
            
            public const string Resource_Promotions_ConditionNotValid = "Promotions_ConditionNotValid";
            
            public const string Resource_Promotions_ConditionValidated = "Promotions_ConditionValidated";
            
            public const string Resource_Promotions_CounterMinQuantityWarning = "Promotions_CounterMinQuantityWarning";
            
            public const string Resource_Promotions_CounterStockWarning = "Promotions_CounterStockWarning";
            
            public const string Resource_Promotions_CurrentQuantity = "Promotions_CurrentQuantity";
            
            public const string Resource_Promotions_CurrentValue = "Promotions_CurrentValue";
            
            public const string Resource_Promotions_DeleteProductsConfirmation = "Promotions_DeleteProductsConfirmation";
            
            public const string Resource_Promotions_EditBonus = "Promotions_EditBonus";
            
            public const string Resource_Promotions_EditCondition = "Promotions_EditCondition";
            
            public const string Resource_Promotions_Granted = "Promotions_Granted";
            
            public const string Resource_Promotions_InvalidExtraCondition = "Promotions_InvalidExtraCondition";
            
            public const string Resource_Promotions_InvalidPromotionBonusGroup = "Promotions_InvalidPromotionBonusGroup";
            
            public const string Resource_Promotions_InvalidQuantityBonus = "Promotions_InvalidQuantityBonus";
            
            public const string Resource_Promotions_InvalidQuantityCondition = "Promotions_InvalidQuantityCondition";
            
            public const string Resource_Promotions_InvalidValueCondition = "Promotions_InvalidValueCondition";
            
            public const string Resource_Promotions_NotApplicableByBonus = "Promotions_NotApplicableByBonus";
            
            public const string Resource_Promotions_NotApplicableByCondition = "Promotions_NotApplicableByCondition";
            
            public const string Resource_Promotions_NotApplicableByExtraCondition = "Promotions_NotApplicableByExtraCondition";
            
            public const string Resource_Promotions_NotApplicableByStock = "Promotions_NotApplicableByStock";
            
            public const string Resource_Promotions_Pending = "Promotions_Pending";
            
            public const string Resource_Promotions_PercentBonus = "Promotions_PercentBonus";
            
            public const string Resource_Promotions_ProductSetDescription = "Promotions_ProductSetDescription";
            
            public const string Resource_Promotions_QuantityBonus = "Promotions_QuantityBonus";
            
            public const string Resource_Promotions_QuantityCondition = "Promotions_QuantityCondition";
            
            public const string Resource_Promotions_QuantityRestriction = "Promotions_QuantityRestriction";
            
            public const string Resource_Promotions_ResetCounter = "Promotions_ResetCounter";
            
            public const string Resource_Promotions_SearchByNameOrCode = "Promotions_SearchByNameOrCode";
            
            public const string Resource_Promotions_StockExceeded = "Promotions_StockExceeded";
            
            public const string Resource_Promotions_TotalCounter = "Promotions_TotalCounter";
            
            public const string Resource_Promotions_TotalCounter0 = "Promotions_TotalCounter0";
            
            public const string Resource_Promotions_TotalCounter1 = "Promotions_TotalCounter1";
            
            public const string Resource_Promotions_ValueBonus = "Promotions_ValueBonus";
            
            public const string Resource_Promotions_ValueCondition = "Promotions_ValueCondition";
            
            public const string Resource_Questionnaires_CannotTakePhotoBeforeResponses = "Questionnaires_CannotTakePhotoBeforeResponses";
            
            public const string Resource_Questionnaires_CaptionFill = "Questionnaires_CaptionFill";
            
            public const string Resource_Questionnaires_ConfirmDelete = "Questionnaires_ConfirmDelete";
            
            public const string Resource_Questionnaires_DeleteGroupConfirmation = "Questionnaires_DeleteGroupConfirmation";
            
            public const string Resource_Questionnaires_DeleteQuestionConfirmation = "Questionnaires_DeleteQuestionConfirmation";
            
            public const string Resource_Questionnaires_InvalidIRJsonResult = "Questionnaires_InvalidIRJsonResult";
            
            public const string Resource_Questionnaires_InvalidQuestionResponse = "Questionnaires_InvalidQuestionResponse";
            
            public const string Resource_Questionnaires_MandatoryGroupWarning = "Questionnaires_MandatoryGroupWarning";
            
            public const string Resource_Questionnaires_MandatoryWarning = "Questionnaires_MandatoryWarning";
            
            public const string Resource_Questionnaires_NoDeleteGroupWithIRRespones = "Questionnaires_NoDeleteGroupWithIRRespones";
            
            public const string Resource_Questionnaires_NoDeleteGroupWithPhoto = "Questionnaires_NoDeleteGroupWithPhoto";
            
            public const string Resource_Questionnaires_NoDeleteLastGroupQuestions = "Questionnaires_NoDeleteLastGroupQuestions";
            
            public const string Resource_Questionnaires_NoDeleteLastQuestionAnswer = "Questionnaires_NoDeleteLastQuestionAnswer";
            
            public const string Resource_Questionnaires_NoDeleteLastQuestionWithTakenPhotoGroup = "Questionnaires_NoDeleteLastQuestionWithTakenPhotoGroup";
            
            public const string Resource_Questionnaires_NoDeleteQuestionWithIRResponse = "Questionnaires_NoDeleteQuestionWithIRResponse";
            
            public const string Resource_Questionnaires_RequireAllGroupTakePhoto = "Questionnaires_RequireAllGroupTakePhoto";
            
            public const string Resource_Questionnaires_SearchByQuestionnaire = "Questionnaires_SearchByQuestionnaire";
            
            public const string Resource_Questionnaires_SearchByQuestionnaireAndCustomer = "Questionnaires_SearchByQuestionnaireAndCustomer";
            
            public const string Resource_Questionnaires_TabCoaching = "Questionnaires_TabCoaching";
            
            public const string Resource_Questionnaires_TabControl = "Questionnaires_TabControl";
            
            public const string Resource_Questionnaires_TabMonitoring = "Questionnaires_TabMonitoring";
            
            public const string Resource_Reasons_Caption = "Reasons_Caption";
            
            public const string Resource_Reasons_CaptionOrder = "Reasons_CaptionOrder";
            
            public const string Resource_Reasons_CaptionSale = "Reasons_CaptionSale";
            
            public const string Resource_Reasons_MandatorySelection = "Reasons_MandatorySelection";
            
            public const string Resource_Reasons_SelectOrderMissingReason = "Reasons_SelectOrderMissingReason";
            
            public const string Resource_Reasons_SelectOrderSaleMissingReason = "Reasons_SelectOrderSaleMissingReason";
            
            public const string Resource_Reasons_SelectSaleMissingReason = "Reasons_SelectSaleMissingReason";
            
            public const string Resource_Receipt_AdvanceConfirmation = "Receipt_AdvanceConfirmation";
            
            public const string Resource_Receipt_CashValue = "Receipt_CashValue";
            
            public const string Resource_Receipt_ChooseSeriesActivate = "Receipt_ChooseSeriesActivate";
            
            public const string Resource_Receipt_Confirmation = "Receipt_Confirmation";
            
            public const string Resource_Receipt_DueDate = "Receipt_DueDate";
            
            public const string Resource_Receipt_ForAllOwnersCustomers = "Receipt_ForAllOwnersCustomers";
            
            public const string Resource_Receipt_IssueDate = "Receipt_IssueDate";
            
            public const string Resource_Receipt_MandatoryPaymentMode = "Receipt_MandatoryPaymentMode";
            
            public const string Resource_Receipt_MandatorySeries = "Receipt_MandatorySeries";
            
            public const string Resource_Receipt_NewReceipt = "Receipt_NewReceipt";
            
            public const string Resource_Receipt_NoSeriesAvailable = "Receipt_NoSeriesAvailable";
            
            public const string Resource_Receipt_ReceiptDetails = "Receipt_ReceiptDetails";
            
            public const string Resource_Receipt_SelectedUnpaidInvoices = "Receipt_SelectedUnpaidInvoices";
            
            public const string Resource_Receipt_SeriesMaxLengthExcedeed = "Receipt_SeriesMaxLengthExcedeed";
            
            public const string Resource_Receipt_Type = "Receipt_Type";
            
            public const string Resource_Receipt_UnconfirmedValue = "Receipt_UnconfirmedValue";
            
            public const string Resource_Receipt_UnpaidValue = "Receipt_UnpaidValue";
            
            public const string Resource_Receipt_ValueDifference = "Receipt_ValueDifference";
            
            public const string Resource_Receipts_CancelConfirmation = "Receipts_CancelConfirmation";
            
            public const string Resource_Receipts_CannotPrintDocumentType = "Receipts_CannotPrintDocumentType";
            
            public const string Resource_Receipts_CombinedPrintTemplateValidation = "Receipts_CombinedPrintTemplateValidation";
            
            public const string Resource_Receipts_ConfirmPrintReceipt = "Receipts_ConfirmPrintReceipt";
            
            public const string Resource_Receipts_ConfirmReprintReceipt = "Receipts_ConfirmReprintReceipt";
            
            public const string Resource_Receipts_CreditRestrictionsViolated = "Receipts_CreditRestrictionsViolated";
            
            public const string Resource_Receipts_EmptySelectionWarning = "Receipts_EmptySelectionWarning";
            
            public const string Resource_Receipts_ExcludeInvalidated = "Receipts_ExcludeInvalidated";
            
            public const string Resource_Receipts_IssueDays = "Receipts_IssueDays";
            
            public const string Resource_Receipts_NoPermissionForCancelPrintedReceipts = "Receipts_NoPermissionForCancelPrintedReceipts";
            
            public const string Resource_Receipts_NoPrintLayoutOnSeries = "Receipts_NoPrintLayoutOnSeries";
            
            public const string Resource_Receipts_OverdueDays = "Receipts_OverdueDays";
            
            public const string Resource_Receipts_PaidValue = "Receipts_PaidValue";
            
            public const string Resource_ReceiptValidation_AlreadyCashed = "ReceiptValidation_AlreadyCashed";
            
            public const string Resource_ReceiptValidation_IssueDateGreaterThenDueDate = "ReceiptValidation_IssueDateGreaterThenDueDate";
            
            public const string Resource_ReceiptValidation_IssueDateMandatory = "ReceiptValidation_IssueDateMandatory";
            
            public const string Resource_ReceiptValidation_MaximumCashAllowed = "ReceiptValidation_MaximumCashAllowed";
            
            public const string Resource_ReceiptValidation_MaximumCashValueReached = "ReceiptValidation_MaximumCashValueReached";
            
            public const string Resource_ReceiptValidation_SelectInvoices = "ReceiptValidation_SelectInvoices";
            
            public const string Resource_ReceiptValidation_ValueGreaterThan = "ReceiptValidation_ValueGreaterThan";
            
            public const string Resource_ReceiptValidation_ValueReached = "ReceiptValidation_ValueReached";
            
            public const string Resource_ResourcesGeolocation_IsNotAllowed = "ResourcesGeolocation_IsNotAllowed";
            
            public const string Resource_Sales_CannotFinalizeUnknownReturn = "Sales_CannotFinalizeUnknownReturn";
            
            public const string Resource_Sales_CannotFinalizeUnknownSale = "Sales_CannotFinalizeUnknownSale";
            
            public const string Resource_Sales_CannotModifyUnknownReturn = "Sales_CannotModifyUnknownReturn";
            
            public const string Resource_Sales_CannotModifyUnknownSale = "Sales_CannotModifyUnknownSale";
            
            public const string Resource_Sales_ConfirmCancelReturn = "Sales_ConfirmCancelReturn";
            
            public const string Resource_Sales_ConfirmCancelSale = "Sales_ConfirmCancelSale";
            
            public const string Resource_Sales_ConfirmDeleteReturn = "Sales_ConfirmDeleteReturn";
            
            public const string Resource_Sales_ConfirmDeleteSale = "Sales_ConfirmDeleteSale";
            
            public const string Resource_Sales_CreditRestrictionsCancelReturn = "Sales_CreditRestrictionsCancelReturn";
            
            public const string Resource_Sales_CreditRestrictionsDeleteReturn = "Sales_CreditRestrictionsDeleteReturn";
            
            public const string Resource_Sales_IncompleteReturn = "Sales_IncompleteReturn";
            
            public const string Resource_Sales_UnconfirmedReturns = "Sales_UnconfirmedReturns";
            
            public const string Resource_Sales_UnconfirmedReturnsWarning = "Sales_UnconfirmedReturnsWarning";
            
            public const string Resource_Sales_UnconfirmedSales = "Sales_UnconfirmedSales";
            
            public const string Resource_Sales_UnconfirmedSalesWarning = "Sales_UnconfirmedSalesWarning";
            
            public const string Resource_Security_MandatoryChangePassword = "Security_MandatoryChangePassword";
            
            public const string Resource_Settings_Bluetooth = "Settings_Bluetooth";
            
            public const string Resource_Settings_BluetoothDescription = "Settings_BluetoothDescription";
            
            public const string Resource_Settings_BluetoothIsOff = "Settings_BluetoothIsOff";
            
            public const string Resource_Settings_BluetoothIsOn = "Settings_BluetoothIsOn";
            
            public const string Resource_Settings_BluetoothSystemSettings = "Settings_BluetoothSystemSettings";
            
            public const string Resource_Settings_ChooseBluetoothTitle = "Settings_ChooseBluetoothTitle";
            
            public const string Resource_Settings_CustomersCategory = "Settings_CustomersCategory";
            
            public const string Resource_Settings_HideProductsWithoutStock = "Settings_HideProductsWithoutStock";
            
            public const string Resource_Settings_HideProductsWithoutStockDescription = "Settings_HideProductsWithoutStockDescription";
            
            public const string Resource_Settings_MobilePrinter = "Settings_MobilePrinter";
            
            public const string Resource_Settings_MobilePrinterDescription = "Settings_MobilePrinterDescription";
            
            public const string Resource_Settings_NoPrinterSelected = "Settings_NoPrinterSelected";
            
            public const string Resource_Settings_PrintCategory = "Settings_PrintCategory";
            
            public const string Resource_Settings_PrintTestPage = "Settings_PrintTestPage";
            
            public const string Resource_Settings_ProductsCategory = "Settings_ProductsCategory";
            
            public const string Resource_Settings_QuestionPrintTestPage = "Settings_QuestionPrintTestPage";
            
            public const string Resource_Settings_SearchCustomersByAddress = "Settings_SearchCustomersByAddress";
            
            public const string Resource_Settings_SearchCustomersByAddressDescription = "Settings_SearchCustomersByAddressDescription";
            
            public const string Resource_Settings_SynchronizationCategory = "Settings_SynchronizationCategory";
            
            public const string Resource_Settings_SyncProfileServerAddress = "Settings_SyncProfileServerAddress";
            
            public const string Resource_Settings_SyncProfileServerAddressDescription = "Settings_SyncProfileServerAddressDescription";
            
            public const string Resource_Settings_SyncProfileUser = "Settings_SyncProfileUser";
            
            public const string Resource_Settings_SyncProfileUserDescription = "Settings_SyncProfileUserDescription";
            
            public const string Resource_Settings_Title = "Settings_Title";
            
            public const string Resource_Settings_UseExitVisitConfirmation = "Settings_UseExitVisitConfirmation";
            
            public const string Resource_Settings_UseExitVisitConfirmationDescription = "Settings_UseExitVisitConfirmationDescription";
            
            public const string Resource_Settings_UseRecommendedProducts = "Settings_UseRecommendedProducts";
            
            public const string Resource_Settings_UseRecommendedProductsDescription = "Settings_UseRecommendedProductsDescription";
            
            public const string Resource_Settings_UseRFIDBarcodeScanner = "Settings_UseRFIDBarcodeScanner";
            
            public const string Resource_Settings_UseRFIDBarcodeScannerDescription = "Settings_UseRFIDBarcodeScannerDescription";
            
            public const string Resource_Settings_UseSyncOnline = "Settings_UseSyncOnline";
            
            public const string Resource_Settings_UseSyncOnlineDescription = "Settings_UseSyncOnlineDescription";
            
            public const string Resource_Signature_ContactSignature = "Signature_ContactSignature";
            
            public const string Resource_Signature_EmployeeSignature = "Signature_EmployeeSignature";
            
            public const string Resource_Signature_Signature = "Signature_Signature";
            
            public const string Resource_StockDocumentDetails_Title = "StockDocumentDetails_Title";
            
            public const string Resource_StockDocuments_ConfirmCancelStockDocument = "StockDocuments_ConfirmCancelStockDocument";
            
            public const string Resource_StockDocuments_ConfirmDeleteStockDocument = "StockDocuments_ConfirmDeleteStockDocument";
            
            public const string Resource_StockDocuments_ConfirmDeleteStockRequest = "StockDocuments_ConfirmDeleteStockRequest";
            
            public const string Resource_StockDocuments_ConfirmLoadAllStock = "StockDocuments_ConfirmLoadAllStock";
            
            public const string Resource_StockDocuments_ConfirmLoadStock = "StockDocuments_ConfirmLoadStock";
            
            public const string Resource_StockDocuments_ConfirmPrintStockDocument = "StockDocuments_ConfirmPrintStockDocument";
            
            public const string Resource_StockDocuments_ConfirmReprintStockDocument = "StockDocuments_ConfirmReprintStockDocument";
            
            public const string Resource_StockDocuments_EmptyEmployeeStock = "StockDocuments_EmptyEmployeeStock";
            
            public const string Resource_StockDocuments_ExpirationDate = "StockDocuments_ExpirationDate";
            
            public const string Resource_StockDocuments_FilterTitle = "StockDocuments_FilterTitle";
            
            public const string Resource_StockDocuments_InvalidDamaged = "StockDocuments_InvalidDamaged";
            
            public const string Resource_StockDocuments_InvalidQuantity = "StockDocuments_InvalidQuantity";
            
            public const string Resource_StockDocuments_Load = "StockDocuments_Load";
            
            public const string Resource_StockDocuments_LoadAll = "StockDocuments_LoadAll";
            
            public const string Resource_StockDocuments_Loaded = "StockDocuments_Loaded";
            
            public const string Resource_StockDocuments_Loading = "StockDocuments_Loading";
            
            public const string Resource_StockDocuments_MandatoryComment = "StockDocuments_MandatoryComment";
            
            public const string Resource_StockDocuments_NewStockAdjustment = "StockDocuments_NewStockAdjustment";
            
            public const string Resource_StockDocuments_NewStockRequest = "StockDocuments_NewStockRequest";
            
            public const string Resource_StockDocuments_NewStockUnload = "StockDocuments_NewStockUnload";
            
            public const string Resource_StockDocuments_PendingSalesTotalUnloadWarning = "StockDocuments_PendingSalesTotalUnloadWarning";
            
            public const string Resource_StockDocuments_PendingSalesWarning = "StockDocuments_PendingSalesWarning";
            
            public const string Resource_StockDocuments_PreviewRequest = "StockDocuments_PreviewRequest";
            
            public const string Resource_StockDocuments_StockAdjustmentWithoutDetails = "StockDocuments_StockAdjustmentWithoutDetails";
            
            public const string Resource_StockDocuments_StockNotes = "StockDocuments_StockNotes";
            
            public const string Resource_StockDocuments_StockRequestWithoutDetails = "StockDocuments_StockRequestWithoutDetails";
            
            public const string Resource_StockDocuments_UnloadingNoteWithoutDetails = "StockDocuments_UnloadingNoteWithoutDetails";
            
            public const string Resource_StockDocuments_UnloadType = "StockDocuments_UnloadType";
            
            public const string Resource_StockDocuments_Warning = "StockDocuments_Warning";
            
            public const string Resource_StockRequest_FilterAggregate = "StockRequest_FilterAggregate";
            
            public const string Resource_StockRequest_FilterPeriod = "StockRequest_FilterPeriod";
            
            public const string Resource_StockRequest_GenerateProposal = "StockRequest_GenerateProposal";
            
            public const string Resource_StockRequest_ProposalTitle = "StockRequest_ProposalTitle";
            
            public const string Resource_StockRequestDetails_Title = "StockRequestDetails_Title";
            
            public const string Resource_Surveys_FillSurveyViewTitle = "Surveys_FillSurveyViewTitle";
            
            public const string Resource_Surveys_GeneralSurvey = "Surveys_GeneralSurvey";
            
            public const string Resource_Surveys_PackagingSurvey = "Surveys_PackagingSurvey";
            
            public const string Resource_Surveys_PriceSurvey = "Surveys_PriceSurvey";
            
            public const string Resource_Surveys_StockSurvey = "Surveys_StockSurvey";
            
            public const string Resource_Surveys_TabProducts = "Surveys_TabProducts";
            
            public const string Resource_Surveys_TabQuestions = "Surveys_TabQuestions";
            
            public const string Resource_Synchronization_BackupNotFound = "Synchronization_BackupNotFound";
            
            public const string Resource_Synchronization_Caption = "Synchronization_Caption";
            
            public const string Resource_Synchronization_ConfirmDeleteDatabase = "Synchronization_ConfirmDeleteDatabase";
            
            public const string Resource_Synchronization_ConfirmDeleteDatabaseAndPictures = "Synchronization_ConfirmDeleteDatabaseAndPictures";
            
            public const string Resource_Synchronization_CorruptedDB = "Synchronization_CorruptedDB";
            
            public const string Resource_Synchronization_DatabaseDeletedMessage = "Synchronization_DatabaseDeletedMessage";
            
            public const string Resource_Synchronization_DeleteCurrentProfileConfirmation = "Synchronization_DeleteCurrentProfileConfirmation";
            
            public const string Resource_Synchronization_EditProfileCaption = "Synchronization_EditProfileCaption";
            
            public const string Resource_Synchronization_ErrorLogExported = "Synchronization_ErrorLogExported";
            
            public const string Resource_Synchronization_ErrorSendDB = "Synchronization_ErrorSendDB";
            
            public const string Resource_Synchronization_ErrorUrlNotReachable = "Synchronization_ErrorUrlNotReachable";
            
            public const string Resource_Synchronization_GetInfoConfirmation = "Synchronization_GetInfoConfirmation";
            
            public const string Resource_Synchronization_MandatoryServerName = "Synchronization_MandatoryServerName";
            
            public const string Resource_Synchronization_MandatoryServerUrl = "Synchronization_MandatoryServerUrl";
            
            public const string Resource_Synchronization_MandatoryUserName = "Synchronization_MandatoryUserName";
            
            public const string Resource_Synchronization_NeedSyncDataOnceDay = "Synchronization_NeedSyncDataOnceDay";
            
            public const string Resource_Synchronization_NeedSyncOrders = "Synchronization_NeedSyncOrders";
            
            public const string Resource_Synchronization_NeedSyncPhotosOnceDay = "Synchronization_NeedSyncPhotosOnceDay";
            
            public const string Resource_Synchronization_NeedSyncReceipts = "Synchronization_NeedSyncReceipts";
            
            public const string Resource_Synchronization_NeedSyncSales = "Synchronization_NeedSyncSales";
            
            public const string Resource_Synchronization_PrepareLocalDatabase = "Synchronization_PrepareLocalDatabase";
            
            public const string Resource_Synchronization_RestoreFailed = "Synchronization_RestoreFailed";
            
            public const string Resource_Synchronization_RestoreSuccess = "Synchronization_RestoreSuccess";
            
            public const string Resource_Synchronization_SendInfoConfirmation = "Synchronization_SendInfoConfirmation";
            
            public const string Resource_Synchronization_SyncFinishedSuccessfully = "Synchronization_SyncFinishedSuccessfully";
            
            public const string Resource_Synchronization_SyncUnsuccessfull = "Synchronization_SyncUnsuccessfull";
            
            public const string Resource_SynchronizationConfig_ComfirmUpdateSettings = "SynchronizationConfig_ComfirmUpdateSettings";
            
            public const string Resource_SynchronizationConfig_ErrorDeleteProfile = "SynchronizationConfig_ErrorDeleteProfile";
            
            public const string Resource_SynchronizationConfig_ErrorEditProfile = "SynchronizationConfig_ErrorEditProfile";
            
            public const string Resource_SynchronizationConfig_ErrorExistsDatabase = "SynchronizationConfig_ErrorExistsDatabase";
            
            public const string Resource_SynchronizationConfig_ErrorNewProfile = "SynchronizationConfig_ErrorNewProfile";
            
            public const string Resource_SynchronizationConfig_ErrorTooManyProfiles = "SynchronizationConfig_ErrorTooManyProfiles";
            
            public const string Resource_SynchronizationConfig_NotFoundSettings = "SynchronizationConfig_NotFoundSettings";
            
            public const string Resource_SynchronizationConfig_RecoveryProfile = "SynchronizationConfig_RecoveryProfile";
            
            public const string Resource_SynchronizationConfig_UpdatedSettings = "SynchronizationConfig_UpdatedSettings";
            
            public const string Resource_Targets_Achieved = "Targets_Achieved";
            
            public const string Resource_Targets_AchievedPercent = "Targets_AchievedPercent";
            
            public const string Resource_Targets_AllCustomers = "Targets_AllCustomers";
            
            public const string Resource_Targets_Chart = "Targets_Chart";
            
            public const string Resource_Targets_DailyAchieved = "Targets_DailyAchieved";
            
            public const string Resource_Targets_DailyAchievedPercent = "Targets_DailyAchievedPercent";
            
            public const string Resource_Targets_DailyTarget = "Targets_DailyTarget";
            
            public const string Resource_Targets_Details = "Targets_Details";
            
            public const string Resource_Targets_DetailsCaption = "Targets_DetailsCaption";
            
            public const string Resource_Targets_EndDate = "Targets_EndDate";
            
            public const string Resource_Targets_MissingSaleDays = "Targets_MissingSaleDays";
            
            public const string Resource_Targets_ProductsSold = "Targets_ProductsSold";
            
            public const string Resource_Targets_Remaining = "Targets_Remaining";
            
            public const string Resource_Targets_ShowAllExpressionCustomers = "Targets_ShowAllExpressionCustomers";
            
            public const string Resource_Targets_StartDate = "Targets_StartDate";
            
            public const string Resource_Targets_Target = "Targets_Target";
            
            public const string Resource_Targets_TargetPlural = "Targets_TargetPlural";
            
            public const string Resource_Targets_Top = "Targets_Top";
            
            public const string Resource_Totals_ExcludeInvalidated = "Totals_ExcludeInvalidated";
            
            public const string Resource_UnknownContext_DepotWithoutPrices = "UnknownContext_DepotWithoutPrices";
            
            public const string Resource_UnknownContext_InactiveBank = "UnknownContext_InactiveBank";
            
            public const string Resource_UnknownContext_InactiveDepot = "UnknownContext_InactiveDepot";
            
            public const string Resource_UnknownContext_InactivePaymentMode = "UnknownContext_InactivePaymentMode";
            
            public const string Resource_UnknownContext_MissingBankInfo = "UnknownContext_MissingBankInfo";
            
            public const string Resource_UnknownContext_MissingCustomerInfo = "UnknownContext_MissingCustomerInfo";
            
            public const string Resource_UnknownContext_MissingDepotInfo = "UnknownContext_MissingDepotInfo";
            
            public const string Resource_UnknownContext_MissingDiscountsInfo = "UnknownContext_MissingDiscountsInfo";
            
            public const string Resource_UnknownContext_MissingProductInfo = "UnknownContext_MissingProductInfo";
            
            public const string Resource_UnknownContext_MissingPromotionInfo = "UnknownContext_MissingPromotionInfo";
            
            public const string Resource_UnknownContext_UnassignedDepot = "UnknownContext_UnassignedDepot";
            
            public const string Resource_UnpaidDocument_Details = "UnpaidDocument_Details";
            
            public const string Resource_UnpaidDocuments_FilterTitle = "UnpaidDocuments_FilterTitle";
            
            public const string Resource_UnpaidInvoices_EmptySelectionWarning = "UnpaidInvoices_EmptySelectionWarning";
            
            public const string Resource_UnpaidInvoices_IncludePackagings = "UnpaidInvoices_IncludePackagings";
            
            public const string Resource_UnpaidInvoices_PackagingsUnpaidValue = "UnpaidInvoices_PackagingsUnpaidValue";
            
            public const string Resource_UnpaidInvoices_PackagingValue = "UnpaidInvoices_PackagingValue";
            
            public const string Resource_UnpaidInvoices_ProduceUnpaidValue = "UnpaidInvoices_ProduceUnpaidValue";
            
            public const string Resource_UnpaidInvoices_ProduceValue = "UnpaidInvoices_ProduceValue";
            
            public const string Resource_UnpaidInvoices_Route = "UnpaidInvoices_Route";
            
            public const string Resource_UnpaidInvoices_ShowOnlyOverdueInvoices = "UnpaidInvoices_ShowOnlyOverdueInvoices";
            
            public const string Resource_UnpaidInvoices_TotalCashValue = "UnpaidInvoices_TotalCashValue";
            
            public const string Resource_UnpaidInvoices_TotalUnconfirmedValue = "UnpaidInvoices_TotalUnconfirmedValue";
            
            public const string Resource_UnpaidInvoices_TotalUnpaidValue = "UnpaidInvoices_TotalUnpaidValue";
            
            public const string Resource_ValidationMessages_GreaterThanRelation = "ValidationMessages_GreaterThanRelation";
            
            public const string Resource_ValidationMessages_InvalidArgumentValue = "ValidationMessages_InvalidArgumentValue";
            
            public const string Resource_ValidationMessages_InvalidPropertyLength = "ValidationMessages_InvalidPropertyLength";
            
            public const string Resource_ValidationMessages_InvalidUrl = "ValidationMessages_InvalidUrl";
            
            public const string Resource_ValidationMessages_LessThanRelation = "ValidationMessages_LessThanRelation";
            
            public const string Resource_ValidationMessages_MandatoryField = "ValidationMessages_MandatoryField";
            
            public const string Resource_ValidationMessages_NullOrEmptyString = "ValidationMessages_NullOrEmptyString";
            
            public const string Resource_ValidationMessages_RangeRelation = "ValidationMessages_RangeRelation";
            
            public const string Resource_Visit_MandatoryNote = "Visit_MandatoryNote";
            
            public const string Resource_VisitDays_AtLeastOneDaySelection = "VisitDays_AtLeastOneDaySelection";
            
            public const string Resource_VisitDays_MoreDaysSelection = "VisitDays_MoreDaysSelection";
            
            public const string Resource_VisitDays_NoDaySelection = "VisitDays_NoDaySelection";
            
            public const string Resource_VisitDays_OneDaySelection = "VisitDays_OneDaySelection";
        }
    }
}
