/*
 * Declares credit checks for customers: sums for unpaid invoices, orders, receipts and sales, an
 * available-credit figure and a restriction for a credit value. It also declares an operation gate
 * returning an OperationValidationResult and revocation checks for receipts and sales.
 */
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Orders;
using Fenrovo.Taltedex.Business.Model.Receipts;
using Fenrovo.Taltedex.Business.Model.Sales;

namespace Fenrovo.Taltedex.Business.Services
{
	public interface ICreditControllerService
	{
		#region Methods

		#region Credit computation

		CreditRestriction GetCreditRestriction(decimal creditValue);

		decimal GetUnpaidInvoicesValue(ICreditInfo creditInfo);

		decimal GetUnpaidInvoicesValueOnAllCashCollectors(int ownerID);

		/// <summary>
		/// customerID is nullable here and in the sales and available-credit sums, while the
		/// receipts and unpaid-invoice sums take only the ICreditInfo.
		/// </summary>
		decimal GetOrdersValue(ICreditInfo creditInfo, int? customerID);

		decimal GetReceiptsValue(ICreditInfo creditInfo);

		decimal GetSalesValue(ICreditInfo creditInfo, int? customerID);

		decimal GetAvailableCredit(ICreditInfo creditInfo, int? customerID);

		OperationValidationResult CanPerformOperation(Operation operation, OperationTypes operationTypes, int customerID, decimal valueThatAffectsCredit, PaymentTypes paymentTypes, bool allowInFullLockMode, Derogation derogation = null);

		bool CanRevoke(Receipt receipt, int customerID);

		bool CanRevoke(Sale sale);

		void UpdateCustomerCreditUnpaidValues(int customerID);

		#endregion

		#endregion
	}
}
