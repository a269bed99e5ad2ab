// Stand-in for the Android host: reads the app's merged Resources folder (values/*.xml, layouts, drawables).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Android.Hosting
{
    public sealed class StyleEntry
    {
        public string Name;
        public string Parent;
        public Dictionary<string, string> Items = new Dictionary<string, string>(StringComparer.Ordinal);
    }

    /// <summary>
    /// The values of Resources/values*/*.xml (strings, colours, dimensions, integers, booleans,
    /// arrays, plurals, styles) and the files of the other resource folders, picked by the
    /// device's configuration (a landscape tablet, sw800dp, API 28, the current language).
    /// </summary>
    public static class ResourceValues
    {
        private static readonly object _lock = new object();
        private static Dictionary<(string Type, string Name), object> _values;
        private static string _loadedFor;

        public const int ScreenWidthDp = 1280;
        public const int ScreenHeightDp = 800;
        public const int SdkLevel = 28;

        public static string Language => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

        private static void Ensure()
        {
            lock (_lock)
            {
                var key = Device.ResourcesFolder + "|" + Language;
                if (_values != null && _loadedFor == key)
                {
                    return;
                }
                var values = new Dictionary<(string, string), object>();
                foreach (var dir in Folders("values").Reverse())
                {
                    foreach (var file in Directory.GetFiles(dir, "*.xml").OrderBy(f => f, StringComparer.Ordinal))
                    {
                        try
                        {
                            Load(XDocument.Load(file), values);
                        }
                        catch (Exception ex)
                        {
                            Device.Log("W", "Resources", $"cannot read {file}: {ex.Message}");
                        }
                    }
                }
                _values = values;
                _loadedFor = key;
            }
        }

        /// <summary>Forgets what was read (after the folder or the language changed).</summary>
        public static void Reload()
        {
            lock (_lock)
            {
                _values = null;
            }
            ForgetFiles();
        }

        private static void Load(XDocument doc, Dictionary<(string, string), object> values)
        {
            foreach (var e in doc.Root.Elements())
            {
                var name = (string)e.Attribute("name");
                if (name == null)
                {
                    continue;
                }
                var type = e.Name.LocalName;
                if (type == "item")
                {
                    type = (string)e.Attribute("type") ?? "string";
                }
                switch (type)
                {
                    case "string":
                        values[("string", name)] = UnescapeString(InnerText(e));
                        break;
                    case "string-array":
                        values[("array", name)] = e.Elements("item").Select(i => UnescapeString(InnerText(i))).ToList();
                        break;
                    case "integer-array":
                    case "array":
                        values[("array", name)] = e.Elements("item").Select(i => i.Value.Trim()).ToList();
                        break;
                    case "plurals":
                        values[("plurals", name)] = e.Elements("item").ToDictionary(i => (string)i.Attribute("quantity") ?? "other", i => UnescapeString(InnerText(i)));
                        break;
                    case "style":
                        var style = new StyleEntry { Name = name, Parent = (string)e.Attribute("parent") };
                        if (style.Parent == null && name.Contains('.'))
                        {
                            style.Parent = name.Substring(0, name.LastIndexOf('.'));
                        }
                        foreach (var item in e.Elements("item"))
                        {
                            var itemName = (string)item.Attribute("name");
                            if (itemName != null)
                            {
                                // Prefixes are dropped from item names, so android:textColor and
                                // an app attribute named textColor end up under one key here,
                                // whereas Android keeps framework and app attributes apart.
                                style.Items[StripNamespace(itemName)] = item.Value.Trim();
                            }
                        }
                        values[("style", name.Replace('.', '_'))] = style;
                        break;
                    case "declare-styleable":
                    case "public":
                    case "eat-comment":
                        break;
                    case "id":
                        ResourceTable.GetOrAddId(name);
                        break;
                    default:
                        // color, dimen, integer, bool, fraction, drawable (aliases)
                        values[(type, name)] = e.Value.Trim();
                        break;
                }
            }
        }

        private static string StripNamespace(string name)
        {
            var colon = name.IndexOf(':');
            return colon < 0 ? name : name.Substring(colon + 1);
        }

        private static string InnerText(XElement e)
        {
            // <string> may hold markup (<b>, <xliff:g>); its text is what the app reads.
            return string.Concat(e.Nodes().Select(n => n is XText t ? t.Value : n is XElement x ? InnerText(x) : string.Empty));
        }

        /// <summary>Android's string compilation: quotes keep whitespace, backslash escapes, whitespace collapses.</summary>
        public static string UnescapeString(string raw)
        {
            if (raw == null)
            {
                return null;
            }
            var sb = new StringBuilder();
            bool quoted = false;
            bool lastSpace = false;
            for (int i = 0; i < raw.Length; i++)
            {
                char c = raw[i];
                if (c == '\\' && i + 1 < raw.Length)
                {
                    char n = raw[++i];
                    switch (n)
                    {
                        case 'n': sb.Append('\n'); break;
                        case 't': sb.Append('\t'); break;
                        case 'u':
                            if (i + 4 < raw.Length && int.TryParse(raw.Substring(i + 1, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var code))
                            {
                                sb.Append((char)code);
                                i += 4;
                            }
                            break;
                        default: sb.Append(n); break;
                    }
                    lastSpace = false;
                }
                else if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (!quoted && char.IsWhiteSpace(c))
                {
                    if (!lastSpace)
                    {
                        sb.Append(' ');
                    }
                    lastSpace = true;
                }
                else
                {
                    sb.Append(c);
                    lastSpace = false;
                }
            }
            return sb.ToString().Trim(' ');
        }

        public static object Get(string type, string name)
        {
            Ensure();
            lock (_lock)
            {
                if (_values.TryGetValue((type, name), out var v))
                {
                    return v;
                }
                if (type == "style" && _values.TryGetValue((type, name.Replace('.', '_')), out v))
                {
                    return v;
                }
                // Resource class names use '_' where the XML has '.'
                foreach (var kv in _values)
                {
                    if (kv.Key.Type == type && kv.Key.Name.Replace('.', '_') == name)
                    {
                        return kv.Value;
                    }
                }
                return null;
            }
        }

        public static IEnumerable<(string Type, string Name)> Keys
        {
            get
            {
                Ensure();
                lock (_lock)
                {
                    return _values.Keys.ToList();
                }
            }
        }

        /// <summary>Follows "@type/name" references to a plain value (string or list); null when missing.</summary>
        public static object Resolve(string type, string name, int depth = 0)
        {
            var v = Get(type, name);
            if (v is string s && depth < 10 && ResourceTable.TryParseReference(s, out var rtype, out var rname, out var framework) && !framework)
            {
                return Resolve(rtype, rname, depth + 1);
            }
            return v;
        }

        public static object Resolve(int id, params string[] types)
        {
            var entry = ResourceTable.Lookup(id, types);
            if (entry == null)
            {
                return null;
            }
            var (type, name) = entry.Value;
            if (type.StartsWith("android:", StringComparison.Ordinal))
            {
                return FrameworkValue(type.Substring(8), name);
            }
            return Resolve(type, name);
        }

        /// <summary>The few framework values the app reads (android:color/white …).</summary>
        public static object FrameworkValue(string type, string name)
        {
            if (type == "color")
            {
                switch (name)
                {
                    case "white": return "#FFFFFFFF";
                    case "black": return "#FF000000";
                    case "transparent": return "#00000000";
                    case "darker_gray": return "#FFAAAAAA";
                    case "holo_red_dark": return "#FFCC0000";
                    case "holo_red_light": return "#FFFF4444";
                    case "holo_green_dark": return "#FF669900";
                    case "holo_green_light": return "#FF99CC00";
                    case "holo_blue_dark": return "#FF0099CC";
                    case "holo_blue_light": return "#FF33B5E5";
                    case "holo_orange_dark": return "#FFFF8800";
                    case "holo_orange_light": return "#FFFFBB33";
                }
            }
            if (type == "string")
            {
                switch (name)
                {
                    case "ok": return "OK";
                    case "cancel": return "Cancel";
                    case "yes": return "Yes";
                    case "no": return "No";
                    case "copy": return "Copy";
                    case "paste": return "Paste";
                }
            }
            // Any other framework name gives null in this stub, though Android defines many more
            // framework colours and strings than these.
            return null;
        }

        public static int ParseColor(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return 0;
            }
            if (value[0] == '@' || value[0] == '?')
            {
                if (ResourceTable.TryParseReference(value, out var type, out var name, out var framework))
                {
                    var v = framework ? FrameworkValue(type, name) : Resolve(type, name);
                    return v is string s && s != value ? ParseColor(s) : 0;
                }
                return 0;
            }
            var hex = value.TrimStart('#');
            if (!uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var n))
            {
                return 0;
            }
            switch (hex.Length)
            {
                case 3:
                    return unchecked((int)(0xFF000000 | Expand(n >> 8) << 16 | Expand((n >> 4) & 0xF) << 8 | Expand(n & 0xF)));
                case 4:
                    return unchecked((int)(Expand(n >> 12) << 24 | Expand((n >> 8) & 0xF) << 16 | Expand((n >> 4) & 0xF) << 8 | Expand(n & 0xF)));
                case 6:
                    return unchecked((int)(0xFF000000 | n));
                default:
                    return unchecked((int)n);
            }
        }

        private static uint Expand(uint nibble) => nibble << 4 | nibble;

        /// <summary>A dimension in pixels ("16dp", "14sp", "2px" …) on this mdpi device.</summary>
        public static float ParseDimension(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return 0;
            }
            if (value[0] == '@' || value[0] == '?')
            {
                if (ResourceTable.TryParseReference(value, out var type, out var name, out _))
                {
                    var v = Resolve(type, name);
                    return v is string s && s != value ? ParseDimension(s) : 0;
                }
                return 0;
            }
            var digits = new string(value.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-' || c == '+').ToArray());
            var unit = value.Substring(digits.Length).Trim();
            float.TryParse(digits, NumberStyles.Float, CultureInfo.InvariantCulture, out var number);
            var density = Android.Util.DisplayMetrics.DeviceDensity;
            switch (unit)
            {
                case "dp":
                case "dip":
                case "sp":
                    // sp is multiplied by density alone here, while Android also applies the
                    // user's font scale, so text sizes come out as if that scale were always 1.
                    return number * density;
                case "pt":
                    // pt, in and mm use 160 × density as the dots per inch, where Android uses the
                    // screen's physical xdpi, so these sizes can differ from a real device.
                    return number * 160 * density / 72f;
                case "in":
                    return number * 160 * density;
                case "mm":
                    return number * 160 * density / 25.4f;
                default:
                    return number;
            }
        }

        /// <summary>The resource folders of a kind ("layout", "values", "drawable"), best match first.</summary>
        public static IEnumerable<string> Folders(string kind)
        {
            var root = Device.ResourcesFolder;
            if (root == null || !Directory.Exists(root))
            {
                return Enumerable.Empty<string>();
            }
            return Directory.GetDirectories(root)
                .Select(d => (Dir: d, Name: System.IO.Path.GetFileName(d)))
                .Where(d => d.Name == kind || d.Name.StartsWith(kind + "-", StringComparison.Ordinal))
                .Select(d => (d.Dir, Score: Score(d.Name.Substring(kind.Length).TrimStart('-'))))
                .Where(d => d.Score >= 0)
                .OrderByDescending(d => d.Score)
                .ThenBy(d => d.Dir, StringComparer.Ordinal)
                .Select(d => d.Dir)
                .ToList();
        }

        /// <summary>How well a folder's qualifiers fit this device (-1: not at all).</summary>
        private static int Score(string qualifiers)
        {
            if (qualifiers.Length == 0)
            {
                return 0;
            }
            int score = 0;
            foreach (var q in qualifiers.Split('-'))
            {
                int n;
                if (q == Language)
                {
                    score += 1000;
                }
                else if (q.Length == 2 && q.All(char.IsLower))
                {
                    return -1;
                }
                else if (q.Length == 3 && q[0] == 'r' && char.IsUpper(q[1]))
                {
                    // region: accepted with its language
                }
                else if (q.StartsWith("sw", StringComparison.Ordinal) && q.EndsWith("dp", StringComparison.Ordinal) && int.TryParse(q.Substring(2, q.Length - 4), out n))
                {
                    if (n > ScreenHeightDp)
                    {
                        return -1;
                    }
                    score += 100 + n / 10;
                }
                else if ((q.StartsWith("w", StringComparison.Ordinal) || q.StartsWith("h", StringComparison.Ordinal)) && q.EndsWith("dp", StringComparison.Ordinal) && int.TryParse(q.Substring(1, q.Length - 3), out n))
                {
                    if (n > (q[0] == 'w' ? ScreenWidthDp : ScreenHeightDp))
                    {
                        return -1;
                    }
                    score += 50;
                }
                else if (q == "land" || q == "large" || q == "xlarge" || q == "notnight" || q == "long")
                {
                    score += 10;
                }
                else if (q == "port" || q == "night" || q == "small" || q == "notlong" || q == "watch" || q == "television" || q == "car")
                {
                    // night is always refused and notnight always scored, so folders are picked as
                    // for a device fixed in day mode, whereas Android follows the current UI mode.
                    return -1;
                }
                else if (q.StartsWith("v", StringComparison.Ordinal) && int.TryParse(q.Substring(1), out n))
                {
                    if (n > SdkLevel)
                    {
                        return -1;
                    }
                    score += 1;
                }
                else
                {
                    // densities and other qualifiers do not decide anything here
                }
            }
            return score;
        }

        private static readonly Dictionary<string, string[]> _listings = new Dictionary<string, string[]>();

        private static string[] Files(string dir)
        {
            lock (_listings)
            {
                if (!_listings.TryGetValue(dir, out var files))
                {
                    files = Directory.GetFiles(dir);
                    _listings[dir] = files;
                }
                return files;
            }
        }

        private static string BareName(string file)
        {
            var n = System.IO.Path.GetFileName(file);
            if (n.EndsWith(".9.png", StringComparison.OrdinalIgnoreCase))
            {
                return n.Substring(0, n.Length - 6);
            }
            var dot = n.IndexOf('.');
            return dot < 0 ? n : n.Substring(0, dot);
        }

        /// <summary>
        /// The file of a file resource (layout/NAME.xml, drawable/NAME.png …), best folder first;
        /// names match ignoring case, as the build lowercases resource file names.
        /// </summary>
        public static string FindFile(string kind, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            var kinds = kind == "drawable" ? new[] { "drawable", "mipmap" } : kind == "mipmap" ? new[] { "mipmap", "drawable" } : new[] { kind };
            foreach (var k in kinds)
            {
                foreach (var dir in Folders(k))
                {
                    var files = Files(dir);
                    var exact = files.FirstOrDefault(f => BareName(f) == name);
                    if (exact != null)
                    {
                        return exact;
                    }
                    var loose = files.FirstOrDefault(f => string.Equals(BareName(f), name, StringComparison.OrdinalIgnoreCase));
                    if (loose != null)
                    {
                        return loose;
                    }
                }
            }
            return null;
        }

        /// <summary>Forgets cached folder listings (a test changed the Resources folder).</summary>
        public static void ForgetFiles()
        {
            lock (_listings)
            {
                _listings.Clear();
            }
        }
    }
}
