using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Views;
using Fenrovo.CompactFramework.Localization;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.UI
{
    /// <summary>
    /// Base screen that tracks its lifecycle flags, survives process recreation through the view
    /// proxy repository, and starts child screens for a result.
    /// </summary>
    public class BaseActivity : AppCompatActivity, IPresentationViewInvoker
    {
        #region Activity resurrection

        private bool _isCreated;
        private bool _isInterrupted;
        private bool _isResurrected;
        private bool _inForeground;

        #endregion

        #region Other internals

        private PresentationMode _mode = PresentationMode.FullScreen;
        private PredefinedButtons _buttons = PredefinedButtons.None;
        private PredefinedButtons _backButton = PredefinedButtons.Cancel;
        private PresentationMode _parentMode = PresentationMode.FullScreen;
        private int _parentWidth;
        private int _parentHeight;
        private KeyboardHandler _keyboardHandler;

        private Intent _delayedIntent;
        private int _delayedRequestCode;
        private IPresentationViewProxy _viewProxy;
        private Type _displayedViewProxyType;

        #endregion

        #region Intent keys

        public const string PresentationModeKey = "PresentationMode";
        public const string PredefinedButtonsKey = "PredefinedButtons";
        public const string ParentPresentationModeKey = "ParentPresentationMode";
        public const string ParentWidthKey = "ParentWidth";
        public const string ParentHeightKey = "ParentHeight";
        public const string ViewProxyKey = "ViewProxy";

        #endregion

        #region BaseActivity members

        public BaseActivity()
        {
            // The initial value expresses default option
            NeedsResurrection = true;
        }
        #endregion

        #region Activity implementations

        protected override void OnCreate(Bundle savedInstanceState)
        {
            Log.Info($"{Handle}: OnCreate(savedInstanceState={savedInstanceState?.ToString() ?? "null"})");

            // Restore IPresentationViewProxy object if activity is resurrected
            // This action potentially left stale in the IPresentationViewProxy repository
            _viewProxy = Intent != null
                ? Intent.GetStringExtra(ViewProxyKey).DeserializeCustomObject<IPresentationViewProxy>()
                : null;

            // Resurrection information collected from the IPresentationViewProxy repository too
            PresentationViewProxyRepository.Instance.VerifyViewProxy(ref _viewProxy, out _isResurrected);

            // _isResurrected comes from the repository, which may replace the proxy restored from
            // the intent extra.
            Log.Info($"OnCreate: _isResurrected={_isResurrected}, _viewProxy = {_viewProxy}; _viewProxy.Presenter = {_viewProxy?.Presenter}");

            // Restore presenter type
            if (savedInstanceState is object)
            {
                var name = savedInstanceState.GetString("_displayedViewProxyType", null);
                // The stored name is assembly-qualified. An empty or unresolvable name leaves the
                // type null.
                _displayedViewProxyType = string.IsNullOrEmpty(name) ? null : Type.GetType(name);
            }

            // Only resurrected instances that opted out via NeedsResurrection are finished. A
            // normal launch always takes the else branch.
            if (_isResurrected && NeedsResurrection == false)
            {
                Log.Info($"Finisihng activity {GetType()} because no resurrection is needed.");

                // Remove obsolate view proxy potentially left in the repository
                if (_viewProxy is object)
                    PresentationViewProxyRepository.Instance.RemoveViewProxy(_viewProxy.ViewType);

                // Kill self before spending resources on resurrecting
                base.OnCreate(null);
                // base.OnCreate still runs before Finish, as Android requires. Passing null avoids
                // restoring any saved state for an instance about to close.
                Finish();
            }

            else
            {
                base.OnCreate(savedInstanceState);
                CrossCurrentActivity.Current.Init(this, savedInstanceState);

                _isCreated = true;
                _inForeground = true;

                // Missing extras read as 0 and are cast to the enum value 0.
                _mode = (PresentationMode)(Intent?.GetIntExtra(PresentationModeKey, 0) ?? 0);
                _buttons = (PredefinedButtons)(Intent?.GetIntExtra(PredefinedButtonsKey, 0) ?? 0);
                _parentMode = (PresentationMode)(Intent?.GetIntExtra(ParentPresentationModeKey, 0) ?? 0);
                _parentWidth = Intent?.GetIntExtra(ParentWidthKey, 0) ?? 0;
                _parentHeight = Intent?.GetIntExtra(ParentHeightKey, 0) ?? 0;

                // Locks the current orientation. Must follow reading the modes, since
                // EnableRotation checks them.
                EnableRotation(false);

                _keyboardHandler = new KeyboardHandler(this);

                ConfigureActivity(savedInstanceState);
                // Applied after ConfigureActivity, so a subclass can prepare state its
                // SoftInputMode override depends on.
                Window.SetSoftInputMode(SoftInputMode);

                // Set window size if it is presented as a dialog
                if (IsDisplayedAsDialog)
                    SetDialogStyle();

                // Set the status bar color to the toolbar color by default
                UIHelper.SetStatusBarColor(Window);
            }
        }

        protected override void AttachBaseContext(Context baseContext)
        {
            // The Resources in the base context cannot reflect to the current culture setting,
            // while creating the ContextWrapper from the base and assigning values to its configuration
            // seems to work just fine
            var context = baseContext;
            // The thread culture decides the resource language, not the device locale.
            var desiredCulture = Thread.CurrentThread.CurrentCulture;
            var configuration = baseContext.Resources.Configuration;

            // Is the desired culture the same as the one embedded in the resources?
            var resourceCulture = string.Empty;
            try
            {
                // If the lookup fails, resourceCulture stays empty. The comparison then never
                // matches, and the locale is always forced.
                var id = ResourceHelper.GetStringID("ThreeLetterISOLanguageName", baseContext);
                resourceCulture = baseContext.GetString(id);
            }
            catch
            {
            }

            // If not, then create a configuration context with new locale
            if (string.Compare(desiredCulture.ThreeLetterISOLanguageName, resourceCulture, StringComparison.OrdinalIgnoreCase) != 0)
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
                {
                    // Only the two-letter language is applied; any region in the culture is
                    // dropped.
                    configuration.SetLocale(new Java.Util.Locale(desiredCulture.TwoLetterISOLanguageName));
                }
                else
                {
                    configuration.Locale = new Java.Util.Locale(desiredCulture.TwoLetterISOLanguageName);
                }

                context = baseContext.CreateConfigurationContext(configuration);
            }

            // Attach the related content
            base.AttachBaseContext(context);
        }

        protected override void OnStart()
        {
            Log.Info($"{Handle}: OnStart");
            base.OnStart();
        }

        protected override void OnResume()
        {
            Log.Info($"{Handle}: OnResume");
            base.OnResume();
            _inForeground = true;

            // Starts the child screen that DisplayPresentationViewProxy deferred while this
            // activity was in the background.
            if (_delayedIntent is object)
            {
                Log.Info("Delay start activity ");
                StartActivityForResult(_delayedIntent, _delayedRequestCode);

                _delayedIntent = null;
                _delayedRequestCode = 0;
            }
        }

        protected override void OnPause()
        {
            Log.Info($"{Handle}: OnPause");
            base.OnPause();
            // After a pause, IsLaunching is false and IsResuming is true until the next OnCreate.
            _isCreated = _isInterrupted = _isResurrected = false;
            _inForeground = false;
        }

        protected override void OnStop()
        {
            Log.Info($"{Handle}: OnStop");
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            Log.Info($"{Handle}: OnDestroy");
            base.OnDestroy();
            DisposeHelper.DisposeAndNullify(ref _keyboardHandler);
        }

        public override void OnBackPressed()
        {
            Log.Info($"{Handle}: OnBackPressed");
            base.OnBackPressed();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            Log.Info($"{Handle}: OnOptionsItemSelected: itemId={item.ItemId}");

            return base.OnOptionsItemSelected(item);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            Log.Info($"{Handle}: OnActivityResult: requestCode={requestCode}, resultCode={resultCode}, data={data}");
            base.OnActivityResult(requestCode, resultCode, data);

            if (data is object)
            {
                // A result intent without the extra yields the enum value 0.
                var viewResult = (ViewResult)data.GetIntExtra("ViewResult", 0);
                // The repository holds the result under the request code returned by AddViewProxy.
                // Without data, nothing is recorded here.
                PresentationViewProxyRepository.Instance.SetPendingViewResult(requestCode, viewResult);
            }
        }

        /// <summary>
        /// Results go only to PermissionsService; the base implementation is not called.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            PermissionsService.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (IsDisplayedAsDialog)
            {
                // In dialog mode these touches are not consumed here. Outside arrives because
                // SetDialogStyle sets WatchOutsideTouch.
                if (e.Action == MotionEventActions.Outside || e.Action == MotionEventActions.Down || e.Action == MotionEventActions.Up)
                {
                    return false;
                }
            }

            return base.OnTouchEvent(e);
        }

        public override bool DispatchTouchEvent(MotionEvent e)
        {
            // Hypothesis 1;
            // The user touched outside of any edit controls, expecting that the on screen keyboard would disappear
            // Whether the activity is full screen or dialog, current focus stays in the edit field, so the keyboard can't close
            if (e.Action == MotionEventActions.Down && CurrentFocus is View focusedEditor && focusedEditor.HasKeyboardInput())
            {
                // A floating window's local coordinates are offset from the screen, so raw
                // coordinates are used there. ContainsPoint is told which kind it gets.
                var isFloatingWindow = Window.IsFloating;
                var x = (int)(isFloatingWindow ? e.RawX : e.GetX());
                var y = (int)(isFloatingWindow ? e.RawY : e.GetY());

                if (!focusedEditor.ContainsPoint(x, y, isFloatingWindow))
                {
                    // Focus is removed after 75 ms, once the touch has been handled. The check
                    // skips this if the activity was destroyed or focus moved meanwhile.
                    focusedEditor.PostDelayed(() =>
                    {
                        // Ensure the window still has focus and the editor is still displayed
                        if (IsDestroyed == false && CurrentFocus == focusedEditor)
                            focusedEditor.RemoveFocus(); // Causes OS menu disappearance
                    }, 75); // There will be expectable delay closing the keyboard
                    _keyboardHandler.SetKeyboardVisible(false);
                }
            }

            return base.DispatchTouchEvent(e);
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            Log.Info($"{Handle}: OnSaveInstanceState(outState={outState?.ToString() ?? "null"})");
            base.OnSaveInstanceState(outState);

            if (outState is object)
            {
                // Null when no child was displayed. OnCreate reads null or empty back as no type.
                outState.PutString("_displayedViewProxyType", _displayedViewProxyType?.AssemblyQualifiedName);

                outState.PutString("Title", Title);
                outState.PutInt("_backButton", Convert.ToInt32(_backButton));

            }
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            Log.Info($"{Handle}: OnRestoreInstanceState(savedInstanceState={savedInstanceState?.ToString() ?? "null"})");
            base.OnRestoreInstanceState(savedInstanceState);
            // Runs only when the activity is recreated from saved state, so IsRestoring is true
            // just for such instances until the next pause.
            _isInterrupted = true;

            if (savedInstanceState is object)
            {
                Title = savedInstanceState.GetString("Title", string.Empty);
                // Falls back to Cancel, matching the field's initial value.
                _backButton = (PredefinedButtons)savedInstanceState.GetInt("_backButton", Convert.ToInt32(PredefinedButtons.Cancel));
            }
        }

        #endregion

        #region Activity members

        protected ILog Log => LogManager.GetLogger(GetType());

        /// <summary>
        /// Returns true if the activity if created for the first time.
        /// </summary>
        public bool IsLaunching => _isInterrupted == false && _isCreated;

        /// <summary>
        /// Returns true if the activity is just being resumed after interruption;
        /// this flag can also return true on startup if interrupted state was restored via intent.
        /// </summary>
        public bool IsResuming => _isCreated == false;

        /// <summary>
        /// Returns whether the current instance restored its previously interrupted state.
        /// </summary>
        public bool IsRestoring => _isInterrupted;

        /// <summary>
        /// Return whether the current instance is a result of activity resurrection scenario.
        /// Please note that the value cannot reflect on current eriod if activity explicitly
        /// set itself for resurrection after stopping task (via NeedsResurrection property)
        /// </summary>
        public bool IsResurrected => _isResurrected;

        /// <summary>
        /// Returns true if the activity is in the foreground.
        /// </summary>
        protected bool InForeground => _inForeground;

        /// <summary>
        /// Determines whether the current activity instance should be resurrected in a stopped state.
        /// By default, any presentable activity is a subject of resurrection.
        /// </summary>
        protected bool NeedsResurrection { get; set; }

        /// <summary>
        /// Gets the presentation mode.
        /// </summary>
        public PresentationMode PresentationMode => _mode;

        /// <summary>
        /// Gets the predefined buttons.
        /// </summary>
        public PredefinedButtons PredefinedButtons => _buttons;

        /// <summary>
        /// Gets the predefined button the Back button should simulate.
        /// </summary>
        public PredefinedButtons BackButton => _backButton;

        /// <summary>
        /// Gets the window soft input mode.
        /// </summary>
        protected virtual SoftInput SoftInputMode => SoftInput.StateHidden | SoftInput.AdjustPan;

        /// <summary>
        /// Dialog-like only when this or the parent mode is not full screen and the theme makes the
        /// window floating.
        /// </summary>
        protected bool IsDisplayedAsDialog => _mode != PresentationMode.FullScreen || _parentMode != PresentationMode.FullScreen ? Window.IsFloating : false;

        protected bool IsLandscape => Device.Current.IsInLandscape();

        internal KeyboardHandler KeyboardHandler => _keyboardHandler;

        internal Type DisplayedViewProxyType => _displayedViewProxyType;

        /// <summary>
        /// Callers must not assume the child screen started; when this is false, the start waits
        /// for OnResume.
        /// </summary>
        public bool CanStartActivity()
        {
            // Pre-Q: starting the activity simply pulls it in the foreground
            // Since Q: it is not allowed to start the activity while its host application is in the background
            return InForeground || Build.VERSION.SdkInt < BuildVersionCodes.Q;
        }

        protected virtual void ConfigureActivity(Bundle savedInstanceState)
        {
            // Placeholder
        }

        /// <summary>
        /// Used internally by the framework to instantiate presenter and start display its view.
        /// </summary>
        /// <param name="viewProxy"></param>
        /// <param name="buttons"></param>
        /// <param name="mode"></param>
        protected bool DisplayPresentationViewProxy(IPresentationViewProxy viewProxy, PredefinedButtons buttons = PredefinedButtons.None, PresentationMode mode = PresentationMode.FullScreen, TaskCompletionSource<ViewResult> completionSource = null)
        {
            // Preserve type of the presenter so it can be instantiated post-resurrection
            _displayedViewProxyType = viewProxy.GetType();

            // Create the intent
            var intent = new Intent(this, viewProxy.ViewType)
                .PutExtra(ViewProxyKey, viewProxy.SerializeCustomObject())
                .PutExtra(PredefinedButtonsKey, Convert.ToInt32(buttons))
                .PutExtra(PresentationModeKey, Convert.ToInt32(mode))
                .PutExtra(ParentPresentationModeKey, Convert.ToInt32(_parentMode != PresentationMode.FullScreen ? _parentMode : _mode));

            // Set desired dimensions
            var decor = Window.DecorView;
            // A decor not yet laid out gives 0. The child's GetWindowSize then uses the screen
            // size.
            var w = decor?.Width ?? 0;
            var h = decor?.Height ?? 0;

            // Stored in portrait terms, and GetWindowSize swaps them back. A 1920x1080 decor in
            // landscape is sent as width 1080 and height 1920.
            intent
                .PutExtra(ParentWidthKey, this.IsLandscape ? h : w)
                .PutExtra(ParentHeightKey, this.IsLandscape ? w : h);

            // Compute request code and keep it for later use
            var requestCode = PresentationViewProxyRepository.Instance.AddViewProxy(viewProxy, completionSource);

            // The start activity call is also subject of change
            if (CanStartActivity())
            {
                Log.Info($"{Handle}: DisplayPresentationViewProxy: viewType={viewProxy.ViewType} requestCode={requestCode}");
                StartActivityForResult(intent, requestCode);

                _delayedIntent = null;
                _delayedRequestCode = 0;

                return true;
            }
            else
            {
                Log.Info($"{Handle}: Delayed DisplayPresentationViewProxy: viewType={viewProxy.ViewType} requestCode={requestCode}");
                // Only one intent is held. A second deferred call replaces the first, whose proxy
                // stays registered.
                _delayedIntent = intent;
                _delayedRequestCode = requestCode;
            }

            return false;
        }

        protected void EnableRotation(bool enabled = true)
        {
            // On O and later, dialog-style screens never change orientation here.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O && (_mode != PresentationMode.FullScreen || _parentMode != PresentationMode.FullScreen))
                return;

            if (enabled)
            {
                // Any orientation can apply
                RequestedOrientation = ScreenOrientation.Unspecified;
            }
            else
            {
                // Locks only if nothing is requested yet, so an existing lock is kept. Rotation
                // 180 or 270 selects the reverse variant.
                if (RequestedOrientation == ScreenOrientation.Unspecified)
                {
                    var reverted = false;
                    switch (WindowManager.DefaultDisplay.Rotation)
                    {
                        case SurfaceOrientation.Rotation180:
                        case SurfaceOrientation.Rotation270:
                            reverted = true;
                            break;
                        default:
                            reverted = false;
                            break;
                    }

                    switch (Resources.Configuration.Orientation)
                    {
                        case global::Android.Content.Res.Orientation.Portrait:
                            // Portrait orientation can be either Portrait or ReversePortrait depending on the device rotation
                            RequestedOrientation = reverted ? ScreenOrientation.ReversePortrait : ScreenOrientation.Portrait;
                            break;
                        case global::Android.Content.Res.Orientation.Landscape:
                            // Similary, landscape orientation can be either landscape or ReverseLandscape depending on the device rotation
                            RequestedOrientation = reverted ? ScreenOrientation.ReverseLandscape : ScreenOrientation.Landscape;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the different window style to make it resemble a dialog view
        /// </summary>
        protected void SetDialogStyle()
        {
            Window.SetFlags(WindowManagerFlags.DimBehind | WindowManagerFlags.WatchOutsideTouch, WindowManagerFlags.DimBehind | WindowManagerFlags.WatchOutsideTouch);

            // Set dialog window size
            var attributes = new WindowManagerLayoutParams();
            attributes.CopyFrom(Window.Attributes);

            using (var size = GetWindowSize())
            {
                var isLandscape = IsLandscape;
                // A full-screen parent gets a margin. On a 1080x1920 portrait screen this gives
                // 1026x1440. Nested dialogs take the parent's whole size.
                var horzFactor = _parentMode == PresentationMode.FullScreen
                    ? (isLandscape ? 0.75m /* = 75% */ : 0.95m /* = 95% */) : 1.0m;
                var vertFactor = _parentMode == PresentationMode.FullScreen
                    ? (isLandscape ? 0.95m /* = 95% */ : 0.75m /* = 75% */) : 1.0m;

                attributes.Width = (int)(size.X * horzFactor);
                attributes.Height = (int)(size.Y * vertFactor);
            }

            Window.Attributes = attributes;
        }

        protected internal Point GetWindowSize()
        {
            var windowSize = new Point();

            // Any zero parent dimension, as sent before layout, falls back to the display size.
            if (_parentMode == PresentationMode.FullScreen || _parentWidth == 0 || _parentHeight == 0)
            {
                // No parent and no size specified, return screen size
                Window.WindowManager.DefaultDisplay.GetSize(windowSize);
            }
            else
            {
                windowSize.X = this.IsLandscape ? _parentHeight : _parentWidth;
                windowSize.Y = this.IsLandscape ? _parentWidth : _parentHeight;
            }

            return windowSize;
        }

        protected void SetBackNavigationButton(PredefinedButtons button)
        {
            _backButton = button;
        }

        #endregion

        #region IPresentationViewInvoker implementation

        public async Task<ViewResult> DisplayPresentationViewAsync(IPresentationView view)
        {
            return await DisplayPresentationViewAsync(view, PredefinedButtons.None, PresentationMode.FullScreen);
        }

        public Task<ViewResult> DisplayPresentationViewAsync(IPresentationView view, PredefinedButtons buttons, PresentationMode mode, NavigationAction popoverAction = null)
        {
            Guard.ArgumentNull(view, "view");

            // A view that is not a proxy is not displayed and completes at once with Abort.
            if (!(view is IPresentationViewProxy viewProxy))
                return Task.FromResult(ViewResult.Abort);

            var completionSource = new TaskCompletionSource<ViewResult>();
            // The task completes once the repository sets the pending result, including when the
            // start was deferred.
            DisplayPresentationViewProxy(viewProxy, buttons, mode, completionSource);

            return completionSource.Task;
        }

        #endregion
    }
}
