using System;
using System.Drawing;
using System.IO;

namespace Fenrovo.CompactFramework.Media
{
    /// <summary>
    /// A picture taken or chosen, stored as a file.
    /// </summary>
    public class MediaFile : IDisposable
    {
        public MediaFile(string path)
        {
            Guard.ArgumentNullOrEmpty(path, nameof(path));
            Path = path;
        }

        public string Path { get; private set; }

        public Stream GetStream()
        {
            return File.OpenRead(Path);
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Where a picture is stored: the folder and the file name.
    /// </summary>
    public class MediaStorageOptions
    {
        public string Directory { get; set; }

        public string Name { get; set; }

        public string GetFilePath()
        {
            return System.IO.Path.Combine(Directory ?? string.Empty, Name ?? string.Empty);
        }
    }

    /// <summary>
    /// How a picture from the camera or the gallery is stored: its quality, size limit and
    /// thumbnail.
    /// </summary>
    public class CameraMediaStorageOptions : MediaStorageOptions
    {
        public CameraMediaStorageOptions()
        {
            CompressionQuality = 1f;
            KeepThumbnailAspectRatio = true;
        }

        /// <summary>
        /// JPEG quality from 0 to 1.
        /// </summary>
        public float CompressionQuality { get; set; }

        /// <summary>
        /// The largest size of the stored file in bytes; 0 for no limit.
        /// </summary>
        public long MaxBytesLength { get; set; }

        public bool OverwriteIfExists { get; set; }

        public bool GenerateThumbnail { get; set; }

        public SizeF ThumbnailSize { get; set; }

        public bool KeepThumbnailAspectRatio { get; set; }
    }

    /// <summary>
    /// Raised when the user did not allow the camera or the pictures.
    /// </summary>
    public class MediaPermissionException : Exception
    {
        public MediaPermissionException(string message)
            : base(message)
        {
        }
    }
}
