using System;
using Android.App;
using Android.OS;

namespace Fenrovo.CompactFramework.Runtime {

    /// <summary>
    /// An activity went through a step of its life cycle.
    /// </summary>
    public class ActivityEventArgs : EventArgs {

        public ActivityEventArgs(Activity activity, ActivityEvent ev, Bundle bundle = null) {
            Activity = activity;
            Event = ev;
            Bundle = bundle;
        }

        public Activity Activity { get; private set; }

        public ActivityEvent Event { get; private set; }

        public Bundle Bundle { get; private set; }
    }
}
