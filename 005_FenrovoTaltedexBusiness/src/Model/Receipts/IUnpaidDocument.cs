/*
 * Document with an outstanding amount: settable unpaid, unconfirmed and cash values beside a
 * read-only total, plus series, dates, customer and employee IDs and a packaging marker.
 */
using System;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.Taltedex.Business.Model.Receipts {
    public interface IUnpaidDocument : ITaltedexBusinessObject, IIdentityObject, IStatusObject {
        decimal UnpaidValue { get; set; }
        decimal UnconfirmedValue { get; set; }
        decimal CashValue { get; set; }
        decimal TotalValue { get; }
        string Series { get; set; }
        DateTime Date { get; }
        DateTime DueDate { get; }
        int CustomerID { get; }
        int EmployeeID { get; }
        bool Packaging { get; }
    }
}
