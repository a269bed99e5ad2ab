#pragma warning disable 1591

namespace Fenrovo.Taltedex.Business {
	
	/// <summary>
	///  Helper class to simplify resource (names) access.
	/// </summary>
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
			
			// aapt resource value: 0x7F02004A
			public static int ActivityService_InvalidCurrentTime = 2130837578;
			
			// aapt resource value: 0x7F02004B
			public static int ActivityService_MidnightCurrentTime = 2130837579;
			
			// aapt resource value: 0x7F02014A
			public static int ActivityService_MissingPicturesWarning = 2130837834;
			
			// aapt resource value: 0x7F0200F0
			public static int AggregateFunction_Avg = 2130837744;
			
			// aapt resource value: 0x7F0200F1
			public static int AggregateFunction_Max = 2130837745;
			
			// aapt resource value: 0x7F0200F2
			public static int AggregateFunction_Min = 2130837746;
			
			// aapt resource value: 0x7F0200F3
			public static int AggregateFunction_None = 2130837747;
			
			// aapt resource value: 0x7F0200F4
			public static int AggregateFunction_Sum = 2130837748;
			
			// aapt resource value: 0x7F020001
			public static int ApplicationName = 2130837505;
			
			// aapt resource value: 0x7F020155
			public static int AssetRequestType_DecorationInstall = 2130837845;
			
			// aapt resource value: 0x7F020156
			public static int AssetRequestType_FridgeInstall = 2130837846;
			
			// aapt resource value: 0x7F020157
			public static int AssetRequestType_Relocation = 2130837847;
			
			// aapt resource value: 0x7F020158
			public static int AssetRequestType_Service = 2130837848;
			
			// aapt resource value: 0x7F020159
			public static int AssetRequestType_Uninstall = 2130837849;
			
			// aapt resource value: 0x7F02004C
			public static int BusinessObject_InvalidPropertyLength = 2130837580;
			
			// aapt resource value: 0x7F02004D
			public static int BusinessObject_MandatoryProperty = 2130837581;
			
			// aapt resource value: 0x7F02004E
			public static int BusinessObject_Unknown = 2130837582;
			
			// aapt resource value: 0x7F020016
			public static int CommonTexts_Action = 2130837526;
			
			// aapt resource value: 0x7F020017
			public static int CommonTexts_ActionPlural = 2130837527;
			
			// aapt resource value: 0x7F0200D1
			public static int CommonTexts_AllF = 2130837713;
			
			// aapt resource value: 0x7F0200D2
			public static int CommonTexts_AllM = 2130837714;
			
			// aapt resource value: 0x7F020018
			public static int CommonTexts_Back = 2130837528;
			
			// aapt resource value: 0x7F0200ED
			public static int CommonTexts_BaseMeasureUnit = 2130837741;
			
			// aapt resource value: 0x7F020019
			public static int CommonTexts_Cancel = 2130837529;
			
			// aapt resource value: 0x7F02001A
			public static int CommonTexts_Close = 2130837530;
			
			// aapt resource value: 0x7F02001B
			public static int CommonTexts_Confirmation = 2130837531;
			
			// aapt resource value: 0x7F02003B
			public static int CommonTexts_Delete = 2130837563;
			
			// aapt resource value: 0x7F02001C
			public static int CommonTexts_Details = 2130837532;
			
			// aapt resource value: 0x7F02001D
			public static int CommonTexts_Error = 2130837533;
			
			// aapt resource value: 0x7F020048
			public static int CommonTexts_Filter = 2130837576;
			
			// aapt resource value: 0x7F020049
			public static int CommonTexts_FilterPlural = 2130837577;
			
			// aapt resource value: 0x7F02001E
			public static int CommonTexts_Filtering = 2130837534;
			
			// aapt resource value: 0x7F02001F
			public static int CommonTexts_Forward = 2130837535;
			
			// aapt resource value: 0x7F020020
			public static int CommonTexts_From = 2130837536;
			
			// aapt resource value: 0x7F020021
			public static int CommonTexts_Information = 2130837537;
			
			// aapt resource value: 0x7F020022
			public static int CommonTexts_Item = 2130837538;
			
			// aapt resource value: 0x7F020023
			public static int CommonTexts_ItemPlural = 2130837539;
			
			// aapt resource value: 0x7F020024
			public static int CommonTexts_NextF = 2130837540;
			
			// aapt resource value: 0x7F020025
			public static int CommonTexts_NextM = 2130837541;
			
			// aapt resource value: 0x7F020026
			public static int CommonTexts_No = 2130837542;
			
			// aapt resource value: 0x7F020027
			public static int CommonTexts_NoItemF = 2130837543;
			
			// aapt resource value: 0x7F020028
			public static int CommonTexts_NoItemM = 2130837544;
			
			// aapt resource value: 0x7F020029
			public static int CommonTexts_OK = 2130837545;
			
			// aapt resource value: 0x7F02004F
			public static int CommonTexts_Picture = 2130837583;
			
			// aapt resource value: 0x7F02002A
			public static int CommonTexts_PleaseWait = 2130837546;
			
			// aapt resource value: 0x7F02002B
			public static int CommonTexts_PreviousF = 2130837547;
			
			// aapt resource value: 0x7F02002C
			public static int CommonTexts_PreviousM = 2130837548;
			
			// aapt resource value: 0x7F02002D
			public static int CommonTexts_Save = 2130837549;
			
			// aapt resource value: 0x7F02002E
			public static int CommonTexts_SaveDataConfirmation = 2130837550;
			
			// aapt resource value: 0x7F02002F
			public static int CommonTexts_Search = 2130837551;
			
			// aapt resource value: 0x7F020030
			public static int CommonTexts_Select = 2130837552;
			
			// aapt resource value: 0x7F020041
			public static int CommonTexts_Send = 2130837569;
			
			// aapt resource value: 0x7F020043
			public static int CommonTexts_Sorting = 2130837571;
			
			// aapt resource value: 0x7F020031
			public static int CommonTexts_To = 2130837553;
			
			// aapt resource value: 0x7F020050
			public static int CommonTexts_Today = 2130837584;
			
			// aapt resource value: 0x7F020032
			public static int CommonTexts_Warning = 2130837554;
			
			// aapt resource value: 0x7F020033
			public static int CommonTexts_Yes = 2130837555;
			
			// aapt resource value: 0x7F020051
			public static int CommonTexts_Yesterday = 2130837585;
			
			// aapt resource value: 0x7F02013F
			public static int ConfigurationService_ApplicationOutdated = 2130837823;
			
			// aapt resource value: 0x7F020052
			public static int ConfigurationService_IncorrectOldPassword = 2130837586;
			
			// aapt resource value: 0x7F020053
			public static int ConfigurationService_PasswordMismatch = 2130837587;
			
			// aapt resource value: 0x7F020153
			public static int ConfigurationService_PasswordShort = 2130837843;
			
			// aapt resource value: 0x7F020144
			public static int ControlStatus_Finished = 2130837828;
			
			// aapt resource value: 0x7F020145
			public static int ControlStatus_None = 2130837829;
			
			// aapt resource value: 0x7F020146
			public static int ControlStatus_Prepared = 2130837830;
			
			// aapt resource value: 0x7F020147
			public static int ControlStatus_Ready = 2130837831;
			
			// aapt resource value: 0x7F020148
			public static int ControlStatus_Started = 2130837832;
			
			// aapt resource value: 0x7F020149
			public static int ControlStatus_Suspended = 2130837833;
			
			// aapt resource value: 0x7F02015B
			public static int CreditController_DerogationUnderCredit = 2130837851;
			
			// aapt resource value: 0x7F0200B3
			public static int CreditController_Order_AvailablePaymentTypes = 2130837683;
			
			// aapt resource value: 0x7F020150
			public static int CreditController_Order_CreditExceeded = 2130837840;
			
			// aapt resource value: 0x7F0200B4
			public static int CreditController_Order_CreditExceeded_AvailablePaymentTypes = 2130837684;
			
			// aapt resource value: 0x7F0200B5
			public static int CreditController_Order_CreditExceeded_NoPaymentType = 2130837685;
			
			// aapt resource value: 0x7F0200B6
			public static int CreditController_Order_FullLockOnUnpaidInvoicesNo = 2130837686;
			
			// aapt resource value: 0x7F0200B7
			public static int CreditController_Order_FullLockOnUnpaidOverdueDays = 2130837687;
			
			// aapt resource value: 0x7F0200B8
			public static int CreditController_Order_FullLockOnUnpaidOverdueNo = 2130837688;
			
			// aapt resource value: 0x7F0200B9
			public static int CreditController_Order_NoPaymentType = 2130837689;
			
			// aapt resource value: 0x7F0200BA
			public static int CreditController_Order_WarningOnUnpaidInvoicesNo = 2130837690;
			
			// aapt resource value: 0x7F0200BB
			public static int CreditController_Order_WarningOnUnpaidOverdueDays = 2130837691;
			
			// aapt resource value: 0x7F0200BC
			public static int CreditController_Order_WarningOnUnpaidOverdueNo = 2130837692;
			
			// aapt resource value: 0x7F0200BD
			public static int CreditController_Return_AvailablePaymentTypes = 2130837693;
			
			// aapt resource value: 0x7F020151
			public static int CreditController_Return_CreditExceeded = 2130837841;
			
			// aapt resource value: 0x7F0200BE
			public static int CreditController_Return_CreditExceeded_AvailablePaymentTypes = 2130837694;
			
			// aapt resource value: 0x7F0200BF
			public static int CreditController_Return_CreditExceeded_NoPaymentType = 2130837695;
			
			// aapt resource value: 0x7F0200C0
			public static int CreditController_Return_FullLockOnUnpaidInvoicesNo = 2130837696;
			
			// aapt resource value: 0x7F0200C1
			public static int CreditController_Return_FullLockOnUnpaidOverdueDays = 2130837697;
			
			// aapt resource value: 0x7F0200C2
			public static int CreditController_Return_FullLockOnUnpaidOverdueNo = 2130837698;
			
			// aapt resource value: 0x7F0200C3
			public static int CreditController_Return_NoPaymentType = 2130837699;
			
			// aapt resource value: 0x7F0200C4
			public static int CreditController_Return_WarningOnUnpaidInvoicesNo = 2130837700;
			
			// aapt resource value: 0x7F0200C5
			public static int CreditController_Return_WarningOnUnpaidOverdueDays = 2130837701;
			
			// aapt resource value: 0x7F0200C6
			public static int CreditController_Return_WarningOnUnpaidOverdueNo = 2130837702;
			
			// aapt resource value: 0x7F0200C7
			public static int CreditController_Sale_AvailablePaymentTypes = 2130837703;
			
			// aapt resource value: 0x7F020152
			public static int CreditController_Sale_CreditExceeded = 2130837842;
			
			// aapt resource value: 0x7F0200C8
			public static int CreditController_Sale_CreditExceeded_AvailablePaymentTypes = 2130837704;
			
			// aapt resource value: 0x7F0200C9
			public static int CreditController_Sale_CreditExceeded_NoPaymentType = 2130837705;
			
			// aapt resource value: 0x7F0200CA
			public static int CreditController_Sale_FullLockOnUnpaidInvoicesNo = 2130837706;
			
			// aapt resource value: 0x7F0200CB
			public static int CreditController_Sale_FullLockOnUnpaidOverdueDays = 2130837707;
			
			// aapt resource value: 0x7F0200CC
			public static int CreditController_Sale_FullLockOnUnpaidOverdueNo = 2130837708;
			
			// aapt resource value: 0x7F0200CD
			public static int CreditController_Sale_NoPaymentType = 2130837709;
			
			// aapt resource value: 0x7F0200CE
			public static int CreditController_Sale_WarningOnUnpaidInvoicesNo = 2130837710;
			
			// aapt resource value: 0x7F0200CF
			public static int CreditController_Sale_WarningOnUnpaidOverdueDays = 2130837711;
			
			// aapt resource value: 0x7F0200D0
			public static int CreditController_Sale_WarningOnUnpaidOverdueNo = 2130837712;
			
			// aapt resource value: 0x7F0200B0
			public static int CreditRestriction_Limited = 2130837680;
			
			// aapt resource value: 0x7F0200B1
			public static int CreditRestriction_NoCredit = 2130837681;
			
			// aapt resource value: 0x7F0200B2
			public static int CreditRestriction_Unlimited = 2130837682;
			
			// aapt resource value: 0x7F020054
			public static int Days_Friday = 2130837588;
			
			// aapt resource value: 0x7F020055
			public static int Days_Monday = 2130837589;
			
			// aapt resource value: 0x7F020056
			public static int Days_None = 2130837590;
			
			// aapt resource value: 0x7F020057
			public static int Days_Saturday = 2130837591;
			
			// aapt resource value: 0x7F020058
			public static int Days_Short_Friday = 2130837592;
			
			// aapt resource value: 0x7F020059
			public static int Days_Short_Monday = 2130837593;
			
			// aapt resource value: 0x7F02005A
			public static int Days_Short_None = 2130837594;
			
			// aapt resource value: 0x7F02005B
			public static int Days_Short_Saturday = 2130837595;
			
			// aapt resource value: 0x7F02005C
			public static int Days_Short_Sunday = 2130837596;
			
			// aapt resource value: 0x7F02005D
			public static int Days_Short_Thursday = 2130837597;
			
			// aapt resource value: 0x7F02005E
			public static int Days_Short_Tuesday = 2130837598;
			
			// aapt resource value: 0x7F02005F
			public static int Days_Short_Wednesday = 2130837599;
			
			// aapt resource value: 0x7F020060
			public static int Days_Sunday = 2130837600;
			
			// aapt resource value: 0x7F020061
			public static int Days_Thursday = 2130837601;
			
			// aapt resource value: 0x7F020062
			public static int Days_Tuesday = 2130837602;
			
			// aapt resource value: 0x7F020063
			public static int Days_Wednesday = 2130837603;
			
			// aapt resource value: 0x7F02014B
			public static int DerogationStatus_Accepted = 2130837835;
			
			// aapt resource value: 0x7F02014C
			public static int DerogationStatus_Pending = 2130837836;
			
			// aapt resource value: 0x7F02014D
			public static int DerogationStatus_Rejected = 2130837837;
			
			// aapt resource value: 0x7F020064
			public static int DiscountBonusType_Percent = 2130837604;
			
			// aapt resource value: 0x7F020065
			public static int DiscountBonusType_Quantity = 2130837605;
			
			// aapt resource value: 0x7F020066
			public static int DiscountBonusType_Value = 2130837606;
			
			// aapt resource value: 0x7F020067
			public static int DiscountConditionType_Quantity = 2130837607;
			
			// aapt resource value: 0x7F020068
			public static int DiscountConditionType_Value = 2130837608;
			
			// aapt resource value: 0x7F020069
			public static int DiscountDetailInfo_Bonus = 2130837609;
			
			// aapt resource value: 0x7F02006A
			public static int DiscountDetailInfo_BonusLimits = 2130837610;
			
			// aapt resource value: 0x7F02006B
			public static int DiscountDetailInfo_Condition = 2130837611;
			
			// aapt resource value: 0x7F02006C
			public static int DiscountDetailInfo_ExtraCondition = 2130837612;
			
			// aapt resource value: 0x7F02006D
			public static int DiscountDetailInfo_PercentBonus = 2130837613;
			
			// aapt resource value: 0x7F02006E
			public static int DiscountDetailInfo_QuantityBonus = 2130837614;
			
			// aapt resource value: 0x7F02006F
			public static int DiscountDetailInfo_QuantityCondition = 2130837615;
			
			// aapt resource value: 0x7F020070
			public static int DiscountDetailInfo_ValueBonus = 2130837616;
			
			// aapt resource value: 0x7F020071
			public static int DiscountDetailInfo_ValueCondition = 2130837617;
			
			// aapt resource value: 0x7F020072
			public static int DiscountDetailInfo_ValueExtraCondition = 2130837618;
			
			// aapt resource value: 0x7F020073
			public static int DiscountDetailInfo_ValueExtraConditionIterative = 2130837619;
			
			// aapt resource value: 0x7F020074
			public static int DiscountInfo_Advance = 2130837620;
			
			// aapt resource value: 0x7F02015C
			public static int DiscountInfo_AffectsPriceList = 2130837852;
			
			// aapt resource value: 0x7F020075
			public static int DiscountInfo_Exclusive = 2130837621;
			
			// aapt resource value: 0x7F020076
			public static int DiscountInfo_Global = 2130837622;
			
			// aapt resource value: 0x7F020077
			public static int DiscountInfo_Iterative = 2130837623;
			
			// aapt resource value: 0x7F020078
			public static int DiscountInfo_Line = 2130837624;
			
			// aapt resource value: 0x7F020079
			public static int DiscountInfo_Mandatory = 2130837625;
			
			// aapt resource value: 0x7F02007A
			public static int DiscountInfo_MarkOut = 2130837626;
			
			// aapt resource value: 0x7F02007B
			public static int DiscountInfo_Modifiable = 2130837627;
			
			// aapt resource value: 0x7F020154
			public static int DiscountInfo_NeedsDerogation = 2130837844;
			
			// aapt resource value: 0x7F02007C
			public static int DiscountInfo_OnTerm = 2130837628;
			
			// aapt resource value: 0x7F02007D
			public static int DiscountInfo_Rebate = 2130837629;
			
			// aapt resource value: 0x7F02007E
			public static int DiscountInfo_Selected = 2130837630;
			
			// aapt resource value: 0x7F0200E1
			public static int DocumentStatus_Confirmed = 2130837729;
			
			// aapt resource value: 0x7F0200E2
			public static int DocumentStatus_Invalidated = 2130837730;
			
			// aapt resource value: 0x7F0200E3
			public static int DocumentStatus_InvalidatedSeries = 2130837731;
			
			// aapt resource value: 0x7F0200E4
			public static int DocumentStatus_None = 2130837732;
			
			// aapt resource value: 0x7F0200E6
			public static int DocumentStatus_PrintFailed = 2130837734;
			
			// aapt resource value: 0x7F0200E5
			public static int DocumentStatus_Printed = 2130837733;
			
			// aapt resource value: 0x7F0200E7
			public static int DocumentStatus_Printing = 2130837735;
			
			// aapt resource value: 0x7F0200E8
			public static int DocumentStatus_Transferring = 2130837736;
			
			// aapt resource value: 0x7F0200E9
			public static int DocumentStatus_Waiting = 2130837737;
			
			// aapt resource value: 0x7F020034
			public static int Exceptions_InvalidDbTypeName = 2130837556;
			
			// aapt resource value: 0x7F02007F
			public static int ExpressionInfo_AllCustomers = 2130837631;
			
			// aapt resource value: 0x7F020080
			public static int ExpressionInfo_AllProducts = 2130837632;
			
			// aapt resource value: 0x7F020081
			public static int ExpressionInfo_AllUsers = 2130837633;
			
			// aapt resource value: 0x7F020035
			public static int Filtering_AvailableFilters = 2130837557;
			
			// aapt resource value: 0x7F020036
			public static int Filtering_ResetFilters = 2130837558;
			
			// aapt resource value: 0x7F020037
			public static int Geolocation_CurrentLocation = 2130837559;
			
			// aapt resource value: 0x7F020000
			public static int Hello = 2130837504;
			
			// aapt resource value: 0x7F020042
			public static int MailService_NoMailClient = 2130837570;
			
			// aapt resource value: 0x7F02015A
			public static int MerchandisingFeatures_AssetManagement = 2130837850;
			
			// aapt resource value: 0x7F02015E
			public static int MerchandisingFeatures_IRPictures = 2130837854;
			
			// aapt resource value: 0x7F020082
			public static int MerchandisingFeatures_Objectives = 2130837634;
			
			// aapt resource value: 0x7F020083
			public static int MerchandisingFeatures_Pictures = 2130837635;
			
			// aapt resource value: 0x7F020084
			public static int MerchandisingFeatures_Presentations = 2130837636;
			
			// aapt resource value: 0x7F020085
			public static int MerchandisingFeatures_PromoCampaigns = 2130837637;
			
			// aapt resource value: 0x7F020086
			public static int MerchandisingFeatures_Questionnaires = 2130837638;
			
			// aapt resource value: 0x7F020087
			public static int Modules_Merchandising = 2130837639;
			
			// aapt resource value: 0x7F020088
			public static int Modules_PreSales = 2130837640;
			
			// aapt resource value: 0x7F020089
			public static int Modules_Receipts = 2130837641;
			
			// aapt resource value: 0x7F02008A
			public static int Modules_Sales = 2130837642;
			
			// aapt resource value: 0x7F02008B
			public static int Modules_Supervisors = 2130837643;
			
			// aapt resource value: 0x7F02008C
			public static int Modules_VanSales = 2130837644;
			
			// aapt resource value: 0x7F02008D
			public static int Months_April = 2130837645;
			
			// aapt resource value: 0x7F02008E
			public static int Months_August = 2130837646;
			
			// aapt resource value: 0x7F02008F
			public static int Months_December = 2130837647;
			
			// aapt resource value: 0x7F020090
			public static int Months_February = 2130837648;
			
			// aapt resource value: 0x7F020091
			public static int Months_January = 2130837649;
			
			// aapt resource value: 0x7F020092
			public static int Months_July = 2130837650;
			
			// aapt resource value: 0x7F020093
			public static int Months_June = 2130837651;
			
			// aapt resource value: 0x7F020094
			public static int Months_March = 2130837652;
			
			// aapt resource value: 0x7F020095
			public static int Months_May = 2130837653;
			
			// aapt resource value: 0x7F020096
			public static int Months_November = 2130837654;
			
			// aapt resource value: 0x7F020097
			public static int Months_October = 2130837655;
			
			// aapt resource value: 0x7F020098
			public static int Months_September = 2130837656;
			
			// aapt resource value: 0x7F0200FD
			public static int Numbers_1 = 2130837757;
			
			// aapt resource value: 0x7F0200FE
			public static int Numbers_10 = 2130837758;
			
			// aapt resource value: 0x7F0200FF
			public static int Numbers_100 = 2130837759;
			
			// aapt resource value: 0x7F020100
			public static int Numbers_1000 = 2130837760;
			
			// aapt resource value: 0x7F020101
			public static int Numbers_1000000 = 2130837761;
			
			// aapt resource value: 0x7F020102
			public static int Numbers_1000000s = 2130837762;
			
			// aapt resource value: 0x7F020103
			public static int Numbers_1000s = 2130837763;
			
			// aapt resource value: 0x7F020104
			public static int Numbers_100s = 2130837764;
			
			// aapt resource value: 0x7F020105
			public static int Numbers_10s = 2130837765;
			
			// aapt resource value: 0x7F020106
			public static int Numbers_11 = 2130837766;
			
			// aapt resource value: 0x7F020107
			public static int Numbers_12 = 2130837767;
			
			// aapt resource value: 0x7F020108
			public static int Numbers_13 = 2130837768;
			
			// aapt resource value: 0x7F020109
			public static int Numbers_14 = 2130837769;
			
			// aapt resource value: 0x7F02010A
			public static int Numbers_15 = 2130837770;
			
			// aapt resource value: 0x7F02010B
			public static int Numbers_16 = 2130837771;
			
			// aapt resource value: 0x7F02010C
			public static int Numbers_17 = 2130837772;
			
			// aapt resource value: 0x7F02010D
			public static int Numbers_18 = 2130837773;
			
			// aapt resource value: 0x7F02010E
			public static int Numbers_19 = 2130837774;
			
			// aapt resource value: 0x7F02010F
			public static int Numbers_1f = 2130837775;
			
			// aapt resource value: 0x7F020110
			public static int Numbers_2 = 2130837776;
			
			// aapt resource value: 0x7F020111
			public static int Numbers_20 = 2130837777;
			
			// aapt resource value: 0x7F020112
			public static int Numbers_2f = 2130837778;
			
			// aapt resource value: 0x7F020113
			public static int Numbers_3 = 2130837779;
			
			// aapt resource value: 0x7F020114
			public static int Numbers_30 = 2130837780;
			
			// aapt resource value: 0x7F020115
			public static int Numbers_4 = 2130837781;
			
			// aapt resource value: 0x7F020116
			public static int Numbers_40 = 2130837782;
			
			// aapt resource value: 0x7F020117
			public static int Numbers_5 = 2130837783;
			
			// aapt resource value: 0x7F020118
			public static int Numbers_50 = 2130837784;
			
			// aapt resource value: 0x7F020119
			public static int Numbers_6 = 2130837785;
			
			// aapt resource value: 0x7F02011A
			public static int Numbers_60 = 2130837786;
			
			// aapt resource value: 0x7F02011B
			public static int Numbers_7 = 2130837787;
			
			// aapt resource value: 0x7F02011C
			public static int Numbers_70 = 2130837788;
			
			// aapt resource value: 0x7F02011D
			public static int Numbers_8 = 2130837789;
			
			// aapt resource value: 0x7F02011E
			public static int Numbers_80 = 2130837790;
			
			// aapt resource value: 0x7F02011F
			public static int Numbers_9 = 2130837791;
			
			// aapt resource value: 0x7F020120
			public static int Numbers_90 = 2130837792;
			
			// aapt resource value: 0x7F020121
			public static int Numbers_And = 2130837793;
			
			// aapt resource value: 0x7F020122
			public static int Numbers_Of = 2130837794;
			
			// aapt resource value: 0x7F020142
			public static int OfferDetail_NoDeliveryDaysError = 2130837826;
			
			// aapt resource value: 0x7F020143
			public static int Offer_AcceptError = 2130837827;
			
			// aapt resource value: 0x7F02009B
			public static int Operations_CannotRestoreReturn = 2130837659;
			
			// aapt resource value: 0x7F020099
			public static int Operations_FillQuestionnaires_Mandatory = 2130837657;
			
			// aapt resource value: 0x7F02009A
			public static int Operations_FillQuestionnaires_Prioritary = 2130837658;
			
			// aapt resource value: 0x7F0200EA
			public static int Operations_FillSurveys_Mandatory = 2130837738;
			
			// aapt resource value: 0x7F0200EB
			public static int Operations_FillSurveys_Optional = 2130837739;
			
			// aapt resource value: 0x7F0200EC
			public static int Operations_FillSurveys_Prioritary = 2130837740;
			
			// aapt resource value: 0x7F02009C
			public static int PaymentTypes_Advance = 2130837660;
			
			// aapt resource value: 0x7F02009D
			public static int PaymentTypes_CustomerTerm = 2130837661;
			
			// aapt resource value: 0x7F02009E
			public static int PaymentTypes_DownPayment = 2130837662;
			
			// aapt resource value: 0x7F02009F
			public static int PaymentTypes_ExplicitTerm = 2130837663;
			
			// aapt resource value: 0x7F0200A0
			public static int PaymentTypes_OwnerTerm = 2130837664;
			
			// aapt resource value: 0x7F0200A1
			public static int PaymentTypes_PreferredDay = 2130837665;
			
			// aapt resource value: 0x7F0200A2
			public static int PaymentTypes_Term = 2130837666;
			
			// aapt resource value: 0x7F020040
			public static int PdfService_NoPdfViewer = 2130837568;
			
			// aapt resource value: 0x7F02014F
			public static int PreSalesFeatures_Derogations = 2130837839;
			
			// aapt resource value: 0x7F0200A3
			public static int PreSalesFeatures_Distribution = 2130837667;
			
			// aapt resource value: 0x7F0200A4
			public static int PreSalesFeatures_Offers = 2130837668;
			
			// aapt resource value: 0x7F0200D9
			public static int PrintConfigurationInfo_EmptyProposedSeries = 2130837721;
			
			// aapt resource value: 0x7F0200DA
			public static int PrintConfigurationInfo_InvalidCopiesNumber = 2130837722;
			
			// aapt resource value: 0x7F0200DB
			public static int PrintConfigurationInfo_InvalidProposedSeries = 2130837723;
			
			// aapt resource value: 0x7F0200DC
			public static int PrintConfigurationInfo_InvalidProposedSeriesLength = 2130837724;
			
			// aapt resource value: 0x7F0200DD
			public static int PrintConfigurationInfo_MissingPrintLayout = 2130837725;
			
			// aapt resource value: 0x7F0200DE
			public static int PrintConfigurationInfo_MissingPrintTemplate = 2130837726;
			
			// aapt resource value: 0x7F02003C
			public static int Printing_BluetoothNotStarted = 2130837564;
			
			// aapt resource value: 0x7F02003D
			public static int Printing_CannotConnect = 2130837565;
			
			// aapt resource value: 0x7F02003E
			public static int Printing_DeviceNotFound = 2130837566;
			
			// aapt resource value: 0x7F0200EE
			public static int Printing_ErrorGettingPropertyValue = 2130837742;
			
			// aapt resource value: 0x7F0200EF
			public static int Printing_ErrorObjectType = 2130837743;
			
			// aapt resource value: 0x7F02003F
			public static int Printing_ErrorWrite = 2130837567;
			
			// aapt resource value: 0x7F0200FC
			public static int ProductManager_BaseMeasureUnit = 2130837756;
			
			// aapt resource value: 0x7F020124
			public static int PromotionInfo_Exclusive = 2130837796;
			
			// aapt resource value: 0x7F020125
			public static int PromotionInfo_Iterative = 2130837797;
			
			// aapt resource value: 0x7F020126
			public static int PromotionInfo_Linked = 2130837798;
			
			// aapt resource value: 0x7F020127
			public static int PromotionInfo_MarkOut = 2130837799;
			
			// aapt resource value: 0x7F0200A5
			public static int PropertyNames_City_CountyID = 2130837669;
			
			// aapt resource value: 0x7F0200A6
			public static int PropertyNames_City_Name = 2130837670;
			
			// aapt resource value: 0x7F0200D6
			public static int PropertyNames_Content = 2130837718;
			
			// aapt resource value: 0x7F020140
			public static int PropertyNames_DeliveryFeedback = 2130837824;
			
			// aapt resource value: 0x7F02014E
			public static int PropertyNames_Derogation_DerogationReasonID = 2130837838;
			
			// aapt resource value: 0x7F02015D
			public static int PropertyNames_Message_Content = 2130837853;
			
			// aapt resource value: 0x7F0200D7
			public static int PropertyNames_Message_Receiver = 2130837719;
			
			// aapt resource value: 0x7F0200D8
			public static int PropertyNames_Message_Subject = 2130837720;
			
			// aapt resource value: 0x7F0200A7
			public static int PropertyNames_OtherActivity_ActivityTypeID = 2130837671;
			
			// aapt resource value: 0x7F020141
			public static int PropertyNames_PriceFeedback = 2130837825;
			
			// aapt resource value: 0x7F0200D3
			public static int ReceiptTypes_Advance = 2130837715;
			
			// aapt resource value: 0x7F0200D4
			public static int ReceiptTypes_Invoices = 2130837716;
			
			// aapt resource value: 0x7F0200D5
			public static int ReceiptTypes_Value = 2130837717;
			
			// aapt resource value: 0x7F020123
			public static int Receipt_Canceled = 2130837795;
			
			// aapt resource value: 0x7F020136
			public static int ReportCategory_DeliveredOrders = 2130837814;
			
			// aapt resource value: 0x7F020137
			public static int ReportCategory_Orders = 2130837815;
			
			// aapt resource value: 0x7F020138
			public static int ReportCategory_Receipts = 2130837816;
			
			// aapt resource value: 0x7F020139
			public static int ReportCategory_Returns = 2130837817;
			
			// aapt resource value: 0x7F02013A
			public static int ReportCategory_Sales = 2130837818;
			
			// aapt resource value: 0x7F020128
			public static int ReportType_OrdersDeliveredValue = 2130837800;
			
			// aapt resource value: 0x7F020129
			public static int ReportType_OrdersDeliveredValueWithoutVAT = 2130837801;
			
			// aapt resource value: 0x7F02012A
			public static int ReportType_OrdersDeliveredWeight = 2130837802;
			
			// aapt resource value: 0x7F02012B
			public static int ReportType_OrdersValue = 2130837803;
			
			// aapt resource value: 0x7F02012C
			public static int ReportType_OrdersValueWithoutVAT = 2130837804;
			
			// aapt resource value: 0x7F02012D
			public static int ReportType_OrdersWeight = 2130837805;
			
			// aapt resource value: 0x7F02012E
			public static int ReportType_ReceiptsPaymentModeValue = 2130837806;
			
			// aapt resource value: 0x7F02012F
			public static int ReportType_ReceiptsTotalValue = 2130837807;
			
			// aapt resource value: 0x7F020130
			public static int ReportType_ReturnsValue = 2130837808;
			
			// aapt resource value: 0x7F020131
			public static int ReportType_ReturnsValueWithoutVAT = 2130837809;
			
			// aapt resource value: 0x7F020132
			public static int ReportType_ReturnsWeight = 2130837810;
			
			// aapt resource value: 0x7F020133
			public static int ReportType_SalesValue = 2130837811;
			
			// aapt resource value: 0x7F020134
			public static int ReportType_SalesValueWithoutVAT = 2130837812;
			
			// aapt resource value: 0x7F020135
			public static int ReportType_SalesWeight = 2130837813;
			
			// aapt resource value: 0x7F02003A
			public static int SQLiteDatabase_CannotPerformBackup = 2130837562;
			
			// aapt resource value: 0x7F0200DF
			public static int Sale_ReceiptMaxValueExceeded = 2130837727;
			
			// aapt resource value: 0x7F0200E0
			public static int Sale_ReceiptPaymentModeWarning = 2130837728;
			
			// aapt resource value: 0x7F0200AC
			public static int SalesFeatures_Assortments = 2130837676;
			
			// aapt resource value: 0x7F0200A8
			public static int SalesFeatures_CreditController = 2130837672;
			
			// aapt resource value: 0x7F0200A9
			public static int SalesFeatures_CurrencyPrices = 2130837673;
			
			// aapt resource value: 0x7F0200AA
			public static int SalesFeatures_GPS = 2130837674;
			
			// aapt resource value: 0x7F0200AB
			public static int SalesFeatures_Messages = 2130837675;
			
			// aapt resource value: 0x7F0200AD
			public static int SalesFeatures_Promotions = 2130837677;
			
			// aapt resource value: 0x7F0200AE
			public static int SalesFeatures_SyncOnline = 2130837678;
			
			// aapt resource value: 0x7F0200AF
			public static int SalesFeatures_Targets = 2130837679;
			
			// aapt resource value: 0x7F020038
			public static int SelectionCounterF = 2130837560;
			
			// aapt resource value: 0x7F020039
			public static int SelectionCounterM = 2130837561;
			
			// aapt resource value: 0x7F020044
			public static int SortDirection_Ascending = 2130837572;
			
			// aapt resource value: 0x7F020045
			public static int SortDirection_Descending = 2130837573;
			
			// aapt resource value: 0x7F020046
			public static int Sorting_Direction = 2130837574;
			
			// aapt resource value: 0x7F020047
			public static int Sorting_SortBy = 2130837575;
			
			// aapt resource value: 0x7F0200F8
			public static int StockDocumentTypes_StockAdjustment = 2130837752;
			
			// aapt resource value: 0x7F0200F9
			public static int StockDocumentTypes_StockNote = 2130837753;
			
			// aapt resource value: 0x7F0200FA
			public static int StockDocumentTypes_StockRequest = 2130837754;
			
			// aapt resource value: 0x7F0200FB
			public static int StockDocumentTypes_UnloadingNote = 2130837755;
			
			// aapt resource value: 0x7F0200F5
			public static int StockUnloadType_Partial = 2130837749;
			
			// aapt resource value: 0x7F0200F6
			public static int StockUnloadType_Return = 2130837750;
			
			// aapt resource value: 0x7F0200F7
			public static int StockUnloadType_Total = 2130837751;
			
			// aapt resource value: 0x7F02013B
			public static int SurveyOperations_Packaging = 2130837819;
			
			// aapt resource value: 0x7F02013C
			public static int SurveyOperations_Price = 2130837820;
			
			// aapt resource value: 0x7F02013D
			public static int SurveyOperations_Stock = 2130837821;
			
			// aapt resource value: 0x7F02013E
			public static int Survey_All = 2130837822;
			
			// aapt resource value: 0x7F020002
			public static int SyncError_ClientDeviceChanged = 2130837506;
			
			// aapt resource value: 0x7F020003
			public static int SyncError_InitSync = 2130837507;
			
			// aapt resource value: 0x7F020004
			public static int SyncError_InstallApplicationNotAllowed = 2130837508;
			
			// aapt resource value: 0x7F020005
			public static int SyncError_InvalidUsernameOrPassword = 2130837509;
			
			// aapt resource value: 0x7F020006
			public static int SyncError_ServerIsChanged = 2130837510;
			
			// aapt resource value: 0x7F020007
			public static int SyncError_UpdateClient = 2130837511;
			
			// aapt resource value: 0x7F020008
			public static int SyncMessage_CreateDataStructure = 2130837512;
			
			// aapt resource value: 0x7F020009
			public static int SyncMessage_CreateTable = 2130837513;
			
			// aapt resource value: 0x7F02000A
			public static int SyncMessage_FileUploaded = 2130837514;
			
			// aapt resource value: 0x7F02000B
			public static int SyncMessage_GetApplication = 2130837515;
			
			// aapt resource value: 0x7F02000C
			public static int SyncMessage_GetFiles = 2130837516;
			
			// aapt resource value: 0x7F02000D
			public static int SyncMessage_GetItem = 2130837517;
			
			// aapt resource value: 0x7F02000E
			public static int SyncMessage_GetServerData = 2130837518;
			
			// aapt resource value: 0x7F02000F
			public static int SyncMessage_Init = 2130837519;
			
			// aapt resource value: 0x7F020010
			public static int SyncMessage_PreparePutFile = 2130837520;
			
			// aapt resource value: 0x7F020011
			public static int SyncMessage_PrepareSyncData = 2130837521;
			
			// aapt resource value: 0x7F020012
			public static int SyncMessage_PutClientData = 2130837522;
			
			// aapt resource value: 0x7F020013
			public static int SyncMessage_PutFiles = 2130837523;
			
			// aapt resource value: 0x7F020014
			public static int SyncMessage_PutItem = 2130837524;
			
			// aapt resource value: 0x7F020015
			public static int SyncMessage_SyncData = 2130837525;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
