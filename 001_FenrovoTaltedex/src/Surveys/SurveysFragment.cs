/*
 * Shows survey visits as a documents list bound to SurveysPresenter, keeping the base argument and
 * widget setup. One row type is declared with no holder factory, and CreateRowViewHolder builds a
 * SurveyVisitInfoRowItemHolder for every row instead.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Util;
using Android.Views;
using Fenrovo.Taltedex.Business.Model.Surveys;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Surveys;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Documents;
using Resources = Fenrovo.Taltedex.Properties.Resources;

namespace Fenrovo.Taltedex.Surveys
{
    public class SurveysFragment : DocumentsFragment<SurveysPresenter>, ISurveysView
    {
        protected override void InitializeFromArguments(Bundle args)
        {
            base.InitializeFromArguments(args);
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            // The null factory leaves holder creation to the CreateRowViewHolder override below.
            return new TabularDataRowInfo[] {
                new TabularDataRowInfo(Resource.Layout.ListRowItem, typeof(SurveyVisitInfoRowItemHolder), null)
            };
        }

        public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
        {
            // rowInfo is ignored, which works because only one row type is declared.
            return new SurveyVisitInfoRowItemHolder(rowView, Presenter);
        }
    }
}
