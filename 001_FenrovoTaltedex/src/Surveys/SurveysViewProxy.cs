/*
 * Stands in for the surveys view and opens it through SurveysActivity. It adds a
 * ShowSynchronizedOrders flag that defaults to true.
 */
using Android.App;
using Android.OS;
using Fenrovo.Taltedex.Documents;
using Fenrovo.CompactFramework.UI;
using Android.Content;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Surveys;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Surveys;
using Resources = Fenrovo.Taltedex.Properties.Resources;

namespace Fenrovo.Taltedex.Surveys
{
    internal class SurveysViewProxy : DocumentsViewProxy, ISurveysView
    {
        /// <summary>
        /// Key name matching that flag, visible within the assembly; this file does not read it.
        /// </summary>
        internal const string ShowSynchronizedOrdersKey = "ShowSynchronizedOrders";

        public SurveysViewProxy()
            : base(typeof(SurveysActivity))
        {
            // Synchronized entries are shown unless a caller turns this off.
            ShowSynchronizedOrders = true;
        }

        public bool ShowSynchronizedOrders { get; set; }
    }
}
