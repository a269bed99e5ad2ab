/*
 * Decides whether a customer's order or sale may go ahead under the customer's and the current
 * employee's credit limits and unpaid-invoice thresholds, and whether a receipt or a return sale
 * may be revoked. Available credit is derived from ICreditInfo figures plus unfinished document
 * values from the document manager, with application settings switching which parts count.
 * CanPerformOperation runs the tiered unpaid checks (full lock, lock, warning) first, then
 * compares the tighter of employee and customer credit with the operation's value, narrowing
 * payment types or setting exception flags. A credit value of minus one means unlimited
 * throughout, and settings are re-read from ApplicationContext.Current on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Orders;
using Fenrovo.Taltedex.Business.Model.Receipts;
using Fenrovo.Taltedex.Business.Model.Sales;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Services
{
    /// <summary>
    /// Holds no state besides the two injected managers, so each method works from freshly loaded
    /// credit info and current settings.
    /// </summary>
    internal class CreditControllerService : ICreditControllerService
    {
        #region Fields

        private readonly IDocumentManager _documentManager;
        private readonly IReceiptManager _receiptManager;

        #endregion

        #region Constructors

        public CreditControllerService(IDocumentManager documentManager, IReceiptManager receiptManager)
        {
            _documentManager = documentManager;
            _receiptManager = receiptManager;
        }

        #endregion

        #region ICreditControllerService Members

        /// <summary>
        /// Minus one is the unlimited sentinel, so it must be tested before the non-positive check.
        /// For example, -1 gives Unlimited, -2 or 0 give NoCredit, and 0.01 gives Limited.
        /// </summary>
        public CreditRestriction GetCreditRestriction(decimal creditValue)
        {
            if (creditValue == decimal.MinusOne)
                return CreditRestriction.Unlimited;
            if (creditValue <= decimal.Zero)
                return CreditRestriction.NoCredit;
            return CreditRestriction.Limited;
        }

        public decimal GetUnpaidInvoicesValue(ICreditInfo creditInfo)
        {
            // With TradeEffectsInCredit on, only the unpaid amount counts. Otherwise unconfirmed
            // amounts are added, e.g. Unpaid 100 and Unconfirmed 30 give 100 with the setting on
            // and 130 with it off.
            if (ApplicationContext.Current.GetSetting(SettingNames.TradeEffectsInCredit, false))
                return creditInfo.Unpaid;
            return creditInfo.Unpaid + creditInfo.Unconfirmed;
        }

        /// <summary>
        /// Applies the same TradeEffectsInCredit rule as GetUnpaidInvoicesValue, but sums the
        /// values of the owner's unpaid invoice rows fetched through the receipt manager instead of
        /// reading a stored total. The packagings filter comes from its own setting.
        /// </summary>
        public decimal GetUnpaidInvoicesValueOnAllCashCollectors(int ownerID)
        {
            var unpaidInvoices = _receiptManager.GetUnpaidInvoices(-1, ownerID, 0, true,
                ApplicationContext.Current.GetSetting<bool>("UnpaidInvoicesPackagingsFilter", false));

            var unpaidTotal =
                unpaidInvoices.Sum(u => u.UnpaidValue);

            if (ApplicationContext.Current.GetSetting(SettingNames.TradeEffectsInCredit, false))
                return unpaidTotal;

            return unpaidTotal +
                   unpaidInvoices.Sum(u => u.UnconfirmedValue);
        }

        public decimal GetOrdersValue(ICreditInfo creditInfo, int? customerID)
        {
            // Adds the value of the customer's unfinished order documents to the orders already
            // recorded in the credit info. The employee path passes a null customer ID here.
            return creditInfo.Orders + _documentManager.GetUnfinishedDocumentsValue(Operation.Order, customerID);
        }

        public decimal GetReceiptsValue(ICreditInfo creditInfo)
        {
            // Advance receipts raise available credit. The part tied to trade effects counts only
            // under TradeEffectsInCredit, the same setting that drops unconfirmed amounts from
            // unpaid invoices.
            var receiptsValue = creditInfo.AdvanceReceiptsNoEffects;
            if (ApplicationContext.Current.GetSetting(SettingNames.TradeEffectsInCredit, false))
                receiptsValue += creditInfo.AdvanceReceiptsEffects;

            return receiptsValue;
        }

        public decimal GetSalesValue(ICreditInfo creditInfo, int? customerID)
        {
            // Unfinished sale documents are added. When ConsiderReturns is on, unfinished return
            // documents are subtracted, so pending returns free up credit.
            var salesValue = creditInfo.Sales + _documentManager.GetUnfinishedDocumentsValue(Operation.Sale, customerID);
            if (ApplicationContext.Current.GetSetting(SettingNames.ConsiderReturns, false))
                salesValue -= _documentManager.GetUnfinishedDocumentsValue(Operation.Return, customerID);

            return salesValue;
        }

        public decimal GetAvailableCredit(ICreditInfo creditInfo, int? customerID)
        {
            // Returns the sentinel unchanged so that callers such as GetCurrentCredit can still
            // see that the credit is unlimited.
            if (GetCreditRestriction(creditInfo.CreditValue) == CreditRestriction.Unlimited)
                return creditInfo.CreditValue;

            // Example: CreditValue 1000, unpaid 200, orders 100, sales 300, proforma 50 and
            // receipts 80 give 1000-200-100-300-50+80 = 430. The result can go negative once usage
            // exceeds the limit.
            return creditInfo.CreditValue -
                   this.GetUnpaidInvoicesValue(creditInfo) -
                   this.GetOrdersValue(creditInfo, customerID) -
                   this.GetSalesValue(creditInfo, customerID) -
                   creditInfo.ProformaInvoices + this.GetReceiptsValue(creditInfo);
        }

        /// <summary>
        /// Returns a result holding validity, a message, exception flags, the allowed payment types
        /// and the credit left after this operation. When allowInFullLockMode is set, failures are
        /// recorded in ExceptionsMask instead of clearing IsValid, so the caller can still proceed
        /// under a derogation.
        /// </summary>
        public OperationValidationResult CanPerformOperation(
            Operation operation,
            OperationTypes operationTypes,
            int customerID,
            decimal valueThatAffectsCredit,
            PaymentTypes paymentTypes,
            bool allowInFullLockMode,
            Derogation derogation = null)
        {
            var result = new OperationValidationResult();

            // Returns skip every unpaid and credit check and pass the payment types through
            // unchanged.
            if (operation == Operation.Return)
            {
                result.PaymentTypes = paymentTypes;
                return result;
            }

            // An order without the Main flag is still treated as main when ExplicitRetailOrder is
            // off, so the main-only thresholds and credit checks apply to it.
            var main = (operationTypes & OperationTypes.Main) == OperationTypes.Main;

            if (!main && operation == Operation.Order &&
                !ApplicationContext.Current.GetSetting(SettingNames.ExplicitRetailOrder, false))
                main = true;

            var customerCreditInfo = CustomerCreditInfo.GetByCustomerID(customerID);
            // Fills the optional derogation with a snapshot of the customer's limit, available
            // credit, unpaid and overdue figures and today's receipts. OldestDueDate is set only
            // for positive overdue days, e.g. 10 days gives today minus 10 days.
            if (derogation != null)
            {
                derogation.CustomerMaxCredit = customerCreditInfo.CreditValue;
                derogation.CustomerCredit = GetAvailableCredit(customerCreditInfo, customerID);
                derogation.UnpaidInvoices = customerCreditInfo.UnpaidInvoices;
                derogation.Overdues = customerCreditInfo.Overdues;
                derogation.MaxOverdueDays = customerCreditInfo.MaxOverdueDays;
                if (customerCreditInfo.MaxOverdueDays > 0)
                    derogation.OldestDueDate = DateTime.Today.Subtract(TimeSpan.FromDays(customerCreditInfo.MaxOverdueDays));
                derogation.ReceiptsValue = _receiptManager.GetReceiptsValue(DateTime.Today, customerID);

                decimal unpaidValue, overdueValue;
                _receiptManager.ComputeUnpaidInvoicesValue(customerID, out unpaidValue, out overdueValue);
                derogation.UnpaidValue = unpaidValue;
                derogation.OverdueValue = overdueValue;
            }
            OperationExceptionsMask exceptionsMask;
            // paymentTypes goes by ref, so the lock tier can narrow it before the credit check
            // below reads it. In full-lock mode a failure only carries its flags over and the
            // result stays valid.
            var validationResult = PerformUnpaidValidations(operation, main, customerCreditInfo, ref paymentTypes, allowInFullLockMode, out exceptionsMask);
            result.Message = validationResult.Message;
            if (!validationResult.IsValid)
            {
                if (allowInFullLockMode)
                    result.ExceptionsMask = exceptionsMask;
                else
                    result.IsValid = false;
            }

            if (result.IsValid)
            {
                var employeeCreditInfo = EmployeeCreditInfo.GetByCurrentEmployeeID();
                // Combines employee and customer credit. When the combined value is the unlimited
                // sentinel, the limit block is skipped and the sentinel is returned as
                // CreditValue.
                var credit = this.GetCurrentCredit(employeeCreditInfo, customerCreditInfo);
                if (derogation != null)
                {
                    derogation.EmployeeMaxCredit = employeeCreditInfo.CreditValue;
                    derogation.EmployeeCredit = GetAvailableCredit(employeeCreditInfo, customerID);
                }
                if (GetCreditRestriction(credit) != CreditRestriction.Unlimited)
                {
                    // These are the requested payment types minus those the settings count against
                    // credit, that is, what is still usable once credit runs out.
                    var creditPaymentTypes = CheckPaymentTypes(operation, paymentTypes);
                    credit = credit + valueThatAffectsCredit;
                    // The operation's value is added to the remaining credit. For example, credit
                    // 50 and value -80 give -30, which counts as exceeded for a main operation.
                    if (credit <= decimal.Zero && main)
                    {
                        if (creditPaymentTypes == PaymentTypes.None)
                        {
                            // An unpaid full-lock message is kept when those checks failed.
                            // Otherwise the credit-exceeded text is used, with its resource key
                            // chosen by whether a derogation was supplied.
                            if (string.IsNullOrEmpty(result.Message) || validationResult.IsValid)
                                result.Message = Resources.ResourceManager.GetString(
                                    derogation != null
                                        ? string.Format("CreditController_{0}_CreditExceeded", operation)
                                        : string.Format("CreditController_{0}_CreditExceeded_NoPaymentType", operation));
                            if (allowInFullLockMode)
                                result.ExceptionsMask |= OperationExceptionsMask.CreditUnavailable;
                            else
                                result.IsValid = false;
                        }
                        else if (creditPaymentTypes != PaymentTypes.All)
                        {
                            // With earlier failures or derogation flags in full-lock mode, only
                            // the flag is added. Otherwise the caller's payment types are narrowed
                            // to the usable ones and the message lists them.
                            if ((!validationResult.IsValid || derogation != null && derogation.ExceptionsMask != 0) && allowInFullLockMode)
                                result.ExceptionsMask |= OperationExceptionsMask.CreditUnavailable;
                            else
                            {
                                var message = Resources.ResourceManager.GetString(string.Format("CreditController_{0}_CreditExceeded_AvailablePaymentTypes", operation));
                                result.Message = string.Format(message, TypeHelper.GetValuesList(typeof(PaymentTypes), creditPaymentTypes));
                                paymentTypes = creditPaymentTypes;
                            }
                        }
                    }
                    else if (main && creditPaymentTypes == PaymentTypes.None && result.ExceptionsMask == OperationExceptionsMask.None && derogation != null && derogation.ExceptionsMask == OperationExceptionsMask.None)
                    {
                        var minCreditValue = ApplicationContext.Current.GetSetting<decimal>(SettingNames.DerogationUnderCredit, false);
                        if(credit <= minCreditValue)
                        {
                            // Assigns rather than ORs the mask, because the condition above
                            // guarantees it was None.
                            result.ExceptionsMask = OperationExceptionsMask.CreditLimit;
                            result.Message = string.Format(Resources.CreditController_DerogationUnderCredit, Utilities.FormatCurrencyValue(credit));
                        }
                    }
                }
                // Reports the possibly narrowed payment types and the credit after this operation,
                // e.g. -30 from the example above.
                result.PaymentTypes = paymentTypes;
                result.CreditValue = credit;
            }

            result.Derogation = derogation;
            return result;
        }

        /// <summary>
        /// Rebuilds the employee credit, and the credit of each customer the receipt affects, as if
        /// the receipt were cancelled. It fails on the first customer that no longer passes
        /// PerformCreditValidations.
        /// </summary>
        public bool CanRevoke(Receipt receipt, int customerID)
        {
            var employeeCreditOnReceiptCancel = _receiptManager.GetEmployeeCreditOnReceiptCancel(receipt);
            // An earlier receipt invalidated today moves the cutoff back to its date, so the
            // documents made since then are the ones checked.
            var date = Receipt.GetPreviousInvalidatedReceiptToday(receipt)?.ReceiptDate ?? receipt.ReceiptDate;

            var customerCreditOnReceiptCancel = _receiptManager.GetCustomerCreditOnReceiptCancel(receipt, true).ToList();
            foreach (var item in customerCreditOnReceiptCancel)
                if (!PerformCreditValidations(employeeCreditOnReceiptCancel, item, date, null))
                    return false;

            return true;
        }

        /// <summary>
        /// Only return sales can be blocked. Revoking one removes its value from sales, so both
        /// credit infos are cloned and their Sales lowered by that value, e.g. Sales 500 and value
        /// 40 give 460.
        /// </summary>
        public bool CanRevoke(Sale sale)
        {
            if (!sale.IsReturn)
                return true;

            decimal valueThatAffectsCredit = sale.GetValueThatAffectsCredit();

            var employeeCreditInfo = EmployeeCreditInfo.GetByCurrentEmployeeID().DeepClone();
            employeeCreditInfo.Sales -= valueThatAffectsCredit;

            var customerCreditInfo = CustomerCreditInfo.GetByCustomerID(sale.CustomerID).DeepClone();
            customerCreditInfo.Sales -= valueThatAffectsCredit;

            if (ApplicationContext.Current.CurrentVisit == null)
                ExpressionManager.GenerateVisitCustomerExpressions(sale.CustomerID);

            // The sale's own header is excluded, so the document being revoked does not count as a
            // later document.
            return PerformCreditValidations(employeeCreditInfo, customerCreditInfo, sale.SaleDate, sale.UHeaderID);
        }

        /// <summary>
        /// Refreshes the unpaid counters at most once a day. The date part of SyncTime must be
        /// earlier than today, and it is then set to today before saving.
        /// </summary>
        public void UpdateCustomerCreditUnpaidValues(int customerID)
        {
            var customerCreditInfo = CustomerCreditInfo.GetByCustomerID(customerID);
            if (customerCreditInfo.SyncTime.Date.CompareTo(DateTime.Today) < 0)
            {
                int unpaidInvoices;
                int overdues;
                int maxOverdueDays;
                _receiptManager.GetUnpaidInvoicesCounters(customerID, out unpaidInvoices, out overdues, out maxOverdueDays);
                customerCreditInfo.UnpaidInvoices = unpaidInvoices;
                customerCreditInfo.MaxOverdueDays = maxOverdueDays;
                customerCreditInfo.Overdues = overdues;

                customerCreditInfo.SyncTime = DateTime.Today;

                CustomerCreditInfo.Save(customerCreditInfo);
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Combines the two credits. A zero on either side gives zero. Two limited values give the
        /// smaller, e.g. 300 and 120 give 120. One unlimited side gives the other, e.g. -1 and 120
        /// give 120. Both unlimited keep -1. Negative values other than -1 are treated as limited.
        /// </summary>
        private decimal GetCurrentCredit(EmployeeCreditInfo employeeCreditInfo, CustomerCreditInfo customerCreditInfo)
        {
            var credit = decimal.MinusOne;
            var employeeCredit = GetAvailableCredit(employeeCreditInfo, null);
            var customerCredit = GetAvailableCredit(customerCreditInfo, customerCreditInfo.CustomerID);
            if (employeeCredit == decimal.Zero || customerCredit == decimal.Zero)
                credit = decimal.Zero;
            else if (employeeCredit != decimal.MinusOne && customerCredit != decimal.MinusOne)
                credit = Math.Min(employeeCredit, customerCredit);
            else if (customerCredit != decimal.MinusOne)
                credit = customerCredit;
            else if (employeeCredit != decimal.MinusOne)
                credit = employeeCredit;
            return credit;
        }

        /// <summary>
        /// Same check as the five-argument overload, with the threshold discarded.
        /// </summary>
        private bool PerformUnpaidValidation(CustomerCreditInfo customerCreditInfo, UnpaidValidationMode validationMode, UnpaidValidationType validationType, bool main)
        {
            int validationValue;
            return PerformUnpaidValidation(customerCreditInfo, validationMode, validationType, main, out validationValue);
        }

        /// <summary>
        /// Runs the invoice-count, overdue-count and overdue-days checks in that order for one
        /// mode, stopping at the first failure.
        /// </summary>
        private bool PerformUnpaidValidation(CustomerCreditInfo customerCreditInfo, UnpaidValidationMode validationMode, bool main)
        {
            if (!this.PerformUnpaidValidation(customerCreditInfo, validationMode, UnpaidValidationType.InvoicesNo, main))
                return false;
            if (!this.PerformUnpaidValidation(customerCreditInfo, validationMode, UnpaidValidationType.OverdueNo, main))
                return false;
            if (!this.PerformUnpaidValidation(customerCreditInfo, validationMode, UnpaidValidationType.OverdueDays, main))
                return false;
            return true;
        }

        private bool PerformUnpaidValidation(
            CustomerCreditInfo customerCreditInfo,
            UnpaidValidationMode validationMode,
            UnpaidValidationType validationType,
            bool main,
            out int validationValue)
        {
            // The threshold depends on mode, type and whether the operation is main. A threshold
            // of 0 disables the check.
            validationValue = CustomerManager.GetUnpaidValidationValue(validationMode, validationType, main);
            if (validationValue == 0)
                return true;

            int value = 0;
            switch (validationType)
            {
                case UnpaidValidationType.InvoicesNo:
                    value = customerCreditInfo.UnpaidInvoices;
                    break;
                case UnpaidValidationType.OverdueNo:
                    value = customerCreditInfo.Overdues;
                    break;
                case UnpaidValidationType.OverdueDays:
                    value = customerCreditInfo.MaxOverdueDays;
                    break;
            }

            // Passes only while the count is strictly below the threshold, e.g. threshold 3 and 3
            // unpaid invoices fail.
            return value < validationValue;
        }

        /// <summary>
        /// Works in three tiers. Any full-lock failure ends the method invalid. When
        /// gatherExceptions is set, all full-lock failures are flagged, with the message from the
        /// first. In the lock tier the first failure gives a warning and narrows payment types, or
        /// makes the result invalid if none are usable. Warning-tier failures are all listed while
        /// the result stays valid.
        /// </summary>
        private ValidationResult PerformUnpaidValidations(
            Operation operation,
            bool main,
            CustomerCreditInfo customerCreditInfo,
            ref PaymentTypes paymentTypes,
            bool gatherExceptions,
            out OperationExceptionsMask exceptionsMask)
        {
            var result = new ValidationResult(true, string.Empty);
            exceptionsMask = OperationExceptionsMask.None;

            int validationValue;
            if (!this.PerformUnpaidValidation(customerCreditInfo, UnpaidValidationMode.FullLock, UnpaidValidationType.InvoicesNo, main, out validationValue))
            {
                var message = Resources.ResourceManager.GetString(string.Format("CreditController_{0}_FullLockOnUnpaidInvoicesNo", operation));
                result.Message = string.Format(message, validationValue);
                result.IsValid = false;
                if (gatherExceptions)
                    exceptionsMask |= OperationExceptionsMask.InvoicesNo;
                else
                    return result;
            }

            if (!this.PerformUnpaidValidation(customerCreditInfo, UnpaidValidationMode.FullLock, UnpaidValidationType.OverdueDays, main, out validationValue))
            {
                // Only the first failing full-lock check writes the message; later ones just add
                // their flag.
                if (result.IsValid)
                {
                    var message = Resources.ResourceManager.GetString(string.Format("CreditController_{0}_FullLockOnUnpaidOverdueDays", operation));
                    result.Message = string.Format(message, validationValue);
                    result.IsValid = false;
                }
                if (gatherExceptions)
                    exceptionsMask |= OperationExceptionsMask.OverdueDays;
                else
                    return result;
            }

            if (!this.PerformUnpaidValidation(customerCreditInfo, UnpaidValidationMode.FullLock, UnpaidValidationType.OverdueNo, main, out validationValue))
            {
                if (result.IsValid)
                {
                    var message = Resources.ResourceManager.GetString(string.Format("CreditController_{0}_FullLockOnUnpaidOverdueNo", operation));
                    result.Message = string.Format(message, validationValue);
                    result.IsValid = false;
                }
                if (gatherExceptions)
                    exceptionsMask |= OperationExceptionsMask.OverdueNo;
                else
                    return result;
            }

            // A full-lock failure stops here, so the lock and warning tiers are never evaluated
            // for it.
            if (!result.IsValid)
                return result;

            var sb = new StringBuilder();
            // The else-if chain reports only the first failing lock check.
            if (!this.PerformUnpaidValidation(customerCreditInfo, UnpaidValidationMode.Lock, UnpaidValidationType.InvoicesNo, main, out validationValue))
            {
                var message = Resources.ResourceManager.GetString(string.Format("CreditController_{0}_WarningOnUnpaidInvoicesNo", operation));
                sb.AppendFormat(message, validationValue);
            }
            else if (!this.PerformUnpaidValidation(customerCreditInfo, UnpaidValidationMode.Lock, UnpaidValidationType.OverdueDays, main, out validationValue))
            {
                var message = Resources.ResourceManager.GetString(string.Format("CreditController_{0}_WarningOnUnpaidOverdueDays", operation));
                sb.AppendFormat(message, validationValue);
            }
            else if (!this.PerformUnpaidValidation(customerCreditInfo, UnpaidValidationMode.Lock, UnpaidValidationType.OverdueNo, main, out validationValue))
            {
                var message = Resources.ResourceManager.GetString(string.Format("CreditController_{0}_WarningOnUnpaidOverdueNo", operation));
                sb.AppendFormat(message, validationValue);
            }
            if (sb.Length > 0)
            {
                var creditPaymentTypes = this.CheckPaymentTypes(operation, paymentTypes);
                // With no usable payment types the result is invalid even in gather mode, and the
                // flag is added as well.
                if (creditPaymentTypes == PaymentTypes.None)
                {
                    result.Message = Resources.ResourceManager.GetString(string.Format("CreditController_{0}_NoPaymentType", operation));
                    if (gatherExceptions)
                        exceptionsMask |= OperationExceptionsMask.CreditUnavailable;
                    result.IsValid = false;
                    return result;
                }

                if (creditPaymentTypes != PaymentTypes.All)
                {
                    var message = Resources.ResourceManager.GetString(string.Format("CreditController_{0}_AvailablePaymentTypes", operation));
                    sb.AppendLine();
                    sb.AppendFormat(message, TypeHelper.GetValuesList(typeof(PaymentTypes), creditPaymentTypes));
                    // Narrows the caller's payment types through the ref parameter.
                    paymentTypes = creditPaymentTypes;
                }
                result.Message = sb.ToString();
                return result;
            }

            // Every failing warning check is reported, joined by line breaks, and the result stays
            // valid.
            if (!this.PerformUnpaidValidation(customerCreditInfo, UnpaidValidationMode.Warning, UnpaidValidationType.InvoicesNo, main, out validationValue))
            {
                var message = Resources.ResourceManager.GetString(string.Format("CreditController_{0}_WarningOnUnpaidInvoicesNo", operation));
                sb.AppendFormat(message, validationValue);
            }
            if (!this.PerformUnpaidValidation(customerCreditInfo, UnpaidValidationMode.Warning, UnpaidValidationType.OverdueDays, main, out validationValue))
            {
                if (sb.Length > 0)
                    sb.AppendLine();
                var message = Resources.ResourceManager.GetString(string.Format("CreditController_{0}_WarningOnUnpaidOverdueDays", operation));
                sb.AppendFormat(message, validationValue);
            }
            if (!this.PerformUnpaidValidation(customerCreditInfo, UnpaidValidationMode.Warning, UnpaidValidationType.OverdueNo, main, out validationValue))
            {
                if (sb.Length > 0)
                    sb.AppendLine();
                var message = Resources.ResourceManager.GetString(string.Format("CreditController_{0}_WarningOnUnpaidOverdueNo", operation));
                sb.AppendFormat(message, validationValue);
            }
            result.Message = sb.ToString();
            return result;
        }

        /// <summary>
        /// Each enabled setting removes one payment type as counting against credit. Orders read
        /// the Order settings and every other operation reads the Sale settings, e.g. All with
        /// SaleTermPaymentInCredit on gives All without Term for a sale.
        /// </summary>
        private PaymentTypes CheckPaymentTypes(Operation operation, PaymentTypes paymentTypes)
        {
            var resultPaymentTypes = paymentTypes;
            if (ApplicationContext.Current.GetSetting(
                    operation == Operation.Order ?
                        SettingNames.OrderAdvancePaymentInCredit :
                        SettingNames.SaleAdvancePaymentInCredit, false))
                resultPaymentTypes &= ~PaymentTypes.Advance;
            if (ApplicationContext.Current.GetSetting(operation == Operation.Order ?
                        SettingNames.OrderDownPaymentInCredit :
                        SettingNames.SaleDownPaymentInCredit, false))
                resultPaymentTypes &= ~PaymentTypes.DownPayment;
            if (ApplicationContext.Current.GetSetting(operation == Operation.Order ?
                        SettingNames.OrderTermPaymentInCredit :
                        SettingNames.SaleTermPaymentInCredit, false))
                resultPaymentTypes &= ~PaymentTypes.Term;
            return resultPaymentTypes;
        }

        /// <summary>
        /// Checks only against documents made after the given date. If any exist under the first
        /// count, the full-lock unpaid checks must pass, for main and also non-main operations when
        /// ExplicitRetailOrder is on. If any exist under the second count, credit and the lock-tier
        /// checks must pass too.
        /// </summary>
        private bool PerformCreditValidations(EmployeeCreditInfo employeeCreditInfo, CustomerCreditInfo customerCreditInfo, DateTime date, int? exceptedUHeaderID)
        {
            var result = true;
            var negativeInvoiceInReceipts = ApplicationContext.Current.GetSetting<bool>(SettingNames.ConsiderReturns, false);
            var explicitRetailOrder = ApplicationContext.Current.GetSetting<bool>(SettingNames.ExplicitRetailOrder, false);
            IList<Operation> operationList = new List<Operation>()
            {
                Operation.Order,
                Operation.Sale
            };
            // Returns join the counted operations only when ConsiderReturns is on, matching
            // GetSalesValue.
            if (negativeInvoiceInReceipts)
                operationList.Add(Operation.Return);


            if (_documentManager.GetDocumentsCountMadeAfter(
                operationList.ToArray(),
                date,
                customerCreditInfo.CustomerID,
                exceptedUHeaderID,
                false) > 0)
            {
                result = this.PerformUnpaidValidation(customerCreditInfo, UnpaidValidationMode.FullLock, true);
                if (result && explicitRetailOrder)
                    result = this.PerformUnpaidValidation(customerCreditInfo, UnpaidValidationMode.FullLock, false);
            }
            if (result
                &&
                _documentManager.GetDocumentsCountMadeAfter(
                    operationList.ToArray(),
                    date,
                    customerCreditInfo.CustomerID,
                    exceptedUHeaderID,
                    true) > 0)
            {
                var credit = this.GetCurrentCredit(employeeCreditInfo, customerCreditInfo);
                // Fails only when the combined credit is negative and not the unlimited sentinel,
                // e.g. -20 fails while 0 and -1 pass.
                result = credit == decimal.Zero || GetCreditRestriction(credit) != CreditRestriction.NoCredit;
                if (result)
                {
                    result = this.PerformUnpaidValidation(customerCreditInfo, UnpaidValidationMode.Lock, true);
                    if (result && explicitRetailOrder)
                        result = this.PerformUnpaidValidation(customerCreditInfo, UnpaidValidationMode.Lock, false);
                }
            }
            return result;
        }

        #endregion
    }
}
