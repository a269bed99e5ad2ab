/*
 * Camera and photo access: callers can read the capability flags before asking for a photo, taken
 * or uploaded, with the given storage options.
 */
namespace Fenrovo.CompactFramework.Media {

    public interface IMediaService {

        bool IsCameraAvailable { get; }

        bool IsPhotosSupported { get; }

        bool IsVideosSupported { get; }

        System.Threading.Tasks.Task<MediaFile> TakePhotoAsync(CameraMediaStorageOptions storageOptions);

        System.Threading.Tasks.Task<MediaFile> UploadPhotoAsync(CameraMediaStorageOptions storageOptions);

    }

}
