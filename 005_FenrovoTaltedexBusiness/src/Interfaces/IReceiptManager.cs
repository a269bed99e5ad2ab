/*
 * Declares receipt operations: cash and total collected values for a date, unpaid and overdue
 * invoice figures, saving and cancelling receipts with an option to update credit, and the
 * customer and employee credit that a cancellation affects.
 */
using System.Collections.Generic;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Receipts;

namespace Fenrovo.Taltedex.Business.Interfaces
{
    public interface IReceiptManager
    {
        /// <summary>
        /// Metoda returneaza valoare colectarilor in numerar pentru un client
        /// </summary>
        decimal GetReceiptsCashValue(System.DateTime date, int? customerID = null);
        /// <summary>
        /// A call with only a date binds to the other overload, whose customerID defaults to null.
        /// A literal null as the second argument matches both overloads and does not compile.
        /// </summary>
        decimal GetReceiptsCashValue(System.DateTime date, int[] customerIDs);

        decimal GetReceiptsValue(System.DateTime date, int customerID);

        /// <summary>
        /// Both totals come back through out parameters, so an implementation must assign them
        /// before it returns normally.
        /// </summary>
        void ComputeUnpaidInvoicesValue(int customerID, out decimal totalUnpaidValue, out decimal totalOverdueValue);

        /// <summary>
        /// customerID is nullable but routeID is not, and cashCollector and includePackagings
        /// default to false.
        /// </summary>
        IEnumerable<UnpaidDocument> GetUnpaidInvoices(int employeeID, int? customerID, int routeID, bool cashCollector = false, bool includePackagings = false);

        List<NamedItem> GetEmployeesWithUnpaidInvoices(int? customerID, int? ownerID);

        Receipt SaveReceipt(Receipt receipt, List<UnpaidDocument> unpaidDocuments, bool updateCredit);

        void CancelReceipt(Receipt receipt, bool updateCredit);

        IEnumerable<CustomerCreditInfo> GetCustomerCreditOnReceiptCancel(Receipt receipt, bool beforeCancel = false);

        EmployeeCreditInfo GetEmployeeCreditOnReceiptCancel(Receipt receipt);

        /// <summary>
        /// All three counters are returned through out parameters.
        /// </summary>
        void GetUnpaidInvoicesCounters(int customerID, out int invoicesNo, out int overduesNo, out int maxOverdueDays);

        /// <summary>
        /// Metoda returneaza numarul de incasari nesincronizate
        /// </summary>
        int GetUnsynchronizedReceipsCount();
    }
}
