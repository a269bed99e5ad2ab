/*
 * Fragment that lists questionnaire results through the documents fragment base, driven by
 * QuestionnairesPresenter. It declares a single row type, question_result_rowitem_layout, and
 * builds every row holder itself in CreateRowViewHolder, passing the presenter to each.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Localization;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using System.Collections.Generic;

namespace Fenrovo.Taltedex.Questionnaires
{
    public class QuestionnairesFragment : Documents.DocumentsFragment<QuestionnairesPresenter>, IQuestionnairesView
    {
        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            // The row factory is null here, and CreateRowViewHolder supplies the holders instead.
            return new TabularDataRowInfo[]
            {
                new TabularDataRowInfo(Resource.Layout.question_result_rowitem_layout, typeof(QuestionnaireResultRowItemHolder),
                null)
            };
        }

        public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
        {
            return new QuestionnaireResultRowItemHolder(rowView, Presenter);
        }

        public bool ShowSynchronizedOrders { get; set; }
    }
}
