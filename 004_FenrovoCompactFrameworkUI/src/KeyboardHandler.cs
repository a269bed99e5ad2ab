/*
 * Shows and hides the soft keyboard for an activity, sending requests through a main-looper
 * Handler. SetKeyboardVisible removes the opposite pending request before posting, and hides are
 * delayed 100 ms. The activity is held through a WeakReference, so once it is gone the window
 * token is null. Visibility is reported by a GlobalLayoutListener, which exists only when the
 * context is an Activity.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;

using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.UI
{
    public class KeyboardHandler : IDisposable
    {
        #region Construction & Destruction

        public KeyboardHandler(Context context)
        {
            // Bound to the main looper, so posted show and hide calls run on the UI thread
            // whichever thread called SetKeyboardVisible.
            _keyboardHandler = new Handler(Looper.MainLooper);
            _inputService = (InputMethodManager)context.GetSystemService(Context.InputMethodService);

            var activity = context as Activity;
            if (activity != null)
            {
                _activityRef = new WeakReference<Activity>(activity);
                _globalLayoutListener = new GlobalLayoutListener(activity);
            }
        }

        #endregion

        #region GlobalLayoutListener

        private GlobalLayoutListener _globalLayoutListener;

        /// <summary>
        /// Always false when the handler was created from a non-Activity context.
        /// </summary>
        public bool IsKeyboardVisible => _globalLayoutListener != null && _globalLayoutListener.IsKeyboardVisible;

        #endregion

        #region Keyboard management

        private Handler _keyboardHandler;
        private readonly InputMethodManager _inputService;
        private readonly WeakReference<Activity> _activityRef;

        public void ShowKeyboard()
        {
            // This toggles the keyboard rather than only showing it; the token is null if the
            // activity has been collected.
            _inputService.ToggleSoftInputFromWindow(GetWindowToken(), ShowSoftInputFlags.Forced, HideSoftInputFlags.ImplicitOnly);
        }

        public void HideKeyboard()
        {
            HideKeyboard(false);
        }

        public void HideKeyboard(bool force)
        {
            View currentFocus = null;
            if (_activityRef != null && _activityRef.TryGetTarget(out var activity)) currentFocus = activity.CurrentFocus;
            // Without force, the keyboard stays up while the focused view reports keyboard input
            // through HasKeyboardInput.
            if (force || currentFocus == null || !currentFocus.HasKeyboardInput())
            {
                _inputService.HideSoftInputFromWindow(GetWindowToken(), HideSoftInputFlags.None);
            }
        }

        /// <summary>
        /// Showing is posted at once and hiding after 100 ms; each call first asks the handler to
        /// drop any pending opposite request before posting its own.
        /// </summary>
        public void SetKeyboardVisible(bool visible)
        {
            if (visible)
            {
                // First, remove any registered HIDE task
                _keyboardHandler.RemoveCallbacks(HideKeyboard);
                // Show a keyboard for current view
                _keyboardHandler.Post(ShowKeyboard);
            }
            else
            {
                // First, remove any registered SHOW task
                _keyboardHandler.RemoveCallbacks(ShowKeyboard);
                // Hide a keyboard for current view
                _keyboardHandler.PostDelayed(HideKeyboard, 100);
            }
        }

        private void ClearKeyboardCallbacks()
        {
            // The handler is null after disposal, so a late call does nothing.
            if (_keyboardHandler != null)
            {
                _keyboardHandler.RemoveCallbacks(ShowKeyboard);
                _keyboardHandler.RemoveCallbacks(HideKeyboard);
            }
        }

        private Android.OS.IBinder GetWindowToken()
        {
            Android.OS.IBinder binder = null;
            if (_activityRef != null && _activityRef.TryGetTarget(out var activity)) binder = activity.Window.DecorView.RootView.WindowToken;
            return binder;
        }

        #endregion

        #region IDisposable implementation

        public void Dispose()
        {
            OnDispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Pending callbacks are removed before the handler is disposed, so no queued show or hide
        /// runs after disposal.
        /// </summary>
        protected virtual void OnDispose(bool disposing)
        {
            if (disposing)
            {
                if (_keyboardHandler != null)
                {
                    ClearKeyboardCallbacks();
                    DisposeHelper.DisposeAndNullify(ref _keyboardHandler);
                }
                DisposeHelper.DisposeAndNullify(ref _globalLayoutListener);
            }
        }

        #endregion
    }
}
