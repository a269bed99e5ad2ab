/*
 * Tab list fragment summarising photo presence. It restores the questionnaire results from the
 * JSON argument written by SummaryPhotoPresenceActivity. When a row is tapped, it finds the result
 * with the same questionnaire ID as the tapped row and asks the presenter to edit it. The tap
 * handler runs under the fragment lock and reports errors through HandleExceptionAsync.
 */
using Android.OS;
using Android.Views;
using System;
using System.Collections.Generic;
using System.Text;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Serialization;
using Android.Widget;
using System.Linq;
using Fenrovo.CompactFramework.UI.Controls;
using Android.Support.V4.Widget;
using Fenrovo.Taltedex.Business.Model;
using static Android.Views.ViewGroup;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Questionnaires
{
    public class SummaryPhotoPresenceFragment : TabListFragment<SummaryPhotoPresencePresenter>, ISummaryPhotoPresenceView
    {
        public IList<QuestionnaireResult> QuestionnaireResultList { get; set; }

        public CustomerRowItem SelectedCustomer { get; set; }

        protected override void InitializeFromArguments(Bundle args)
        {
            QuestionnaireResultList = JsonHelper.DeserializeCustomObjectsList<QuestionnaireResult>(args.GetString("QuestionnaireResultList"));
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);
            ListView.RowClick += OnListView_RowClick;
        }

        /// <summary>
        /// async void: every exception must be caught here because no caller awaits it.
        /// </summary>
        private async void OnListView_RowClick(object sender, RowClickEventArgs e)
        {
            // A tap that arrives while another is being handled is dropped.
            if (!AquireLock(true))
                return;
            try
            {
                // Waits for the UI animation duration before reading the row and opening the
                // questionnaire.
                await UIHelper.AnimationDuration();
                var presenceQuestionnaireResult = GetRowItem<SummaryPhotoPresenceRowItem>(e.RowIndex);
                // Takes the first result whose QuestionnaireID matches; with no match nothing
                // opens, and a null list throws into the catch below.
                var q = QuestionnaireResultList.FirstOrDefault(p => p.QuestionnaireID == presenceQuestionnaireResult.QuestionnaireID);
                if (q != null)
                    await Presenter.EditQuestionnaire(q);
            }
            catch (Exception ex)
            {
                await HandleExceptionAsync(ex);
            }
            finally
            {
                // Released in finally, so a failed edit does not leave the lock held.
                ReleaseLock();
            }
        }

        public override void OnDestroyView()
        {
            // Detached before the base destroys the view, pairing with InitializeWidgets.
            ListView.RowClick -= OnListView_RowClick;
            base.OnDestroyView();
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return null;
        }

        protected override Task HandleTabSelectedAsync()
        {
            return base.HandleTabSelectedAsync();
        }
    }
}
