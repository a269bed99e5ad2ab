/*
 * Obtains a photo from the camera or from the gallery. Both public methods check permissions and
 * then share PickAsync. PickAsync chooses a target path, starts MediaPickerActivity with a fresh
 * request id and waits for the matching MediaPicked event. A returned file then goes through
 * Store, which limits its size and creates the thumbnail. The static request counter and the
 * static event are shared by all instances.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Fenrovo.CompactFramework.Runtime;
using Permission = Fenrovo.CompactFramework.Runtime.Permission;

namespace Fenrovo.CompactFramework.Media
{
    /// <summary>
    /// Takes a picture with the camera application or picks one from the gallery, through
    /// MediaPickerActivity, and stores it as the storage options say: compressed below the size
    /// limit, with a thumbnail in the Thumbs folder beside it. A cancelled pick gives null.
    /// </summary>
    public class MediaService : IMediaService
    {
        /// <summary>
        /// Increased atomically for each request, so the first request gets 1. Each id lets a
        /// handler pick its own result from the shared event.
        /// </summary>
        private static int _requestId;

        private static Context Context
        {
            // The application context outlives activities; it serves both the camera feature check
            // and the start of the picker.
            get { return Application.Context; }
        }

        public bool IsCameraAvailable
        {
            get { return Context.PackageManager.HasSystemFeature(PackageManager.FeatureCameraAny); }
        }

        public bool IsPhotosSupported
        {
            get { return true; }
        }

        public bool IsVideosSupported
        {
            get { return false; }
        }

        public async Task<MediaFile> TakePhotoAsync(CameraMediaStorageOptions storageOptions)
        {
            Guard.ArgumentNull(storageOptions, nameof(storageOptions));
            // The camera check comes before the permission request, so a device without a camera
            // never prompts the user.
            if (!IsCameraAvailable)
            {
                throw new NotSupportedException("The device has no camera.");
            }

            // Storage permission is needed too, because the picture is written to a file path.
            if (!await PermissionsService.Current.TryAquirePermissionsAsync(Permission.Camera, Permission.Storage))
            {
                throw new MediaPermissionException("Camera and storage permissions are required.");
            }

            return await PickAsync(MediaPickerActivity.ActionTakePhoto, storageOptions);
        }

        public async Task<MediaFile> UploadPhotoAsync(CameraMediaStorageOptions storageOptions)
        {
            Guard.ArgumentNull(storageOptions, nameof(storageOptions));
            if (!await PermissionsService.Current.TryAquirePermissionAsync(Permission.Storage))
            {
                throw new MediaPermissionException("Storage permission is required.");
            }

            return await PickAsync(MediaPickerActivity.ActionPickPhoto, storageOptions);
        }

        private static async Task<MediaFile> PickAsync(string action, CameraMediaStorageOptions options)
        {
            string path = options.GetFilePath();
            // Creates the target folder when it is absent; an existing folder is left as it is.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // With OverwriteIfExists set, the existing file stays the target and is replaced.
            if (File.Exists(path) && !options.OverwriteIfExists)
            {
                path = GetFreePath(path);
            }

            int id = Interlocked.Increment(ref _requestId);
            var completion = new TaskCompletionSource<MediaFile>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Declared first and assigned afterwards, so the lambda can refer to itself and
            // unsubscribe.
            EventHandler<MediaPickedEventArgs> handler = null;
            handler = (sender, e) =>
            {
                // Results of other concurrent requests reach this handler too and are skipped.
                if (e.RequestId != id)
                {
                    return;
                }

                // Unsubscribing on the first match keeps the static event from holding this
                // request's state once it is done.
                MediaPickerActivity.MediaPicked -= handler;
                // A faulted task passes on its inner exceptions, so the caller's await sees the
                // original error rather than an AggregateException.
                e.ToTask().ContinueWith(t =>
                {
                    if (t.IsFaulted)
                        completion.TrySetException(t.Exception.InnerExceptions);
                    else
                        completion.TrySetResult(t.Result);
                });
            };
            // Subscribed before the activity starts, so a result that arrives quickly is not
            // missed.
            MediaPickerActivity.MediaPicked += handler;

            var intent = new Intent(Context, typeof(MediaPickerActivity));
            intent.PutExtra(MediaPickerActivity.ExtraId, id);
            intent.PutExtra(MediaPickerActivity.ExtraAction, action);
            intent.PutExtra(MediaPickerActivity.ExtraPath, path);
            // NewTask is required because Context is the application context, not an activity.
            intent.AddFlags(ActivityFlags.NewTask);
            Context.StartActivity(intent);

            var media = await completion.Task;
            // A cancelled pick gives no file, so storing is skipped.
            if (media != null)
            {
                Store(media.Path, options);
            }

            return media;
        }

        /// <summary>
        /// Brings the file below the size limit and writes its thumbnail.
        /// </summary>
        private static void Store(string path, CameraMediaStorageOptions options)
        {
            // ImageHelper.VerifyImage receives the quality and the byte limit from the options.
            ImageHelper.VerifyImage(path, options.CompressionQuality, options.MaxBytesLength);
            if (options.GenerateThumbnail && !options.ThumbnailSize.IsEmpty)
            {
                // The thumbnail goes to a Thumbs subfolder under the same file name, for example
                // Photos/a.jpg gets Photos/Thumbs/a.jpg.
                string thumbnailFolder = Path.Combine(Path.GetDirectoryName(path), "Thumbs");
                Directory.CreateDirectory(thumbnailFolder);
                // The cast truncates fractional sizes, so 120.7 by 90.2 becomes 120 by 90.
                var size = new System.Drawing.Size((int)options.ThumbnailSize.Width, (int)options.ThumbnailSize.Height);
                ImageHelper.CreateThumbnail(path, Path.Combine(thumbnailFolder, Path.GetFileName(path)), size, options.KeepThumbnailAspectRatio);
            }
        }

        /// <summary>
        /// name_1.jpg, name_2.jpg ... the first that does not exist yet.
        /// </summary>
        private static string GetFreePath(string path)
        {
            string folder = Path.GetDirectoryName(path);
            string name = Path.GetFileNameWithoutExtension(path);
            string extension = Path.GetExtension(path);
            // Has no upper bound and counts until a name is free. Example: with photo.jpg and
            // photo_1.jpg present, photo_2.jpg is returned.
            for (int i = 1; ; i++)
            {
                string candidate = Path.Combine(folder, name + "_" + i + extension);
                if (!File.Exists(candidate))
                {
                    return candidate;
                }
            }
        }
    }
}
