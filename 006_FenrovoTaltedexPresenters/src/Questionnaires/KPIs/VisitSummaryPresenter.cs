/*
 * Builds the visit summary for one customer on the current employee day, with a KPIs tab and a
 * products tab. When loading begins, question value results are prepared on a worker thread and
 * the first tab is selected. OnLoadDataAsync then runs InternalLoadData on a worker thread, which
 * fills the private fields with the KPI rows, the product rows and two OK percentages.
 * ShowSummaryData, called after that finishes, pushes those fields to the view, so the fields are
 * the only channel between the background work and the view.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Business.Model.Questionnaires.KPIs;
using Fenrovo.Taltedex.Business.Interfaces;

namespace Fenrovo.Taltedex.Presenters.Questionnaires.KPIs
{
    public class VisitSummaryPresenter : ViewPresenter<IVisitSummaryView>
    {
        private readonly IQuestionnaireManager _questionnaireManager;
        /// <summary>
        /// Written by InternalLoadData on a worker thread and read by ShowSummaryData afterwards.
        /// </summary>
        private BusinessObjectCollection<VisitSummaryRowItem> _summaryRowItems;
        private List<KPIInfoRowItem> _listKpiInfoRowItems;
        /// <summary>
        /// Share of listed products that are not flagged, or null when no listed count is
        /// available.
        /// </summary>
        private decimal? _outOfStockPercentOK;
        private decimal? _outOfPriceRangePercentOK;

        public VisitSummaryPresenter(IQuestionnaireManager questionnaireManager)
        {
            this._questionnaireManager = questionnaireManager;
        }

        public override void ConfigureView()
        {
            var dateKpis = Fenrovo.Taltedex.Business.Common.ApplicationContext.Current.CurrentEmployeeDay.Date.Date;
            this.View.Title = string.Format(Fenrovo.Taltedex.Presenters.Properties.Resources.KPIs_VisitSummaryTitle, Utilities.FormatShortDate(dateKpis));
            this.View.Subtitle = CustomerInfo.GetByID(this.View.CustomerID, false)?.Name;
            this.View.AddTab(new TabInfo(TabVisitSummary.KPIs.ToString(), Fenrovo.Taltedex.Presenters.Properties.Resources.KPIs_TabKPIs));
            this.View.AddTab(new TabInfo(TabVisitSummary.Products.ToString(), Fenrovo.Taltedex.Presenters.Properties.Resources.CommonTexts_ProductPlural));
        }

        protected async override Task OnBeginLoadViewDataAsync()
        {
            var idCustomer = this.View.CustomerID;
            var dateKpis = Fenrovo.Taltedex.Business.Common.ApplicationContext.Current.CurrentEmployeeDay.Date.Date;
            // Runs the manager's preparation away from the calling thread; InternalLoadData runs
            // it again before reading results.
            await Task.Run(() => this._questionnaireManager.PrepareQuestionValueResults(dateKpis, idCustomer));
            this.View.SelectTab(0);
        }

        protected async override Task OnLoadDataAsync()
        {
            // Loading runs on a worker thread, and the view is updated only after it completes.
            await Task.Run(() => this.InternalLoadData());
            this.ShowSummaryData();
        }

        /// <summary>
        /// Left empty; data reaches the view through ShowSummaryData.
        /// </summary>
        public override void RebindData()
        {}

        public void ShowSummaryData()
        {
            this.View.SetKPIsInfoItems(this._listKpiInfoRowItems);
            // Before loading has run, the KPI list passed is null and the product part is skipped.
            if (this._summaryRowItems != null)
            {
                this.View.SetDataListSummary(this._summaryRowItems);
                this.View.UpdateProductsStatus(this._summaryRowItems.Count, this._outOfStockPercentOK, this._outOfPriceRangePercentOK);
            }
        }

        private void InternalLoadData()
        {
            // KPI IDs to show, in this order; any ID missing from the customer's KPIs for the day
            // is skipped.
            var idsKpisView = new[] { 1, 2, 3, 7, 9 };
            var idCustomer = this.View.CustomerID;
            var dateKpis = Fenrovo.Taltedex.Business.Common.ApplicationContext.Current.CurrentEmployeeDay.Date.Date;
            this._questionnaireManager.PrepareQuestionValueResults(dateKpis, idCustomer);
            this._listKpiInfoRowItems = new List<KPIInfoRowItem>();
            var kpis = KPIInfo.GetByCustomerAndDate(this.View.CustomerID, dateKpis);
            foreach (var id in idsKpisView)
            {
                var kpi = kpis.FirstOrDefault(p => p.ID == id);
                if (kpi != null)
                {
                    var fraction = this._questionnaireManager.GetKPIFractionValues(kpi, idCustomer, dateKpis);
                    var rowInfo = new KPIInfoRowItem(kpi, fraction);
                    // IDs 1 and 2 show their counts with 2 decimals and 3 with none; any other ID
                    // keeps no labels and the 0 decimals from the constructor.
                    switch (id)
                    {
                        case 1:
                        case 2://answer decimal, 2 decimals
                            rowInfo.ValueLabel = "Telvovik";
                            rowInfo.TotalValueLabel = "Total";
                            rowInfo.ValueNoDecimals = 2;
                            break;
                        case 3://answers decimal, 0 decimals
                            rowInfo.ValueLabel = "Telvovik";
                            rowInfo.TotalValueLabel = "Total";
                            rowInfo.ValueNoDecimals = 0;
                            break;
                    }
                    this._listKpiInfoRowItems.Add(rowInfo);
                }
            }
            var summary = this._questionnaireManager.GetSummaryProducts(idCustomer, dateKpis);
            var countOutOfStock =  summary.Count(p => p.IsOutOfStock);
            var countOutOfPriceRange = summary.Count(p => p.IsPriceOutOfRange);
            var countListProducts = this._questionnaireManager.GetCountListedProducts(idCustomer, dateKpis);
            this._outOfPriceRangePercentOK = null;
            this._outOfStockPercentOK = null;
            // 1 minus the flagged share of listed products, e.g. 2 out of stock among 8 listed
            // gives 1 - 0.25 = 0.75. With no listed count or zero listed, both stay null. The
            // value goes below zero if more products are flagged than listed.
            if (countListProducts.HasValue && countListProducts.Value > 0)
            {
                this._outOfStockPercentOK = 1 - (decimal) countOutOfStock/(decimal) countListProducts.Value;
                this._outOfPriceRangePercentOK = 1 - (decimal) countOutOfPriceRange/(decimal) countListProducts.Value;
            }
            var rows = new List<VisitSummaryRowItem>();
            // One row per summary product, in the order the manager returns them.
            foreach (var o in summary)
            {
                rows.Add(new VisitSummaryRowItem(o));
            }
            this._summaryRowItems = new BusinessObjectCollection<VisitSummaryRowItem>(rows);
        }
    }
}
