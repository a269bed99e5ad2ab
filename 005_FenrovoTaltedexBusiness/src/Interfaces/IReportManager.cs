/*
 * Declares report queries: totals per report category over a date range, category details prepared
 * for a range and then read with three product filters and a measure unit, and a searchable,
 * sorted list of real-sale products.
 */
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Reports;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.Taltedex.Business.Interfaces
{
    public interface IReportManager
    {
        List<ReportCategoryInfo> GetTotals(List<ReportCategory> reportCategories, DateTime minDate, DateTime maxDate, bool excludeInvalidated);

        void PrepareReportDetails(ReportCategory category, DateTime minDate, DateTime maxDate, bool excludeInvalidated);

        List<ReportDetailInfo> GetReportDetails(ReportCategory category, int filter1ID, int filter2ID, int filter3ID, int measureUnitID);

        /// <summary>
        /// customerID is a long here, while the other customer IDs in these interfaces are int.
        /// </summary>
        BusinessObjectConnector<RealSaleProductInfo> GetRealSalesProducts(long customerID, int filter1ID, int filter2ID, int filter3ID, string searchValue, PropertySortDescriptor sortDescriptor);
    }
}
