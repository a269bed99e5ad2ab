// Stand-in for the Android host: Android.Content.Res (resources read from the app's merged Resources folder).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Hosting;
using Android.Runtime;
using Android.Util;

namespace Android.Content.Res
{
    public enum Orientation
    {
        Undefined = 0,
        Portrait = 1,
        Landscape = 2,
        Square = 3,
    }

    [Flags]
    public enum ScreenLayout
    {
        SizeUndefined = 0,
        SizeSmall = 1,
        SizeNormal = 2,
        SizeLarge = 3,
        SizeXlarge = 4,
        SizeMask = 15,
    }

    [Flags]
    public enum UiMode
    {
        TypeNormal = 1,
        NightNo = 16,
        NightYes = 32,
        NightMask = 48,
    }

    public sealed class Configuration : Java.Lang.Object
    {
        /// <summary>
        /// A new Configuration here starts with the default locale, landscape, an extra-large 160
        /// dpi screen and night mode off, where Android's no-argument constructor leaves these
        /// fields undefined.
        /// </summary>
        public Configuration()
        {
        }

        /// <summary>
        /// Copies only locale, orientation and font scale, where Android's copy constructor copies
        /// every field; screen sizes, density, layout and UI mode here keep their defaults.
        /// </summary>
        public Configuration(Configuration other)
        {
            if (other != null)
            {
                Locale = other.Locale;
                Orientation = other.Orientation;
                FontScale = other.FontScale;
            }
        }

        public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.Default;

        public Orientation Orientation { get; set; } = Orientation.Landscape;

        public float FontScale { get; set; } = 1f;

        public int ScreenWidthDp { get; set; } = ResourceValues.ScreenWidthDp;

        public int ScreenHeightDp { get; set; } = ResourceValues.ScreenHeightDp;

        public int SmallestScreenWidthDp { get; set; } = ResourceValues.ScreenHeightDp;

        public int DensityDpi { get; set; } = 160;

        public ScreenLayout ScreenLayout { get; set; } = ScreenLayout.SizeXlarge;

        public UiMode UiMode { get; set; } = UiMode.TypeNormal | UiMode.NightNo;

        public Android.OS.LocaleList Locales => new Android.OS.LocaleList(Locale);

        public void SetLocale(Java.Util.Locale locale) => Locale = locale;

        /// <summary>
        /// Does nothing here; Android sets the layout direction from the locale.
        /// </summary>
        public void SetLayoutDirection(Java.Util.Locale locale)
        {
        }

        /// <summary>
        /// Resets only locale and font scale, where Android resets every field.
        /// </summary>
        public void SetToDefaults()
        {
            Locale = Java.Util.Locale.Default;
            FontScale = 1f;
        }

        /// <summary>
        /// True for every size up to extra-large, whatever ScreenLayout holds; Android compares
        /// against this configuration's own screen layout size.
        /// </summary>
        public bool IsLayoutSizeAtLeast(ScreenLayout size) => size <= ScreenLayout.SizeXlarge;
    }

    /// <summary>The app's resources: values, layouts and drawables from the merged Resources folder.</summary>
    public class Resources : Java.Lang.Object
    {
        private static Resources _system;
        private static Theme _appTheme;

        public Resources(AssetManager assets, DisplayMetrics metrics, Configuration config)
        {
            Assets = assets;
            DisplayMetrics = metrics ?? new DisplayMetrics();
            Configuration = config ?? new Configuration();
        }

        /// <summary>The device's one set of resources.</summary>
        public static Resources System => _system ?? (_system = new Resources(AssetManager.Instance, new DisplayMetrics(), new Configuration()));

        internal static Theme AppTheme => _appTheme ?? (_appTheme = new Theme(System));

        public AssetManager Assets { get; }

        public DisplayMetrics DisplayMetrics { get; }

        public Configuration Configuration { get; }

        /// <summary>
        /// Takes only the locale and ignores the metrics, where Android applies the whole
        /// configuration and the display metrics.
        /// </summary>
        public void UpdateConfiguration(Configuration config, DisplayMetrics metrics)
        {
            if (config?.Locale != null)
            {
                Configuration.Locale = config.Locale;
            }
        }

        public Theme NewTheme() => new Theme(this);

        private static NotFoundException NotFound(int id) => new NotFoundException($"Resource ID #0x{id:x}");

        private static readonly Dictionary<string, string[]> _typesFor = new Dictionary<string, string[]>
        {
            ["string"] = new[] { "string" },
            ["plurals"] = new[] { "plurals" },
            ["array"] = new[] { "array" },
            ["integer"] = new[] { "integer" },
            ["bool"] = new[] { "bool" },
            ["dimen"] = new[] { "dimen" },
            ["fraction"] = new[] { "fraction" },
            ["color"] = new[] { "color" },
        };

        private static object Value(int id, string expectedType)
        {
            var types = expectedType != null && _typesFor.TryGetValue(expectedType, out var t) ? t : new string[0];
            var entry = ResourceTable.Lookup(id, types) ?? throw NotFound(id);
            object v = entry.Type.StartsWith("android:", StringComparison.Ordinal)
                ? ResourceValues.FrameworkValue(entry.Type.Substring(8), entry.Name)
                : ResourceValues.Resolve(entry.Type, entry.Name);
            if (v == null)
            {
                throw new NotFoundException($"{entry.Type}/{entry.Name} (0x{id:x}) has no value in {Device.ResourcesFolder ?? "(no Resources folder)"}");
            }
            return v;
        }

        public string GetString(int id) => Value(id, "string") is string s ? s : Value(id, "string").ToString();

        public string GetString(int id, params Java.Lang.Object[] formatArgs) => JavaFormat.Format(GetString(id), formatArgs?.Select(a => a?.ToManaged()).ToArray());

        public Java.Lang.ICharSequence GetText(int id) => new Java.Lang.String(GetString(id));

        public Java.Lang.ICharSequence GetTextFormatted(int id) => GetText(id);

        /// <summary>
        /// Picks zero, one or other from the quantity alone; Android chooses by the locale's plural
        /// rules, so in English a quantity of 0 takes other there, while here it takes a zero item
        /// when one exists.
        /// </summary>
        public string GetQuantityString(int id, int quantity)
        {
            var forms = Value(id, "plurals") as Dictionary<string, string> ?? throw NotFound(id);
            var key = quantity == 0 && forms.ContainsKey("zero") ? "zero" : quantity == 1 && forms.ContainsKey("one") ? "one" : "other";
            return forms.TryGetValue(key, out var s) ? s : forms.Values.First();
        }

        public string GetQuantityString(int id, int quantity, params Java.Lang.Object[] formatArgs)
            => JavaFormat.Format(GetQuantityString(id, quantity), formatArgs?.Select(a => a?.ToManaged()).ToArray());

        public string[] GetStringArray(int id) => (Value(id, "array") as List<string> ?? throw NotFound(id)).Select(ResolveText).ToArray();

        public Java.Lang.ICharSequence[] GetTextArray(int id) => GetStringArray(id).Select(s => (Java.Lang.ICharSequence)new Java.Lang.String(s)).ToArray();

        public int[] GetIntArray(int id) => (Value(id, "array") as List<string> ?? throw NotFound(id)).Select(s => ParseInt(ResolveText(s))).ToArray();

        public TypedArray ObtainTypedArray(int id) => TypedArray.FromValues((Value(id, "array") as List<string> ?? throw NotFound(id)).ToArray());

        private static string ResolveText(string s)
        {
            if (ResourceTable.TryParseReference(s, out var type, out var name, out var framework))
            {
                return (framework ? ResourceValues.FrameworkValue(type, name) : ResourceValues.Resolve(type, name))?.ToString() ?? s;
            }
            return s;
        }

        private static int ParseInt(string s)
        {
            s = s.Trim();
            if (s.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                return int.Parse(s.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            return int.Parse(s, CultureInfo.InvariantCulture);
        }

        public int GetInteger(int id) => ParseInt(Value(id, "integer").ToString());

        public bool GetBoolean(int id) => string.Equals(Value(id, "bool").ToString().Trim(), "true", StringComparison.OrdinalIgnoreCase);

        public float GetDimension(int id) => ResourceValues.ParseDimension(Value(id, "dimen").ToString());

        public int GetDimensionPixelSize(int id)
        {
            var v = GetDimension(id);
            var px = (int)(v + 0.5f);
            return px == 0 && v > 0 ? 1 : px;
        }

        public int GetDimensionPixelOffset(int id) => (int)GetDimension(id);

        public float GetFraction(int id, int @base, int pbase)
        {
            var s = Value(id, "fraction").ToString().Trim();
            var pct = s.EndsWith("%p", StringComparison.Ordinal) ? pbase : @base;
            return float.Parse(s.TrimEnd('p', '%'), CultureInfo.InvariantCulture) / 100f * pct;
        }

        public Color GetColor(int id) => new Color(ResourceValues.ParseColor(Value(id, "color").ToString()));

        /// <summary>
        /// The theme is ignored, so theme attribute references in a color resource are not resolved
        /// against it as Android does.
        /// </summary>
        public Color GetColor(int id, Theme theme) => GetColor(id);

        /// <summary>
        /// Gives a single-color list, where Android reads a selector resource with its per-state
        /// colors.
        /// </summary>
        public ColorStateList GetColorStateList(int id) => ColorStateList.ValueOf(GetColor(id));

        public ColorStateList GetColorStateList(int id, Theme theme) => GetColorStateList(id);

        public Drawable GetDrawable(int id) => Drawable.FromResource(this, id);

        public Drawable GetDrawable(int id, Theme theme) => Drawable.FromResource(this, id);

        /// <summary>
        /// The density is ignored.
        /// </summary>
        public Drawable GetDrawableForDensity(int id, int density) => Drawable.FromResource(this, id);

        public string GetResourceName(int id)
        {
            var entry = ResourceTable.Lookup(id) ?? throw NotFound(id);
            var type = entry.Type;
            return type.StartsWith("android:", StringComparison.Ordinal) ? "android:" + type.Substring(8) + "/" + entry.Name : Device.PackageName + ":" + type + "/" + entry.Name;
        }

        public string GetResourceEntryName(int id) => (ResourceTable.Lookup(id) ?? throw NotFound(id)).Name;

        public string GetResourceTypeName(int id)
        {
            var type = (ResourceTable.Lookup(id) ?? throw NotFound(id)).Type;
            return type.StartsWith("android:", StringComparison.Ordinal) ? type.Substring(8) : type;
        }

        public string GetResourcePackageName(int id)
            => (ResourceTable.Lookup(id) ?? throw NotFound(id)).Type.StartsWith("android:", StringComparison.Ordinal) ? "android" : Device.PackageName;

        /// <summary>The id of a resource by name ("name" with defType, or "type/name", or "package:type/name"); 0 when missing.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            if (string.IsNullOrEmpty(name))
            {
                return 0;
            }
            var package = defPackage;
            var colon = name.IndexOf(':');
            if (colon >= 0)
            {
                package = name.Substring(0, colon);
                name = name.Substring(colon + 1);
            }
            var slash = name.IndexOf('/');
            var type = defType;
            if (slash >= 0)
            {
                type = name.Substring(0, slash);
                name = name.Substring(slash + 1);
            }
            return ResourceTable.FindId(type, name, package == "android");
        }

        public Stream OpenRawResource(int id)
        {
            var entry = ResourceTable.Lookup(id, "raw", "xml", "drawable") ?? throw NotFound(id);
            var file = ResourceValues.FindFile(entry.Type, entry.Name) ?? throw NotFound(id);
            return File.OpenRead(file);
        }

        /// <summary>
        /// Always throws here, where Android returns a parser over the layout XML.
        /// </summary>
        public Android.Views.XmlResourceParser GetLayout(int id) => throw new NotSupportedException("layouts are inflated by LayoutInflater");

        public TypedArray ObtainAttributes(IAttributeSet set, int[] attrs) => TypedArray.Obtain(set, attrs, null);

        /// <summary>
        /// resolveRefs is ignored and outValue's type is never set, where Android fills in the
        /// value's type.
        /// </summary>
        public void GetValue(int id, TypedValue outValue, bool resolveRefs)
        {
            var v = Value(id, null);
            outValue.ResourceId = id;
            outValue.String = new Java.Lang.String(v.ToString());
            outValue.Data = v is string s && s.StartsWith("#", StringComparison.Ordinal) ? ResourceValues.ParseColor(s) : 0;
            if (v is string d && (d.EndsWith("dp", StringComparison.Ordinal) || d.EndsWith("sp", StringComparison.Ordinal) || d.EndsWith("px", StringComparison.Ordinal)))
            {
                outValue.Data = (int)ResourceValues.ParseDimension(d);
            }
            else if (v is string f && float.TryParse(f, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
            {
                outValue.Float = number;
                outValue.Data = (int)number;
            }
        }

        public class NotFoundException : Android.Util.AndroidException
        {
            public NotFoundException()
            {
            }

            public NotFoundException(string message)
                : base(message)
            {
            }
        }

        /// <summary>The app's theme: its style's items answer theme attributes (?attr/colorPrimary …).</summary>
        public sealed class Theme : Java.Lang.Object
        {
            private readonly Resources _resources;
            private readonly List<int> _styles = new List<int>();

            public Theme(Resources resources)
            {
                _resources = resources;
            }

            public Resources Resources => _resources;

            /// <summary>
            /// force is ignored: a later style always wins because it is searched first, while in
            /// Android force false leaves attributes already set in the theme untouched.
            /// </summary>
            public void ApplyStyle(int resId, bool force)
            {
                if (resId != 0)
                {
                    _styles.Remove(resId);
                    _styles.Add(resId);
                }
            }

            public void SetTo(Theme other)
            {
                _styles.Clear();
                _styles.AddRange(other._styles);
            }

            /// <summary>The value of an attribute in the applied styles and their parents; null when not set.</summary>
            public string FindAttribute(string attrName)
            {
                for (int i = _styles.Count - 1; i >= 0; i--)
                {
                    var name = ResourceTable.NameOf(_styles[i], "style");
                    var value = StyleItem(name, attrName);
                    if (value != null)
                    {
                        return value;
                    }
                }
                return null;
            }

            internal static string StyleItem(string styleName, string attrName)
            {
                for (int depth = 0; styleName != null && depth < 20; depth++)
                {
                    var style = ResourceValues.Get("style", styleName) as StyleEntry;
                    if (style == null)
                    {
                        return null;
                    }
                    if (style.Items.TryGetValue(attrName, out var v))
                    {
                        return v;
                    }
                    var parent = style.Parent;
                    if (parent != null && parent.StartsWith("@style/", StringComparison.Ordinal))
                    {
                        parent = parent.Substring(7);
                    }
                    styleName = parent;
                }
                return null;
            }

            public bool ResolveAttribute(int resid, TypedValue outValue, bool resolveRefs)
            {
                var name = ResourceTable.NameOf(resid, "attr");
                var value = name == null ? null : FindAttribute(name);
                if (value == null)
                {
                    return false;
                }
                outValue.String = new Java.Lang.String(value);
                if (ResourceTable.TryParseReference(value, out var type, out var refName, out var framework))
                {
                    outValue.ResourceId = ResourceTable.GetId(type, refName, framework);
                    var resolved = ResourceValues.Resolve(type, refName) as string;
                    if (type == "color" && resolved != null)
                    {
                        outValue.Data = ResourceValues.ParseColor(resolved);
                    }
                    else if (type == "dimen" && resolved != null)
                    {
                        outValue.Data = (int)ResourceValues.ParseDimension(resolved);
                    }
                    else
                    {
                        outValue.Data = outValue.ResourceId;
                    }
                }
                else if (value.StartsWith("#", StringComparison.Ordinal))
                {
                    outValue.Data = ResourceValues.ParseColor(value);
                }
                else
                {
                    outValue.Data = (int)ResourceValues.ParseDimension(value);
                }
                return true;
            }

            public TypedArray ObtainStyledAttributes(int[] attrs) => TypedArray.Obtain(null, attrs, this);

            public TypedArray ObtainStyledAttributes(int resid, int[] attrs)
            {
                var styleName = ResourceTable.NameOf(resid, "style");
                return TypedArray.Obtain(null, attrs, this, styleName);
            }

            public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes)
                => TypedArray.Obtain(set, attrs, this, defStyleRes == 0 ? null : ResourceTable.NameOf(defStyleRes, "style"));
        }
    }

    /// <summary>
    /// Attribute values for a styleable: taken from the layout's attributes, then the view's
    /// style, then the theme; indexes follow the styleable array.
    /// </summary>
    public sealed class TypedArray : Java.Lang.Object
    {
        private readonly string[] _values;

        private TypedArray(string[] values)
        {
            _values = values;
        }

        internal static TypedArray FromValues(string[] values) => new TypedArray(values);

        internal static TypedArray Obtain(IAttributeSet set, int[] attrs, Resources.Theme theme, string styleName = null)
        {
            attrs = attrs ?? new int[0];
            var values = new string[attrs.Length];
            var style = set?.GetAttributeValue(null, "style");
            if (style != null && ResourceTable.TryParseReference(style, out _, out var sname, out _))
            {
                styleName = sname;
            }
            var styleableNames = ResourceTable.StyleableAttributeNames(attrs);
            for (int i = 0; i < attrs.Length; i++)
            {
                var name = styleableNames?[i] ?? ResourceTable.NameOf(attrs[i], "attr");
                if (name == null)
                {
                    continue;
                }
                var attrName = name.StartsWith("android_", StringComparison.Ordinal) ? name.Substring(8) : name;
                values[i] = set?.GetAttributeValue(null, attrName)
                    ?? (styleName != null ? Resources.Theme.StyleItem(styleName, attrName) ?? Resources.Theme.StyleItem(styleName, name) : null)
                    ?? (set == null ? theme?.FindAttribute(attrName) ?? theme?.FindAttribute(name) : null);
            }
            return new TypedArray(values);
        }

        public int Length() => _values.Length;

        public int IndexCount => _values.Count(v => v != null);

        public int GetIndex(int at)
        {
            int n = -1;
            for (int i = 0; i < _values.Length; i++)
            {
                if (_values[i] != null && ++n == at)
                {
                    return i;
                }
            }
            return -1;
        }

        public bool HasValue(int index) => index >= 0 && index < _values.Length && _values[index] != null;

        private string Raw(int index) => HasValue(index) ? Resolve(_values[index]) : null;

        private static string Resolve(string value)
        {
            for (int depth = 0; depth < 10 && value != null; depth++)
            {
                if (!ResourceTable.TryParseReference(value, out var type, out var name, out var framework))
                {
                    return value;
                }
                if (type == "attr")
                {
                    value = Resources.AppTheme.FindAttribute(name);
                    continue;
                }
                if (type == "drawable" || type == "layout" || type == "id" || type == "style" || type == "mipmap" || type == "anim")
                {
                    return value;
                }
                var next = (framework ? ResourceValues.FrameworkValue(type, name) : ResourceValues.Resolve(type, name)) as string;
                if (next == null)
                {
                    return value;
                }
                value = next;
            }
            return value;
        }

        public string GetString(int index) => Raw(index);

        public string GetNonResourceString(int index) => Raw(index);

        public Java.Lang.ICharSequence GetText(int index) => Raw(index) is string s ? new Java.Lang.String(s) : null;

        public string GetTextFormatted(int index) => Raw(index);

        public Java.Lang.ICharSequence[] GetTextArray(int index)
        {
            var v = HasValue(index) ? _values[index] : null;
            if (v != null && ResourceTable.TryParseReference(v, out var type, out var name, out _) && ResourceValues.Resolve(type, name) is List<string> list)
            {
                return list.Select(s => (Java.Lang.ICharSequence)new Java.Lang.String(s)).ToArray();
            }
            return null;
        }

        public bool GetBoolean(int index, bool defValue)
        {
            var s = Raw(index);
            return s == null ? defValue : string.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
        }

        public int GetInt(int index, int defValue)
        {
            var s = Raw(index);
            if (s == null)
            {
                return defValue;
            }
            if (s.StartsWith("#", StringComparison.Ordinal))
            {
                return ResourceValues.ParseColor(s);
            }
            return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var n) ? n : FlagValue(s, defValue);
        }

        private static int FlagValue(string s, int defValue)
        {
            switch (s)
            {
                case "horizontal": return 0;
                case "vertical": return 1;
                case "visible": return 0;
                case "invisible": return 1;
                case "gone": return 2;
                default: return defValue;
            }
        }

        public int GetInteger(int index, int defValue) => GetInt(index, defValue);

        public float GetFloat(int index, float defValue)
        {
            var s = Raw(index);
            return s != null && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : defValue;
        }

        public float GetFraction(int index, int @base, int pbase, float defValue)
        {
            var s = Raw(index);
            return s != null && float.TryParse(s.TrimEnd('p', '%'), NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f / 100f * (s.EndsWith("%p", StringComparison.Ordinal) ? pbase : @base) : defValue;
        }

        public Color GetColor(int index, int defValue)
        {
            var s = Raw(index);
            return new Color(s == null ? defValue : ResourceValues.ParseColor(s));
        }

        public Color GetColor(int index, Color defValue) => GetColor(index, defValue.ToArgb());

        public ColorStateList GetColorStateList(int index) => HasValue(index) ? ColorStateList.ValueOf(GetColor(index, 0)) : null;

        public float GetDimension(int index, float defValue)
        {
            var s = Raw(index);
            return s == null ? defValue : ResourceValues.ParseDimension(s);
        }

        public int GetDimensionPixelSize(int index, int defValue)
        {
            var s = Raw(index);
            return s == null ? defValue : LayoutSize(s) ?? (int)(ResourceValues.ParseDimension(s) + 0.5f);
        }

        public int GetDimensionPixelOffset(int index, int defValue)
        {
            var s = Raw(index);
            return s == null ? defValue : LayoutSize(s) ?? (int)ResourceValues.ParseDimension(s);
        }

        public int GetLayoutDimension(int index, int defValue) => GetDimensionPixelSize(index, defValue);

        /// <summary>
        /// Returns 0 when the attribute is missing, where Android throws because a layout dimension
        /// must be supplied.
        /// </summary>
        public int GetLayoutDimension(int index, string name) => GetDimensionPixelSize(index, 0);

        private static int? LayoutSize(string s)
        {
            switch (s)
            {
                case "match_parent":
                case "fill_parent":
                    return -1;
                case "wrap_content":
                    return -2;
                default:
                    return null;
            }
        }

        public int GetResourceId(int index, int defValue)
        {
            var v = HasValue(index) ? _values[index] : null;
            for (int depth = 0; depth < 10 && v != null; depth++)
            {
                if (!ResourceTable.TryParseReference(v, out var type, out var name, out var framework))
                {
                    return defValue;
                }
                if (type != "attr")
                {
                    return type == "id" ? ResourceTable.GetOrAddId(name) : ResourceTable.FindId(type, name, framework);
                }
                v = Resources.AppTheme.FindAttribute(name);
            }
            return defValue;
        }

        public Drawable GetDrawable(int index)
        {
            var v = Raw(index);
            if (v == null)
            {
                return null;
            }
            if (v.StartsWith("#", StringComparison.Ordinal))
            {
                return new ColorDrawable(new Color(ResourceValues.ParseColor(v)));
            }
            var id = GetResourceId(index, 0);
            return id == 0 ? null : Drawable.FromResource(Resources.System, id);
        }

        public bool GetValue(int index, TypedValue outValue)
        {
            var s = Raw(index);
            if (s == null)
            {
                return false;
            }
            outValue.String = new Java.Lang.String(s);
            outValue.ResourceId = GetResourceId(index, 0);
            return true;
        }

        /// <summary>
        /// Every present value reports the string type, where Android reports the value's real
        /// type.
        /// </summary>
        public int GetType(int index) => HasValue(index) ? TypedValue.TypeString : TypedValue.TypeNull;

        /// <summary>
        /// Does nothing; Android returns the array to a pool, and later use of it fails.
        /// </summary>
        public void Recycle()
        {
        }
    }

    public class ColorStateList : Java.Lang.Object
    {
        private readonly int[][] _states;
        private readonly int[] _colors;

        public ColorStateList(int[][] states, int[] colors)
        {
            _states = states;
            _colors = colors;
        }

        public static ColorStateList ValueOf(Color color) => new ColorStateList(new[] { new int[0] }, new[] { color.ToArgb() });

        public int DefaultColor => _colors.Length > 0 ? _colors[_colors.Length - 1] : 0;

        public bool IsStateful => _colors.Length > 1;

        public int GetColorForState(int[] stateSet, int defaultColor)
        {
            for (int i = 0; i < _states.Length; i++)
            {
                if (_states[i].All(s => s < 0 ? !stateSet.Contains(-s) : stateSet.Contains(s)))
                {
                    return _colors[i];
                }
            }
            return defaultColor;
        }

        public ColorStateList WithAlpha(int alpha) => new ColorStateList(_states, _colors.Select(c => (c & 0x00FFFFFF) | (alpha << 24)).ToArray());
    }

    /// <summary>The app's assets: files in an Assets folder next to the Resources folder.</summary>
    public sealed class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();

        private static string Root => Device.ResourcesFolder == null ? null : System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Device.ResourcesFolder.TrimEnd('/')), "Assets");

        public Stream Open(string fileName)
        {
            var path = Root == null ? null : System.IO.Path.Combine(Root, fileName);
            if (path == null || !File.Exists(path))
            {
                throw new Java.IO.FileNotFoundException(fileName);
            }
            return File.OpenRead(path);
        }

        public Stream Open(string fileName, Android.Content.Res.Access accessMode) => Open(fileName);

        public string[] List(string path)
        {
            var dir = Root == null ? null : System.IO.Path.Combine(Root, path ?? string.Empty);
            return dir != null && Directory.Exists(dir) ? Directory.GetFileSystemEntries(dir).Select(System.IO.Path.GetFileName).ToArray() : new string[0];
        }
    }

    public enum Access
    {
        Unknown = 0,
        Random = 1,
        Streaming = 2,
        Buffer = 3,
    }
}

namespace Android.OS
{
    public sealed class LocaleList : Java.Lang.Object
    {
        private readonly Java.Util.Locale[] _locales;

        public LocaleList(params Java.Util.Locale[] locales)
        {
            _locales = locales;
        }

        public static LocaleList Default => new LocaleList(Java.Util.Locale.Default);

        public int Size() => _locales.Length;

        public Java.Util.Locale Get(int index) => _locales[index];

        public bool IsEmpty => _locales.Length == 0;
    }
}
