// Stand-in for the Android host: Android.Net (uris, connectivity), Android.Webkit, Android.Database, Android.Provider.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using Android.Hosting;
using Android.Runtime;

namespace Android.Net
{
    /// <summary>An RFC 2396 uri, as android.net.Uri parses it (any scheme, relative allowed).</summary>
    public sealed class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        private readonly string _text;

        private Uri(string text)
        {
            _text = text ?? string.Empty;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri FromFile(Java.IO.File file) => new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);

        public static Uri FromParts(string scheme, string ssp, string fragment)
            => new Uri(scheme + ":" + ssp + (string.IsNullOrEmpty(fragment) ? string.Empty : "#" + fragment));

        /// <summary>
        /// This stub percent-escapes the segment, so "a/b" becomes one segment "a%2Fb". Android's
        /// withAppendedPath appends it as already encoded.
        /// </summary>
        public static Uri WithAppendedPath(Uri baseUri, string pathSegment) => new Uri(baseUri._text.TrimEnd('/') + "/" + System.Uri.EscapeDataString(pathSegment));

        public static string Encode(string s) => s == null ? null : System.Uri.EscapeDataString(s);

        public static string Decode(string s) => s == null ? null : System.Uri.UnescapeDataString(s);

        public static readonly Uri Empty = new Uri(string.Empty);

        public string Scheme
        {
            get
            {
                var colon = _text.IndexOf(':');
                var slash = _text.IndexOf('/');
                return colon > 0 && (slash < 0 || colon < slash) ? _text.Substring(0, colon) : null;
            }
        }

        private string AfterScheme => Scheme == null ? _text : _text.Substring(Scheme.Length + 1);

        public string SchemeSpecificPart => Decode(EncodedSchemeSpecificPart);

        public string EncodedSchemeSpecificPart
        {
            get
            {
                var s = AfterScheme;
                var hash = s.IndexOf('#');
                return hash >= 0 ? s.Substring(0, hash) : s;
            }
        }

        public string EncodedAuthority
        {
            get
            {
                var s = EncodedSchemeSpecificPart;
                if (!s.StartsWith("//", StringComparison.Ordinal))
                {
                    return null;
                }
                s = s.Substring(2);
                var end = s.IndexOfAny(new[] { '/', '?' });
                return end >= 0 ? s.Substring(0, end) : s;
            }
        }

        public string Authority => Decode(EncodedAuthority);

        public string Host
        {
            get
            {
                var a = Authority;
                if (a == null)
                {
                    return null;
                }
                var at = a.LastIndexOf('@');
                if (at >= 0)
                {
                    a = a.Substring(at + 1);
                }
                var colon = a.LastIndexOf(':');
                return colon >= 0 && !a.EndsWith("]", StringComparison.Ordinal) ? a.Substring(0, colon) : a;
            }
        }

        public int Port
        {
            get
            {
                var a = Authority;
                var colon = a?.LastIndexOf(':') ?? -1;
                return colon >= 0 && int.TryParse(a.Substring(colon + 1), out var p) ? p : -1;
            }
        }

        public string EncodedPath
        {
            get
            {
                var s = EncodedSchemeSpecificPart;
                if (s.StartsWith("//", StringComparison.Ordinal))
                {
                    s = s.Substring(2);
                    var slash = s.IndexOf('/');
                    s = slash >= 0 ? s.Substring(slash) : string.Empty;
                }
                else if (Scheme != null && !s.StartsWith("/", StringComparison.Ordinal))
                {
                    return null;
                }
                var q = s.IndexOf('?');
                return q >= 0 ? s.Substring(0, q) : s;
            }
        }

        public string Path => Decode(EncodedPath);

        public string EncodedQuery
        {
            get
            {
                var s = EncodedSchemeSpecificPart;
                var q = s.IndexOf('?');
                return q >= 0 ? s.Substring(q + 1) : null;
            }
        }

        public string Query => Decode(EncodedQuery);

        public string Fragment
        {
            get
            {
                var hash = _text.IndexOf('#');
                return hash >= 0 ? Decode(_text.Substring(hash + 1)) : null;
            }
        }

        public IList<string> PathSegments => (Path ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).ToList();

        public string LastPathSegment => PathSegments.LastOrDefault();

        public bool IsAbsolute => Scheme != null;

        public bool IsRelative => Scheme == null;

        public bool IsHierarchical => Scheme == null || AfterScheme.StartsWith("/", StringComparison.Ordinal);

        public string GetQueryParameter(string key)
        {
            var q = EncodedQuery;
            if (q == null)
            {
                return null;
            }
            foreach (var pair in q.Split('&'))
            {
                var eq = pair.IndexOf('=');
                var k = Decode(eq >= 0 ? pair.Substring(0, eq) : pair);
                if (k == key)
                {
                    return eq >= 0 ? Decode(pair.Substring(eq + 1).Replace('+', ' ')) : string.Empty;
                }
            }
            return null;
        }

        public ICollection<string> QueryParameterNames
            => (EncodedQuery ?? string.Empty).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries).Select(p => Decode(p.Split('=')[0])).Distinct().ToList();

        public Builder BuildUpon() => new Builder(this);

        /// <summary>The local file a file:// or content:// uri stands for on this device.</summary>
        public string ToLocalPath()
        {
            switch (Scheme)
            {
                case null:
                    return _text;
                case "file":
                    return Path;
                case "content":
                    // content://AUTHORITY/ROOT/relative → the file that FileProvider shared
                    return Android.Support.V4.Content.FileProvider.ResolvePath(this);
                default:
                    return null;
            }
        }

        public int DescribeContents() => 0;

        public void WriteToParcel(Android.OS.Parcel dest, Android.OS.ParcelableWriteFlags flags) => dest.WriteString(_text);

        public override string ToString() => _text;

        public override bool Equals(object obj) => obj is Uri u && u._text == _text;

        public override int GetHashCode() => _text.GetHashCode();

        public sealed class Builder : Java.Lang.Object
        {
            private string _scheme;
            private string _authority;
            private string _path = string.Empty;
            private readonly List<string> _query = new List<string>();
            private string _fragment;

            public Builder()
            {
            }

            internal Builder(Uri uri)
            {
                _scheme = uri.Scheme;
                _authority = uri.EncodedAuthority;
                _path = uri.EncodedPath ?? string.Empty;
                if (uri.EncodedQuery != null)
                {
                    _query.AddRange(uri.EncodedQuery.Split('&'));
                }
                _fragment = uri.Fragment;
            }

            public Builder Scheme(string scheme)
            {
                _scheme = scheme;
                return this;
            }

            /// <summary>
            /// Authority and Path store their argument unencoded, exactly like the Encoded
            /// variants. Android's Builder encodes the decoded text it is given.
            /// </summary>
            public Builder Authority(string authority)
            {
                _authority = authority;
                return this;
            }

            public Builder EncodedAuthority(string authority)
            {
                _authority = authority;
                return this;
            }

            public Builder Path(string path)
            {
                _path = path;
                return this;
            }

            public Builder AppendPath(string segment)
            {
                _path = _path.TrimEnd('/') + "/" + Encode(segment);
                return this;
            }

            public Builder AppendEncodedPath(string segment)
            {
                _path = _path.TrimEnd('/') + "/" + segment;
                return this;
            }

            public Builder AppendQueryParameter(string key, string value)
            {
                _query.Add(Encode(key) + "=" + Encode(value));
                return this;
            }

            public Builder ClearQuery()
            {
                _query.Clear();
                return this;
            }

            public Builder Fragment(string fragment)
            {
                _fragment = fragment;
                return this;
            }

            public Uri Build()
            {
                var s = (_scheme != null ? _scheme + ":" : string.Empty) + (_authority != null ? "//" + _authority : string.Empty) + _path
                    + (_query.Count > 0 ? "?" + string.Join("&", _query) : string.Empty) + (_fragment != null ? "#" + Encode(_fragment) : string.Empty);
                return new Uri(s);
            }
        }
    }

    public enum ConnectivityType
    {
        Mobile = 0,
        Wifi = 1,
        Ethernet = 9,
    }

    /// <summary>The network as the host machine has it: connected over "ethernet" when any interface is up.</summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";

        /// <summary>
        /// This stub calls the host connected over Ethernet whenever any interface is up.
        /// GetNetworkInfo therefore returns null for Wifi and Mobile, where Android reports each
        /// transport's real state.
        /// </summary>
        public NetworkInfo ActiveNetworkInfo => NetworkInterface.GetIsNetworkAvailable() ? new NetworkInfo() : null;

        public Network ActiveNetwork => NetworkInterface.GetIsNetworkAvailable() ? new Network() : null;

        public NetworkCapabilities GetNetworkCapabilities(Network network) => network == null ? null : new NetworkCapabilities();

        public NetworkInfo GetNetworkInfo(ConnectivityType type) => type == ConnectivityType.Ethernet ? ActiveNetworkInfo : null;

        public NetworkInfo[] GetAllNetworkInfo() => ActiveNetworkInfo is NetworkInfo n ? new[] { n } : new NetworkInfo[0];
    }

    public class Network : Java.Lang.Object
    {
    }

    public class NetworkCapabilities : Java.Lang.Object
    {
        public bool HasTransport(TransportType transportType) => transportType == TransportType.Ethernet;

        /// <summary>
        /// Every capability is reported present for any network this stub hands out, Validated
        /// included; Android checks each one per network.
        /// </summary>
        public bool HasCapability(NetCapability capability) => true;
    }

    public enum TransportType
    {
        Cellular = 0,
        Wifi = 1,
        Bluetooth = 2,
        Ethernet = 3,
        Vpn = 4,
    }

    public enum NetCapability
    {
        Internet = 12,
        Validated = 16,
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnected => true;

        public bool IsConnectedOrConnecting => true;

        public bool IsAvailable => true;

        public ConnectivityType Type => ConnectivityType.Ethernet;

        public string TypeName => "ETHERNET";

        public NetworkInfo.State GetState() => State.Connected;

        public enum State
        {
            Connecting,
            Connected,
            Suspended,
            Disconnecting,
            Disconnected,
            Unknown,
        }
    }
}

namespace Android.Net.Wifi
{
    /// <summary>No Wi-Fi radio on this device.</summary>
    public class WifiManager : Java.Lang.Object
    {
        public bool IsWifiEnabled => false;

        public WifiInfo ConnectionInfo => new WifiInfo();

        /// <summary>
        /// The argument is ignored and the radio stays off; Android would toggle Wi-Fi on the
        /// versions that allow it.
        /// </summary>
        public bool SetWifiEnabled(bool enabled) => false;
    }

    public class WifiInfo : Java.Lang.Object
    {
        public string SSID => "<unknown ssid>";

        public string BSSID => null;

        public string MacAddress => "02:00:00:00:00:00";

        public int IpAddress => 0;

        public int Rssi => -127;
    }
}

namespace Android.Webkit
{
    public sealed class MimeTypeMap : Java.Lang.Object
    {
        /// <summary>
        /// This stub knows only the extensions listed here, and any other gives null. Android's
        /// table covers far more types.
        /// </summary>
        private static readonly Dictionary<string, string> _types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["pdf"] = "application/pdf", ["jpg"] = "image/jpeg", ["jpeg"] = "image/jpeg", ["png"] = "image/png", ["gif"] = "image/gif",
            ["bmp"] = "image/bmp", ["webp"] = "image/webp", ["txt"] = "text/plain", ["csv"] = "text/csv", ["htm"] = "text/html",
            ["html"] = "text/html", ["xml"] = "text/xml", ["json"] = "application/json", ["zip"] = "application/zip",
            ["apk"] = "application/vnd.android.package-archive", ["doc"] = "application/msword",
            ["docx"] = "application/vnd.openxmlformats-officedocument.wordprocessingml.document", ["xls"] = "application/vnd.ms-excel",
            ["xlsx"] = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", ["ppt"] = "application/vnd.ms-powerpoint",
            ["pptx"] = "application/vnd.openxmlformats-officedocument.presentationml.presentation", ["mp4"] = "video/mp4",
            ["3gp"] = "video/3gpp", ["mp3"] = "audio/mpeg", ["wav"] = "audio/x-wav", ["db"] = "application/octet-stream",
            ["sqlite"] = "application/octet-stream", ["rtf"] = "application/rtf", ["odt"] = "application/vnd.oasis.opendocument.text",
        };

        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        public string GetMimeTypeFromExtension(string extension)
            => extension != null && _types.TryGetValue(extension.TrimStart('.'), out var t) ? t : null;

        public string GetExtensionFromMimeType(string mimeType)
            => _types.FirstOrDefault(kv => string.Equals(kv.Value, mimeType, StringComparison.OrdinalIgnoreCase)).Key;

        public bool HasExtension(string extension) => extension != null && _types.ContainsKey(extension);

        public bool HasMimeType(string mimeType) => _types.Values.Contains(mimeType, StringComparer.OrdinalIgnoreCase);

        public static string GetFileExtensionFromUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return string.Empty;
            }
            var s = url;
            var cut = s.IndexOfAny(new[] { '?', '#' });
            if (cut >= 0)
            {
                s = s.Substring(0, cut);
            }
            var name = s.Substring(s.LastIndexOf('/') + 1);
            var dot = name.LastIndexOf('.');
            return dot >= 0 ? name.Substring(dot + 1) : string.Empty;
        }
    }
}

namespace Android.Database
{
    public interface ICursor : IJavaObject
    {
        int Count { get; }
        bool MoveToFirst();
        bool MoveToNext();
        int GetColumnIndex(string columnName);
        string GetString(int columnIndex);
        long GetLong(int columnIndex);
        int GetInt(int columnIndex);
        void Close();
    }

    public abstract class ContentObserver : Java.Lang.Object
    {
        protected ContentObserver(Android.OS.Handler handler)
        {
        }

        public virtual void OnChange(bool selfChange)
        {
        }
    }

    public abstract class DataSetObserver : Java.Lang.Object
    {
        public virtual void OnChanged()
        {
        }

        public virtual void OnInvalidated()
        {
        }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionSettings = "android.settings.SETTINGS";
        public const string ActionBluetoothSettings = "android.settings.BLUETOOTH_SETTINGS";
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
        public const string ActionWifiSettings = "android.settings.WIFI_SETTINGS";
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";
        public const string ActionManageUnknownAppSources = "android.settings.MANAGE_UNKNOWN_APP_SOURCES";
        public const string ActionDateSettings = "android.settings.DATE_SETTINGS";

        public static class Secure
        {
            public const string AndroidId = "android_id";
            public const string LocationProvidersAllowed = "location_providers_allowed";

            /// <summary>
            /// The Android id is a fixed string here and every other name gives null. GetInt in
            /// every class below always returns def, where Android reads the stored setting.
            /// </summary>
            public static string GetString(Android.Content.ContentResolver resolver, string name)
                => name == AndroidId ? "headless0000000001" : null;

            public static int GetInt(Android.Content.ContentResolver resolver, string name, int def) => def;
        }

        public static class System
        {
            public static string GetString(Android.Content.ContentResolver resolver, string name) => null;

            public static int GetInt(Android.Content.ContentResolver resolver, string name, int def) => def;
        }

        public static class Global
        {
            public const string AutoTime = "auto_time";

            /// <summary>
            /// Names such as AutoTime never reach a real setting, so callers always see their own
            /// default.
            /// </summary>
            public static int GetInt(Android.Content.ContentResolver resolver, string name, int def) => def;

            public static string GetString(Android.Content.ContentResolver resolver, string name) => null;
        }
    }

    public static class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ActionVideoCapture = "android.media.action.VIDEO_CAPTURE";
        public const string ExtraOutput = "output";
    }
}
