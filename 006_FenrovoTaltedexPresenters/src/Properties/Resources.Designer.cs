namespace Fenrovo.Taltedex.Presenters.Properties
{
	internal partial class Resources
	{
		public static string CommonTexts_SelectedPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_SelectedPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_SelectedPluralM
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_SelectedPluralM", _resourceCulture);
			}
		}

		public static string CommonTexts_Series
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Series", _resourceCulture);
			}
		}

		public static string CommonTexts_SeriesPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_SeriesPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_Status
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Status", _resourceCulture);
			}
		}

		public static string CommonTexts_Stock
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Stock", _resourceCulture);
			}
		}

		public static string CommonTexts_StockPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_StockPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_StoragePermissionIsRequired
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_StoragePermissionIsRequired", _resourceCulture);
			}
		}

		public static string CommonTexts_Supplier
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Supplier", _resourceCulture);
			}
		}

		public static string CommonTexts_Survey
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Survey", _resourceCulture);
			}
		}

		public static string CommonTexts_SurveyPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_SurveyPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_Target
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Target", _resourceCulture);
			}
		}

		public static string CommonTexts_TargetPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_TargetPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_ToggleSelection
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_ToggleSelection", _resourceCulture);
			}
		}

		public static string CommonTexts_Total
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Total", _resourceCulture);
			}
		}

		public static string CommonTexts_TotalPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_TotalPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_TotalQuantity
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_TotalQuantity", _resourceCulture);
			}
		}

		public static string CommonTexts_TotalValue
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_TotalValue", _resourceCulture);
			}
		}

		public static string CommonTexts_TotalWeight
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_TotalWeight", _resourceCulture);
			}
		}

		public static string CommonTexts_Type
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Type", _resourceCulture);
			}
		}

		public static string CommonTexts_UnpaidInvoice
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_UnpaidInvoice", _resourceCulture);
			}
		}

		public static string CommonTexts_UnpaidInvoicePlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_UnpaidInvoicePlural", _resourceCulture);
			}
		}

		public static string CommonTexts_User
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_User", _resourceCulture);
			}
		}

		public static string CommonTexts_UserPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_UserPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_Value
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Value", _resourceCulture);
			}
		}

		public static string CommonTexts_VAT
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_VAT", _resourceCulture);
			}
		}

		public static string CommonTexts_VATValue
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_VATValue", _resourceCulture);
			}
		}

		public static string CommonTexts_Visit
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Visit", _resourceCulture);
			}
		}

		public static string CommonTexts_VisitPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_VisitPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_Weight
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Weight", _resourceCulture);
			}
		}

		public static string CommonTexts_WithoutDetails
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_WithoutDetails", _resourceCulture);
			}
		}

		public static string CommonTexts_Yes
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Yes", _resourceCulture);
			}
		}
		
		public static string ContactPerson_Details
		{
			get
			{
                return ResourceManager.GetString("ContactPerson_Details", _resourceCulture);
			}
		}

		public static string Controls_ActiveControlError
		{
			get
			{
                return ResourceManager.GetString("Controls_ActiveControlError", _resourceCulture);
			}
		}

		public static string Controls_ChooseEmployees
		{
			get
			{
                return ResourceManager.GetString("Controls_ChooseEmployees", _resourceCulture);
			}
		}

		public static string Controls_CurrentControls
		{
			get
			{
                return ResourceManager.GetString("Controls_CurrentControls", _resourceCulture);
			}
		}

		public static string Controls_EnterControl
		{
			get
			{
                return ResourceManager.GetString("Controls_EnterControl", _resourceCulture);
			}
		}

		public static string Controls_EnterControlConfirmation
		{
			get
			{
                return ResourceManager.GetString("Controls_EnterControlConfirmation", _resourceCulture);
			}
		}

		public static string Controls_EnterControlSuspendOtherConfirmation
		{
			get
			{
                return ResourceManager.GetString("Controls_EnterControlSuspendOtherConfirmation", _resourceCulture);
			}
		}

		public static string Controls_FinishControl
		{
			get
			{
                return ResourceManager.GetString("Controls_FinishControl", _resourceCulture);
			}
		}

		public static string Controls_FinishControlConfirmation
		{
			get
			{
                return ResourceManager.GetString("Controls_FinishControlConfirmation", _resourceCulture);
			}
		}

		public static string Controls_MaxControlsExceededError
		{
			get
			{
                return ResourceManager.GetString("Controls_MaxControlsExceededError", _resourceCulture);
			}
		}

		public static string Controls_MaxEmployeesExceeded
		{
			get
			{
                return ResourceManager.GetString("Controls_MaxEmployeesExceeded", _resourceCulture);
			}
		}

		public static string CreditInfo_Available
		{
			get
			{
                return ResourceManager.GetString("CreditInfo_Available", _resourceCulture);
			}
		}

        public static string CreditInfo_CustomerCredit
		{
			get
			{
                return ResourceManager.GetString("CreditInfo_CustomerCredit", _resourceCulture);
			}
		}

		public static string CreditInfo_EmployeeCredit
		{
			get
			{
                return ResourceManager.GetString("CreditInfo_EmployeeCredit", _resourceCulture);
			}
		}

		public static string CreditInfo_MaxCredit
		{
			get
			{
                return ResourceManager.GetString("CreditInfo_MaxCredit", _resourceCulture);
			}
		}

		public static string CreditInfo_Orders
		{
			get
			{
                return ResourceManager.GetString("CreditInfo_Orders", _resourceCulture);
			}
		}

		public static string CreditInfo_OrdersNotInvoiced
		{
			get
			{
                return ResourceManager.GetString("CreditInfo_OrdersNotInvoiced", _resourceCulture);
			}
		}

		public static string CreditInfo_Receipts
		{
			get
			{
                return ResourceManager.GetString("CreditInfo_Receipts", _resourceCulture);
			}
		}

		public static string CreditInfo_RetrievingProforme
		{
			get
			{
                return ResourceManager.GetString("CreditInfo_RetrievingProforme", _resourceCulture);
			}
		}

		public static string CreditInfo_Sales
		{
			get
			{
                return ResourceManager.GetString("CreditInfo_Sales", _resourceCulture);
			}
		}

		public static string CreditInfo_UnpaidInvoicesOnCashCollectCenter
		{
			get
			{
                return ResourceManager.GetString("CreditInfo_UnpaidInvoicesOnCashCollectCenter", _resourceCulture);
			}
		}

		public static string Customer_AddressInfo
		{
			get
			{
                return ResourceManager.GetString("Customer_AddressInfo", _resourceCulture);
			}
		}

		public static string Customer_BankAccount
		{
			get
			{
                return ResourceManager.GetString("Customer_BankAccount", _resourceCulture);
			}
		}

		public static string Customer_CustomerInfo
		{
			get
			{
                return ResourceManager.GetString("Customer_CustomerInfo", _resourceCulture);
			}
		}

		public static string Customer_FiscalCode
		{
			get
			{
                return ResourceManager.GetString("Customer_FiscalCode", _resourceCulture);
			}
		}

		public static string Customer_RegistrationNo
		{
			get
			{
                return ResourceManager.GetString("Customer_RegistrationNo", _resourceCulture);
			}
		}

		public static string Customer_UniqueCode
		{
			get
			{
                return ResourceManager.GetString("Customer_UniqueCode", _resourceCulture);
			}
		}

		public static string CustomerDetails_DuplicateCode
		{
			get
			{
                return ResourceManager.GetString("CustomerDetails_DuplicateCode", _resourceCulture);
			}
		}

		public static string CustomerDetails_InvalidCode
		{
			get
			{
                return ResourceManager.GetString("CustomerDetails_InvalidCode", _resourceCulture);
			}
		}

		public static string CustomerInfoView_IncompleteSurveyOperation_Mandatory
		{
			get
			{
                return ResourceManager.GetString("CustomerInfoView_IncompleteSurveyOperation_Mandatory", _resourceCulture);
			}
		}

		public static string CustomerInfoView_IncompleteSurveyOperation_Optional
		{
			get
			{
                return ResourceManager.GetString("CustomerInfoView_IncompleteSurveyOperation_Optional", _resourceCulture);
			}
		}

		public static string CustomerInfoView_IncompleteSurveyOperation_Prioritary
		{
			get
			{
                return ResourceManager.GetString("CustomerInfoView_IncompleteSurveyOperation_Prioritary", _resourceCulture);
			}
		}

		public static string Customers_ChooseAll
		{
			get
			{
                return ResourceManager.GetString("Customers_ChooseAll", _resourceCulture);
			}
		}

		public static string Customers_ChooseCustomers
		{
			get
			{
                return ResourceManager.GetString("Customers_ChooseCustomers", _resourceCulture);
			}
		}

		public static string Customers_ChooseCustomersDescription
		{
			get
			{
                return ResourceManager.GetString("Customers_ChooseCustomersDescription", _resourceCulture);
			}
		}

		public static string Customers_ChooseOwner
		{
			get
			{
                return ResourceManager.GetString("Customers_ChooseOwner", _resourceCulture);
			}
		}

		public static string Customers_ChoosePlanned
		{
			get
			{
                return ResourceManager.GetString("Customers_ChoosePlanned", _resourceCulture);
			}
		}

		public static string Customers_ChooseUnplanned
		{
			get
			{
                return ResourceManager.GetString("Customers_ChooseUnplanned", _resourceCulture);
			}
		}

		public static string Customers_ConfirmCopyUnvisitedCustomers
		{
			get
			{
                return ResourceManager.GetString("Customers_ConfirmCopyUnvisitedCustomers", _resourceCulture);
			}
		}

		public static string Customers_ConfirmExitVisit
		{
			get
			{
                return ResourceManager.GetString("Customers_ConfirmExitVisit", _resourceCulture);
			}
		}

		public static string Customers_CustomerAlreadyPlanned
		{
			get
			{
                return ResourceManager.GetString("Customers_CustomerAlreadyPlanned", _resourceCulture);
			}
		}

		public static string Customers_DeleteContactConfirmation
		{
			get
			{
                return ResourceManager.GetString("Customers_DeleteContactConfirmation", _resourceCulture);
			}
		}

		public static string Customers_FilterFromLastVisitedDate
		{
			get
			{
                return ResourceManager.GetString("Customers_FilterFromLastVisitedDate", _resourceCulture);
			}
		}

		public static string Customers_FiltersTitle
		{
			get
			{
                return ResourceManager.GetString("Customers_FiltersTitle", _resourceCulture);
			}
		}

		public static string Customers_GpsDisabledWarning
		{
			get
			{
                return ResourceManager.GetString("Customers_GpsDisabledWarning", _resourceCulture);
			}
		}

		public static string Customers_GpsVisitValidationError
		{
			get
			{
                return ResourceManager.GetString("Customers_GpsVisitValidationError", _resourceCulture);
			}
		}

		public static string Customers_GpsVisitValidationWarning
		{
			get
			{
                return ResourceManager.GetString("Customers_GpsVisitValidationWarning", _resourceCulture);
			}
		}

		public static string Customers_InvalidVisitTime
		{
			get
			{
                return ResourceManager.GetString("Customers_InvalidVisitTime", _resourceCulture);
			}
		}

		public static string Customers_LastVisitDate
		{
			get
			{
                return ResourceManager.GetString("Customers_LastVisitDate", _resourceCulture);
			}
		}

		public static string Customers_MissingCustomerAfterSync
		{
			get
			{
                return ResourceManager.GetString("Customers_MissingCustomerAfterSync", _resourceCulture);
			}
		}

		public static string Customers_MultimediaDocumentsNotPresented
		{
			get
			{
                return ResourceManager.GetString("Customers_MultimediaDocumentsNotPresented", _resourceCulture);
			}
		}

		public static string Customers_NewCustomer
		{
			get
			{
                return ResourceManager.GetString("Customers_NewCustomer", _resourceCulture);
			}
		}

		public static string Customers_NewCustomerDescription
		{
			get
			{
                return ResourceManager.GetString("Customers_NewCustomerDescription", _resourceCulture);
			}
		}

		public static string Customers_NewCustomerTakePicturesWarning
		{
			get
			{
                return ResourceManager.GetString("Customers_NewCustomerTakePicturesWarning", _resourceCulture);
			}
		}

		public static string Customers_NoGpsVisitConfirmation
		{
			get
			{
                return ResourceManager.GetString("Customers_NoGpsVisitConfirmation", _resourceCulture);
			}
		}

		public static string Customers_NotVisited
		{
			get
			{
                return ResourceManager.GetString("Customers_NotVisited", _resourceCulture);
			}
		}

		public static string Customers_NotVisitedExtra
		{
			get
			{
                return ResourceManager.GetString("Customers_NotVisitedExtra", _resourceCulture);
			}
		}

		public static string Customers_SearchByName
		{
			get
			{
                return ResourceManager.GetString("Customers_SearchByName", _resourceCulture);
			}
		}

		public static string Customers_SearchByNameOrAddress
		{
			get
			{
                return ResourceManager.GetString("Customers_SearchByNameOrAddress", _resourceCulture);
			}
		}

		public static string Customers_StartingVisit
		{
			get
			{
                return ResourceManager.GetString("Customers_StartingVisit", _resourceCulture);
			}
		}
		
		public static string Customers_UnvisitedCustomers
		{
			get
			{
                return ResourceManager.GetString("Customers_UnvisitedCustomers", _resourceCulture);
			}
		}

		public static string Customers_UnvisitedCustomersDescription
		{
			get
			{
                return ResourceManager.GetString("Customers_UnvisitedCustomersDescription", _resourceCulture);
			}
		}

		public static string Customers_VisitDoneFarther
		{
			get
			{
                return ResourceManager.GetString("Customers_VisitDoneFarther", _resourceCulture);
			}
		}

		public static string Customers_Visited
		{
			get
			{
                return ResourceManager.GetString("Customers_Visited", _resourceCulture);
			}
		}

		public static string Customers_VisitedExtra
		{
			get
			{
                return ResourceManager.GetString("Customers_VisitedExtra", _resourceCulture);
			}
		}

		public static string Customers_VisitedTotal
		{
			get
			{
                return ResourceManager.GetString("Customers_VisitedTotal", _resourceCulture);
			}
		}

		public static string Customers_VisitGpsInfoInaccurate
		{
			get
			{
                return ResourceManager.GetString("Customers_VisitGpsInfoInaccurate", _resourceCulture);
			}
		}

		public static string Customers_VisitGpsInfoNotRead
		{
			get
			{
                return ResourceManager.GetString("Customers_VisitGpsInfoNotRead", _resourceCulture);
			}
		}

		public static string Customers_VisitGpsInfoRead
		{
			get
			{
                return ResourceManager.GetString("Customers_VisitGpsInfoRead", _resourceCulture);
			}
		}

		public static string Customers_VisitOrderMandatory
		{
			get
			{
                return ResourceManager.GetString("Customers_VisitOrderMandatory", _resourceCulture);
			}
		}

		public static string Customers_VisitsAllowedForWorkingDays
		{
			get
			{
                return ResourceManager.GetString("Customers_VisitsAllowedForWorkingDays", _resourceCulture);
			}
		}

		public static string Customers_VisitsAllowedOnlyToday
		{
			get
			{
                return ResourceManager.GetString("Customers_VisitsAllowedOnlyToday", _resourceCulture);
			}
		}

		public static string Customers_VisitsNotAllowedBackward
		{
			get
			{
                return ResourceManager.GetString("Customers_VisitsNotAllowedBackward", _resourceCulture);
			}
		}

		public static string Customers_VisitsNotAllowedForward
		{
			get
			{
                return ResourceManager.GetString("Customers_VisitsNotAllowedForward", _resourceCulture);
			}
		}

		public static string Customers_VisitsReportDescription
		{
			get
			{
                return ResourceManager.GetString("Customers_VisitsReportDescription", _resourceCulture);
			}
		}

		public static string CustomersMap_PlannedCustomers
		{
			get
			{
                return ResourceManager.GetString("CustomersMap_PlannedCustomers", _resourceCulture);
			}
		}

		public static string CustomPdf_CNP
		{
			get
			{
                return ResourceManager.GetString("CustomPdf_CNP", _resourceCulture);
			}
		}

		public static string CustomPdf_ContractObject
		{
			get
			{
                return ResourceManager.GetString("CustomPdf_ContractObject", _resourceCulture);
			}
		}

		public static string CustomPdf_ContractParts1
		{
			get
			{
                return ResourceManager.GetString("CustomPdf_ContractParts1", _resourceCulture);
			}
		}

		public static string CustomPdf_ContractParts2
		{
			get
			{
                return ResourceManager.GetString("CustomPdf_ContractParts2", _resourceCulture);
			}
		}

		public static string CustomPdf_Disclaimer
		{
			get
			{
                return ResourceManager.GetString("CustomPdf_Disclaimer", _resourceCulture);
			}
		}

		public static string CustomPdf_Distributor
		{
			get
			{
                return ResourceManager.GetString("CustomPdf_Distributor", _resourceCulture);
			}
		}

		public static string CustomPdf_Email
		{
			get
			{
                return ResourceManager.GetString("CustomPdf_Email", _resourceCulture);
			}
		}

		public static string CustomPdf_Fullname
		{
			get
			{
                return ResourceManager.GetString("CustomPdf_Fullname", _resourceCulture);
			}
		}

		public static string CustomPdf_GDPR
		{
			get
			{
                return ResourceManager.GetString("CustomPdf_GDPR", _resourceCulture);
			}
		}

		public static string CustomPdf_GDPR_Paragraph1
		{
			get
			{
                return ResourceManager.GetString("CustomPdf_GDPR_Paragraph1", _resourceCulture);
			}
		}

		public static string CustomPdf_GDPR_Paragraph2
		{
			get
			{
                return ResourceManager.GetString("CustomPdf_GDPR_Paragraph2", _resourceCulture);
			}
		}

		public static string CustomPdf_Given
		{
			get
			{
                return ResourceManager.GetString("CustomPdf_Given", _resourceCulture);
			}
		}

		public static string CustomPdf_Header1
		{
			get
			{
                return ResourceManager.GetString("CustomPdf_Header1", _resourceCulture);
			}
		}

		public static string CustomPdf_NetPrice
		{
			get
			{
                return ResourceManager.GetString("CustomPdf_NetPrice", _resourceCulture);
			}
		}

		public static string CustomPdf_NetSum
		{
			get
			{
                return ResourceManager.GetString("CustomPdf_NetSum", _resourceCulture);
			}
		}

		public static string CustomPdf_OfferDisclaimer
		{
			get
			{
                return ResourceManager.GetString("CustomPdf_OfferDisclaimer", _resourceCulture);
			}
		}

		public static string CustomPdf_Period
		{
			get
			{
                return ResourceManager.GetString("CustomPdf_Period", _resourceCulture);
			}
		}

		public static string CustomPdf_PhoneNumber
		{
			get
			{
                return ResourceManager.GetString("CustomPdf_PhoneNumber", _resourceCulture);
			}
		}

		public static string CustomPdf_PriceOffer
		{
			get
			{
                return ResourceManager.GetString("CustomPdf_PriceOffer", _resourceCulture);
			}
		}

		public static string CustomPdf_Received
		{
			get
			{
                return ResourceManager.GetString("CustomPdf_Received", _resourceCulture);
			}
		}

		public static string CustomPdf_Receiver
		{
			get
			{
                return ResourceManager.GetString("CustomPdf_Receiver", _resourceCulture);
			}
		}

		public static string CustomPdf_SalesRepresentative
		{
			get
			{
                return ResourceManager.GetString("CustomPdf_SalesRepresentative", _resourceCulture);
			}
		}

		public static string CustomPdf_Signature
		{
			get
			{
                return ResourceManager.GetString("CustomPdf_Signature", _resourceCulture);
			}
		}

		public static string CustomPdf_Title
		{
			get
			{
                return ResourceManager.GetString("CustomPdf_Title", _resourceCulture);
			}
		}

		public static string DeliveryAddresses_ConfirmDeleteAddress
		{
			get
			{
                return ResourceManager.GetString("DeliveryAddresses_ConfirmDeleteAddress", _resourceCulture);
			}
		}

		public static string DeliveryAddresses_MandatorySelection
		{
			get
			{
                return ResourceManager.GetString("DeliveryAddresses_MandatorySelection", _resourceCulture);
			}
		}

		public static string Discounts_EditBonus
		{
			get
			{
                return ResourceManager.GetString("Discounts_EditBonus", _resourceCulture);
			}
		}

		public static string Discounts_EnterBonusValue
		{
			get
			{
                return ResourceManager.GetString("Discounts_EnterBonusValue", _resourceCulture);
			}
		}

		public static string Discounts_EnterDiscountedPrice
		{
			get
			{
                return ResourceManager.GetString("Discounts_EnterDiscountedPrice", _resourceCulture);
			}
		}

		public static string Discounts_InvalidBonusLimits
		{
			get
			{
                return ResourceManager.GetString("Discounts_InvalidBonusLimits", _resourceCulture);
			}
		}

		public static string Discounts_InvalidBonusLimitsDerogation
		{
			get
			{
                return ResourceManager.GetString("Discounts_InvalidBonusLimitsDerogation", _resourceCulture);
			}
		}

		public static string Discounts_InvalidDiscountedPriceLimits
		{
			get
			{
                return ResourceManager.GetString("Discounts_InvalidDiscountedPriceLimits", _resourceCulture);
			}
		}

		public static string Discounts_InvalidDiscountedPriceLimitsDerogation
		{
			get
			{
                return ResourceManager.GetString("Discounts_InvalidDiscountedPriceLimitsDerogation", _resourceCulture);
			}
		}

		public static string Discounts_MandatoryBonus
		{
			get
			{
                return ResourceManager.GetString("Discounts_MandatoryBonus", _resourceCulture);
			}
		}

		public static string DistributorCustomers_CannotModifySyncCustomer
		{
			get
			{
                return ResourceManager.GetString("DistributorCustomers_CannotModifySyncCustomer", _resourceCulture);
			}
		}

		public static string DistributorCustomers_ChooseCustomers
		{
			get
			{
                return ResourceManager.GetString("DistributorCustomers_ChooseCustomers", _resourceCulture);
			}
		}

		public static string DistributorCustomers_ChooseCustomersDescription
		{
			get
			{
                return ResourceManager.GetString("DistributorCustomers_ChooseCustomersDescription", _resourceCulture);
			}
		}

		public static string DistributorCustomers_ConfirmRemap
		{
			get
			{
                return ResourceManager.GetString("DistributorCustomers_ConfirmRemap", _resourceCulture);
			}
		}

		public static string DistributorCustomers_ConfirmUnmap
		{
			get
			{
                return ResourceManager.GetString("DistributorCustomers_ConfirmUnmap", _resourceCulture);
			}
		}

		public static string DistributorCustomers_Distributor
		{
			get
			{
                return ResourceManager.GetString("DistributorCustomers_Distributor", _resourceCulture);
			}
		}

		public static string DistributorCustomers_Mapped
		{
			get
			{
                return ResourceManager.GetString("DistributorCustomers_Mapped", _resourceCulture);
			}
		}

		public static string DistributorCustomers_NewCustomer
		{
			get
			{
                return ResourceManager.GetString("DistributorCustomers_NewCustomer", _resourceCulture);
			}
		}

		public static string DistributorCustomers_NewCustomerDescription
		{
			get
			{
                return ResourceManager.GetString("DistributorCustomers_NewCustomerDescription", _resourceCulture);
			}
		}

		public static string DistributorCustomers_NoneSelected
		{
			get
			{
                return ResourceManager.GetString("DistributorCustomers_NoneSelected", _resourceCulture);
			}
		}

		public static string DistributorCustomers_RechooseCustomers
		{
			get
			{
                return ResourceManager.GetString("DistributorCustomers_RechooseCustomers", _resourceCulture);
			}
		}

		public static string DistributorCustomers_RechooseCustomersDescription
		{
			get
			{
                return ResourceManager.GetString("DistributorCustomers_RechooseCustomersDescription", _resourceCulture);
			}
		}

		public static string DistributorCustomers_RemapNewCustomer
		{
			get
			{
                return ResourceManager.GetString("DistributorCustomers_RemapNewCustomer", _resourceCulture);
			}
		}

		public static string DistributorCustomers_RemapNewCustomerDescription
		{
			get
			{
                return ResourceManager.GetString("DistributorCustomers_RemapNewCustomerDescription", _resourceCulture);
			}
		}

		public static string DistributorCustomers_ShouldSelectAtLeastOne
		{
			get
			{
                return ResourceManager.GetString("DistributorCustomers_ShouldSelectAtLeastOne", _resourceCulture);
			}
		}

		public static string DistributorCustomers_ShouldSelectOnlyOne
		{
			get
			{
                return ResourceManager.GetString("DistributorCustomers_ShouldSelectOnlyOne", _resourceCulture);
			}
		}

		public static string DistributorCustomers_UnmapCustomer
		{
			get
			{
                return ResourceManager.GetString("DistributorCustomers_UnmapCustomer", _resourceCulture);
			}
		}

		public static string DistributorCustomers_UnmapCustomerDescription
		{
			get
			{
                return ResourceManager.GetString("DistributorCustomers_UnmapCustomerDescription", _resourceCulture);
			}
		}

		public static string DocumentsCategory_All
		{
			get
			{
                return ResourceManager.GetString("DocumentsCategory_All", _resourceCulture);
			}
		}

		public static string DocumentsCategory_History
		{
			get
			{
                return ResourceManager.GetString("DocumentsCategory_History", _resourceCulture);
			}
		}

		public static string DocumentsCategory_Today
		{
			get
			{
                return ResourceManager.GetString("DocumentsCategory_Today", _resourceCulture);
			}
		}

		public static string DocumentSeries_ActivateSeries
		{
			get
			{
                return ResourceManager.GetString("DocumentSeries_ActivateSeries", _resourceCulture);
			}
		}

		public static string DocumentSeries_ActivationConfirmation
		{
			get
			{
                return ResourceManager.GetString("DocumentSeries_ActivationConfirmation", _resourceCulture);
			}
		}

		public static string DocumentSeries_Consumed
		{
			get
			{
                return ResourceManager.GetString("DocumentSeries_Consumed", _resourceCulture);
			}
		}

		public static string DocumentSeries_DocumentType
		{
			get
			{
                return ResourceManager.GetString("DocumentSeries_DocumentType", _resourceCulture);
			}
		}

		public static string DocumentSeries_NoDocumentTypeAvailable
		{
			get
			{
                return ResourceManager.GetString("DocumentSeries_NoDocumentTypeAvailable", _resourceCulture);
			}
		}

		public static string DocumentSeries_NoSeriesActivated
		{
			get
			{
                return ResourceManager.GetString("DocumentSeries_NoSeriesActivated", _resourceCulture);
			}
		}

		public static string DocumentSeries_Number
		{
			get
			{
                return ResourceManager.GetString("DocumentSeries_Number", _resourceCulture);
			}
		}

		public static string DocumentSeries_Prefix
		{
			get
			{
                return ResourceManager.GetString("DocumentSeries_Prefix", _resourceCulture);
			}
		}

		public static string DocumentSeries_PrintLayout
		{
			get
			{
                return ResourceManager.GetString("DocumentSeries_PrintLayout", _resourceCulture);
			}
		}
		
		public static string DocumentSeries_Suffix
		{
			get
			{
                return ResourceManager.GetString("DocumentSeries_Suffix", _resourceCulture);
			}
		}

		public static string EntityDetails_NewCustomer
		{
			get
			{
                return ResourceManager.GetString("EntityDetails_NewCustomer", _resourceCulture);
			}
		}

		public static string EntityDetails_NewOwner
		{
			get
			{
                return ResourceManager.GetString("EntityDetails_NewOwner", _resourceCulture);
			}
		}

		public static string Expressions_CustomersSet
		{
			get
			{
                return ResourceManager.GetString("Expressions_CustomersSet", _resourceCulture);
			}
		}

		public static string Expressions_ProductsSet
		{
			get
			{
                return ResourceManager.GetString("Expressions_ProductsSet", _resourceCulture);
			}
		}

		public static string Expressions_UsersSet
		{
			get
			{
                return ResourceManager.GetString("Expressions_UsersSet", _resourceCulture);
			}
		}

		public static string Geolocation_Accuracy
		{
			get
			{
                return ResourceManager.GetString("Geolocation_Accuracy", _resourceCulture);
			}
		}

		public static string Geolocation_Altitude
		{
			get
			{
                return ResourceManager.GetString("Geolocation_Altitude", _resourceCulture);
			}
		}

		public static string Geolocation_AltitudeAccuracy
		{
			get
			{
                return ResourceManager.GetString("Geolocation_AltitudeAccuracy", _resourceCulture);
			}
		}

		public static string Geolocation_Block
		{
			get
			{
                return ResourceManager.GetString("Geolocation_Block", _resourceCulture);
			}
		}

		public static string Geolocation_CurrentLocationWasNotFound
		{
			get
			{
                return ResourceManager.GetString("Geolocation_CurrentLocationWasNotFound", _resourceCulture);
			}
		}

		public static string Geolocation_DiscoveringCurrentLocation
		{
			get
			{
                return ResourceManager.GetString("Geolocation_DiscoveringCurrentLocation", _resourceCulture);
			}
		}

		public static string Geolocation_InvalidAccuracy
		{
			get
			{
                return ResourceManager.GetString("Geolocation_InvalidAccuracy", _resourceCulture);
			}
		}

		public static string Geolocation_Latitude
		{
			get
			{
                return ResourceManager.GetString("Geolocation_Latitude", _resourceCulture);
			}
		}

		public static string Geolocation_Localization
		{
			get
			{
                return ResourceManager.GetString("Geolocation_Localization", _resourceCulture);
			}
		}

		public static string Geolocation_Longitude
		{
			get
			{
                return ResourceManager.GetString("Geolocation_Longitude", _resourceCulture);
			}
		}

		public static string Geolocation_Provider
		{
			get
			{
                return ResourceManager.GetString("Geolocation_Provider", _resourceCulture);
			}
		}

		public static string Geolocation_Speed
		{
			get
			{
                return ResourceManager.GetString("Geolocation_Speed", _resourceCulture);
			}
		}

		public static string Geolocation_Time
		{
			get
			{
                return ResourceManager.GetString("Geolocation_Time", _resourceCulture);
			}
		}

		public static string Geolocation_UpdateLocationConfirmation
		{
			get
			{
                return ResourceManager.GetString("Geolocation_UpdateLocationConfirmation", _resourceCulture);
			}
		}

		public static string IRPictures_ImageSent
		{
			get
			{
                return ResourceManager.GetString("IRPictures_ImageSent", _resourceCulture);
			}
		}

		public static string IRPictures_ResponseProcessed
		{
			get
			{
                return ResourceManager.GetString("IRPictures_ResponseProcessed", _resourceCulture);
			}
		}

		public static string IRPictures_ResponseReceived
		{
			get
			{
                return ResourceManager.GetString("IRPictures_ResponseReceived", _resourceCulture);
			}
		}

		public static string IRPictures_Title
		{
			get
			{
                return ResourceManager.GetString("IRPictures_Title", _resourceCulture);
			}
		}

		public static string IRSummaryResults_NotTrained
		{
			get
			{
                return ResourceManager.GetString("IRSummaryResults_NotTrained", _resourceCulture);
			}
		}

		public static string IRSummaryResults_Photo
		{
			get
			{
                return ResourceManager.GetString("IRSummaryResults_Photo", _resourceCulture);
			}
		}
		
		public static string IRSummaryResults_RecognizedProducts
		{
			get
			{
                return ResourceManager.GetString("IRSummaryResults_RecognizedProducts", _resourceCulture);
			}
		}
	}
}
