/*
 * Presents the out-of-stock list for the current visit through an IOutOfStockView, with
 * OutOfStockInfoRowItem rows. Configuring the view sets a fixed title and the customer name as
 * subtitle. Beginning a data load runs the base load first and then selects the first tab.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Fenrovo.Taltedex.Presenters.Questionnaires.IR
{
    public class OutOfStockPresenter : ListPresenter<OutOfStockInfo, OutOfStockInfoRowItem, IOutOfStockView>
    {
        private readonly IQuestionnaireManager _questionnaireManager;

        public OutOfStockPresenter(IQuestionnaireManager questionnaireManager)
            : base()
        {
            _questionnaireManager = questionnaireManager;
        }

        public override void ConfigureView()
        {
            View.Title = "Out of stock";
            // The subtitle is null when there is no current visit or the visit has no customer.
            View.Subtitle = ApplicationContext.Current.CurrentVisit?.Customer?.Name;
        }

        protected async override Task OnBeginLoadViewDataAsync()
        {
            await base.OnBeginLoadViewDataAsync();

            // This runs only after the base load has finished.
            View.SelectTab(0);
        }


        protected override BusinessObjectCollection<OutOfStockInfoRowItem> ProvideListItems()
        {
            var valueAttributeInfo = CustomAttributeInfo.GetByID(View.ValueAttributeID);
            List<OutOfStockInfoRowItem> items = null;

            return new BusinessObjectCollection<OutOfStockInfoRowItem>(items);
        }
    }
}
