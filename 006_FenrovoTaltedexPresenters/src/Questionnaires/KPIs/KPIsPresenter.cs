/*
 * Lists the KPIs of the current employee day with their results, either for a fixed customer or
 * for one picked in a combo box. When loading begins, the combo is bound and the questionnaire
 * manager prepares question value results for the day and customer. ProvideListItems then loads
 * the KPIs for the filter customer, asks the same manager for their results and builds one row per
 * KPI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Business.Model.Questionnaires.KPIs;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Common;

namespace Fenrovo.Taltedex.Presenters.Questionnaires.KPIs
{
    public class KPIsPresenter : ListPresenter<KPIInfo, KPIInfoRowItem, IKPIsView>
    {
        private IQuestionnaireManager _questionnaireManager;

        public KPIsPresenter(IQuestionnaireManager questionnaireManager)
        {
            this._questionnaireManager = questionnaireManager;
        }

        /// <summary>
        /// Current employee day with the time cut off; it is the date key for the combo's
        /// customers, the prepared results and the KPI results.
        /// </summary>
        public DateTime DateKpi { get { return Fenrovo.Taltedex.Business.Common.ApplicationContext.Current.CurrentEmployeeDay.Date.Date; } }

        public override void ConfigureView()
        {
            this.View.Title = Fenrovo.Taltedex.Presenters.Properties.Resources.KPIs_Title;
            // The customer's name when the view has a fixed customer; no customer or an unknown ID
            // leaves the subtitle null.
            this.View.Subtitle = this.View.CustomerID.HasValue ? CustomerInfo.GetByID(this.View.CustomerID.Value, false)?.Name : null;
        }

        /// <summary>
        /// No connector is created; the rows are built in ProvideListItems.
        /// </summary>
        protected override BusinessObjectConnector<KPIInfo> CreateConnector()
        {
            return null;
        }

        protected async override Task OnBeginLoadViewDataAsync()
        {
            await base.OnBeginLoadViewDataAsync();
            // Without a fixed customer the combo lists the customers that have KPIs that day; with
            // one, its binding is cleared.
            if (!this.View.CustomerID.HasValue)
                this.View.SetComboBoxBinding(this._questionnaireManager.GetCustomersWithKPIs(this.DateKpi));
            else
                this.View.SetComboBoxBinding(null);
            this._questionnaireManager.PrepareQuestionValueResults(this.DateKpi, this.View.CustomerID);
        }
        /// <summary>
        /// Getting item rows with kpi's description and results values
        /// </summary>
        protected override BusinessObjectCollection<KPIInfoRowItem> ProvideListItems()
        {
            var rows = new List<KPIInfoRowItem>();
            var kpis = KPIInfo.GetByCustomerAndDate(this.View.FilterCustomerID, Fenrovo.Taltedex.Business.Common.ApplicationContext.Current.CurrentEmployeeDay.Date);
            var results = this._questionnaireManager.GetKPIResults(kpis, this.View.FilterCustomerID, this.DateKpi);
            // Rows follow KPI ID order. A found result is a plain decimal, which binds to the
            // constructor taking an achieved ratio; a KPI without a result gets a row with empty
            // achieved and bonus columns.
            foreach (var kpi in kpis.OrderBy(p => p.ID))
            {
                decimal value;
                KPIInfoRowItem row = null;
                if (results.TryGetValue(kpi.ID, out value))
                    row = new KPIInfoRowItem(kpi, value);
                else
                    row = new KPIInfoRowItem(kpi);
                rows.Add(row);
            }
            return new BusinessObjectCollection<KPIInfoRowItem>(rows);
        }
    }
}
