/*
 * List fragment for the SyraRix summary results. It reads the questionnaire ids from its arguments
 * and builds every row with IRProductResultRowItemHolder, handing each holder this fragment's
 * presenter.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Questionnaires.IR.SyraRix;

namespace Fenrovo.Taltedex.Questionnaires.IR.SyraRix
{
    public class IRSummaryResultsFragment : TabListFragment<IRSummaryResultsPresenter>, IIRSummaryResultsView
    {
        public int[] IRQuestionnaires { get; set; }

        protected override void InitializeFromArguments(Bundle args)
        {
            // Null when the key is missing, since Bundle.GetIntArray returns null then.
            this.IRQuestionnaires = args.GetIntArray("IRQuestionnaires");
        }
        protected override void InitializeWidgets(View view)
		{
			base.InitializeWidgets(view);
		}

        /// <summary>
        /// Reuses the product result row layout with the SyraRix holder.
        /// </summary>
        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            // The factory reads this.Presenter each time it runs, so every new holder weakly holds
            // the presenter current at its creation.
            TabularDataRowInfo[] result = new TabularDataRowInfo[]
            {
                new TabularDataRowInfo(Resource.Layout.productResultIRRowItem, typeof(IRProductResultRowItemHolder), (itemView) => new IRProductResultRowItemHolder(itemView, this.Presenter))
            };

            return result;
        }
    }
}
