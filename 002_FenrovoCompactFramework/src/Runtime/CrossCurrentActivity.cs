/*
 * Gives code with no context of its own the activity that is in front. A lazily created
 * CurrentActivityImplementation keeps that activity behind a weak reference. Init registers the
 * application's life-cycle callbacks once. The callbacks then route every activity event through
 * OnActivityEvent, which updates the current activity before it raises ActivityStateChanged.
 * Context falls back to the application context whenever no activity is held.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;

namespace Fenrovo.CompactFramework.Runtime {

    /// <summary>
    /// Gives the activity in the foreground to code that has no context of its own.
    /// </summary>
    public static class CrossCurrentActivity {

        /// <summary>
        /// Lazy builds the single instance on the first read of Current, and its default mode lets
        /// only one thread create it.
        /// </summary>
        private static readonly Lazy<ICurrentActivity> _current = new Lazy<ICurrentActivity>(() => new CurrentActivityImplementation());

        public static ICurrentActivity Current {
            get { return _current.Value; }
        }
    }

    /// <summary>
    /// Follows the activities through the application's life-cycle callbacks; an activity that
    /// calls Init itself is taken as current at once.
    /// </summary>
    public class CurrentActivityImplementation : ICurrentActivity {

        /// <summary>
        /// Held weakly, so the tracker does not keep an activity from being collected; the getter
        /// then yields null.
        /// </summary>
        private WeakReference<Activity> _activity;
        /// <summary>
        /// Non-null once the callbacks are registered, and used as the flag that keeps Init from
        /// registering them twice.
        /// </summary>
        private ActivityLifecycleCallbacks _callbacks;

        public event EventHandler<ActivityEventArgs> ActivityStateChanged;

        public Activity Activity {
            get {
                Activity activity;
                return _activity != null && _activity.TryGetTarget(out activity) ? activity : null;
            }
            set {
                _activity = value == null ? null : new WeakReference<Activity>(value);
            }
        }

        /// <summary>
        /// The current activity, or the application's context when none is in front.
        /// </summary>
        public Context Context {
            get { return (Context)Activity ?? Application.Context; }
        }

        public void Init(Application application) {
            Guard.ArgumentNull(application, nameof(application));
            // Registering a second time would deliver every life-cycle event twice and raise
            // ActivityStateChanged twice.
            if (_callbacks == null) {
                _callbacks = new ActivityLifecycleCallbacks(this);
                application.RegisterActivityLifecycleCallbacks(_callbacks);
            }
        }

        public void Init(Activity activity, Bundle bundle) {
            Guard.ArgumentNull(activity, nameof(activity));
            // The activity is set directly as well, so an activity that calls Init from its own
            // OnCreate is current at once, without waiting for a later Started or Resumed event.
            Init(activity.Application);
            Activity = activity;
        }

        internal void OnActivityEvent(Activity activity, ActivityEvent activityEvent, Bundle bundle) {
            switch (activityEvent) {
                // Created, Started and Resumed make the activity current; Paused, Stopped and
                // SaveInstanceState leave the current activity unchanged.
                case ActivityEvent.Created:
                case ActivityEvent.Started:
                case ActivityEvent.Resumed:
                    Activity = activity;
                    break;
                case ActivityEvent.Destroyed:
                    // Only the current activity is cleared. If A starts B and B resumes, B is
                    // current, and destroying A afterwards leaves B in place.
                    if (ReferenceEquals(Activity, activity))
                        Activity = null;
                    break;
            }

            // Raised for every event, including those that do not change Activity, and only after
            // Activity has been updated, so handlers already see the new state.
            ActivityStateChanged?.Invoke(this, new ActivityEventArgs(activity, activityEvent, bundle));
        }

        /// <summary>
        /// Deriving from Java.Lang.Object lets this class implement the Android callback interface
        /// and be handed to RegisterActivityLifecycleCallbacks.
        /// </summary>
        private sealed class ActivityLifecycleCallbacks : Java.Lang.Object, Application.IActivityLifecycleCallbacks {

            private readonly CurrentActivityImplementation _owner;

            public ActivityLifecycleCallbacks(CurrentActivityImplementation owner) {
                _owner = owner;
            }

            public void OnActivityCreated(Activity activity, Bundle savedInstanceState) {
                _owner.OnActivityEvent(activity, ActivityEvent.Created, savedInstanceState);
            }

            public void OnActivityDestroyed(Activity activity) {
                _owner.OnActivityEvent(activity, ActivityEvent.Destroyed, null);
            }

            public void OnActivityPaused(Activity activity) {
                _owner.OnActivityEvent(activity, ActivityEvent.Paused, null);
            }

            public void OnActivityResumed(Activity activity) {
                _owner.OnActivityEvent(activity, ActivityEvent.Resumed, null);
            }

            public void OnActivitySaveInstanceState(Activity activity, Bundle outState) {
                _owner.OnActivityEvent(activity, ActivityEvent.SaveInstanceState, outState);
            }

            public void OnActivityStarted(Activity activity) {
                _owner.OnActivityEvent(activity, ActivityEvent.Started, null);
            }

            public void OnActivityStopped(Activity activity) {
                _owner.OnActivityEvent(activity, ActivityEvent.Stopped, null);
            }
        }
    }
}
