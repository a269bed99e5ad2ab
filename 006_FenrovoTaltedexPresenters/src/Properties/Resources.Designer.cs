namespace Fenrovo.Taltedex.Presenters.Properties
{
	internal partial class Resources
	{
		private static volatile global::Fenrovo.CompactFramework.Localization.AndroidResourceManager _resourceManager;

		/// <summary>
		/// Null means lookups follow the current thread's UI culture.
		/// </summary>
		private static global::System.Globalization.CultureInfo _resourceCulture;

		/// <summary>
		/// The one resource manager of this assembly's strings, made on first use.
		/// </summary>
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(_resourceManager, null))
				{
					lock (_syncObject)
					{
						if (object.ReferenceEquals(_resourceManager, null))
						{
							_resourceManager = new global::Fenrovo.CompactFramework.Localization.AndroidResourceManager("Fenrovo.Taltedex.Presenters.Properties.Resources", typeof(Resources).Assembly);
						}
					}
				}
				return _resourceManager;
			}
		}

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

		public static string AboutView_Copyright
		{
			get
			{
                return ResourceManager.GetString("AboutView_Copyright", _resourceCulture);
			}
		}

		public static string AboutView_Disclaimer
		{
			get
			{
                return ResourceManager.GetString("AboutView_Disclaimer", _resourceCulture);
			}
		}

		public static string AboutView_Title
		{
			get
			{
                return ResourceManager.GetString("AboutView_Title", _resourceCulture);
			}
		}

		public static string Activities_CreateOtherActivity
		{
			get
			{
                return ResourceManager.GetString("Activities_CreateOtherActivity", _resourceCulture);
			}
		}

		public static string Activities_DeleteActivityConfirmation
		{
			get
			{
                return ResourceManager.GetString("Activities_DeleteActivityConfirmation", _resourceCulture);
			}
		}

		public static string Activities_Other
		{
			get
			{
                return ResourceManager.GetString("Activities_Other", _resourceCulture);
			}
		}

		public static string Activities_OtherActivities
		{
			get
			{
                return ResourceManager.GetString("Activities_OtherActivities", _resourceCulture);
			}
		}

		public static string Activities_TravelTime
		{
			get
			{
                return ResourceManager.GetString("Activities_TravelTime", _resourceCulture);
			}
		}

		public static string Assets_AllowedProducts
		{
			get
			{
                return ResourceManager.GetString("Assets_AllowedProducts", _resourceCulture);
			}
		}

		public static string Assets_AlreadyUnderProcessing
		{
			get
			{
                return ResourceManager.GetString("Assets_AlreadyUnderProcessing", _resourceCulture);
			}
		}

		public static string Assets_AssetDetails
		{
			get
			{
                return ResourceManager.GetString("Assets_AssetDetails", _resourceCulture);
			}
		}

		public static string Assets_AssetInstallRequest
		{
			get
			{
                return ResourceManager.GetString("Assets_AssetInstallRequest", _resourceCulture);
			}
		}

		public static string Assets_AssetSurvey
		{
			get
			{
                return ResourceManager.GetString("Assets_AssetSurvey", _resourceCulture);
			}
		}

		public static string Assets_AssetSurveyPlural
		{
			get
			{
                return ResourceManager.GetString("Assets_AssetSurveyPlural", _resourceCulture);
			}
		}

		public static string Assets_Available
		{
			get
			{
                return ResourceManager.GetString("Assets_Available", _resourceCulture);
			}
		}

		public static string Assets_Brand
		{
			get
			{
                return ResourceManager.GetString("Assets_Brand", _resourceCulture);
			}
		}

		public static string Assets_Capacity
		{
			get
			{
                return ResourceManager.GetString("Assets_Capacity", _resourceCulture);
			}
		}

		public static string Assets_Category
		{
			get
			{
                return ResourceManager.GetString("Assets_Category", _resourceCulture);
			}
		}

		public static string Assets_ChangeWarehouse
		{
			get
			{
                return ResourceManager.GetString("Assets_ChangeWarehouse", _resourceCulture);
			}
		}

		public static string Assets_Choose
		{
			get
			{
                return ResourceManager.GetString("Assets_Choose", _resourceCulture);
			}
		}

		public static string Assets_Condition
		{
			get
			{
                return ResourceManager.GetString("Assets_Condition", _resourceCulture);
			}
		}

		public static string Assets_ConfirmDeleteInventory
		{
			get
			{
                return ResourceManager.GetString("Assets_ConfirmDeleteInventory", _resourceCulture);
			}
		}

		public static string Assets_ConfirmDeleteRequest
		{
			get
			{
                return ResourceManager.GetString("Assets_ConfirmDeleteRequest", _resourceCulture);
			}
		}

		public static string Assets_ConfirmDeleteSurvey
		{
			get
			{
                return ResourceManager.GetString("Assets_ConfirmDeleteSurvey", _resourceCulture);
			}
		}

		public static string Assets_ConformContract
		{
			get
			{
                return ResourceManager.GetString("Assets_ConformContract", _resourceCulture);
			}
		}

		public static string Assets_CouldNotReleasePrevious
		{
			get
			{
                return ResourceManager.GetString("Assets_CouldNotReleasePrevious", _resourceCulture);
			}
		}

		public static string Assets_CouldNotReserveSelected
		{
			get
			{
                return ResourceManager.GetString("Assets_CouldNotReserveSelected", _resourceCulture);
			}
		}

		public static string Assets_CouldNotUpdateSelected
		{
			get
			{
                return ResourceManager.GetString("Assets_CouldNotUpdateSelected", _resourceCulture);
			}
		}

		public static string Assets_CouldNotVerifyAvailability
		{
			get
			{
                return ResourceManager.GetString("Assets_CouldNotVerifyAvailability", _resourceCulture);
			}
		}

		public static string Assets_Decoration
		{
			get
			{
                return ResourceManager.GetString("Assets_Decoration", _resourceCulture);
			}
		}

		public static string Assets_DecorationPlural
		{
			get
			{
                return ResourceManager.GetString("Assets_DecorationPlural", _resourceCulture);
			}
		}

		public static string Assets_DecorationSelectWarning
		{
			get
			{
                return ResourceManager.GetString("Assets_DecorationSelectWarning", _resourceCulture);
			}
		}

		public static string Assets_DecorationsInstallRequest
		{
			get
			{
                return ResourceManager.GetString("Assets_DecorationsInstallRequest", _resourceCulture);
			}
		}

		public static string Assets_EnergyConsumption
		{
			get
			{
                return ResourceManager.GetString("Assets_EnergyConsumption", _resourceCulture);
			}
		}

		public static string Assets_InstallRequestDetails
		{
			get
			{
                return ResourceManager.GetString("Assets_InstallRequestDetails", _resourceCulture);
			}
		}

		public static string Assets_InstallationArea
		{
			get
			{
                return ResourceManager.GetString("Assets_InstallationArea", _resourceCulture);
			}
		}

		public static string Assets_InstallationDate
		{
			get
			{
                return ResourceManager.GetString("Assets_InstallationDate", _resourceCulture);
			}
		}

		public static string Assets_Installed
		{
			get
			{
                return ResourceManager.GetString("Assets_Installed", _resourceCulture);
			}
		}

		public static string Assets_InstalledAt
		{
			get
			{
                return ResourceManager.GetString("Assets_InstalledAt", _resourceCulture);
			}
		}

		public static string Assets_Inventory
		{
			get
			{
                return ResourceManager.GetString("Assets_Inventory", _resourceCulture);
			}
		}

		public static string Assets_InventoryNo
		{
			get
			{
                return ResourceManager.GetString("Assets_InventoryNo", _resourceCulture);
			}
		}

		public static string Assets_InventoryPlural
		{
			get
			{
                return ResourceManager.GetString("Assets_InventoryPlural", _resourceCulture);
			}
		}

		public static string Assets_LastInventoryDate
		{
			get
			{
                return ResourceManager.GetString("Assets_LastInventoryDate", _resourceCulture);
			}
		}

		public static string Assets_MalfunctionType
		{
			get
			{
                return ResourceManager.GetString("Assets_MalfunctionType", _resourceCulture);
			}
		}

		public static string Assets_Manufacturer
		{
			get
			{
                return ResourceManager.GetString("Assets_Manufacturer", _resourceCulture);
			}
		}

		public static string Assets_MonthlySales
		{
			get
			{
                return ResourceManager.GetString("Assets_MonthlySales", _resourceCulture);
			}
		}

		public static string Assets_MonthlyTarget
		{
			get
			{
                return ResourceManager.GetString("Assets_MonthlyTarget", _resourceCulture);
			}
		}

		public static string Assets_MoveToWarehouse
		{
			get
			{
                return ResourceManager.GetString("Assets_MoveToWarehouse", _resourceCulture);
			}
		}

		public static string Assets_ProductSelectWarning
		{
			get
			{
                return ResourceManager.GetString("Assets_ProductSelectWarning", _resourceCulture);
			}
		}

		public static string Assets_ProductionCountry
		{
			get
			{
                return ResourceManager.GetString("Assets_ProductionCountry", _resourceCulture);
			}
		}

		public static string Assets_PurchaseDate
		{
			get
			{
                return ResourceManager.GetString("Assets_PurchaseDate", _resourceCulture);
			}
		}

		public static string Assets_RefrigerantType
		{
			get
			{
                return ResourceManager.GetString("Assets_RefrigerantType", _resourceCulture);
			}
		}

		public static string Assets_RelocatedFrom
		{
			get
			{
                return ResourceManager.GetString("Assets_RelocatedFrom", _resourceCulture);
			}
		}

		public static string Assets_RelocatedTo
		{
			get
			{
                return ResourceManager.GetString("Assets_RelocatedTo", _resourceCulture);
			}
		}

		public static string Assets_Relocation
		{
			get
			{
                return ResourceManager.GetString("Assets_Relocation", _resourceCulture);
			}
		}

		public static string Assets_RelocationRequestNo
		{
			get
			{
                return ResourceManager.GetString("Assets_RelocationRequestNo", _resourceCulture);
			}
		}

		public static string Assets_Request
		{
			get
			{
                return ResourceManager.GetString("Assets_Request", _resourceCulture);
			}
		}

		public static string Assets_RequestDate
		{
			get
			{
                return ResourceManager.GetString("Assets_RequestDate", _resourceCulture);
			}
		}

		public static string Assets_RequestPlural
		{
			get
			{
                return ResourceManager.GetString("Assets_RequestPlural", _resourceCulture);
			}
		}

		public static string Assets_RequestType
		{
			get
			{
                return ResourceManager.GetString("Assets_RequestType", _resourceCulture);
			}
		}

		public static string Assets_RetrievingAvailable
		{
			get
			{
                return ResourceManager.GetString("Assets_RetrievingAvailable", _resourceCulture);
			}
		}

		public static string Assets_ServiceRequest
		{
			get
			{
                return ResourceManager.GetString("Assets_ServiceRequest", _resourceCulture);
			}
		}

		public static string Assets_ServiceRequestDetails
		{
			get
			{
                return ResourceManager.GetString("Assets_ServiceRequestDetails", _resourceCulture);
			}
		}

		public static string Assets_Subcategory
		{
			get
			{
                return ResourceManager.GetString("Assets_Subcategory", _resourceCulture);
			}
		}

		public static string Assets_Unavailable
		{
			get
			{
                return ResourceManager.GetString("Assets_Unavailable", _resourceCulture);
			}
		}

		public static string Assets_UnderProcessing
		{
			get
			{
                return ResourceManager.GetString("Assets_UnderProcessing", _resourceCulture);
			}
		}

		public static string Assets_UninstallReason
		{
			get
			{
                return ResourceManager.GetString("Assets_UninstallReason", _resourceCulture);
			}
		}

		public static string Assets_UninstallRequest
		{
			get
			{
                return ResourceManager.GetString("Assets_UninstallRequest", _resourceCulture);
			}
		}

		public static string Assets_UninstallRequestDetails
		{
			get
			{
                return ResourceManager.GetString("Assets_UninstallRequestDetails", _resourceCulture);
			}
		}

		public static string Assets_Unknown
		{
			get
			{
                return ResourceManager.GetString("Assets_Unknown", _resourceCulture);
			}
		}

		public static string Assets_Warehouse
		{
			get
			{
                return ResourceManager.GetString("Assets_Warehouse", _resourceCulture);
			}
		}

		public static string CashRegister_TotalCash
		{
			get
			{
                return ResourceManager.GetString("CashRegister_TotalCash", _resourceCulture);
			}
		}

		public static string CashRegister_TotalReceiptsCash
		{
			get
			{
                return ResourceManager.GetString("CashRegister_TotalReceiptsCash", _resourceCulture);
			}
		}

		public static string Cities_CityAlreadyExists
		{
			get
			{
                return ResourceManager.GetString("Cities_CityAlreadyExists", _resourceCulture);
			}
		}

		public static string Cities_NewCity
		{
			get
			{
                return ResourceManager.GetString("Cities_NewCity", _resourceCulture);
			}
		}

		public static string Cities_OrganizationalStructure
		{
			get
			{
                return ResourceManager.GetString("Cities_OrganizationalStructure", _resourceCulture);
			}
		}

		public static string Cities_SelectCounty
		{
			get
			{
                return ResourceManager.GetString("Cities_SelectCounty", _resourceCulture);
			}
		}

		public static string CommonActions_Cancel
		{
			get
			{
                return ResourceManager.GetString("CommonActions_Cancel", _resourceCulture);
			}
		}

		public static string CommonActions_Delete
		{
			get
			{
                return ResourceManager.GetString("CommonActions_Delete", _resourceCulture);
			}
		}

		public static string CommonActions_Discard
		{
			get
			{
                return ResourceManager.GetString("CommonActions_Discard", _resourceCulture);
			}
		}

		public static string CommonActions_Edit
		{
			get
			{
                return ResourceManager.GetString("CommonActions_Edit", _resourceCulture);
			}
		}

		public static string CommonActions_ExportToPdf
		{
			get
			{
                return ResourceManager.GetString("CommonActions_ExportToPdf", _resourceCulture);
			}
		}

		public static string CommonActions_Finalize
		{
			get
			{
                return ResourceManager.GetString("CommonActions_Finalize", _resourceCulture);
			}
		}

		public static string CommonActions_Modify
		{
			get
			{
                return ResourceManager.GetString("CommonActions_Modify", _resourceCulture);
			}
		}

		public static string CommonActions_Print
		{
			get
			{
                return ResourceManager.GetString("CommonActions_Print", _resourceCulture);
			}
		}

		public static string CommonActions_Receipt
		{
			get
			{
                return ResourceManager.GetString("CommonActions_Receipt", _resourceCulture);
			}
		}

		public static string CommonActions_Reprint
		{
			get
			{
                return ResourceManager.GetString("CommonActions_Reprint", _resourceCulture);
			}
		}

		public static string CommonActions_Save
		{
			get
			{
                return ResourceManager.GetString("CommonActions_Save", _resourceCulture);
			}
		}

		public static string CommonActions_Send
		{
			get
			{
                return ResourceManager.GetString("CommonActions_Send", _resourceCulture);
			}
		}

		public static string CommonActions_ViewQRCode
		{
			get
			{
                return ResourceManager.GetString("CommonActions_ViewQRCode", _resourceCulture);
			}
		}

		public static string CommonTexts_Activity
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Activity", _resourceCulture);
			}
		}

		public static string CommonTexts_ActivityPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_ActivityPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_Add
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Add", _resourceCulture);
			}
		}

		public static string CommonTexts_All
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_All", _resourceCulture);
			}
		}

		public static string CommonTexts_And
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_And", _resourceCulture);
			}
		}

		public static string CommonTexts_Answer
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Answer", _resourceCulture);
			}
		}

		public static string CommonTexts_AnswerPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_AnswerPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_Available
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Available", _resourceCulture);
			}
		}

		public static string CommonTexts_Bank
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Bank", _resourceCulture);
			}
		}

		public static string CommonTexts_BankPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_BankPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_Batch
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Batch", _resourceCulture);
			}
		}

		public static string CommonTexts_BatchPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_BatchPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_Cancel
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Cancel", _resourceCulture);
			}
		}

		public static string CommonTexts_City
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_City", _resourceCulture);
			}
		}

		public static string CommonTexts_CityPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_CityPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_Code
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Code", _resourceCulture);
			}
		}

		public static string CommonTexts_Comment
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Comment", _resourceCulture);
			}
		}

		public static string CommonTexts_Control
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Control", _resourceCulture);
			}
		}

		public static string CommonTexts_ControlPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_ControlPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_CouldNotGenerateFileOnWebServer
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_CouldNotGenerateFileOnWebServer", _resourceCulture);
			}
		}

		public static string CommonTexts_CouldNotRetrieveInformation
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_CouldNotRetrieveInformation", _resourceCulture);
			}
		}

		public static string CommonTexts_County
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_County", _resourceCulture);
			}
		}

		public static string CommonTexts_CountyPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_CountyPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_Currency
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Currency", _resourceCulture);
			}
		}

		public static string CommonTexts_CurrencyPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_CurrencyPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_Customer
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Customer", _resourceCulture);
			}
		}

		public static string CommonTexts_CustomerPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_CustomerPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_Date
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Date", _resourceCulture);
			}
		}

		public static string CommonTexts_Day
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Day", _resourceCulture);
			}
		}

		public static string CommonTexts_DayPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_DayPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_DeliveryAddress
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_DeliveryAddress", _resourceCulture);
			}
		}

		public static string CommonTexts_DeliveryAddressPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_DeliveryAddressPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_Depot
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Depot", _resourceCulture);
			}
		}

		public static string CommonTexts_Detail
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Detail", _resourceCulture);
			}
		}

		public static string CommonTexts_DetailPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_DetailPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_Discount
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Discount", _resourceCulture);
			}
		}

		public static string CommonTexts_DiscountPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_DiscountPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_DiscountValue
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_DiscountValue", _resourceCulture);
			}
		}

		public static string CommonTexts_Document
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Document", _resourceCulture);
			}
		}

		public static string CommonTexts_DocumentPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_DocumentPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_DocumentSeries
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_DocumentSeries", _resourceCulture);
			}
		}

		public static string CommonTexts_DocumentSeriesPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_DocumentSeriesPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_Employee
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Employee", _resourceCulture);
			}
		}

		public static string CommonTexts_FilterPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_FilterPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_General
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_General", _resourceCulture);
			}
		}

		public static string CommonTexts_GeneratingFileOnWebServer
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_GeneratingFileOnWebServer", _resourceCulture);
			}
		}

		public static string CommonTexts_Group
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Group", _resourceCulture);
			}
		}

		public static string CommonTexts_GroupPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_GroupPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_Image
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Image", _resourceCulture);
			}
		}

		public static string CommonTexts_Installed
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Installed", _resourceCulture);
			}
		}

		public static string CommonTexts_Invoice
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Invoice", _resourceCulture);
			}
		}

		public static string CommonTexts_KeepDataChangesConfirmation
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_KeepDataChangesConfirmation", _resourceCulture);
			}
		}

		public static string CommonTexts_Loading
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Loading", _resourceCulture);
			}
		}

		public static string CommonTexts_LoadingFilters
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_LoadingFilters", _resourceCulture);
			}
		}

		public static string CommonTexts_Locking
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Locking", _resourceCulture);
			}
		}

		public static string CommonTexts_Map
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Map", _resourceCulture);
			}
		}

		public static string CommonTexts_MeasureUnit
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_MeasureUnit", _resourceCulture);
			}
		}

		public static string CommonTexts_Message
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Message", _resourceCulture);
			}
		}

		public static string CommonTexts_MessagePlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_MessagePlural", _resourceCulture);
			}
		}

		public static string CommonTexts_Name
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Name", _resourceCulture);
			}
		}

		public static string CommonTexts_No
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_No", _resourceCulture);
			}
		}

		public static string CommonTexts_NoneF
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_NoneF", _resourceCulture);
			}
		}

		public static string CommonTexts_NoneM
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_NoneM", _resourceCulture);
			}
		}

		public static string CommonTexts_Number
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Number", _resourceCulture);
			}
		}

		public static string CommonTexts_Offer
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Offer", _resourceCulture);
			}
		}

		public static string CommonTexts_OfferPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_OfferPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_Order
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Order", _resourceCulture);
			}
		}

		public static string CommonTexts_OrderPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_OrderPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_Other
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Other", _resourceCulture);
			}
		}

		public static string CommonTexts_Owner
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Owner", _resourceCulture);
			}
		}

		public static string CommonTexts_OwnerPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_OwnerPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_Packaging
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Packaging", _resourceCulture);
			}
		}

		public static string CommonTexts_PackagingPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_PackagingPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_PaymentMode
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_PaymentMode", _resourceCulture);
			}
		}

		public static string CommonTexts_PaymentType
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_PaymentType", _resourceCulture);
			}
		}

		public static string CommonTexts_Period
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Period", _resourceCulture);
			}
		}

		public static string CommonTexts_Picture
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Picture", _resourceCulture);
			}
		}

		public static string CommonTexts_PicturePlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_PicturePlural", _resourceCulture);
			}
		}

		public static string CommonTexts_PleaseWait
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_PleaseWait", _resourceCulture);
			}
		}

		public static string CommonTexts_Price
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Price", _resourceCulture);
			}
		}

		public static string CommonTexts_PricePlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_PricePlural", _resourceCulture);
			}
		}

		public static string CommonTexts_PriceWithVAT
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_PriceWithVAT", _resourceCulture);
			}
		}

		public static string CommonTexts_Product
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Product", _resourceCulture);
			}
		}

		public static string CommonTexts_ProductPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_ProductPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_Promotion
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Promotion", _resourceCulture);
			}
		}

		public static string CommonTexts_PromotionPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_PromotionPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_Questionnaire
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Questionnaire", _resourceCulture);
			}
		}

		public static string CommonTexts_QuestionnairePlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_QuestionnairePlural", _resourceCulture);
			}
		}

		public static string CommonTexts_ReceiptPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_ReceiptPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_RetrievingInformation
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_RetrievingInformation", _resourceCulture);
			}
		}

		public static string CommonTexts_Return
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Return", _resourceCulture);
			}
		}

		public static string CommonTexts_ReturnPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_ReturnPlural", _resourceCulture);
			}
		}

		public static string CommonTexts_Sale
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Sale", _resourceCulture);
			}
		}

		public static string CommonTexts_SalePlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_SalePlural", _resourceCulture);
			}
		}

		public static string CommonTexts_Scanning
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Scanning", _resourceCulture);
			}
		}

		public static string CommonTexts_Selected
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Selected", _resourceCulture);
			}
		}

		public static string Printing_InvalidPrintMode
		{
			get
			{
                return ResourceManager.GetString("Printing_InvalidPrintMode", _resourceCulture);
			}
		}

		public static string Printing_MissingBluetoothAddress
		{
			get
			{
                return ResourceManager.GetString("Printing_MissingBluetoothAddress", _resourceCulture);
			}
		}

		public static string Printing_PrintAll
		{
			get
			{
                return ResourceManager.GetString("Printing_PrintAll", _resourceCulture);
			}
		}

		public static string Printing_PrintFinished
		{
			get
			{
                return ResourceManager.GetString("Printing_PrintFinished", _resourceCulture);
			}
		}

		public static string Printing_UnavailableDocumentSeries
		{
			get
			{
                return ResourceManager.GetString("Printing_UnavailableDocumentSeries", _resourceCulture);
			}
		}

		public static string ProductBarcodes_ConfirmDeleteAllSeries
		{
			get
			{
                return ResourceManager.GetString("ProductBarcodes_ConfirmDeleteAllSeries", _resourceCulture);
			}
		}

		public static string ProductBarcodes_ScanningFailed
		{
			get
			{
                return ResourceManager.GetString("ProductBarcodes_ScanningFailed", _resourceCulture);
			}
		}

		public static string ProductBatches_Caption
		{
			get
			{
                return ResourceManager.GetString("ProductBatches_Caption", _resourceCulture);
			}
		}

		public static string ProductBatches_DeleteConfirmation
		{
			get
			{
                return ResourceManager.GetString("ProductBatches_DeleteConfirmation", _resourceCulture);
			}
		}

		public static string ProductInfo_FillInfoTitle
		{
			get
			{
                return ResourceManager.GetString("ProductInfo_FillInfoTitle", _resourceCulture);
			}
		}

		public static string ProductInfo_MandatoryNotCompleted
		{
			get
			{
                return ResourceManager.GetString("ProductInfo_MandatoryNotCompleted", _resourceCulture);
			}
		}

		public static string ProductInfo_ResultsTitle
		{
			get
			{
                return ResourceManager.GetString("ProductInfo_ResultsTitle", _resourceCulture);
			}
		}

		public static string ProductInfo_SearchByCustomerAndInfo
		{
			get
			{
                return ResourceManager.GetString("ProductInfo_SearchByCustomerAndInfo", _resourceCulture);
			}
		}

		public static string ProductInfo_SearchByInfo
		{
			get
			{
                return ResourceManager.GetString("ProductInfo_SearchByInfo", _resourceCulture);
			}
		}

		public static string ProductInfo_TabInformation
		{
			get
			{
                return ResourceManager.GetString("ProductInfo_TabInformation", _resourceCulture);
			}
		}

		public static string ProductSeries_ConfirmDeleteSeries
		{
			get
			{
                return ResourceManager.GetString("ProductSeries_ConfirmDeleteSeries", _resourceCulture);
			}
		}

		public static string ProductSeries_IncompleteSeries
		{
			get
			{
                return ResourceManager.GetString("ProductSeries_IncompleteSeries", _resourceCulture);
			}
		}

		public static string ProductSeries_SeriesAlreadyExists
		{
			get
			{
                return ResourceManager.GetString("ProductSeries_SeriesAlreadyExists", _resourceCulture);
			}
		}

		public static string ProductSeries_SeriesCompleted
		{
			get
			{
                return ResourceManager.GetString("ProductSeries_SeriesCompleted", _resourceCulture);
			}
		}

		public static string ProductSeries_SeriesInvalid
		{
			get
			{
                return ResourceManager.GetString("ProductSeries_SeriesInvalid", _resourceCulture);
			}
		}

		public static string ProductSeries_SeriesMinLengthWarning
		{
			get
			{
                return ResourceManager.GetString("ProductSeries_SeriesMinLengthWarning", _resourceCulture);
			}
		}

		public static string Product_Series
		{
			get
			{
                return ResourceManager.GetString("Product_Series", _resourceCulture);
			}
		}

		public static string Products_FiltersTitle
		{
			get
			{
                return ResourceManager.GetString("Products_FiltersTitle", _resourceCulture);
			}
		}

		public static string Products_SearchByBarcode
		{
			get
			{
                return ResourceManager.GetString("Products_SearchByBarcode", _resourceCulture);
			}
		}

		public static string Products_SearchByNameOrCode
		{
			get
			{
                return ResourceManager.GetString("Products_SearchByNameOrCode", _resourceCulture);
			}
		}

		public static string Products_Vandable
		{
			get
			{
                return ResourceManager.GetString("Products_Vandable", _resourceCulture);
			}
		}

		public static string Promotions_ApplicableBonusMessage
		{
			get
			{
                return ResourceManager.GetString("Promotions_ApplicableBonusMessage", _resourceCulture);
			}
		}

		public static string Promotions_BonusValidated
		{
			get
			{
                return ResourceManager.GetString("Promotions_BonusValidated", _resourceCulture);
			}
		}

		public static string Promotions_CannotEditBonus
		{
			get
			{
                return ResourceManager.GetString("Promotions_CannotEditBonus", _resourceCulture);
			}
		}

		public static string Promotions_ConditionMandatoryProduct
		{
			get
			{
                return ResourceManager.GetString("Promotions_ConditionMandatoryProduct", _resourceCulture);
			}
		}

		public static string Promotions_ConditionValidated
		{
			get
			{
                return ResourceManager.GetString("Promotions_ConditionValidated", _resourceCulture);
			}
		}

		public static string Promotions_CounterMinQuantityWarning
		{
			get
			{
                return ResourceManager.GetString("Promotions_CounterMinQuantityWarning", _resourceCulture);
			}
		}

		public static string Promotions_CounterStockWarning
		{
			get
			{
                return ResourceManager.GetString("Promotions_CounterStockWarning", _resourceCulture);
			}
		}

		public static string Promotions_CurrentQuantity
		{
			get
			{
                return ResourceManager.GetString("Promotions_CurrentQuantity", _resourceCulture);
			}
		}

		public static string Promotions_CurrentValue
		{
			get
			{
                return ResourceManager.GetString("Promotions_CurrentValue", _resourceCulture);
			}
		}

		public static string Promotions_DeleteProductsConfirmation
		{
			get
			{
                return ResourceManager.GetString("Promotions_DeleteProductsConfirmation", _resourceCulture);
			}
		}

		public static string Promotions_EditBonus
		{
			get
			{
                return ResourceManager.GetString("Promotions_EditBonus", _resourceCulture);
			}
		}

		public static string Promotions_EditCondition
		{
			get
			{
                return ResourceManager.GetString("Promotions_EditCondition", _resourceCulture);
			}
		}

		public static string Promotions_InvalidPromotionBonusGroup
		{
			get
			{
                return ResourceManager.GetString("Promotions_InvalidPromotionBonusGroup", _resourceCulture);
			}
		}

		public static string Promotions_NotApplicableByBonus
		{
			get
			{
                return ResourceManager.GetString("Promotions_NotApplicableByBonus", _resourceCulture);
			}
		}

		public static string Promotions_NotApplicableByCondition
		{
			get
			{
                return ResourceManager.GetString("Promotions_NotApplicableByCondition", _resourceCulture);
			}
		}

		public static string Promotions_NotApplicableByExtraCondition
		{
			get
			{
                return ResourceManager.GetString("Promotions_NotApplicableByExtraCondition", _resourceCulture);
			}
		}

		public static string Promotions_NotApplicableByStock
		{
			get
			{
                return ResourceManager.GetString("Promotions_NotApplicableByStock", _resourceCulture);
			}
		}

		public static string Promotions_PercentBonus
		{
			get
			{
                return ResourceManager.GetString("Promotions_PercentBonus", _resourceCulture);
			}
		}

		public static string Promotions_QuantityBonus
		{
			get
			{
                return ResourceManager.GetString("Promotions_QuantityBonus", _resourceCulture);
			}
		}

		public static string Promotions_QuantityCondition
		{
			get
			{
                return ResourceManager.GetString("Promotions_QuantityCondition", _resourceCulture);
			}
		}

		public static string Promotions_QuantityRestriction
		{
			get
			{
                return ResourceManager.GetString("Promotions_QuantityRestriction", _resourceCulture);
			}
		}

		public static string Promotions_SearchByNameOrCode
		{
			get
			{
                return ResourceManager.GetString("Promotions_SearchByNameOrCode", _resourceCulture);
			}
		}

		public static string Promotions_StockExceeded
		{
			get
			{
                return ResourceManager.GetString("Promotions_StockExceeded", _resourceCulture);
			}
		}

		public static string Promotions_TotalCounter
		{
			get
			{
                return ResourceManager.GetString("Promotions_TotalCounter", _resourceCulture);
			}
		}

		public static string Promotions_TotalCounter0
		{
			get
			{
                return ResourceManager.GetString("Promotions_TotalCounter0", _resourceCulture);
			}
		}

		public static string Promotions_TotalCounter1
		{
			get
			{
                return ResourceManager.GetString("Promotions_TotalCounter1", _resourceCulture);
			}
		}

		public static string Promotions_ValueBonus
		{
			get
			{
                return ResourceManager.GetString("Promotions_ValueBonus", _resourceCulture);
			}
		}

		public static string Promotions_ValueCondition
		{
			get
			{
                return ResourceManager.GetString("Promotions_ValueCondition", _resourceCulture);
			}
		}

		public static string Questionnaires_CannotTakePhotoBeforeResponses
		{
			get
			{
                return ResourceManager.GetString("Questionnaires_CannotTakePhotoBeforeResponses", _resourceCulture);
			}
		}

		public static string Questionnaires_CaptionFill
		{
			get
			{
                return ResourceManager.GetString("Questionnaires_CaptionFill", _resourceCulture);
			}
		}

		public static string Questionnaires_ConfirmDelete
		{
			get
			{
                return ResourceManager.GetString("Questionnaires_ConfirmDelete", _resourceCulture);
			}
		}

		public static string Questionnaires_DeleteGroupConfirmation
		{
			get
			{
                return ResourceManager.GetString("Questionnaires_DeleteGroupConfirmation", _resourceCulture);
			}
		}

		public static string Questionnaires_DeleteQuestionConfirmation
		{
			get
			{
                return ResourceManager.GetString("Questionnaires_DeleteQuestionConfirmation", _resourceCulture);
			}
		}

		public static string Questionnaires_InvalidIRJsonResult
		{
			get
			{
                return ResourceManager.GetString("Questionnaires_InvalidIRJsonResult", _resourceCulture);
			}
		}

		public static string Questionnaires_MandatoryGroupWarning
		{
			get
			{
                return ResourceManager.GetString("Questionnaires_MandatoryGroupWarning", _resourceCulture);
			}
		}

		public static string Questionnaires_MandatoryWarning
		{
			get
			{
                return ResourceManager.GetString("Questionnaires_MandatoryWarning", _resourceCulture);
			}
		}

		public static string Questionnaires_NoDeleteGroupWithIRRespones
		{
			get
			{
                return ResourceManager.GetString("Questionnaires_NoDeleteGroupWithIRRespones", _resourceCulture);
			}
		}

		public static string Questionnaires_NoDeleteGroupWithPhoto
		{
			get
			{
                return ResourceManager.GetString("Questionnaires_NoDeleteGroupWithPhoto", _resourceCulture);
			}
		}

		public static string Questionnaires_NoDeleteLastGroupQuestions
		{
			get
			{
                return ResourceManager.GetString("Questionnaires_NoDeleteLastGroupQuestions", _resourceCulture);
			}
		}

		public static string Questionnaires_NoDeleteLastQuestionAnswer
		{
			get
			{
                return ResourceManager.GetString("Questionnaires_NoDeleteLastQuestionAnswer", _resourceCulture);
			}
		}

		public static string Questionnaires_NoDeleteLastQuestionWithTakenPhotoGroup
		{
			get
			{
                return ResourceManager.GetString("Questionnaires_NoDeleteLastQuestionWithTakenPhotoGroup", _resourceCulture);
			}
		}

		public static string Questionnaires_NoDeleteQuestionWithIRResponse
		{
			get
			{
                return ResourceManager.GetString("Questionnaires_NoDeleteQuestionWithIRResponse", _resourceCulture);
			}
		}

		public static string Questionnaires_RequireAllGroupTakePhoto
		{
			get
			{
                return ResourceManager.GetString("Questionnaires_RequireAllGroupTakePhoto", _resourceCulture);
			}
		}

		public static string Questionnaires_SearchByQuestionnaire
		{
			get
			{
                return ResourceManager.GetString("Questionnaires_SearchByQuestionnaire", _resourceCulture);
			}
		}

		public static string Questionnaires_SearchByQuestionnaireAndCustomer
		{
			get
			{
                return ResourceManager.GetString("Questionnaires_SearchByQuestionnaireAndCustomer", _resourceCulture);
			}
		}

		public static string Questionnaires_TabCoaching
		{
			get
			{
                return ResourceManager.GetString("Questionnaires_TabCoaching", _resourceCulture);
			}
		}

		public static string Questionnaires_TabControl
		{
			get
			{
                return ResourceManager.GetString("Questionnaires_TabControl", _resourceCulture);
			}
		}

		public static string Questionnaires_TabMonitoring
		{
			get
			{
                return ResourceManager.GetString("Questionnaires_TabMonitoring", _resourceCulture);
			}
		}

		public static string Reasons_Caption
		{
			get
			{
                return ResourceManager.GetString("Reasons_Caption", _resourceCulture);
			}
		}

		public static string Reasons_CaptionOrder
		{
			get
			{
                return ResourceManager.GetString("Reasons_CaptionOrder", _resourceCulture);
			}
		}

		public static string Reasons_CaptionSale
		{
			get
			{
                return ResourceManager.GetString("Reasons_CaptionSale", _resourceCulture);
			}
		}

		public static string Reasons_MandatorySelection
		{
			get
			{
                return ResourceManager.GetString("Reasons_MandatorySelection", _resourceCulture);
			}
		}

		public static string Reasons_SelectOrderMissingReason
		{
			get
			{
                return ResourceManager.GetString("Reasons_SelectOrderMissingReason", _resourceCulture);
			}
		}

		public static string Reasons_SelectOrderSaleMissingReason
		{
			get
			{
                return ResourceManager.GetString("Reasons_SelectOrderSaleMissingReason", _resourceCulture);
			}
		}

		public static string Reasons_SelectSaleMissingReason
		{
			get
			{
                return ResourceManager.GetString("Reasons_SelectSaleMissingReason", _resourceCulture);
			}
		}

		public static string ReceiptValidation_AlreadyCashed
		{
			get
			{
                return ResourceManager.GetString("ReceiptValidation_AlreadyCashed", _resourceCulture);
			}
		}

		public static string ReceiptValidation_IssueDateGreaterThenDueDate
		{
			get
			{
                return ResourceManager.GetString("ReceiptValidation_IssueDateGreaterThenDueDate", _resourceCulture);
			}
		}

		public static string ReceiptValidation_IssueDateMandatory
		{
			get
			{
                return ResourceManager.GetString("ReceiptValidation_IssueDateMandatory", _resourceCulture);
			}
		}

		public static string ReceiptValidation_MaximumCashAllowed
		{
			get
			{
                return ResourceManager.GetString("ReceiptValidation_MaximumCashAllowed", _resourceCulture);
			}
		}

		public static string ReceiptValidation_MaximumCashValueReached
		{
			get
			{
                return ResourceManager.GetString("ReceiptValidation_MaximumCashValueReached", _resourceCulture);
			}
		}

		public static string ReceiptValidation_SelectInvoices
		{
			get
			{
                return ResourceManager.GetString("ReceiptValidation_SelectInvoices", _resourceCulture);
			}
		}

		public static string ReceiptValidation_ValueGreaterThan
		{
			get
			{
                return ResourceManager.GetString("ReceiptValidation_ValueGreaterThan", _resourceCulture);
			}
		}

		public static string ReceiptValidation_ValueReached
		{
			get
			{
                return ResourceManager.GetString("ReceiptValidation_ValueReached", _resourceCulture);
			}
		}

		public static string Receipt_AdvanceConfirmation
		{
			get
			{
                return ResourceManager.GetString("Receipt_AdvanceConfirmation", _resourceCulture);
			}
		}

		public static string Receipt_CashValue
		{
			get
			{
                return ResourceManager.GetString("Receipt_CashValue", _resourceCulture);
			}
		}

		public static string Receipt_ChooseSeriesActivate
		{
			get
			{
                return ResourceManager.GetString("Receipt_ChooseSeriesActivate", _resourceCulture);
			}
		}

		public static string Receipt_Confirmation
		{
			get
			{
                return ResourceManager.GetString("Receipt_Confirmation", _resourceCulture);
			}
		}

		public static string Receipt_DueDate
		{
			get
			{
                return ResourceManager.GetString("Receipt_DueDate", _resourceCulture);
			}
		}

		public static string Receipt_ForAllOwnersCustomers
		{
			get
			{
                return ResourceManager.GetString("Receipt_ForAllOwnersCustomers", _resourceCulture);
			}
		}

		public static string Receipt_IssueDate
		{
			get
			{
                return ResourceManager.GetString("Receipt_IssueDate", _resourceCulture);
			}
		}

		public static string Receipt_MandatoryPaymentMode
		{
			get
			{
                return ResourceManager.GetString("Receipt_MandatoryPaymentMode", _resourceCulture);
			}
		}

		public static string Receipt_MandatorySeries
		{
			get
			{
                return ResourceManager.GetString("Receipt_MandatorySeries", _resourceCulture);
			}
		}

		public static string Receipt_NewReceipt
		{
			get
			{
                return ResourceManager.GetString("Receipt_NewReceipt", _resourceCulture);
			}
		}

		public static string Receipt_NoSeriesAvailable
		{
			get
			{
                return ResourceManager.GetString("Receipt_NoSeriesAvailable", _resourceCulture);
			}
		}

		public static string Receipt_ReceiptDetails
		{
			get
			{
                return ResourceManager.GetString("Receipt_ReceiptDetails", _resourceCulture);
			}
		}

		public static string Receipt_SeriesMaxLengthExcedeed
		{
			get
			{
                return ResourceManager.GetString("Receipt_SeriesMaxLengthExcedeed", _resourceCulture);
			}
		}

		public static string Receipt_Type
		{
			get
			{
                return ResourceManager.GetString("Receipt_Type", _resourceCulture);
			}
		}

		public static string Receipt_UnconfirmedValue
		{
			get
			{
                return ResourceManager.GetString("Receipt_UnconfirmedValue", _resourceCulture);
			}
		}

		public static string Receipt_UnpaidValue
		{
			get
			{
                return ResourceManager.GetString("Receipt_UnpaidValue", _resourceCulture);
			}
		}

		public static string Receipt_ValueDifference
		{
			get
			{
                return ResourceManager.GetString("Receipt_ValueDifference", _resourceCulture);
			}
		}

		public static string Receipts_CombinedPrintTemplateValidation
		{
			get
			{
                return ResourceManager.GetString("Receipts_CombinedPrintTemplateValidation", _resourceCulture);
			}
		}

		public static string Receipts_ConfirmPrintReceipt
		{
			get
			{
                return ResourceManager.GetString("Receipts_ConfirmPrintReceipt", _resourceCulture);
			}
		}

		public static string Receipts_IssueDays
		{
			get
			{
                return ResourceManager.GetString("Receipts_IssueDays", _resourceCulture);
			}
		}

		public static string Receipts_NoPrintLayoutOnSeries
		{
			get
			{
                return ResourceManager.GetString("Receipts_NoPrintLayoutOnSeries", _resourceCulture);
			}
		}

		public static string Receipts_OverdueDays
		{
			get
			{
                return ResourceManager.GetString("Receipts_OverdueDays", _resourceCulture);
			}
		}

		public static string Receipts_PaidValue
		{
			get
			{
                return ResourceManager.GetString("Receipts_PaidValue", _resourceCulture);
			}
		}

		public static string ResourcesGeolocation_IsNotAllowed
		{
			get
			{
                return ResourceManager.GetString("ResourcesGeolocation_IsNotAllowed", _resourceCulture);
			}
		}

		public static string Sales_CannotFinalizeUnknownReturn
		{
			get
			{
                return ResourceManager.GetString("Sales_CannotFinalizeUnknownReturn", _resourceCulture);
			}
		}

		public static string Sales_CannotFinalizeUnknownSale
		{
			get
			{
                return ResourceManager.GetString("Sales_CannotFinalizeUnknownSale", _resourceCulture);
			}
		}

		public static string Sales_CannotModifyUnknownReturn
		{
			get
			{
                return ResourceManager.GetString("Sales_CannotModifyUnknownReturn", _resourceCulture);
			}
		}

		public static string Sales_CannotModifyUnknownSale
		{
			get
			{
                return ResourceManager.GetString("Sales_CannotModifyUnknownSale", _resourceCulture);
			}
		}

		public static string Sales_ConfirmCancelReturn
		{
			get
			{
                return ResourceManager.GetString("Sales_ConfirmCancelReturn", _resourceCulture);
			}
		}

		public static string Sales_ConfirmCancelSale
		{
			get
			{
                return ResourceManager.GetString("Sales_ConfirmCancelSale", _resourceCulture);
			}
		}

		public static string Sales_ConfirmDeleteReturn
		{
			get
			{
                return ResourceManager.GetString("Sales_ConfirmDeleteReturn", _resourceCulture);
			}
		}

		public static string Sales_ConfirmDeleteSale
		{
			get
			{
                return ResourceManager.GetString("Sales_ConfirmDeleteSale", _resourceCulture);
			}
		}

		public static string Sales_CreditRestrictionsCancelReturn
		{
			get
			{
                return ResourceManager.GetString("Sales_CreditRestrictionsCancelReturn", _resourceCulture);
			}
		}

		public static string Sales_CreditRestrictionsDeleteReturn
		{
			get
			{
                return ResourceManager.GetString("Sales_CreditRestrictionsDeleteReturn", _resourceCulture);
			}
		}

		public static string Sales_IncompleteReturn
		{
			get
			{
                return ResourceManager.GetString("Sales_IncompleteReturn", _resourceCulture);
			}
		}

		public static string Sales_UnconfirmedReturns
		{
			get
			{
                return ResourceManager.GetString("Sales_UnconfirmedReturns", _resourceCulture);
			}
		}

		public static string Sales_UnconfirmedReturnsWarning
		{
			get
			{
                return ResourceManager.GetString("Sales_UnconfirmedReturnsWarning", _resourceCulture);
			}
		}

		public static string Sales_UnconfirmedSales
		{
			get
			{
                return ResourceManager.GetString("Sales_UnconfirmedSales", _resourceCulture);
			}
		}

		public static string Sales_UnconfirmedSalesWarning
		{
			get
			{
                return ResourceManager.GetString("Sales_UnconfirmedSalesWarning", _resourceCulture);
			}
		}

		public static string Security_MandatoryChangePassword
		{
			get
			{
                return ResourceManager.GetString("Security_MandatoryChangePassword", _resourceCulture);
			}
		}

		public static string Settings_Bluetooth
		{
			get
			{
                return ResourceManager.GetString("Settings_Bluetooth", _resourceCulture);
			}
		}

		public static string Settings_BluetoothDescription
		{
			get
			{
                return ResourceManager.GetString("Settings_BluetoothDescription", _resourceCulture);
			}
		}

		public static string Settings_BluetoothIsOff
		{
			get
			{
                return ResourceManager.GetString("Settings_BluetoothIsOff", _resourceCulture);
			}
		}

		public static string Settings_BluetoothIsOn
		{
			get
			{
                return ResourceManager.GetString("Settings_BluetoothIsOn", _resourceCulture);
			}
		}

		public static string Settings_BluetoothSystemSettings
		{
			get
			{
                return ResourceManager.GetString("Settings_BluetoothSystemSettings", _resourceCulture);
			}
		}

		public static string Settings_ChooseBluetoothTitle
		{
			get
			{
                return ResourceManager.GetString("Settings_ChooseBluetoothTitle", _resourceCulture);
			}
		}

		public static string Settings_CustomersCategory
		{
			get
			{
                return ResourceManager.GetString("Settings_CustomersCategory", _resourceCulture);
			}
		}

		public static string Settings_HideProductsWithoutStock
		{
			get
			{
                return ResourceManager.GetString("Settings_HideProductsWithoutStock", _resourceCulture);
			}
		}

		public static string Settings_HideProductsWithoutStockDescription
		{
			get
			{
                return ResourceManager.GetString("Settings_HideProductsWithoutStockDescription", _resourceCulture);
			}
		}

		public static string Settings_MobilePrinter
		{
			get
			{
                return ResourceManager.GetString("Settings_MobilePrinter", _resourceCulture);
			}
		}

		public static string Settings_MobilePrinterDescription
		{
			get
			{
                return ResourceManager.GetString("Settings_MobilePrinterDescription", _resourceCulture);
			}
		}

		public static string Settings_NoPrinterSelected
		{
			get
			{
                return ResourceManager.GetString("Settings_NoPrinterSelected", _resourceCulture);
			}
		}

		public static string Settings_PrintCategory
		{
			get
			{
                return ResourceManager.GetString("Settings_PrintCategory", _resourceCulture);
			}
		}

		public static string Settings_PrintTestPage
		{
			get
			{
                return ResourceManager.GetString("Settings_PrintTestPage", _resourceCulture);
			}
		}

		public static string Settings_ProductsCategory
		{
			get
			{
                return ResourceManager.GetString("Settings_ProductsCategory", _resourceCulture);
			}
		}

		public static string Settings_QuestionPrintTestPage
		{
			get
			{
                return ResourceManager.GetString("Settings_QuestionPrintTestPage", _resourceCulture);
			}
		}

		public static string Settings_SearchCustomersByAddress
		{
			get
			{
                return ResourceManager.GetString("Settings_SearchCustomersByAddress", _resourceCulture);
			}
		}

		public static string Settings_SearchCustomersByAddressDescription
		{
			get
			{
                return ResourceManager.GetString("Settings_SearchCustomersByAddressDescription", _resourceCulture);
			}
		}

		public static string Settings_SyncProfileServerAddress
		{
			get
			{
                return ResourceManager.GetString("Settings_SyncProfileServerAddress", _resourceCulture);
			}
		}

		public static string Settings_SyncProfileServerAddressDescription
		{
			get
			{
                return ResourceManager.GetString("Settings_SyncProfileServerAddressDescription", _resourceCulture);
			}
		}

		public static string Settings_SyncProfileUser
		{
			get
			{
                return ResourceManager.GetString("Settings_SyncProfileUser", _resourceCulture);
			}
		}

		public static string Settings_SyncProfileUserDescription
		{
			get
			{
                return ResourceManager.GetString("Settings_SyncProfileUserDescription", _resourceCulture);
			}
		}

		public static string Settings_SynchronizationCategory
		{
			get
			{
                return ResourceManager.GetString("Settings_SynchronizationCategory", _resourceCulture);
			}
		}

		public static string Settings_Title
		{
			get
			{
                return ResourceManager.GetString("Settings_Title", _resourceCulture);
			}
		}

		public static string Settings_UseExitVisitConfirmation
		{
			get
			{
                return ResourceManager.GetString("Settings_UseExitVisitConfirmation", _resourceCulture);
			}
		}

		public static string Settings_UseExitVisitConfirmationDescription
		{
			get
			{
                return ResourceManager.GetString("Settings_UseExitVisitConfirmationDescription", _resourceCulture);
			}
		}

		public static string Settings_UseRFIDBarcodeScanner
		{
			get
			{
                return ResourceManager.GetString("Settings_UseRFIDBarcodeScanner", _resourceCulture);
			}
		}

		public static string Settings_UseRFIDBarcodeScannerDescription
		{
			get
			{
                return ResourceManager.GetString("Settings_UseRFIDBarcodeScannerDescription", _resourceCulture);
			}
		}

		public static string Settings_UseRecommendedProducts
		{
			get
			{
                return ResourceManager.GetString("Settings_UseRecommendedProducts", _resourceCulture);
			}
		}

		public static string Settings_UseRecommendedProductsDescription
		{
			get
			{
                return ResourceManager.GetString("Settings_UseRecommendedProductsDescription", _resourceCulture);
			}
		}

		public static string Settings_UseSyncOnline
		{
			get
			{
                return ResourceManager.GetString("Settings_UseSyncOnline", _resourceCulture);
			}
		}

		public static string Settings_UseSyncOnlineDescription
		{
			get
			{
                return ResourceManager.GetString("Settings_UseSyncOnlineDescription", _resourceCulture);
			}
		}

		public static string Signature_ContactSignature
		{
			get
			{
                return ResourceManager.GetString("Signature_ContactSignature", _resourceCulture);
			}
		}

		public static string Signature_EmployeeSignature
		{
			get
			{
                return ResourceManager.GetString("Signature_EmployeeSignature", _resourceCulture);
			}
		}

		public static string CommonTexts_Receipt
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Receipt", _resourceCulture);
			}
		}

		public static string ProductHistoryView_Title
		{
			get
			{
                return ResourceManager.GetString("ProductHistoryView_Title", _resourceCulture);
			}
		}

		public static string Product_DetailsShortName
		{
			get
			{
                return ResourceManager.GetString("Product_DetailsShortName", _resourceCulture);
			}
		}

		public static string Product_DetailsTitle
		{
			get
			{
                return ResourceManager.GetString("Product_DetailsTitle", _resourceCulture);
			}
		}

		public static string Activities_AgendaCaption
		{
			get
			{
                return ResourceManager.GetString("Activities_AgendaCaption", _resourceCulture);
			}
		}

		public static string Activities_CurrentAgenda
		{
			get
			{
                return ResourceManager.GetString("Activities_CurrentAgenda", _resourceCulture);
			}
		}

		public static string Activities_InvalidNextVisitDate
		{
			get
			{
                return ResourceManager.GetString("Activities_InvalidNextVisitDate", _resourceCulture);
			}
		}

		public static string Activities_MandatoryAnswer
		{
			get
			{
                return ResourceManager.GetString("Activities_MandatoryAnswer", _resourceCulture);
			}
		}

		public static string Activities_NewActivity
		{
			get
			{
                return ResourceManager.GetString("Activities_NewActivity", _resourceCulture);
			}
		}

		public static string Activities_NextVisitCaption
		{
			get
			{
                return ResourceManager.GetString("Activities_NextVisitCaption", _resourceCulture);
			}
		}

		public static string Activities_SelectActivityType
		{
			get
			{
                return ResourceManager.GetString("Activities_SelectActivityType", _resourceCulture);
			}
		}

		public static string AgendaCategory_Current
		{
			get
			{
                return ResourceManager.GetString("AgendaCategory_Current", _resourceCulture);
			}
		}

		public static string AgendaCategory_History
		{
			get
			{
                return ResourceManager.GetString("AgendaCategory_History", _resourceCulture);
			}
		}

		public static string CommonTexts_Duration
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Duration", _resourceCulture);
			}
		}

		public static string CommonTexts_EmployeePlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_EmployeePlural", _resourceCulture);
			}
		}

		public static string CommonTexts_Feedback
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Feedback", _resourceCulture);
			}
		}

		public static string CommonTexts_Percent
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Percent", _resourceCulture);
			}
		}

		public static string CommonTexts_Request
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_Request", _resourceCulture);
			}
		}

		public static string CommonTexts_RequestPlural
		{
			get
			{
                return ResourceManager.GetString("CommonTexts_RequestPlural", _resourceCulture);
			}
		}

		public static string Printing_ICSerial
		{
			get
			{
                return ResourceManager.GetString("Printing_ICSerial", _resourceCulture);
			}
		}

		public static string Printing_PersonalCode
		{
			get
			{
                return ResourceManager.GetString("Printing_PersonalCode", _resourceCulture);
			}
		}

		public static string Printing_PrintLayout
		{
			get
			{
                return ResourceManager.GetString("Printing_PrintLayout", _resourceCulture);
			}
		}

		public static string Printing_PrintTemplate
		{
			get
			{
                return ResourceManager.GetString("Printing_PrintTemplate", _resourceCulture);
			}
		}

		public static string Printing_Printing
		{
			get
			{
                return ResourceManager.GetString("Printing_Printing", _resourceCulture);
			}
		}

		public static string Printing_RegistrationNo
		{
			get
			{
                return ResourceManager.GetString("Printing_RegistrationNo", _resourceCulture);
			}
		}

		public static string Printing_Shipping
		{
			get
			{
                return ResourceManager.GetString("Printing_Shipping", _resourceCulture);
			}
		}

		public static string Printing_Vehicle
		{
			get
			{
                return ResourceManager.GetString("Printing_Vehicle", _resourceCulture);
			}
		}

		public static string Receipts_CancelConfirmation
		{
			get
			{
                return ResourceManager.GetString("Receipts_CancelConfirmation", _resourceCulture);
			}
		}

		public static string Receipts_CannotPrintDocumentType
		{
			get
			{
                return ResourceManager.GetString("Receipts_CannotPrintDocumentType", _resourceCulture);
			}
		}

		public static string Receipts_ConfirmReprintReceipt
		{
			get
			{
                return ResourceManager.GetString("Receipts_ConfirmReprintReceipt", _resourceCulture);
			}
		}

		public static string Receipts_CreditRestrictionsViolated
		{
			get
			{
                return ResourceManager.GetString("Receipts_CreditRestrictionsViolated", _resourceCulture);
			}
		}

		public static string Receipts_EmptySelectionWarning
		{
			get
			{
                return ResourceManager.GetString("Receipts_EmptySelectionWarning", _resourceCulture);
			}
		}

		public static string Receipts_ExcludeInvalidated
		{
			get
			{
                return ResourceManager.GetString("Receipts_ExcludeInvalidated", _resourceCulture);
			}
		}

		public static string Receipts_NoPermissionForCancelPrintedReceipts
		{
			get
			{
                return ResourceManager.GetString("Receipts_NoPermissionForCancelPrintedReceipts", _resourceCulture);
			}
		}
	}
}
