/*
 * Fronts document operations by exposing the managers for orders, sales, documents, products,
 * prices, stock, receipts, questionnaires, surveys and pictures, alongside the configuration and
 * credit services. It declares checks and actions over visits, orders, sales, receipts and
 * printing. Derogation status and history lookups, sale-document queries, print-template checks,
 * PDF generation and depot-stock updates return Tasks.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Orders;
using Fenrovo.Taltedex.Business.Model.Sales;

namespace Fenrovo.Taltedex.Business.Services
{
	/// <summary>
	/// Offers services to preform different operations over business documents.
	/// </summary>
	public interface IOperationService
	{
		#region Properties

		IOrderManager OrderManager { get; }

		ISaleManager SaleManager { get; }

		IDocumentManager DocumentManager { get; }

		IProductManager ProductManager { get; }

		IPriceManager PriceManager { get; }

		IStockManager StockManager { get; }

		IReceiptManager ReceiptManager { get; }

		IQuestionnaireManager QuestionnaireManager { get; }

		ISurveyManager SurveyManager { get; }

		IPictureManager PictureManager { get; }

		IConfigurationService ConfigurationService { get; }
		ICreditControllerService CreditControllerService { get; }

		#endregion

		#region Methods

		ValidationResult CheckMerchandisingOperations(Visit visit, MerchandisingOperations operations, MerchandisingImportance importance);

		ValidationResult ValidateMerchandisingOperations(Visit visit);

		ReasonTypes FindReasonTypes(int visitID);

		#region Orders

		bool UseOnlyRecommendedProducts { get; }

		bool UseProductsBarcodes { get; }

		bool UseCurrencyPrices { get; }

		bool UseDistributors { get; }

		bool CanGatherStock{ get; }

		bool CanDerogateOrder(Customer customer);

		Task<Derogation> CheckDerogationStatusAsync(Derogation derogation);

		/// <summary>
		/// Unlike the credit service's overload, which is keyed by customer ID, this one takes
		/// visitID, a nullable uHeaderID and the Customer object, and has no payment-type,
		/// lock-mode or derogation parameters.
		/// </summary>
		OperationValidationResult CanPerformOperation(Operation operation, OperationTypes operationTypes, int visitID, int? uHeaderID, Customer customer, decimal valueThatAffectsCredit);

		Task<Derogation> GetLastDerogationAsync(int customerID, int visitID);

		Task<bool> PendingDerogationsAllowed(int customerID, int visitID);

		#endregion

		#region Sales

		/// <summary>
		/// Unfinished orders and sales are both removed by uHeaderID alone, while CancelSale takes
		/// the full Sale object.
		/// </summary>
		void DeleteUnfinishedOrder(int uHeaderID);

		void DeleteUnfinishedSale(int uHeaderID);

		void CancelSale(Sale sale);

		bool CanRevokeSale(Sale sale);

		#endregion

		#region Receipts

		void ExportTracedReceipts();

		#endregion

		Task<List<SaleDocument>> GetSaleDocumentsAsync(SaleDocumentType type, int? employeeID, int? customerID, int? orderID);

		Task<bool> CheckForPrintTemplates(string documentType, string documentAltType);

		/// <summary>
		/// Takes a Newtonsoft JObject as the print payload and a target file path, and reports the
		/// outcome as a bool.
		/// </summary>
		Task<bool> GeneratePdfDocumentAsync(JObject printObject, string filePath);

		Task<int> UpdateDepotStocks(int employeeID);

		#endregion
	}
}
