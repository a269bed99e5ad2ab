using Android.Content;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Presentation;
using Android.App;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using System.Collections.Generic;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Questionnaires
{
    /// <summary>
    /// Carries the presence list to ReportTotalPresenceActivity, which serializes it into the
    /// fragment arguments.
    /// </summary>
    public class ReportTotalPresenceViewProxy : TabListViewProxy, IReportTotalPresenceView
    {
        public ReportTotalPresenceViewProxy() : base(typeof(ReportTotalPresenceActivity)) { }

        public IList<NamedItem> PresenceQuestionnaireList { get; set; }
    }
}
