/*
 * Tab list fragment for the total presence report. It restores the presence questionnaire list
 * from the JSON argument written by ReportTotalPresenceActivity. It also attaches a click handler
 * to the list for as long as the fragment's view exists.
 */
using Android.OS;
using Android.Views;
using System;
using System.Collections.Generic;
using System.Text;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Serialization;
using Android.Widget;
using Fenrovo.CompactFramework.UI.Controls;
using Android.Support.V4.Widget;
using Fenrovo.Taltedex.Business.Model;
using static Android.Views.ViewGroup;
using Android.Support.Design.Widget;
using Android.Support.V4.App;

namespace Fenrovo.Taltedex.Questionnaires
{
    public class ReportTotalPresenceFragment : TabListFragment<ReportTotalPresencePresenter>, IReportTotalPresenceView
    {
        public IList<NamedItem> PresenceQuestionnaireList { get; set; }

        protected override void InitializeFromArguments(Bundle args)
        {
            // Reads the key written by ReportTotalPresenceActivity.CreateFragmentArguments.
            PresenceQuestionnaireList = JsonHelper.DeserializeCustomObjectsList<NamedItem>(args.GetString("PresenceQuestionnaireList"));
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);
            // Paired with the removal in OnDestroyView, so a recreated view does not stack
            // handlers.
            ListView.Click += OnListView_Click;
        }

        private async void OnListView_Click(object sender, EventArgs e)
        {
            // Returns early when the lock is held; once it is acquired, finally always releases
            // it.
            if (!AquireLock(true))
                return;
            try
            {
            }
            finally
            {
                ReleaseLock();
            }
        }

        public override void OnDestroyView()
        {
            // Detached before the base destroys the view.
            ListView.Click -= OnListView_Click;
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
