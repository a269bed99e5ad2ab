using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Questionnaires.KPIs;

namespace Fenrovo.Taltedex.Questionnaires.KPIs
{
    public class VisitSummaryViewProxy : TabViewProxy, IVisitSummaryView
    {
        public VisitSummaryViewProxy() : base(typeof(Questionnaires.KPIs.VisitSummaryActivity))
        {
        }

        public int CustomerID { get; set; }


        public void SetKPIsInfoItems(System.Collections.Generic.List<KPIInfoRowItem> rowItems)
        {
        }

        public void SetDataListSummary(CompactFramework.BusinessObjects.BusinessObjectCollection<VisitSummaryRowItem> rowitems)
        {
        }

        public void UpdateProductsStatus(int countProducts, decimal? outOfStockPercentOK, decimal? outOfPriceRangePercentOK)
        {
        }
    }
}
