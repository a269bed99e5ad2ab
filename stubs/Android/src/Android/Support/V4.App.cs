// Stand-in for the Android host: the support library's fragments (Android.Support.V4.App) with their lifecycle.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Hosting;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.App
{
    using View = Android.Views.View;

    /// <summary>
    /// Imitates the support library's fragments, fragment manager, transactions, dialog fragments
    /// and pager adapters. The hosting activity's lifecycle hooks dispatch states to its fragment
    /// manager. The manager walks each fragment one lifecycle step at a time and passes the state
    /// down to child managers. Commits queue transaction records that run on a later turn of the
    /// device queue, or at once for CommitNow. Records added to the back stack are undone in
    /// reverse when popped. Permissions, transitions, animations, saved state and notifications are
    /// mostly reduced to fixed results or no-ops.
    /// </summary>
    internal enum FragmentState
    {
        Initializing = 0,
        Created = 1,
        ActivityCreated = 2,
        Started = 3,
        Resumed = 4,
    }

    /// <summary>A fragment: a part of a screen with its own lifecycle, driven by its fragment manager.</summary>
    [Register("android/support/v4/app/Fragment")]
    public class Fragment : Java.Lang.Object, IComponentCallbacks
    {
        private FragmentManager _childManager;
        private bool _hasOptionsMenu;
        private bool _menuVisible = true;

        public Fragment()
        {
        }

        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        internal FragmentState State;
        internal FragmentManager Manager;
        internal int ContainerId;
        internal bool FromLayout;
        internal bool ViewFromLayout;
        internal Bundle SavedStateBundle;
        internal int Index = -1;

        public Bundle Arguments { get; set; }

        public FragmentActivity Activity => Manager?.HostActivity;

        public Context Context => Activity;

        public Java.Lang.Object Host => Activity;

        public FragmentManager FragmentManager => Manager;

        public FragmentManager ChildFragmentManager => _childManager ?? (_childManager = new FragmentManager(null, this));

        internal FragmentManager ChildManagerIfAny => _childManager;

        public Fragment ParentFragment => Manager?.ParentFragment;

        public View View { get; internal set; }

        public int Id { get; internal set; }

        public string Tag { get; internal set; }

        public bool IsAdded => Manager != null && Manager.Added.Contains(this);

        public bool IsDetached { get; internal set; }

        public bool IsHidden { get; internal set; }

        public bool IsRemoving { get; internal set; }

        public bool IsInLayout => FromLayout;

        public bool IsResumed => State == FragmentState.Resumed;

        public bool IsVisible => IsAdded && !IsHidden && View != null && View.IsAttachedToWindow && View.Visibility == ViewStates.Visible;

        /// <summary>
        /// Always false in this stub. In the support library it becomes true once the fragment
        /// manager's state has been saved.
        /// </summary>
        public bool IsStateSaved => false;

        public bool IsMenuVisible => _menuVisible;

        public bool RetainInstance { get; set; }

        public bool HasOptionsMenu
        {
            get => _hasOptionsMenu;
            set
            {
                _hasOptionsMenu = value;
                Activity?.InvalidateOptionsMenu();
            }
        }

        public virtual bool UserVisibleHint { get; set; } = true;

        public Fragment TargetFragment { get; private set; }

        public int TargetRequestCode { get; private set; }

        /// <summary>
        /// With no activity this falls back to the application context's resources. The support
        /// library throws IllegalStateException for a fragment not attached to an activity.
        /// </summary>
        public Android.Content.Res.Resources Resources => (Activity as Context ?? Android.App.Application.Context).Resources;

        public LayoutInflater LayoutInflater => OnGetLayoutInflater(SavedStateBundle);

        public virtual bool AllowEnterTransitionOverlap { get; set; }

        public virtual bool AllowReturnTransitionOverlap { get; set; }

        public FragmentActivity RequireActivity() => Activity ?? throw new Java.Lang.IllegalStateException($"Fragment {this} not attached to an activity.");

        public Context RequireContext() => Context ?? throw new Java.Lang.IllegalStateException($"Fragment {this} not attached to a context.");

        public FragmentManager RequireFragmentManager() => Manager ?? throw new Java.Lang.IllegalStateException($"Fragment {this} not associated with a fragment manager.");

        public Bundle RequireArguments() => Arguments ?? throw new Java.Lang.IllegalStateException($"Fragment {this} does not have any arguments.");

        public View RequireView() => View ?? throw new Java.Lang.IllegalStateException($"Fragment {this} did not return a View from onCreateView() or this was called before onCreateView().");

        public string GetString(int resId) => Resources.GetString(resId);

        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);

        public Java.Lang.ICharSequence GetText(int resId) => Resources.GetText(resId);

        public void SetHasOptionsMenu(bool hasMenu) => HasOptionsMenu = hasMenu;

        public void SetMenuVisibility(bool menuVisible) => _menuVisible = menuVisible;

        public void SetRetainInstance(bool retain) => RetainInstance = retain;

        public void SetTargetFragment(Fragment fragment, int requestCode)
        {
            TargetFragment = fragment;
            TargetRequestCode = requestCode;
        }

        /// <summary>
        /// Does nothing in this stub. The support library makes the fragment the view's
        /// context-menu creation listener, so OnCreateContextMenu gets called.
        /// </summary>
        public void RegisterForContextMenu(View view)
        {
        }

        public void UnregisterForContextMenu(View view)
        {
        }

        public void StartActivity(Intent intent) => RequireActivity().StartActivity(intent);

        public void StartActivity(Intent intent, Bundle options) => RequireActivity().StartActivity(intent, options);

        public void StartActivityForResult(Intent intent, int requestCode) => RequireActivity().StartActivityFromFragment(this, intent, requestCode);

        /// <summary>
        /// The options bundle is ignored here, and the call goes the same way as the overload
        /// without it.
        /// </summary>
        public void StartActivityForResult(Intent intent, int requestCode, Bundle options) => RequireActivity().StartActivityFromFragment(this, intent, requestCode);

        public void RequestPermissions(string[] permissions, int requestCode)
        {
            // Every permission is reported granted without asking the user, and the result arrives
            // on a later turn of the device queue. The support library shows the system request
            // and reports the user's actual choice.
            var granted = permissions.Select(p => Permission.Granted).ToArray();
            Device.Queue.Post(() => OnRequestPermissionsResult(requestCode, permissions, granted));
        }

        /// <summary>
        /// Always false here, whatever the permission's history; the support library can return
        /// true after an earlier denial.
        /// </summary>
        public bool ShouldShowRequestPermissionRationale(string permission) => false;

        /// <summary>
        /// A no-op here, so the enter transition is never held back.
        /// </summary>
        public void PostponeEnterTransition()
        {
        }

        public void StartPostponedEnterTransition()
        {
        }

        public Java.Lang.Object EnterTransition { get; set; }

        public Java.Lang.Object ExitTransition { get; set; }

        public Java.Lang.Object SharedElementEnterTransition { get; set; }

        // ----- lifecycle

        public virtual void OnAttach(Context context)
        {
        }

        [Obsolete]
        public virtual void OnAttach(Android.App.Activity activity)
        {
        }

        public virtual void OnAttachFragment(Fragment childFragment)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnActivityCreated(Bundle savedInstanceState)
        {
        }

        public virtual void OnViewStateRestored(Bundle savedInstanceState)
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnStop()
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnDetach()
        {
        }

        public virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        public virtual void OnHiddenChanged(bool hidden)
        {
        }

        public virtual void OnLowMemory()
        {
        }

        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
        }

        public virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        public virtual LayoutInflater OnGetLayoutInflater(Bundle savedInstanceState) => LayoutInflater.From(Activity ?? Android.App.Application.Context);

        public virtual void OnInflate(Context context, IAttributeSet attrs, Bundle savedInstanceState)
        {
        }

        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
        }

        public virtual void OnPrepareOptionsMenu(IMenu menu)
        {
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public virtual void OnOptionsMenuClosed(IMenu menu)
        {
        }

        public virtual void OnDestroyOptionsMenu()
        {
        }

        public virtual void OnCreateContextMenu(IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo)
        {
        }

        public virtual bool OnContextItemSelected(IMenuItem item) => false;

        public virtual Android.Views.Animations.Animation OnCreateAnimation(int transit, bool enter, int nextAnim) => null;

        public virtual void SetUserVisibleHint(bool isVisibleToUser) => UserVisibleHint = isVisibleToUser;

        public override string ToString() => GetType().Name + "{" + (Tag != null ? "tag=" + Tag : "id=0x" + Id.ToString("x")) + "}";

        public static Fragment Instantiate(Context context, string fname) => Instantiate(context, fname, null);

        public static Fragment Instantiate(Context context, string fname, Bundle args)
        {
            var type = LayoutInflater.ResolveType(fname) ?? Type.GetType(fname) ?? throw new InstantiationException("Unable to instantiate fragment " + fname);
            var f = (Fragment)Activator.CreateInstance(type);
            f.Arguments = args;
            return f;
        }

        public class InstantiationException : Java.Lang.RuntimeException
        {
            public InstantiationException(string message)
                : base(message)
            {
            }
        }

        public class SavedState : Java.Lang.Object, IParcelable
        {
            public int DescribeContents() => 0;

            public void WriteToParcel(Parcel dest, ParcelableWriteFlags flags)
            {
            }
        }
    }

    public interface IComponentCallbacks : IJavaObject
    {
    }

    public interface IBackStackEntry : IJavaObject
    {
        int Id { get; }
        string Name { get; }
    }

    /// <summary>Adds, replaces and removes fragments; keeps the back stack; moves fragments with its host's state.</summary>
    public class FragmentManager : Java.Lang.Object
    {
        public const int PopBackStackInclusive = 1;

        internal readonly List<Fragment> Added = new List<Fragment>();
        private readonly List<BackStackRecord> _backStack = new List<BackStackRecord>();
        private readonly List<BackStackRecord> _pending = new List<BackStackRecord>();
        private readonly List<IOnBackStackChangedListener> _backStackListeners = new List<IOnBackStackChangedListener>();
        private FragmentState _state = FragmentState.Initializing;
        private int _nextIndex;
        private bool _executing;
        private bool _executePosted;

        internal FragmentManager(FragmentActivity activity, Fragment parent)
        {
            _activity = activity;
            ParentFragment = parent;
        }

        private readonly FragmentActivity _activity;

        internal FragmentActivity HostActivity => _activity ?? ParentFragment?.Activity;

        internal Fragment ParentFragment { get; }

        public IList<Fragment> Fragments => Added.ToList();

        public int BackStackEntryCount => _backStack.Count;

        public IBackStackEntry GetBackStackEntryAt(int index) => _backStack[index];

        public bool IsDestroyed { get; private set; }

        /// <summary>
        /// Always false here, so commits never fail for state loss. The support library reports
        /// true after the host has saved its state.
        /// </summary>
        public bool IsStateSaved => false;

        public Fragment PrimaryNavigationFragment { get; internal set; }

        public event EventHandler BackStackChanged;

        public void AddOnBackStackChangedListener(IOnBackStackChangedListener listener) => _backStackListeners.Add(listener);

        public void RemoveOnBackStackChangedListener(IOnBackStackChangedListener listener) => _backStackListeners.Remove(listener);

        public FragmentTransaction BeginTransaction() => new BackStackRecord(this);

        public Fragment FindFragmentById(int id)
        {
            var f = Added.LastOrDefault(x => x.Id == id);
            if (f != null)
            {
                return f;
            }
            foreach (var r in _backStack.AsEnumerable().Reverse())
            {
                f = r.RemovedFragments.LastOrDefault(x => x.Id == id);
                if (f != null)
                {
                    return f;
                }
            }
            return null;
        }

        public Fragment FindFragmentByTag(string tag)
        {
            if (tag == null)
            {
                return null;
            }
            var f = Added.LastOrDefault(x => x.Tag == tag);
            if (f != null)
            {
                return f;
            }
            foreach (var r in _backStack.AsEnumerable().Reverse())
            {
                f = r.RemovedFragments.LastOrDefault(x => x.Tag == tag);
                if (f != null)
                {
                    return f;
                }
            }
            return null;
        }

        public void PutFragment(Bundle bundle, string key, Fragment fragment) => bundle.PutInt(key, fragment.Index);

        public Fragment GetFragment(Bundle bundle, string key)
        {
            var index = bundle.GetInt(key, -1);
            // An absent key gives null, as in the support library. But an index with no added
            // fragment also gives null here, where the support library throws
            // IllegalStateException.
            return index < 0 ? null : Added.FirstOrDefault(f => f.Index == index);
        }

        /// <summary>
        /// Returns an empty SavedState that writes nothing to a parcel. The support library
        /// captures the fragment's saved state.
        /// </summary>
        public Fragment.SavedState SaveFragmentInstanceState(Fragment f) => new Fragment.SavedState();

        /// <summary>
        /// The recursive flag is ignored, so callbacks registered here hear only this manager's own
        /// fragments. The support library with recursive true also reports the fragments of child
        /// managers.
        /// </summary>
        public void RegisterFragmentLifecycleCallbacks(FragmentLifecycleCallbacks cb, bool recursive) => _lifecycleCallbacks.Add(cb);

        public void UnregisterFragmentLifecycleCallbacks(FragmentLifecycleCallbacks cb) => _lifecycleCallbacks.Remove(cb);

        private readonly List<FragmentLifecycleCallbacks> _lifecycleCallbacks = new List<FragmentLifecycleCallbacks>();

        // ----- transactions

        internal int Enqueue(BackStackRecord record, bool now)
        {
            if (now)
            {
                Run(record);
                return record.Id;
            }
            _pending.Add(record);
            if (!_executePosted)
            {
                _executePosted = true;
                Device.Queue.Post(() =>
                {
                    _executePosted = false;
                    ExecutePendingTransactions();
                });
            }
            return record.Id;
        }

        public bool ExecutePendingTransactions()
        {
            if (_executing)
            {
                return false;
            }
            bool any = false;
            _executing = true;
            try
            {
                while (_pending.Count > 0)
                {
                    var r = _pending[0];
                    _pending.RemoveAt(0);
                    Run(r);
                    any = true;
                }
            }
            finally
            {
                _executing = false;
            }
            foreach (var f in Added.ToList())
            {
                f.ChildManagerIfAny?.ExecutePendingTransactions();
            }
            return any;
        }

        private void Run(BackStackRecord r)
        {
            r.Execute(false);
            if (r.AddToBackStackFlag)
            {
                r.Id = _backStack.Count;
                _backStack.Add(r);
                NotifyBackStackChanged();
            }
            HostActivity?.InvalidateOptionsMenu();
        }

        private void NotifyBackStackChanged()
        {
            foreach (var l in _backStackListeners.ToList())
            {
                l.OnBackStackChanged();
            }
            BackStackChanged?.Invoke(this, EventArgs.Empty);
        }

        public void PopBackStack() => Device.Queue.Post(() => PopBackStackImmediate());

        public void PopBackStack(string name, int flags) => Device.Queue.Post(() => PopBackStackImmediate(name, flags));

        public void PopBackStack(int id, int flags) => Device.Queue.Post(() => PopBackStackImmediate(id, flags));

        public bool PopBackStackImmediate()
        {
            ExecutePendingTransactions();
            if (_backStack.Count == 0)
            {
                return false;
            }
            var r = _backStack[_backStack.Count - 1];
            _backStack.RemoveAt(_backStack.Count - 1);
            r.Execute(true);
            NotifyBackStackChanged();
            HostActivity?.InvalidateOptionsMenu();
            return true;
        }

        public bool PopBackStackImmediate(string name, int flags)
        {
            ExecutePendingTransactions();
            int index = name == null ? _backStack.Count - 1 : _backStack.FindLastIndex(r => r.Name == name);
            if (index < 0)
            {
                return false;
            }
            if ((flags & PopBackStackInclusive) == 0)
            {
                index++;
            }
            if (index >= _backStack.Count)
            {
                return false;
            }
            while (_backStack.Count > index)
            {
                var r = _backStack[_backStack.Count - 1];
                _backStack.RemoveAt(_backStack.Count - 1);
                r.Execute(true);
            }
            NotifyBackStackChanged();
            return true;
        }

        public bool PopBackStackImmediate(int id, int flags)
        {
            if (id < 0 || id >= _backStack.Count)
            {
                return false;
            }
            // Here the id is an index into the back stack, and the pop goes by that entry's name.
            // An entry with a null name therefore pops only the top entry (inclusive) or nothing.
            // The support library pops back to the entry with that exact id and throws
            // IllegalArgumentException for a negative id.
            return PopBackStackImmediate(_backStack[id].Name, flags);
        }

        // ----- operations

        internal void AddFragment(Fragment f, int containerId, string tag)
        {
            if (f.Manager != null && f.Manager != this)
            {
                throw new Java.Lang.IllegalStateException($"Fragment {f} is already added to another FragmentManager");
            }
            if (Added.Contains(f))
            {
                throw new Java.Lang.IllegalStateException("Fragment already added: " + f);
            }
            f.Manager = this;
            if (f.Index < 0)
            {
                f.Index = _nextIndex++;
            }
            if (tag != null)
            {
                f.Tag = tag;
            }
            if (containerId != 0)
            {
                f.ContainerId = containerId;
                f.Id = containerId;
            }
            f.IsRemoving = false;
            Added.Add(f);
            MoveToState(f, _state);
            HostActivity?.NotifyAttachFragment(f);
        }

        internal void RemoveFragment(Fragment f, bool keepInstance)
        {
            if (!Added.Remove(f))
            {
                return;
            }
            f.IsRemoving = true;
            MoveToState(f, keepInstance ? FragmentState.Created : FragmentState.Initializing);
            if (!keepInstance)
            {
                f.Manager = null;
            }
        }

        internal void HideFragment(Fragment f, bool hide)
        {
            if (f.IsHidden == hide)
            {
                return;
            }
            f.IsHidden = hide;
            if (f.View != null)
            {
                f.View.Visibility = hide ? ViewStates.Gone : ViewStates.Visible;
            }
            f.OnHiddenChanged(hide);
        }

        internal void DetachFragment(Fragment f)
        {
            if (f.IsDetached)
            {
                return;
            }
            f.IsDetached = true;
            if (f.State > FragmentState.Created)
            {
                MoveToState(f, FragmentState.Created);
            }
            Added.Remove(f);
        }

        internal void AttachFragment(Fragment f)
        {
            if (!f.IsDetached)
            {
                return;
            }
            f.IsDetached = false;
            if (!Added.Contains(f))
            {
                Added.Add(f);
            }
            MoveToState(f, _state);
        }

        /// <summary>A &lt;fragment&gt; in a layout: created at once and its view handed to the inflater.</summary>
        internal View AddFromLayout(Type type, int id, string tag, ViewGroup parent, IAttributeSet attrs)
        {
            var existing = id != 0 ? FindFragmentById(id) : FindFragmentByTag(tag);
            if (existing != null && existing.View != null)
            {
                return existing.View;
            }
            var f = (Fragment)Activator.CreateInstance(type);
            f.FromLayout = true;
            f.Manager = this;
            f.Index = _nextIndex++;
            f.Id = id != 0 ? id : parent?.Id ?? 0;
            f.Tag = tag;
            Added.Add(f);
            f.OnInflate(HostActivity, attrs, null);
            MoveToState(f, FragmentState.Created);
            f.View = f.OnCreateView(f.OnGetLayoutInflater(null), parent, null);
            f.ViewFromLayout = true;
            if (f.View != null)
            {
                f.OnViewCreated(f.View, null);
            }
            MoveToState(f, _state);
            return f.View;
        }

        // ----- state

        internal void DispatchState(FragmentState state)
        {
            _state = state;
            ExecutePendingTransactionsIfHosted();
            foreach (var f in Added.ToList())
            {
                MoveToState(f, state);
            }
        }

        private void ExecutePendingTransactionsIfHosted()
        {
            if (_state >= FragmentState.Created && !_executing)
            {
                ExecutePendingTransactions();
            }
        }

        internal void DispatchDestroy()
        {
            _state = FragmentState.Initializing;
            _pending.Clear();
            foreach (var f in Added.ToList())
            {
                MoveToState(f, FragmentState.Initializing);
            }
            foreach (var r in _backStack)
            {
                foreach (var f in r.RemovedFragments.Where(x => x.State > FragmentState.Initializing))
                {
                    MoveToState(f, FragmentState.Initializing);
                }
            }
            IsDestroyed = true;
        }

        internal FragmentState CurrentState => _state;

        private ViewGroup FindContainer(int id)
        {
            if (ParentFragment != null)
            {
                return ParentFragment.View?.FindViewById(id) as ViewGroup;
            }
            return HostActivity?.FindViewById(id) as ViewGroup;
        }

        internal void MoveToState(Fragment f, FragmentState target)
        {
            if (f.IsDetached && target > FragmentState.Created)
            {
                target = FragmentState.Created;
            }
            while (f.State < target)
            {
                switch (f.State)
                {
                    case FragmentState.Initializing:
                        f.Manager = this;
                        foreach (var cb in _lifecycleCallbacks.ToList())
                        {
                            cb.OnFragmentPreAttached(this, f, HostActivity);
                        }
#pragma warning disable CS0612, CS0618
                        // Both attach overloads are called directly here, so OnAttach(Activity)
                        // runs even when an override of OnAttach(Context) skips the base call. In
                        // the support library it is the base OnAttach(Context) that calls
                        // OnAttach(Activity).
                        f.OnAttach((Context)HostActivity);
                        f.OnAttach((Android.App.Activity)HostActivity);
#pragma warning restore CS0612, CS0618
                        ParentFragment?.OnAttachFragment(f);
                        foreach (var cb in _lifecycleCallbacks.ToList())
                        {
                            cb.OnFragmentAttached(this, f, HostActivity);
                        }
                        f.OnCreate(f.SavedStateBundle);
                        f.State = FragmentState.Created;
                        f.ChildManagerIfAny?.DispatchState(FragmentState.Created);
                        foreach (var cb in _lifecycleCallbacks.ToList())
                        {
                            cb.OnFragmentCreated(this, f, f.SavedStateBundle);
                        }
                        break;
                    case FragmentState.Created:
                        if (!f.ViewFromLayout)
                        {
                            CreateView(f);
                        }
                        f.OnActivityCreated(f.SavedStateBundle);
                        f.State = FragmentState.ActivityCreated;
                        if (f.View != null)
                        {
                            f.OnViewStateRestored(f.SavedStateBundle);
                        }
                        f.ChildFragmentManager.DispatchState(FragmentState.ActivityCreated);
                        break;
                    case FragmentState.ActivityCreated:
                        f.OnStart();
                        f.State = FragmentState.Started;
                        f.ChildManagerIfAny?.DispatchState(FragmentState.Started);
                        foreach (var cb in _lifecycleCallbacks.ToList())
                        {
                            cb.OnFragmentStarted(this, f);
                        }
                        break;
                    case FragmentState.Started:
                        // as the support library does: the fragment is resumed while OnResume runs
                        f.State = FragmentState.Resumed;
                        f.OnResume();
                        f.ChildManagerIfAny?.DispatchState(FragmentState.Resumed);
                        foreach (var cb in _lifecycleCallbacks.ToList())
                        {
                            cb.OnFragmentResumed(this, f);
                        }
                        break;
                }
            }
            while (f.State > target)
            {
                switch (f.State)
                {
                    case FragmentState.Resumed:
                        f.ChildManagerIfAny?.DispatchState(FragmentState.Started);
                        f.OnPause();
                        f.State = FragmentState.Started;
                        break;
                    case FragmentState.Started:
                        f.ChildManagerIfAny?.DispatchState(FragmentState.ActivityCreated);
                        f.OnStop();
                        f.State = FragmentState.ActivityCreated;
                        break;
                    case FragmentState.ActivityCreated:
                        f.ChildManagerIfAny?.DispatchState(FragmentState.Created);
                        if (f.View != null || f is DialogFragment)
                        {
                            f.OnDestroyView();
                        }
                        if (f.View?.Parent is ViewGroup parent)
                        {
                            parent.RemoveView(f.View);
                        }
                        f.View = null;
                        f.ViewFromLayout = false;
                        f.State = FragmentState.Created;
                        break;
                    case FragmentState.Created:
                        f.ChildManagerIfAny?.DispatchDestroy();
                        f.OnDestroy();
                        f.OnDetach();
                        f.State = FragmentState.Initializing;
                        foreach (var cb in _lifecycleCallbacks.ToList())
                        {
                            cb.OnFragmentDetached(this, f);
                        }
                        break;
                }
            }
        }

        private void CreateView(Fragment f)
        {
            ViewGroup container = null;
            if (f.ContainerId != 0)
            {
                container = FindContainer(f.ContainerId);
                if (container == null)
                {
                    var name = ResourceTable.NameOf(f.ContainerId, "id") ?? "unknown";
                    throw new Java.Lang.IllegalArgumentException($"No view found for id 0x{f.ContainerId:x} ({name}) for fragment {f}");
                }
            }
            var inflater = f.OnGetLayoutInflater(f.SavedStateBundle);
            var view = f.OnCreateView(inflater, container, f.SavedStateBundle);
            f.View = view;
            if (view != null)
            {
                if (container != null)
                {
                    if (view.Parent is ViewGroup old)
                    {
                        old.RemoveView(view);
                    }
                    container.AddView(view);
                }
                if (f.IsHidden)
                {
                    view.Visibility = ViewStates.Gone;
                }
                f.OnViewCreated(view, f.SavedStateBundle);
            }
        }

        /// <summary>All fragments whose menus count (visible, with an options menu), children after their parent.</summary>
        internal IEnumerable<Fragment> MenuFragments()
        {
            foreach (var f in Added.ToList())
            {
                if (f.IsHidden || f.State < FragmentState.Created)
                {
                    continue;
                }
                if (f.HasOptionsMenu && f.IsMenuVisible)
                {
                    yield return f;
                }
                if (f.ChildManagerIfAny != null)
                {
                    foreach (var c in f.ChildManagerIfAny.MenuFragments())
                    {
                        yield return c;
                    }
                }
            }
        }

        internal IEnumerable<Fragment> AllFragments()
        {
            foreach (var f in Added.ToList())
            {
                yield return f;
                if (f.ChildManagerIfAny != null)
                {
                    foreach (var c in f.ChildManagerIfAny.AllFragments())
                    {
                        yield return c;
                    }
                }
            }
        }

        internal Fragment FindByIndexDeep(int index) => AllFragments().FirstOrDefault(f => f.Index == index);

        public interface IOnBackStackChangedListener : IJavaObject
        {
            void OnBackStackChanged();
        }

        /// <summary>
        /// Only pre-attach, attach, create, start, resume and detach are reported here. The support
        /// library also has callbacks for view creation, pause, stop, view destruction, destruction
        /// and saved state.
        /// </summary>
        public abstract class FragmentLifecycleCallbacks : Java.Lang.Object
        {
            public virtual void OnFragmentPreAttached(FragmentManager fm, Fragment f, Context context)
            {
            }

            public virtual void OnFragmentAttached(FragmentManager fm, Fragment f, Context context)
            {
            }

            public virtual void OnFragmentCreated(FragmentManager fm, Fragment f, Bundle savedInstanceState)
            {
            }

            public virtual void OnFragmentStarted(FragmentManager fm, Fragment f)
            {
            }

            public virtual void OnFragmentResumed(FragmentManager fm, Fragment f)
            {
            }

            public virtual void OnFragmentDetached(FragmentManager fm, Fragment f)
            {
            }
        }
    }

    public abstract class FragmentTransaction : Java.Lang.Object
    {
        public const int TransitNone = 0;
        public const int TransitFragmentOpen = 4097;
        public const int TransitFragmentClose = 8194;
        public const int TransitFragmentFade = 4099;

        public abstract FragmentTransaction Add(Fragment fragment, string tag);
        public abstract FragmentTransaction Add(int containerViewId, Fragment fragment);
        public abstract FragmentTransaction Add(int containerViewId, Fragment fragment, string tag);
        public abstract FragmentTransaction Replace(int containerViewId, Fragment fragment);
        public abstract FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag);
        public abstract FragmentTransaction Remove(Fragment fragment);
        public abstract FragmentTransaction Hide(Fragment fragment);
        public abstract FragmentTransaction Show(Fragment fragment);
        public abstract FragmentTransaction Detach(Fragment fragment);
        public abstract FragmentTransaction Attach(Fragment fragment);
        public abstract FragmentTransaction AddToBackStack(string name);
        public abstract FragmentTransaction DisallowAddToBackStack();
        public abstract FragmentTransaction SetCustomAnimations(int enter, int exit);
        public abstract FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit);
        public abstract FragmentTransaction SetTransition(int transit);
        public abstract FragmentTransaction SetTransitionStyle(int styleRes);
        public abstract FragmentTransaction SetReorderingAllowed(bool reorderingAllowed);
        public abstract FragmentTransaction SetPrimaryNavigationFragment(Fragment fragment);
        public abstract FragmentTransaction SetBreadCrumbTitle(string text);
        public abstract FragmentTransaction AddSharedElement(View sharedElement, string name);
        public abstract FragmentTransaction RunOnCommit(Action runnable);
        public abstract bool IsAddToBackStackAllowed { get; }
        public abstract bool IsEmpty { get; }
        public abstract int Commit();
        public abstract int CommitAllowingStateLoss();
        public abstract void CommitNow();
        public abstract void CommitNowAllowingStateLoss();
    }

    internal sealed class BackStackRecord : FragmentTransaction, IBackStackEntry
    {
        private enum Op
        {
            Add,
            Replace,
            Remove,
            Hide,
            Show,
            Detach,
            Attach,
        }

        private readonly FragmentManager _manager;
        private readonly List<(Op Op, Fragment Fragment, int ContainerId, string Tag)> _ops = new List<(Op, Fragment, int, string)>();
        private readonly List<(Fragment Fragment, List<Fragment> Replaced)> _replaced = new List<(Fragment, List<Fragment>)>();
        private readonly List<Action> _onCommit = new List<Action>();
        private bool _committed;
        private bool _allowBackStack = true;

        public BackStackRecord(FragmentManager manager)
        {
            _manager = manager;
        }

        public int Id { get; set; } = -1;

        public string Name { get; private set; }

        public bool AddToBackStackFlag { get; private set; }

        /// <summary>Fragments this record took off the screen and keeps for the way back.</summary>
        public IEnumerable<Fragment> RemovedFragments => _ops.Where(o => o.Op == Op.Remove).Select(o => o.Fragment).Concat(_replaced.SelectMany(r => r.Replaced));

        private FragmentTransaction Do(Op op, Fragment f, int containerId = 0, string tag = null)
        {
            if (f == null)
            {
                throw new Java.Lang.IllegalArgumentException("Fragment must not be null");
            }
            _ops.Add((op, f, containerId, tag));
            return this;
        }

        public override FragmentTransaction Add(Fragment fragment, string tag) => Do(Op.Add, fragment, 0, tag);
        public override FragmentTransaction Add(int containerViewId, Fragment fragment) => Do(Op.Add, fragment, containerViewId);
        public override FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Do(Op.Add, fragment, containerViewId, tag);
        public override FragmentTransaction Replace(int containerViewId, Fragment fragment) => Do(Op.Replace, fragment, containerViewId);
        public override FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Do(Op.Replace, fragment, containerViewId, tag);
        public override FragmentTransaction Remove(Fragment fragment) => Do(Op.Remove, fragment);
        public override FragmentTransaction Hide(Fragment fragment) => Do(Op.Hide, fragment);
        public override FragmentTransaction Show(Fragment fragment) => Do(Op.Show, fragment);
        public override FragmentTransaction Detach(Fragment fragment) => Do(Op.Detach, fragment);
        public override FragmentTransaction Attach(Fragment fragment) => Do(Op.Attach, fragment);

        public override FragmentTransaction AddToBackStack(string name)
        {
            if (!_allowBackStack)
            {
                throw new Java.Lang.IllegalStateException("This FragmentTransaction is not allowed to be added to the back stack.");
            }
            AddToBackStackFlag = true;
            Name = name;
            return this;
        }

        public override FragmentTransaction DisallowAddToBackStack()
        {
            _allowBackStack = false;
            return this;
        }

        /// <summary>
        /// Animations, transitions, reordering, bread crumbs and shared elements are accepted and
        /// ignored, so transactions always run without them.
        /// </summary>
        public override FragmentTransaction SetCustomAnimations(int enter, int exit) => this;
        public override FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit) => this;
        public override FragmentTransaction SetTransition(int transit) => this;
        public override FragmentTransaction SetTransitionStyle(int styleRes) => this;
        public override FragmentTransaction SetReorderingAllowed(bool reorderingAllowed) => this;
        public override FragmentTransaction SetBreadCrumbTitle(string text) => this;
        public override FragmentTransaction AddSharedElement(View sharedElement, string name) => this;

        public override FragmentTransaction SetPrimaryNavigationFragment(Fragment fragment)
        {
            _manager.PrimaryNavigationFragment = fragment;
            return this;
        }

        public override FragmentTransaction RunOnCommit(Action runnable)
        {
            _onCommit.Add(runnable);
            return this;
        }

        public override bool IsAddToBackStackAllowed => _allowBackStack;

        public override bool IsEmpty => _ops.Count == 0;

        private void CheckCommit()
        {
            if (_committed)
            {
                throw new Java.Lang.IllegalStateException("commit already called");
            }
            _committed = true;
        }

        public override int Commit()
        {
            CheckCommit();
            return _manager.Enqueue(this, false);
        }

        /// <summary>
        /// Same as Commit here. Because this stub never saves state, Commit itself never throws for
        /// state loss the way the support library's does.
        /// </summary>
        public override int CommitAllowingStateLoss() => Commit();

        public override void CommitNow()
        {
            CheckCommit();
            if (AddToBackStackFlag)
            {
                throw new Java.Lang.IllegalStateException("This transaction is already being added to the back stack");
            }
            _manager.Enqueue(this, true);
        }

        public override void CommitNowAllowingStateLoss() => CommitNow();

        /// <summary>Runs the operations (or, popping, undoes them in reverse).</summary>
        public void Execute(bool pop)
        {
            var keep = AddToBackStackFlag;
            if (!pop)
            {
                foreach (var (op, f, containerId, tag) in _ops)
                {
                    switch (op)
                    {
                        case Op.Add:
                            _manager.AddFragment(f, containerId, tag);
                            break;
                        case Op.Replace:
                            var replaced = _manager.Added.Where(x => x.ContainerId == containerId && x != f).ToList();
                            foreach (var old in replaced)
                            {
                                _manager.RemoveFragment(old, keep);
                            }
                            _replaced.Add((f, replaced));
                            _manager.AddFragment(f, containerId, tag);
                            break;
                        case Op.Remove:
                            _manager.RemoveFragment(f, keep);
                            break;
                        case Op.Hide:
                            _manager.HideFragment(f, true);
                            break;
                        case Op.Show:
                            _manager.HideFragment(f, false);
                            break;
                        case Op.Detach:
                            _manager.DetachFragment(f);
                            break;
                        case Op.Attach:
                            _manager.AttachFragment(f);
                            break;
                    }
                }
                foreach (var a in _onCommit)
                {
                    a();
                }
                return;
            }
            foreach (var (op, f, containerId, tag) in _ops.AsEnumerable().Reverse())
            {
                switch (op)
                {
                    case Op.Add:
                        _manager.RemoveFragment(f, false);
                        break;
                    case Op.Replace:
                        _manager.RemoveFragment(f, false);
                        foreach (var old in _replaced.Where(r => r.Fragment == f).SelectMany(r => r.Replaced))
                        {
                            _manager.AddFragment(old, old.ContainerId, null);
                        }
                        break;
                    case Op.Remove:
                        _manager.AddFragment(f, f.ContainerId, null);
                        break;
                    case Op.Hide:
                        _manager.HideFragment(f, false);
                        break;
                    case Op.Show:
                        _manager.HideFragment(f, true);
                        break;
                    case Op.Detach:
                        _manager.AttachFragment(f);
                        break;
                    case Op.Attach:
                        _manager.DetachFragment(f);
                        break;
                }
            }
        }
    }

    /// <summary>An activity hosting support fragments.</summary>
    [Register("android/support/v4/app/FragmentActivity")]
    public class FragmentActivity : Android.App.Activity
    {
        private FragmentManager _fragments;
        private readonly Dictionary<int, int> _requestFragments = new Dictionary<int, int>();
        private int _nextRequest = 1;

        public FragmentActivity()
        {
        }

        protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public FragmentManager SupportFragmentManager => _fragments ?? (_fragments = new FragmentManager(this, null));

        public virtual void OnAttachFragment(Fragment fragment)
        {
        }

        internal void NotifyAttachFragment(Fragment fragment) => OnAttachFragment(fragment);

        public void SupportInvalidateOptionsMenu() => InvalidateOptionsMenu();

        /// <summary>
        /// Finishes at once. The support library plays the exit transition first where the platform
        /// supports it.
        /// </summary>
        public void SupportFinishAfterTransition() => Finish();

        public void SupportPostponeEnterTransition()
        {
        }

        public void SupportStartPostponedEnterTransition()
        {
        }

        internal void StartActivityFromFragment(Fragment fragment, Intent intent, int requestCode)
        {
            if (requestCode == -1)
            {
                StartActivity(intent);
                return;
            }
            if ((requestCode & 0xffff0000) != 0)
            {
                throw new Java.Lang.IllegalArgumentException("Can only use lower 16 bits for requestCode");
            }
            var slot = _nextRequest++;
            _requestFragments[slot] = fragment.Index;
            StartActivityForResult(intent, (slot << 16) + (requestCode & 0xffff));
        }

        public void StartActivityFromFragment(Fragment fragment, Intent intent, int requestCode, Bundle options) => StartActivityFromFragment(fragment, intent, requestCode);

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            var slot = requestCode >> 16;
            if (slot != 0 && _requestFragments.TryGetValue(slot, out var index))
            {
                _requestFragments.Remove(slot);
                var fragment = SupportFragmentManager.FindByIndexDeep(index);
                if (fragment == null)
                {
                    Device.Log("W", "FragmentActivity", $"Activity result no fragment exists for index: 0x{requestCode:x}");
                    return;
                }
                fragment.OnActivityResult(requestCode & 0xffff, resultCode, data);
                return;
            }
            base.OnActivityResult(requestCode, resultCode, data);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // as on a device: fragments committed from here on are created at once
            SupportFragmentManager.DispatchState(FragmentState.Created);
        }

        internal override void AfterCreate(Bundle savedInstanceState)
        {
            if (SupportFragmentManager.CurrentState < FragmentState.Created)
            {
                SupportFragmentManager.DispatchState(FragmentState.Created);
            }
        }

        internal override void AfterStart()
        {
            SupportFragmentManager.DispatchState(FragmentState.ActivityCreated);
            SupportFragmentManager.DispatchState(FragmentState.Started);
        }

        internal override void AfterResume()
        {
            base.AfterResume();
            SupportFragmentManager.DispatchState(FragmentState.Resumed);
        }

        internal override void BeforePause() => SupportFragmentManager.DispatchState(FragmentState.Started);

        internal override void BeforeStop() => SupportFragmentManager.DispatchState(FragmentState.ActivityCreated);

        internal override void BeforeDestroy() => SupportFragmentManager.DispatchDestroy();

        internal override bool HandleBackInFragments()
        {
            var fm = SupportFragmentManager;
            var primary = fm.PrimaryNavigationFragment?.ChildManagerIfAny;
            if (primary != null && primary.PopBackStackImmediate())
            {
                return true;
            }
            return fm.PopBackStackImmediate();
        }

        internal override void CreateOptionsMenuInFragments(IMenu menu)
        {
            foreach (var f in SupportFragmentManager.MenuFragments())
            {
                f.OnCreateOptionsMenu(menu, MenuInflater);
            }
        }

        internal override void PrepareOptionsMenuInFragments(IMenu menu)
        {
            foreach (var f in SupportFragmentManager.MenuFragments())
            {
                f.OnPrepareOptionsMenu(menu);
            }
        }

        internal override bool DispatchOptionsItemToFragments(IMenuItem item)
        {
            foreach (var f in SupportFragmentManager.MenuFragments())
            {
                if (f.OnOptionsItemSelected(item))
                {
                    return true;
                }
            }
            return false;
        }

        static FragmentActivity()
        {
            LayoutInflater.FragmentInflation.Handler = (context, parent, type, id, tag, attrs) =>
            {
                var activity = FindActivity(context) ?? throw new InflateException("a <fragment> needs a FragmentActivity");
                return activity.SupportFragmentManager.AddFromLayout(type, id, tag, parent, attrs);
            };
        }

        private static FragmentActivity FindActivity(Context context)
        {
            while (context != null)
            {
                if (context is FragmentActivity a)
                {
                    return a;
                }
                var next = (context as ContextWrapper)?.BaseContext;
                if (next == context)
                {
                    break;
                }
                context = next;
            }
            return ActivityManager.Top as FragmentActivity;
        }
    }

    /// <summary>A fragment shown in a dialog window.</summary>
    public class DialogFragment : Fragment, IDialogInterfaceOnCancelListener, IDialogInterfaceOnDismissListener
    {
        public const int StyleNormal = 0;
        public const int StyleNoTitle = 1;
        public const int StyleNoFrame = 2;
        public const int StyleNoInput = 3;

        private bool _dismissed;
        private bool _viewDestroyed;
        private bool _cancelable = true;

        public DialogFragment()
        {
        }

        protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Dialog Dialog { get; private set; }

        public bool ShowsDialog { get; set; } = true;

        public int Theme { get; private set; }

        public int Style { get; private set; }

        public bool Cancelable
        {
            get => _cancelable;
            set
            {
                _cancelable = value;
                Dialog?.SetCancelable(value);
            }
        }

        public void SetStyle(int style, int theme)
        {
            Style = style;
            Theme = theme;
        }

        public virtual void Show(FragmentManager manager, string tag)
        {
            _dismissed = false;
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        public int Show(FragmentTransaction transaction, string tag)
        {
            _dismissed = false;
            transaction.Add(this, tag);
            _viewDestroyed = false;
            return transaction.Commit();
        }

        public void ShowNow(FragmentManager manager, string tag)
        {
            _dismissed = false;
            manager.BeginTransaction().Add(this, tag).CommitNow();
        }

        public void Dismiss() => DismissInternal();

        public void DismissAllowingStateLoss() => DismissInternal();

        private void DismissInternal()
        {
            if (_dismissed)
            {
                return;
            }
            _dismissed = true;
            if (Dialog != null)
            {
                Dialog.Dismiss();
            }
            _viewDestroyed = true;
            if (Manager != null && IsAdded)
            {
                Manager.BeginTransaction().Remove(this).CommitAllowingStateLoss();
            }
        }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity, Theme);

        public virtual void OnCancel(IDialogInterface dialog)
        {
        }

        public virtual void OnDismiss(IDialogInterface dialog)
        {
            if (!_viewDestroyed)
            {
                DismissInternal();
            }
        }

        public override LayoutInflater OnGetLayoutInflater(Bundle savedInstanceState)
        {
            if (!ShowsDialog)
            {
                return base.OnGetLayoutInflater(savedInstanceState);
            }
            if (Dialog == null)
            {
                Dialog = OnCreateDialog(savedInstanceState);
                if (Style == StyleNoInput || Style == StyleNoFrame || Style == StyleNoTitle)
                {
                    Dialog.RequestWindowFeature(WindowFeatures.NoTitle);
                }
            }
            return LayoutInflater.From(Dialog.Context ?? Activity);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            if (!ShowsDialog)
            {
                return;
            }
            if (Dialog == null)
            {
                OnGetLayoutInflater(savedInstanceState);
            }
            var view = View;
            if (view != null)
            {
                if (view.Parent != null)
                {
                    throw new Java.Lang.IllegalStateException("DialogFragment can not be attached to a container view");
                }
                Dialog.SetContentView(view);
            }
            Dialog.OwnerActivity = Activity;
            Dialog.SetCancelable(_cancelable);
            Dialog.SetOnCancelListener(this);
            Dialog.SetOnDismissListener(this);
        }

        public override void OnStart()
        {
            base.OnStart();
            if (Dialog != null && ShowsDialog)
            {
                _viewDestroyed = false;
                Dialog.Show();
            }
        }

        public override void OnStop()
        {
            base.OnStop();
            Dialog?.Hide();
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            if (Dialog != null)
            {
                _viewDestroyed = true;
                Dialog.SetOnDismissListener(null);
                Dialog.Dismiss();
                Dialog = null;
            }
        }
    }

    /// <summary>Pages that are fragments, added to the view pager's child fragment manager.</summary>
    public abstract class FragmentPagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        private readonly FragmentManager _manager;
        private FragmentTransaction _transaction;

        protected FragmentPagerAdapter(FragmentManager fm)
        {
            _manager = fm;
        }

        protected FragmentPagerAdapter(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public abstract Fragment GetItem(int position);

        public virtual long GetItemId(int position) => position;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            _transaction = _transaction ?? _manager.BeginTransaction();
            var name = "android:switcher:" + container.Id + ":" + GetItemId(position);
            var fragment = _manager.FindFragmentByTag(name);
            if (fragment != null)
            {
                _transaction.Attach(fragment);
            }
            else
            {
                fragment = GetItem(position);
                // New pages keep menu visibility and the user-visible hint true here. The support
                // library sets both false until the page becomes the primary item.
                _transaction.Add(container.Id, fragment, name);
            }
            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            _transaction = _transaction ?? _manager.BeginTransaction();
            _transaction.Detach((Fragment)@object);
        }

        public override void FinishUpdate(ViewGroup container)
        {
            if (_transaction != null)
            {
                _transaction.CommitNowAllowingStateLoss();
                _transaction = null;
            }
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object) => ((Fragment)@object).View == view;
    }

    /// <summary>
    /// Behaves exactly like FragmentPagerAdapter here, detaching pages and keeping them in the
    /// manager. The support library's state adapter removes pages and saves their state instead.
    /// </summary>
    public abstract class FragmentStatePagerAdapter : FragmentPagerAdapter
    {
        protected FragmentStatePagerAdapter(FragmentManager fm)
            : base(fm)
        {
        }

        protected FragmentStatePagerAdapter(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    public static class ActivityCompat
    {
        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode) => activity.RequestPermissions(permissions, requestCode);

        /// <summary>
        /// Always false here.
        /// </summary>
        public static bool ShouldShowRequestPermissionRationale(Android.App.Activity activity, string permission) => false;

        public static void FinishAffinity(Android.App.Activity activity) => activity.FinishAffinity();

        /// <summary>
        /// The options bundle is dropped here.
        /// </summary>
        public static void StartActivityForResult(Android.App.Activity activity, Intent intent, int requestCode, Bundle options) => activity.StartActivityForResult(intent, requestCode);

        public static void InvalidateOptionsMenu(Android.App.Activity activity) => activity.InvalidateOptionsMenu();

        public static void Recreate(Android.App.Activity activity) => activity.Recreate();

        /// <summary>
        /// Always Granted here, with no check of the permission.
        /// </summary>
        public static Permission CheckSelfPermission(Context context, string permission) => Permission.Granted;

        public interface IOnRequestPermissionsResultCallback : IJavaObject
        {
            void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults);
        }
    }

    public class NotificationCompat
    {
        public class Builder : Java.Lang.Object
        {
            private readonly List<string> _text = new List<string>();

            public Builder(Context context)
            {
            }

            public Builder(Context context, string channelId)
            {
            }

            public Builder SetContentTitle(string title)
            {
                _text.Add(title);
                return this;
            }

            public Builder SetContentText(string text)
            {
                _text.Add(text);
                return this;
            }

            /// <summary>
            /// These settings are accepted and dropped. Only the title and text reach the built
            /// notification, joined in call order with ": ".
            /// </summary>
            public Builder SetSmallIcon(int icon) => this;

            public Builder SetAutoCancel(bool autoCancel) => this;

            public Builder SetOngoing(bool ongoing) => this;

            public Builder SetProgress(int max, int progress, bool indeterminate) => this;

            public Builder SetContentIntent(PendingIntent intent) => this;

            public Builder SetPriority(int pri) => this;

            public Notification Build() => new Notification(string.Join(": ", _text));
        }
    }

    public class NotificationManagerCompat : Java.Lang.Object
    {
        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();

        /// <summary>
        /// Nothing is posted and the id is ignored. Only the notification's text is recorded with
        /// Device.Record.
        /// </summary>
        public void Notify(int id, Notification notification) => Device.Record("notification: " + notification.Text);

        /// <summary>
        /// Cancelling does nothing in this stub.
        /// </summary>
        public void Cancel(int id)
        {
        }
    }

    public class TaskStackBuilder : Java.Lang.Object
    {
    }
}

namespace Android.App
{
    public class Notification : Java.Lang.Object
    {
        public Notification(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }
}
