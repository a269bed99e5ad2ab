/*
 * Implements IControlsView as a list view proxy that names ControlsActivity as its activity,
 * adding no members.
 */
using Android.Content;
using Android.OS;
using Android.Widget;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Supervisors;
using PresentationResources = Fenrovo.Taltedex.Properties.Resources;

namespace Fenrovo.Taltedex.Supervisors
{
    public class ControlsViewProxy : ListViewProxy, IControlsView
    {
        public ControlsViewProxy()
            :base(typeof(ControlsActivity))
        {
        }
    }
}
