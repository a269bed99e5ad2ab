#pragma warning disable 1591

        namespace Fenrovo.Taltedex {
            public partial class Resource {
                public partial class String {
                    
                    /// <summary>
                    /// Each constant is an Android resource ID in the standard 0xPPTTEEEE layout:
                    /// package byte, type byte, then entry index. 2131296316 is 0x7F09003C, which
                    /// is package 0x7F (the app's own resources), type 0x09 (this build's string
                    /// table) and entry 0x3C.
                    /// </summary>
                    public const int AboutView_Copyright = 2131296316;
                    
                    public const int AboutView_Disclaimer = 2131296317;
                    
                    public const int AboutView_SerialNumber = 2131298010;
                    
                    public const int AboutView_Title = 2131296318;
                    
                    public const int Activities_AgendaCaption = 2131296511;
                    
                    public const int Activities_AgendaCompletedBy = 2131296512;
                    
                    public const int Activities_CreateOtherActivity = 2131296529;
                    
                    public const int Activities_CurrentAgenda = 2131296513;
                    
                    public const int Activities_DeleteActivityConfirmation = 2131296538;
                    
                    public const int Activities_HistoryAgenda = 2131296514;
                    
                    public const int Activities_InvalidNextVisitDate = 2131296319;
                    
                    public const int Activities_MandatoryAnswer = 2131296539;
                    
                    public const int Activities_NewActivity = 2131296530;
                    
                    public const int Activities_NextVisitCaption = 2131296320;
                    
                    public const int Activities_Other = 2131297139;
                    
                    public const int Activities_OtherActivities = 2131296526;
                    
                    public const int Activities_SelectActivityType = 2131296531;
                    
                    public const int Activities_TravelTime = 2131297140;
                    
                    public const int ActivityService_InvalidCurrentTime = 2131297446;
                    
                    public const int ActivityService_MidnightCurrentTime = 2131297447;
                    
                    public const int ActivityService_MissingPicturesWarning = 2131297700;
                    
                    public const int AgendaCategory_Current = 2131296515;
                    
                    public const int AgendaCategory_History = 2131296516;
                    
                    public const int AggregateFunction_Avg = 2131297610;
                    
                    public const int AggregateFunction_Max = 2131297611;
                    
                    public const int AggregateFunction_Min = 2131297612;
                    
                    public const int AggregateFunction_None = 2131297613;
                    
                    public const int AggregateFunction_Sum = 2131297614;
                    
                    /// <summary>
                    /// ApplicationName and Hello have lower entry indexes than the feature strings.
                    /// Entry order follows how the resource tool merged the inputs, so no meaning
                    /// should be read from it.
                    /// </summary>
                    public const int ApplicationName = 2131296315;
                    
                    public const int AssetRequestType_DecorationInstall = 2131297711;
                    
                    public const int AssetRequestType_FridgeInstall = 2131297712;
                    
                    public const int AssetRequestType_Relocation = 2131297713;
                    
                    public const int AssetRequestType_Service = 2131297714;
                    
                    public const int AssetRequestType_Uninstall = 2131297715;
                    
                    public const int Assets_AllowedProducts = 2131297253;
                    
                    public const int Assets_AlreadyUnderProcessing = 2131297352;
                    
                    public const int Assets_AssetDetails = 2131297240;
                    
                    public const int Assets_AssetInstallRequest = 2131297222;
                    
                    public const int Assets_AssetSurvey = 2131297262;
                    
                    public const int Assets_AssetSurveyPlural = 2131297264;
                    
                    public const int Assets_Available = 2131297343;
                    
                    public const int Assets_AvailableDecorations = 2131297983;
                    
                    public const int Assets_Brand = 2131297252;
                    
                    public const int Assets_Capacity = 2131297237;
                    
                    public const int Assets_Category = 2131297238;
                    
                    public const int Assets_ChangeWarehouse = 2131297371;
                    
                    public const int Assets_Choose = 2131297344;
                    
                    public const int Assets_Condition = 2131297221;
                    
                    public const int Assets_ConfirmDeleteInventory = 2131297254;
                    
                    public const int Assets_ConfirmDeleteRequest = 2131297235;
                    
                    public const int Assets_ConfirmDeleteSurvey = 2131297263;
                    
                    public const int Assets_ConformContract = 2131297261;
                    
                    public const int Assets_CouldNotReleasePrevious = 2131297345;
                    
                    public const int Assets_CouldNotReserveSelected = 2131297346;
                    
                    public const int Assets_CouldNotUpdateSelected = 2131297372;
                    
                    public const int Assets_CouldNotVerifyAvailability = 2131297353;
                    
                    public const int Assets_Decoration = 2131297218;
                    
                    public const int Assets_DecorationPlural = 2131297219;
                    
                    public const int Assets_DecorationSelectWarning = 2131297236;
                    
                    public const int Assets_DecorationsInstallRequest = 2131297220;
                    
                    public const int Assets_EnergyConsumption = 2131297239;
                    
                    public const int Assets_InstallRequestDetails = 2131297232;
                    
                    public const int Assets_InstallationArea = 2131297223;
                    
                    public const int Assets_InstallationDate = 2131297241;
                    
                    public const int Assets_Installed = 2131297373;
                    
                    public const int Assets_InstalledAt = 2131297374;
                    
                    public const int Assets_Inventory = 2131297255;
                    
                    public const int Assets_InventoryAt = 2131297985;
                    
                    public const int Assets_InventoryDate = 2131297986;
                    
                    public const int Assets_InventoryNo = 2131297242;
                    
                    public const int Assets_InventoryPlural = 2131297256;
                    
                    public const int Assets_LastInventoryDate = 2131297243;
                    
                    public const int Assets_MalfunctionType = 2131297224;
                    
                    public const int Assets_Manufacturer = 2131297244;
                    
                    public const int Assets_MonthlySales = 2131297266;
                    
                    public const int Assets_MonthlyTarget = 2131297245;
                    
                    public const int Assets_MoveToWarehouse = 2131297375;
                    
                    public const int Assets_ProductSelectWarning = 2131297260;
                    
                    public const int Assets_ProductionCountry = 2131297246;
                    
                    public const int Assets_PurchaseDate = 2131297247;
                    
                    public const int Assets_RefrigerantType = 2131297248;
                    
                    public const int Assets_RelocatedFrom = 2131297351;
                    
                    public const int Assets_RelocatedTo = 2131297350;
                    
                    public const int Assets_Relocation = 2131297349;
                    
                    public const int Assets_RelocationRequestNo = 2131297354;
                    
                    public const int Assets_Request = 2131297225;
                    
                    public const int Assets_RequestDate = 2131297226;
                    
                    public const int Assets_RequestPlural = 2131297227;
                    
                    public const int Assets_RequestType = 2131297228;
                    
                    public const int Assets_RetrieveAvailable = 2131297376;
                    
                    public const int Assets_RetrievingAvailable = 2131297347;
                    
                    public const int Assets_SelectedDecorations = 2131297984;
                    
                    public const int Assets_ServiceRequest = 2131297233;
                    
                    public const int Assets_ServiceRequestDetails = 2131297229;
                    
                    public const int Assets_Subcategory = 2131297249;
                    
                    public const int Assets_SurveyDate = 2131297987;
                    
                    public const int Assets_Unavailable = 2131297355;
                    
                    public const int Assets_UnderProcessing = 2131297250;
                    
                    public const int Assets_UninstallReason = 2131297230;
                    
                    public const int Assets_UninstallRequest = 2131297234;
                    
                    public const int Assets_UninstallRequestDetails = 2131297231;
                    
                    public const int Assets_Unknown = 2131297348;
                    
                    public const int Assets_Warehouse = 2131297251;
                    
                    public const int BusinessObject_InvalidPropertyLength = 2131297448;
                    
                    public const int BusinessObject_MandatoryProperty = 2131297449;
                    
                    public const int BusinessObject_Unknown = 2131297450;
                    
                    public const int CashRegister_TotalCash = 2131297066;
                    
                    public const int CashRegister_TotalReceiptsCash = 2131297067;
                    
                    public const int Cities_CityAlreadyExists = 2131296521;
                    
                    public const int Cities_NewCity = 2131296518;
                    
                    public const int Cities_OrganizationalStructure = 2131296443;
                    
                    public const int Cities_SelectCounty = 2131296519;
                    
                    /// <summary>
                    /// CommonActions_Cancel (2131296926) and CommonTexts_Cancel (2131296577) are
                    /// separate resources with different IDs. Changing the text of one does not
                    /// change the other.
                    /// </summary>
                    public const int CommonActions_Cancel = 2131296926;
                    
                    public const int CommonActions_Delete = 2131296820;
                    
                    public const int CommonActions_Discard = 2131297267;
                    
                    public const int CommonActions_Edit = 2131296821;
                    
                    public const int CommonActions_ExportToPdf = 2131296891;
                    
                    public const int CommonActions_Finalize = 2131296892;
                    
                    public const int CommonActions_Modify = 2131296893;
                    
                    public const int CommonActions_Print = 2131296800;
                    
                    public const int CommonActions_Receipt = 2131296975;
                    
                    public const int CommonActions_Reprint = 2131296801;
                    
                    public const int CommonActions_Save = 2131297291;
                    
                    public const int CommonActions_Send = 2131297202;
                    
                    public const int CommonActions_ViewQRCode = 2131297312;
                    
                    public const int CommonTexts_Action = 2131297721;
                    
                    public const int CommonTexts_ActionPlural = 2131297722;
                    
                    public const int CommonTexts_Activity = 2131296532;
                    
                    public const int CommonTexts_ActivityPlural = 2131296533;
                    
                    public const int CommonTexts_Add = 2131296520;
                    
                    public const int CommonTexts_Address = 2131297925;
                    
                    public const int CommonTexts_All = 2131296321;
                    
                    /// <summary>
                    /// The F and M suffixed pairs are separate resources with separate IDs. Code
                    /// that picks one by grammatical form has to reference both.
                    /// </summary>
                    public const int CommonTexts_AllF = 2131297580;
                    
                    public const int CommonTexts_AllM = 2131297342;
                    
                    public const int CommonTexts_And = 2131296540;
                    
                    public const int CommonTexts_Answer = 2131297169;
                    
                    public const int CommonTexts_AnswerPlural = 2131297170;
                    
                    public const int CommonTexts_Available = 2131297377;
                    
                    public const int CommonTexts_Back = 2131297723;
                    
                    public const int CommonTexts_Bank = 2131296623;
                    
                    public const int CommonTexts_BankPlural = 2131297273;
                    
                    public const int CommonTexts_BaseMeasureUnit = 2131297607;
                    
                    public const int CommonTexts_Batch = 2131296958;
                    
                    public const int CommonTexts_BatchPlural = 2131296959;
                    
                    public const int CommonTexts_Bonus = 2131297916;
                    
                    public const int CommonTexts_Cancel = 2131296577;
                    
                    public const int CommonTexts_Choose = 2131298004;
                    
                    public const int CommonTexts_City = 2131296444;
                    
                    public const int CommonTexts_CityPlural = 2131296445;
                    
                    public const int CommonTexts_Close = 2131297724;
                    
                    public const int CommonTexts_Code = 2131296642;
                    
                    public const int CommonTexts_Comment = 2131296322;
                    
                    public const int CommonTexts_Condition = 2131297917;
                    
                    public const int CommonTexts_ConditionPlural = 2131297918;
                    
                    public const int CommonTexts_Confirmation = 2131297725;
                    
                    public const int CommonTexts_Control = 2131297173;
                    
                    public const int CommonTexts_ControlPlural = 2131297174;
                    
                    public const int CommonTexts_CouldNotGenerateFileOnWebServer = 2131297380;
                    
                    public const int CommonTexts_CouldNotRetrieveInformation = 2131297383;
                    
                    public const int CommonTexts_County = 2131296446;
                    
                    public const int CommonTexts_CountyPlural = 2131296447;
                    
                    public const int CommonTexts_Currency = 2131297272;
                    
                    public const int CommonTexts_CurrencyPlural = 2131297274;
                    
                    public const int CommonTexts_Customer = 2131296323;
                    
                    public const int CommonTexts_CustomerPlural = 2131296324;
                    
                    public const int CommonTexts_Damaged = 2131297901;
                    
                    public const int CommonTexts_Date = 2131296325;
                    
                    public const int CommonTexts_Day = 2131296326;
                    
                    public const int CommonTexts_DayPlural = 2131296327;
                    
                    public const int CommonTexts_Delete = 2131297754;
                    
                    public const int CommonTexts_Delivered = 2131297093;
                    
                    public const int CommonTexts_DeliveryAddress = 2131297316;
                    
                    public const int CommonTexts_DeliveryAddressPlural = 2131297317;
                    
                    public const int CommonTexts_Depot = 2131296624;
                    
                    public const int CommonTexts_Detail = 2131297257;
                    
                    public const int CommonTexts_DetailPlural = 2131297258;
                    
                    public const int CommonTexts_Details = 2131297726;
                    
                    public const int CommonTexts_Discount = 2131296644;
                    
                    public const int CommonTexts_DiscountPlural = 2131296645;
                    
                    public const int CommonTexts_DiscountValue = 2131296918;
                    
                    public const int CommonTexts_Distributor = 2131297904;
                    
                    public const int CommonTexts_Document = 2131296456;
                    
                    public const int CommonTexts_DocumentPlural = 2131296457;
                    
                    public const int CommonTexts_DocumentSeries = 2131296707;
                    
                    public const int CommonTexts_DocumentSeriesPlural = 2131296708;
                    
                    public const int CommonTexts_DocumentStatus = 2131297889;
                    
                    public const int CommonTexts_Done = 2131297791;
                    
                    public const int CommonTexts_Duration = 2131296534;
                    
                    public const int CommonTexts_Employee = 2131296671;
                    
                    public const int CommonTexts_EmployeePlural = 2131297190;
                    
                    public const int CommonTexts_Error = 2131297727;
                    
                    public const int CommonTexts_Feedback = 2131297203;
                    
                    public const int CommonTexts_Filter = 2131297767;
                    
                    public const int CommonTexts_FilterPlural = 2131297275;
                    
                    public const int CommonTexts_Filtering = 2131297728;
                    
                    public const int CommonTexts_Focus = 2131297959;
                    
                    public const int CommonTexts_Forward = 2131297729;
                    
                    public const int CommonTexts_From = 2131297730;
                    
                    public const int CommonTexts_General = 2131296771;
                    
                    public const int CommonTexts_GeneratingFileOnWebServer = 2131297381;
                    
                    public const int CommonTexts_Group = 2131296328;
                    
                    public const int CommonTexts_GroupPlural = 2131296329;
                    
                    public const int CommonTexts_Image = 2131297032;
                    
                    public const int CommonTexts_Information = 2131297731;
                    
                    public const int CommonTexts_Installed = 2131297378;
                    
                    public const int CommonTexts_Invoice = 2131297081;
                    
                    public const int CommonTexts_InvoicePlural = 2131297082;
                    
                    public const int CommonTexts_Item = 2131297732;
                    
                    public const int CommonTexts_ItemPlural = 2131297733;
                    
                    public const int CommonTexts_KeepDataChangesConfirmation = 2131296448;
                    
                    public const int CommonTexts_Loading = 2131296672;
                    
                    public const int CommonTexts_LoadingFilters = 2131297281;
                    
                    public const int CommonTexts_Locking = 2131297212;
                    
                    public const int CommonTexts_ManagementUnit = 2131298006;
                    
                    public const int CommonTexts_Map = 2131297078;
                    
                    public const int CommonTexts_MaximumAllowed = 2131297884;
                    
                    public const int CommonTexts_MeasureUnit = 2131296663;
                    
                    public const int CommonTexts_Message = 2131296572;
                    
                    public const int CommonTexts_MessagePlural = 2131296556;
                    
                    public const int CommonTexts_MinimumAllowed = 2131297885;
                    
                    public const int CommonTexts_More = 2131297903;
                    
                    public const int CommonTexts_Name = 2131296842;
                    
                    public const int CommonTexts_NextF = 2131297734;
                    
                    public const int CommonTexts_NextM = 2131297735;
                    
                    public const int CommonTexts_No = 2131296552;
                    
                    public const int CommonTexts_NoData = 2131297768;
                    
                    public const int CommonTexts_NoItemF = 2131297736;
                    
                    public const int CommonTexts_NoItemM = 2131297737;
                    
                    public const int CommonTexts_NoStock = 2131297960;
                    
                    public const int CommonTexts_NoneF = 2131296330;
                    
                    public const int CommonTexts_NoneM = 2131296331;
                    
                    public const int CommonTexts_Number = 2131297191;
                    
                    public const int CommonTexts_OK = 2131297738;
                    
                    public const int CommonTexts_Offer = 2131297150;
                    
                    public const int CommonTexts_OfferPlural = 2131297151;
                    
                    public const int CommonTexts_Order = 2131296579;
                    
                    public const int CommonTexts_OrderPlural = 2131296580;
                    
                    public const int CommonTexts_Other = 2131297034;
                    
                    public const int CommonTexts_Owner = 2131296332;
                    
                    public const int CommonTexts_OwnerPlural = 2131296333;
                    
                    public const int CommonTexts_Packaging = 2131296635;
                    
                    public const int CommonTexts_PackagingPlural = 2131296636;
                    
                    public const int CommonTexts_PaymentMode = 2131296621;
                    
                    public const int CommonTexts_PaymentType = 2131296622;
                    
                    public const int CommonTexts_Percent = 2131297184;
                    
                    public const int CommonTexts_Period = 2131296334;
                    
                    public const int CommonTexts_Picture = 2131296463;
                    
                    public const int CommonTexts_PicturePlural = 2131296464;
                    
                    public const int CommonTexts_PleaseWait = 2131296497;
                    
                    public const int CommonTexts_PreviousF = 2131297739;
                    
                    public const int CommonTexts_PreviousM = 2131297740;
                    
                    public const int CommonTexts_Price = 2131296746;
                    
                    public const int CommonTexts_PricePlural = 2131297171;
                    
                    public const int CommonTexts_PriceWithVAT = 2131296747;
                    
                    public const int CommonTexts_Print = 2131297895;
                    
                    public const int CommonTexts_Product = 2131296335;
                    
                    public const int CommonTexts_ProductPlural = 2131296336;
                    
                    public const int CommonTexts_Promotion = 2131296637;
                    
                    public const int CommonTexts_PromotionPlural = 2131296638;
                    
                    public const int CommonTexts_Properties = 2131297919;
                    
                    public const int CommonTexts_QRCode = 2131298000;
                    
                    public const int CommonTexts_Quantity = 2131297912;
                    
                    public const int CommonTexts_Questionnaire = 2131296337;
                    
                    public const int CommonTexts_QuestionnairePlural = 2131296338;
                    
                    public const int CommonTexts_Rebate = 2131297902;
                    
                    public const int CommonTexts_Receipt = 2131296778;
                    
                    public const int CommonTexts_ReceiptPlural = 2131296779;
                    
                    public const int CommonTexts_Recommended = 2131297961;
                    
                    public const int CommonTexts_Reprint = 2131297896;
                    
                    public const int CommonTexts_Request = 2131297209;
                    
                    public const int CommonTexts_RequestPlural = 2131297210;
                    
                    public const int CommonTexts_Reset = 2131298011;
                    
                    public const int CommonTexts_Response = 2131298008;
                    
                    public const int CommonTexts_ResurrectionNotification = 2131297769;
                    
                    public const int CommonTexts_RetrievingInformation = 2131297384;
                    
                    public const int CommonTexts_Return = 2131296616;
                    
                    public const int CommonTexts_ReturnPlural = 2131296617;
                    
                    public const int CommonTexts_Sale = 2131296618;
                    
                    public const int CommonTexts_SalePlural = 2131296619;
                    
                    public const int CommonTexts_Save = 2131297741;
                    
                    public const int CommonTexts_SaveDataConfirmation = 2131297742;
                    
                    public const int CommonTexts_Scanning = 2131297294;
                    
                    public const int CommonTexts_Search = 2131297743;
                    
                    public const int CommonTexts_Select = 2131297744;
                    
                    public const int CommonTexts_SelectAll = 2131297942;
                    
                    public const int CommonTexts_Selected = 2131296922;
                    
                    public const int CommonTexts_SelectedPlural = 2131296923;
                    
                    public const int CommonTexts_SelectedPluralM = 2131297186;
                    
                    public const int CommonTexts_Send = 2131297760;
                    
                    public const int CommonTexts_Series = 2131296673;
                    
                    public const int CommonTexts_SeriesPlural = 2131296945;
                    
                    public const int CommonTexts_Sorting = 2131297762;
                    
                    public const int CommonTexts_Status = 2131296857;
                    
                    public const int CommonTexts_Stock = 2131296810;
                    
                    public const int CommonTexts_StockPlural = 2131296811;
                    
                    public const int CommonTexts_StoragePermissionIsRequired = 2131297438;
                    
                    public const int CommonTexts_Supplier = 2131297192;
                    
                    public const int CommonTexts_Survey = 2131296649;
                    
                    public const int CommonTexts_SurveyPlural = 2131296650;
                    
                    public const int CommonTexts_Target = 2131296639;
                    
                    public const int CommonTexts_TargetPlural = 2131296640;
                    
                    public const int CommonTexts_To = 2131297745;
                    
                    public const int CommonTexts_Today = 2131297451;
                    
                    public const int CommonTexts_ToggleSelection = 2131296909;
                    
                    public const int CommonTexts_Total = 2131296970;
                    
                    public const int CommonTexts_TotalPlural = 2131296971;
                    
                    public const int CommonTexts_TotalQuantity = 2131297061;
                    
                    public const int CommonTexts_TotalValue = 2131296701;
                    
                    public const int CommonTexts_TotalWeight = 2131297062;
                    
                    public const int CommonTexts_Type = 2131296535;
                    
                    public const int CommonTexts_UnpaidInvoice = 2131296726;
                    
                    public const int CommonTexts_UnpaidInvoicePlural = 2131296727;
                    
                    public const int CommonTexts_UnselectAll = 2131297943;
                    
                    public const int CommonTexts_User = 2131297014;
                    
                    public const int CommonTexts_UserPlural = 2131297015;
                    
                    public const int CommonTexts_VAT = 2131296741;
                    
                    public const int CommonTexts_VATValue = 2131296917;
                    
                    public const int CommonTexts_Value = 2131296674;
                    
                    public const int CommonTexts_Visit = 2131296536;
                    
                    public const int CommonTexts_VisitPlural = 2131296537;
                    
                    public const int CommonTexts_Warning = 2131297746;
                    
                    public const int CommonTexts_Weight = 2131296919;
                    
                    public const int CommonTexts_WithoutDetails = 2131297259;
                    
                    public const int CommonTexts_Yes = 2131296553;
                    
                    public const int CommonTexts_Yesterday = 2131297452;
                    
                    public const int ConfigurationService_ApplicationOutdated = 2131297689;
                    
                    public const int ConfigurationService_IncorrectOldPassword = 2131297453;
                    
                    public const int ConfigurationService_PasswordMismatch = 2131297454;
                    
                    public const int ConfigurationService_PasswordShort = 2131297709;
                    
                    public const int ContactPerson_Details = 2131297131;
                    
                    public const int ControlStatus_Finished = 2131297694;
                    
                    public const int ControlStatus_None = 2131297695;
                    
                    public const int ControlStatus_Prepared = 2131297696;
                    
                    public const int ControlStatus_Ready = 2131297697;
                    
                    public const int ControlStatus_Started = 2131297698;
                    
                    public const int ControlStatus_Suspended = 2131297699;
                    
                    public const int Controls_ActiveControlError = 2131297185;
                    
                    public const int Controls_ChooseEmployees = 2131297175;
                    
                    public const int Controls_ControlStatus = 2131297965;
                    
                    public const int Controls_CurrentControls = 2131297176;
                    
                    public const int Controls_EnterControl = 2131297177;
                    
                    public const int Controls_EnterControlConfirmation = 2131297178;
                    
                    public const int Controls_EnterControlSuspendOtherConfirmation = 2131297179;
                    
                    public const int Controls_FinishControl = 2131297180;
                    
                    public const int Controls_FinishControlConfirmation = 2131297181;
                    
                    public const int Controls_LastControl = 2131297966;
                    
                    public const int Controls_MaxControlsExceededError = 2131297182;
                    
                    public const int Controls_MaxEmployeesExceeded = 2131297183;
                    
                    public const int Controls_PreparedDate = 2131297967;
                    
                    public const int Controls_Supervisor = 2131297968;
                    
                    public const int CreditController_DerogationUnderCredit = 2131297717;
                    
                    public const int CreditController_Order_AvailablePaymentTypes = 2131297550;
                    
                    public const int CreditController_Order_CreditExceeded = 2131297706;
                    
                    public const int CreditController_Order_CreditExceeded_AvailablePaymentTypes = 2131297551;
                    
                    public const int CreditController_Order_CreditExceeded_NoPaymentType = 2131297552;
                    
                    public const int CreditController_Order_FullLockOnUnpaidInvoicesNo = 2131297553;
                    
                    public const int CreditController_Order_FullLockOnUnpaidOverdueDays = 2131297554;
                    
                    public const int CreditController_Order_FullLockOnUnpaidOverdueNo = 2131297555;
                    
                    public const int CreditController_Order_NoPaymentType = 2131297556;
                    
                    public const int CreditController_Order_WarningOnUnpaidInvoicesNo = 2131297557;
                    
                    public const int CreditController_Order_WarningOnUnpaidOverdueDays = 2131297558;
                    
                    public const int CreditController_Order_WarningOnUnpaidOverdueNo = 2131297559;
                    
                    public const int CreditController_Return_AvailablePaymentTypes = 2131297560;
                    
                    public const int CreditController_Return_CreditExceeded = 2131297707;
                    
                    public const int CreditController_Return_CreditExceeded_AvailablePaymentTypes = 2131297561;
                    
                    public const int CreditController_Return_CreditExceeded_NoPaymentType = 2131297562;
                    
                    public const int CreditController_Return_FullLockOnUnpaidInvoicesNo = 2131297563;
                    
                    public const int CreditController_Return_FullLockOnUnpaidOverdueDays = 2131297564;
                    
                    public const int CreditController_Return_FullLockOnUnpaidOverdueNo = 2131297565;
                    
                    public const int CreditController_Return_NoPaymentType = 2131297566;
                    
                    public const int CreditController_Return_WarningOnUnpaidInvoicesNo = 2131297567;
                    
                    public const int CreditController_Return_WarningOnUnpaidOverdueDays = 2131297568;
                    
                    public const int CreditController_Return_WarningOnUnpaidOverdueNo = 2131297569;
                    
                    public const int CreditController_Sale_AvailablePaymentTypes = 2131297570;
                    
                    public const int CreditController_Sale_CreditExceeded = 2131297708;
                    
                    public const int CreditController_Sale_CreditExceeded_AvailablePaymentTypes = 2131297571;
                    
                    public const int CreditController_Sale_CreditExceeded_NoPaymentType = 2131297572;
                    
                    public const int CreditController_Sale_FullLockOnUnpaidInvoicesNo = 2131297573;
                    
                    public const int CreditController_Sale_FullLockOnUnpaidOverdueDays = 2131297574;
                    
                    public const int CreditController_Sale_FullLockOnUnpaidOverdueNo = 2131297575;
                    
                    public const int CreditController_Sale_NoPaymentType = 2131297576;
                    
                    public const int CreditController_Sale_WarningOnUnpaidInvoicesNo = 2131297577;
                    
                    public const int CreditController_Sale_WarningOnUnpaidOverdueDays = 2131297578;
                    
                    public const int CreditController_Sale_WarningOnUnpaidOverdueNo = 2131297579;
                    
                    public const int CreditInfo_Available = 2131296731;
                    
                    public const int CreditInfo_CustomerCredit = 2131296732;
                    
                    public const int CreditInfo_EmployeeCredit = 2131296733;
                    
                    public const int CreditInfo_MaxCredit = 2131296734;
                    
                    public const int CreditInfo_Orders = 2131296735;
                    
                    public const int CreditInfo_OrdersNotInvoiced = 2131297339;
                    
                    public const int CreditInfo_Receipts = 2131296736;
                    
                    public const int CreditInfo_RetrievingProforme = 2131297340;
                    
                    public const int CreditInfo_Sales = 2131296737;
                    
                    public const int CreditInfo_UnpaidInvoicesOnCashCollectCenter = 2131297379;
                    
                    public const int CreditRestriction_Limited = 2131297547;
                    
                    public const int CreditRestriction_NoCredit = 2131297548;
                    
                    public const int CreditRestriction_Unlimited = 2131297549;
                    
                    public const int CustomPdf_CNP = 2131297111;
                    
                    public const int CustomPdf_ContractObject = 2131297112;
                    
                    public const int CustomPdf_ContractParts1 = 2131297113;
                    
                    public const int CustomPdf_ContractParts2 = 2131297114;
                    
                    public const int CustomPdf_Disclaimer = 2131297115;
                    
                    public const int CustomPdf_Distributor = 2131297116;
                    
                    public const int CustomPdf_Email = 2131297129;
                    
                    public const int CustomPdf_Fullname = 2131297117;
                    
                    public const int CustomPdf_GDPR = 2131297320;
                    
                    public const int CustomPdf_GDPR_Paragraph1 = 2131297321;
                    
                    public const int CustomPdf_GDPR_Paragraph2 = 2131297322;
                    
                    public const int CustomPdf_Given = 2131297118;
                    
                    public const int CustomPdf_Header1 = 2131297119;
                    
                    public const int CustomPdf_NetPrice = 2131297193;
                    
                    public const int CustomPdf_NetSum = 2131297194;
                    
                    public const int CustomPdf_OfferDisclaimer = 2131297195;
                    
                    public const int CustomPdf_Period = 2131297120;
                    
                    public const int CustomPdf_PhoneNumber = 2131297130;
                    
                    public const int CustomPdf_PriceOffer = 2131297196;
                    
                    public const int CustomPdf_Received = 2131297121;
                    
                    public const int CustomPdf_Receiver = 2131297122;
                    
                    public const int CustomPdf_SalesRepresentative = 2131297197;
                    
                    public const int CustomPdf_Signature = 2131297323;
                    
                    public const int CustomPdf_Title = 2131297123;
                    
                    public const int CustomerDetails_DuplicateCode = 2131296339;
                    
                    public const int CustomerDetails_InvalidCode = 2131296340;
                    
                    public const int CustomerInfoView_IncompleteSurveyOperation_Mandatory = 2131296790;
                    
                    public const int CustomerInfoView_IncompleteSurveyOperation_Optional = 2131296791;
                    
                    public const int CustomerInfoView_IncompleteSurveyOperation_Prioritary = 2131296792;
                    
                    public const int Customer_AddressInfo = 2131296675;
                    
                    public const int Customer_BankAccount = 2131297083;
                    
                    public const int Customer_CustomerInfo = 2131297030;
                    
                    public const int Customer_FiscalCode = 2131296676;
                    
                    public const int Customer_RegistrationNo = 2131296677;
                    
                    public const int Customer_UniqueCode = 2131297333;
                    
                    public const int CustomersMap_PlannedCustomers = 2131297076;
                    
                    public const int CustomersView_Contacts = 2131297818;
                    
                    public const int CustomersView_CustomerDetails = 2131297819;
                    
                    public const int CustomersView_CustomerDetailsDescription = 2131297820;
                    
                    public const int CustomersView_EnterVisit = 2131297821;
                    
                    public const int CustomersView_EnterVisitDescription = 2131297822;
                    
                    public const int CustomersView_GpsCoordinates = 2131297823;
                    
                    public const int CustomersView_GpsCoordinatesDescription = 2131297824;
                    
                    public const int CustomersView_LastVisit = 2131297978;
                    
                    public const int CustomersView_NextContact = 2131297832;
                    
                    public const int CustomersView_OtherInfo = 2131297825;
                    
                    public const int CustomersView_OtherInfoDescription = 2131297826;
                    
                    public const int CustomersView_PreviousContact = 2131297833;
                    
                    public const int CustomersView_StartVisit = 2131297827;
                    
                    public const int CustomersView_StartVisitDescription = 2131297828;
                    
                    public const int Customers_ChooseAll = 2131296341;
                    
                    public const int Customers_ChooseCustomers = 2131296342;
                    
                    public const int Customers_ChooseCustomersDescription = 2131296343;
                    
                    public const int Customers_ChooseOwner = 2131296344;
                    
                    public const int Customers_ChoosePlanned = 2131296345;
                    
                    public const int Customers_ChooseUnplanned = 2131296346;
                    
                    public const int Customers_ConfirmCopyUnvisitedCustomers = 2131296347;
                    
                    public const int Customers_ConfirmExitVisit = 2131296348;
                    
                    public const int Customers_CustomerAlreadyPlanned = 2131296349;
                    
                    public const int Customers_DeleteContactConfirmation = 2131296487;
                    
                    public const int Customers_FilterFromLastVisitedDate = 2131297412;
                    
                    public const int Customers_FiltersTitle = 2131296542;
                    
                    public const int Customers_GpsDisabledWarning = 2131297265;
                    
                    public const int Customers_GpsVisitValidationError = 2131296498;
                    
                    public const int Customers_GpsVisitValidationWarning = 2131296499;
                    
                    public const int Customers_InvalidVisitTime = 2131296350;
                    
                    public const int Customers_LastVisitDate = 2131297409;
                    
                    public const int Customers_MissingCustomerAfterSync = 2131296351;
                    
                    public const int Customers_MultimediaDocumentsNotPresented = 2131296474;
                    
                    public const int Customers_NewCustomer = 2131296352;
                    
                    public const int Customers_NewCustomerDescription = 2131296353;
                    
                    public const int Customers_NewCustomerTakePicturesWarning = 2131296525;
                    
                    public const int Customers_NoGpsVisitConfirmation = 2131296500;
                    
                    public const int Customers_NotVisited = 2131297142;
                    
                    public const int Customers_NotVisitedExtra = 2131297143;
                    
                    public const int Customers_SearchByName = 2131296354;
                    
                    public const int Customers_SearchByNameOrAddress = 2131296355;
                    
                    public const int Customers_StartingVisit = 2131296641;
                    
                    public const int Customers_UnvisitedCustomers = 2131297410;
                    
                    public const int Customers_UnvisitedCustomersDescription = 2131297411;
                    
                    public const int Customers_VisitDoneFarther = 2131296501;
                    
                    public const int Customers_VisitGpsInfoInaccurate = 2131296502;
                    
                    public const int Customers_VisitGpsInfoNotRead = 2131296503;
                    
                    public const int Customers_VisitGpsInfoRead = 2131296504;
                    
                    public const int Customers_VisitOrderMandatory = 2131296356;
                    
                    public const int Customers_Visited = 2131297144;
                    
                    public const int Customers_VisitedExtra = 2131297145;
                    
                    public const int Customers_VisitedTotal = 2131296517;
                    
                    public const int Customers_VisitsAllowedForWorkingDays = 2131296357;
                    
                    public const int Customers_VisitsAllowedOnlyToday = 2131296358;
                    
                    public const int Customers_VisitsNotAllowedBackward = 2131296359;
                    
                    public const int Customers_VisitsNotAllowedForward = 2131296360;
                    
                    public const int Customers_VisitsReportDescription = 2131297141;
                    
                    public const int Days_Friday = 2131297455;
                    
                    public const int Days_Monday = 2131297456;
                    
                    public const int Days_None = 2131297457;
                    
                    public const int Days_Saturday = 2131297458;
                    
                    public const int Days_Short_Friday = 2131297459;
                    
                    public const int Days_Short_Monday = 2131297460;
                    
                    public const int Days_Short_None = 2131297461;
                    
                    public const int Days_Short_Saturday = 2131297462;
                    
                    public const int Days_Short_Sunday = 2131297463;
                    
                    public const int Days_Short_Thursday = 2131297464;
                    
                    public const int Days_Short_Tuesday = 2131297465;
                    
                    public const int Days_Short_Wednesday = 2131297466;
                    
                    public const int Days_Sunday = 2131297467;
                    
                    public const int Days_Thursday = 2131297468;
                    
                    public const int Days_Tuesday = 2131297469;
                    
                    public const int Days_Wednesday = 2131297470;
                    
                    public const int DeliveryAddress_DefaultAddress = 2131298001;
                    
                    public const int DeliveryAddresses_ConfirmDeleteAddress = 2131297319;
                    
                    public const int DeliveryAddresses_MandatorySelection = 2131297318;
                    
                    public const int DerogationStatus_Accepted = 2131297701;
                    
                    public const int DerogationStatus_Pending = 2131297702;
                    
                    public const int DerogationStatus_Rejected = 2131297703;
                    
                    public const int DiscountBonusType_Percent = 2131297471;
                    
                    public const int DiscountBonusType_Quantity = 2131297472;
                    
                    public const int DiscountBonusType_Value = 2131297473;
                    
                    public const int DiscountConditionType_Quantity = 2131297474;
                    
                    public const int DiscountConditionType_Value = 2131297475;
                    
                    public const int DiscountDetailInfo_Bonus = 2131297476;
                    
                    public const int DiscountDetailInfo_BonusLimits = 2131297477;
                    
                    public const int DiscountDetailInfo_Condition = 2131297478;
                    
                    public const int DiscountDetailInfo_ExtraCondition = 2131297479;
                    
                    public const int DiscountDetailInfo_PercentBonus = 2131297480;
                    
                    public const int DiscountDetailInfo_QuantityBonus = 2131297481;
                    
                    public const int DiscountDetailInfo_QuantityCondition = 2131297482;
                    
                    public const int DiscountDetailInfo_ValueBonus = 2131297483;
                    
                    public const int DiscountDetailInfo_ValueCondition = 2131297484;
                    
                    public const int DiscountDetailInfo_ValueExtraCondition = 2131297485;
                    
                    public const int DiscountDetailInfo_ValueExtraConditionIterative = 2131297486;
                    
                    public const int DiscountInfo_Advance = 2131297487;
                    
                    public const int DiscountInfo_AffectsPriceList = 2131297718;
                    
                    public const int DiscountInfo_Exclusive = 2131297488;
                    
                    public const int DiscountInfo_Global = 2131297489;
                    
                    public const int DiscountInfo_Iterative = 2131297490;
                    
                    public const int DiscountInfo_Line = 2131297491;
                    
                    public const int DiscountInfo_Mandatory = 2131297492;
                    
                    public const int DiscountInfo_MarkOut = 2131297493;
                    
                    public const int DiscountInfo_Modifiable = 2131297494;
                    
                    public const int DiscountInfo_NeedsDerogation = 2131297710;
                    
                    public const int DiscountInfo_OnTerm = 2131297495;
                    
                    public const int DiscountInfo_Rebate = 2131297496;
                    
                    public const int DiscountInfo_Selected = 2131297497;
                    
                    public const int Discounts_EditBonus = 2131297134;
                    
                    public const int Discounts_EnterBonusValue = 2131297135;
                    
                    public const int Discounts_EnterDiscountedPrice = 2131297435;
                    
                    public const int Discounts_InvalidBonusLimits = 2131297132;
                    
                    public const int Discounts_InvalidBonusLimitsDerogation = 2131297217;
                    
                    public const int Discounts_InvalidDiscountedPriceLimits = 2131297436;
                    
                    public const int Discounts_InvalidDiscountedPriceLimitsDerogation = 2131297437;
                    
                    public const int Discounts_MandatoryBonus = 2131297133;
                    
                    public const int DistributorCustomers_CannotModifySyncCustomer = 2131296601;
                    
                    public const int DistributorCustomers_ChooseCustomers = 2131296602;
                    
                    public const int DistributorCustomers_ChooseCustomersDescription = 2131296603;
                    
                    public const int DistributorCustomers_ConfirmRemap = 2131296652;
                    
                    public const int DistributorCustomers_ConfirmUnmap = 2131296634;
                    
                    public const int DistributorCustomers_Distributor = 2131296629;
                    
                    public const int DistributorCustomers_Mapped = 2131296630;
                    
                    public const int DistributorCustomers_NewCustomer = 2131296604;
                    
                    public const int DistributorCustomers_NewCustomerDescription = 2131296605;
                    
                    public const int DistributorCustomers_NoneSelected = 2131296658;
                    
                    public const int DistributorCustomers_RechooseCustomers = 2131296653;
                    
                    public const int DistributorCustomers_RechooseCustomersDescription = 2131296654;
                    
                    public const int DistributorCustomers_RemapNewCustomer = 2131296655;
                    
                    public const int DistributorCustomers_RemapNewCustomerDescription = 2131296656;
                    
                    public const int DistributorCustomers_ShouldSelectAtLeastOne = 2131296657;
                    
                    public const int DistributorCustomers_ShouldSelectOnlyOne = 2131296631;
                    
                    public const int DistributorCustomers_UnmapCustomer = 2131296632;
                    
                    public const int DistributorCustomers_UnmapCustomerDescription = 2131296633;
                    
                    public const int DocumentSeries_ActivateSeries = 2131296709;
                    
                    public const int DocumentSeries_ActivationConfirmation = 2131296710;
                    
                    public const int DocumentSeries_Consumed = 2131296711;
                    
                    public const int DocumentSeries_DocumentType = 2131296712;
                    
                    public const int DocumentSeries_MandatoryNumber = 2131297888;
                    
                    public const int DocumentSeries_MandatoryPrefix = 2131297886;
                    
                    public const int DocumentSeries_MandatorySuffix = 2131297887;
                    
                    public const int DocumentSeries_NoDocumentTypeAvailable = 2131296713;
                    
                    public const int DocumentSeries_NoSeriesActivated = 2131296714;
                    
                    public const int DocumentSeries_Number = 2131296799;
                    
                    public const int DocumentSeries_Prefix = 2131296715;
                    
                    public const int DocumentSeries_PrintLayout = 2131296716;
                    
                    public const int DocumentSeries_Suffix = 2131296717;
                    
                    public const int DocumentStatus_Confirmed = 2131297595;
                    
                    public const int DocumentStatus_Invalidated = 2131297596;
                    
                    public const int DocumentStatus_InvalidatedSeries = 2131297597;
                    
                    public const int DocumentStatus_None = 2131297598;
                    
                    public const int DocumentStatus_PrintFailed = 2131297600;
                    
                    public const int DocumentStatus_Printed = 2131297599;
                    
                    public const int DocumentStatus_Printing = 2131297601;
                    
                    public const int DocumentStatus_Transferring = 2131297602;
                    
                    public const int DocumentStatus_Waiting = 2131297603;
                    
                    public const int DocumentsCategory_All = 2131296361;
                    
                    public const int DocumentsCategory_History = 2131296362;
                    
                    public const int DocumentsCategory_Today = 2131296363;
                    
                    public const int EntityDetails_NewCustomer = 2131296364;
                    
                    public const int EntityDetails_NewOwner = 2131296365;
                    
                    public const int Exceptions_InvalidDbTypeName = 2131297747;
                    
                    public const int ExpressionInfo_AllCustomers = 2131297498;
                    
                    public const int ExpressionInfo_AllProducts = 2131297499;
                    
                    public const int ExpressionInfo_AllUsers = 2131297500;
                    
                    public const int Expressions_CustomersSet = 2131297016;
                    
                    public const int Expressions_ProductsSet = 2131297013;
                    
                    public const int Expressions_UsersSet = 2131297017;
                    
                    public const int FillSurveysView_ERPPacks = 2131297923;
                    
                    public const int FillSurveysView_Packs = 2131297924;
                    
                    public const int Filtering_AvailableFilters = 2131297748;
                    
                    public const int Filtering_ResetFilters = 2131297749;
                    
                    public const int Geolocation_Accuracy = 2131296488;
                    
                    public const int Geolocation_Altitude = 2131296489;
                    
                    public const int Geolocation_AltitudeAccuracy = 2131296490;
                    
                    public const int Geolocation_Block = 2131297105;
                    
                    public const int Geolocation_CurrentLocation = 2131297750;
                    
                    public const int Geolocation_CurrentLocationWasNotFound = 2131296510;
                    
                    public const int Geolocation_DiscoveringCurrentLocation = 2131296496;
                    
                    public const int Geolocation_InvalidAccuracy = 2131296505;
                    
                    public const int Geolocation_Latitude = 2131296491;
                    
                    public const int Geolocation_Localization = 2131296492;
                    
                    public const int Geolocation_Longitude = 2131296493;
                    
                    public const int Geolocation_Provider = 2131297334;
                    
                    public const int Geolocation_Speed = 2131296494;
                    
                    public const int Geolocation_Time = 2131296495;
                    
                    public const int Geolocation_UpdateLocationConfirmation = 2131296506;
                    
                    /// <summary>
                    /// Hello = 2131296314 is 0x7F09003A, entry 58 of the string type: 2131296314
                    /// minus the type base 2131296256 (0x7F090000) gives 58.
                    /// </summary>
                    public const int Hello = 2131296314;
                    
                    public const int IRPictures_ImageSent = 2131297398;
                    
                    public const int IRPictures_ResponseProcessed = 2131297399;
                    
                    public const int IRPictures_ResponseReceived = 2131297400;
                    
                    public const int IRPictures_Title = 2131297397;
                    
                    public const int IRPictures_WaitingResponse = 2131298017;
                    
                    public const int IRSummaryResults_NotTrained = 2131297425;
                    
                    public const int IRSummaryResults_Photo = 2131297427;
                    
                    public const int IRSummaryResults_RecognizedProducts = 2131297428;
                    
                    public const int IRSummaryResults_Scene = 2131297429;
                    
                    public const int KPIs_Achieved = 2131297953;
                    
                    public const int KPIs_Bonus = 2131297954;
                    
                    public const int KPIs_OutOfStockProducts = 2131297957;
                    
                    public const int KPIs_Points = 2131297955;
                    
                    public const int KPIs_TabKPIs = 2131297164;
                    
                    public const int KPIs_Target = 2131297956;
                    
                    public const int KPIs_Title = 2131297165;
                    
                    public const int KPIs_VisitSummaryTitle = 2131297166;
                    
                    public const int LoginView_InvalidPassword = 2131296369;
                    
                    public const int LoginView_Login = 2131297834;
                    
                    public const int LoginView_Password = 2131297835;
                    
                    public const int LoginView_Title = 2131296370;
                    
                    public const int LoginView_User = 2131297836;
                    
                    public const int MailService_NoMailClient = 2131297761;
                    
                    public const int MarkOutDiscountsView_GroupByDiscountProducts = 2131297898;
                    
                    public const int MarkOutDiscountsView_RevealDiscounts = 2131297899;
                    
                    public const int MarkOutDiscounts_CannotGroupByDiscountProduct = 2131296858;
                    
                    public const int MarkOutDiscounts_MainOrderItemsExceeded = 2131296859;
                    
                    public const int MarkOutDiscounts_MandatoryVAT = 2131296860;
                    
                    public const int MarkOutDiscounts_RetailOrderItemsExceeded = 2131296861;
                    
                    public const int MarkOutDiscounts_SaleItemsExceeded = 2131296862;
                    
                    public const int MarkOutDiscounts_Title = 2131296863;
                    
                    public const int MerchandisingFeatures_AssetManagement = 2131297716;
                    
                    public const int MerchandisingFeatures_IRPictures = 2131297720;
                    
                    public const int MerchandisingFeatures_Objectives = 2131297501;
                    
                    public const int MerchandisingFeatures_Pictures = 2131297502;
                    
                    public const int MerchandisingFeatures_Presentations = 2131297503;
                    
                    public const int MerchandisingFeatures_PromoCampaigns = 2131297504;
                    
                    public const int MerchandisingFeatures_Questionnaires = 2131297505;
                    
                    public const int Message_TapToViewAsset = 2131297385;
                    
                    public const int Message_TapToViewDerogation = 2131297304;
                    
                    public const int Message_TapToViewPicture = 2131297305;
                    
                    public const int Message_TapToViewRequest = 2131297386;
                    
                    public const int Messages_CannotAccessDerogation = 2131297205;
                    
                    public const int Messages_CannotAccessPicture = 2131296557;
                    
                    public const int Messages_CategoryInbox = 2131296565;
                    
                    public const int Messages_CategoryInboxUnread = 2131296582;
                    
                    public const int Messages_CategorySent = 2131296566;
                    
                    public const int Messages_ConfirmDelete = 2131296583;
                    
                    public const int Messages_ConfirmSync = 2131296567;
                    
                    public const int Messages_Content = 2131296558;
                    
                    public const int Messages_From = 2131296559;
                    
                    public const int Messages_Important = 2131296560;
                    
                    public const int Messages_NewMessage = 2131296568;
                    
                    public const int Messages_NewMessagePlural = 2131297147;
                    
                    public const int Messages_NewMessagesWarning = 2131296569;
                    
                    public const int Messages_ReceivedMessage = 2131296573;
                    
                    public const int Messages_Receiver = 2131296561;
                    
                    public const int Messages_Reply = 2131296575;
                    
                    public const int Messages_ReplyMessage = 2131296576;
                    
                    public const int Messages_ReplySubjectFormat = 2131296562;
                    
                    public const int Messages_SavingConfirmation = 2131297268;
                    
                    public const int Messages_SavingText = 2131297269;
                    
                    public const int Messages_SentMessage = 2131296574;
                    
                    public const int Messages_Subject = 2131296563;
                    
                    public const int Messages_SyncMessages = 2131296570;
                    
                    public const int Messages_To = 2131296564;
                    
                    public const int Messages_UnreadMessagesValidation = 2131296571;
                    
                    public const int Messages_VerifyUnreadMessages = 2131296665;
                    
                    public const int Messages_ViewInbox = 2131296584;
                    
                    public const int Messages_ViewOnlyUnread = 2131296585;
                    
                    public const int Modules_Merchandising = 2131297506;
                    
                    public const int Modules_PreSales = 2131297507;
                    
                    public const int Modules_Receipts = 2131297508;
                    
                    public const int Modules_Sales = 2131297509;
                    
                    public const int Modules_Supervisors = 2131297510;
                    
                    public const int Modules_VanSales = 2131297511;
                    
                    public const int Months_April = 2131297512;
                    
                    public const int Months_August = 2131297513;
                    
                    public const int Months_December = 2131297514;
                    
                    public const int Months_February = 2131297515;
                    
                    public const int Months_January = 2131297516;
                    
                    public const int Months_July = 2131297517;
                    
                    public const int Months_June = 2131297518;
                    
                    public const int Months_March = 2131297519;
                    
                    public const int Months_May = 2131297520;
                    
                    public const int Months_November = 2131297521;
                    
                    public const int Months_October = 2131297522;
                    
                    public const int Months_September = 2131297523;
                    
                    public const int MultimediaDocumentsView_CannotOpenDocument = 2131297844;
                    
                    public const int MultimediaDocumentsView_Presented = 2131298012;
                    
                    public const int MultimediaDocuments_ClearFileConfirmation = 2131296550;
                    
                    public const int MultimediaDocuments_ClearFiles = 2131296543;
                    
                    public const int MultimediaDocuments_ClearFilesConfirmation = 2131296461;
                    
                    public const int MultimediaDocuments_ClearFilesDescription = 2131296544;
                    
                    public const int MultimediaDocuments_Download = 2131297100;
                    
                    public const int MultimediaDocuments_Downloading = 2131296459;
                    
                    public const int MultimediaDocuments_FiltersTitle = 2131297387;
                    
                    public const int MultimediaDocuments_MandatoryWarning = 2131297402;
                    
                    public const int MultimediaDocuments_NotDownloaded = 2131296460;
                    
                    public const int MultimediaDocuments_NothingToClear = 2131296551;
                    
                    public const int MultimediaDocuments_NothingToDownload = 2131296548;
                    
                    public const int MultimediaDocuments_NothingToUpdate = 2131296549;
                    
                    public const int MultimediaDocuments_ResetPresentation = 2131297403;
                    
                    public const int MultimediaDocuments_RestartPresentation = 2131297404;
                    
                    public const int MultimediaDocuments_StartPresentation = 2131297405;
                    
                    public const int MultimediaDocuments_Title = 2131296455;
                    
                    public const int MultimediaDocuments_UnknownType = 2131296462;
                    
                    public const int MultimediaDocuments_UpdateFiles = 2131296545;
                    
                    public const int MultimediaDocuments_UpdateFilesDescription = 2131296546;
                    
                    public const int MultimediaDocuments_Updating = 2131296547;
                    
                    public const int NavigationAction_CashRegister = 2131297065;
                    
                    public const int NavigationAction_CloseDay = 2131296371;
                    
                    public const int NavigationAction_DeleteDatabase = 2131296372;
                    
                    public const int NavigationAction_EditSyncProfile = 2131296373;
                    
                    public const int NavigationAction_EditSyncProfileDescription = 2131296374;
                    
                    public const int NavigationAction_ExportErrorLog = 2131296578;
                    
                    public const int NavigationAction_NewMessageDescription = 2131297395;
                    
                    public const int NavigationAction_NextVisit = 2131296375;
                    
                    public const int NavigationAction_NextVisitDescription = 2131296376;
                    
                    public const int NavigationAction_QuickSupport = 2131297391;
                    
                    public const int NavigationAction_QuickSupportDescription = 2131297393;
                    
                    public const int NavigationAction_SendDatabase = 2131297077;
                    
                    public const int NavigationAction_SendEmail = 2131297086;
                    
                    public const int NavigationAction_SendErrorLog = 2131297172;
                    
                    public const int NavigationAction_SyncOnline = 2131296377;
                    
                    public const int NavigationAction_SyncPictures = 2131296468;
                    
                    public const int NavigationAction_SyncPicturesDescription = 2131296469;
                    
                    public const int NavigationAction_Synchronize = 2131297392;
                    
                    public const int NavigationAction_SynchronizeDescription = 2131297394;
                    
                    public const int NavigationAction_VisitAgenda = 2131296378;
                    
                    public const int NavigationAction_VisitAgendaDescription = 2131296379;
                    
                    public const int NavigationGroup_Documents = 2131296380;
                    
                    public const int NavigationGroup_General = 2131296381;
                    
                    public const int NavigationGroup_Information = 2131296382;
                    
                    public const int NavigationGroup_Operations = 2131296383;
                    
                    public const int NavigationItem_About = 2131296384;
                    
                    public const int NavigationItem_AboutDescription = 2131296385;
                    
                    public const int NavigationItem_Campaigns = 2131297167;
                    
                    public const int NavigationItem_CreditInfo = 2131296738;
                    
                    public const int NavigationItem_CreditInfoDescription = 2131296739;
                    
                    public const int NavigationItem_CustomerCampaignsDescription = 2131297168;
                    
                    public const int NavigationItem_CustomerCreditInfoDescription = 2131296740;
                    
                    public const int NavigationItem_CustomerRanks = 2131297087;
                    
                    public const int NavigationItem_CustomerRanksDescription = 2131297088;
                    
                    public const int NavigationItem_CustomersDescription = 2131296386;
                    
                    public const int NavigationItem_DistributorCustomers = 2131296606;
                    
                    public const int NavigationItem_DistributorCustomersDescription = 2131296607;
                    
                    public const int NavigationItem_DocumentSeries = 2131296718;
                    
                    public const int NavigationItem_DocumentSeriesDescription = 2131296719;
                    
                    public const int NavigationItem_FillQuestionnaires = 2131296387;
                    
                    public const int NavigationItem_FillQuestionnairesDescription = 2131296388;
                    
                    public const int NavigationItem_FillSurveysDescription = 2131296651;
                    
                    public const int NavigationItem_MakeReceipt = 2131296612;
                    
                    public const int NavigationItem_MakeReceiptDescription = 2131296613;
                    
                    public const int NavigationItem_MakeReturn = 2131296927;
                    
                    public const int NavigationItem_MakeReturnDescription = 2131296928;
                    
                    public const int NavigationItem_MakeSale = 2131296929;
                    
                    public const int NavigationItem_MakeSaleDescription = 2131296930;
                    
                    public const int NavigationItem_Messages = 2131296554;
                    
                    public const int NavigationItem_MessagesDescription = 2131296555;
                    
                    public const int NavigationItem_OtherActivities = 2131296527;
                    
                    public const int NavigationItem_OtherActivitiesDescription = 2131296528;
                    
                    public const int NavigationItem_Presentations = 2131296453;
                    
                    public const int NavigationItem_PresentationsDescription = 2131296454;
                    
                    public const int NavigationItem_ProductsDescription = 2131296389;
                    
                    public const int NavigationItem_QuestionnairesDescription = 2131296390;
                    
                    public const int NavigationItem_Security = 2131296391;
                    
                    public const int NavigationItem_SecurityDescription = 2131296392;
                    
                    public const int NavigationItem_Settings = 2131296393;
                    
                    public const int NavigationItem_SettingsDescription = 2131296394;
                    
                    public const int NavigationItem_StockDocuments = 2131296822;
                    
                    public const int NavigationItem_StockDocumentsDescription = 2131296823;
                    
                    public const int NavigationItem_StocksDescription = 2131296812;
                    
                    public const int NavigationItem_TakeOrder = 2131296587;
                    
                    public const int NavigationItem_TakeOrderDescription = 2131296586;
                    
                    public const int NavigationItem_TakePictures = 2131296395;
                    
                    public const int NavigationItem_TakePicturesDescription = 2131296396;
                    
                    public const int NavigationItem_TakeRetailOrder = 2131296588;
                    
                    public const int NavigationItem_TakeRetailOrderDescription = 2131296589;
                    
                    public const int NavigationItem_TargetsDescription = 2131297035;
                    
                    public const int NavigationItem_Totals = 2131297059;
                    
                    public const int NavigationItem_TotalsDescription = 2131297060;
                    
                    public const int NavigationItem_ViewCustomerOrdersDescription = 2131296939;
                    
                    public const int NavigationItem_ViewCustomerPromotionsDescription = 2131297010;
                    
                    public const int NavigationItem_ViewCustomerReceiptsDescription = 2131296780;
                    
                    public const int NavigationItem_ViewCustomerReturnsDescription = 2131296940;
                    
                    public const int NavigationItem_ViewCustomerSalesDescription = 2131296941;
                    
                    public const int NavigationItem_ViewCustomerSurveysDescription = 2131296797;
                    
                    public const int NavigationItem_ViewCustomerUnpaidInvoicesDescription = 2131296728;
                    
                    public const int NavigationItem_ViewOrdersDescription = 2131296775;
                    
                    public const int NavigationItem_ViewPackaging = 2131297106;
                    
                    public const int NavigationItem_ViewPackagingDescription = 2131297107;
                    
                    public const int NavigationItem_ViewPresentationsDescription = 2131296458;
                    
                    public const int NavigationItem_ViewPromotionsDescription = 2131297009;
                    
                    public const int NavigationItem_ViewQuestionnairesDescription = 2131296397;
                    
                    public const int NavigationItem_ViewRealSales = 2131297063;
                    
                    public const int NavigationItem_ViewRealSalesDescription = 2131297064;
                    
                    public const int NavigationItem_ViewReceiptsDescription = 2131296781;
                    
                    public const int NavigationItem_ViewReturnsDescription = 2131296942;
                    
                    public const int NavigationItem_ViewSalesDescription = 2131296943;
                    
                    public const int NavigationItem_ViewSalesPotential = 2131297102;
                    
                    public const int NavigationItem_ViewSalesPotentialDescription = 2131297103;
                    
                    public const int NavigationItem_ViewSurveysDescription = 2131296798;
                    
                    public const int NavigationItem_ViewUnpaidInvoicesDescription = 2131296729;
                    
                    public const int Network_NotReachable = 2131297101;
                    
                    public const int NextVisitView_PlanNextVisit = 2131297829;
                    
                    public const int NextVisitView_PlanNextVisitOffDescription = 2131297830;
                    
                    public const int NextVisitView_PlanNextVisitOnDescription = 2131297831;
                    
                    /// <summary>
                    /// Numbers_* are individual string resources looked up by their own ID. Their
                    /// names carry digits, but the ID values do not follow the numbers: Numbers_1
                    /// is 2131297623 and Numbers_10 is 2131297624.
                    /// </summary>
                    public const int Numbers_1 = 2131297623;
                    
                    public const int Numbers_10 = 2131297624;
                    
                    public const int Numbers_100 = 2131297625;
                    
                    public const int Numbers_1000 = 2131297626;
                    
                    public const int Numbers_1000000 = 2131297627;
                    
                    public const int Numbers_1000000s = 2131297628;
                    
                    public const int Numbers_1000s = 2131297629;
                    
                    public const int Numbers_100s = 2131297630;
                    
                    public const int Numbers_10s = 2131297631;
                    
                    public const int Numbers_11 = 2131297632;
                    
                    public const int Numbers_12 = 2131297633;
                    
                    public const int Numbers_13 = 2131297634;
                    
                    public const int Numbers_14 = 2131297635;
                    
                    public const int Numbers_15 = 2131297636;
                    
                    public const int Numbers_16 = 2131297637;
                    
                    public const int Numbers_17 = 2131297638;
                    
                    public const int Numbers_18 = 2131297639;
                    
                    public const int Numbers_19 = 2131297640;
                    
                    public const int Numbers_1f = 2131297641;
                    
                    public const int Numbers_2 = 2131297642;
                    
                    public const int Numbers_20 = 2131297643;
                    
                    public const int Numbers_2f = 2131297644;
                    
                    public const int Numbers_3 = 2131297645;
                    
                    public const int Numbers_30 = 2131297646;
                    
                    public const int Numbers_4 = 2131297647;
                    
                    public const int Numbers_40 = 2131297648;
                    
                    public const int Numbers_5 = 2131297649;
                    
                    public const int Numbers_50 = 2131297650;
                    
                    public const int Numbers_6 = 2131297651;
                    
                    public const int Numbers_60 = 2131297652;
                    
                    public const int Numbers_7 = 2131297653;
                    
                    public const int Numbers_70 = 2131297654;
                    
                    public const int Numbers_8 = 2131297655;
                    
                    public const int Numbers_80 = 2131297656;
                    
                    public const int Numbers_9 = 2131297657;
                    
                    public const int Numbers_90 = 2131297658;
                    
                    public const int Numbers_And = 2131297659;
                    
                    public const int Numbers_Of = 2131297660;
                    
                    public const int OfferDetail_NoDeliveryDaysError = 2131297692;
                    
                    public const int Offer_AcceptError = 2131297693;
                    
                    public const int Offers_Accepted = 2131297155;
                    
                    public const int Offers_CreatedBy = 2131297161;
                    
                    public const int Offers_Delivery = 2131297156;
                    
                    public const int Offers_DeliveryFeedback = 2131297157;
                    
                    public const int Offers_ExpirationDate = 2131297152;
                    
                    public const int Offers_Feedback = 2131297162;
                    
                    public const int Offers_OfferDate = 2131297153;
                    
                    public const int Offers_OtherDeliveryFeedback = 2131297158;
                    
                    public const int Offers_OtherPriceFeedback = 2131297159;
                    
                    public const int Offers_PriceFeedback = 2131297160;
                    
                    public const int Offers_RequestDate = 2131297163;
                    
                    public const int Offers_RequestedOn = 2131297154;
                    
                    public const int OpenCloseDays_ChooseDayType = 2131296398;
                    
                    public const int OpenCloseDays_CloseAction = 2131296399;
                    
                    public const int OpenCloseDays_CloseActionDescription = 2131296400;
                    
                    public const int OpenCloseDays_CloseAllAction = 2131296401;
                    
                    public const int OpenCloseDays_CloseAllCaption = 2131296402;
                    
                    public const int OpenCloseDays_CloseCaption = 2131296403;
                    
                    public const int OpenCloseDays_DayType = 2131296404;
                    
                    public const int OpenCloseDays_InvalidEmployeeDay = 2131296405;
                    
                    public const int OpenCloseDays_InvalidEmployeeDayDate = 2131296406;
                    
                    public const int OpenCloseDays_InvalidEmployeeDays = 2131296407;
                    
                    public const int OpenCloseDays_KmAfter = 2131296408;
                    
                    public const int OpenCloseDays_KmBefore = 2131296409;
                    
                    public const int OpenCloseDays_OpenAction = 2131296410;
                    
                    public const int OpenCloseDays_OpenActionDescription = 2131296411;
                    
                    public const int OpenCloseDays_OpenCaption = 2131296412;
                    
                    public const int OpenCloseDays_ReopenAction = 2131296413;
                    
                    public const int OpenCloseDays_ReopenCaption = 2131296414;
                    
                    public const int OpenCloseDays_UnclosedDayMessage = 2131296415;
                    
                    public const int OpenCloseDays_UnclosedDaysMessage = 2131296416;
                    
                    public const int OperationView_Bonus = 2131297864;
                    
                    public const int OperationView_Condition = 2131297865;
                    
                    public const int OperationView_CurrentCounter = 2131298019;
                    
                    public const int OperationView_CurrentCredit = 2131297893;
                    
                    public const int OperationView_CustomerStock = 2131297877;
                    
                    public const int OperationView_DepotStock = 2131297946;
                    
                    public const int OperationView_GlobalDiscounts = 2131297866;
                    
                    public const int OperationView_InitialCredit = 2131297894;
                    
                    public const int OperationView_InitialValue = 2131298003;
                    
                    public const int OperationView_LineDiscounts = 2131297883;
                    
                    public const int OperationView_LineDiscountsNotAvailable = 2131297990;
                    
                    public const int OperationView_Main = 2131297890;
                    
                    public const int OperationView_MainQuantity = 2131297878;
                    
                    public const int OperationView_Overall = 2131297891;
                    
                    public const int OperationView_PreviousCounter = 2131298020;
                    
                    public const int OperationView_Quantity = 2131297879;
                    
                    public const int OperationView_Retail = 2131297892;
                    
                    public const int OperationView_RetailQuantity = 2131297880;
                    
                    public const int OperationView_VanStock = 2131298005;
                    
                    public const int OperationsView_DiscountBonusModifiable = 2131297931;
                    
                    public const int OperationsView_DiscountBonusModifiableDerogation = 2131297980;
                    
                    public const int OperationsView_DiscountBonusPercent = 2131297932;
                    
                    public const int OperationsView_DiscountBonusPrefix = 2131297933;
                    
                    public const int OperationsView_DiscountBonusQuantity = 2131297934;
                    
                    public const int OperationsView_DiscountBonusValue = 2131297935;
                    
                    public const int OperationsView_DiscountConditionPrefix = 2131297936;
                    
                    public const int OperationsView_DiscountConditionQuantity = 2131297937;
                    
                    public const int OperationsView_DiscountConditionValue = 2131297938;
                    
                    public const int OperationsView_DiscountExtraConditionPrefix = 2131297939;
                    
                    public const int OperationsView_DiscountLevels = 2131297941;
                    
                    public const int OperationsView_MainOrderDate = 2131297947;
                    
                    public const int OperationsView_OrderDate = 2131297948;
                    
                    public const int OperationsView_RetailOrderDate = 2131297949;
                    
                    public const int Operations_AdjustedQuantitiesOnMinQuantity = 2131297363;
                    
                    public const int Operations_AdjustedQuantitiesOnStock = 2131297058;
                    
                    public const int Operations_ApplyPromotions = 2131297018;
                    
                    public const int Operations_ApplyingPromotions = 2131297073;
                    
                    public const int Operations_Attributes = 2131297282;
                    
                    public const int Operations_AutomaticMailBody = 2131297080;
                    
                    public const int Operations_CannotModifyIncompleteReturn = 2131296934;
                    
                    public const int Operations_CannotModifyOrder_ProductsWithoutStock = 2131296875;
                    
                    public const int Operations_CannotModifyUnknownOrder = 2131296876;
                    
                    public const int Operations_CannotModifyUnknownReturn = 2131296932;
                    
                    public const int Operations_CannotModifyUnknownSale = 2131296933;
                    
                    public const int Operations_CannotRestoreReturn = 2131297526;
                    
                    public const int Operations_CheckCustomerStatus = 2131296590;
                    
                    public const int Operations_CheckingRestrictions = 2131297109;
                    
                    public const int Operations_ConfirmFinalizeOrder = 2131296692;
                    
                    public const int Operations_ConfirmFinalizeReturn = 2131296693;
                    
                    public const int Operations_ConfirmFinalizeSale = 2131296694;
                    
                    public const int Operations_CreditExceededForOrder = 2131296818;
                    
                    public const int Operations_CreditExceededForSale = 2131296819;
                    
                    public const int Operations_CurrencyPrice = 2131296723;
                    
                    public const int Operations_CurrencyPriceValidation = 2131296748;
                    
                    public const int Operations_CurrencyPriceWithPromotion = 2131296766;
                    
                    public const int Operations_CurrencyPriceWithVAT = 2131296724;
                    
                    public const int Operations_CustomAttributes = 2131296776;
                    
                    public const int Operations_CustomerBlockedForOrder = 2131296591;
                    
                    public const int Operations_CustomerBlockedForReturn = 2131296592;
                    
                    public const int Operations_CustomerBlockedForSale = 2131296593;
                    
                    public const int Operations_CustomerExtendedBlockedForOrder = 2131297358;
                    
                    public const int Operations_CustomerExtendedBlockedForReturn = 2131297359;
                    
                    public const int Operations_CustomerExtendedBlockedForSale = 2131297360;
                    
                    public const int Operations_CustomerStock = 2131296725;
                    
                    public const int Operations_Damaged = 2131296938;
                    
                    public const int Operations_DeliveredTotalValue = 2131296972;
                    
                    public const int Operations_DeliveredWeight = 2131296973;
                    
                    public const int Operations_DeliveryDate = 2131296620;
                    
                    public const int Operations_DepotStock = 2131296643;
                    
                    public const int Operations_DerogationReason = 2131297200;
                    
                    public const int Operations_DerogationRequestInPending = 2131297211;
                    
                    public const int Operations_DerogationSendConfirmation = 2131297213;
                    
                    public const int Operations_DerogationStatus = 2131297204;
                    
                    public const int Operations_Details = 2131296608;
                    
                    public const int Operations_DiscountDerogationConfirmation = 2131297216;
                    
                    public const int Operations_DiscountPercent = 2131296969;
                    
                    public const int Operations_DiscountedCurrencyPrice = 2131296749;
                    
                    public const int Operations_DiscountedCurrencyPriceValidation = 2131296750;
                    
                    public const int Operations_DiscountedPrice = 2131296751;
                    
                    public const int Operations_DiscountedPriceValidationError = 2131296807;
                    
                    public const int Operations_DiscountedPriceValidationWarning = 2131296808;
                    
                    public const int Operations_DiscountedPriceWithVAT = 2131296752;
                    
                    public const int Operations_Distributor = 2131296625;
                    
                    public const int Operations_DistributorDepot = 2131297079;
                    
                    public const int Operations_ExclusivePromotionWarning = 2131296809;
                    
                    public const int Operations_FillQuestionnaires_Mandatory = 2131297524;
                    
                    public const int Operations_FillQuestionnaires_Prioritary = 2131297525;
                    
                    public const int Operations_FillSurveys_Mandatory = 2131297604;
                    
                    public const int Operations_FillSurveys_Optional = 2131297605;
                    
                    public const int Operations_FillSurveys_Prioritary = 2131297606;
                    
                    public const int Operations_Finished = 2131296920;
                    
                    public const int Operations_GeneratingOrder = 2131297108;
                    
                    public const int Operations_GeneratingSale = 2131297369;
                    
                    public const int Operations_GlobalDiscounts = 2131296646;
                    
                    public const int Operations_Header = 2131296609;
                    
                    public const int Operations_LineDiscounts = 2131296647;
                    
                    public const int Operations_LineNo = 2131297089;
                    
                    public const int Operations_Links = 2131297283;
                    
                    public const int Operations_MainComment = 2131296744;
                    
                    public const int Operations_MainOrder = 2131296772;
                    
                    public const int Operations_MainOrderMaxDiscountExceeded = 2131296802;
                    
                    public const int Operations_MainOrderMinValueRestriction = 2131296813;
                    
                    public const int Operations_MainQuantity = 2131296720;
                    
                    public const int Operations_ManagementUnit = 2131296962;
                    
                    public const int Operations_MinPrice = 2131296742;
                    
                    public const int Operations_MinPriceWithVAT = 2131296743;
                    
                    public const int Operations_MinQuantityStockValidation = 2131297361;
                    
                    public const int Operations_MinQuantityValidation = 2131297362;
                    
                    public const int Operations_MinValueForDiscountsMainOrderRestriction = 2131296814;
                    
                    public const int Operations_MinValueForDiscountsRetailOrderRestriction = 2131296815;
                    
                    public const int Operations_MinValueForDiscountsSaleRestriction = 2131296816;
                    
                    public const int Operations_MissingExchangeRate = 2131296753;
                    
                    public const int Operations_ModifyPendingOrder = 2131296595;
                    
                    public const int Operations_ModifyPendingOrders = 2131296596;
                    
                    public const int Operations_ModifyPendingReturn = 2131296597;
                    
                    public const int Operations_ModifyPendingReturns = 2131296598;
                    
                    public const int Operations_ModifyPendingSale = 2131296599;
                    
                    public const int Operations_ModifyPendingSales = 2131296600;
                    
                    public const int Operations_NewOrder = 2131296611;
                    
                    public const int Operations_NewReceipt = 2131296610;
                    
                    public const int Operations_NewReturn = 2131296614;
                    
                    public const int Operations_NewSale = 2131296615;
                    
                    public const int Operations_NoBankAvailable = 2131297070;
                    
                    public const int Operations_NoDepotAvailable = 2131296627;
                    
                    public const int Operations_NoDistributorDepotAvailable = 2131296659;
                    
                    public const int Operations_NoOrderToPreview = 2131296914;
                    
                    public const int Operations_NoPaymentModeAvailable = 2131297071;
                    
                    public const int Operations_NoPaymentTypeAvailable = 2131297072;
                    
                    public const int Operations_NoProductFound = 2131297136;
                    
                    public const int Operations_NoReturnToPreview = 2131296916;
                    
                    public const int Operations_NoSaleToPreview = 2131296915;
                    
                    public const int Operations_Operator = 2131296626;
                    
                    public const int Operations_OrderDate = 2131297094;
                    
                    public const int Operations_OrderDerogation = 2131297201;
                    
                    public const int Operations_OrderDerogationQuestion = 2131297199;
                    
                    public const int Operations_OrderInFullLockQuestion = 2131296594;
                    
                    public const int Operations_OrderPreview = 2131296946;
                    
                    public const int Operations_OrderProposal = 2131296687;
                    
                    public const int Operations_OrderProposalConfirmation = 2131297445;
                    
                    public const int Operations_OrderProposalConfirmation1 = 2131296688;
                    
                    public const int Operations_OrderProposalConfirmation2 = 2131297413;
                    
                    public const int Operations_OrderProposalConfirmationX = 2131297414;
                    
                    public const int Operations_OrderProposalReplaceConfirmation = 2131297097;
                    
                    public const int Operations_OrderProposalType_AverageSales = 2131297415;
                    
                    public const int Operations_OrderProposalType_LastOrder = 2131297416;
                    
                    public const int Operations_OrderProposalType_LastWeekOrder = 2131297417;
                    
                    public const int Operations_OrderProposalType_ProductCounter = 2131297442;
                    
                    public const int Operations_OrderProposalUnavailable = 2131296689;
                    
                    public const int Operations_OrderWithoutDetails = 2131296660;
                    
                    public const int Operations_Ordered = 2131297306;
                    
                    public const int Operations_PaymentTerm = 2131296628;
                    
                    public const int Operations_PaymentTermDerogationConfirmation = 2131297214;
                    
                    public const int Operations_PaymentTermDerogationNotNeeded = 2131297215;
                    
                    public const int Operations_PendingStockNotesConfirmation = 2131297074;
                    
                    public const int Operations_PriceInfo = 2131296777;
                    
                    public const int Operations_ProductDetails = 2131296774;
                    
                    public const int Operations_ProductHistory = 2131296648;
                    
                    public const int Operations_ProductPriceValidationError = 2131296805;
                    
                    public const int Operations_ProductPriceValidationWarning = 2131296806;
                    
                    public const int Operations_PromotionQuantityValidation = 2131296767;
                    
                    public const int Operations_Quantity = 2131296721;
                    
                    public const int Operations_QuantityStockValidation = 2131296768;
                    
                    public const int Operations_RealSalesUnavailable = 2131297069;
                    
                    public const int Operations_RebateQuantity = 2131296754;
                    
                    public const int Operations_RetailComment = 2131296745;
                    
                    public const int Operations_RetailOrder = 2131296773;
                    
                    public const int Operations_RetailOrderMaxDiscountExceeded = 2131296803;
                    
                    public const int Operations_RetailOrderMinValueRestriction = 2131296817;
                    
                    public const int Operations_RetailQuantity = 2131296722;
                    
                    public const int Operations_ReturnMaxDiscountExceeded = 2131297075;
                    
                    public const int Operations_ReturnPreview = 2131296947;
                    
                    public const int Operations_ReturnType = 2131296935;
                    
                    public const int Operations_ReturnWithoutDetails = 2131296661;
                    
                    public const int Operations_SaleMaxDiscountExceeded = 2131296804;
                    
                    public const int Operations_SaleMinValueRestriction = 2131296936;
                    
                    public const int Operations_SalePreview = 2131296948;
                    
                    public const int Operations_SaleProposal = 2131297365;
                    
                    public const int Operations_SaleProposalConfirmation = 2131297366;
                    
                    public const int Operations_SaleProposalConfirmation2 = 2131297418;
                    
                    public const int Operations_SaleProposalConfirmation3 = 2131297419;
                    
                    public const int Operations_SaleProposalReplaceConfirmation = 2131297367;
                    
                    public const int Operations_SaleProposalType_AverageSales = 2131297420;
                    
                    public const int Operations_SaleProposalType_LastSale = 2131297421;
                    
                    public const int Operations_SaleProposalType_LastWeekSale = 2131297422;
                    
                    public const int Operations_SaleProposalType_ProductCounter = 2131297443;
                    
                    public const int Operations_SaleProposalUnavailable = 2131297368;
                    
                    public const int Operations_SaleType = 2131296937;
                    
                    public const int Operations_SaleWithoutDetails = 2131296662;
                    
                    public const int Operations_SalesPotentialUnavailable = 2131297104;
                    
                    public const int Operations_SeeNextLine = 2131297337;
                    
                    public const int Operations_UndeliveredProposal = 2131296690;
                    
                    public const int Operations_UndeliveredProposalReplaceConfirmation = 2131297095;
                    
                    public const int Operations_UndeliveredProposalUnavailable = 2131296691;
                    
                    public const int Operations_Unfinished = 2131296921;
                    
                    public const int Operations_UpdatedQuantitiesForConversion = 2131297441;
                    
                    public const int Operations_VanStock = 2131296944;
                    
                    public const int OrdersView_SelectedOrders = 2131297900;
                    
                    public const int Orders_CannotDeleteFirstOrder = 2131296894;
                    
                    public const int Orders_CannotFinalizeUnknownOrder = 2131296895;
                    
                    public const int Orders_CannotModifyUnknownOrder = 2131296896;
                    
                    public const int Orders_CheckingDerogation = 2131297206;
                    
                    public const int Orders_ConfirmDeleteOrder = 2131296897;
                    
                    public const int Orders_DeliveredInfo = 2131297341;
                    
                    public const int Orders_DerogationRequests = 2131297207;
                    
                    public const int Orders_OnlineStockError = 2131297433;
                    
                    public const int Orders_OnlineStockNoChanges = 2131297430;
                    
                    public const int Orders_OnlineStockProductChanges = 2131297431;
                    
                    public const int Orders_OnlineStockTimout = 2131297434;
                    
                    public const int Orders_OnlineStockUpdating = 2131297432;
                    
                    public const int Orders_OrderMaxQuantityExceeded = 2131297335;
                    
                    public const int Orders_OrderMaxWeightExceeded = 2131297336;
                    
                    public const int Orders_OrderMinDeliveryDate = 2131297338;
                    
                    public const int Orders_UnconfirmedOrders = 2131296983;
                    
                    public const int Orders_UnconfirmedOrdersQuestion = 2131296978;
                    
                    public const int Orders_ViewDerogation = 2131297208;
                    
                    public const int PackagingsView_Title = 2131296925;
                    
                    public const int PasswordView_ChangePassword = 2131297837;
                    
                    public const int PasswordView_ClearPassword = 2131297979;
                    
                    public const int PasswordView_ConfirmPassword = 2131297838;
                    
                    public const int PasswordView_NewPassword = 2131297839;
                    
                    public const int PasswordView_OldPassword = 2131297840;
                    
                    public const int PasswordView_Title = 2131296417;
                    
                    public const int PasswordView_UsePassword = 2131297841;
                    
                    public const int PasswordView_UsePasswordOffDesc = 2131297842;
                    
                    public const int PasswordView_UsePasswordOnDesc = 2131297843;
                    
                    public const int PaymentTypes_Advance = 2131297527;
                    
                    public const int PaymentTypes_CustomerTerm = 2131297528;
                    
                    public const int PaymentTypes_DownPayment = 2131297529;
                    
                    public const int PaymentTypes_ExplicitTerm = 2131297530;
                    
                    public const int PaymentTypes_OwnerTerm = 2131297531;
                    
                    public const int PaymentTypes_PreferredDay = 2131297532;
                    
                    public const int PaymentTypes_Term = 2131297533;
                    
                    public const int PdfService_NoPdfViewer = 2131297759;
                    
                    public const int PictureInfoCategory_Comment = 2131296522;
                    
                    public const int PictureInfoCategory_Tags = 2131296523;
                    
                    public const int Pictures_DeletePictureConfirmation = 2131296473;
                    
                    public const int Pictures_DownloadingImage = 2131296507;
                    
                    public const int Pictures_EnterPictureComment = 2131296471;
                    
                    public const int Pictures_MinimumMandatoryPictures = 2131297085;
                    
                    public const int Pictures_PictureInPending = 2131296465;
                    
                    public const int Pictures_PictureInfo = 2131296467;
                    
                    public const int Pictures_PictureInfoTitle = 2131296524;
                    
                    public const int Pictures_PictureSynchronized = 2131296472;
                    
                    public const int Pictures_PictureUnavailable = 2131296466;
                    
                    public const int Pictures_RetakePicture = 2131297356;
                    
                    public const int Pictures_TotalTaken = 2131296470;
                    
                    public const int Pictures_UploadPicture = 2131297357;
                    
                    public const int PreSalesFeatures_Derogations = 2131297705;
                    
                    public const int PreSalesFeatures_Distribution = 2131297534;
                    
                    public const int PreSalesFeatures_Offers = 2131297535;
                    
                    public const int Prices_ExchangeRates = 2131297271;
                    
                    public const int Prices_MissingTodayExchangeRates = 2131296984;
                    
                    public const int PrintConfigurationInfo_EmptyProposedSeries = 2131297587;
                    
                    public const int PrintConfigurationInfo_InvalidCopiesNumber = 2131297588;
                    
                    public const int PrintConfigurationInfo_InvalidProposedSeries = 2131297589;
                    
                    public const int PrintConfigurationInfo_InvalidProposedSeriesLength = 2131297590;
                    
                    public const int PrintConfigurationInfo_MissingPrintLayout = 2131297591;
                    
                    public const int PrintConfigurationInfo_MissingPrintTemplate = 2131297592;
                    
                    public const int Printing_BluetoothNotStarted = 2131297755;
                    
                    public const int Printing_BluetoothUnavailable = 2131296877;
                    
                    public const int Printing_CannotConnect = 2131297756;
                    
                    public const int Printing_ChooseBluetoothPrinter = 2131296974;
                    
                    public const int Printing_ConfigurationCaption = 2131296843;
                    
                    public const int Printing_ConsumedDocumentSeries = 2131296878;
                    
                    public const int Printing_Contact = 2131296844;
                    
                    public const int Printing_ContinuePrinting = 2131296879;
                    
                    public const int Printing_CopiesNumber = 2131296845;
                    
                    public const int Printing_Delegate = 2131296846;
                    
                    public const int Printing_DeviceNotFound = 2131297757;
                    
                    public const int Printing_DocumentsCaption = 2131296880;
                    
                    public const int Printing_EmptyTemplateSelection = 2131296931;
                    
                    public const int Printing_ErrorGettingPropertyValue = 2131297608;
                    
                    public const int Printing_ErrorObjectType = 2131297609;
                    
                    public const int Printing_ErrorWrite = 2131297758;
                    
                    public const int Printing_ICIssuedBy = 2131296847;
                    
                    public const int Printing_ICNumber = 2131296848;
                    
                    public const int Printing_ICSerial = 2131296849;
                    
                    public const int Printing_InvalidPrintMode = 2131296881;
                    
                    public const int Printing_MissingBluetoothAddress = 2131296882;
                    
                    public const int Printing_PersonalCode = 2131296850;
                    
                    public const int Printing_PrintAll = 2131297149;
                    
                    public const int Printing_PrintFinished = 2131296883;
                    
                    public const int Printing_PrintLayout = 2131296852;
                    
                    public const int Printing_PrintTemplate = 2131296853;
                    
                    public const int Printing_Printing = 2131296851;
                    
                    public const int Printing_RegistrationNo = 2131296854;
                    
                    public const int Printing_Shipping = 2131296855;
                    
                    public const int Printing_UnavailableDocumentSeries = 2131296884;
                    
                    public const int Printing_Vehicle = 2131296856;
                    
                    public const int ProductBarcodes_ConfirmDeleteAllSeries = 2131297295;
                    
                    public const int ProductBarcodes_ScanningFailed = 2131297296;
                    
                    public const int ProductBatches_Caption = 2131296960;
                    
                    public const int ProductBatches_DeleteConfirmation = 2131296961;
                    
                    public const int ProductHistoryView_CustomerStock = 2131297905;
                    
                    public const int ProductHistoryView_DiscountedPrice = 2131298021;
                    
                    public const int ProductHistoryView_OrderPrice = 2131297907;
                    
                    public const int ProductHistoryView_Ordered = 2131297906;
                    
                    public const int ProductHistoryView_SalePrice = 2131297908;
                    
                    public const int ProductHistoryView_Sold = 2131297909;
                    
                    public const int ProductHistoryView_Title = 2131296924;
                    
                    public const int ProductInfo_CompletedBy = 2131297991;
                    
                    public const int ProductInfo_CompletedByShort = 2131297992;
                    
                    public const int ProductInfo_FillInfoTitle = 2131297301;
                    
                    public const int ProductInfo_MandatoryNotCompleted = 2131297331;
                    
                    public const int ProductInfo_QProductInfo = 2131297993;
                    
                    public const int ProductInfo_QProductInfoPlural = 2131297994;
                    
                    public const int ProductInfo_ResultsTitle = 2131297302;
                    
                    public const int ProductInfo_SearchByCustomerAndInfo = 2131297388;
                    
                    public const int ProductInfo_SearchByInfo = 2131297389;
                    
                    public const int ProductInfo_TabInformation = 2131297303;
                    
                    public const int ProductManager_BaseMeasureUnit = 2131297622;
                    
                    public const int ProductSeries_ConfirmDeleteSeries = 2131297292;
                    
                    public const int ProductSeries_IncompleteSeries = 2131297286;
                    
                    public const int ProductSeries_SeriesAlreadyExists = 2131297287;
                    
                    public const int ProductSeries_SeriesCompleted = 2131297288;
                    
                    public const int ProductSeries_SeriesInvalid = 2131297293;
                    
                    public const int ProductSeries_SeriesMinLengthWarning = 2131297289;
                    
                    public const int Product_DetailsShortName = 2131297033;
                    
                    public const int Product_DetailsTitle = 2131297031;
                    
                    public const int Product_Series = 2131297290;
                    
                    public const int ProductsFilter_OnlyInStock = 2131297927;
                    
                    public const int ProductsFilter_OnlyOnDocument = 2131297928;
                    
                    public const int Products_FiltersTitle = 2131296664;
                    
                    public const int Products_SearchByBarcode = 2131297098;
                    
                    public const int Products_SearchByNameOrCode = 2131297099;
                    
                    public const int Products_Vandable = 2131297146;
                    
                    public const int PromotionInfo_Exclusive = 2131297662;
                    
                    public const int PromotionInfo_Iterative = 2131297663;
                    
                    public const int PromotionInfo_Linked = 2131297664;
                    
                    public const int PromotionInfo_MarkOut = 2131297665;
                    
                    public const int PromotionsView_ConfirmSaving = 2131297940;
                    
                    public const int PromotionsView_ExtraCondition = 2131297929;
                    
                    public const int PromotionsView_ExtraConditionEachProduct = 2131297926;
                    
                    public const int PromotionsView_ExtraConditionsPrefix = 2131297920;
                    
                    public const int PromotionsView_Granted = 2131297921;
                    
                    public const int PromotionsView_Ordered = 2131297930;
                    
                    public const int PromotionsView_Pending = 2131297922;
                    
                    public const int Promotions_ApplicableBonusMessage = 2131297110;
                    
                    public const int Promotions_Available = 2131296985;
                    
                    public const int Promotions_BonusValidated = 2131296986;
                    
                    public const int Promotions_CannotEditBonus = 2131297019;
                    
                    public const int Promotions_CannotEditCounter = 2131297020;
                    
                    public const int Promotions_ConditionMandatoryProduct = 2131296987;
                    
                    public const int Promotions_ConditionNotValid = 2131297057;
                    
                    public const int Promotions_ConditionValidated = 2131296988;
                    
                    public const int Promotions_CounterMinQuantityWarning = 2131297364;
                    
                    public const int Promotions_CounterStockWarning = 2131297021;
                    
                    public const int Promotions_CurrentQuantity = 2131296989;
                    
                    public const int Promotions_CurrentValue = 2131296990;
                    
                    public const int Promotions_DeleteProductsConfirmation = 2131297022;
                    
                    public const int Promotions_EditBonus = 2131296991;
                    
                    public const int Promotions_EditCondition = 2131296992;
                    
                    public const int Promotions_Granted = 2131296993;
                    
                    public const int Promotions_InvalidExtraCondition = 2131296994;
                    
                    public const int Promotions_InvalidPromotionBonusGroup = 2131297023;
                    
                    public const int Promotions_InvalidQuantityBonus = 2131296995;
                    
                    public const int Promotions_InvalidQuantityCondition = 2131296996;
                    
                    public const int Promotions_InvalidValueCondition = 2131296997;
                    
                    public const int Promotions_NotApplicableByBonus = 2131297024;
                    
                    public const int Promotions_NotApplicableByCondition = 2131297025;
                    
                    public const int Promotions_NotApplicableByExtraCondition = 2131297026;
                    
                    public const int Promotions_NotApplicableByStock = 2131297027;
                    
                    public const int Promotions_Pending = 2131296998;
                    
                    public const int Promotions_PercentBonus = 2131296999;
                    
                    public const int Promotions_ProductSetDescription = 2131297000;
                    
                    public const int Promotions_QuantityBonus = 2131297001;
                    
                    public const int Promotions_QuantityCondition = 2131297002;
                    
                    public const int Promotions_QuantityRestriction = 2131297003;
                    
                    public const int Promotions_ResetCounter = 2131297028;
                    
                    public const int Promotions_SearchByNameOrCode = 2131297011;
                    
                    public const int Promotions_StockExceeded = 2131297029;
                    
                    public const int Promotions_TotalCounter = 2131297004;
                    
                    public const int Promotions_TotalCounter0 = 2131297005;
                    
                    public const int Promotions_TotalCounter1 = 2131297006;
                    
                    public const int Promotions_ValueBonus = 2131297007;
                    
                    public const int Promotions_ValueCondition = 2131297008;
                    
                    public const int PropertyNames_City_CountyID = 2131297536;
                    
                    public const int PropertyNames_City_Name = 2131297537;
                    
                    public const int PropertyNames_Content = 2131297584;
                    
                    public const int PropertyNames_DeliveryFeedback = 2131297690;
                    
                    public const int PropertyNames_Derogation_DerogationReasonID = 2131297704;
                    
                    public const int PropertyNames_Message_Content = 2131297719;
                    
                    public const int PropertyNames_Message_Receiver = 2131297585;
                    
                    public const int PropertyNames_Message_Subject = 2131297586;
                    
                    public const int PropertyNames_OtherActivity_ActivityTypeID = 2131297538;
                    
                    public const int PropertyNames_PriceFeedback = 2131297691;
                    
                    public const int Questionnaires_CannotTakePhotoBeforeResponses = 2131296418;
                    
                    public const int Questionnaires_CaptionFill = 2131296366;
                    
                    public const int Questionnaires_ChooseQuestionnairesForIR = 2131298007;
                    
                    public const int Questionnaires_CompletedBy = 2131297962;
                    
                    public const int Questionnaires_CompletedByShort = 2131297969;
                    
                    public const int Questionnaires_ConfirmDelete = 2131296367;
                    
                    public const int Questionnaires_ControlledDateLabel = 2131297970;
                    
                    public const int Questionnaires_DeleteGroupConfirmation = 2131296419;
                    
                    public const int Questionnaires_DeleteQuestionConfirmation = 2131296420;
                    
                    public const int Questionnaires_DeleteQuestionnaire = 2131297845;
                    
                    public const int Questionnaires_DeleteQuestionnaireDescription = 2131297846;
                    
                    public const int Questionnaires_DeleteQuestionnairesDescription = 2131297847;
                    
                    public const int Questionnaires_DeleteReasonAllNotCompleted = 2131297848;
                    
                    public const int Questionnaires_DeleteReasonHasGroupPhotoTaken = 2131297849;
                    
                    public const int Questionnaires_DeleteReasonHasOneGroupPhotoTaken = 2131297850;
                    
                    public const int Questionnaires_DeleteReasonIRPhotoTaken = 2131298018;
                    
                    public const int Questionnaires_DeleteReasonIsMandatory = 2131297851;
                    
                    public const int Questionnaires_DeleteReasonIsOneMandatory = 2131297852;
                    
                    public const int Questionnaires_DeleteReasonIsOneSyncronized = 2131297853;
                    
                    public const int Questionnaires_DeleteReasonIsSyncronized = 2131297854;
                    
                    public const int Questionnaires_DeleteReasonNotCompleted = 2131297855;
                    
                    public const int Questionnaires_EditQuestionnaire = 2131297856;
                    
                    public const int Questionnaires_EditQuestionnaireDescription = 2131297857;
                    
                    public const int Questionnaires_EditQuestionnairesDescription = 2131297858;
                    
                    public const int Questionnaires_HistoryDateLabel = 2131297971;
                    
                    public const int Questionnaires_InvalidIRJsonResult = 2131297439;
                    
                    public const int Questionnaires_InvalidQuestionResponse = 2131297370;
                    
                    public const int Questionnaires_MandatoryGroupWarning = 2131296541;
                    
                    public const int Questionnaires_MandatoryWarning = 2131296368;
                    
                    public const int Questionnaires_NoDeleteGroupWithIRRespones = 2131297426;
                    
                    public const int Questionnaires_NoDeleteGroupWithPhoto = 2131296421;
                    
                    public const int Questionnaires_NoDeleteLastGroupQuestions = 2131296422;
                    
                    public const int Questionnaires_NoDeleteLastQuestionAnswer = 2131296423;
                    
                    public const int Questionnaires_NoDeleteLastQuestionWithTakenPhotoGroup = 2131296424;
                    
                    public const int Questionnaires_NoDeleteQuestionWithIRResponse = 2131297440;
                    
                    public const int Questionnaires_NoHistoryControl = 2131297972;
                    
                    public const int Questionnaires_NoHistoryControlPlural = 2131297973;
                    
                    public const int Questionnaires_NoHistoryQuestionnaire = 2131297859;
                    
                    public const int Questionnaires_NoHistoryQuestionnaires = 2131297860;
                    
                    public const int Questionnaires_Questionnaire = 2131297963;
                    
                    public const int Questionnaires_RequireAllGroupTakePhoto = 2131296425;
                    
                    public const int Questionnaires_SearchByQuestionnaire = 2131296508;
                    
                    public const int Questionnaires_SearchByQuestionnaireAndCustomer = 2131296509;
                    
                    public const int Questionnaires_ShowImageLink = 2131297981;
                    
                    public const int Questionnaires_TabCoaching = 2131297187;
                    
                    public const int Questionnaires_TabControl = 2131297188;
                    
                    public const int Questionnaires_TabMonitoring = 2131297189;
                    
                    public const int Questionnaires_TakeIRPhoto = 2131298009;
                    
                    public const int Questionnaires_TakePhoto = 2131297982;
                    
                    public const int Questionnaires_ViewHistoryControl = 2131297974;
                    
                    public const int Questionnaires_ViewHistoryControlDescription = 2131297975;
                    
                    public const int Questionnaires_ViewHistoryControlDescriptionPlural = 2131297976;
                    
                    public const int Questionnaires_ViewHistoryQuestionnaire = 2131297861;
                    
                    public const int Questionnaires_ViewHistoryQuestionnaireDescription = 2131297862;
                    
                    public const int Questionnaires_ViewHistoryQuestionnairesDescription = 2131297863;
                    
                    public const int ReasonPhotoNotTakenView_Info = 2131298014;
                    
                    public const int ReasonPhotoNotTakenView_ReasonNotTaken = 2131298015;
                    
                    public const int ReasonPhotoNotTakenView_TakenQuestion = 2131298016;
                    
                    public const int Reasons_Caption = 2131297049;
                    
                    public const int Reasons_CaptionOrder = 2131297050;
                    
                    public const int Reasons_CaptionSale = 2131297051;
                    
                    public const int Reasons_MandatorySelection = 2131297068;
                    
                    public const int Reasons_SelectOrderMissingReason = 2131297052;
                    
                    public const int Reasons_SelectOrderSaleMissingReason = 2131297053;
                    
                    public const int Reasons_SelectSaleMissingReason = 2131297054;
                    
                    public const int ReceiptTypes_Advance = 2131297581;
                    
                    public const int ReceiptTypes_Invoices = 2131297582;
                    
                    public const int ReceiptTypes_Value = 2131297583;
                    
                    public const int ReceiptValidation_AlreadyCashed = 2131296678;
                    
                    public const int ReceiptValidation_IssueDateGreaterThenDueDate = 2131297423;
                    
                    public const int ReceiptValidation_IssueDateMandatory = 2131297407;
                    
                    public const int ReceiptValidation_MaximumCashAllowed = 2131296679;
                    
                    public const int ReceiptValidation_MaximumCashValueReached = 2131296762;
                    
                    public const int ReceiptValidation_SelectInvoices = 2131296885;
                    
                    public const int ReceiptValidation_ValueGreaterThan = 2131296680;
                    
                    public const int ReceiptValidation_ValueReached = 2131296681;
                    
                    public const int Receipt_AdvanceConfirmation = 2131296706;
                    
                    public const int Receipt_Canceled = 2131297661;
                    
                    public const int Receipt_CashValue = 2131296702;
                    
                    public const int Receipt_ChooseSeriesActivate = 2131296695;
                    
                    public const int Receipt_Confirmation = 2131296763;
                    
                    public const int Receipt_DueDate = 2131296682;
                    
                    public const int Receipt_ForAllOwnersCustomers = 2131296683;
                    
                    public const int Receipt_IssueDate = 2131297408;
                    
                    public const int Receipt_MandatoryPaymentMode = 2131296696;
                    
                    public const int Receipt_MandatorySeries = 2131296697;
                    
                    public const int Receipt_NewReceipt = 2131296684;
                    
                    public const int Receipt_NoSeriesAvailable = 2131296698;
                    
                    public const int Receipt_ReceiptDetails = 2131296764;
                    
                    public const int Receipt_SelectedUnpaidInvoices = 2131296765;
                    
                    public const int Receipt_SeriesMaxLengthExcedeed = 2131296699;
                    
                    public const int Receipt_Type = 2131296685;
                    
                    public const int Receipt_UnconfirmedValue = 2131296703;
                    
                    public const int Receipt_UnpaidValue = 2131296704;
                    
                    public const int Receipt_ValueDifference = 2131296700;
                    
                    public const int ReceiptsView_Cash = 2131297873;
                    
                    public const int ReceiptsView_Date = 2131297870;
                    
                    public const int ReceiptsView_Difference = 2131297876;
                    
                    public const int ReceiptsView_DueDate = 2131297871;
                    
                    public const int ReceiptsView_Issue = 2131297881;
                    
                    public const int ReceiptsView_Overdue = 2131297872;
                    
                    public const int ReceiptsView_OverdueAverage = 2131297977;
                    
                    public const int ReceiptsView_Paid = 2131297897;
                    
                    public const int ReceiptsView_Total = 2131297874;
                    
                    public const int ReceiptsView_Unconfirmed = 2131297882;
                    
                    public const int ReceiptsView_Unpaid = 2131297875;
                    
                    public const int Receipts_CancelConfirmation = 2131296782;
                    
                    public const int Receipts_CannotPrintDocumentType = 2131296783;
                    
                    public const int Receipts_CombinedPrintTemplateValidation = 2131297096;
                    
                    public const int Receipts_ConfirmPrintReceipt = 2131296784;
                    
                    public const int Receipts_ConfirmReprintReceipt = 2131296785;
                    
                    public const int Receipts_CreditRestrictionsViolated = 2131296786;
                    
                    public const int Receipts_DueAfter = 2131297950;
                    
                    public const int Receipts_EmptySelectionWarning = 2131296787;
                    
                    public const int Receipts_ExcludeInvalidated = 2131297307;
                    
                    public const int Receipts_IssueDays = 2131297090;
                    
                    public const int Receipts_NoPermissionForCancelPrintedReceipts = 2131296788;
                    
                    public const int Receipts_NoPrintLayoutOnSeries = 2131296789;
                    
                    public const int Receipts_OverdueDays = 2131297092;
                    
                    public const int Receipts_PaidValue = 2131297091;
                    
                    public const int ReportCategory_DeliveredOrders = 2131297680;
                    
                    public const int ReportCategory_Orders = 2131297681;
                    
                    public const int ReportCategory_Receipts = 2131297682;
                    
                    public const int ReportCategory_Returns = 2131297683;
                    
                    public const int ReportCategory_Sales = 2131297684;
                    
                    public const int ReportType_OrdersDeliveredValue = 2131297666;
                    
                    public const int ReportType_OrdersDeliveredValueWithoutVAT = 2131297667;
                    
                    public const int ReportType_OrdersDeliveredWeight = 2131297668;
                    
                    public const int ReportType_OrdersValue = 2131297669;
                    
                    public const int ReportType_OrdersValueWithoutVAT = 2131297670;
                    
                    public const int ReportType_OrdersWeight = 2131297671;
                    
                    public const int ReportType_ReceiptsPaymentModeValue = 2131297672;
                    
                    public const int ReportType_ReceiptsTotalValue = 2131297673;
                    
                    public const int ReportType_ReturnsValue = 2131297674;
                    
                    public const int ReportType_ReturnsValueWithoutVAT = 2131297675;
                    
                    public const int ReportType_ReturnsWeight = 2131297676;
                    
                    public const int ReportType_SalesValue = 2131297677;
                    
                    public const int ReportType_SalesValueWithoutVAT = 2131297678;
                    
                    public const int ReportType_SalesWeight = 2131297679;
                    
                    public const int ResourcesGeolocation_IsNotAllowed = 2131297390;
                    
                    public const int SQLiteDatabase_CannotPerformBackup = 2131297753;
                    
                    public const int Sale_ReceiptMaxValueExceeded = 2131297593;
                    
                    public const int Sale_ReceiptPaymentModeWarning = 2131297594;
                    
                    public const int SalesFeatures_Assortments = 2131297543;
                    
                    public const int SalesFeatures_CreditController = 2131297539;
                    
                    public const int SalesFeatures_CurrencyPrices = 2131297540;
                    
                    public const int SalesFeatures_GPS = 2131297541;
                    
                    public const int SalesFeatures_Messages = 2131297542;
                    
                    public const int SalesFeatures_Promotions = 2131297544;
                    
                    public const int SalesFeatures_SyncOnline = 2131297545;
                    
                    public const int SalesFeatures_Targets = 2131297546;
                    
                    public const int SalesPotential_Potential = 2131297944;
                    
                    public const int SalesPotential_Realised = 2131297945;
                    
                    public const int Sales_CannotFinalizeUnknownReturn = 2131296949;
                    
                    public const int Sales_CannotFinalizeUnknownSale = 2131296950;
                    
                    public const int Sales_CannotModifyUnknownReturn = 2131296951;
                    
                    public const int Sales_CannotModifyUnknownSale = 2131296952;
                    
                    public const int Sales_ConfirmCancelReturn = 2131296976;
                    
                    public const int Sales_ConfirmCancelSale = 2131296977;
                    
                    public const int Sales_ConfirmDeleteReturn = 2131296953;
                    
                    public const int Sales_ConfirmDeleteSale = 2131296954;
                    
                    public const int Sales_CreditRestrictionsCancelReturn = 2131296955;
                    
                    public const int Sales_CreditRestrictionsDeleteReturn = 2131296956;
                    
                    public const int Sales_IncompleteReturn = 2131296957;
                    
                    public const int Sales_UnconfirmedReturns = 2131296981;
                    
                    public const int Sales_UnconfirmedReturnsWarning = 2131296979;
                    
                    public const int Sales_UnconfirmedSales = 2131296982;
                    
                    public const int Sales_UnconfirmedSalesWarning = 2131296980;
                    
                    public const int Security_MandatoryChangePassword = 2131297424;
                    
                    /// <summary>
                    /// SelectionCounterF and SelectionCounterM sit outside any Area_ prefix. Like
                    /// every member here, they are still looked up only through their integer ID.
                    /// </summary>
                    public const int SelectionCounterF = 2131297751;
                    
                    public const int SelectionCounterM = 2131297752;
                    
                    public const int Settings_Bluetooth = 2131296886;
                    
                    public const int Settings_BluetoothDescription = 2131296887;
                    
                    public const int Settings_BluetoothIsOff = 2131297299;
                    
                    public const int Settings_BluetoothIsOn = 2131297300;
                    
                    public const int Settings_BluetoothSystemSettings = 2131296964;
                    
                    public const int Settings_ChooseBluetoothTitle = 2131296965;
                    
                    public const int Settings_CustomersCategory = 2131296475;
                    
                    public const int Settings_HideProductsWithoutStock = 2131296666;
                    
                    public const int Settings_HideProductsWithoutStockDescription = 2131296667;
                    
                    public const int Settings_MobilePrinter = 2131296888;
                    
                    public const int Settings_MobilePrinterDescription = 2131296889;
                    
                    public const int Settings_NoPrinterSelected = 2131296966;
                    
                    public const int Settings_PrintCategory = 2131296890;
                    
                    public const int Settings_PrintTestPage = 2131296967;
                    
                    public const int Settings_ProductsCategory = 2131296668;
                    
                    public const int Settings_QuestionPrintTestPage = 2131296968;
                    
                    public const int Settings_SearchCustomersByAddress = 2131296476;
                    
                    public const int Settings_SearchCustomersByAddressDescription = 2131296477;
                    
                    public const int Settings_SyncProfileServerAddress = 2131296479;
                    
                    public const int Settings_SyncProfileServerAddressDescription = 2131296480;
                    
                    public const int Settings_SyncProfileUser = 2131296481;
                    
                    public const int Settings_SyncProfileUserDescription = 2131296482;
                    
                    public const int Settings_SynchronizationCategory = 2131296478;
                    
                    public const int Settings_Title = 2131296426;
                    
                    public const int Settings_UseExitVisitConfirmation = 2131296483;
                    
                    public const int Settings_UseExitVisitConfirmationDescription = 2131296484;
                    
                    public const int Settings_UseRFIDBarcodeScanner = 2131297297;
                    
                    public const int Settings_UseRFIDBarcodeScannerDescription = 2131297298;
                    
                    public const int Settings_UseRecommendedProducts = 2131296669;
                    
                    public const int Settings_UseRecommendedProductsDescription = 2131296670;
                    
                    public const int Settings_UseSyncOnline = 2131296485;
                    
                    public const int Settings_UseSyncOnlineDescription = 2131296486;
                    
                    public const int Signature_ContactSignature = 2131297124;
                    
                    public const int Signature_EmployeeSignature = 2131297125;
                    
                    public const int Signature_SignHere = 2131297952;
                    
                    public const int Signature_Signature = 2131297270;
                    
                    public const int SortDirection_Ascending = 2131297763;
                    
                    public const int SortDirection_Descending = 2131297764;
                    
                    public const int Sorting_Direction = 2131297765;
                    
                    public const int Sorting_SortBy = 2131297766;
                    
                    public const int StockDocumentDetails_Title = 2131296824;
                    
                    public const int StockDocumentTypes_StockAdjustment = 2131297618;
                    
                    public const int StockDocumentTypes_StockNote = 2131297619;
                    
                    public const int StockDocumentTypes_StockRequest = 2131297620;
                    
                    public const int StockDocumentTypes_UnloadingNote = 2131297621;
                    
                    public const int StockDocuments_ConfirmCancelStockDocument = 2131296825;
                    
                    public const int StockDocuments_ConfirmDeleteStockDocument = 2131296826;
                    
                    public const int StockDocuments_ConfirmDeleteStockRequest = 2131296827;
                    
                    public const int StockDocuments_ConfirmLoadAllStock = 2131296828;
                    
                    public const int StockDocuments_ConfirmLoadStock = 2131296829;
                    
                    public const int StockDocuments_ConfirmPrintStockDocument = 2131296830;
                    
                    public const int StockDocuments_ConfirmReprintStockDocument = 2131296831;
                    
                    public const int StockDocuments_EmptyEmployeeStock = 2131296832;
                    
                    public const int StockDocuments_ExpirationDate = 2131297012;
                    
                    public const int StockDocuments_FilterTitle = 2131296833;
                    
                    public const int StockDocuments_InvalidDamaged = 2131296898;
                    
                    public const int StockDocuments_InvalidQuantity = 2131296899;
                    
                    public const int StockDocuments_Load = 2131296834;
                    
                    public const int StockDocuments_LoadAll = 2131296835;
                    
                    public const int StockDocuments_Loaded = 2131296836;
                    
                    public const int StockDocuments_Loading = 2131296837;
                    
                    public const int StockDocuments_MandatoryComment = 2131296900;
                    
                    public const int StockDocuments_NewStockAdjustment = 2131296838;
                    
                    public const int StockDocuments_NewStockRequest = 2131296839;
                    
                    public const int StockDocuments_NewStockUnload = 2131296840;
                    
                    public const int StockDocuments_PendingSalesTotalUnloadWarning = 2131296901;
                    
                    public const int StockDocuments_PendingSalesWarning = 2131296902;
                    
                    public const int StockDocuments_PreviewRequest = 2131296903;
                    
                    public const int StockDocuments_StockAdjustmentWithoutDetails = 2131296904;
                    
                    public const int StockDocuments_StockNotes = 2131297148;
                    
                    public const int StockDocuments_StockRequestWithoutDetails = 2131296905;
                    
                    public const int StockDocuments_UnloadType = 2131296907;
                    
                    public const int StockDocuments_UnloadingNoteWithoutDetails = 2131296906;
                    
                    public const int StockDocuments_Warning = 2131296908;
                    
                    public const int StockRequestDetails_Title = 2131296841;
                    
                    public const int StockRequest_FilterAggregate = 2131296910;
                    
                    public const int StockRequest_FilterPeriod = 2131296911;
                    
                    public const int StockRequest_GenerateProposal = 2131296912;
                    
                    public const int StockRequest_ProposalTitle = 2131296913;
                    
                    public const int StockUnloadType_Partial = 2131297615;
                    
                    public const int StockUnloadType_Return = 2131297616;
                    
                    public const int StockUnloadType_Total = 2131297617;
                    
                    public const int StocksView_Batch = 2131297913;
                    
                    public const int StocksView_Estimate = 2131297910;
                    
                    public const int StocksView_ExpirationDate = 2131297914;
                    
                    public const int StocksView_OtherDetails = 2131297915;
                    
                    public const int StocksView_Request = 2131297911;
                    
                    public const int SurveyOperations_Packaging = 2131297685;
                    
                    public const int SurveyOperations_Price = 2131297686;
                    
                    public const int SurveyOperations_Stock = 2131297687;
                    
                    public const int Survey_All = 2131297688;
                    
                    public const int Surveys_FillSurveyViewTitle = 2131296963;
                    
                    public const int Surveys_GeneralSurvey = 2131296793;
                    
                    public const int Surveys_PackagingSurvey = 2131296794;
                    
                    public const int Surveys_PriceSurvey = 2131296795;
                    
                    public const int Surveys_StockSurvey = 2131296796;
                    
                    public const int Surveys_SurveyType = 2131297964;
                    
                    public const int Surveys_TabProducts = 2131296769;
                    
                    public const int Surveys_TabQuestions = 2131296770;
                    
                    public const int SyncError_ClientDeviceChanged = 2131297771;
                    
                    public const int SyncError_InitSync = 2131297772;
                    
                    public const int SyncError_InstallApplicationNotAllowed = 2131297773;
                    
                    public const int SyncError_InvalidUsernameOrPassword = 2131297774;
                    
                    public const int SyncError_ServerIsChanged = 2131297775;
                    
                    public const int SyncError_UpdateClient = 2131297776;
                    
                    public const int SyncMessage_CreateDataStructure = 2131297777;
                    
                    public const int SyncMessage_CreateTable = 2131297778;
                    
                    public const int SyncMessage_FileUploaded = 2131297779;
                    
                    public const int SyncMessage_GetApplication = 2131297780;
                    
                    public const int SyncMessage_GetFiles = 2131297781;
                    
                    public const int SyncMessage_GetItem = 2131297782;
                    
                    public const int SyncMessage_GetServerData = 2131297783;
                    
                    public const int SyncMessage_Init = 2131297784;
                    
                    public const int SyncMessage_PreparePutFile = 2131297785;
                    
                    public const int SyncMessage_PrepareSyncData = 2131297786;
                    
                    public const int SyncMessage_PutClientData = 2131297787;
                    
                    public const int SyncMessage_PutFiles = 2131297788;
                    
                    public const int SyncMessage_PutItem = 2131297789;
                    
                    public const int SyncMessage_SyncData = 2131297790;
                    
                    public const int SyncProfilesView_AddProfile = 2131297805;
                    
                    public const int SyncProfilesView_ArrangeUrlsTitle = 2131298002;
                    
                    public const int SyncProfilesView_AvailableProfiles = 2131297806;
                    
                    public const int SyncProfilesView_AvailableServers = 2131297807;
                    
                    public const int SyncProfilesView_CurrentProfile = 2131297808;
                    
                    public const int SyncProfilesView_NoProfile = 2131297809;
                    
                    public const int SyncProfilesView_Password = 2131297810;
                    
                    public const int SyncProfilesView_PasswordPlaceholder = 2131297811;
                    
                    public const int SyncProfilesView_ServerName = 2131297812;
                    
                    public const int SyncProfilesView_ServerNamePlaceholder = 2131297813;
                    
                    public const int SyncProfilesView_ServerUrl = 2131297814;
                    
                    public const int SyncProfilesView_ServerUrlPlaceholder = 2131297815;
                    
                    public const int SyncProfilesView_User = 2131297816;
                    
                    public const int SyncProfilesView_UserPlaceholder = 2131297817;
                    
                    public const int SynchronizationConfig_ComfirmUpdateSettings = 2131297276;
                    
                    public const int SynchronizationConfig_ErrorDeleteProfile = 2131297313;
                    
                    public const int SynchronizationConfig_ErrorEditProfile = 2131297314;
                    
                    public const int SynchronizationConfig_ErrorExistsDatabase = 2131297277;
                    
                    public const int SynchronizationConfig_ErrorNewProfile = 2131297315;
                    
                    public const int SynchronizationConfig_ErrorTooManyProfiles = 2131297278;
                    
                    public const int SynchronizationConfig_NotFoundSettings = 2131297279;
                    
                    public const int SynchronizationConfig_RecoveryProfile = 2131297396;
                    
                    public const int SynchronizationConfig_UpdatedSettings = 2131297280;
                    
                    public const int SynchronizationView_FailedApplicationUpdate = 2131297958;
                    
                    public const int SynchronizationView_InstallPermissionInfo = 2131297988;
                    
                    public const int SynchronizationView_InstallPermissionNotReceived = 2131297989;
                    
                    public const int SynchronizationView_NoDatabase = 2131297792;
                    
                    public const int SynchronizationView_NoDatabaseDetails = 2131297793;
                    
                    public const int SynchronizationView_NoProfile = 2131297794;
                    
                    public const int SynchronizationView_NoProfileDetails = 2131297795;
                    
                    public const int SynchronizationView_ReadyForRestore = 2131297997;
                    
                    public const int SynchronizationView_ReadyForRestoreDetails = 2131297998;
                    
                    public const int SynchronizationView_ReadyForSync = 2131297796;
                    
                    public const int SynchronizationView_ReadyForSyncDetails = 2131297797;
                    
                    public const int SynchronizationView_RestoreAction = 2131297999;
                    
                    public const int SynchronizationView_SendBackupInProgress = 2131297995;
                    
                    public const int SynchronizationView_SendErrorLogInProgress = 2131297996;
                    
                    public const int SynchronizationView_SyncAction = 2131297798;
                    
                    public const int SynchronizationView_SyncError = 2131297799;
                    
                    public const int SynchronizationView_SyncErrorDetails = 2131297800;
                    
                    public const int SynchronizationView_SyncInProgress = 2131297801;
                    
                    public const int SynchronizationView_SyncInProgressDetails = 2131297802;
                    
                    public const int SynchronizationView_SyncSuccess = 2131297803;
                    
                    public const int SynchronizationView_SyncSuccessDetails = 2131297804;
                    
                    public const int Synchronization_BackupNotFound = 2131297308;
                    
                    public const int Synchronization_Caption = 2131296427;
                    
                    public const int Synchronization_ConfirmDeleteDatabase = 2131296428;
                    
                    public const int Synchronization_ConfirmDeleteDatabaseAndPictures = 2131297382;
                    
                    public const int Synchronization_CorruptedDB = 2131297309;
                    
                    public const int Synchronization_DatabaseDeletedMessage = 2131296429;
                    
                    public const int Synchronization_DeleteCurrentProfileConfirmation = 2131296430;
                    
                    public const int Synchronization_EditProfileCaption = 2131296431;
                    
                    public const int Synchronization_ErrorLogExported = 2131296581;
                    
                    public const int Synchronization_ErrorSendDB = 2131297329;
                    
                    public const int Synchronization_ErrorUrlNotReachable = 2131297332;
                    
                    public const int Synchronization_GetInfoConfirmation = 2131296432;
                    
                    public const int Synchronization_MandatoryServerName = 2131296433;
                    
                    public const int Synchronization_MandatoryServerUrl = 2131296434;
                    
                    public const int Synchronization_MandatoryUserName = 2131296435;
                    
                    public const int Synchronization_NeedSyncDataOnceDay = 2131297324;
                    
                    public const int Synchronization_NeedSyncOrders = 2131297325;
                    
                    public const int Synchronization_NeedSyncPhotosOnceDay = 2131297326;
                    
                    public const int Synchronization_NeedSyncReceipts = 2131297327;
                    
                    public const int Synchronization_NeedSyncSales = 2131297328;
                    
                    public const int Synchronization_PrepareLocalDatabase = 2131297401;
                    
                    public const int Synchronization_RestoreFailed = 2131297310;
                    
                    public const int Synchronization_RestoreSuccess = 2131297311;
                    
                    public const int Synchronization_SendInfoConfirmation = 2131296436;
                    
                    public const int Synchronization_SyncFinishedSuccessfully = 2131296437;
                    
                    public const int Synchronization_SyncUnsuccessfull = 2131296438;
                    
                    public const int Targets_Achieved = 2131297036;
                    
                    public const int Targets_AchievedPercent = 2131297037;
                    
                    public const int Targets_AllCustomers = 2131297038;
                    
                    public const int Targets_Chart = 2131297137;
                    
                    public const int Targets_DailyAchieved = 2131297039;
                    
                    public const int Targets_DailyAchievedPercent = 2131297040;
                    
                    public const int Targets_DailyTarget = 2131297041;
                    
                    public const int Targets_Details = 2131297138;
                    
                    public const int Targets_DetailsCaption = 2131297042;
                    
                    public const int Targets_EndDate = 2131297043;
                    
                    public const int Targets_HideAchievedCustomers = 2131298013;
                    
                    public const int Targets_MissingSaleDays = 2131297044;
                    
                    public const int Targets_ProductsSold = 2131297045;
                    
                    public const int Targets_RankNo = 2131297951;
                    
                    public const int Targets_Remaining = 2131297046;
                    
                    public const int Targets_ShowAllExpressionCustomers = 2131297406;
                    
                    public const int Targets_StartDate = 2131297047;
                    
                    public const int Targets_Target = 2131297055;
                    
                    public const int Targets_TargetPlural = 2131297056;
                    
                    public const int Targets_Top = 2131297048;
                    
                    /// <summary>
                    /// ThreeLetterISOLanguageName is kept as a string resource, so its value comes
                    /// from whichever localized resource set the device selects.
                    /// </summary>
                    public const int ThreeLetterISOLanguageName = 2131297770;
                    
                    public const int Totals_ExcludeInvalidated = 2131297330;
                    
                    public const int UnknownContext_DepotWithoutPrices = 2131296864;
                    
                    public const int UnknownContext_InactiveBank = 2131296865;
                    
                    public const int UnknownContext_InactiveDepot = 2131296866;
                    
                    public const int UnknownContext_InactivePaymentMode = 2131296867;
                    
                    public const int UnknownContext_MissingBankInfo = 2131296868;
                    
                    public const int UnknownContext_MissingCustomerInfo = 2131296869;
                    
                    public const int UnknownContext_MissingDepotInfo = 2131296870;
                    
                    public const int UnknownContext_MissingDiscountsInfo = 2131296871;
                    
                    public const int UnknownContext_MissingProductInfo = 2131296872;
                    
                    public const int UnknownContext_MissingPromotionInfo = 2131296873;
                    
                    public const int UnknownContext_UnassignedDepot = 2131296874;
                    
                    public const int UnpaidDocumentType_Packaging = 2131297867;
                    
                    public const int UnpaidDocumentType_Sale = 2131297868;
                    
                    public const int UnpaidDocumentType_UnpaidInvoice = 2131297869;
                    
                    public const int UnpaidDocument_Details = 2131296705;
                    
                    public const int UnpaidDocuments_FilterTitle = 2131296686;
                    
                    public const int UnpaidInvoices_EmptySelectionWarning = 2131297198;
                    
                    public const int UnpaidInvoices_IncludePackagings = 2131297285;
                    
                    public const int UnpaidInvoices_PackagingValue = 2131296756;
                    
                    public const int UnpaidInvoices_PackagingsUnpaidValue = 2131296755;
                    
                    public const int UnpaidInvoices_ProduceUnpaidValue = 2131296757;
                    
                    public const int UnpaidInvoices_ProduceValue = 2131296758;
                    
                    public const int UnpaidInvoices_Route = 2131296730;
                    
                    public const int UnpaidInvoices_ShowOnlyOverdueInvoices = 2131297444;
                    
                    public const int UnpaidInvoices_TotalCashValue = 2131296759;
                    
                    public const int UnpaidInvoices_TotalUnconfirmedValue = 2131296760;
                    
                    public const int UnpaidInvoices_TotalUnpaidValue = 2131296761;
                    
                    public const int ValidationMessages_GreaterThanRelation = 2131296439;
                    
                    public const int ValidationMessages_InvalidArgumentValue = 2131297126;
                    
                    public const int ValidationMessages_InvalidPropertyLength = 2131297127;
                    
                    public const int ValidationMessages_InvalidUrl = 2131297284;
                    
                    public const int ValidationMessages_LessThanRelation = 2131296440;
                    
                    public const int ValidationMessages_MandatoryField = 2131296441;
                    
                    public const int ValidationMessages_NullOrEmptyString = 2131297128;
                    
                    public const int ValidationMessages_RangeRelation = 2131296442;
                    
                    public const int VisitDays_AtLeastOneDaySelection = 2131296449;
                    
                    public const int VisitDays_MoreDaysSelection = 2131296450;
                    
                    public const int VisitDays_NoDaySelection = 2131296451;
                    
                    public const int VisitDays_OneDaySelection = 2131296452;
                    
                    public const int Visit_MandatoryNote = 2131297084;
                    
                    /// <summary>
                    /// The abc_* entries come from the Android Support appcompat library merged
                    /// into this app. Their IDs are still renumbered inside package 0x7F on every
                    /// build.
                    /// </summary>
                    public const int abc_action_bar_home_description = 2131296275;
                    
                    public const int abc_action_bar_up_description = 2131296276;
                    
                    public const int abc_action_menu_overflow_description = 2131296277;
                    
                    public const int abc_action_mode_done = 2131296278;
                    
                    public const int abc_activity_chooser_view_see_all = 2131296279;
                    
                    public const int abc_activitychooserview_choose_application = 2131296280;
                    
                    public const int abc_capital_off = 2131296281;
                    
                    public const int abc_capital_on = 2131296282;
                    
                    public const int abc_font_family_body_1_material = 2131296293;
                    
                    public const int abc_font_family_body_2_material = 2131296294;
                    
                    public const int abc_font_family_button_material = 2131296295;
                    
                    public const int abc_font_family_caption_material = 2131296296;
                    
                    public const int abc_font_family_display_1_material = 2131296297;
                    
                    public const int abc_font_family_display_2_material = 2131296298;
                    
                    public const int abc_font_family_display_3_material = 2131296299;
                    
                    public const int abc_font_family_display_4_material = 2131296300;
                    
                    public const int abc_font_family_headline_material = 2131296301;
                    
                    public const int abc_font_family_menu_material = 2131296302;
                    
                    public const int abc_font_family_subhead_material = 2131296303;
                    
                    public const int abc_font_family_title_material = 2131296304;
                    
                    public const int abc_search_hint = 2131296283;
                    
                    public const int abc_searchview_description_clear = 2131296284;
                    
                    public const int abc_searchview_description_query = 2131296285;
                    
                    public const int abc_searchview_description_search = 2131296286;
                    
                    public const int abc_searchview_description_submit = 2131296287;
                    
                    public const int abc_searchview_description_voice = 2131296288;
                    
                    public const int abc_shareactionprovider_share_with = 2131296289;
                    
                    public const int abc_shareactionprovider_share_with_application = 2131296290;
                    
                    public const int abc_toolbar_collapse_description = 2131296291;
                    
                    public const int appbar_scrolling_view_behavior = 2131296305;
                    
                    public const int bottom_sheet_behavior = 2131296306;
                    
                    public const int character_counter_pattern = 2131296307;
                    
                    /// <summary>
                    /// common_google_play_services_* entries come from a merged Google Play
                    /// services library. common_google_play_services_unknown_issue has the lowest
                    /// entry in the type, 2131296256, which is entry 0.
                    /// </summary>
                    public const int common_google_play_services_enable_button = 2131296257;
                    
                    public const int common_google_play_services_enable_text = 2131296258;
                    
                    public const int common_google_play_services_enable_title = 2131296259;
                    
                    public const int common_google_play_services_install_button = 2131296260;
                    
                    public const int common_google_play_services_install_text = 2131296261;
                    
                    public const int common_google_play_services_install_title = 2131296262;
                    
                    public const int common_google_play_services_notification_ticker = 2131296263;
                    
                    public const int common_google_play_services_unknown_issue = 2131296256;
                    
                    public const int common_google_play_services_unsupported_text = 2131296264;
                    
                    public const int common_google_play_services_update_button = 2131296265;
                    
                    public const int common_google_play_services_update_text = 2131296266;
                    
                    public const int common_google_play_services_update_title = 2131296267;
                    
                    public const int common_google_play_services_updating_text = 2131296268;
                    
                    public const int common_google_play_services_wear_update_text = 2131296269;
                    
                    public const int common_open_on_phone = 2131296270;
                    
                    public const int common_signin_button_text = 2131296271;
                    
                    public const int common_signin_button_text_long = 2131296272;
                    
                    public const int password_toggle_content_description = 2131296308;
                    
                    public const int path_password_eye = 2131296309;
                    
                    public const int path_password_eye_mask_strike_through = 2131296310;
                    
                    public const int path_password_eye_mask_visible = 2131296311;
                    
                    public const int path_password_strike_through = 2131296312;
                    
                    public const int search_menu_title = 2131296292;
                    
                    public const int status_bar_notification_info_overflow = 2131296313;
                    
                    /// <summary>
                    /// v7_preference_on and v7_preference_off come from the merged support
                    /// preference library. Like every other member, they follow the same
                    /// rebuild-and-inline rule.
                    /// </summary>
                    public const int v7_preference_off = 2131296273;
                    
                    public const int v7_preference_on = 2131296274;
                }
            }
        }
        #pragma warning restore 1591
