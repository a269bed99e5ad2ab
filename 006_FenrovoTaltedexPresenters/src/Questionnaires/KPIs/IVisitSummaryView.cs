/*
 * View and tab contract for a visit summary: KPI rows, a summary list, and a product status line
 * with a count and two optional percentages.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Questionnaires.KPIs
{
    public interface IVisitSummaryView:IPresentationView, ITabView
    {
        int CustomerID { get; set; }

        void SetKPIsInfoItems(List<KPIInfoRowItem> rowItems);

        void SetDataListSummary(BusinessObjectCollection<VisitSummaryRowItem> items);

        void UpdateProductsStatus(int countProducts, decimal? _outOfStockPercentOK, decimal? _outOfPriceRangePercentOK);
    }

    /// <summary>
    /// Numbered from 1: KPIs is 1, Products is 2.
    /// </summary>
    public enum TabVisitSummary
    {
        KPIs = 1,
        Products
    }
}
