/*
 * Declares yes-or-no permission checks for application actions and settings, each returning a
 * bool. All take no arguments except the three discount checks, which take an Operation, and the
 * presentation check, which takes a NavigationContext. Several checks come as families over one
 * area, such as discounts per document kind, unplanned-visit day ranges and setting availability
 * versus modifiability.
 */
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Business.Services
{
	/// <summary>
	/// Controlls access to specified application actions or parts of actions.
	/// </summary>
	public interface IAuthorizationService
	{
		#region Methods

		bool IsCashRegisterAvailable();

		bool CanCloseWorkingDay();

		bool CanViewCustomerDetails();

		bool CanCreateCustomerDetails();

		bool CanUpdateCustomerDetails();

		bool CanUpdateCustomerEmptyGpsInfo();

		bool CanUpdateCustomerGpsInfo();

		bool CanManageCustomers();

		bool CanDeliverGoods();

		/// <summary>
		/// Settings come in pairs: availability and modifiability are declared as separate checks,
		/// so each is queried on its own.
		/// </summary>
		bool IsHideProductsWithoutStockSettingAvailable();

		bool IsHideProductsWithoutStockSettingModifiable();

		bool CanViewMessages();

		bool CanSendMessages();

		bool CanSyncMessages();

		/// <summary>
		/// Reveal, Group and RevealAndGroup are declared separately for orders, returns and sales,
		/// and again further down as overloads that take an Operation.
		/// </summary>
		bool CanRevealDiscountsOnOrder();

		bool CanGroupDiscountsOnOrder();

		bool CanRevealAndGroupDiscountsOnOrder();

		bool CanTakeOrders();

		bool CanTakeRetailOrders();

		bool CanDerogateOrders();

		bool CanChangePaymentTerm();

		bool CanChangePrice();

		bool CanChangePriceAndShowMinPrice();

		bool CanViewProducts();

		bool IsRecommendedProductsSettingAvailable();

		bool IsRecommendedProductsSettingModifiable();

		bool CanFillQuestionnaires();

		bool CanRevealDiscountsOnReturn();

		bool CanGroupDiscountsOnReturn();

		bool CanRevealAndGroupDiscountsOnReturn();

		bool CanMakeReceipts();

		bool CanMakeAdvanceReceipts();

		bool CanViewDaySummaryReports();

		bool CanMakeReturns();

		bool CanMakeReturnsAndUpdatePrice();

		bool CanMakeSales();

		bool CanRevealDiscountsOnSale();

		bool CanGroupDiscountsOnSale();

		bool CanRevealAndGroupDiscountsOnSale();

		bool CanChoosePlannedCustomerForVisit();

		bool CanChooseAnyCustomerForVisit();

		bool CanMakeStockAdjustment();

		bool CanMakeStockTransfer();

		bool CanMakeStockRequests();

		bool CanFillSurveys();

		bool IsSyncOnLineSettingAvailable();

		bool IsSyncOnLineSettingModifiable();

		bool IsExitVisitConfirmationSettingAvailable();

		bool IsExitVisitConfirmationSettingModifiable();

		bool CanMakeUnplannedVisits();

		/// <summary>
		/// OnlyBackward, OnlyForward and AnyDay are declared apart from CanMakeUnplannedVisits, so
		/// a caller can query each day range on its own.
		/// </summary>
		bool CanMakeUnplannedVisitsOnlyBackward();

		bool CanMakeUnplannedVisitsOnlyForward();

		bool CanMakeUnplannedVisitsAnyDay();

		bool CanPrintReceipts();

		bool CanReprintReceipts();

		bool CanCancelPrintedReceipts();

		bool CanTakeVisitPictures();

		bool CanTakeQuestionnairePictures();

		bool CanTakeIRPictures();

		bool CanSyncPictures();

		bool CanViewUnpaidInvoices();

		bool CanViewDocumentSeries();

		bool CanRevealDiscounts(Operation operation);

		bool CanGroupDiscounts(Operation operation);

		bool CanRevealAndGroupDiscounts(Operation operation);

		bool CanMakeControl();

		bool CanShowPresentations(NavigationContext context);

		bool CanMakeAssetInventory();

		bool CanManageFridges();

		#endregion
	}
}
