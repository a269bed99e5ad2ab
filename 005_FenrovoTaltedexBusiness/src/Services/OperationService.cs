/*
 * Gates the operations of a customer visit and connects them to the server. It checks whether
 * merchandising questionnaires and surveys are complete and which no-order or no-sale reasons
 * apply. It also decides whether an order, sale or return may go ahead and with which payment
 * types. It manages order derogations, refreshing pending ones through an online call, and
 * forwards delete and cancel requests to the managers together with licensing flags. The web calls
 * fetch sale documents, check print templates, generate PDFs and download depot stocks. Those
 * stocks are merged into the local _Prices table through an attached in-memory database, on a
 * thread-pool thread started by UpdateDepotStocks.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Licensing;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.Utils.Extensions;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Expressions;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Orders;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Sales;
using Fenrovo.Taltedex.Business.Model.Surveys;
using Fenrovo.Taltedex.Business.Properties;
using Fenrovo.Taltedex.Business.Services;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text;

namespace Fenrovo.Taltedex.Business.Services
{
    /// <summary>
    /// Holds no state of its own beyond the injected managers and services. Authorization,
    /// licensing and application settings are read again on every call, so a changed setting takes
    /// effect on the next call without rebuilding the service.
    /// </summary>
    class OperationService : IOperationService
    {
        /// <summary>
        /// Shared by all instances and written to only by the catch blocks around the export and
        /// web-service calls.
        /// </summary>
        static readonly ILog Log = LogManager.GetLogger(typeof(OperationService));

        /// <summary>
        /// Dependencies are stored without null checks, so a missing manager fails only when a
        /// member that uses it is called.
        /// </summary>
        public OperationService(IOrderManager orderManager, ISaleManager saleManager, IDocumentManager documentManager, IProductManager productManager, IPriceManager priceManager, IStockManager stockManager, IReceiptManager receiptManager,
            IQuestionnaireManager questionnaireManager, ISurveyManager surveyManager, IPictureManager pictureManager,
            ICreditControllerService creditControllerService, IConfigurationService configurationService)
        {
            OrderManager = orderManager;
            SaleManager = saleManager;
            DocumentManager = documentManager;
            ProductManager = productManager;
            PriceManager = priceManager;
            StockManager = stockManager;
            ReceiptManager = receiptManager;
            QuestionnaireManager = questionnaireManager;
            SurveyManager = surveyManager;
            PictureManager = pictureManager;
            CreditControllerService = creditControllerService;
            ConfigurationService = configurationService;
        }

        public IOrderManager OrderManager { get; }
        public ISaleManager SaleManager { get; }
        public IDocumentManager DocumentManager { get; }
        public IProductManager ProductManager { get; }
        public IPriceManager PriceManager { get; }
        public IStockManager StockManager { get; }
        public IReceiptManager ReceiptManager { get; }
        public IQuestionnaireManager QuestionnaireManager { get; }
        public ISurveyManager SurveyManager { get; }
        public IPictureManager PictureManager { get; }
        public ICreditControllerService CreditControllerService { get; }
        public IConfigurationService ConfigurationService { get; }

        /// <summary>
        /// Checks only the kinds of work whose bits are set in operations, and only for the single
        /// given importance. The result starts valid, and the survey check runs only if the
        /// questionnaire check left it valid. The message key is built from the enum name, so
        /// importance Visit looks up Operations_FillSurveys_Visit or
        /// Operations_FillQuestionnaires_Visit.
        /// </summary>
        public ValidationResult CheckMerchandisingOperations(Visit visit, MerchandisingOperations operations, MerchandisingImportance importance)
        {
            ValidationResult vr = new ValidationResult(true);
            // All three must hold: the Questionnaires bit is set, the user may fill
            // questionnaires, and at least one questionnaire for this customer and visit is still
            // uncompleted.
            if((operations & MerchandisingOperations.Questionnaires) == MerchandisingOperations.Questionnaires && 
               ConfigurationService.Authorization.CanFillQuestionnaires() &&
               this.QuestionnaireManager.GetUncompletedQuestionnairesCount(visit.CustomerID, visit.ID, new MerchandisingImportance[]{ importance}) > 0)
            {
                vr.IsValid = false;
                vr.Message = Resources.ResourceManager.GetString( string.Format("Operations_FillQuestionnaires_{0}", importance) );
            }

            if (vr.IsValid && (operations & MerchandisingOperations.Surveys) == MerchandisingOperations.Surveys && ConfigurationService.Authorization.CanFillSurveys())
            {
                // This count is taken only by importance; no visit or customer is passed here,
                // unlike the questionnaire count above.
                if (this.SurveyManager.GetVisitUncompletedSurveyQuestions(new MerchandisingImportance[] { importance }) > 0)
                {
                    vr.IsValid = false;
                    vr.Message = Resources.ResourceManager.GetString(string.Format("Operations_FillSurveys_{0}", importance));
                }
 
				// The per-survey loop still runs after the count above has failed; it can only set
				// the same invalid result and message again.
				List<CustomerSurveyInfo> surveyList = CustomerSurveyInfo.GetList(CustomerSurveyInfo.PropertyEquals("Importance", importance));
				foreach (CustomerSurveyInfo customerSurvey in surveyList)
				{
					// Bit 0x8 is cleared from the available operations, and the remaining bits are
					// the operations that must be done. For example, available 0xB gives mask 0x3.
					// If VerifyVisitCompletedSurvey returns 0x1, the masks differ and the result
					// becomes invalid.
					SurveyOperations operationsMask = (SurveyOperations)((~0x8) & (int)customerSurvey.GetAvailableOperations());
					SurveyOperations mandatoryOperations = SurveyOperations.None;

					// A survey whose only available bit is 0x8, or which has none, is never
					// verified.
					if (operationsMask != SurveyOperations.None)
					{
						mandatoryOperations = this.SurveyManager.VerifyVisitCompletedSurvey(customerSurvey);
						// The test is exact equality, so completed bits beyond the mask also count
						// as a mismatch, not only missing ones.
						if (operationsMask != mandatoryOperations)
						{
							vr.IsValid = false;
							vr.Message = Resources.ResourceManager.GetString(string.Format("Operations_FillSurveys_{0}", importance));
						}
					}

				}
            }

            return vr;
        }

        /// <summary>
        /// Same two-stage check as CheckMerchandisingOperations, but with no operations mask: both
        /// kinds are always considered, for Prioritary and Visit importance together, and the fixed
        /// Mandatory messages are used.
        /// </summary>
        public ValidationResult ValidateMerchandisingOperations(Visit visit)
        {
            ValidationResult vr = new ValidationResult(true);

            if (ConfigurationService.Authorization.CanFillQuestionnaires() &&
               this.QuestionnaireManager.GetUncompletedQuestionnairesCount(visit.CustomerID, visit.ID, new MerchandisingImportance[] { MerchandisingImportance.Prioritary, MerchandisingImportance.Visit }) > 0)
            {
                vr.IsValid = false;
                vr.Message = Resources.Operations_FillQuestionnaires_Mandatory;
            }

            if (vr.IsValid && ConfigurationService.Authorization.CanFillSurveys())
            {
                MerchandisingImportance[] importance = new MerchandisingImportance[] { MerchandisingImportance.Prioritary, MerchandisingImportance.Visit };
                if (this.SurveyManager.GetVisitUncompletedSurveyQuestions(importance) > 0)
                {
                    vr.IsValid = false;
                    vr.Message = Resources.Operations_FillSurveys_Mandatory;
                }

                // The importance filter is given as the integer values of the enum members, not
                // the enum values themselves.
                var surveyList = CustomerSurveyInfo.GetList(CustomerSurveyInfo.PropertyIn("Importance", importance.Cast<int>().ToList()));
                foreach (CustomerSurveyInfo customerSurvey in surveyList)
                {
                    SurveyOperations operationsMask = (SurveyOperations)((~0x8) & (int)customerSurvey.GetAvailableOperations());
                    SurveyOperations mandatoryOperations = SurveyOperations.None;

                    if (operationsMask != SurveyOperations.None)
                    {
                        mandatoryOperations = this.SurveyManager.VerifyVisitCompletedSurvey(customerSurvey);
                        if (operationsMask != mandatoryOperations)
                        {
                            vr.IsValid = false;
                            vr.Message = Resources.Operations_FillSurveys_Mandatory;
                        }
                    }
                }
            }

            return vr;
        }

        /// <summary>
        /// Returns the reason flags for operations the visit still lacks; if no reason is active at
        /// all, the result is None. A flag is added only when the user has the permission and both
        /// the saved count and the unfinished-document count are zero. For example, no saved orders
        /// but one unfinished order document gives count 1, so Order is not added.
        /// </summary>
        public ReasonTypes FindReasonTypes(int visitID)
        {
            ReasonTypes visitReason = ReasonTypes.None;

            if (ReasonInfo.IsAnyActive())
            {
                if (ConfigurationService.Authorization.CanTakeOrders())
                {
                    // The unfinished-document count is queried only when no saved order exists,
                    // because either one alone is enough to suppress the flag.
                    int count = this.OrderManager.GetOrdersCount(visitID);
                    if (count == 0)
                        count = this.DocumentManager.GetUnfinishedDocumentsCount(Operation.Order, OperationTypes.All, visitID);

                    if (count == 0)
                        visitReason |= ReasonTypes.Order;
                }

                if (ConfigurationService.Authorization.CanMakeSales())
                {
                    int count = this.SaleManager.GetSalesCount(visitID, false);
                    if (count == 0)
                        count = this.DocumentManager.GetUnfinishedDocumentsCount(Operation.Sale, OperationTypes.All, visitID);

                    if (count == 0)
                        visitReason |= ReasonTypes.Sale;
                }
            }

            return visitReason;
        }

        /// <summary>
        /// True only when the recommended-products setting exists but the user may not change it,
        /// and the local setting is on; a modifiable setting always yields false here.
        /// </summary>
        public bool UseOnlyRecommendedProducts
        {
            get
            {
                return this.ConfigurationService.Authorization.IsRecommendedProductsSettingAvailable() &&
                      !this.ConfigurationService.Authorization.IsRecommendedProductsSettingModifiable() &&
                       LocalSettings.Instance.UseRecommendedProducts;
            }
        }

        public bool UseProductsBarcodes
        {
            get
            {
                // The && evaluates the application setting first, so barcode availability is
                // queried only when the setting is on.
                return ApplicationContext.Current.GetSetting<bool>("UseProductBarcodes", false) && this.ProductManager.VerifyBarcodesAvailability();
            }
        }

        public bool UseCurrencyPrices
        {
            get
            {
                return ConfigurationService.Licensing.IsFeatureLicensed(SalesModule.CurrencyPricesFeature) &&
                       ApplicationContext.Current.GetSetting<bool>("UseCurrencyPrices", false);
            }
        }

        public bool UseDistributors
        {
            get
            {
                return this.ConfigurationService.Licensing.IsFeatureLicensed(PreSalesModule.DistributionFeature);
            }
        }

        public bool CanGatherStock
        {
            get
            {
                // Requires both the survey permission and a StockCheckInOperation mode other than
                // None.
                return ConfigurationService.Authorization.CanFillSurveys() && ApplicationContext.Current.GetSetting<StockCheckMode>("StockCheckInOperation", false) != StockCheckMode.None;
            }
        }

        /// <summary>
        /// The user needs the derogation permission. DerogationCustomerExpressionID then decides:
        /// -1 allows every customer, 0 allows none, and any other value is the ID of a customer
        /// expression that must contain this customer.
        /// </summary>
        public bool CanDerogateOrder(Customer customer)
        {
            if (!ConfigurationService.Authorization.CanDerogateOrders())
				 return false;

            int expressionID = ApplicationContext.Current.GetSetting<int>("DerogationCustomerExpressionID", false);
            if (expressionID == -1)
                return true;
            if (expressionID == 0)
                return false;

            ExpressionInfo expressionInfo = ExpressionInfo.GetByID(expressionID, ExpressionType.Customers);
            return expressionInfo.ContainsElement(customer.ID);
        }

        /// <summary>
        /// Only pending derogations are checked; other statuses come back unchanged. If a "d" data
        /// file name is available, that file is uploaded and the derogation is returned as it was,
        /// with no online status query. Otherwise the server is asked with a 5-second timeout.
        /// There is no try/catch here, so failures of the web call reach the caller.
        /// </summary>
        public async Task<Derogation> CheckDerogationStatusAsync(Derogation derogation)
        {
            if (derogation.DerogationStatus != DerogationStatus.Pending)
                return derogation;

            string createdDataFile = ApplicationContext.Current.GetDataFileName("d", false);
            if(!string.IsNullOrEmpty(createdDataFile))
            {
                TaltedexWebService.Instance.UploadDataFile(createdDataFile, true);
            }
            else
            {
                // online check
                
                Dictionary<string, object> parameters = new Dictionary<string, object>()
                {
                    { "customerId", derogation.CustomerID },
                    { "employeeId", ApplicationContext.Current.CurrentEmployeeInfo.ID },
                    { "requestDate", JsonHelper.SerializeUTCDateTime(derogation.RequestDate) }
                };				

                // The request identifies the derogation by customer, current employee and request
                // date (serialized as UTC), not by its local ID.
                string jsonResults = await TaltedexWebService.Instance.ExecuteGetMethodAsync("operation/order/derogation", parameters).TimeoutAfter( TimeSpan.FromSeconds(5) );
                if (!string.IsNullOrEmpty(jsonResults))
                {
                    Derogation result = JsonConvert.DeserializeObject<Derogation>(jsonResults);
                    // A reply that is null or still pending leaves the local record untouched and
                    // returns the input object.
                    if (result != null && result.DerogationStatus != DerogationStatus.Pending)
                    {
                        // The status and feedback go on a deep copy, and the object returned by
                        // Save replaces the local reference; the caller's original instance keeps
                        // its old values.
                        Derogation newD = derogation.DeepClone();
                        newD.DerogationStatus = result.DerogationStatus;
                        newD.Feedback = result.Feedback;
                        derogation = Derogation.Save(newD);
                    }
                }
            }

            return derogation;
        }

        /// <summary>
        /// Returns the visit's last derogation after refreshing a pending status. It returns null
        /// when there is none, or when an accepted or still-pending derogation is already linked to
        /// an order, so it cannot be used twice. Rejected or other statuses are returned as they
        /// are.
        /// </summary>
        public async Task<Derogation> GetLastDerogationAsync(int customerID, int visitID)
        {
            Derogation derogation = Derogation.GetLast(customerID, visitID);
            if(derogation != null)
            {
                if(derogation.DerogationStatus == DerogationStatus.Pending)
                {
                    derogation = await this.CheckDerogationStatusAsync(derogation);
                }

                if(derogation.DerogationStatus == DerogationStatus.Accepted || derogation.DerogationStatus == DerogationStatus.Pending)
                {
                    if (this.OrderManager.HasDerogatedOrder(derogation.ID))
                        derogation = null;
                }
            }
            return derogation;
        }

        /// <summary>
        /// Each pending derogation of the visit is re-checked one after another, each awaited in
        /// turn. Every one no longer pending is subtracted from the count. For example, three
        /// pending with one resolved leaves 2; with MaxDerogations 2 the method returns false, with
        /// 3 it returns true.
        /// </summary>
        public async Task<bool> PendingDerogationsAllowed(int customerID, int visitID)
        {
            List<Derogation> derogations = Derogation.GetVisitDerogations(customerID, visitID).Where( d=> d.DerogationStatus == DerogationStatus.Pending).ToList();
            int pendingCount = derogations?.Count ?? 0;  

            foreach(Derogation d in derogations)
            {
                Derogation result = await this.CheckDerogationStatusAsync(d);
                if (result.DerogationStatus != DerogationStatus.Pending)
                {
                    pendingCount--;
                }
            }

            // Because pendingCount cannot go below zero, a MaxDerogations value of 0 makes the
            // result false for every visit.
            int maxPending = ApplicationContext.Current.GetSetting<int>("MaxDerogations", false);
            return (pendingCount < maxPending);
        }


        /// <summary>
        /// Runs in a fixed order. It starts from the customer's block exceptions, drops the
        /// price-range exception where it does not apply, and rejects returns that cannot restore
        /// stock. It then sets the default payment types, prepares a derogation for orders, and
        /// lets the credit controller narrow the types when licensed. Last, it adds the
        /// term-related payment options.
        /// </summary>
        public OperationValidationResult CanPerformOperation(Operation operation, OperationTypes operationTypes, int visitID, int? uHeaderID, Customer customer, decimal valueThatAffectsCredit)
        {

            OperationValidationResult result = new OperationValidationResult()
            {
                ExceptionsMask = customer.GetIsBlockedExceptions()
            };

            // && binds tighter than ||, so this reads as (order that is not Main with
            // ExplicitRetailOrder on) or (any return).
            if (operation == Operation.Order && (operationTypes & OperationTypes.Main) != OperationTypes.Main && ApplicationContext.Current.GetSetting<bool>("ExplicitRetailOrder", false) || (operation == Operation.Return) )
            {
                result.ExceptionsMask &= ~OperationExceptionsMask.OutOfRangePrice;
            }

            // This early exit leaves PaymentTypes, CreditValue and Derogation at their defaults.
            if (operation == Operation.Return && uHeaderID.HasValue && !this.StockManager.CanRestoreEmployeeProductsStock(uHeaderID.Value))
            {
                result.Message = Resources.Operations_CannotRestoreReturn;
                result.IsValid = false;
                return result;
            }

            // DownPayment and Term are always offered to start with; Advance is added only when
            // DiscountsOnAdvancePayment is on.
            PaymentTypes availablePaymentTypes = PaymentTypes.DownPayment | PaymentTypes.Term;
            if (ApplicationContext.Current.GetSetting<bool>("DiscountsOnAdvancePayment", false)) 
                availablePaymentTypes |= PaymentTypes.Advance;
            
            // A derogation object is prepared only for orders the customer may derogate; it
            // travels to the credit controller and back to the caller on result.Derogation.
            Derogation derogation = (operation== Operation.Order && CanDerogateOrder(customer)) ? Derogation.CreateNew(customer, visitID) : null;
            // The exceptions are set before the credit controller call so the controller sees the
            // customer's block state. They are set again below once the controller's exceptions
            // have been merged in.
            derogation?.SetExceptions(DerogationType.CreditController, result.ExceptionsMask);

            if (this.ConfigurationService.Licensing.IsFeatureLicensed(SalesModule.CreditControllerFeature))
            {
                // An order in OrderInFullLockMode counts as having a derogation even when no
                // derogation object exists, and in that case null is passed as the object.
                bool hasDerogation = (derogation != null) ||
                                      (operation == Operation.Order && ApplicationContext.Current.GetSetting<bool>("OrderInFullLockMode", false));

                OperationValidationResult opResult = this.CreditControllerService.CanPerformOperation(operation, operationTypes, customer.ID, valueThatAffectsCredit, availablePaymentTypes, hasDerogation, derogation);

                result.IsValid = opResult.IsValid;
                result.Message = opResult.Message;
                // The masks are OR-merged, so the customer's own block exceptions are kept
                // alongside those added by the controller.
                result.ExceptionsMask |= opResult.ExceptionsMask;
                result.CreditValue = opResult.CreditValue;

                // On refusal the controller's payment types are returned as they are. The
                // derogation is not attached to the result on this path.
                if (!opResult.IsValid)
                {
                    result.PaymentTypes = opResult.PaymentTypes;
                    return result;
                }
                 
                // On success the controller's payment types replace the defaults, so it can remove
                // Term and thereby skip the term options below.
                availablePaymentTypes = opResult.PaymentTypes;
            }

            // ExplicitTerm and PreferredDay are offered only while Term is still among the
            // available types.
            if( (availablePaymentTypes & PaymentTypes.Term) == PaymentTypes.Term )
            {
                if (this.ConfigurationService.Authorization.CanChangePaymentTerm())
                {
                     availablePaymentTypes |= PaymentTypes.ExplicitTerm; // a payment term could be specified
                     if( derogation != null )
                     {
                        // The explicit term is withdrawn again when the customer has no payment
                        // term (null or 0), PaymentTermDerogation is on and derogations are
                        // requested Before the order.
                        if( customer.PaymentTerm.GetValueOrDefault(0) == 0 && 
                            ApplicationContext.Current.GetSetting<bool>("PaymentTermDerogation", false) && 
                             ApplicationContext.Current.GetSetting<OrderDerogationMode>("OrderDerogation", false) == OrderDerogationMode.Before ) 
                        {
                            availablePaymentTypes &= ~PaymentTypes.ExplicitTerm; // payment term cannot be specified
                        }
                     }
                }
                 
                // A non-zero PaymentDay on the customer enables the preferred-day option, whether
                // or not the user may change the term.
                if (customer.PaymentDay != 0)
                    availablePaymentTypes |= PaymentTypes.PreferredDay;
            }
            
            result.PaymentTypes = availablePaymentTypes;

            // The final mask, including the credit controller's exceptions, overwrites the one set
            // before the controller call.
            derogation?.SetExceptions(DerogationType.CreditController, result.ExceptionsMask);
            result.Derogation = derogation;
                
            return result;
        }

        public void DeleteUnfinishedOrder(int uHeaderID)
        {
            // The two licensing flags tell the manager whether credit-controller and target data
            // are involved; the same pair is passed by the sale delete and cancel below.
            this.OrderManager.DeleteUnfinishedOrder(uHeaderID,
                 this.ConfigurationService.Licensing.IsFeatureLicensed(SalesModule.CreditControllerFeature),
                 this.ConfigurationService.Licensing.IsFeatureLicensed(SalesModule.TargetsFeature));
        }

        public void DeleteUnfinishedSale(int uHeaderID)
        {
            this.SaleManager.DeleteUnfinishedSale(uHeaderID, 
                this.ConfigurationService.Licensing.IsFeatureLicensed(SalesModule.CreditControllerFeature),
                this.ConfigurationService.Licensing.IsFeatureLicensed(SalesModule.TargetsFeature));
        }

        public void CancelSale(Sale sale)
        {
            this.SaleManager.CancelSale(sale,
                   this.ConfigurationService.Licensing.IsFeatureLicensed(SalesModule.CreditControllerFeature),
                   this.ConfigurationService.Licensing.IsFeatureLicensed(SalesModule.TargetsFeature));
        }

        public bool CanRevokeSale(Sale sale)
        {
			// Returns false without asking the credit controller when that feature is not
			// licensed.
			return this.ConfigurationService.Licensing.IsFeatureLicensed(SalesModule.CreditControllerFeature) && this.CreditControllerService.CanRevoke(sale);
        }

        /// <summary>
        /// Uploads the "r" data file when one is available. Any error is logged and swallowed, so
        /// callers never see a failure.
        /// </summary>
        public void ExportTracedReceipts()
        {
            try
            {
                string createdDataFile = ApplicationContext.Current.GetDataFileName("r", false);
                if (!string.IsNullOrEmpty(createdDataFile))
                    TaltedexWebService.Instance.UploadDataFile(createdDataFile, true);
            }
            catch (Exception ex) 
            {
                Log.Error(ex, "An error occured while trying to export receipt");
            }
        }

        /// <summary>
        /// IDs left null are not sent at all, and the type is sent as its byte value. The result is
        /// null when the server answers empty, when the call fails or when the 15-second timeout is
        /// hit. A JSON empty array gives an empty list instead.
        /// </summary>
        public async Task<List<SaleDocument>> GetSaleDocumentsAsync(SaleDocumentType type, int? employeeID, int? customerID, int? orderID)
        {
            try
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("type", (byte)type);
                if (employeeID != null)
                    parameters.Add("employeeId", employeeID);
                if (customerID != null)
                    parameters.Add("customerId", customerID);
                if (orderID != null)
                    parameters.Add("orderId", orderID);

                string jsonResults = await TaltedexWebService.Instance.ExecuteGetMethodAsync("sale/saledocuments", parameters).TimeoutAfter( TimeSpan.FromSeconds(15) );
                if(!string.IsNullOrEmpty(jsonResults))
                {
                    return JsonConvert.DeserializeObject<List<SaleDocument>>(jsonResults);
                }
            }
            catch(Exception ex)
            {
                Log.Error(ex, "An error occured while trying to retrieve sale documents");
            }

            return null;
        }

        public async Task<bool> CheckForPrintTemplates(string documentType, string documentAltType)
        {
            try
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("documentType", documentType);
                parameters.Add("documentAltType", documentAltType);
 
                string result = await TaltedexWebService.Instance.ExecuteGetMethodAsync("operation/pdf/verify", parameters).TimeoutAfter(TimeSpan.FromSeconds(15));
                if (string.IsNullOrEmpty(result))
                    return false;

                // bool.TryParse ignores case and surrounding white space. An empty, unparsable or
                // failing answer makes this method return false, the same as "no templates".
                if (!bool.TryParse(result, out bool templates))
                    return false;
                 
                return templates;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "An error occured while trying to check for print templates");
            }

            return false;
        }

        
        public async Task<bool> GeneratePdfDocumentAsync(JObject printObject, string filePath)
        {
            try
            {
                // The print object is sent as serialized JSON, and the returned file is written to
                // filePath with a 30-second limit. Any exception is logged and yields false.
                var task = TaltedexWebService.Instance.DownloadFileAsync("operation/pdf/generate", JsonConvert.SerializeObject(printObject), filePath).TimeoutAfter(TimeSpan.FromSeconds(30));
                return await task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "An error occured while trying to generate pdf file on server!");
            }

            return false;
        }

        /// <summary>
        /// The depot list comes from the distinct DepotID values in _Prices. The method returns 0
        /// when that table has no depots, and -2 when the server answers empty, with no retry. It
        /// returns -1 after five answers of five characters or fewer, each followed by a 500 ms
        /// wait. Otherwise it returns the number of rows changed by the merge.
        /// </summary>
        public async Task<int> UpdateDepotStocks(int employeeID)
        {
            const string SQLTextSel = "SELECT DISTINCT DepotID FROM _Prices";

 
            const int attempts = 5;

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            IList<int> depotIds = DataContext.Database.ExecuteList<int>(SQLTextSel);
            if (depotIds.IsNullOrEmpty())
                return 0;

            parameters.Add("employeeId", employeeID);
            // The IDs go out as one comma-separated value; depots 1, 4 and 7 become "1, 4, 7".
            parameters.Add("depotIds", string.Join(", ", depotIds) );

            int maxAttempts = attempts;
            int attempt = 1;
            string jsonResults = String.Empty;
            while( attempt <= maxAttempts)
            {
                jsonResults = await TaltedexWebService.Instance.ExecuteGetMethodAsync("sale/stocks", parameters).TimeoutAfter(TimeSpan.FromSeconds(30), true);
                if (string.IsNullOrEmpty(jsonResults))
                    return -2; // do not try

                // An answer of five characters or fewer, such as "[]", is treated as not ready and
                // retried; a longer one is merged off the calling thread.
                if (jsonResults.Length > 5)
                    return await Task.Run(() => InternalUpdateDepotStocks(depotIds, jsonResults) );

                await Task.Delay(500); // wait before next attempt
                ++attempt;
            }

            return -1;
        }

        private int InternalUpdateDepotStocks1(IList<int> depotIDs, string jsonResults)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();


            string SQLTextIns = "UPDATE _Prices SET Stock = @Stock WHERE DepotID = @DepotID AND ProductID = @ProductID AND Stock<>@Stock";

            DbParameter[] parameters = new DbParameter[]
            {
                DataContext.Database.CreateParameter("DepotID", System.Data.DbType.Int32, 0),
                DataContext.Database.CreateParameter("ProductID", System.Data.DbType.Int32, 0)  ,
                DataContext.Database.CreateParameter("Stock", System.Data.DbType.Decimal, 0)   ,
             };


            HashSet<int> changedProductIDs = new HashSet<int>();
            int changesCount = 0;
            List<DepotStockDTO> stocks = JsonConvert.DeserializeObject<List<DepotStockDTO>>(jsonResults);
            stocks.Sort(DepotStockDTO.Compare);

            DepotStockDTO localDepotStock = new DepotStockDTO();
            
            int i = 0;
            List<DepotStockDTO> nullableStocks = new List<DepotStockDTO>();
            List<DepotStockDTO> differentStocks = new List<DepotStockDTO>();

            // The advancing loop below expects stocks in ascending DepotId, ProductId order; this
            // entry at Int32.MaxValue stops it before it runs past the end of the list.
            stocks.Add(new DepotStockDTO() { DepotId = Int32.MaxValue, ProductId = Int32.MaxValue }); // sentinel

            using (var reader = DataContext.Database.ExecuteReader("SELECT DepotID, ProductID, Stock FROM _Prices ORDER BY DepotID, ProductID "))
            {
                while(reader.Read())
                {
                    localDepotStock.DepotId = reader.GetInt32(0);
                    localDepotStock.ProductId = reader.GetInt32(1);
                    localDepotStock.Quantity = reader.GetInt32(1);

                    while (stocks[i].DepotId < localDepotStock.DepotId ||
                                    (stocks[i].DepotId == localDepotStock.DepotId && stocks[i].ProductId < localDepotStock.ProductId))
                    {
                        ++i;   
                    }

                    if (stocks[i].DepotId == localDepotStock.DepotId && stocks[i].ProductId == localDepotStock.ProductId)
                    {
                        ++i;
                        if (localDepotStock.Quantity != stocks[i].Quantity)
                            differentStocks.Add(stocks[i]);
                    }
                    else if( localDepotStock.Quantity != 0 )
                    {
                        // local product is not reported
                        localDepotStock.Quantity = 0;
                        nullableStocks.Add(localDepotStock);
                        // A fresh instance is needed because the previous one is now held in
                        // nullableStocks, and reusing it would overwrite that entry on the next
                        // read.
                        localDepotStock = new DepotStockDTO();
                    }
                }
            }
            // remove sentinel 
            stocks.RemoveAt(depotIDs.Count-1);
            

            int rowsAffected;
            foreach (DepotStockDTO stock in nullableStocks)
            {
                parameters[0].Value = stock.DepotId;
                parameters[1].Value = stock.ProductId;
                parameters[2].Value = stock.Quantity;
                rowsAffected  = DataContext.Database.ExecuteNonQuery(true, SQLTextIns, parameters);
                if (rowsAffected > 0)
                    changedProductIDs.Add(stock.ProductId);

                changesCount += rowsAffected;
            }

            foreach (DepotStockDTO stock in stocks)
            {
                parameters[0].Value = stock.DepotId;
                parameters[1].Value = stock.ProductId;
                parameters[2].Value = stock.Quantity;
                rowsAffected = DataContext.Database.ExecuteNonQuery(true, SQLTextIns, parameters);
                if (rowsAffected > 0)
                    changedProductIDs.Add(stock.ProductId);

                changesCount += rowsAffected;
            }

            DataContext.Database.ClearCachedCommands();

            if (changedProductIDs.Count > 0)
            {
                string SQLTextInsPrice = "UPDATE _Prices SET TotalStock = (SELECT SUM(Stock) AS Total FROM _Prices P INNER JOIN _Depots D ON D.ID = P.DepotID WHERE D.PropertiesMask & 1 = 1 AND P.ProductID = _Prices.ProductID) ";
                   // With fewer than 50 changed products the total is recomputed only for them;
                   // with 10, 12 and 15 the clause becomes WHERE ProductID IN (10,12,15). From 50
                   // up, every row is recomputed.
                   if(changedProductIDs.Count < 50)
                   {
                       string ids = string.Join(",", changedProductIDs);
                       SQLTextInsPrice += " WHERE ProductID IN (" + ids + ")";
                   }

                
               
                DataContext.Database.ExecuteNonQuery(SQLTextInsPrice);
            }

           sw.Stop();
           long elapsed = sw.ElapsedMilliseconds;
 
            return changesCount;
        }

 
        /// <summary>
        /// Loads the server stocks into an in-memory table and copies the pairs whose stock differs
        /// from _Prices into a second table. Then, for each local depot, it zeroes the products the
        /// server omitted and applies the changed stocks. It recomputes TotalStock and detaches the
        /// in-memory database. The count covers only the per-depot stock updates, not the
        /// TotalStock update.
        /// </summary>
        private int InternalUpdateDepotStocks(IList<int> depotIDs, string jsonResults)
        {
            List<DepotStockDTO> stocks = JsonConvert.DeserializeObject<List<DepotStockDTO>>(jsonResults);
            try
            {
                // If attaching fails, a MemDB is taken to be left attached from an earlier run. It
                // is detached and attached again so the CREATE TABLE statements below start on an
                // empty database.
                DataContext.Database.ExecuteNonQuery("ATTACH DATABASE ':memory:' AS MemDB");
            }
            catch
            {
                DataContext.Database.ExecuteNonQuery("DETACH DATABASE MemDB");
                DataContext.Database.ExecuteNonQuery("ATTACH DATABASE ':memory:' AS MemDB");
            }
            
            // The primary key makes a repeated depot and product pair in the response fail its
            // INSERT. That exception leaves MemDB attached, which the catch above clears on the
            // next run.
            DataContext.Database.ExecuteNonQuery("CREATE TABLE MemDB.TNewStocks (DepotId int, ProductID int, Stock decimal(19, 6), PRIMARY KEY (DepotID, ProductID))");
            DataContext.Database.ExecuteNonQuery("CREATE TABLE MemDB.TChangedStocks (DepotId int, ProductID int, Stock decimal(19, 6), PRIMARY KEY (DepotID, ProductID))");
            
            string SQLTextIns = "INSERT INTO MemDB.TNewStocks (DepotID, ProductID, Stock) VALUES (@DepotID, @ProductID, @Stock)";
            DbParameter[] parameters = new DbParameter[]
            {
                DataContext.Database.CreateParameter("DepotID", System.Data.DbType.Int32, 0),
                DataContext.Database.CreateParameter("ProductID", System.Data.DbType.Int32, 0)  ,
                DataContext.Database.CreateParameter("Stock", System.Data.DbType.Decimal, 0)   ,
            };

            int changesCount = 0;
            foreach (DepotStockDTO stock in stocks)
            {
                parameters[0].Value = stock.DepotId;
                parameters[1].Value = stock.ProductId;
                parameters[2].Value = stock.Quantity;
                DataContext.Database.ExecuteNonQuery(true, SQLTextIns, parameters);
            }

            // find and insert different stocks
            string SQLChangesIns = "INSERT INTO MemDB.TChangedStocks (DepotID, ProductID, Stock) " +
                                   "  SELECT NS.DepotID, NS.ProductID, NS.Stock FROM _Prices P INNER JOIN MemDB.TNewStocks NS ON P.DepotID = NS.DepotID AND P.ProductID = NS.ProductID WHERE P.Stock <> NS.Stock";
             // Only pairs present both locally and in the response, with a different stock, are
             // copied. Server rows for products missing from _Prices are ignored, so the merge
             // never adds rows.
             DataContext.Database.ExecuteNonQuery(SQLChangesIns);

             // set stock to 0 in products with null stock
             string SQLTextNullIns  = "UPDATE _Prices SET Stock = 0 WHERE DepotID = @DepotID AND Stock <> 0 AND ProductID NOT IN (SELECT ProductID FROM MemDB.TNewStocks WHERE DepotID = @DepotID) ";
             // The subquery always finds a row here, because the WHERE limits the update to
             // products listed in TChangedStocks for the same depot.
             string SQLTextDiffIns  = "UPDATE _Prices SET Stock = (SELECT Stock FROM  MemDB.TChangedStocks NS WHERE NS.DepotID = _Prices.DepotID AND NS.ProductID = _Prices.ProductID) " +
                                       " WHERE DepotID = @DepotID AND ProductID IN (SELECT ProductID FROM MemDB.TChangedStocks WHERE DepotID = @DepotID) ";
             DbParameter[] parameters1 = new DbParameter[]
             {
                DataContext.Database.CreateParameter("DepotID", System.Data.DbType.Int32, 0)
             };

             // Only depots found locally are processed, so server rows for other depots change
             // nothing. For example, suppose depot 4 holds products 1, 2 and 3 with stocks 5, 0
             // and 2, and the server reports only product 1 with 6. Product 3 is zeroed, product 2
             // is left alone because it is already 0, and product 1 becomes 6, so the count is 2.
             foreach( int depotID in depotIDs)
             {
                 parameters1[0].Value = depotID;
                 changesCount += DataContext.Database.ExecuteNonQuery(true, SQLTextNullIns, parameters1);
                 changesCount += DataContext.Database.ExecuteNonQuery(true, SQLTextDiffIns, parameters1);
             }

            // TotalStock is the sum of Stock over depots whose PropertiesMask has bit 1 set. For
            // example, stocks 3 and 5 in flagged depots and 7 in an unflagged one give 8, and that
            // value is written to every _Prices row of the product, zeroed products included.
            string SQLTextInsPrice = "UPDATE _Prices SET TotalStock = (SELECT SUM(Stock) AS Total FROM _Prices P INNER JOIN _Depots D ON D.ID = P.DepotID WHERE D.PropertiesMask & 1 = 1 AND P.ProductID = _Prices.ProductID) ";

            // Runs over every _Prices row, whether or not any stock changed.
            DataContext.Database.ExecuteNonQuery(SQLTextInsPrice);


            DataContext.Database.ClearCachedCommands();
            // Detaching discards both in-memory tables, so each run rebuilds them from the
            // response.
            DataContext.Database.ExecuteNonQuery("DETACH DATABASE MemDB");


            return changesCount;
        }

    }
}
