/*
 * Runs a camera or gallery request for MediaService in an activity of its own, since only an
 * activity receives activity results. The caller passes a request id, an action and a target path
 * as extras. OnCreate starts the external activity, and OnActivityResult checks that a file landed
 * at the path. Every outcome goes out through the static MediaPicked event, tagged with that id,
 * before the activity finishes. State is saved so that a recreated activity can still answer.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;

namespace Fenrovo.CompactFramework.Media
{
    /// <summary>
    /// An activity without a screen of its own that starts the camera or the gallery, waits for
    /// the result and reports it through MediaPicked, then closes.
    /// </summary>
    [Activity(ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class MediaPickerActivity : Activity
    {
        /// <summary>
        /// Extra keys shared with MediaService; OnSaveInstanceState reuses them as the keys of the
        /// saved-state entries.
        /// </summary>
        internal const string ExtraId = "id";
        internal const string ExtraAction = "action";
        internal const string ExtraPath = "path";
        internal const string ActionTakePhoto = "takePhoto";
        internal const string ActionPickPhoto = "pickPhoto";

        /// <summary>
        /// Lets OnActivityResult ignore results that belong to other requests.
        /// </summary>
        private const int RequestCode = 9350;

        private int _id;
        private string _action;
        private string _path;

        /// <summary>
        /// Static because Android creates the activity instance and no callback can be handed to
        /// it; listeners tell requests apart by RequestId.
        /// </summary>
        internal static event EventHandler<MediaPickedEventArgs> MediaPicked;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Saved state takes precedence over the intent, so a recreated activity keeps the
            // values it had.
            var source = savedInstanceState ?? Intent.Extras;
            _id = source.GetInt(ExtraId, 0);
            _action = source.GetString(ExtraAction);
            _path = source.GetString(ExtraPath);

            // A recreated activity is already waiting for its result.
            if (savedInstanceState != null)
            {
                // Returning here keeps the external activity from being started a second time.
                return;
            }

            try
            {
                Intent intent;
                if (_action == ActionTakePhoto)
                {
                    intent = new Intent(MediaStore.ActionImageCapture);
                    // The camera writes the full-size picture straight to _path, which is why
                    // OnActivityResult reads no data for photos.
                    intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(new Java.IO.File(_path)));
                }
                else
                {
                    // Any action other than takePhoto is treated as a gallery pick.
                    intent = new Intent(Intent.ActionGetContent);
                    intent.SetType("image/*");
                }

                StartActivityForResult(intent, RequestCode);
            }
            catch (Exception ex)
            {
                // If starting the external activity throws, the failure is reported and the
                // activity closes at once.
                Raise(new MediaPickedEventArgs(_id, ex));
                Finish();
            }
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            // Written under the same keys that OnCreate reads, so the id, action and path survive
            // recreation.
            outState.PutInt(ExtraId, _id);
            outState.PutString(ExtraAction, _action);
            outState.PutString(ExtraPath, _path);
            base.OnSaveInstanceState(outState);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode != RequestCode)
            {
                return;
            }

            try
            {
                if (resultCode != Result.Ok)
                {
                    // Any result other than Ok, including the user backing out, is reported with
                    // the flag set to true and no file.
                    Raise(new MediaPickedEventArgs(_id, true));
                }
                else
                {
                    if (_action == ActionPickPhoto)
                    {
                        if (data?.Data == null)
                        {
                            throw new InvalidOperationException("The gallery returned no picture.");
                        }

                        // The gallery returns a content address, which ImageHelper.SaveMediaImage
                        // receives together with _path as the target.
                        ImageHelper.SaveMediaImage(data.Data.ToString(), _path);
                    }

                    // Both actions must end with a file at _path; a camera result that left no
                    // file is reported as an error.
                    if (!File.Exists(_path))
                    {
                        throw new FileNotFoundException("The picture was not stored.", _path);
                    }

                    Raise(new MediaPickedEventArgs(_id, false, new MediaFile(_path)));
                }
            }
            catch (Exception ex)
            {
                Raise(new MediaPickedEventArgs(_id, ex));
            }

            // Runs after every outcome, so this screenless activity always closes.
            Finish();
        }

        private static void Raise(MediaPickedEventArgs e)
        {
            // The sender is null because the event is static.
            MediaPicked?.Invoke(null, e);
        }
    }
}
