/*
 * Shows share-of-shelf results for one questionnaire result as a list split into tabs, through an
 * IShareOfShelfView. Loading first has the questionnaire manager prepare the report for the view's
 * questionnaire, value attribute and report attribute. It then builds one tab per report attribute
 * item the manager returns, with the item ID as the tab name. ProvideListItems fetches the report
 * rows again on each call and keeps only the rows whose report item ID matches the selected tab's
 * name.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Fenrovo.Taltedex.Presenters.Questionnaires.IR
{
    public class ShareOfShelfPresenter : ListPresenter<ShareOfShelfInfo, ShareOfShelfInfoRowItem, IShareOfShelfView>
    {
        private readonly IQuestionnaireManager _questionnaireManager;

        public ShareOfShelfPresenter(IQuestionnaireManager questionnaireManager)
            : base()
        {
            _questionnaireManager = questionnaireManager;
        }

        public override void ConfigureView()
        {
            View.Title = "Share of shelf";
            View.Subtitle = ApplicationContext.Current.CurrentVisit?.Customer?.Name;
        }

        protected async override Task OnBeginLoadViewDataAsync()
        {
            await base.OnBeginLoadViewDataAsync();

            // Both manager calls run off the calling thread. Prepare has to run before the totals
            // are read, so the two stay in this order inside one task.
            var reportTotalAttributes = await Task.Run<IList<int>>(() =>
            {
                _questionnaireManager.PrepareReportIRShareOfShelf(View.QuestionnaireResultID
                                                               , View.QuestionnaireID
                                                               , View.ValueAttributeID
                                                               , View.ReportAttributeID);
                return _questionnaireManager.GetReportIRShareOfShelfTotalAttributes(View.ReportAttributeID);
            });

            var reportInfo = CustomAttributeInfo.GetByID(View.ReportAttributeID);
            // Old tabs are removed so that reloading does not add the tabs twice.
            View.ClearTabs();
            foreach (int attributeid in reportTotalAttributes)
            {
                ICustomAttributeItem item = reportInfo.GetItem(attributeid);
                // The tab name is the item ID as text, and ProvideListItems compares ItemReportId
                // against it. For example, the tab for item 7 is named "7".
                View.AddTab(new TabInfo(item.ID.ToString(), item.Name));
            }
            
            // Selecting the first tab after the tabs are rebuilt sets the filter that
            // ProvideListItems uses.
            View.SelectTab(0);
        }

        protected override BusinessObjectCollection<ShareOfShelfInfoRowItem> ProvideListItems()
        {
            var valueAttributeInfo = CustomAttributeInfo.GetByID(View.ValueAttributeID);
            var reportAttributeInfo = CustomAttributeInfo.GetByID(View.ReportAttributeID);
            var list = _questionnaireManager.GetReportIRShareOfShelf(View.QuestionnaireResultID
                                                                   , View.QuestionnaireID
                                                                   , View.ValueAttributeID
                                                                   , View.ReportAttributeID);
            List<ShareOfShelfInfoRowItem> items = null;

            var selectedTab = View.GetSelectedTab();
            // With no tab selected, every row is shown without filtering.
            if (selectedTab == null)
            {
                items = list
                        .Select(p => new ShareOfShelfInfoRowItem(valueAttributeInfo, reportAttributeInfo, p))
                        .ToList();
            }
            else
            {
                // Keeps the rows whose ItemReportId, turned to text, equals the selected tab's
                // name. For example, tab "7" keeps only the rows with ItemReportId 7.
                items = list
                        .Where(p => p.ItemReportId.ToString() == selectedTab.Name)
                        .Select(p => new ShareOfShelfInfoRowItem(valueAttributeInfo, reportAttributeInfo, p))
                        .ToList();
            }

            return new BusinessObjectCollection<ShareOfShelfInfoRowItem>(items);
        }
    }
}
