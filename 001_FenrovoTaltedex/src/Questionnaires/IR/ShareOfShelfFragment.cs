/*
 * List fragment for share-of-shelf values. It reads a questionnaire result id, a questionnaire id
 * and two attribute ids from its arguments, and shows each row with ShareOfShelfInfoRowItemHolder.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Questionnaires.IR;

namespace Fenrovo.Taltedex.Questionnaires.IR
{
    public class ShareOfShelfFragment : TabListFragment<ShareOfShelfPresenter>, IShareOfShelfView
    {
        public int QuestionnaireResultID { get; set; }

        public int QuestionnaireID { get; set; }

        public int ValueAttributeID { get; set; }

        public int ReportAttributeID { get; set; }

        protected override void InitializeFromArguments(Bundle args)
        {
            // Bundle.GetInt returns 0 for a missing key, so an absent id reads as 0 instead of
            // failing.
            QuestionnaireResultID = args.GetInt("QuestionnaireResultID");
            QuestionnaireID = args.GetInt("QuestionnaireID");
            ValueAttributeID = args.GetInt("ValueAttributeID");
            ReportAttributeID = args.GetInt("ReportAttributeID");
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            // Unlike the product result lists, these holders get no presenter; each row only shows
            // data from its item.
            TabularDataRowInfo[] result = new TabularDataRowInfo[]
            {
                new TabularDataRowInfo(Resource.Layout.shareOfShelfInfoRowItem, typeof(ShareOfShelfInfoRowItemHolder), (itemView) => new ShareOfShelfInfoRowItemHolder(itemView))
            };

            return result;
        }
    }
}
