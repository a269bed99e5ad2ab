/*
 * Declares sale and return operations: counts per visit, generating, deleting and cancelling sales
 * with flags for updating credit and targets, recent sale totals, serial-number uniqueness checks,
 * QR codes and sale proposals.
 */
using System;
using System.Collections.Generic;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Printing;
using Fenrovo.Taltedex.Business.Model.Reports;
using Fenrovo.Taltedex.Business.Model.Sales;

namespace Fenrovo.Taltedex.Business.Interfaces
{
    public interface ISaleManager
    {
        int GetSalesCount(int visitID, bool isReturn);

        int GetUnsynchronizedSalesCount();

        int GetUnconfirmedSalesCount(bool isReturn);

        int? GetLastPendingSaleID(int visitID, bool isReturn);

        /// <summary>
        /// updateCredit and updateTarget also appear on DeleteUnfinishedSale and CancelSale, so the
        /// same choices are made when a sale is undone.
        /// </summary>
        void GenerateSales(IList<SHeader> sHeaders, PrintConfigurationInfo printConfiguration, bool updateCredit, bool updateTarget);

        void DeleteUnfinishedSale(int uHeaderID, bool updateCredit, bool updateTarget);

        void CancelSale(Sale sale, bool updateCredit, bool updateTarget);

        List<Sale> GetSales(int[] customerIDs, bool considerReturns);

        /// <summary>
        /// count is a byte, so a caller can ask for at most 255 entries, and the result is keyed by
        /// DateTime.
        /// </summary>
        IDictionary<DateTime, decimal> GetLastSales(byte count, bool isReturn, int? customerID);

        bool IsUniqueSerialNumber(string serialNumber, Operation operation);

        void PrepareQRCode(Sale sale);

        List<NamedItem> GetEmployeesWithSales(int? customerID);

        List<SaleProposalType> GetAvailableSaleProposalTypes(int customerID, int depotID, bool hideProductsWithoutStock);

        IList<SaleProposalInfo> GetSaleProposals(int customerID, int depotID, SaleProposalType proposalType, bool hideProductsWithoutStock);

        List<int> GetCustomerWithTodaySales();
        bool HasTodaySalesTaken(int customerID);
    }
}
