/*
 * Stock document with type, date, series, settable status and an optional employee day ID;
 * GetDetails yields its detail lines.
 */
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Stocks {
    public interface IStockDocument : IBusinessObject, IIdentityObject {
        StockDocumentTypes DocumentType { get; }
        int? EmployeeDayID { get; }
        DateTime Date { get; }
        DocumentStatus Status { get; set; }
        string DocumentSeries { get; }
        IEnumerable<IStockDocumentDetail> GetDetails();
    }
}
