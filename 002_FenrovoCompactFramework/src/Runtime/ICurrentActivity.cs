/*
 * Tracks the current Android Activity and its Context, and exposes an event for state changes. It
 * is initialized either from the Application or from an Activity with its saved-state Bundle.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;

namespace Fenrovo.CompactFramework.Runtime {

    public interface ICurrentActivity {

        Activity Activity { get; set; }
        Context Context { get; }

        event EventHandler<ActivityEventArgs> ActivityStateChanged;
        void Init(Application application);
        void Init(Activity activity, Bundle bundle);

    }

}
