// Stand-in for the Android host: java.util, java.io and Java.Interop names the app uses.
using System;
using System.Globalization;
using Android.Runtime;

namespace Java.Util
{
    public sealed class Locale : Java.Lang.Object
    {
        public Locale(string language)
            : this(language, string.Empty)
        {
        }

        public Locale(string language, string country)
        {
            Language = language ?? string.Empty;
            Country = country ?? string.Empty;
        }

        public string Language { get; }

        public string Country { get; }

        public static Locale Default => FromCulture(CultureInfo.CurrentCulture);

        public static Locale English => new Locale("en");

        public static Locale Us => new Locale("en", "US");

        public string DisplayName => ToCulture().DisplayName;

        public string DisplayLanguage => ToCulture().DisplayName;

        public string ISO3Language => ToCulture().ThreeLetterISOLanguageName;

        public static Locale FromCulture(CultureInfo culture)
        {
            var parts = culture.Name.Split('-');
            return new Locale(parts[0], parts.Length > 1 ? parts[1] : string.Empty);
        }

        public CultureInfo ToCulture()
        {
            try
            {
                return string.IsNullOrEmpty(Country) ? new CultureInfo(Language) : new CultureInfo(Language + "-" + Country);
            }
            catch (CultureNotFoundException)
            {
                return CultureInfo.InvariantCulture;
            }
        }

        public string ToLanguageTag() => string.IsNullOrEmpty(Country) ? Language : Language + "-" + Country;

        public override string ToString() => string.IsNullOrEmpty(Country) ? Language : Language + "_" + Country;

        public override bool Equals(object obj) => obj is Locale l && l.Language == Language && l.Country == Country;

        public override int GetHashCode() => ToString().GetHashCode();
    }

    public sealed class UUID : Java.Lang.Object
    {
        private readonly Guid _value;

        private UUID(Guid value)
        {
            _value = value;
        }

        public static UUID FromString(string value) => new UUID(Guid.Parse(value));

        public static UUID RandomUUID() => new UUID(Guid.NewGuid());

        public override string ToString() => _value.ToString();

        public override bool Equals(object obj) => obj is UUID u && u._value == _value;

        public override int GetHashCode() => _value.GetHashCode();
    }

    public class Date : Java.Lang.Object
    {
        public Date()
            : this(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds())
        {
        }

        public Date(long time)
        {
            Time = time;
        }

        public long Time { get; set; }
    }
}

namespace Java.Util.Concurrent
{
    public enum TimeUnit
    {
        Nanoseconds,
        Microseconds,
        Milliseconds,
        Seconds,
        Minutes,
        Hours,
        Days,
    }
}

namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException()
        {
        }

        public IOException(string message)
            : base(message)
        {
        }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message)
            : base(message)
        {
        }
    }

    public interface ISerializable : IJavaObject
    {
    }

    /// <summary>A path on the local disk, as java.io.File names one.</summary>
    public class File : Java.Lang.Object, ISerializable
    {
        private readonly string _path;

        public File(string path)
        {
            _path = path ?? string.Empty;
        }

        public File(string parent, string child)
        {
            _path = System.IO.Path.Combine(parent ?? string.Empty, child ?? string.Empty);
        }

        public File(File parent, string child)
            : this(parent?.Path, child)
        {
        }

        public string Path => _path;

        public string AbsolutePath => System.IO.Path.GetFullPath(_path);

        public string CanonicalPath => System.IO.Path.GetFullPath(_path);

        public File AbsoluteFile => new File(AbsolutePath);

        public string Name => System.IO.Path.GetFileName(_path.TrimEnd('/'));

        public string Parent => System.IO.Path.GetDirectoryName(AbsolutePath);

        public File ParentFile => Parent == null ? null : new File(Parent);

        public bool Exists() => System.IO.File.Exists(_path) || System.IO.Directory.Exists(_path);

        public bool IsDirectory => System.IO.Directory.Exists(_path);

        public bool IsFile => System.IO.File.Exists(_path);

        public long Length() => System.IO.File.Exists(_path) ? new System.IO.FileInfo(_path).Length : 0;

        public long LastModified() => Exists() ? new DateTimeOffset(System.IO.File.GetLastWriteTimeUtc(_path)).ToUnixTimeMilliseconds() : 0;

        /// <summary>
        /// This stub checks only existence; CanWrite below does the same, where Java checks the
        /// access rights.
        /// </summary>
        public bool CanRead() => Exists();

        /// <summary>
        /// This and the other Set methods below change no permissions in this stub; they only
        /// report whether the path exists.
        /// </summary>
        public bool SetReadable(bool readable) => Exists();

        public bool SetReadable(bool readable, bool ownerOnly) => Exists();

        public bool SetWritable(bool writable) => Exists();

        public bool SetWritable(bool writable, bool ownerOnly) => Exists();

        public bool SetExecutable(bool executable) => Exists();

        public bool SetExecutable(bool executable, bool ownerOnly) => Exists();

        public bool CanWrite() => Exists();

        public bool Mkdirs()
        {
            if (System.IO.Directory.Exists(_path))
            {
                return false;
            }
            System.IO.Directory.CreateDirectory(_path);
            return true;
        }

        /// <summary>
        /// Unlike Java's mkdir, which fails when a parent directory is missing, this creates every
        /// missing parent.
        /// </summary>
        public bool Mkdir() => Mkdirs();

        public bool Delete()
        {
            if (System.IO.File.Exists(_path))
            {
                System.IO.File.Delete(_path);
                return true;
            }
            if (System.IO.Directory.Exists(_path))
            {
                // Directory.Delete throws IOException on a directory that is not empty, where
                // Java's delete returns false.
                System.IO.Directory.Delete(_path);
                return true;
            }
            return false;
        }

        public bool CreateNewFile()
        {
            if (Exists())
            {
                return false;
            }
            System.IO.File.Create(_path).Dispose();
            return true;
        }

        public bool RenameTo(File dest)
        {
            if (System.IO.File.Exists(_path))
            {
                System.IO.File.Move(_path, dest.Path);
                return true;
            }
            if (System.IO.Directory.Exists(_path))
            {
                System.IO.Directory.Move(_path, dest.Path);
                return true;
            }
            return false;
        }

        public string[] List() => IsDirectory ? Array.ConvertAll(System.IO.Directory.GetFileSystemEntries(_path), System.IO.Path.GetFileName) : null;

        public File[] ListFiles() => IsDirectory ? Array.ConvertAll(System.IO.Directory.GetFileSystemEntries(_path), p => new File(p)) : null;

        public override string ToString() => _path;

        public override bool Equals(object obj) => obj is File f && f._path == _path;

        public override int GetHashCode() => _path.GetHashCode();
    }
}

namespace Java.Interop
{
    public interface IJavaPeerable : IDisposable
    {
    }

    /// <summary>Marks a method that Java calls by name (layout onClick handlers).</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor, AllowMultiple = false)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute()
        {
        }

        public ExportAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public string SuperArgumentsString { get; set; }

        public Type[] Throws { get; set; }
    }

    /// <summary>Marks a static method whose value Java reads as a static field (Parcelable CREATOR).</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class ExportFieldAttribute : Attribute
    {
        public ExportFieldAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

}
