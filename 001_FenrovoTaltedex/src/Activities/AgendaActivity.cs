/*
 * Opens the agenda screen as a dialog-themed activity that hosts AgendaFragment. It passes the
 * proxy's current visit to that fragment as a JSON string in the argument bundle, and
 * AgendaFragment reads it back under the same key.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Operations;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Presenters;
using Fenrovo.Taltedex.Presenters.Activities;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Activities
{
    [Activity(Theme = "@style/Theme.Taltedex.Dialog")]
    public class AgendaActivity : BaseOperationActivity<AgendaFragment>
    {
        public AgendaActivity() : base() { NeedsResurrection = false; }

        #region Methods

        protected override Android.OS.Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            var args = base.CreateFragmentArguments(viewProxy);
            // The base arguments may be null, so a new bundle is created to hold the visit.
            if (args == null)
            {
                args = new Android.OS.Bundle();
            }

            // The visit key is written only when the proxy is an AgendaViewProxy with a visit set;
            // otherwise the bundle carries only the base arguments.
            if (viewProxy is AgendaViewProxy proxy &&
                proxy.CurrentVisit != null)
            {
                args.PutString(AgendaFragment.CurrentVisitKey, JsonHelper.SerializeObject(proxy.CurrentVisit));
            }
            return args;;
        }

        protected override void ConfigureActivity(Android.OS.Bundle savedInstanceState)
        {
            // Rotation is enabled before the base configuration runs.
            EnableRotation(true);
            base.ConfigureActivity(savedInstanceState);
        }

        #endregion
    }
}
