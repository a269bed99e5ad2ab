/*
 * Contract for orders: per-visit and global counts, derogated orders, order proposals and
 * undelivered proposals per customer and depot, order generation and deletion, recent order
 * totals, and customers or employees that have orders.
 */
using System;
using System.Collections.Generic;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Orders;

namespace Fenrovo.Taltedex.Business.Interfaces {

    public interface IOrderManager {
        int GetOrdersCount(int visitID);
        int GetUnsynchronizedOrdersCount();
        int GetUnconfirmedOrdersCount();
        /// <summary>
        /// Nullable, so callers must handle the case where no ID is returned.
        /// </summary>
        int? GetLastPendingOrderID(int visitID, OperationTypes operationTypes);
        /// <summary>
        /// The dictionary's int? values allow a visit ID to map to null.
        /// </summary>
        IDictionary<int, int?> GetLastDerogatedOrderIDs(int[] visitIDs);
        bool HasDerogatedOrder(int derogationID);
        /// <summary>
        /// Besides the bool result, reports through the out parameter whether the order is single.
        /// </summary>
        bool IsFirstOrder(int visitID, int? uHeaderID, bool main, out bool isSingle);

        List<OrderProposalType> GetAvailableOrderProposalTypes(int customerID, int depotID, bool hideProductsWithoutStock);
        IList<OrderProposalInfo> GetOrderProposals(int customerID, int depotID, OrderProposalType proposalType, bool hideProductsWithoutStock);
        bool IsUndeliveredProposalAvailable(int customerID, int depotID, bool hideProductsWithoutStock, OperationTypes operationType);
        IList<UndeliveredProposalInfo> GetOrderUndeliveredProposals(int customerID, int depotID, bool hideProductsWithoutStock);

        /// <summary>
        /// derogation is passed by ref, so the implementation may replace the caller's reference;
        /// the two flags say whether credit and target are updated.
        /// </summary>
        void GenerateOrders(IList<SHeader> sHeaders, ref Derogation derogation, bool updateCredit, bool updateTarget);

        void DeleteUnfinishedOrder(int uHeaderID, bool updateCredit, bool updateTarget);
        /// <summary>
        /// count is a byte, so at most 255 orders can be requested.
        /// </summary>
        IDictionary<DateTime, decimal> GetLastOrders(byte count, int? customerID);

        IList<int> GetCustomersWithOffers();

        List<Model.NamedItem> GetEmployeesWithOrders(int? customerID);

        List<int> GetCustomerWithTodayOrders();
        bool HasTodayOrdersTaken(int customerID);
    }

}
