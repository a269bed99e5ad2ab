using Android.Content;
using Fenrovo.CompactFramework.UI;
using System.Collections.Generic;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.CompactFramework.Presentation;
using Android.App;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Questionnaires
{
    /// <summary>
    /// Carries the results and selected customer to SummaryPhotoPresenceActivity.
    /// </summary>
    public class SummaryPhotoPresenceViewProxy : TabListViewProxy, ISummaryPhotoPresenceView
    {
        public SummaryPhotoPresenceViewProxy() : base(typeof(SummaryPhotoPresenceActivity)) { }

        public IList<QuestionnaireResult> QuestionnaireResultList { get; set; }

        public CustomerRowItem SelectedCustomer { get; set; }
    }
}
