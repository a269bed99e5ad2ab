/*
 * Connects a fragment to an external infrared camera app and gets the camera's JSON result back in
 * one of two ways: an activity result or a broadcast. OnActivityResult stores the JSON. It
 * completes the camera task at once only while the fragment is resumed; otherwise
 * OnFragmentResumed completes it later with the stored value. A receiver, created once and
 * registered per action, completes the separate broadcast task from the same CAMERA_RESULT extra.
 * This class never creates either completion source; it only completes them, or clears the
 * broadcast one.
 */
using System.IO;
using System.Threading.Tasks;

using Android.App;
using Android.Support.V4.App;
using Android.Content;
using Fragment = Android.Support.V4.App.Fragment;

using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Utils;

using Fenrovo.Taltedex.Business.Model.Pictures;

using Fenrovo.Taltedex.Configuration;

namespace Fenrovo.Taltedex.Questionnaires.IR
{
    public class IRCameraApp
    {
        protected ILog Log;

        protected readonly Fragment _fragment;
        protected TaskCompletionSource<string> _irCameraCompletionSource;
        protected TaskCompletionSource<string> _irBroadcastCompletionSource;
        protected string _jsonResult;

        protected TaltedexBroadcastReceiver _receiverBrodcast;

        /// <summary>
        /// Neither key has a body here, so they read as null and 0 unless a subclass overrides
        /// them; CAMERA_RESULT names the intent extra read on both result paths.
        /// </summary>
        public virtual string CAMERA_RESULT { get; }
        public virtual int REQUESTCODE { get; }

        public IRCameraApp(Fragment fragment)
        {
            Log = LogManager.GetLogger(GetType());
            _fragment = fragment;
        }

        public virtual void LaunchCamera(IRPictureContextInfo contextInfo, int? number = null)
        {

        }

        // IR specific

        internal void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // A null intent gives a null result, and that null is still delivered as the camera
            // result.
            _jsonResult = data?.GetStringExtra(CAMERA_RESULT);
            if (_fragment.IsResumed)
                _irCameraCompletionSource?.TrySetResult(_jsonResult);
        }

        internal void OnFragmentResumed()
        {
            // TrySetResult ignores a second completion, so running both this and OnActivityResult
            // for one launch does not throw.
            _irCameraCompletionSource?.TrySetResult(_jsonResult);
        }

        protected void OnReceiverBrodcast_ReceiveEvent(object sender, BroadcastReceiveEventArgs e)
        {
            var resultCode = e.Intent.GetStringExtra(CAMERA_RESULT);
            _irBroadcastCompletionSource?.TrySetResult(resultCode);
        }

        protected string LoadJson(IRPictureContextInfo contextInfo)
        {
            var jsonFile = Path.Combine(contextInfo.FolderPath, contextInfo.GetJsonFileName());

            // Returns the whole file as one string, or null when it does not exist.
            if (File.Exists(jsonFile))
            {
                using (var sr = File.OpenText(jsonFile))
                    return sr.ReadToEnd();
            }
            return null;
        }

        protected void RegisterBroadcastReceiver(string filterAction)
        {
            // Only the first call creates the receiver and hooks its event; later calls register
            // the same instance again with the new action filter.
            if (_receiverBrodcast == null)
            {
                _receiverBrodcast = new TaltedexBroadcastReceiver();
                _receiverBrodcast.ReceiveEvent += OnReceiverBrodcast_ReceiveEvent;
            }
            _fragment.Activity.RegisterReceiver(_receiverBrodcast, new IntentFilter(filterAction));
        }

        protected void UnregisterBroadcastReceiver()
        {
            // With the source cleared, any later event from the receiver completes nothing.
            _irBroadcastCompletionSource = null;

            _fragment.Activity.UnregisterReceiver(_receiverBrodcast);
        }

        internal void OnDestroyView()
        {
            // Does nothing when no receiver was ever created.
            if (_receiverBrodcast != null)
            {
                _receiverBrodcast.ReceiveEvent -= OnReceiverBrodcast_ReceiveEvent;
                _receiverBrodcast.Dispose();
                _receiverBrodcast = null;
            }

        }
    }
}
