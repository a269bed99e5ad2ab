/*
 * Defines an abstract base fragment that binds a view to a presenter held only through a weak
 * reference, with a fallback to the view proxy stored in PresentationViewProxyRepository under a
 * request code. The lifecycle runs in a fixed order. OnAttach obtains the request code, OnCreate
 * points presenter.View at this fragment, OnCreateView wires the app bar and toolbar,
 * OnViewCreated initializes widgets, restores state and configures once, and OnResume loads,
 * reloads or rebinds data. OnDestroy hands the presenter back to the proxy, and OnDetach commits
 * the pending result. Predefined buttons and navigation actions become options menu items. Each
 * selection is taken under a presenter view lock, mapped to a ViewResult and, when that result is
 * not None, used to finish the activity. The class also shows alert, input and progress dialogs
 * and snackbar notifications.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI.Properties;
using Fenrovo.CompactFramework.Localization;
using Fenrovo.CompactFramework.Utils;
using Fragment = Android.Support.V4.App.Fragment;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace Fenrovo.CompactFramework.UI
{
    /// <summary>
    /// Reprezinta baza oricarui fragment in aplicatia Android.
    /// Contine functionalitati generale necesare tuturor fragmentelor.
    /// </summary>
    /// <typeparam name="P">Instanta a presenter-ului fragmentului curent</typeparam>
    public abstract class BaseFragment<P> : Fragment, IPresentationView where P : class, IViewPresenter
    {
        /// <summary>
        /// Menu group ids used to tell selections apart in HandleMenuItemSelected. Predefined
        /// buttons are always added under group 100, and navigation actions under group 200.
        /// </summary>
        protected const int PredefinedButtonsMenuGroupId = 100;
        protected const int NavigationActionsMenuGroupId = 200;

        /// <summary>
        /// Keyed by each action's GetHashCode(), and that key is also the menu item id.
        /// Dictionary.Add throws ArgumentException when an action with the same hash code is
        /// already present.
        /// </summary>
        private readonly Dictionary<int, NavigationAction> _navigationActions = new Dictionary<int, NavigationAction>();
        /// <summary>
        /// Starts true, so the first RefreshNavigationBar call invalidates the options menu. It is
        /// then cleared until a navigation action property change sets it again.
        /// </summary>
        private bool _shouldRefreshNavigationBarButtons = true;

        /// <summary>
        /// Obtained in OnAttach and used as the key for every repository lookup, including
        /// GetViewProxy and CommitPendingViewResult.
        /// </summary>
        int _requestCode;
        /// <summary>
        /// Null when the attaching context does not implement IFragmentWatcher. It is cleared in
        /// OnDetach.
        /// </summary>
        IFragmentWatcher _watcher;

        // folosim weak reference pentru presenter, deoarece acest presenter va fi instantiat aici si pastrat ca proprietate
        // doar ca sa putem sa-i setam interfata view. Daca nu am folosi _presenterRef, si am tine referinta directa la instanta (nu weak)
        // s-ar crea un chiclu mort deoarece si View si Presenterul ar tine o referinta unul catre celalalt.
        // aici asta nu e o problema, deoarece referinta principala e pastrata de view proxy repository...
        System.WeakReference<P> _presenterRef;
        /// <summary>
        /// Written only through the Result setter, where any value other than None finishes the
        /// activity.
        /// </summary>
        ViewResult _viewResult;
        /// <summary>
        /// Set by HandlePredefinedButtonAsync from OnSaveData and copied into the view proxy. For
        /// buttons that do not save, it keeps whatever an earlier save left.
        /// </summary>
        ViewResult _savingResult;

        AppBarLayout _appBar;
        /// <summary>
        /// Tracks the last state reported by OnAppBarOffsetChanged and starts at the enum's default
        /// value.
        /// </summary>
        AppBarState _appBarState;
        CollapsingToolbarLayout _toolbarLayout;
        ImageView _toolbarBackground;
        Toolbar _toolbar;
        string _title;
        string _subtitle;
        PredefinedButtons _buttons;
        PresentationMode _mode;
        /// <summary>
        /// Set when HideOverlayViewAsync runs while the fragment is not resumed, so that OnResume
        /// can dismiss the overlay later.
        /// </summary>
        bool _shouldHideOverlayView;
        bool _isBusy;
        /// <summary>
        /// Saved to and restored from the bundle, so a recreated view does not add the predefined
        /// actions or call ConfigureView a second time.
        /// </summary>
        bool _isConfigured;
        bool _isDataLoaded;
        /// <summary>
        /// True only after Result has been set to a value other than None. OnStop then asks the
        /// presenter to unload data.
        /// </summary>
        bool _shouldUnloadData;
        /// <summary>
        /// True only while presenter.UnloadData runs, and exposed to subclasses through
        /// IsDataUnloading.
        /// </summary>
        bool _isDataUnloading;
        string _navigationActionsImageName;
        bool _suppressNavigationActionsChangeNotifications;

        ExecutionWatcher _executionWatcher;

        protected BaseFragment()
        {
            // Defaults: Close maps to OK, Save closes the view, and closing asks for confirmation.
            // The default message matters because OnConfirmSaving compares against it to choose
            // which dialog to show.
            CloseButtonDefaultViewResult = ViewResult.OK;
            SaveTriggersClose = true;
            NeedsSavingConfirmation = true;
            SavingConfirmationMessage = UI.Properties.Resources.CommonTexts_SaveDataConfirmation;

            _executionWatcher = new ExecutionWatcher(Log);
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            // The key comes from the hosting activity's type, not from this fragment. It is read
            // after base.OnAttach so that Activity is available.
            _requestCode = PresentationViewProxyRepository.Instance.GetRequestCode(Activity.GetType());
            // Ordinary cast with as. A context without IFragmentWatcher leaves _watcher null, and
            // title changes then go unreported.
            _watcher = context as IFragmentWatcher;

            Log.Info($"{Handle}: OnAttach (_requestCode={_requestCode})");
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Arguments is null when the fragment was created without a bundle. In that case
            // InitializeFromArguments is skipped, so subclasses cannot rely on it having run.
            var args = Arguments;
            if (args != null)
                InitializeFromArguments(args);

            // Without this flag Android would never call OnCreateOptionsMenu or
            // OnOptionsItemSelected for this fragment.
            HasOptionsMenu = true;

            // The getter may reach the repository's view proxy. Assigning View replaces that proxy
            // as the presenter's view until OnDestroy hands it back.
            var presenter = Presenter;
            if (presenter != null)
            {
                presenter.View = this;

                Log.Info($"OnCreate: set presenter.View={this}");
            }
            else
                Log.Info($"OnCreate: presenter is null");
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Log.Info($"{Handle}: OnCreateView");

            // attachToRoot is false because the fragment manager inserts the returned view itself.
            // The container only supplies layout parameters.
            var view = inflater.Inflate(FragmentLayoutId, container, false);

            // The host must be a BaseActivity, otherwise this cast throws InvalidCastException.
            // Mode and buttons are read once per created view.
            _mode = ((BaseActivity)Activity).PresentationMode;
            _buttons = ((BaseActivity)Activity).PredefinedButtons;

            // Every app bar element is optional. Each lookup is null-checked, so layouts without
            // an appBar, toolbarLayout or toolbar still work.
            _appBar = view.FindViewById<AppBarLayout>(Resource.Id.appBar);
            if (_appBar != null)
                _appBar.OffsetChanged += OnAppBarOffsetChanged;

            _toolbarLayout = view.FindViewById<CollapsingToolbarLayout>(Resource.Id.toolbarLayout);
            if (_toolbarLayout != null)
                _toolbarBackground = _toolbarLayout.FindViewById<ImageView>(Resource.Id.toolbarBackground);

            _toolbar = view.FindViewById<Toolbar>(Resource.Id.toolbar);
            // Making the fragment's toolbar the activity's support action bar means the
            // SupportActionBar read below, and later subtitle changes, act on this toolbar.
            if (_toolbar != null)
                ((BaseActivity)Activity).SetSupportActionBar(_toolbar);

            var sab = ((BaseActivity)Activity).SupportActionBar;
            // When Close or Cancel is among the buttons, it is shown as the home-as-up close icon
            // instead of a menu item. Its press arrives as Android's Home id in
            // HandleMenuItemSelected.
            if (sab != null && IsDismissButton(_buttons))
            {
                sab.SetHomeAsUpIndicator(Resource.Drawable.ActionClose);
                sab.SetHomeButtonEnabled(true);
                sab.SetDisplayHomeAsUpEnabled(true);
            }

            return view;
        }

        /// <summary>
        /// Sealed so the order cannot change. Widgets exist before state is restored into them, and
        /// the restored _isConfigured is known before OnConfigureView decides whether to configure.
        /// </summary>
        public sealed override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            InitializeWidgets(view);

            if (savedInstanceState != null)
                OnRestoreInstanceState(savedInstanceState);

            // permite sa se configureze dialogul dupa ce au fost initializate
            // widget-urile
            OnConfigureView();
        }

        /// <summary>
        /// Receives the non-null Arguments bundle during OnCreate, before any view exists.
        /// </summary>
        protected abstract void InitializeFromArguments(Bundle args);
        /// <summary>
        /// Layout resource inflated by OnCreateView. It may contain the optional appBar,
        /// toolbarLayout and toolbar ids.
        /// </summary>
        protected abstract int FragmentLayoutId { get; }
        protected abstract void InitializeWidgets(View view);

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            Log.Info($"{Handle}: OnActivityCreated");

            base.OnActivityCreated(savedInstanceState);

            // The logged sw value is width in pixels divided by density. For example, 1080 px at
            // density 3.0 logs 360.
            Log.Debug($"Fragment is running on {nameof(Resources.DisplayMetrics.DensityDpi)}={Resources.DisplayMetrics.DensityDpi}, "
                + $"sw={Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density}");
        }

        public override void OnStart()
        {
            Log.Info($"{Handle}: OnStart");

            base.OnStart();
        }

        /// <summary>
        /// Android does not await this async void method. The branches are exclusive and checked in
        /// order. A launching activity loads data, and a resurrected activity always reloads. A
        /// restoring activity with already loaded data only rebinds. Otherwise only a deferred
        /// overlay hide is carried out. A restore with _isDataLoaded false therefore falls through
        /// to the overlay branch.
        /// </summary>
        public override async void OnResume()
        {
            Log.Info($"{Handle}: OnResume");

            base.OnResume();

            if (((BaseActivity)Activity).IsLaunching)
            {
                // este pornit fragmentul si afiseaza lansare
                await OnLoadData();
            }
            else if (((BaseActivity)Activity).IsResurrected)
            {
                // a fost ucis activitatea si totusi este popul din back stack
                await OnResurrect();
            }
            else if ((((BaseActivity)Activity).IsRestoring) && _isDataLoaded)
            {
                OnRebindData();
            }
            else if (_shouldHideOverlayView)
            {
                await HideOverlayViewAsync();
            }
        }

        public override void OnPause()
        {
            Log.Info($"{Handle}: OnPause");

            base.OnPause();
        }

        public override void OnStop()
        {
            Log.Info($"{Handle}: OnStop");

            // Unloads only if Result was set to a non-None value. That runs before base.OnStop
            // while the presenter is still reachable.
            OnUnloadData();

            base.OnStop();
        }

        public override void OnDestroyView()
        {
            Log.Info($"{Handle}: OnDestroyView");

            // The OffsetChanged handler is detached before the app bar is disposed, so the
            // disposed wrapper holds no delegate back to this fragment.
            if (_toolbar != null)
                DisposeHelper.DisposeAndNullify(ref _toolbar);

            if (_appBar != null)
            {
                _appBar.OffsetChanged -= OnAppBarOffsetChanged;
                DisposeHelper.DisposeAndNullify(ref _appBar);
            }

            base.OnDestroyView();
        }

        public override void OnDestroy()
        {
            Log.Info($"{Handle}: OnDestroy");

            // The proxy receives the current Result and SavingResult. The presenter's view then
            // points back at the proxy, so it keeps a view after this fragment is gone. When no
            // proxy exists, presenter.View becomes null.
            var viewProxy = GetViewProxy();
            if (viewProxy != null)
                UpdateViewProxy(viewProxy);

            var presenter = Presenter;
            if (presenter != null)
            {
                // Releases any view lock still held, so that a lock taken for a menu selection
                // cannot outlive the fragment.
                presenter.ReleaseViewLock();
                presenter.View = viewProxy;
            }

            base.OnDestroy();
        }

        public override void OnDetach()
        {
            Log.Info($"{Handle}: OnDetach");

            // The pending result is committed only after base.OnDetach. Clearing Presenter empties
            // the weak target, but a later Presenter read can fetch it again from the repository
            // through _requestCode.
            _watcher = null;
            base.OnDetach();

            // comite raspunsul asociat
            PresentationViewProxyRepository
                .Instance
                .CommitPendingViewResult(_requestCode);

            // scoatem referinta la Presenter, pentru ca nu e nevoie
            Presenter = null;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            Log.Info($"{Handle}: OnSaveInstanceState(outState={outState})");

            // Keys are built with nameof so they match OnRestoreInstanceState exactly. Navigation
            // actions are stored as a JSON list of their values.
            base.OnSaveInstanceState(outState);

            // state instance management
            outState.PutString(nameof(_title), _title);
            outState.PutString(nameof(Subtitle), Subtitle);
            outState.PutBoolean(nameof(_isConfigured), _isConfigured);
            outState.PutBoolean(nameof(_isDataLoaded), _isDataLoaded);
            outState.PutBoolean(nameof(_suppressNavigationActionsChangeNotifications), _suppressNavigationActionsChangeNotifications);
            outState.PutBoolean(nameof(NeedsSavingConfirmation), NeedsSavingConfirmation);
            outState.PutString(nameof(SavingConfirmationMessage), SavingConfirmationMessage);
            outState.PutString(nameof(_navigationActions), JsonHelper.SerializeList<NavigationAction>(_navigationActions.Values.ToList()));
        }

        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            Log.Info($"{Handle}: OnRestoreInstanceState");

            // The title is restored into the field, so HandleTitleChanged does not fire. Subtitle
            // goes through its property and therefore updates the action bar.
            // NeedsSavingConfirmation defaults to true like the constructor, while
            // SavingConfirmationMessage becomes null when the key is missing.
            _title = savedInstanceState.GetString(nameof(_title), string.Empty);
            Subtitle = savedInstanceState.GetString(nameof(Subtitle));
            _isConfigured = savedInstanceState.GetBoolean(nameof(_isConfigured));
            _isDataLoaded = savedInstanceState.GetBoolean(nameof(_isDataLoaded));
            _suppressNavigationActionsChangeNotifications = savedInstanceState.GetBoolean(nameof(_suppressNavigationActionsChangeNotifications));
            NeedsSavingConfirmation = savedInstanceState.GetBoolean(nameof(NeedsSavingConfirmation), true);
            SavingConfirmationMessage = savedInstanceState.GetString(nameof(SavingConfirmationMessage));

            // With no saved actions the string is empty, and AddNavigationActions returns early on
            // a null or empty list.
            var actions = JsonHelper.DeserializeList<NavigationAction>(savedInstanceState.GetString(nameof(_navigationActions), string.Empty));
            AddNavigationActions(actions);
        }

        /// <summary>
        /// Copies the results into the proxy so the caller can read them after the fragment is
        /// destroyed. SavingResult is written through the concrete PresentationViewProxy type.
        /// </summary>
        protected virtual void UpdateViewProxy(IPresentationViewProxy viewProxy)
        {
            var instance = viewProxy as PresentationViewProxy;
            viewProxy.Result = Result;
            instance.SavingResult = SavingResult;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            Log.Info($"{Handle}: OnCreateOptionsMenu");

            base.OnCreateOptionsMenu(menu, inflater);

            // afiseaza butoanele de navigare sus
            if (_buttons != PredefinedButtons.None)
            {
                DiscoverButtons(_buttons, out PredefinedButtons firstButton, out PredefinedButtons secondButton);

                CreateMenuItem(menu, firstButton, PredefinedButtonsMenuGroupId);
                CreateMenuItem(menu, secondButton, PredefinedButtonsMenuGroupId + 1);
            }

            // afiseaza actiunile de navigare
            if (!_navigationActions.IsNullOrEmpty())
            {
                var order = 1;
                foreach (var kvp in _navigationActions)
                    CreateMenuItem(menu, NavigationActionsMenuGroupId, kvp.Key, order++, kvp.Value);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Returning true consumes the click without doing anything when the view is busy,
            // finishing or already locked. AquireLock(false) locks without marking the view busy,
            // and HandleMenuItemSelected releases the lock in its finally block.
            if (IsBusy || IsClosing || !AquireLock(false))
                return true;

            // The handler is posted to the decor view's queue, so this method returns to Android
            // before the async work starts.
            Post(async () =>
            {
                await HandleMenuItemSelected(item.GroupId, item.ItemId);
            });

            return base.OnOptionsItemSelected(item);
        }

        protected void CreateMenuItem(IMenu menu, int groupId, int itemId, int order, NavigationAction action)
        {
            // The action's hash key is used as the item id so HandleMenuItemSelected can look up
            // the action.
            var menuItem = menu.Add(groupId, itemId, order, action.Text);

            ConfigureMenuItem(menuItem, action);
        }

        protected virtual void ConfigureMenuItem(IMenuItem menuItem, NavigationAction action)
        {
            // An always-shown action gets a plain icon on the toolbar. An action kept in the
            // overflow gets an icon tinted with the primary colour, built into its title text
            // instead.
            if (!string.IsNullOrEmpty(action.ImageName))
            {
                if (action.AlwaysShown)
                    menuItem.SetIcon(ResourceHelper.GetDrawableID(action.ImageName, Activity, true));
                else
                {
                    var icon = ImageHelper.TintDrawable(Activity, action.ImageName, UIHelper.PrimaryColor);
                    menuItem.SetTitle(UIHelper.BuildIconizedText(icon, action.Text, false));
                }
            }

            menuItem.SetShowAsAction(action.AlwaysShown ? ShowAsAction.Always : ShowAsAction.Never);
            menuItem.SetEnabled(action.Enabled);
            menuItem.SetVisible(action.Visible);
        }

        protected void CreateMenuItem(IMenu menu, PredefinedButtons button, int order)
        {
            if (button != PredefinedButtons.None && !IsDismissButton(button))
            {
                // The item id is the enum's numeric value, which HandleMenuItemSelected casts back
                // to PredefinedButtons.
                var item = menu.Add(PredefinedButtonsMenuGroupId, Convert.ToInt32(button), order, GetButtonText(button));

                item.SetShowAsAction(ShowAsAction.Always);
                item.SetIcon(GetButtonIcon(button));
            }
        }

        #region navigation action capabilities

        protected View GetNavigationActionView(NavigationAction action)
        {
            return null;
        }

        #endregion


        /// <summary>
        /// Requires an attached Activity with a window. The action runs on the decor view's UI
        /// message queue.
        /// </summary>
        protected void Post(Action action)
        {
            Activity.Window.DecorView.RootView.Post(action);
        }

        #region protected properties

        /// <summary>
        /// Resolved on each access for the runtime type, so subclasses log under their own type
        /// name.
        /// </summary>
        protected ILog Log => LogManager.GetLogger(GetType());
        protected Context ActionBarContext => ((BaseActivity)Activity).SupportActionBar.ThemedContext;
        protected KeyboardHandler KeyboardHandler => ((BaseActivity)Activity).KeyboardHandler;
        protected Type DisplayedViewProxyType => ((BaseActivity)Activity).DisplayedViewProxyType;
        protected bool IsRunningOnPhone => Device.Current.Idiom == TargetIdiom.Phone;
        protected ViewResult CloseButtonDefaultViewResult { get; set; }
        /// <summary>
        /// False when the fragment is detached and Activity is null.
        /// </summary>
        protected bool IsClosing => Activity?.IsFinishing ?? false;
        protected bool IsDataUnloading => _isDataUnloading;
        /// <summary>
        /// Added once by OnConfigureView. A null value adds nothing.
        /// </summary>
        protected virtual NavigationAction[] PredefinedActions => null;

        #endregion

        #region public properties
        /// <summary>
        /// The getter first tries the weak reference. On a miss it takes the presenter from the
        /// repository's view proxy and caches it weakly, and it returns null when there is no proxy
        /// or its presenter is not a P. The setter stores the value weakly and then reads it back
        /// through the getter to set presenter.View to this fragment.
        /// </summary>
        public P Presenter
        {
            // treebuie instatiat in metoda OnCreate
            get
            {
                P presenter = null;

                // daca e sa proprietatea sa pastreze informatia cu un WeakReference, asa facem..
                if ((_presenterRef != null) && (_presenterRef.TryGetTarget(out presenter)))
                    return presenter;

                // preia view proxy de la repository
                var viewProxy = GetViewProxy();

                Log.Info($"Presenter requested viewProxy. Result is: {viewProxy}");

                // se uita prin repository dupa un view posibil deja pornit si daca
                // exista dupa care il leaga de lifecycle-ul acestui dialog
                // astfel dialogul chiar poate exista separat de activitatea curenta
                // dar va prelua instanta unei vederi active
                if (viewProxy != null)
                {
                    // preia presenter-ul din viewProxy
                    presenter = viewProxy.Presenter as P;

                    // An existing weak reference is retargeted even to null when the proxy's
                    // presenter is not a P. A new reference is created only for a non-null
                    // presenter.
                    if (_presenterRef != null)
                        _presenterRef.SetTarget(presenter);
                    else if (presenter != null)
                        _presenterRef = new System.WeakReference<P>(presenter);
                }

                return presenter;
            }
            set
            {
                if (_presenterRef != null)
                    _presenterRef.SetTarget(value);
                else if (value != null)
                    _presenterRef = new WeakReference<P>(value);

                // asiguram legatura intre view si presenter
                // bi-directional
                if (value != null)
                {
                    var presenter = Presenter;
                    if (presenter != null)
                        presenter.View = this;
                }
            }
        }

        /// <summary>
        /// The setter's cast throws InvalidCastException for any presenter that is not a P. A null
        /// value passes through and simply clears the target.
        /// </summary>
        IPresenter IView.Presenter
        {
            get => Presenter;
            set => Presenter = (P)value;
        }

        public string Subtitle
        {
            get => _subtitle;
            set
            {
                // Only a real change pushes the subtitle into the action bar.
                if (_subtitle != value)
                {
                    _subtitle = value;
                    HandleSubtitleChanged();
                }
            }
        }

        #endregion

        #region editing

        public virtual void EndEditing()
        {
            KeyboardHandler.HideKeyboard(true);
        }

        /// <summary>
        /// Hides the keyboard and, unless the view was already busy, waits 100 ms and then polls
        /// every 100 ms until IsBusy turns false. For example, a save triggered by closing the
        /// keyboard that keeps the view busy for 250 ms ends the wait after about 300 ms. A view
        /// that was already busy returns at once.
        /// </summary>
        public virtual async Task EndEditingAsync()
        {
            var wasBusy = IsBusy;

            EndEditing();

            // asteapta terminarea operatiilor declansate de inchiderea editarii
            if (!wasBusy)
            {
                await Task.Delay(100);
                while (IsBusy)
                    await Task.Delay(100);
            }
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Looks up the repository entry under the request code from OnAttach. Before OnAttach that
        /// code is still 0.
        /// </summary>
        private IPresentationViewProxy GetViewProxy()
        {
            return PresentationViewProxyRepository.Instance.GetViewProxy(_requestCode);
        }

        /// <summary>
        /// Trigerat cand se creaza _view-ul, metoda e necesara 
        /// pentru a functiona si cand view-ul e rebuilded
        /// </summary>
        protected virtual void OnConfigureView()
        {
            // Runs once per saved state. Predefined actions are added before
            // presenter.ConfigureView, so the presenter already sees them.
            if (!_isConfigured)
            {
                AddNavigationActions(PredefinedActions);
                Presenter?.ConfigureView();
                _isConfigured = true;
            }
            else
                Log.Info($"OnConfigureView: skip configure view (_isConfigured=true)");
        }

        /// <summary>
        /// Se apeleaza imediat dupa ce s-a terminat de incarcat layout-ul
        /// </summary>
        protected virtual async Task OnLoadData()
        {
            // The flag is set before the await, so a second OnResume during a slow load rebinds
            // instead of starting another load.
            if (!_isDataLoaded)
            {
                _isDataLoaded = true;
                if (Presenter != null)
                    await Presenter.LoadDataAsync();
            }
            else
            {
                Log.Info($"OnLoadData: skip load data (_isDataLoaded=true) ... only RebindData() is needed");
                OnRebindData();
            }
        }

        protected virtual void OnUnloadData()
        {
            // Acts only when Result was set to a non-None value. Resetting _isDataLoaded makes the
            // next OnLoadData fetch again.
            if (_shouldUnloadData)
            {
                _isDataUnloading = true;
                Presenter?.UnloadData();
                _isDataUnloading = false;
                _isDataLoaded = false;
            }
        }

        protected virtual void OnRebindData()
        {
            Presenter?.RebindData();
        }

        /// <summary>
        /// Reloads regardless of _isDataLoaded, because the activity was killed and recreated from
        /// the back stack.
        /// </summary>
        protected virtual async Task OnResurrect()
        {
            Log.Info($"{Handle}: OnResurrect: displayedViewProxyType={DisplayedViewProxyType}");

            _isDataLoaded = true;
            if (Presenter != null)
                await Presenter.LoadDataAsync();
        }

        protected async Task ShowRessurectionNotification()
        {
            await ShowNotificationAsync(string.Format(UI.Properties.Resources.CommonTexts_ResurrectionNotification,
                    RuntimeHelper.GetApplicationName()));
        }

        /// <summary>
        /// Metoda trebuie supraincarcata daca se doreste utilizarea unei confirmari speciale in momentul salvarii datelor
        /// </summary>
        /// <returns>Rezultatul ce trebuie sa fie setat al dialogului</returns>
        protected virtual async Task<ViewResult> OnConfirmSaving()
        {
            // String equality by value. The default message gets a custom dialog with Save, No and
            // Cancel, where Save returns Yes. Any other message gets a generic Yes/No/Cancel
            // question, and its empty title is not replaced with the default confirmation title.
            if (SavingConfirmationMessage == UI.Properties.Resources.CommonTexts_SaveDataConfirmation)
            {
                return await ShowAlertDialogAsync(new AlertDialogOptions
                {
                    Message = SavingConfirmationMessage,
                    PositiveResult = ViewResult.Yes,
                    PositiveButton = UI.Properties.Resources.CommonTexts_Save,
                    NegativeButton = UI.Properties.Resources.CommonTexts_No,
                    NeutralButton = UI.Properties.Resources.CommonTexts_Cancel
                });
            }
            else
                return await ShowYesNoCancelQuestionAsync(SavingConfirmationMessage, string.Empty);
        }

        #region data confirmation dialog

        /// <summary>
        /// Packs the dialog settings into the bundle keys read by AlertDialogFragment.
        /// DefaultButton is added only when given, as the enum's int value.
        /// </summary>
        AlertDialogFragment CreateAlertDialog(string text, string title, int dialogType, PredefinedButtons? defaultButton = null)
        {
            var args = new Bundle();
            args.PutString("Text", text);
            args.PutString("Title", title);
            args.PutInt("DialogType", dialogType);

            if (defaultButton != null)
                args.PutInt("DefaultButton", (int)defaultButton);

            return new AlertDialogFragment
            {
                Arguments = args
            };
        }

        async Task<ViewResult> ShowAlertDialogAsync(AlertDialogFragment alertDialog)
        {
            // Returns None without showing anything when the fragment is not resumed. OnSaveData
            // treats a None confirmation like Yes and goes on to validate and save.
            if (!IsResumed)
                return ViewResult.None;

            // Dismisses any progress overlay first, so it does not cover the alert.
            await HideOverlayViewAsync();

            return await alertDialog.ShowAsync(FragmentManager);
        }

        #endregion

        /// <summary>
        /// Trebuie apelata ori de cate ori se triggereaza adaugarea sau stergerea unor actiuni de navigare
        /// si se face o singura data, in cazul in care sunt adaugate mai multe behavior-uri ce pot influenta
        /// bara de navigare
        /// </summary>
        public void RefreshNavigationBar()
        {
            // Invalidates the menu only when a refresh is pending, then clears the flag. Several
            // property changes in a row therefore trigger one rebuild.
            if (_shouldRefreshNavigationBarButtons)
            {
                RefreshNavigationBarButtons();
                _shouldRefreshNavigationBarButtons = false;
            }
        }

        /// <summary>
        /// Trebuie supraincarcata daca se doreste modificarea modului in care se face refresh al butoanelor
        /// din bara de navigarea atunci cand devin deconectate
        /// </summary>
        protected virtual void RefreshNavigationBarButtons()
        {
            var act = Activity;
            // Invalidating the activity's options menu makes Android call OnCreateOptionsMenu
            // again, which rebuilds every item from _buttons and _navigationActions.
            act.InvalidateOptionsMenu();
        }

        #region NavigationBar methods

        /// <summary>
        /// Verifica daca butonul este de tip Dismiss, adica da back, anuleaza, cancel, etc.
        /// </summary>
        /// <param name="button">Butonul de verificat</param>
        /// <returns>True daca butonul este specificat ca fiind oricare returneaza false</returns>
        private static bool IsDismissButton(PredefinedButtons button)
        {
            // HasFlag also matches combined values. For example, Save|Cancel counts as a dismiss
            // button.
            return button.HasFlag(PredefinedButtons.Close) || button.HasFlag(PredefinedButtons.Cancel);
        }

        /// <summary>
        /// Gaseste butoanele in functie de valoarea predefinedButtons
        /// </summary>
        /// <param name="predefinedButtons">Valoarea de unde se citesc butoanele existente</param>
        /// <param name="firstButton">Prima valoare ce contine flagul setat in predefinedButtons</param>
        /// <param name="secondButton">A doua valoare ce contine flagul setat in predefinedButtons</param>
        private static void DiscoverButtons(PredefinedButtons predefinedButtons, out PredefinedButtons firstButton, out PredefinedButtons secondButton)
        {
            // Both outputs stay None when the helper returns null or an empty array. Any flags
            // beyond the second are ignored.
            firstButton = PredefinedButtons.None;
            secondButton = PredefinedButtons.None;

            var flags = TypeHelper.GetEnumFlags(typeof(PredefinedButtons), predefinedButtons);
            if (flags != null)
            {
                if (flags.Length > 0)
                    firstButton = (PredefinedButtons)flags.GetValue(0);

                if (flags.Length > 1)
                    secondButton = (PredefinedButtons)flags.GetValue(1);
            }
        }

        /// <summary>
        /// Returneaza textul din tooltip pentru butonul specificat
        /// </summary>
        /// <param name="button">Butonul pentru care se solicita denumirea</param>
        /// <returns>Denumirea butonului sau un string gol daca denumirea nu exista sau butonul nu este suportat</returns>
        private string GetButtonText(PredefinedButtons button)
        {
            // Custom is labelled only for fragments implementing ISupportCustomButton. Every
            // unlisted value gets an empty string.
            switch (button)
            {
                case PredefinedButtons.OK:
                    return UI.Properties.Resources.CommonTexts_OK;
                case PredefinedButtons.Cancel:
                    return UI.Properties.Resources.CommonTexts_Cancel;
                case PredefinedButtons.Save:
                    return UI.Properties.Resources.CommonTexts_Save;
                case PredefinedButtons.Close:
                    return UI.Properties.Resources.CommonTexts_Close;
                case PredefinedButtons.Yes:
                    return UI.Properties.Resources.CommonTexts_Yes;
                case PredefinedButtons.No:
                    return UI.Properties.Resources.CommonTexts_No;
                case PredefinedButtons.Back:
                    return UI.Properties.Resources.CommonTexts_Back;
                case PredefinedButtons.Forward:
                    return UI.Properties.Resources.CommonTexts_Forward;
                case PredefinedButtons.Select:
                    return UI.Properties.Resources.CommonTexts_Select;
                case PredefinedButtons.Custom:
                    // verificam daca suporta custom buttons
                    ISupportCustomButton supportCustomButton = this as ISupportCustomButton;
                    // nu suporta, returneaza string gol
                    if (supportCustomButton == null)
                        return string.Empty;

                    // suporta custom button, preia textul butonului
                    return supportCustomButton.CustomButtonText;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Retuenaza iconita asociata butonului specificat
        /// </summary>
        /// <param name="button">Butonul pentru care se solicita iconita</param>
        /// <returns>Id-ul resursei iconitei sau 0 daca butonul nu este suportat</returns>
        private int GetButtonIcon(PredefinedButtons button)
        {
            // Custom and None fall to the default and get 0.
            switch (button)
            {
                case PredefinedButtons.Select:
                case PredefinedButtons.OK:
                case PredefinedButtons.Yes:
                    return Resource.Drawable.ActionAccept;
                case PredefinedButtons.Cancel:
                case PredefinedButtons.Close:
                case PredefinedButtons.No:
                    return Resource.Drawable.ActionClose;
                case PredefinedButtons.Back:
                    return Resource.Drawable.ActionBack;
                case PredefinedButtons.Forward:
                    return Resource.Drawable.ActionForward;
                case PredefinedButtons.Save:
                    return Resource.Drawable.ActionSave;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Save returns None when SaveTriggersClose is false, which keeps the view open after
        /// saving. Close follows CloseButtonDefaultViewResult. Back, Forward and Custom map to None
        /// here.
        /// </summary>
        protected ViewResult PredefinedButtonToViewResult(PredefinedButtons button)
        {
            switch (button)
            {
                case PredefinedButtons.OK:
                case PredefinedButtons.Select:
                    return ViewResult.OK;
                case PredefinedButtons.Cancel:
                    return ViewResult.Cancel;
                case PredefinedButtons.Close:
                    return CloseButtonDefaultViewResult;
                case PredefinedButtons.Save:
                    if (!SaveTriggersClose)
                        return ViewResult.None;
                    return ViewResult.OK;
                case PredefinedButtons.Yes:
                    return ViewResult.Yes;
                case PredefinedButtons.No:
                    return ViewResult.No;
            }
            return ViewResult.None;
        }

        protected static Result ViewResultToAndroidResult(ViewResult viewResult)
        {
            switch (viewResult)
            {
                case ViewResult.OK:
                case ViewResult.Yes:
                    // Only OK and Yes count as Ok for Android; every other result is
                    // Canceled.
                    return global::Android.App.Result.Ok;
            }
            return global::Android.App.Result.Canceled;
        }

        /// <summary>
        /// Trigerat cand se cere salvarea datelor
        /// </summary>
        /// <returns>Rezultatul ce trebuie sa fie setat al dialogului</returns>
        async Task<ViewResult> OnSaveData(bool confirmSaving)
        {
            // Returns None when there is no presenter or no changed data. Otherwise, if
            // confirmation is asked, Cancel returns Cancel and No rejects the changes and returns
            // No. Any other answer goes on to validation. Valid data that saves returns Yes, a
            // failed save returns Cancel, and invalid data shows its message and returns Cancel.
            var presenter = ((IPresentationView)this).Presenter as IViewPresenter;

            if ((presenter != null) && (presenter.IsDataChanged()))
            {
                if (confirmSaving)
                {
                    var confirmation = await OnConfirmSaving();
                    if (confirmation == ViewResult.Cancel)
                        return ViewResult.Cancel;
                    else if (confirmation == ViewResult.No)
                    {
                        presenter.RejectDataChanges();
                        return ViewResult.No;
                    }
                }

                var dataValidation = await presenter.ValidateDataAsync();

                if (dataValidation.IsValid)
                    return (await presenter.SaveDataAsync()) ? ViewResult.Yes : ViewResult.Cancel;
                else
                {
                    if (!string.IsNullOrEmpty(dataValidation.Message))
                        await ShowNotificationAsync(dataValidation.Message);

                    return ViewResult.Cancel;
                }
            }
            return ViewResult.None;
        }

        /// <summary>
        /// Calls the presenter only when it reports changes, so an unchanged view makes no call.
        /// </summary>
        void RejectDataChanges()
        {
            var presenter = ((IPresentationView)this).Presenter as IViewPresenter;

            if ((presenter != null) && (presenter.IsDataChanged()))
                presenter.RejectDataChanges();
        }

        #endregion

        #region handlers

        void OnNavigationActionPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A change to AlwaysShownProperty always requests a refresh. Visible, Enabled or
            // ImageName request one only for an always-shown action on a configured view, and an
            // already pending request is kept.
            var action = sender as NavigationAction;

            if (action != null)
            {
                switch (e.PropertyName)
                {
                    case nameof(NavigationAction.AlwaysShownProperty):
                        _shouldRefreshNavigationBarButtons = true;
                        break;
                    case nameof(NavigationAction.Visible):
                    case nameof(NavigationAction.Enabled):
                    case nameof(NavigationAction.ImageName):
                        if (!_shouldRefreshNavigationBarButtons)
                            _shouldRefreshNavigationBarButtons = action.AlwaysShown && IsConfigured;
                        break;
                }

                // Called for every relevant change, but it acts only when a refresh is pending.
                RefreshNavigationBar();
            }
        }

        #endregion

        /// <summary>
        /// Dispatches by menu group. Predefined buttons are decoded from the item id, navigation
        /// actions are looked up by their hash key, and the Home arrow becomes Cancel if that flag
        /// is present, otherwise Close. Unknown ids do nothing.
        /// </summary>
        async Task HandleMenuItemSelected(int groupId, int itemId)
        {
            try
            {
                if (IsClosing)
                    return;

                if (groupId == PredefinedButtonsMenuGroupId)
                {
                    var button = (PredefinedButtons)itemId;

                    await HandlePredefinedButtonAsync(button);
                }
                else if (groupId == NavigationActionsMenuGroupId)
                {
                    if (_navigationActions.ContainsKey(itemId))
                        await HandleNavigationActionAsync(_navigationActions[itemId]);
                }
                else if (itemId == global::Android.Resource.Id.Home)
                {
                    // apasat backbutton din system bar-ul de sus
                    await HandlePredefinedButtonAsync(_buttons.HasFlag(PredefinedButtons.Cancel) ? PredefinedButtons.Cancel : PredefinedButtons.Close);
                }
            }
            finally
            {
                // daca nu a fost modificat ceva si a blocat view-ul acum vor ramane blocate si vor fi necesare 2 back-uri
                ReleaseLock();
            }
        }

        #endregion


        #region config

        protected virtual void HandleTitleChanged()
        {
            // Notifies under the property name "Title". Without a watcher nothing happens.
            _watcher?.NotifyFragmentPropertyChanged(this, nameof(Title));
        }

        protected virtual void HandleSubtitleChanged()
        {
            // Needs a BaseActivity host. It does nothing while the action bar is absent.
            var sab = ((BaseActivity)Activity).SupportActionBar;
            if (sab != null)
                sab.Subtitle = _subtitle;
        }

        #endregion

        #region lock view methods

        /// <summary>
        /// Returns false when there is no presenter, so OnOptionsItemSelected then consumes the
        /// click without handling it.
        /// </summary>
        protected bool AquireLock(bool setBusy = true)
        {
            var presenter = Presenter;
            return presenter?.AquireViewLock(setBusy) ?? false;
        }

        protected void ReleaseLock()
        {
            var presenter = Presenter;
            presenter?.ReleaseViewLock();
        }

        /// <summary>
        /// NotTouchable makes the whole activity window ignore touch events. IsBusy is what
        /// switches it.
        /// </summary>
        protected void SetTouchable(bool touchable)
        {
            if (touchable)
                Activity.Window.ClearFlags(WindowManagerFlags.NotTouchable);
            else
                Activity.Window.SetFlags(WindowManagerFlags.NotTouchable, WindowManagerFlags.NotTouchable);
        }

        #endregion

        #region appbar management

        protected UXSize GetWindowSize()
        {
            // The Java Point is disposed as soon as its coordinates have been copied into the
            // UXSize.
            using (Point screenSize = ((BaseActivity)Activity).GetWindowSize())
            {
                return new UXSize(screenSize.X, screenSize.Y);
            }
        }

        /// <summary>
        /// The hook runs before the field is updated, so an override still reads the previous state
        /// through AppBarState. Repeating the same state does not call it.
        /// </summary>
        void UpdateAppBarState(AppBarState state, int verticalOffset)
        {
            if (_appBarState != state)
                OnAppBarStateChanging(state, verticalOffset);

            _appBarState = state;
        }

        protected virtual void OnAppBarStateChanging(AppBarState state, int verticalOffset)
        {
        }

        protected Toolbar Toolbar => _toolbar;
        protected AppBarLayout AppBar => _appBar;
        protected AppBarState AppBarState => _appBarState;

        /// <summary>
        /// Requires the toolbarBackground image, otherwise the Guard call throws. A positive
        /// dpWidth replaces its layout parameters with that width converted to pixels, full height
        /// and the given gravity. A zero width leaves the existing parameters alone.
        /// </summary>
        protected void SetToolbarBackground(int drawableId, ImageView.ScaleType scaleType, int dpWidth = 0, GravityFlags gravityFlags = GravityFlags.Center)
        {
            Guard.ArgumentNull(_toolbarBackground, nameof(_toolbarBackground));

            if (dpWidth > 0)
            {
                // seteaza marginile pentru iconita (codul e apelat in faza
                // onCreate si LayoutParameters se initializeaza apoi
                _toolbarBackground.LayoutParameters = new CollapsingToolbarLayout.LayoutParams(MetricsHelper.ConvertDpToPx(Context, dpWidth), ViewGroup.LayoutParams.MatchParent)
                {
                    Gravity = gravityFlags
                };
            }

            _toolbarBackground.SetScaleType(scaleType);
            _toolbarBackground.SetImageResource(drawableId);
        }

        /// <summary>
        /// The image keeps its proportions inside the toolbar background and is placed by gravity
        /// (for example a logo at the end).
        /// </summary>
        protected void SetToolbarBackground(int drawableId, GravityFlags gravityFlags)
        {
            // Uses CenterInside with no width, then changes gravity only if the image already has
            // CollapsingToolbarLayout parameters. The parameters are reassigned so the view picks
            // up the new gravity.
            SetToolbarBackground(drawableId, ImageView.ScaleType.CenterInside);
            if (_toolbarBackground.LayoutParameters is CollapsingToolbarLayout.LayoutParams layoutParams)
            {
                layoutParams.Gravity = gravityFlags;
                _toolbarBackground.LayoutParameters = layoutParams;
            }
        }
        #endregion

        #region appbar handlers

        /// <summary>
        /// Offsets are zero or negative. With a scroll range of 300, an offset of 0 reports
        /// Expanded, -150 reports Idle, and -300 or lower reports Collapsed. The absolute value is
        /// what reaches the hook.
        /// </summary>
        void OnAppBarOffsetChanged(object sender, AppBarLayout.OffsetChangedEventArgs e)
        {
            var absOffset = Math.Abs(e.VerticalOffset);

            // daca nu exista offset
            if (e.VerticalOffset == 0)
            {
                UpdateAppBarState(AppBarState.Expanded, absOffset);
                return;
            }

            // daca a fost setat offset-ul toolbar-ului la maximum
            if (Math.Abs(e.VerticalOffset) >= _appBar.TotalScrollRange)
            {
                UpdateAppBarState(AppBarState.Collapsed, absOffset);
                return;
            }

            UpdateAppBarState(AppBarState.Idle, absOffset);
        }

        /// <summary>
        /// Dumps the global reference table before and after asking the device to reclaim memory,
        /// with 500 ms pauses around the reclaim. Any failure is logged instead of being thrown out
        /// of this async void handler.
        /// </summary>
        async void OnToolbarLongClick(object sender, View.LongClickEventArgs e)
        {
            try
            {
                Log.Info($"BEFORE GC.Collect()");

                RuntimeHelper.DumpGrefsTable();

                await Task.Delay(500);
                Device.Current.ReclaimMemory(true);
                await Task.Delay(500);

                Log.Info($"AFTER GC.Collect()");

                RuntimeHelper.DumpGrefsTable();
            }
            catch
            {
                Log.Error("Error encountered when tryng to dump grefs");
            }
        }

        #endregion

        #region IPresenter implementation

        /// <summary>
        /// A change to a non-None value writes the result's int into the activity intent under
        /// "ViewResult" and sets the Android result. It then finishes the activity and marks data
        /// for unloading in OnStop. Cancel, for example, becomes Result.Canceled. Setting None only
        /// clears the unload flag, and assigning the current value does nothing.
        /// </summary>
        public ViewResult Result
        {
            get => _viewResult;
            set
            {
                if (_viewResult != value)
                {
                    // seteaza valoarea
                    _viewResult = value;

                    if (_viewResult != ViewResult.None)
                    {
                        _shouldUnloadData = true;

                        var intent = Activity.Intent;
                        intent.PutExtra(nameof(ViewResult), (int)_viewResult);

                        // seteaza valoarea in activitate
                        Activity.SetResult(ViewResultToAndroidResult(_viewResult), intent);

                        // inchide activitatea
                        Activity.Finish();
                    }
                    else
                        _shouldUnloadData = false;
                }
            }
        }

        public string Title
        {
            get => _title;
            set
            {
                if (_title != value)
                {
                    _title = value;
                    HandleTitleChanged();
                }
            }
        }

        public bool NeedsSavingConfirmation { get; set; }

        public string SavingConfirmationMessage { get; set; }

        public ViewResult SavingResult => _savingResult;

        public bool SaveTriggersClose { get; set; }

        public bool IsConfigured => _isConfigured;

        /// <summary>
        /// Only a real change toggles window touchability, so setting the same value twice leaves
        /// the flags alone.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (_isBusy != value)
                {
                    _isBusy = value;
                    SetTouchable(!_isBusy);
                }
            }
        }

        /// <summary>
        /// Ends editing, maps the button to a result, then adjusts that result per button. A
        /// cancelled save turns it into None, and a failed selection validation does too. The proxy
        /// receives the results before Result finishes the activity. The view stays busy unless the
        /// result is None. For example, Close with changes where the user answers No returns OK by
        /// default, with SavingResult No.
        /// </summary>
        public virtual async Task HandlePredefinedButtonAsync(PredefinedButtons button)
        {
            try
            {
                await EndEditingAsync();

                var result = PredefinedButtonToViewResult(button);
                switch (button)
                {
                    case PredefinedButtons.Save:
                    case PredefinedButtons.OK:
                        IsBusy = true;
                        _savingResult = await OnSaveData(false);
                        if (SavingResult == ViewResult.Cancel)
                            result = ViewResult.None;
                        break;
                    case PredefinedButtons.Close:
                        IsBusy = true;
                        _savingResult = await OnSaveData(NeedsSavingConfirmation);
                        if (SavingResult == ViewResult.Cancel)
                            result = ViewResult.None;
                        break;
                    case PredefinedButtons.Cancel:
                        IsBusy = true;
                        RejectDataChanges();
                        break;
                    case PredefinedButtons.Select:
                        {   // se asigura ca atunci cand utilizatorul apasa select, data e valida
                            // view-ul trebuie sa implementeze un selectionView
                            var selectionView = this as ISelectionView;
                            if (selectionView != null)
                            {
                                var selectionValidation = selectionView.ValidateSelection();
                                if (!selectionValidation.IsValid)
                                {
                                    if (!string.IsNullOrEmpty(selectionValidation.Message))
                                        await ShowWarningAsync(selectionValidation.Message);

                                    result = ViewResult.None;
                                }
                            }
                        }
                        break;
                    case PredefinedButtons.Custom:
                        var supportCustomButton = this as ISupportCustomButton;
                        if (supportCustomButton != null)
                            result = await supportCustomButton.HandleCustomButtonAsync();
                        break;
                }

                // seteaza rezultatul separat si la
                // view proxy, astfel incat view-ul apelant sa stie imediat
                // ce se goleste stiva de view-uri ca utilizatorul a anulat
                // intregul dialog chiar daca a dat save mai intai
                var viewProxy = GetViewProxy() as PresentationViewProxy;
                if (viewProxy != null)
                {
                    viewProxy.Result = result;
                    viewProxy.SavingResult = _savingResult;
                }

                if (result == ViewResult.None)
                    IsBusy = false;

                // seteaza rezultatul
                Result = result;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await HandleExceptionAsync(ex);
            }
        }

        /// <summary>
        /// Each action is subscribed for property changes before it is stored. On a configured view
        /// the menu is rebuilt immediately, while earlier additions wait for the first menu
        /// creation.
        /// </summary>
        public void AddNavigationActions(IEnumerable<NavigationAction> actions, string imageName = null)
        {
            if (actions.IsNullOrEmpty())
                return;

            foreach (var action in actions)
            {
                action.PropertyChanged += OnNavigationActionPropertyChanged;
                _navigationActions.Add(action.GetHashCode(), action);
            }

            _navigationActionsImageName = imageName;

            if (_isConfigured)
                RefreshNavigationBarButtons();
        }

        /// <summary>
        /// Unsubscribes before clearing, so removed actions no longer trigger refreshes. The menu
        /// itself is not rebuilt here.
        /// </summary>
        public void ResetNavigationActions()
        {
            foreach (var action in _navigationActions.Values)
                action.PropertyChanged -= OnNavigationActionPropertyChanged;

            _navigationActions.Clear();
        }

        /// <summary>
        /// Switching suppression off rebuilds the menu, unless a refresh is already pending through
        /// _shouldRefreshNavigationBarButtons.
        /// </summary>
        public bool SuppressNavigationActionsChangeNotifications
        {
            get => _suppressNavigationActionsChangeNotifications;
            set
            {
                if (_suppressNavigationActionsChangeNotifications != value)
                {
                    _suppressNavigationActionsChangeNotifications = value;
                    if (!_suppressNavigationActionsChangeNotifications && !_shouldRefreshNavigationBarButtons)
                        RefreshNavigationBarButtons();
                }
            }
        }

        /// <summary>
        /// Returns the first action with that exact Name, or null when none matches.
        /// </summary>
        public NavigationAction GetNavigationAction(string actionName) => _navigationActions.Values.FirstOrDefault(x => x.Name == actionName);

        /// <summary>
        /// Ignored while busy. Otherwise editing is finished first, and the action is passed to the
        /// presenter, which must not be null here.
        /// </summary>
        public virtual async Task HandleNavigationActionAsync(NavigationAction action)
        {
            if (IsBusy)
                return;

            await EndEditingAsync();
            await Presenter.PerformActionAsync(action);
        }

        /// <summary>
        /// Nothing is shown unless the fragment is resumed. CommitNow adds the dialog synchronously
        /// under the "progressdialog" tag, so UpdateOverlayView and HideOverlayViewAsync can find
        /// it at once.
        /// </summary>
        public void ShowOverlayView(string message)
        {
            // proceseaza dialogul daca s-a revenit in procesarea in fragment
            if (!IsResumed)
                return;

            var args = new Bundle();
            args.PutString("Message", message);

            var dialog = new ProgressDialogFragment
            {
                Arguments = args
            };

            // foloseste child fragment manager pentru a prelua insasi
            // state-urile (callbackurile) acelui manager care este
            // legat de ciclul de viatza a dialogului curent
            ChildFragmentManager
                .BeginTransaction()
                .Add(dialog, "progressdialog")
                .CommitNow();
        }

        /// <summary>
        /// Changes the message of the existing overlay, or shows a new one when none is found under
        /// the tag.
        /// </summary>
        public void UpdateOverlayView(string message)
        {
            if (!IsResumed)
                return;

            var dialog = ChildFragmentManager.FindFragmentByTag("progressdialog") as ProgressDialogFragment;
            if (dialog != null)
                dialog.UpdateMessage(message);
            else
                ShowOverlayView(message);
        }

        /// <summary>
        /// When not resumed, the dismissal is only recorded and OnResume carries it out. The task
        /// is always already completed.
        /// </summary>
        public Task HideOverlayViewAsync()
        {
            if (IsResumed)
            {
                (ChildFragmentManager.FindFragmentByTag("progressdialog") as ProgressDialogFragment)?.Dismiss();
                _shouldHideOverlayView = false;
            }
            else
                _shouldHideOverlayView = true;

            return Task.CompletedTask;
        }

        /// <summary>
        /// Logs the exception with the device model and application version. It then shows the
        /// exception dialog directly on FragmentManager, without the resumed check or overlay
        /// dismissal that ShowAlertDialogAsync applies.
        /// </summary>
        public async Task HandleExceptionAsync(Exception ex)
        {
            var loggingInfo = new LogData
            {
                { "Device", Device.Current.Model },
                { "AppVersion", RuntimeHelper.GetApplicationVersion() }
            };
            Log.Error(ex, $"Exception caught in " + this.GetType().FullName, loggingInfo);
            await CreateAlertDialog(ex.Message, UI.Properties.Resources.CommonTexts_Error, AlertDialogFragment.ExceptionDialog).ShowAsync(FragmentManager);
        }

        public async Task<ViewResult> DisplayPresentationViewAsync(IPresentationView view)
        {
            return await DisplayPresentationViewAsync(view, PredefinedButtons.None, PresentationMode.Internal, null);
        }

        /// <summary>
        /// Delegates to the activity when it implements IPresentationViewInvoker, and returns None
        /// otherwise.
        /// </summary>
        public async Task<ViewResult> DisplayPresentationViewAsync(IPresentationView view, PredefinedButtons buttons, PresentationMode mode = PresentationMode.Internal, NavigationAction popoverAction = null)
        {
            var activity = Activity as IPresentationViewInvoker;
            if (activity != null)
                return await activity.DisplayPresentationViewAsync(view, buttons, mode, popoverAction);

            return ViewResult.None;
        }

        #endregion

        #region dialog callbacks

        /// <summary>
        /// A null title falls back to the localized default for the dialog kind, and an empty title
        /// is kept as given.
        /// </summary>
        public async Task ShowInfoAsync(string text, string title = null)
        {
            AlertDialogFragment infoDialog = CreateAlertDialog(text, title ?? UI.Properties.Resources.CommonTexts_Information, AlertDialogFragment.InformationDialog);
            await ShowAlertDialogAsync(infoDialog);
        }

        public async Task ShowWarningAsync(string text, string title = null)
        {
            AlertDialogFragment warningDialog = CreateAlertDialog(text, title ?? UI.Properties.Resources.CommonTexts_Warning, AlertDialogFragment.WarningDialog);
            await ShowAlertDialogAsync(warningDialog);
        }

        public async Task ShowErrorAsync(string text, string title = null)
        {
            AlertDialogFragment errorDialog = CreateAlertDialog(text, title ?? UI.Properties.Resources.CommonTexts_Error, AlertDialogFragment.ErrorDialog);
            await ShowAlertDialogAsync(errorDialog);
        }

        /// <summary>
        /// Shows a long snackbar with up to 5 text lines on this fragment's View, which must exist.
        /// The returned task completes immediately and does not wait for the snackbar.
        /// </summary>
        public Task ShowNotificationAsync(string text)
        {
            var snackbar = Snackbar.Make(View, text, Snackbar.LengthLong);
            snackbar.View.FindViewById<TextView>(Resource.Id.snackbar_text)?.SetMaxLines(5);
            snackbar.Show();
            return Task.CompletedTask;
        }

        public async Task<ViewResult> ShowYesNoQuestionAsync(string text, PredefinedButtons defaultButton, string title = null)
        {
            // The preferred default button is passed along as its int value in the dialog bundle.
            var yesNoDialog = CreateAlertDialog(text, title ?? UI.Properties.Resources.CommonTexts_Confirmation, AlertDialogFragment.YesNoDialog, defaultButton);
            return await ShowAlertDialogAsync(yesNoDialog);
        }

        public async Task<ViewResult> ShowYesNoQuestionAsync(string text, string title = null)
        {
            var yesNoDialog = CreateAlertDialog(text, title ?? UI.Properties.Resources.CommonTexts_Confirmation, AlertDialogFragment.YesNoDialog);
            return await ShowAlertDialogAsync(yesNoDialog);
        }

        public async Task<ViewResult> ShowYesNoCancelQuestionAsync(string text, string title = null)
        {
            var yesNoDialog = CreateAlertDialog(text, title ?? UI.Properties.Resources.CommonTexts_Confirmation, AlertDialogFragment.YesNoCancelDialog);
            return await ShowAlertDialogAsync(yesNoDialog);
        }

        /// <summary>
        /// Options travel as JSON under "Options" with the CustomizedDialog type. The dialog goes
        /// through the same resumed check and overlay dismissal as the other alerts.
        /// </summary>
        public async Task<ViewResult> ShowAlertDialogAsync(AlertDialogOptions options)
        {
            var args = new Bundle();
            args.PutInt("DialogType", AlertDialogFragment.CustomizedDialog);
            args.PutString("Options", JsonHelper.SerializeObject(options));

            var customAlertDialog = new AlertDialogFragment
            {
                Arguments = args
            };

            return await ShowAlertDialogAsync(customAlertDialog);
        }

        public async Task<InputDialogResult> ShowInputDialogAsync(InputDialogOptions options)
        {
            var args = new Bundle();
            args.PutString("Options", JsonHelper.SerializeObject(options));

            var inputDialog = new InputDialogFragment
            {
                Arguments = args
            };

            // Unlike the alert dialogs, this is shown without a resumed check or overlay
            // dismissal.
            return await inputDialog.ShowAsync(FragmentManager);
        }

        #endregion
    }
}
