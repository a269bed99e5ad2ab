using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fenrovo.CompactFramework.Logging;

namespace Fenrovo.CompactFramework.IO
{
    /// <summary>
    /// File operations that report a failure instead of throwing. The Safe* methods log what went
    /// wrong and go on.
    /// </summary>
    public static class FileHelper
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(FileHelper));

        /// <summary>
        /// True when the folder exists, creating it when needed; false when it cannot be made.
        /// </summary>
        public static bool EnsureDirectoryExists(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Cannot create folder " + path);
                return false;
            }
        }

        /// <summary>
        /// True when the file is missing or has no content.
        /// </summary>
        public static bool IsFileEmpty(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return true;
            }

            return new FileInfo(path).Length == 0;
        }

        /// <summary>
        /// Deletes the file when it exists. True when no file is left.
        /// </summary>
        public static bool SafeDelete(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return true;
            }

            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Cannot delete " + path);
                return false;
            }
        }

        /// <summary>
        /// Moves a file, replacing the target. A missing source is not an error and moves nothing.
        /// </summary>
        public static bool SafeMove(string source, string destination)
        {
            try
            {
                if (!File.Exists(source))
                {
                    return false;
                }

                EnsureDirectoryExists(Path.GetDirectoryName(destination));
                File.Move(source, destination, true);
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Cannot move " + source + " to " + destination);
                return false;
            }
        }

        /// <summary>
        /// Copies a file, replacing the target. A missing source copies nothing.
        /// </summary>
        public static bool SafeCopy(string source, string destination)
        {
            try
            {
                if (!File.Exists(source))
                {
                    return false;
                }

                EnsureDirectoryExists(Path.GetDirectoryName(destination));
                File.Copy(source, destination, true);
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Cannot copy " + source + " to " + destination);
                return false;
            }
        }

        /// <summary>
        /// The text of the file, or null when it cannot be read.
        /// </summary>
        public static string SafeReadAllText(string path)
        {
            try
            {
                return File.Exists(path) ? File.ReadAllText(path) : null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Cannot read " + path);
                return null;
            }
        }

        /// <summary>
        /// The paths of the files in a folder; none when the folder is missing.
        /// </summary>
        public static IEnumerable<string> GetFiles(string folder)
        {
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                return Enumerable.Empty<string>();
            }

            return Directory.GetFiles(folder);
        }

        /// <summary>
        /// The paths of the files in a folder whose names match the pattern (* and ?); none when
        /// the folder is missing.
        /// </summary>
        public static IEnumerable<string> GetFiles(string folder, string searchPattern)
        {
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                return Enumerable.Empty<string>();
            }

            return Directory.GetFiles(folder, string.IsNullOrEmpty(searchPattern) ? "*" : searchPattern);
        }

        /// <summary>
        /// True when the file exists and can be opened for reading and writing without others
        /// holding it.
        /// </summary>
        public static bool CanBeOpened(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return false;
            }

            try
            {
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return true;
                }
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// Replaces the characters a file name may not hold with '_'.
        /// </summary>
        public static string FixFileName(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return fileName;
            }

            var invalid = new HashSet<char>(Path.GetInvalidFileNameChars()) { ':', '*', '?', '"', '<', '>', '|', '\\', '/' };
            var chars = fileName.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (invalid.Contains(chars[i]))
                {
                    chars[i] = '_';
                }
            }

            return new string(chars);
        }
    }
}
