#pragma warning disable 1591

namespace Fenrovo.Taltedex.Presenters
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
    internal class Resource {
        
        static Resource() {
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
        }
        
        public Resource() {
        }
        
        public class Attribute {
            
            static Attribute() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Attribute() {
            }
        }
        
        public class String {
            
            public static int AboutView_Copyright = 2130837855;
            
            public static int AboutView_Disclaimer = 2130837856;
            
            public static int AboutView_Title = 2130837857;
            
            public static int Activities_AgendaCaption = 2130838048;
            
            public static int Activities_AgendaCompletedBy = 2130838049;
            
            public static int Activities_CreateOtherActivity = 2130838066;
            
            public static int Activities_CurrentAgenda = 2130838050;
            
            public static int Activities_DeleteActivityConfirmation = 2130838075;
            
            public static int Activities_HistoryAgenda = 2130838051;
            
            public static int Activities_InvalidNextVisitDate = 2130837858;
            
            public static int Activities_MandatoryAnswer = 2130838076;
            
            public static int Activities_NewActivity = 2130838067;
            
            public static int Activities_NextVisitCaption = 2130837859;
            
            public static int Activities_Other = 2130838673;
            
            public static int Activities_OtherActivities = 2130838063;
            
            public static int Activities_SelectActivityType = 2130838068;
            
            public static int Activities_TravelTime = 2130838674;
            
            public static int ActivityService_InvalidCurrentTime = 2130837526;
            
            public static int ActivityService_MidnightCurrentTime = 2130837527;
            
            public static int ActivityService_MissingPicturesWarning = 2130837784;
            
            public static int AgendaCategory_Current = 2130838052;
            
            public static int AgendaCategory_History = 2130838053;
            
            public static int AggregateFunction_Avg = 2130837694;
            
            public static int AggregateFunction_Max = 2130837695;
            
            public static int AggregateFunction_Min = 2130837696;
            
            public static int AggregateFunction_None = 2130837697;
            
            public static int AggregateFunction_Sum = 2130837698;
            
            public static int ApplicationName = 2130837505;
            
            public static int AssetRequestType_DecorationInstall = 2130837795;
            
            public static int AssetRequestType_FridgeInstall = 2130837796;
            
            public static int AssetRequestType_Relocation = 2130837797;
            
            public static int AssetRequestType_Service = 2130837798;
            
            public static int AssetRequestType_Uninstall = 2130837799;
            
            public static int Assets_AllowedProducts = 2130838787;
            
            public static int Assets_AlreadyUnderProcessing = 2130838884;
            
            public static int Assets_AssetDetails = 2130838774;
            
            public static int Assets_AssetInstallRequest = 2130838756;
            
            public static int Assets_AssetSurvey = 2130838796;
            
            public static int Assets_AssetSurveyPlural = 2130838798;
            
            public static int Assets_Available = 2130838875;
            
            public static int Assets_Brand = 2130838786;
            
            public static int Assets_Capacity = 2130838771;
            
            public static int Assets_Category = 2130838772;
            
            public static int Assets_ChangeWarehouse = 2130838903;
            
            public static int Assets_Choose = 2130838876;
            
            public static int Assets_Condition = 2130838755;
            
            public static int Assets_ConfirmDeleteInventory = 2130838788;
            
            public static int Assets_ConfirmDeleteRequest = 2130838769;
            
            public static int Assets_ConfirmDeleteSurvey = 2130838797;
            
            public static int Assets_ConformContract = 2130838795;
            
            public static int Assets_CouldNotReleasePrevious = 2130838877;
            
            public static int Assets_CouldNotReserveSelected = 2130838878;
            
            public static int Assets_CouldNotUpdateSelected = 2130838904;
            
            public static int Assets_CouldNotVerifyAvailability = 2130838885;
            
            public static int Assets_Decoration = 2130838752;
            
            public static int Assets_DecorationPlural = 2130838753;
            
            public static int Assets_DecorationSelectWarning = 2130838770;
            
            public static int Assets_DecorationsInstallRequest = 2130838754;
            
            public static int Assets_EnergyConsumption = 2130838773;
            
            public static int Assets_InstallRequestDetails = 2130838766;
            
            public static int Assets_InstallationArea = 2130838757;
            
            public static int Assets_InstallationDate = 2130838775;
            
            public static int Assets_Installed = 2130838905;
            
            public static int Assets_InstalledAt = 2130838906;
            
            public static int Assets_Inventory = 2130838789;
            
            public static int Assets_InventoryNo = 2130838776;
            
            public static int Assets_InventoryPlural = 2130838790;
            
            public static int Assets_LastInventoryDate = 2130838777;
            
            public static int Assets_MalfunctionType = 2130838758;
            
            public static int Assets_Manufacturer = 2130838778;
            
            public static int Assets_MonthlySales = 2130838800;
            
            public static int Assets_MonthlyTarget = 2130838779;
            
            public static int Assets_MoveToWarehouse = 2130838907;
            
            public static int Assets_ProductSelectWarning = 2130838794;
            
            public static int Assets_ProductionCountry = 2130838780;
            
            public static int Assets_PurchaseDate = 2130838781;
            
            public static int Assets_RefrigerantType = 2130838782;
            
            public static int Assets_RelocatedFrom = 2130838883;
            
            public static int Assets_RelocatedTo = 2130838882;
            
            public static int Assets_Relocation = 2130838881;
            
            public static int Assets_RelocationRequestNo = 2130838886;
            
            public static int Assets_Request = 2130838759;
            
            public static int Assets_RequestDate = 2130838760;
            
            public static int Assets_RequestPlural = 2130838761;
            
            public static int Assets_RequestType = 2130838762;
            
            public static int Assets_RetrieveAvailable = 2130838908;
            
            public static int Assets_RetrievingAvailable = 2130838879;
            
            public static int Assets_ServiceRequest = 2130838767;
            
            public static int Assets_ServiceRequestDetails = 2130838763;
            
            public static int Assets_Subcategory = 2130838783;
            
            public static int Assets_Unavailable = 2130838887;
            
            public static int Assets_UnderProcessing = 2130838784;
            
            public static int Assets_UninstallReason = 2130838764;
            
            public static int Assets_UninstallRequest = 2130838768;
            
            public static int Assets_UninstallRequestDetails = 2130838765;
            
            public static int Assets_Unknown = 2130838880;
            
            public static int Assets_Warehouse = 2130838785;
            
            public static int BusinessObject_InvalidPropertyLength = 2130837528;
            
            public static int BusinessObject_MandatoryProperty = 2130837529;
            
            public static int BusinessObject_Unknown = 2130837530;
            
            public static int CashRegister_TotalCash = 2130838600;
            
            public static int CashRegister_TotalReceiptsCash = 2130838601;
            
            public static int Cities_CityAlreadyExists = 2130838058;
            
            public static int Cities_NewCity = 2130838055;
            
            public static int Cities_OrganizationalStructure = 2130837982;
            
            public static int Cities_SelectCounty = 2130838056;
            
            public static int CommonActions_Cancel = 2130838460;
            
            public static int CommonActions_Delete = 2130838354;
            
            public static int CommonActions_Discard = 2130838801;
            
            public static int CommonActions_Edit = 2130838355;
            
            public static int CommonActions_ExportToPdf = 2130838425;
            
            public static int CommonActions_Finalize = 2130838426;
            
            public static int CommonActions_Modify = 2130838427;
            
            public static int CommonActions_Print = 2130838334;
            
            public static int CommonActions_Receipt = 2130838509;
            
            public static int CommonActions_Reprint = 2130838335;
            
            public static int CommonActions_Save = 2130838824;
            
            public static int CommonActions_Send = 2130838736;
            
            public static int CommonActions_ViewQRCode = 2130838845;
            
            public static int CommonTexts_Action = 2130837805;
            
            public static int CommonTexts_ActionPlural = 2130837806;
            
            public static int CommonTexts_Activity = 2130838069;
            
            public static int CommonTexts_ActivityPlural = 2130838070;
            
            public static int CommonTexts_Add = 2130838057;
            
            public static int CommonTexts_All = 2130837860;
            
            public static int CommonTexts_AllF = 2130837661;
            
            public static int CommonTexts_AllM = 2130837662;
            
            public static int CommonTexts_And = 2130838077;
            
            public static int CommonTexts_Answer = 2130838703;
            
            public static int CommonTexts_AnswerPlural = 2130838704;
            
            public static int CommonTexts_Available = 2130838909;
            
            public static int CommonTexts_Back = 2130837807;
            
            public static int CommonTexts_Bank = 2130838157;
            
            public static int CommonTexts_BankPlural = 2130838807;
            
            public static int CommonTexts_BaseMeasureUnit = 2130837691;
            
            public static int CommonTexts_Batch = 2130838492;
            
            public static int CommonTexts_BatchPlural = 2130838493;
            
            public static int CommonTexts_Cancel = 2130837808;
            
            public static int CommonTexts_City = 2130837983;
            
            public static int CommonTexts_CityPlural = 2130837984;
            
            public static int CommonTexts_Close = 2130837809;
            
            public static int CommonTexts_Code = 2130838176;
            
            public static int CommonTexts_Comment = 2130837861;
            
            public static int CommonTexts_Confirmation = 2130837810;
            
            public static int CommonTexts_Control = 2130838707;
            
            public static int CommonTexts_ControlPlural = 2130838708;
            
            public static int CommonTexts_CouldNotGenerateFileOnWebServer = 2130838912;
            
            public static int CommonTexts_CouldNotRetrieveInformation = 2130838915;
            
            public static int CommonTexts_County = 2130837985;
            
            public static int CommonTexts_CountyPlural = 2130837986;
            
            public static int CommonTexts_Currency = 2130838806;
            
            public static int CommonTexts_CurrencyPlural = 2130838808;
            
            public static int CommonTexts_Customer = 2130837862;
            
            public static int CommonTexts_CustomerPlural = 2130837863;
            
            public static int CommonTexts_Date = 2130837864;
            
            public static int CommonTexts_Day = 2130837865;
            
            public static int CommonTexts_DayPlural = 2130837866;
            
            public static int CommonTexts_Delete = 2130837840;
            
            public static int CommonTexts_Delivered = 2130838627;
            
            public static int CommonTexts_DeliveryAddress = 2130838849;
            
            public static int CommonTexts_DeliveryAddressPlural = 2130838850;
            
            public static int CommonTexts_Depot = 2130838158;
            
            public static int CommonTexts_Detail = 2130838791;
            
            public static int CommonTexts_DetailPlural = 2130838792;
            
            public static int CommonTexts_Details = 2130837811;
            
            public static int CommonTexts_Discount = 2130838178;
            
            public static int CommonTexts_DiscountPlural = 2130838179;
            
            public static int CommonTexts_DiscountValue = 2130838452;
            
            public static int CommonTexts_Document = 2130837995;
            
            public static int CommonTexts_DocumentPlural = 2130837996;
            
            public static int CommonTexts_DocumentSeries = 2130838241;
            
            public static int CommonTexts_DocumentSeriesPlural = 2130838242;
            
            public static int CommonTexts_Duration = 2130838071;
            
            public static int CommonTexts_Employee = 2130838205;
            
            public static int CommonTexts_EmployeePlural = 2130838724;
            
            public static int CommonTexts_Error = 2130837812;
            
            public static int CommonTexts_Feedback = 2130838737;
            
            public static int CommonTexts_Filter = 2130837853;
            
            public static int CommonTexts_FilterPlural = 2130837854;
            
            public static int CommonTexts_Filtering = 2130837813;
            
            public static int CommonTexts_Forward = 2130837814;
            
            public static int CommonTexts_From = 2130837815;
            
            public static int CommonTexts_General = 2130838305;
            
            public static int CommonTexts_GeneratingFileOnWebServer = 2130838913;
            
            public static int CommonTexts_Group = 2130837867;
            
            public static int CommonTexts_GroupPlural = 2130837868;
            
            public static int CommonTexts_Image = 2130838566;
            
            public static int CommonTexts_Information = 2130837816;
            
            public static int CommonTexts_Installed = 2130838910;
            
            public static int CommonTexts_Invoice = 2130838615;
            
            public static int CommonTexts_InvoicePlural = 2130838616;
            
            public static int CommonTexts_Item = 2130837817;
            
            public static int CommonTexts_ItemPlural = 2130837818;
            
            public static int CommonTexts_KeepDataChangesConfirmation = 2130837987;
            
            public static int CommonTexts_Loading = 2130838206;
            
            public static int CommonTexts_LoadingFilters = 2130838814;
            
            public static int CommonTexts_Locking = 2130838746;
            
            public static int CommonTexts_Map = 2130838612;
            
            public static int CommonTexts_MeasureUnit = 2130838197;
            
            public static int CommonTexts_Message = 2130838107;
            
            public static int CommonTexts_MessagePlural = 2130838091;
            
            public static int CommonTexts_Name = 2130838376;
            
            public static int CommonTexts_NextF = 2130837819;
            
            public static int CommonTexts_NextM = 2130837820;
            
            public static int CommonTexts_No = 2130837677;
            
            public static int CommonTexts_NoItemF = 2130837821;
            
            public static int CommonTexts_NoItemM = 2130837822;
            
            public static int CommonTexts_NoneF = 2130837869;
            
            public static int CommonTexts_NoneM = 2130837870;
            
            public static int CommonTexts_Number = 2130838725;
            
            public static int CommonTexts_OK = 2130837823;
            
            public static int CommonTexts_Offer = 2130838684;
            
            public static int CommonTexts_OfferPlural = 2130838685;
            
            public static int CommonTexts_Order = 2130838113;
            
            public static int CommonTexts_OrderPlural = 2130838114;
            
            public static int CommonTexts_Other = 2130838568;
            
            public static int CommonTexts_Owner = 2130837871;
            
            public static int CommonTexts_OwnerPlural = 2130837872;
            
            public static int CommonTexts_Packaging = 2130838169;
            
            public static int CommonTexts_PackagingPlural = 2130838170;
            
            public static int CommonTexts_PaymentMode = 2130838155;
            
            public static int CommonTexts_PaymentType = 2130838156;
            
            public static int CommonTexts_Percent = 2130838718;
            
            public static int CommonTexts_Period = 2130837873;
            
            public static int CommonTexts_Picture = 2130837531;
            
            public static int CommonTexts_PicturePlural = 2130838002;
            
            public static int CommonTexts_PleaseWait = 2130837824;
            
            public static int CommonTexts_PreviousF = 2130837825;
            
            public static int CommonTexts_PreviousM = 2130837826;
            
            public static int CommonTexts_Price = 2130838280;
            
            public static int CommonTexts_PricePlural = 2130838705;
            
            public static int CommonTexts_PriceWithVAT = 2130838281;
            
            public static int CommonTexts_Product = 2130837874;
            
            public static int CommonTexts_ProductPlural = 2130837875;
            
            public static int CommonTexts_Promotion = 2130838171;
            
            public static int CommonTexts_PromotionPlural = 2130838172;
            
            public static int CommonTexts_Questionnaire = 2130837876;
            
            public static int CommonTexts_QuestionnairePlural = 2130837877;
            
            public static int CommonTexts_Receipt = 2130838312;
            
            public static int CommonTexts_ReceiptPlural = 2130838313;
            
            public static int CommonTexts_Request = 2130838743;
            
            public static int CommonTexts_RequestPlural = 2130838744;
            
            public static int CommonTexts_RetrievingInformation = 2130838916;
            
            public static int CommonTexts_Return = 2130838150;
            
            public static int CommonTexts_ReturnPlural = 2130838151;
            
            public static int CommonTexts_Sale = 2130838152;
            
            public static int CommonTexts_SalePlural = 2130838153;
            
            public static int CommonTexts_Save = 2130837827;
            
            public static int CommonTexts_SaveDataConfirmation = 2130837828;
            
            public static int CommonTexts_Scanning = 2130838827;
            
            public static int CommonTexts_Search = 2130837829;
            
            public static int CommonTexts_Select = 2130837830;
            
            public static int CommonTexts_Selected = 2130838456;
            
            public static int CommonTexts_SelectedPlural = 2130838457;
            
            public static int CommonTexts_SelectedPluralM = 2130838720;
            
            public static int CommonTexts_Send = 2130837846;
            
            public static int CommonTexts_Series = 2130838207;
            
            public static int CommonTexts_SeriesPlural = 2130838479;
            
            public static int CommonTexts_Sorting = 2130837848;
            
            public static int CommonTexts_Status = 2130838391;
            
            public static int CommonTexts_Stock = 2130838344;
            
            public static int CommonTexts_StockPlural = 2130838345;
            
            public static int CommonTexts_StoragePermissionIsRequired = 2130838970;
            
            public static int CommonTexts_Supplier = 2130838726;
            
            public static int CommonTexts_Survey = 2130838183;
            
            public static int CommonTexts_SurveyPlural = 2130838184;
            
            public static int CommonTexts_Target = 2130838173;
            
            public static int CommonTexts_TargetPlural = 2130838174;
            
            public static int CommonTexts_To = 2130837831;
            
            public static int CommonTexts_Today = 2130837532;
            
            public static int CommonTexts_ToggleSelection = 2130838443;
            
            public static int CommonTexts_Total = 2130838504;
            
            public static int CommonTexts_TotalPlural = 2130838505;
            
            public static int CommonTexts_TotalQuantity = 2130838595;
            
            public static int CommonTexts_TotalValue = 2130838235;
            
            public static int CommonTexts_TotalWeight = 2130838596;
            
            public static int CommonTexts_Type = 2130838072;
            
            public static int CommonTexts_UnpaidInvoice = 2130838260;
            
            public static int CommonTexts_UnpaidInvoicePlural = 2130838261;
            
            public static int CommonTexts_User = 2130838548;
            
            public static int CommonTexts_UserPlural = 2130838549;
            
            public static int CommonTexts_VAT = 2130838275;
            
            public static int CommonTexts_VATValue = 2130838451;
            
            public static int CommonTexts_Value = 2130838208;
            
            public static int CommonTexts_Visit = 2130838073;
            
            public static int CommonTexts_VisitPlural = 2130838074;
            
            public static int CommonTexts_Warning = 2130837832;
            
            public static int CommonTexts_Weight = 2130838453;
            
            public static int CommonTexts_WithoutDetails = 2130838793;
            
            public static int CommonTexts_Yes = 2130837678;
            
            public static int CommonTexts_Yesterday = 2130837533;
            
            public static int ConfigurationService_ApplicationOutdated = 2130837773;
            
            public static int ConfigurationService_IncorrectOldPassword = 2130837534;
            
            public static int ConfigurationService_PasswordMismatch = 2130837535;
            
            public static int ConfigurationService_PasswordShort = 2130837793;
            
            public static int ContactPerson_Details = 2130838665;
            
            public static int ControlStatus_Finished = 2130837778;
            
            public static int ControlStatus_None = 2130837779;
            
            public static int ControlStatus_Prepared = 2130837780;
            
            public static int ControlStatus_Ready = 2130837781;
            
            public static int ControlStatus_Started = 2130837782;
            
            public static int ControlStatus_Suspended = 2130837783;
            
            public static int Controls_ActiveControlError = 2130838719;
            
            public static int Controls_ChooseEmployees = 2130838709;
            
            public static int Controls_CurrentControls = 2130838710;
            
            public static int Controls_EnterControl = 2130838711;
            
            public static int Controls_EnterControlConfirmation = 2130838712;
            
            public static int Controls_EnterControlSuspendOtherConfirmation = 2130838713;
            
            public static int Controls_FinishControl = 2130838714;
            
            public static int Controls_FinishControlConfirmation = 2130838715;
            
            public static int Controls_MaxControlsExceededError = 2130838716;
            
            public static int Controls_MaxEmployeesExceeded = 2130838717;
            
            public static int CreditController_DerogationUnderCredit = 2130837801;
            
            public static int CreditController_Order_AvailablePaymentTypes = 2130837631;
            
            public static int CreditController_Order_CreditExceeded = 2130837790;
            
            public static int CreditController_Order_CreditExceeded_AvailablePaymentTypes = 2130837632;
            
            public static int CreditController_Order_CreditExceeded_NoPaymentType = 2130837633;
            
            public static int CreditController_Order_FullLockOnUnpaidInvoicesNo = 2130837634;
            
            public static int CreditController_Order_FullLockOnUnpaidOverdueDays = 2130837635;
            
            public static int CreditController_Order_FullLockOnUnpaidOverdueNo = 2130837636;
            
            public static int CreditController_Order_NoPaymentType = 2130837637;
            
            public static int CreditController_Order_WarningOnUnpaidInvoicesNo = 2130837638;
            
            public static int CreditController_Order_WarningOnUnpaidOverdueDays = 2130837639;
            
            public static int CreditController_Order_WarningOnUnpaidOverdueNo = 2130837640;
            
            public static int CreditController_Return_AvailablePaymentTypes = 2130837641;
            
            public static int CreditController_Return_CreditExceeded = 2130837791;
            
            public static int CreditController_Return_CreditExceeded_AvailablePaymentTypes = 2130837642;
            
            public static int CreditController_Return_CreditExceeded_NoPaymentType = 2130837643;
            
            public static int CreditController_Return_FullLockOnUnpaidInvoicesNo = 2130837644;
            
            public static int CreditController_Return_FullLockOnUnpaidOverdueDays = 2130837645;
            
            public static int CreditController_Return_FullLockOnUnpaidOverdueNo = 2130837646;
            
            public static int CreditController_Return_NoPaymentType = 2130837647;
            
            public static int CreditController_Return_WarningOnUnpaidInvoicesNo = 2130837648;
            
            public static int CreditController_Return_WarningOnUnpaidOverdueDays = 2130837649;
            
            public static int CreditController_Return_WarningOnUnpaidOverdueNo = 2130837650;
            
            public static int CreditController_Sale_AvailablePaymentTypes = 2130837651;
            
            public static int CreditController_Sale_CreditExceeded = 2130837792;
            
            public static int CreditController_Sale_CreditExceeded_AvailablePaymentTypes = 2130837652;
            
            public static int CreditController_Sale_CreditExceeded_NoPaymentType = 2130837653;
            
            public static int CreditController_Sale_FullLockOnUnpaidInvoicesNo = 2130837654;
            
            public static int CreditController_Sale_FullLockOnUnpaidOverdueDays = 2130837655;
            
            public static int CreditController_Sale_FullLockOnUnpaidOverdueNo = 2130837656;
            
            public static int CreditController_Sale_NoPaymentType = 2130837657;
            
            public static int CreditController_Sale_WarningOnUnpaidInvoicesNo = 2130837658;
            
            public static int CreditController_Sale_WarningOnUnpaidOverdueDays = 2130837659;
            
            public static int CreditController_Sale_WarningOnUnpaidOverdueNo = 2130837660;
            
            public static int CreditInfo_Available = 2130838265;
            
            public static int CreditInfo_CustomerCredit = 2130838266;
            
            public static int CreditInfo_EmployeeCredit = 2130838267;
            
            public static int CreditInfo_MaxCredit = 2130838268;
            
            public static int CreditInfo_Orders = 2130838269;
            
            public static int CreditInfo_OrdersNotInvoiced = 2130838872;
            
            public static int CreditInfo_Receipts = 2130838270;
            
            public static int CreditInfo_RetrievingProforme = 2130838873;
            
            public static int CreditInfo_Sales = 2130838271;
            
            public static int CreditInfo_UnpaidInvoicesOnCashCollectCenter = 2130838911;
            
            public static int CreditRestriction_Limited = 2130837628;
            
            public static int CreditRestriction_NoCredit = 2130837629;
            
            public static int CreditRestriction_Unlimited = 2130837630;
            
            public static int CustomPdf_CNP = 2130838645;
            
            public static int CustomPdf_ContractObject = 2130838646;
            
            public static int CustomPdf_ContractParts1 = 2130838647;
            
            public static int CustomPdf_ContractParts2 = 2130838648;
            
            public static int CustomPdf_Disclaimer = 2130838649;
            
            public static int CustomPdf_Distributor = 2130838650;
            
            public static int CustomPdf_Email = 2130838663;
            
            public static int CustomPdf_Fullname = 2130838651;
            
            public static int CustomPdf_GDPR = 2130838853;
            
            public static int CustomPdf_GDPR_Paragraph1 = 2130838854;
            
            public static int CustomPdf_GDPR_Paragraph2 = 2130838855;
            
            public static int CustomPdf_Given = 2130838652;
            
            public static int CustomPdf_Header1 = 2130838653;
            
            public static int CustomPdf_NetPrice = 2130838727;
            
            public static int CustomPdf_NetSum = 2130838728;
            
            public static int CustomPdf_OfferDisclaimer = 2130838729;
            
            public static int CustomPdf_Period = 2130838654;
            
            public static int CustomPdf_PhoneNumber = 2130838664;
            
            public static int CustomPdf_PriceOffer = 2130838730;
            
            public static int CustomPdf_Received = 2130838655;
            
            public static int CustomPdf_Receiver = 2130838656;
            
            public static int CustomPdf_SalesRepresentative = 2130838731;
            
            public static int CustomPdf_Signature = 2130838856;
            
            public static int CustomPdf_Title = 2130838657;
            
            public static int CustomerDetails_DuplicateCode = 2130837878;
            
            public static int CustomerDetails_InvalidCode = 2130837879;
            
            public static int CustomerInfoView_IncompleteSurveyOperation_Mandatory = 2130838324;
            
            public static int CustomerInfoView_IncompleteSurveyOperation_Optional = 2130838325;
            
            public static int CustomerInfoView_IncompleteSurveyOperation_Prioritary = 2130838326;
            
            public static int Customer_AddressInfo = 2130838209;
            
            public static int Customer_BankAccount = 2130838617;
            
            public static int Customer_CustomerInfo = 2130838564;
            
            public static int Customer_FiscalCode = 2130838210;
            
            public static int Customer_RegistrationNo = 2130838211;
            
            public static int Customer_UniqueCode = 2130838866;
            
            public static int CustomersMap_PlannedCustomers = 2130838610;
            
            public static int Customers_ChooseAll = 2130837880;
            
            public static int Customers_ChooseCustomers = 2130837881;
            
            public static int Customers_ChooseCustomersDescription = 2130837882;
            
            public static int Customers_ChooseOwner = 2130837883;
            
            public static int Customers_ChoosePlanned = 2130837884;
            
            public static int Customers_ChooseUnplanned = 2130837885;
            
            public static int Customers_ConfirmCopyUnvisitedCustomers = 2130837886;
            
            public static int Customers_ConfirmExitVisit = 2130837887;
            
            public static int Customers_CustomerAlreadyPlanned = 2130837888;
            
            public static int Customers_DeleteContactConfirmation = 2130838025;
            
            public static int Customers_FilterFromLastVisitedDate = 2130838944;
            
            public static int Customers_FiltersTitle = 2130838079;
            
            public static int Customers_GpsDisabledWarning = 2130838799;
            
            public static int Customers_GpsVisitValidationError = 2130838035;
            
            public static int Customers_GpsVisitValidationWarning = 2130838036;
            
            public static int Customers_InvalidVisitTime = 2130837889;
            
            public static int Customers_LastVisitDate = 2130838941;
            
            public static int Customers_MissingCustomerAfterSync = 2130837890;
            
            public static int Customers_MultimediaDocumentsNotPresented = 2130838012;
            
            public static int Customers_NewCustomer = 2130837891;
            
            public static int Customers_NewCustomerDescription = 2130837892;
            
            public static int Customers_NewCustomerTakePicturesWarning = 2130838062;
            
            public static int Customers_NoGpsVisitConfirmation = 2130838037;
            
            public static int Customers_NotVisited = 2130838676;
            
            public static int Customers_NotVisitedExtra = 2130838677;
            
            public static int Customers_SearchByName = 2130837893;
            
            public static int Customers_SearchByNameOrAddress = 2130837894;
            
            public static int Customers_StartingVisit = 2130838175;
            
            public static int Customers_UnvisitedCustomers = 2130838942;
            
            public static int Customers_UnvisitedCustomersDescription = 2130838943;
            
            public static int Customers_VisitDoneFarther = 2130838038;
            
            public static int Customers_VisitGpsInfoInaccurate = 2130838039;
            
            public static int Customers_VisitGpsInfoNotRead = 2130838040;
            
            public static int Customers_VisitGpsInfoRead = 2130838041;
            
            public static int Customers_VisitOrderMandatory = 2130837895;
            
            public static int Customers_Visited = 2130838678;
            
            public static int Customers_VisitedExtra = 2130838679;
            
            public static int Customers_VisitedTotal = 2130838054;
            
            public static int Customers_VisitsAllowedForWorkingDays = 2130837896;
            
            public static int Customers_VisitsAllowedOnlyToday = 2130837897;
            
            public static int Customers_VisitsNotAllowedBackward = 2130837898;
            
            public static int Customers_VisitsNotAllowedForward = 2130837899;
            
            public static int Customers_VisitsReportDescription = 2130838675;
            
            public static int Days_Friday = 2130837536;
            
            public static int Days_Monday = 2130837537;
            
            public static int Days_None = 2130837538;
            
            public static int Days_Saturday = 2130837539;
            
            public static int Days_Short_Friday = 2130837540;
            
            public static int Days_Short_Monday = 2130837541;
            
            public static int Days_Short_None = 2130837542;
            
            public static int Days_Short_Saturday = 2130837543;
            
            public static int Days_Short_Sunday = 2130837544;
            
            public static int Days_Short_Thursday = 2130837545;
            
            public static int Days_Short_Tuesday = 2130837546;
            
            public static int Days_Short_Wednesday = 2130837547;
            
            public static int Days_Sunday = 2130837548;
            
            public static int Days_Thursday = 2130837549;
            
            public static int Days_Tuesday = 2130837550;
            
            public static int Days_Wednesday = 2130837551;
            
            public static int DeliveryAddresses_ConfirmDeleteAddress = 2130838852;
            
            public static int DeliveryAddresses_MandatorySelection = 2130838851;
            
            public static int DerogationStatus_Accepted = 2130837785;
            
            public static int DerogationStatus_Pending = 2130837786;
            
            public static int DerogationStatus_Rejected = 2130837787;
            
            public static int DiscountBonusType_Percent = 2130837552;
            
            public static int DiscountBonusType_Quantity = 2130837553;
            
            public static int DiscountBonusType_Value = 2130837554;
            
            public static int DiscountConditionType_Quantity = 2130837555;
            
            public static int DiscountConditionType_Value = 2130837556;
            
            public static int DiscountDetailInfo_Bonus = 2130837557;
            
            public static int DiscountDetailInfo_BonusLimits = 2130837558;
            
            public static int DiscountDetailInfo_Condition = 2130837559;
            
            public static int DiscountDetailInfo_ExtraCondition = 2130837560;
            
            public static int DiscountDetailInfo_PercentBonus = 2130837561;
            
            public static int DiscountDetailInfo_QuantityBonus = 2130837562;
            
            public static int DiscountDetailInfo_QuantityCondition = 2130837563;
            
            public static int DiscountDetailInfo_ValueBonus = 2130837564;
            
            public static int DiscountDetailInfo_ValueCondition = 2130837565;
            
            public static int DiscountDetailInfo_ValueExtraCondition = 2130837566;
            
            public static int DiscountDetailInfo_ValueExtraConditionIterative = 2130837567;
            
            public static int DiscountInfo_Advance = 2130837568;
            
            public static int DiscountInfo_AffectsPriceList = 2130837802;
            
            public static int DiscountInfo_Exclusive = 2130837569;
            
            public static int DiscountInfo_Global = 2130837570;
            
            public static int DiscountInfo_Iterative = 2130837571;
            
            public static int DiscountInfo_Line = 2130837572;
            
            public static int DiscountInfo_Mandatory = 2130837573;
            
            public static int DiscountInfo_MarkOut = 2130837574;
            
            public static int DiscountInfo_Modifiable = 2130837575;
            
            public static int DiscountInfo_NeedsDerogation = 2130837794;
            
            public static int DiscountInfo_OnTerm = 2130837576;
            
            public static int DiscountInfo_Rebate = 2130837577;
            
            public static int DiscountInfo_Selected = 2130837578;
            
            public static int Discounts_EditBonus = 2130838668;
            
            public static int Discounts_EnterBonusValue = 2130838669;
            
            public static int Discounts_EnterDiscountedPrice = 2130838967;
            
            public static int Discounts_InvalidBonusLimits = 2130838666;
            
            public static int Discounts_InvalidBonusLimitsDerogation = 2130838751;
            
            public static int Discounts_InvalidDiscountedPriceLimits = 2130838968;
            
            public static int Discounts_InvalidDiscountedPriceLimitsDerogation = 2130838969;
            
            public static int Discounts_MandatoryBonus = 2130838667;
            
            public static int DistributorCustomers_CannotModifySyncCustomer = 2130838135;
            
            public static int DistributorCustomers_ChooseCustomers = 2130838136;
            
            public static int DistributorCustomers_ChooseCustomersDescription = 2130838137;
            
            public static int DistributorCustomers_ConfirmRemap = 2130838186;
            
            public static int DistributorCustomers_ConfirmUnmap = 2130838168;
            
            public static int DistributorCustomers_Distributor = 2130838163;
            
            public static int DistributorCustomers_Mapped = 2130838164;
            
            public static int DistributorCustomers_NewCustomer = 2130838138;
            
            public static int DistributorCustomers_NewCustomerDescription = 2130838139;
            
            public static int DistributorCustomers_NoneSelected = 2130838192;
            
            public static int DistributorCustomers_RechooseCustomers = 2130838187;
            
            public static int DistributorCustomers_RechooseCustomersDescription = 2130838188;
            
            public static int DistributorCustomers_RemapNewCustomer = 2130838189;
            
            public static int DistributorCustomers_RemapNewCustomerDescription = 2130838190;
            
            public static int DistributorCustomers_ShouldSelectAtLeastOne = 2130838191;
            
            public static int DistributorCustomers_ShouldSelectOnlyOne = 2130838165;
            
            public static int DistributorCustomers_UnmapCustomer = 2130838166;
            
            public static int DistributorCustomers_UnmapCustomerDescription = 2130838167;
            
            public static int DocumentSeries_ActivateSeries = 2130838243;
            
            public static int DocumentSeries_ActivationConfirmation = 2130838244;
            
            public static int DocumentSeries_Consumed = 2130838245;
            
            public static int DocumentSeries_DocumentType = 2130838246;
            
            public static int DocumentSeries_NoDocumentTypeAvailable = 2130838247;
            
            public static int DocumentSeries_NoSeriesActivated = 2130838248;
            
            public static int DocumentSeries_Number = 2130838333;
            
            public static int DocumentSeries_Prefix = 2130838249;
            
            public static int DocumentSeries_PrintLayout = 2130838250;
            
            public static int DocumentSeries_Suffix = 2130838251;
            
            public static int DocumentStatus_Confirmed = 2130837679;
            
            public static int DocumentStatus_Invalidated = 2130837680;
            
            public static int DocumentStatus_InvalidatedSeries = 2130837681;
            
            public static int DocumentStatus_None = 2130837682;
            
            public static int DocumentStatus_PrintFailed = 2130837684;
            
            public static int DocumentStatus_Printed = 2130837683;
            
            public static int DocumentStatus_Printing = 2130837685;
            
            public static int DocumentStatus_Transferring = 2130837686;
            
            public static int DocumentStatus_Waiting = 2130837687;
            
            public static int DocumentsCategory_All = 2130837900;
            
            public static int DocumentsCategory_History = 2130837901;
            
            public static int DocumentsCategory_Today = 2130837902;
            
            public static int EntityDetails_NewCustomer = 2130837903;
            
            public static int EntityDetails_NewOwner = 2130837904;
            
            public static int Exceptions_InvalidDbTypeName = 2130837833;
            
            public static int ExpressionInfo_AllCustomers = 2130837579;
            
            public static int ExpressionInfo_AllProducts = 2130837580;
            
            public static int ExpressionInfo_AllUsers = 2130837581;
            
            public static int Expressions_CustomersSet = 2130838550;
            
            public static int Expressions_ProductsSet = 2130838547;
            
            public static int Expressions_UsersSet = 2130838551;
            
            public static int Filtering_AvailableFilters = 2130837834;
            
            public static int Filtering_ResetFilters = 2130837835;
            
            public static int Geolocation_Accuracy = 2130838026;
            
            public static int Geolocation_Altitude = 2130838027;
            
            public static int Geolocation_AltitudeAccuracy = 2130838028;
            
            public static int Geolocation_Block = 2130838639;
            
            public static int Geolocation_CurrentLocation = 2130837836;
            
            public static int Geolocation_CurrentLocationWasNotFound = 2130838047;
            
            public static int Geolocation_DiscoveringCurrentLocation = 2130838034;
            
            public static int Geolocation_InvalidAccuracy = 2130838042;
            
            public static int Geolocation_Latitude = 2130838029;
            
            public static int Geolocation_Localization = 2130838030;
            
            public static int Geolocation_Longitude = 2130838031;
            
            public static int Geolocation_Provider = 2130838867;
            
            public static int Geolocation_Speed = 2130838032;
            
            public static int Geolocation_Time = 2130838033;
            
            public static int Geolocation_UpdateLocationConfirmation = 2130838043;
            
            public static int Hello = 2130837504;
            
            public static int IRPictures_ImageSent = 2130838930;
            
            public static int IRPictures_ResponseProcessed = 2130838931;
            
            public static int IRPictures_ResponseReceived = 2130838932;
            
            public static int IRPictures_Title = 2130838929;
            
            public static int IRSummaryResults_NotTrained = 2130838957;
            
            public static int IRSummaryResults_Photo = 2130838959;
            
            public static int IRSummaryResults_RecognizedProducts = 2130838960;
            
            public static int IRSummaryResults_Scene = 2130838961;
            
            public static int KPIs_TabKPIs = 2130838698;
            
            public static int KPIs_Title = 2130838699;
            
            public static int KPIs_VisitSummaryTitle = 2130838700;
            
            public static int LoginView_InvalidPassword = 2130837908;
            
            public static int LoginView_Title = 2130837909;
            
            public static int MailService_NoMailClient = 2130837847;
            
            public static int MarkOutDiscounts_CannotGroupByDiscountProduct = 2130838392;
            
            public static int MarkOutDiscounts_MainOrderItemsExceeded = 2130838393;
            
            public static int MarkOutDiscounts_MandatoryVAT = 2130838394;
            
            public static int MarkOutDiscounts_RetailOrderItemsExceeded = 2130838395;
            
            public static int MarkOutDiscounts_SaleItemsExceeded = 2130838396;
            
            public static int MarkOutDiscounts_Title = 2130838397;
            
            public static int MerchandisingFeatures_AssetManagement = 2130837800;
            
            public static int MerchandisingFeatures_IRPictures = 2130837804;
            
            public static int MerchandisingFeatures_Objectives = 2130837582;
            
            public static int MerchandisingFeatures_Pictures = 2130837583;
            
            public static int MerchandisingFeatures_Presentations = 2130837584;
            
            public static int MerchandisingFeatures_PromoCampaigns = 2130837585;
            
            public static int MerchandisingFeatures_Questionnaires = 2130837586;
            
            public static int Message_TapToViewAsset = 2130838917;
            
            public static int Message_TapToViewDerogation = 2130838837;
            
            public static int Message_TapToViewPicture = 2130838838;
            
            public static int Message_TapToViewRequest = 2130838918;
            
            public static int Messages_CannotAccessDerogation = 2130838739;
            
            public static int Messages_CannotAccessPicture = 2130838092;
            
            public static int Messages_CategoryInbox = 2130838100;
            
            public static int Messages_CategoryInboxUnread = 2130838116;
            
            public static int Messages_CategorySent = 2130838101;
            
            public static int Messages_ConfirmDelete = 2130838117;
            
            public static int Messages_ConfirmSync = 2130838102;
            
            public static int Messages_Content = 2130838093;
            
            public static int Messages_From = 2130838094;
            
            public static int Messages_Important = 2130838095;
            
            public static int Messages_NewMessage = 2130838103;
            
            public static int Messages_NewMessagePlural = 2130838681;
            
            public static int Messages_NewMessagesWarning = 2130838104;
            
            public static int Messages_ReceivedMessage = 2130838108;
            
            public static int Messages_Receiver = 2130838096;
            
            public static int Messages_Reply = 2130838110;
            
            public static int Messages_ReplyMessage = 2130838111;
            
            public static int Messages_ReplySubjectFormat = 2130838097;
            
            public static int Messages_SavingConfirmation = 2130838802;
            
            public static int Messages_SavingText = 2130838803;
            
            public static int Messages_SentMessage = 2130838109;
            
            public static int Messages_Subject = 2130838098;
            
            public static int Messages_SyncMessages = 2130838105;
            
            public static int Messages_To = 2130838099;
            
            public static int Messages_UnreadMessagesValidation = 2130838106;
            
            public static int Messages_VerifyUnreadMessages = 2130838199;
            
            public static int Messages_ViewInbox = 2130838118;
            
            public static int Messages_ViewOnlyUnread = 2130838119;
            
            public static int Modules_Merchandising = 2130837587;
            
            public static int Modules_PreSales = 2130837588;
            
            public static int Modules_Receipts = 2130837589;
            
            public static int Modules_Sales = 2130837590;
            
            public static int Modules_Supervisors = 2130837591;
            
            public static int Modules_VanSales = 2130837592;
            
            public static int Months_April = 2130837593;
            
            public static int Months_August = 2130837594;
            
            public static int Months_December = 2130837595;
            
            public static int Months_February = 2130837596;
            
            public static int Months_January = 2130837597;
            
            public static int Months_July = 2130837598;
            
            public static int Months_June = 2130837599;
            
            public static int Months_March = 2130837600;
            
            public static int Months_May = 2130837601;
            
            public static int Months_November = 2130837602;
            
            public static int Months_October = 2130837603;
            
            public static int Months_September = 2130837604;
            
            public static int MultimediaDocuments_ClearFileConfirmation = 2130838087;
            
            public static int MultimediaDocuments_ClearFiles = 2130838080;
            
            public static int MultimediaDocuments_ClearFilesConfirmation = 2130838000;
            
            public static int MultimediaDocuments_ClearFilesDescription = 2130838081;
            
            public static int MultimediaDocuments_Download = 2130838634;
            
            public static int MultimediaDocuments_Downloading = 2130837998;
            
            public static int MultimediaDocuments_FiltersTitle = 2130838919;
            
            public static int MultimediaDocuments_MandatoryWarning = 2130838934;
            
            public static int MultimediaDocuments_NotDownloaded = 2130837999;
            
            public static int MultimediaDocuments_NothingToClear = 2130838088;
            
            public static int MultimediaDocuments_NothingToDownload = 2130838085;
            
            public static int MultimediaDocuments_NothingToUpdate = 2130838086;
            
            public static int MultimediaDocuments_ResetPresentation = 2130838935;
            
            public static int MultimediaDocuments_RestartPresentation = 2130838936;
            
            public static int MultimediaDocuments_StartPresentation = 2130838937;
            
            public static int MultimediaDocuments_Title = 2130837994;
            
            public static int MultimediaDocuments_UnknownType = 2130838001;
            
            public static int MultimediaDocuments_UpdateFiles = 2130838082;
            
            public static int MultimediaDocuments_UpdateFilesDescription = 2130838083;
            
            public static int MultimediaDocuments_Updating = 2130838084;
            
            public static int NavigationAction_CashRegister = 2130838599;
            
            public static int NavigationAction_CloseDay = 2130837910;
            
            public static int NavigationAction_DeleteDatabase = 2130837911;
            
            public static int NavigationAction_EditSyncProfile = 2130837912;
            
            public static int NavigationAction_EditSyncProfileDescription = 2130837913;
            
            public static int NavigationAction_ExportErrorLog = 2130838112;
            
            public static int NavigationAction_NewMessageDescription = 2130838927;
            
            public static int NavigationAction_NextVisit = 2130837914;
            
            public static int NavigationAction_NextVisitDescription = 2130837915;
            
            public static int NavigationAction_QuickSupport = 2130838923;
            
            public static int NavigationAction_QuickSupportDescription = 2130838925;
            
            public static int NavigationAction_SendDatabase = 2130838611;
            
            public static int NavigationAction_SendEmail = 2130838620;
            
            public static int NavigationAction_SendErrorLog = 2130838706;
            
            public static int NavigationAction_SyncOnline = 2130837916;
            
            public static int NavigationAction_SyncPictures = 2130838006;
            
            public static int NavigationAction_SyncPicturesDescription = 2130838007;
            
            public static int NavigationAction_Synchronize = 2130838924;
            
            public static int NavigationAction_SynchronizeDescription = 2130838926;
            
            public static int NavigationAction_VisitAgenda = 2130837917;
            
            public static int NavigationAction_VisitAgendaDescription = 2130837918;
            
            public static int NavigationGroup_Documents = 2130837919;
            
            public static int NavigationGroup_General = 2130837920;
            
            public static int NavigationGroup_Information = 2130837921;
            
            public static int NavigationGroup_Operations = 2130837922;
            
            public static int NavigationItem_About = 2130837923;
            
            public static int NavigationItem_AboutDescription = 2130837924;
            
            public static int NavigationItem_Campaigns = 2130838701;
            
            public static int NavigationItem_CreditInfo = 2130838272;
            
            public static int NavigationItem_CreditInfoDescription = 2130838273;
            
            public static int NavigationItem_CustomerCampaignsDescription = 2130838702;
            
            public static int NavigationItem_CustomerCreditInfoDescription = 2130838274;
            
            public static int NavigationItem_CustomerRanks = 2130838621;
            
            public static int NavigationItem_CustomerRanksDescription = 2130838622;
            
            public static int NavigationItem_CustomersDescription = 2130837925;
            
            public static int NavigationItem_DistributorCustomers = 2130838140;
            
            public static int NavigationItem_DistributorCustomersDescription = 2130838141;
            
            public static int NavigationItem_DocumentSeries = 2130838252;
            
            public static int NavigationItem_DocumentSeriesDescription = 2130838253;
            
            public static int NavigationItem_FillQuestionnaires = 2130837926;
            
            public static int NavigationItem_FillQuestionnairesDescription = 2130837927;
            
            public static int NavigationItem_FillSurveysDescription = 2130838185;
            
            public static int NavigationItem_MakeReceipt = 2130838146;
            
            public static int NavigationItem_MakeReceiptDescription = 2130838147;
            
            public static int NavigationItem_MakeReturn = 2130838461;
            
            public static int NavigationItem_MakeReturnDescription = 2130838462;
            
            public static int NavigationItem_MakeSale = 2130838463;
            
            public static int NavigationItem_MakeSaleDescription = 2130838464;
            
            public static int NavigationItem_Messages = 2130838089;
            
            public static int NavigationItem_MessagesDescription = 2130838090;
            
            public static int NavigationItem_OtherActivities = 2130838064;
            
            public static int NavigationItem_OtherActivitiesDescription = 2130838065;
            
            public static int NavigationItem_Presentations = 2130837992;
            
            public static int NavigationItem_PresentationsDescription = 2130837993;
            
            public static int NavigationItem_ProductsDescription = 2130837928;
            
            public static int NavigationItem_QuestionnairesDescription = 2130837929;
            
            public static int NavigationItem_Security = 2130837930;
            
            public static int NavigationItem_SecurityDescription = 2130837931;
            
            public static int NavigationItem_Settings = 2130837932;
            
            public static int NavigationItem_SettingsDescription = 2130837933;
            
            public static int NavigationItem_StockDocuments = 2130838356;
            
            public static int NavigationItem_StockDocumentsDescription = 2130838357;
            
            public static int NavigationItem_StocksDescription = 2130838346;
            
            public static int NavigationItem_TakeOrder = 2130838121;
            
            public static int NavigationItem_TakeOrderDescription = 2130838120;
            
            public static int NavigationItem_TakePictures = 2130837934;
            
            public static int NavigationItem_TakePicturesDescription = 2130837935;
            
            public static int NavigationItem_TakeRetailOrder = 2130838122;
            
            public static int NavigationItem_TakeRetailOrderDescription = 2130838123;
            
            public static int NavigationItem_TargetsDescription = 2130838569;
            
            public static int NavigationItem_Totals = 2130838593;
            
            public static int NavigationItem_TotalsDescription = 2130838594;
            
            public static int NavigationItem_ViewCustomerOrdersDescription = 2130838473;
            
            public static int NavigationItem_ViewCustomerPromotionsDescription = 2130838544;
            
            public static int NavigationItem_ViewCustomerReceiptsDescription = 2130838314;
            
            public static int NavigationItem_ViewCustomerReturnsDescription = 2130838474;
            
            public static int NavigationItem_ViewCustomerSalesDescription = 2130838475;
            
            public static int NavigationItem_ViewCustomerSurveysDescription = 2130838331;
            
            public static int NavigationItem_ViewCustomerUnpaidInvoicesDescription = 2130838262;
            
            public static int NavigationItem_ViewOrdersDescription = 2130838309;
            
            public static int NavigationItem_ViewPackaging = 2130838640;
            
            public static int NavigationItem_ViewPackagingDescription = 2130838641;
            
            public static int NavigationItem_ViewPresentationsDescription = 2130837997;
            
            public static int NavigationItem_ViewPromotionsDescription = 2130838543;
            
            public static int NavigationItem_ViewQuestionnairesDescription = 2130837936;
            
            public static int NavigationItem_ViewRealSales = 2130838597;
            
            public static int NavigationItem_ViewRealSalesDescription = 2130838598;
            
            public static int NavigationItem_ViewReceiptsDescription = 2130838315;
            
            public static int NavigationItem_ViewReturnsDescription = 2130838476;
            
            public static int NavigationItem_ViewSalesDescription = 2130838477;
            
            public static int NavigationItem_ViewSalesPotential = 2130838636;
            
            public static int NavigationItem_ViewSalesPotentialDescription = 2130838637;
            
            public static int NavigationItem_ViewSurveysDescription = 2130838332;
            
            public static int NavigationItem_ViewUnpaidInvoicesDescription = 2130838263;
            
            public static int Network_NotReachable = 2130838635;
            
            public static int Numbers_1 = 2130837707;
            
            public static int Numbers_10 = 2130837708;
            
            public static int Numbers_100 = 2130837709;
            
            public static int Numbers_1000 = 2130837710;
            
            public static int Numbers_1000000 = 2130837711;
            
            public static int Numbers_1000000s = 2130837712;
            
            public static int Numbers_1000s = 2130837713;
            
            public static int Numbers_100s = 2130837714;
            
            public static int Numbers_10s = 2130837715;
            
            public static int Numbers_11 = 2130837716;
            
            public static int Numbers_12 = 2130837717;
            
            public static int Numbers_13 = 2130837718;
            
            public static int Numbers_14 = 2130837719;
            
            public static int Numbers_15 = 2130837720;
            
            public static int Numbers_16 = 2130837721;
            
            public static int Numbers_17 = 2130837722;
            
            public static int Numbers_18 = 2130837723;
            
            public static int Numbers_19 = 2130837724;
            
            public static int Numbers_1f = 2130837725;
            
            public static int Numbers_2 = 2130837726;
            
            public static int Numbers_20 = 2130837727;
            
            public static int Numbers_2f = 2130837728;
            
            public static int Numbers_3 = 2130837729;
            
            public static int Numbers_30 = 2130837730;
            
            public static int Numbers_4 = 2130837731;
            
            public static int Numbers_40 = 2130837732;
            
            public static int Numbers_5 = 2130837733;
            
            public static int Numbers_50 = 2130837734;
            
            public static int Numbers_6 = 2130837735;
            
            public static int Numbers_60 = 2130837736;
            
            public static int Numbers_7 = 2130837737;
            
            public static int Numbers_70 = 2130837738;
            
            public static int Numbers_8 = 2130837739;
            
            public static int Numbers_80 = 2130837740;
            
            public static int Numbers_9 = 2130837741;
            
            public static int Numbers_90 = 2130837742;
            
            public static int Numbers_And = 2130837743;
            
            public static int Numbers_Of = 2130837744;
            
            public static int OfferDetail_NoDeliveryDaysError = 2130837776;
            
            public static int Offer_AcceptError = 2130837777;
            
            public static int Offers_Accepted = 2130838689;
            
            public static int Offers_CreatedBy = 2130838695;
            
            public static int Offers_Delivery = 2130838690;
            
            public static int Offers_DeliveryFeedback = 2130838691;
            
            public static int Offers_ExpirationDate = 2130838686;
            
            public static int Offers_Feedback = 2130838696;
            
            public static int Offers_OfferDate = 2130838687;
            
            public static int Offers_OtherDeliveryFeedback = 2130838692;
            
            public static int Offers_OtherPriceFeedback = 2130838693;
            
            public static int Offers_PriceFeedback = 2130838694;
            
            public static int Offers_RequestDate = 2130838697;
            
            public static int Offers_RequestedOn = 2130838688;
            
            public static int OpenCloseDays_ChooseDayType = 2130837937;
            
            public static int OpenCloseDays_CloseAction = 2130837938;
            
            public static int OpenCloseDays_CloseActionDescription = 2130837939;
            
            public static int OpenCloseDays_CloseAllAction = 2130837940;
            
            public static int OpenCloseDays_CloseAllCaption = 2130837941;
            
            public static int OpenCloseDays_CloseCaption = 2130837942;
            
            public static int OpenCloseDays_DayType = 2130837943;
            
            public static int OpenCloseDays_InvalidEmployeeDay = 2130837944;
            
            public static int OpenCloseDays_InvalidEmployeeDayDate = 2130837945;
            
            public static int OpenCloseDays_InvalidEmployeeDays = 2130837946;
            
            public static int OpenCloseDays_KmAfter = 2130837947;
            
            public static int OpenCloseDays_KmBefore = 2130837948;
            
            public static int OpenCloseDays_OpenAction = 2130837949;
            
            public static int OpenCloseDays_OpenActionDescription = 2130837950;
            
            public static int OpenCloseDays_OpenCaption = 2130837951;
            
            public static int OpenCloseDays_ReopenAction = 2130837952;
            
            public static int OpenCloseDays_ReopenCaption = 2130837953;
            
            public static int OpenCloseDays_UnclosedDayMessage = 2130837954;
            
            public static int OpenCloseDays_UnclosedDaysMessage = 2130837955;
            
            public static int Operations_AdjustedQuantitiesOnMinQuantity = 2130838895;
            
            public static int Operations_AdjustedQuantitiesOnStock = 2130838592;
            
            public static int Operations_ApplyPromotions = 2130838552;
            
            public static int Operations_ApplyingPromotions = 2130838607;
            
            public static int Operations_Attributes = 2130838815;
            
            public static int Operations_AutomaticMailBody = 2130838614;
            
            public static int Operations_CannotModifyIncompleteReturn = 2130838468;
            
            public static int Operations_CannotModifyOrder_ProductsWithoutStock = 2130838409;
            
            public static int Operations_CannotModifyUnknownOrder = 2130838410;
            
            public static int Operations_CannotModifyUnknownReturn = 2130838466;
            
            public static int Operations_CannotModifyUnknownSale = 2130838467;
            
            public static int Operations_CannotRestoreReturn = 2130837607;
            
            public static int Operations_CheckCustomerStatus = 2130838124;
            
            public static int Operations_CheckingRestrictions = 2130838643;
            
            public static int Operations_ConfirmFinalizeOrder = 2130838226;
            
            public static int Operations_ConfirmFinalizeReturn = 2130838227;
            
            public static int Operations_ConfirmFinalizeSale = 2130838228;
            
            public static int Operations_CreditExceededForOrder = 2130838352;
            
            public static int Operations_CreditExceededForSale = 2130838353;
            
            public static int Operations_CurrencyPrice = 2130838257;
            
            public static int Operations_CurrencyPriceValidation = 2130838282;
            
            public static int Operations_CurrencyPriceWithPromotion = 2130838300;
            
            public static int Operations_CurrencyPriceWithVAT = 2130838258;
            
            public static int Operations_CustomAttributes = 2130838310;
            
            public static int Operations_CustomerBlockedForOrder = 2130838125;
            
            public static int Operations_CustomerBlockedForReturn = 2130838126;
            
            public static int Operations_CustomerBlockedForSale = 2130838127;
            
            public static int Operations_CustomerExtendedBlockedForOrder = 2130838890;
            
            public static int Operations_CustomerExtendedBlockedForReturn = 2130838891;
            
            public static int Operations_CustomerExtendedBlockedForSale = 2130838892;
            
            public static int Operations_CustomerStock = 2130838259;
            
            public static int Operations_Damaged = 2130838472;
            
            public static int Operations_DeliveredTotalValue = 2130838506;
            
            public static int Operations_DeliveredWeight = 2130838507;
            
            public static int Operations_DeliveryDate = 2130838154;
            
            public static int Operations_DepotStock = 2130838177;
            
            public static int Operations_DerogationReason = 2130838734;
            
            public static int Operations_DerogationRequestInPending = 2130838745;
            
            public static int Operations_DerogationSendConfirmation = 2130838747;
            
            public static int Operations_DerogationStatus = 2130838738;
            
            public static int Operations_Details = 2130838142;
            
            public static int Operations_DiscountDerogationConfirmation = 2130838750;
            
            public static int Operations_DiscountPercent = 2130838503;
            
            public static int Operations_DiscountedCurrencyPrice = 2130838283;
            
            public static int Operations_DiscountedCurrencyPriceValidation = 2130838284;
            
            public static int Operations_DiscountedPrice = 2130838285;
            
            public static int Operations_DiscountedPriceValidationError = 2130838341;
            
            public static int Operations_DiscountedPriceValidationWarning = 2130838342;
            
            public static int Operations_DiscountedPriceWithVAT = 2130838286;
            
            public static int Operations_Distributor = 2130838159;
            
            public static int Operations_DistributorDepot = 2130838613;
            
            public static int Operations_ExclusivePromotionWarning = 2130838343;
            
            public static int Operations_FillQuestionnaires_Mandatory = 2130837605;
            
            public static int Operations_FillQuestionnaires_Prioritary = 2130837606;
            
            public static int Operations_FillSurveys_Mandatory = 2130837688;
            
            public static int Operations_FillSurveys_Optional = 2130837689;
            
            public static int Operations_FillSurveys_Prioritary = 2130837690;
            
            public static int Operations_Finished = 2130838454;
            
            public static int Operations_GeneratingOrder = 2130838642;
            
            public static int Operations_GeneratingSale = 2130838901;
            
            public static int Operations_GlobalDiscounts = 2130838180;
            
            public static int Operations_Header = 2130838143;
            
            public static int Operations_LineDiscounts = 2130838181;
            
            public static int Operations_LineNo = 2130838623;
            
            public static int Operations_Links = 2130838816;
            
            public static int Operations_MainComment = 2130838278;
            
            public static int Operations_MainOrder = 2130838306;
            
            public static int Operations_MainOrderMaxDiscountExceeded = 2130838336;
            
            public static int Operations_MainOrderMinValueRestriction = 2130838347;
            
            public static int Operations_MainQuantity = 2130838254;
            
            public static int Operations_ManagementUnit = 2130838496;
            
            public static int Operations_MinPrice = 2130838276;
            
            public static int Operations_MinPriceWithVAT = 2130838277;
            
            public static int Operations_MinQuantityStockValidation = 2130838893;
            
            public static int Operations_MinQuantityValidation = 2130838894;
            
            public static int Operations_MinValueForDiscountsMainOrderRestriction = 2130838348;
            
            public static int Operations_MinValueForDiscountsRetailOrderRestriction = 2130838349;
            
            public static int Operations_MinValueForDiscountsSaleRestriction = 2130838350;
            
            public static int Operations_MissingExchangeRate = 2130838287;
            
            public static int Operations_ModifyPendingOrder = 2130838129;
            
            public static int Operations_ModifyPendingOrders = 2130838130;
            
            public static int Operations_ModifyPendingReturn = 2130838131;
            
            public static int Operations_ModifyPendingReturns = 2130838132;
            
            public static int Operations_ModifyPendingSale = 2130838133;
            
            public static int Operations_ModifyPendingSales = 2130838134;
            
            public static int Operations_NewOrder = 2130838145;
            
            public static int Operations_NewReceipt = 2130838144;
            
            public static int Operations_NewReturn = 2130838148;
            
            public static int Operations_NewSale = 2130838149;
            
            public static int Operations_NoBankAvailable = 2130838604;
            
            public static int Operations_NoDepotAvailable = 2130838161;
            
            public static int Operations_NoDistributorDepotAvailable = 2130838193;
            
            public static int Operations_NoOrderToPreview = 2130838448;
            
            public static int Operations_NoPaymentModeAvailable = 2130838605;
            
            public static int Operations_NoPaymentTypeAvailable = 2130838606;
            
            public static int Operations_NoProductFound = 2130838670;
            
            public static int Operations_NoReturnToPreview = 2130838450;
            
            public static int Operations_NoSaleToPreview = 2130838449;
            
            public static int Operations_Operator = 2130838160;
            
            public static int Operations_OrderDate = 2130838628;
            
            public static int Operations_OrderDerogation = 2130838735;
            
            public static int Operations_OrderDerogationQuestion = 2130838733;
            
            public static int Operations_OrderInFullLockQuestion = 2130838128;
            
            public static int Operations_OrderPreview = 2130838480;
            
            public static int Operations_OrderProposal = 2130838221;
            
            public static int Operations_OrderProposalConfirmation = 2130838977;
            
            public static int Operations_OrderProposalConfirmation1 = 2130838222;
            
            public static int Operations_OrderProposalConfirmation2 = 2130838945;
            
            public static int Operations_OrderProposalConfirmationX = 2130838946;
            
            public static int Operations_OrderProposalReplaceConfirmation = 2130838631;
            
            public static int Operations_OrderProposalType_AverageSales = 2130838947;
            
            public static int Operations_OrderProposalType_LastOrder = 2130838948;
            
            public static int Operations_OrderProposalType_LastWeekOrder = 2130838949;
            
            public static int Operations_OrderProposalType_ProductCounter = 2130838974;
            
            public static int Operations_OrderProposalUnavailable = 2130838223;
            
            public static int Operations_OrderWithoutDetails = 2130838194;
            
            public static int Operations_Ordered = 2130838839;
            
            public static int Operations_PaymentTerm = 2130838162;
            
            public static int Operations_PaymentTermDerogationConfirmation = 2130838748;
            
            public static int Operations_PaymentTermDerogationNotNeeded = 2130838749;
            
            public static int Operations_PendingStockNotesConfirmation = 2130838608;
            
            public static int Operations_PriceInfo = 2130838311;
            
            public static int Operations_ProductDetails = 2130838308;
            
            public static int Operations_ProductHistory = 2130838182;
            
            public static int Operations_ProductPriceValidationError = 2130838339;
            
            public static int Operations_ProductPriceValidationWarning = 2130838340;
            
            public static int Operations_PromotionQuantityValidation = 2130838301;
            
            public static int Operations_Quantity = 2130838255;
            
            public static int Operations_QuantityStockValidation = 2130838302;
            
            public static int Operations_RealSalesUnavailable = 2130838603;
            
            public static int Operations_RebateQuantity = 2130838288;
            
            public static int Operations_RetailComment = 2130838279;
            
            public static int Operations_RetailOrder = 2130838307;
            
            public static int Operations_RetailOrderMaxDiscountExceeded = 2130838337;
            
            public static int Operations_RetailOrderMinValueRestriction = 2130838351;
            
            public static int Operations_RetailQuantity = 2130838256;
            
            public static int Operations_ReturnMaxDiscountExceeded = 2130838609;
            
            public static int Operations_ReturnPreview = 2130838481;
            
            public static int Operations_ReturnType = 2130838469;
            
            public static int Operations_ReturnWithoutDetails = 2130838195;
            
            public static int Operations_SaleMaxDiscountExceeded = 2130838338;
            
            public static int Operations_SaleMinValueRestriction = 2130838470;
            
            public static int Operations_SalePreview = 2130838482;
            
            public static int Operations_SaleProposal = 2130838897;
            
            public static int Operations_SaleProposalConfirmation = 2130838898;
            
            public static int Operations_SaleProposalConfirmation2 = 2130838950;
            
            public static int Operations_SaleProposalConfirmation3 = 2130838951;
            
            public static int Operations_SaleProposalReplaceConfirmation = 2130838899;
            
            public static int Operations_SaleProposalType_AverageSales = 2130838952;
            
            public static int Operations_SaleProposalType_LastSale = 2130838953;
            
            public static int Operations_SaleProposalType_LastWeekSale = 2130838954;
            
            public static int Operations_SaleProposalType_ProductCounter = 2130838975;
            
            public static int Operations_SaleProposalUnavailable = 2130838900;
            
            public static int Operations_SaleType = 2130838471;
            
            public static int Operations_SaleWithoutDetails = 2130838196;
            
            public static int Operations_SalesPotentialUnavailable = 2130838638;
            
            public static int Operations_SeeNextLine = 2130838870;
            
            public static int Operations_UndeliveredProposal = 2130838224;
            
            public static int Operations_UndeliveredProposalReplaceConfirmation = 2130838629;
            
            public static int Operations_UndeliveredProposalUnavailable = 2130838225;
            
            public static int Operations_Unfinished = 2130838455;
            
            public static int Operations_UpdatedQuantitiesForConversion = 2130838973;
            
            public static int Operations_VanStock = 2130838478;
            
            public static int Orders_CannotDeleteFirstOrder = 2130838428;
            
            public static int Orders_CannotFinalizeUnknownOrder = 2130838429;
            
            public static int Orders_CannotModifyUnknownOrder = 2130838430;
            
            public static int Orders_CheckingDerogation = 2130838740;
            
            public static int Orders_ConfirmDeleteOrder = 2130838431;
            
            public static int Orders_DeliveredInfo = 2130838874;
            
            public static int Orders_DerogationRequests = 2130838741;
            
            public static int Orders_OnlineStockError = 2130838965;
            
            public static int Orders_OnlineStockNoChanges = 2130838962;
            
            public static int Orders_OnlineStockProductChanges = 2130838963;
            
            public static int Orders_OnlineStockTimout = 2130838966;
            
            public static int Orders_OnlineStockUpdating = 2130838964;
            
            public static int Orders_OrderMaxQuantityExceeded = 2130838868;
            
            public static int Orders_OrderMaxWeightExceeded = 2130838869;
            
            public static int Orders_OrderMinDeliveryDate = 2130838871;
            
            public static int Orders_UnconfirmedOrders = 2130838517;
            
            public static int Orders_UnconfirmedOrdersQuestion = 2130838512;
            
            public static int Orders_ViewDerogation = 2130838742;
            
            public static int PackagingsView_Title = 2130838459;
            
            public static int PasswordView_Title = 2130837956;
            
            public static int PaymentTypes_Advance = 2130837608;
            
            public static int PaymentTypes_CustomerTerm = 2130837609;
            
            public static int PaymentTypes_DownPayment = 2130837610;
            
            public static int PaymentTypes_ExplicitTerm = 2130837611;
            
            public static int PaymentTypes_OwnerTerm = 2130837612;
            
            public static int PaymentTypes_PreferredDay = 2130837613;
            
            public static int PaymentTypes_Term = 2130837614;
            
            public static int PdfService_NoPdfViewer = 2130837845;
            
            public static int PictureInfoCategory_Comment = 2130838059;
            
            public static int PictureInfoCategory_Tags = 2130838060;
            
            public static int Pictures_DeletePictureConfirmation = 2130838011;
            
            public static int Pictures_DownloadingImage = 2130838044;
            
            public static int Pictures_EnterPictureComment = 2130838009;
            
            public static int Pictures_MinimumMandatoryPictures = 2130838619;
            
            public static int Pictures_PictureInPending = 2130838003;
            
            public static int Pictures_PictureInfo = 2130838005;
            
            public static int Pictures_PictureInfoTitle = 2130838061;
            
            public static int Pictures_PictureSynchronized = 2130838010;
            
            public static int Pictures_PictureUnavailable = 2130838004;
            
            public static int Pictures_RetakePicture = 2130838888;
            
            public static int Pictures_TotalTaken = 2130838008;
            
            public static int Pictures_UploadPicture = 2130838889;
            
            public static int PreSalesFeatures_Derogations = 2130837789;
            
            public static int PreSalesFeatures_Distribution = 2130837615;
            
            public static int PreSalesFeatures_Offers = 2130837616;
            
            public static int Prices_ExchangeRates = 2130838805;
            
            public static int Prices_MissingTodayExchangeRates = 2130838518;
            
            public static int PrintConfigurationInfo_EmptyProposedSeries = 2130837669;
            
            public static int PrintConfigurationInfo_InvalidCopiesNumber = 2130837670;
            
            public static int PrintConfigurationInfo_InvalidProposedSeries = 2130837671;
            
            public static int PrintConfigurationInfo_InvalidProposedSeriesLength = 2130837672;
            
            public static int PrintConfigurationInfo_MissingPrintLayout = 2130837673;
            
            public static int PrintConfigurationInfo_MissingPrintTemplate = 2130837674;
            
            public static int Printing_BluetoothNotStarted = 2130837841;
            
            public static int Printing_BluetoothUnavailable = 2130838411;
            
            public static int Printing_CannotConnect = 2130837842;
            
            public static int Printing_ChooseBluetoothPrinter = 2130838508;
            
            public static int Printing_ConfigurationCaption = 2130838377;
            
            public static int Printing_ConsumedDocumentSeries = 2130838412;
            
            public static int Printing_Contact = 2130838378;
            
            public static int Printing_ContinuePrinting = 2130838413;
            
            public static int Printing_CopiesNumber = 2130838379;
            
            public static int Printing_Delegate = 2130838380;
            
            public static int Printing_DeviceNotFound = 2130837843;
            
            public static int Printing_DocumentsCaption = 2130838414;
            
            public static int Printing_EmptyTemplateSelection = 2130838465;
            
            public static int Printing_ErrorGettingPropertyValue = 2130837692;
            
            public static int Printing_ErrorObjectType = 2130837693;
            
            public static int Printing_ErrorWrite = 2130837844;
            
            public static int Printing_ICIssuedBy = 2130838381;
            
            public static int Printing_ICNumber = 2130838382;
            
            public static int Printing_ICSerial = 2130838383;
            
            public static int Printing_InvalidPrintMode = 2130838415;
            
            public static int Printing_MissingBluetoothAddress = 2130838416;
            
            public static int Printing_PersonalCode = 2130838384;
            
            public static int Printing_PrintAll = 2130838683;
            
            public static int Printing_PrintFinished = 2130838417;
            
            public static int Printing_PrintLayout = 2130838386;
            
            public static int Printing_PrintTemplate = 2130838387;
            
            public static int Printing_Printing = 2130838385;
            
            public static int Printing_RegistrationNo = 2130838388;
            
            public static int Printing_Shipping = 2130838389;
            
            public static int Printing_UnavailableDocumentSeries = 2130838418;
            
            public static int Printing_Vehicle = 2130838390;
            
            public static int ProductBarcodes_ConfirmDeleteAllSeries = 2130838828;
            
            public static int ProductBarcodes_ScanningFailed = 2130838829;
            
            public static int ProductBatches_Caption = 2130838494;
            
            public static int ProductBatches_DeleteConfirmation = 2130838495;
            
            public static int ProductHistoryView_Title = 2130838458;
            
            public static int ProductInfo_FillInfoTitle = 2130838834;
            
            public static int ProductInfo_MandatoryNotCompleted = 2130838864;
            
            public static int ProductInfo_ResultsTitle = 2130838835;
            
            public static int ProductInfo_SearchByCustomerAndInfo = 2130838920;
            
            public static int ProductInfo_SearchByInfo = 2130838921;
            
            public static int ProductInfo_TabInformation = 2130838836;
            
            public static int ProductManager_BaseMeasureUnit = 2130837706;
            
            public static int ProductSeries_ConfirmDeleteSeries = 2130838825;
            
            public static int ProductSeries_IncompleteSeries = 2130838819;
            
            public static int ProductSeries_SeriesAlreadyExists = 2130838820;
            
            public static int ProductSeries_SeriesCompleted = 2130838821;
            
            public static int ProductSeries_SeriesInvalid = 2130838826;
            
            public static int ProductSeries_SeriesMinLengthWarning = 2130838822;
            
            public static int Product_DetailsShortName = 2130838567;
            
            public static int Product_DetailsTitle = 2130838565;
            
            public static int Product_Series = 2130838823;
            
            public static int Products_FiltersTitle = 2130838198;
            
            public static int Products_SearchByBarcode = 2130838632;
            
            public static int Products_SearchByNameOrCode = 2130838633;
            
            public static int Products_Vandable = 2130838680;
            
            public static int PromotionInfo_Exclusive = 2130837746;
            
            public static int PromotionInfo_Iterative = 2130837747;
            
            public static int PromotionInfo_Linked = 2130837748;
            
            public static int PromotionInfo_MarkOut = 2130837749;
            
            public static int Promotions_ApplicableBonusMessage = 2130838644;
            
            public static int Promotions_Available = 2130838519;
            
            public static int Promotions_BonusValidated = 2130838520;
            
            public static int Promotions_CannotEditBonus = 2130838553;
            
            public static int Promotions_CannotEditCounter = 2130838554;
            
            public static int Promotions_ConditionMandatoryProduct = 2130838521;
            
            public static int Promotions_ConditionNotValid = 2130838591;
            
            public static int Promotions_ConditionValidated = 2130838522;
            
            public static int Promotions_CounterMinQuantityWarning = 2130838896;
            
            public static int Promotions_CounterStockWarning = 2130838555;
            
            public static int Promotions_CurrentQuantity = 2130838523;
            
            public static int Promotions_CurrentValue = 2130838524;
            
            public static int Promotions_DeleteProductsConfirmation = 2130838556;
            
            public static int Promotions_EditBonus = 2130838525;
            
            public static int Promotions_EditCondition = 2130838526;
            
            public static int Promotions_Granted = 2130838527;
            
            public static int Promotions_InvalidExtraCondition = 2130838528;
            
            public static int Promotions_InvalidPromotionBonusGroup = 2130838557;
            
            public static int Promotions_InvalidQuantityBonus = 2130838529;
            
            public static int Promotions_InvalidQuantityCondition = 2130838530;
            
            public static int Promotions_InvalidValueCondition = 2130838531;
            
            public static int Promotions_NotApplicableByBonus = 2130838558;
            
            public static int Promotions_NotApplicableByCondition = 2130838559;
            
            public static int Promotions_NotApplicableByExtraCondition = 2130838560;
            
            public static int Promotions_NotApplicableByStock = 2130838561;
            
            public static int Promotions_Pending = 2130838532;
            
            public static int Promotions_PercentBonus = 2130838533;
            
            public static int Promotions_ProductSetDescription = 2130838534;
            
            public static int Promotions_QuantityBonus = 2130838535;
            
            public static int Promotions_QuantityCondition = 2130838536;
            
            public static int Promotions_QuantityRestriction = 2130838537;
            
            public static int Promotions_ResetCounter = 2130838562;
            
            public static int Promotions_SearchByNameOrCode = 2130838545;
            
            public static int Promotions_StockExceeded = 2130838563;
            
            public static int Promotions_TotalCounter = 2130838538;
            
            public static int Promotions_TotalCounter0 = 2130838539;
            
            public static int Promotions_TotalCounter1 = 2130838540;
            
            public static int Promotions_ValueBonus = 2130838541;
            
            public static int Promotions_ValueCondition = 2130838542;
            
            public static int PropertyNames_City_CountyID = 2130837617;
            
            public static int PropertyNames_City_Name = 2130837618;
            
            public static int PropertyNames_Content = 2130837666;
            
            public static int PropertyNames_DeliveryFeedback = 2130837774;
            
            public static int PropertyNames_Derogation_DerogationReasonID = 2130837788;
            
            public static int PropertyNames_Message_Content = 2130837803;
            
            public static int PropertyNames_Message_Receiver = 2130837667;
            
            public static int PropertyNames_Message_Subject = 2130837668;
            
            public static int PropertyNames_OtherActivity_ActivityTypeID = 2130837619;
            
            public static int PropertyNames_PriceFeedback = 2130837775;
            
            public static int Questionnaires_CannotTakePhotoBeforeResponses = 2130837957;
            
            public static int Questionnaires_CaptionFill = 2130837905;
            
            public static int Questionnaires_ConfirmDelete = 2130837906;
            
            public static int Questionnaires_DeleteGroupConfirmation = 2130837958;
            
            public static int Questionnaires_DeleteQuestionConfirmation = 2130837959;
            
            public static int Questionnaires_InvalidIRJsonResult = 2130838971;
            
            public static int Questionnaires_InvalidQuestionResponse = 2130838902;
            
            public static int Questionnaires_MandatoryGroupWarning = 2130838078;
            
            public static int Questionnaires_MandatoryWarning = 2130837907;
            
            public static int Questionnaires_NoDeleteGroupWithIRRespones = 2130838958;
            
            public static int Questionnaires_NoDeleteGroupWithPhoto = 2130837960;
            
            public static int Questionnaires_NoDeleteLastGroupQuestions = 2130837961;
            
            public static int Questionnaires_NoDeleteLastQuestionAnswer = 2130837962;
            
            public static int Questionnaires_NoDeleteLastQuestionWithTakenPhotoGroup = 2130837963;
            
            public static int Questionnaires_NoDeleteQuestionWithIRResponse = 2130838972;
            
            public static int Questionnaires_RequireAllGroupTakePhoto = 2130837964;
            
            public static int Questionnaires_SearchByQuestionnaire = 2130838045;
            
            public static int Questionnaires_SearchByQuestionnaireAndCustomer = 2130838046;
            
            public static int Questionnaires_TabCoaching = 2130838721;
            
            public static int Questionnaires_TabControl = 2130838722;
            
            public static int Questionnaires_TabMonitoring = 2130838723;
            
            public static int Reasons_Caption = 2130838583;
            
            public static int Reasons_CaptionOrder = 2130838584;
            
            public static int Reasons_CaptionSale = 2130838585;
            
            public static int Reasons_MandatorySelection = 2130838602;
            
            public static int Reasons_SelectOrderMissingReason = 2130838586;
            
            public static int Reasons_SelectOrderSaleMissingReason = 2130838587;
            
            public static int Reasons_SelectSaleMissingReason = 2130838588;
            
            public static int ReceiptTypes_Advance = 2130837663;
            
            public static int ReceiptTypes_Invoices = 2130837664;
            
            public static int ReceiptTypes_Value = 2130837665;
            
            public static int ReceiptValidation_AlreadyCashed = 2130838212;
            
            public static int ReceiptValidation_IssueDateGreaterThenDueDate = 2130838955;
            
            public static int ReceiptValidation_IssueDateMandatory = 2130838939;
            
            public static int ReceiptValidation_MaximumCashAllowed = 2130838213;
            
            public static int ReceiptValidation_MaximumCashValueReached = 2130838296;
            
            public static int ReceiptValidation_SelectInvoices = 2130838419;
            
            public static int ReceiptValidation_ValueGreaterThan = 2130838214;
            
            public static int ReceiptValidation_ValueReached = 2130838215;
            
            public static int Receipt_AdvanceConfirmation = 2130838240;
            
            public static int Receipt_Canceled = 2130837745;
            
            public static int Receipt_CashValue = 2130838236;
            
            public static int Receipt_ChooseSeriesActivate = 2130838229;
            
            public static int Receipt_Confirmation = 2130838297;
            
            public static int Receipt_DueDate = 2130838216;
            
            public static int Receipt_ForAllOwnersCustomers = 2130838217;
            
            public static int Receipt_IssueDate = 2130838940;
            
            public static int Receipt_MandatoryPaymentMode = 2130838230;
            
            public static int Receipt_MandatorySeries = 2130838231;
            
            public static int Receipt_NewReceipt = 2130838218;
            
            public static int Receipt_NoSeriesAvailable = 2130838232;
            
            public static int Receipt_ReceiptDetails = 2130838298;
            
            public static int Receipt_SelectedUnpaidInvoices = 2130838299;
            
            public static int Receipt_SeriesMaxLengthExcedeed = 2130838233;
            
            public static int Receipt_Type = 2130838219;
            
            public static int Receipt_UnconfirmedValue = 2130838237;
            
            public static int Receipt_UnpaidValue = 2130838238;
            
            public static int Receipt_ValueDifference = 2130838234;
            
            public static int Receipts_CancelConfirmation = 2130838316;
            
            public static int Receipts_CannotPrintDocumentType = 2130838317;
            
            public static int Receipts_CombinedPrintTemplateValidation = 2130838630;
            
            public static int Receipts_ConfirmPrintReceipt = 2130838318;
            
            public static int Receipts_ConfirmReprintReceipt = 2130838319;
            
            public static int Receipts_CreditRestrictionsViolated = 2130838320;
            
            public static int Receipts_EmptySelectionWarning = 2130838321;
            
            public static int Receipts_ExcludeInvalidated = 2130838840;
            
            public static int Receipts_IssueDays = 2130838624;
            
            public static int Receipts_NoPermissionForCancelPrintedReceipts = 2130838322;
            
            public static int Receipts_NoPrintLayoutOnSeries = 2130838323;
            
            public static int Receipts_OverdueDays = 2130838626;
            
            public static int Receipts_PaidValue = 2130838625;
            
            public static int ReportCategory_DeliveredOrders = 2130837764;
            
            public static int ReportCategory_Orders = 2130837765;
            
            public static int ReportCategory_Receipts = 2130837766;
            
            public static int ReportCategory_Returns = 2130837767;
            
            public static int ReportCategory_Sales = 2130837768;
            
            public static int ReportType_OrdersDeliveredValue = 2130837750;
            
            public static int ReportType_OrdersDeliveredValueWithoutVAT = 2130837751;
            
            public static int ReportType_OrdersDeliveredWeight = 2130837752;
            
            public static int ReportType_OrdersValue = 2130837753;
            
            public static int ReportType_OrdersValueWithoutVAT = 2130837754;
            
            public static int ReportType_OrdersWeight = 2130837755;
            
            public static int ReportType_ReceiptsPaymentModeValue = 2130837756;
            
            public static int ReportType_ReceiptsTotalValue = 2130837757;
            
            public static int ReportType_ReturnsValue = 2130837758;
            
            public static int ReportType_ReturnsValueWithoutVAT = 2130837759;
            
            public static int ReportType_ReturnsWeight = 2130837760;
            
            public static int ReportType_SalesValue = 2130837761;
            
            public static int ReportType_SalesValueWithoutVAT = 2130837762;
            
            public static int ReportType_SalesWeight = 2130837763;
            
            public static int ResourcesGeolocation_IsNotAllowed = 2130838922;
            
            public static int SQLiteDatabase_CannotPerformBackup = 2130837839;
            
            public static int Sale_ReceiptMaxValueExceeded = 2130837675;
            
            public static int Sale_ReceiptPaymentModeWarning = 2130837676;
            
            public static int SalesFeatures_Assortments = 2130837624;
            
            public static int SalesFeatures_CreditController = 2130837620;
            
            public static int SalesFeatures_CurrencyPrices = 2130837621;
            
            public static int SalesFeatures_GPS = 2130837622;
            
            public static int SalesFeatures_Messages = 2130837623;
            
            public static int SalesFeatures_Promotions = 2130837625;
            
            public static int SalesFeatures_SyncOnline = 2130837626;
            
            public static int SalesFeatures_Targets = 2130837627;
            
            public static int Sales_CannotFinalizeUnknownReturn = 2130838483;
            
            public static int Sales_CannotFinalizeUnknownSale = 2130838484;
            
            public static int Sales_CannotModifyUnknownReturn = 2130838485;
            
            public static int Sales_CannotModifyUnknownSale = 2130838486;
            
            public static int Sales_ConfirmCancelReturn = 2130838510;
            
            public static int Sales_ConfirmCancelSale = 2130838511;
            
            public static int Sales_ConfirmDeleteReturn = 2130838487;
            
            public static int Sales_ConfirmDeleteSale = 2130838488;
            
            public static int Sales_CreditRestrictionsCancelReturn = 2130838489;
            
            public static int Sales_CreditRestrictionsDeleteReturn = 2130838490;
            
            public static int Sales_IncompleteReturn = 2130838491;
            
            public static int Sales_UnconfirmedReturns = 2130838515;
            
            public static int Sales_UnconfirmedReturnsWarning = 2130838513;
            
            public static int Sales_UnconfirmedSales = 2130838516;
            
            public static int Sales_UnconfirmedSalesWarning = 2130838514;
            
            public static int Security_MandatoryChangePassword = 2130838956;
            
            public static int SelectionCounterF = 2130837837;
            
            public static int SelectionCounterM = 2130837838;
            
            public static int Settings_Bluetooth = 2130838420;
            
            public static int Settings_BluetoothDescription = 2130838421;
            
            public static int Settings_BluetoothIsOff = 2130838832;
            
            public static int Settings_BluetoothIsOn = 2130838833;
            
            public static int Settings_BluetoothSystemSettings = 2130838498;
            
            public static int Settings_ChooseBluetoothTitle = 2130838499;
            
            public static int Settings_CustomersCategory = 2130838013;
            
            public static int Settings_HideProductsWithoutStock = 2130838200;
            
            public static int Settings_HideProductsWithoutStockDescription = 2130838201;
            
            public static int Settings_MobilePrinter = 2130838422;
            
            public static int Settings_MobilePrinterDescription = 2130838423;
            
            public static int Settings_NoPrinterSelected = 2130838500;
            
            public static int Settings_PrintCategory = 2130838424;
            
            public static int Settings_PrintTestPage = 2130838501;
            
            public static int Settings_ProductsCategory = 2130838202;
            
            public static int Settings_QuestionPrintTestPage = 2130838502;
            
            public static int Settings_SearchCustomersByAddress = 2130838014;
            
            public static int Settings_SearchCustomersByAddressDescription = 2130838015;
            
            public static int Settings_SyncProfileServerAddress = 2130838017;
            
            public static int Settings_SyncProfileServerAddressDescription = 2130838018;
            
            public static int Settings_SyncProfileUser = 2130838019;
            
            public static int Settings_SyncProfileUserDescription = 2130838020;
            
            public static int Settings_SynchronizationCategory = 2130838016;
            
            public static int Settings_Title = 2130837965;
            
            public static int Settings_UseExitVisitConfirmation = 2130838021;
            
            public static int Settings_UseExitVisitConfirmationDescription = 2130838022;
            
            public static int Settings_UseRFIDBarcodeScanner = 2130838830;
            
            public static int Settings_UseRFIDBarcodeScannerDescription = 2130838831;
            
            public static int Settings_UseRecommendedProducts = 2130838203;
            
            public static int Settings_UseRecommendedProductsDescription = 2130838204;
            
            public static int Settings_UseSyncOnline = 2130838023;
            
            public static int Settings_UseSyncOnlineDescription = 2130838024;
            
            public static int Signature_ContactSignature = 2130838658;
            
            public static int Signature_EmployeeSignature = 2130838659;
            
            public static int Signature_Signature = 2130838804;
            
            public static int SortDirection_Ascending = 2130837849;
            
            public static int SortDirection_Descending = 2130837850;
            
            public static int Sorting_Direction = 2130837851;
            
            public static int Sorting_SortBy = 2130837852;
            
            public static int StockDocumentDetails_Title = 2130838358;
            
            public static int StockDocumentTypes_StockAdjustment = 2130837702;
            
            public static int StockDocumentTypes_StockNote = 2130837703;
            
            public static int StockDocumentTypes_StockRequest = 2130837704;
            
            public static int StockDocumentTypes_UnloadingNote = 2130837705;
            
            public static int StockDocuments_ConfirmCancelStockDocument = 2130838359;
            
            public static int StockDocuments_ConfirmDeleteStockDocument = 2130838360;
            
            public static int StockDocuments_ConfirmDeleteStockRequest = 2130838361;
            
            public static int StockDocuments_ConfirmLoadAllStock = 2130838362;
            
            public static int StockDocuments_ConfirmLoadStock = 2130838363;
            
            public static int StockDocuments_ConfirmPrintStockDocument = 2130838364;
            
            public static int StockDocuments_ConfirmReprintStockDocument = 2130838365;
            
            public static int StockDocuments_EmptyEmployeeStock = 2130838366;
            
            public static int StockDocuments_ExpirationDate = 2130838546;
            
            public static int StockDocuments_FilterTitle = 2130838367;
            
            public static int StockDocuments_InvalidDamaged = 2130838432;
            
            public static int StockDocuments_InvalidQuantity = 2130838433;
            
            public static int StockDocuments_Load = 2130838368;
            
            public static int StockDocuments_LoadAll = 2130838369;
            
            public static int StockDocuments_Loaded = 2130838370;
            
            public static int StockDocuments_Loading = 2130838371;
            
            public static int StockDocuments_MandatoryComment = 2130838434;
            
            public static int StockDocuments_NewStockAdjustment = 2130838372;
            
            public static int StockDocuments_NewStockRequest = 2130838373;
            
            public static int StockDocuments_NewStockUnload = 2130838374;
            
            public static int StockDocuments_PendingSalesTotalUnloadWarning = 2130838435;
            
            public static int StockDocuments_PendingSalesWarning = 2130838436;
            
            public static int StockDocuments_PreviewRequest = 2130838437;
            
            public static int StockDocuments_StockAdjustmentWithoutDetails = 2130838438;
            
            public static int StockDocuments_StockNotes = 2130838682;
            
            public static int StockDocuments_StockRequestWithoutDetails = 2130838439;
            
            public static int StockDocuments_UnloadType = 2130838441;
            
            public static int StockDocuments_UnloadingNoteWithoutDetails = 2130838440;
            
            public static int StockDocuments_Warning = 2130838442;
            
            public static int StockRequestDetails_Title = 2130838375;
            
            public static int StockRequest_FilterAggregate = 2130838444;
            
            public static int StockRequest_FilterPeriod = 2130838445;
            
            public static int StockRequest_GenerateProposal = 2130838446;
            
            public static int StockRequest_ProposalTitle = 2130838447;
            
            public static int StockUnloadType_Partial = 2130837699;
            
            public static int StockUnloadType_Return = 2130837700;
            
            public static int StockUnloadType_Total = 2130837701;
            
            public static int SurveyOperations_Packaging = 2130837769;
            
            public static int SurveyOperations_Price = 2130837770;
            
            public static int SurveyOperations_Stock = 2130837771;
            
            public static int Survey_All = 2130837772;
            
            public static int Surveys_FillSurveyViewTitle = 2130838497;
            
            public static int Surveys_GeneralSurvey = 2130838327;
            
            public static int Surveys_PackagingSurvey = 2130838328;
            
            public static int Surveys_PriceSurvey = 2130838329;
            
            public static int Surveys_StockSurvey = 2130838330;
            
            public static int Surveys_TabProducts = 2130838303;
            
            public static int Surveys_TabQuestions = 2130838304;
            
            public static int SyncError_ClientDeviceChanged = 2130837506;
            
            public static int SyncError_InitSync = 2130837507;
            
            public static int SyncError_InstallApplicationNotAllowed = 2130837508;
            
            public static int SyncError_InvalidUsernameOrPassword = 2130837509;
            
            public static int SyncError_ServerIsChanged = 2130837510;
            
            public static int SyncError_UpdateClient = 2130837511;
            
            public static int SyncMessage_CreateDataStructure = 2130837512;
            
            public static int SyncMessage_CreateTable = 2130837513;
            
            public static int SyncMessage_FileUploaded = 2130837514;
            
            public static int SyncMessage_GetApplication = 2130837515;
            
            public static int SyncMessage_GetFiles = 2130837516;
            
            public static int SyncMessage_GetItem = 2130837517;
            
            public static int SyncMessage_GetServerData = 2130837518;
            
            public static int SyncMessage_Init = 2130837519;
            
            public static int SyncMessage_PreparePutFile = 2130837520;
            
            public static int SyncMessage_PrepareSyncData = 2130837521;
            
            public static int SyncMessage_PutClientData = 2130837522;
            
            public static int SyncMessage_PutFiles = 2130837523;
            
            public static int SyncMessage_PutItem = 2130837524;
            
            public static int SyncMessage_SyncData = 2130837525;
            
            public static int SynchronizationConfig_ComfirmUpdateSettings = 2130838809;
            
            public static int SynchronizationConfig_ErrorDeleteProfile = 2130838846;
            
            public static int SynchronizationConfig_ErrorEditProfile = 2130838847;
            
            public static int SynchronizationConfig_ErrorExistsDatabase = 2130838810;
            
            public static int SynchronizationConfig_ErrorNewProfile = 2130838848;
            
            public static int SynchronizationConfig_ErrorTooManyProfiles = 2130838811;
            
            public static int SynchronizationConfig_NotFoundSettings = 2130838812;
            
            public static int SynchronizationConfig_RecoveryProfile = 2130838928;
            
            public static int SynchronizationConfig_UpdatedSettings = 2130838813;
            
            public static int Synchronization_BackupNotFound = 2130838841;
            
            public static int Synchronization_Caption = 2130837966;
            
            public static int Synchronization_ConfirmDeleteDatabase = 2130837967;
            
            public static int Synchronization_ConfirmDeleteDatabaseAndPictures = 2130838914;
            
            public static int Synchronization_CorruptedDB = 2130838842;
            
            public static int Synchronization_DatabaseDeletedMessage = 2130837968;
            
            public static int Synchronization_DeleteCurrentProfileConfirmation = 2130837969;
            
            public static int Synchronization_EditProfileCaption = 2130837970;
            
            public static int Synchronization_ErrorLogExported = 2130838115;
            
            public static int Synchronization_ErrorSendDB = 2130838862;
            
            public static int Synchronization_ErrorUrlNotReachable = 2130838865;
            
            public static int Synchronization_GetInfoConfirmation = 2130837971;
            
            public static int Synchronization_MandatoryServerName = 2130837972;
            
            public static int Synchronization_MandatoryServerUrl = 2130837973;
            
            public static int Synchronization_MandatoryUserName = 2130837974;
            
            public static int Synchronization_NeedSyncDataOnceDay = 2130838857;
            
            public static int Synchronization_NeedSyncOrders = 2130838858;
            
            public static int Synchronization_NeedSyncPhotosOnceDay = 2130838859;
            
            public static int Synchronization_NeedSyncReceipts = 2130838860;
            
            public static int Synchronization_NeedSyncSales = 2130838861;
            
            public static int Synchronization_PrepareLocalDatabase = 2130838933;
            
            public static int Synchronization_RestoreFailed = 2130838843;
            
            public static int Synchronization_RestoreSuccess = 2130838844;
            
            public static int Synchronization_SendInfoConfirmation = 2130837975;
            
            public static int Synchronization_SyncFinishedSuccessfully = 2130837976;
            
            public static int Synchronization_SyncUnsuccessfull = 2130837977;
            
            public static int Targets_Achieved = 2130838570;
            
            public static int Targets_AchievedPercent = 2130838571;
            
            public static int Targets_AllCustomers = 2130838572;
            
            public static int Targets_Chart = 2130838671;
            
            public static int Targets_DailyAchieved = 2130838573;
            
            public static int Targets_DailyAchievedPercent = 2130838574;
            
            public static int Targets_DailyTarget = 2130838575;
            
            public static int Targets_Details = 2130838672;
            
            public static int Targets_DetailsCaption = 2130838576;
            
            public static int Targets_EndDate = 2130838577;
            
            public static int Targets_MissingSaleDays = 2130838578;
            
            public static int Targets_ProductsSold = 2130838579;
            
            public static int Targets_Remaining = 2130838580;
            
            public static int Targets_ShowAllExpressionCustomers = 2130838938;
            
            public static int Targets_StartDate = 2130838581;
            
            public static int Targets_Target = 2130838589;
            
            public static int Targets_TargetPlural = 2130838590;
            
            public static int Targets_Top = 2130838582;
            
            public static int Totals_ExcludeInvalidated = 2130838863;
            
            public static int UnknownContext_DepotWithoutPrices = 2130838398;
            
            public static int UnknownContext_InactiveBank = 2130838399;
            
            public static int UnknownContext_InactiveDepot = 2130838400;
            
            public static int UnknownContext_InactivePaymentMode = 2130838401;
            
            public static int UnknownContext_MissingBankInfo = 2130838402;
            
            public static int UnknownContext_MissingCustomerInfo = 2130838403;
            
            public static int UnknownContext_MissingDepotInfo = 2130838404;
            
            public static int UnknownContext_MissingDiscountsInfo = 2130838405;
            
            public static int UnknownContext_MissingProductInfo = 2130838406;
            
            public static int UnknownContext_MissingPromotionInfo = 2130838407;
            
            public static int UnknownContext_UnassignedDepot = 2130838408;
            
            public static int UnpaidDocument_Details = 2130838239;
            
            public static int UnpaidDocuments_FilterTitle = 2130838220;
            
            public static int UnpaidInvoices_EmptySelectionWarning = 2130838732;
            
            public static int UnpaidInvoices_IncludePackagings = 2130838818;
            
            public static int UnpaidInvoices_PackagingValue = 2130838290;
            
            public static int UnpaidInvoices_PackagingsUnpaidValue = 2130838289;
            
            public static int UnpaidInvoices_ProduceUnpaidValue = 2130838291;
            
            public static int UnpaidInvoices_ProduceValue = 2130838292;
            
            public static int UnpaidInvoices_Route = 2130838264;
            
            public static int UnpaidInvoices_ShowOnlyOverdueInvoices = 2130838976;
            
            public static int UnpaidInvoices_TotalCashValue = 2130838293;
            
            public static int UnpaidInvoices_TotalUnconfirmedValue = 2130838294;
            
            public static int UnpaidInvoices_TotalUnpaidValue = 2130838295;
            
            public static int ValidationMessages_GreaterThanRelation = 2130837978;
            
            public static int ValidationMessages_InvalidArgumentValue = 2130838660;
            
            public static int ValidationMessages_InvalidPropertyLength = 2130838661;
            
            public static int ValidationMessages_InvalidUrl = 2130838817;
            
            public static int ValidationMessages_LessThanRelation = 2130837979;
            
            public static int ValidationMessages_MandatoryField = 2130837980;
            
            public static int ValidationMessages_NullOrEmptyString = 2130838662;
            
            public static int ValidationMessages_RangeRelation = 2130837981;
            
            public static int VisitDays_AtLeastOneDaySelection = 2130837988;
            
            public static int VisitDays_MoreDaysSelection = 2130837989;
            
            public static int VisitDays_NoDaySelection = 2130837990;
            
            public static int VisitDays_OneDaySelection = 2130837991;
            
            public static int Visit_MandatoryNote = 2130838618;
            
            static String() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private String() {
            }
        }
    }
}
    
#pragma warning restore 1591
