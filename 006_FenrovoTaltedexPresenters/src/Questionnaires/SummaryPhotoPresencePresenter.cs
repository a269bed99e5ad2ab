/*
 * Shows photo presence for a set of questionnaire results, with one tab per result, and lets the
 * user edit a result. When loading begins, the manager prepares summary data for every result on a
 * worker thread. ProvideListItems then wraps the entries from SummaryPhotoPresenceInfo.GetListAll
 * as rows. After an edit, only the edited result is prepared again.
 */
namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Business.Model;
    using Business.Model.Questionnaires;
    using Business.Interfaces;
    using CompactFramework.Presentation;
    using CompactFramework.BusinessObjects;

    public class SummaryPhotoPresencePresenter : ListPresenter<SummaryPhotoPresenceInfo, SummaryPhotoPresenceRowItem, ISummaryPhotoPresenceView>
    {
        private IQuestionnaireManager _questionnaireManager;

        public SummaryPhotoPresencePresenter(IQuestionnaireManager questionnaireManager)
        {
            this._questionnaireManager = questionnaireManager;
        }

        public override void ConfigureView()
        {
            foreach (var questionnaire in this.View.QuestionnaireResultList)
            {
                // The tab key is the questionnaire's ID as text, while the tag carries the
                // result's QuestionnaireID.
                var tabInfo = new TabInfo(questionnaire.Questionnaire.ID.ToString(), questionnaire.Questionnaire.Name);
                tabInfo.Tag = questionnaire.QuestionnaireID;
                this.View.AddTab(tabInfo);
            }
        }

        protected override Task OnBeginLoadViewDataAsync()
        {
            return this.PrepareSummaryPhotoPresence();
        }

        private async Task PrepareSummaryPhotoPresence()
        {
            // Prepares summary data for every questionnaire result in the view, on a worker
            // thread.
            await Task.Run(() => this._questionnaireManager.PrepareSummaryPhotoPresence(this.View.QuestionnaireResultList));
        }

        protected override void ApplyFilterCore()
        {
            base.ApplyFilterCore();
        }

        protected override BusinessObjectConnector<SummaryPhotoPresenceInfo> CreateConnector()
        {
            return null;
        }

        protected override BusinessObjectCollection<SummaryPhotoPresenceRowItem> ProvideListItems()
        {
            List<SummaryPhotoPresenceRowItem> rows = new List<SummaryPhotoPresenceRowItem>();
            // Wraps every entry from SummaryPhotoPresenceInfo.GetListAll in a row, in the order
            // returned.
            foreach (var o in SummaryPhotoPresenceInfo.GetListAll())
            {
                rows.Add(new SummaryPhotoPresenceRowItem(o));
            }
            return new BusinessObjectCollection<SummaryPhotoPresenceRowItem>(rows);
        }

        public async Task EditQuestionnaire(QuestionnaireResult result)
        {
            // Opens the questionnaire as editable, outside history mode and with no tab group
            // path, for the view's selected customer; the view is disposed when the using block
            // ends.
            using (var questionnaireView = this.GetView<IQuestionnaireView>())
            {
                questionnaireView.CurrentQuestionnaireResult = result;
                questionnaireView.SelectedCustomer = this.View.SelectedCustomer;
                questionnaireView.SelectedGroupOnTab = null;
                questionnaireView.TabGroupPathFromRoot = null;
                questionnaireView.ReadOnly = false;
                questionnaireView.History = false;
                await this.View.DisplayPresentationViewAsync(questionnaireView, (PredefinedButtons.Save | PredefinedButtons.Cancel), PresentationMode.Default);
                // Refreshes the summary for this one result after the dialog closes, whichever
                // button closed it.
                this._questionnaireManager.PrepareSummaryPhotoPresence(result);
            }
        }
    }
}
