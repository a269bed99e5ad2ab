// Stand-in for the Android host: Android.Util (log, metrics, attribute sets, typed values).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Hosting;
using Android.Runtime;

namespace Android.Util
{
    public enum LogPriority
    {
        Verbose = 2,
        Debug = 3,
        Info = 4,
        Warn = 5,
        Error = 6,
        Assert = 7,
    }

    /// <summary>The screen: a 1280x800 landscape tablet at mdpi.</summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        public const int DensityDefault = 160;
        public const int DensityMedium = 160;
        public const int DensityHigh = 240;
        public const int DensityXhigh = 320;

        /// <summary>The device's density (pixels per dp).</summary>
        public static float DeviceDensity => 1f;

        public DisplayMetrics()
        {
            SetToDefaults();
        }

        public float Density { get; set; }

        public int DensityDpi { get; set; }

        public float ScaledDensity { get; set; }

        public int WidthPixels { get; set; }

        public int HeightPixels { get; set; }

        public float Xdpi { get; set; }

        public float Ydpi { get; set; }

        public void SetToDefaults()
        {
            Density = DeviceDensity;
            DensityDpi = (int)(160 * DeviceDensity);
            ScaledDensity = DeviceDensity;
            // Android's SetToDefaults leaves WidthPixels and HeightPixels at 0, but this stub
            // fills them from ResourceValues' screen size in dp times the density.
            WidthPixels = (int)(ResourceValues.ScreenWidthDp * DeviceDensity);
            HeightPixels = (int)(ResourceValues.ScreenHeightDp * DeviceDensity);
            Xdpi = Ydpi = DensityDpi;
        }

        public void SetTo(DisplayMetrics other)
        {
            Density = other.Density;
            DensityDpi = other.DensityDpi;
            ScaledDensity = other.ScaledDensity;
            WidthPixels = other.WidthPixels;
            HeightPixels = other.HeightPixels;
            Xdpi = other.Xdpi;
            Ydpi = other.Ydpi;
        }
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
        Pt = 3,
        In = 4,
        Mm = 5,
    }

    public class TypedValue : Java.Lang.Object
    {
        public const int TypeNull = 0;
        public const int TypeReference = 1;
        public const int TypeAttribute = 2;
        public const int TypeString = 3;
        public const int TypeFloat = 4;
        public const int TypeDimension = 5;
        public const int TypeFraction = 6;
        public const int TypeFirstInt = 16;
        public const int TypeIntDec = 16;
        public const int TypeIntHex = 17;
        public const int TypeIntBoolean = 18;
        public const int TypeFirstColorInt = 28;
        public const int TypeIntColorArgb8 = 28;
        public const int TypeLastColorInt = 31;
        public const int TypeLastInt = 31;

        public int Data { get; set; }

        public int ResourceId { get; set; }

        public int Type { get; set; }

        public Java.Lang.ICharSequence String { get; set; }

        public float Float { get; set; }

        public int Density { get; set; }

        /// <summary>
        /// Android formats the value by Type, for example hex for TypeIntHex and units for
        /// dimensions. This stub gives only String, or else Data in decimal.
        /// </summary>
        public string CoerceToString() => String?.ToString() ?? Data.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Returns Data unchanged and ignores metrics, whereas Android decodes the packed complex
        /// value and its unit.
        /// </summary>
        public float GetDimension(DisplayMetrics metrics) => Data;

        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip: return value * metrics.Density;
                case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
                case ComplexUnitType.Pt: return value * metrics.Xdpi / 72f;
                case ComplexUnitType.In: return value * metrics.Xdpi;
                case ComplexUnitType.Mm: return value * metrics.Xdpi / 25.4f;
                default: return value;
            }
        }

        /// <summary>
        /// Both of these return data as is, whereas Android unpacks the complex value into its
        /// number and unit and scales it by metrics.
        /// </summary>
        public static int ComplexToDimensionPixelSize(int data, DisplayMetrics metrics) => data;

        public static float ComplexToDimension(int data, DisplayMetrics metrics) => data;
    }

    /// <summary>The attributes of one element of a layout file.</summary>
    public interface IAttributeSet : IJavaObject
    {
        int AttributeCount { get; }
        string ClassAttribute { get; }
        string IdAttribute { get; }
        string PositionDescription { get; }
        int StyleAttribute { get; }
        bool GetAttributeBooleanValue(string @namespace, string attribute, bool defaultValue);
        bool GetAttributeBooleanValue(int index, bool defaultValue);
        float GetAttributeFloatValue(string @namespace, string attribute, float defaultValue);
        float GetAttributeFloatValue(int index, float defaultValue);
        int GetAttributeIntValue(string @namespace, string attribute, int defaultValue);
        int GetAttributeIntValue(int index, int defaultValue);
        int GetAttributeListValue(string @namespace, string attribute, string[] options, int defaultValue);
        string GetAttributeName(int index);
        int GetAttributeNameResource(int index);
        int GetAttributeResourceValue(string @namespace, string attribute, int defaultValue);
        int GetAttributeResourceValue(int index, int defaultValue);
        int GetAttributeUnsignedIntValue(string @namespace, string attribute, int defaultValue);
        string GetAttributeValue(string @namespace, string name);
        string GetAttributeValue(int index);
        int GetIdAttributeResourceValue(int defaultValue);
    }

    /// <summary>An element's attributes as read from the layout XML (namespaces: android, app, tools …).</summary>
    public sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
        private readonly List<(string Namespace, string Name, string Value)> _attributes;

        public XmlAttributeSet(string elementName, IEnumerable<(string Namespace, string Name, string Value)> attributes)
        {
            ElementName = elementName;
            _attributes = attributes.ToList();
        }

        public string ElementName { get; }

        public int AttributeCount => _attributes.Count;

        public string ClassAttribute => GetAttributeValue(null, "class");

        public string IdAttribute => GetAttributeValue(null, "id");

        public string PositionDescription => "<" + ElementName + ">";

        /// <summary>
        /// Always 0 in this stub, even when the element has a style attribute, whereas Android
        /// returns that style's resource.
        /// </summary>
        public int StyleAttribute => 0;

        private static bool NamespaceMatches(string wanted, string actual)
        {
            if (string.IsNullOrEmpty(wanted))
            {
                return true;
            }
            return wanted == actual || (wanted.EndsWith("/android", StringComparison.Ordinal) && actual.EndsWith("/android", StringComparison.Ordinal))
                || (wanted.EndsWith("res-auto", StringComparison.Ordinal) && actual.EndsWith("res-auto", StringComparison.Ordinal));
        }

        public string GetAttributeValue(string @namespace, string name)
        {
            foreach (var a in _attributes)
            {
                if (a.Name == name && NamespaceMatches(@namespace, a.Namespace) && !a.Namespace.EndsWith("/tools", StringComparison.Ordinal))
                {
                    return a.Value;
                }
            }
            return null;
        }

        public string GetAttributeValue(int index) => _attributes[index].Value;

        public string GetAttributeName(int index) => _attributes[index].Name;

        public int GetAttributeNameResource(int index) => ResourceTable.GetId("attr", _attributes[index].Name);

        public bool GetAttributeBooleanValue(string @namespace, string attribute, bool defaultValue)
        {
            var v = GetAttributeValue(@namespace, attribute);
            return v == null ? defaultValue : string.Equals(v, "true", StringComparison.OrdinalIgnoreCase);
        }

        public bool GetAttributeBooleanValue(int index, bool defaultValue) => string.Equals(GetAttributeValue(index), "true", StringComparison.OrdinalIgnoreCase);

        public float GetAttributeFloatValue(string @namespace, string attribute, float defaultValue)
            => float.TryParse(GetAttributeValue(@namespace, attribute), NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : defaultValue;

        public float GetAttributeFloatValue(int index, float defaultValue)
            => float.TryParse(GetAttributeValue(index), NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : defaultValue;

        public int GetAttributeIntValue(string @namespace, string attribute, int defaultValue) => ParseInt(GetAttributeValue(@namespace, attribute), defaultValue);

        public int GetAttributeIntValue(int index, int defaultValue) => ParseInt(GetAttributeValue(index), defaultValue);

        public int GetAttributeUnsignedIntValue(string @namespace, string attribute, int defaultValue) => ParseInt(GetAttributeValue(@namespace, attribute), defaultValue);

        public int GetAttributeListValue(string @namespace, string attribute, string[] options, int defaultValue)
        {
            var v = GetAttributeValue(@namespace, attribute);
            var i = v == null ? -1 : Array.IndexOf(options, v);
            return i < 0 ? defaultValue : i;
        }

        public int GetAttributeResourceValue(string @namespace, string attribute, int defaultValue) => ResourceValue(GetAttributeValue(@namespace, attribute), defaultValue);

        public int GetAttributeResourceValue(int index, int defaultValue) => ResourceValue(GetAttributeValue(index), defaultValue);

        public int GetIdAttributeResourceValue(int defaultValue) => ResourceValue(IdAttribute, defaultValue);

        private static int ResourceValue(string value, int defaultValue)
        {
            if (value == null || !ResourceTable.TryParseReference(value, out var type, out var name, out var framework))
            {
                return defaultValue;
            }
            var id = type == "id" ? ResourceTable.GetOrAddId(name) : ResourceTable.FindId(type, name, framework);
            return id == 0 ? defaultValue : id;
        }

        private static int ParseInt(string value, int defaultValue)
        {
            if (value == null)
            {
                return defaultValue;
            }
            if (value.StartsWith("#", StringComparison.Ordinal))
            {
                return ResourceValues.ParseColor(value);
            }
            if (value.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                return int.Parse(value.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var n) ? n : defaultValue;
        }
    }

    public class AndroidException : Java.Lang.Exception
    {
        public AndroidException()
        {
        }

        public AndroidException(string message)
            : base(message)
        {
        }
    }

    public class SparseArray : Java.Lang.Object
    {
        private readonly SortedDictionary<int, Java.Lang.Object> _items = new SortedDictionary<int, Java.Lang.Object>();

        public SparseArray()
        {
        }

        public SparseArray(int initialCapacity)
        {
        }

        public int Size() => _items.Count;

        public Java.Lang.Object Get(int key) => _items.TryGetValue(key, out var v) ? v : null;

        public Java.Lang.Object Get(int key, Java.Lang.Object valueIfKeyNotFound) => _items.TryGetValue(key, out var v) ? v : valueIfKeyNotFound;

        public void Put(int key, Java.Lang.Object value) => _items[key] = value;

        public void Append(int key, Java.Lang.Object value) => _items[key] = value;

        public void Remove(int key) => _items.Remove(key);

        public void Delete(int key) => _items.Remove(key);

        public void Clear() => _items.Clear();

        public int KeyAt(int index) => _items.Keys.ElementAt(index);

        public Java.Lang.Object ValueAt(int index) => _items.Values.ElementAt(index);

        public int IndexOfKey(int key) => _items.Keys.ToList().IndexOf(key);
    }

    public class SparseArray<E> : SparseArray where E : Java.Lang.Object
    {
        public new E Get(int key) => (E)base.Get(key);
    }

    public class SparseBooleanArray : Java.Lang.Object
    {
        private readonly SortedDictionary<int, bool> _items = new SortedDictionary<int, bool>();

        public int Size() => _items.Count;

        public bool Get(int key) => _items.TryGetValue(key, out var v) && v;

        public bool Get(int key, bool valueIfKeyNotFound) => _items.TryGetValue(key, out var v) ? v : valueIfKeyNotFound;

        public void Put(int key, bool value) => _items[key] = value;

        public void Delete(int key) => _items.Remove(key);

        public void Clear() => _items.Clear();

        public int KeyAt(int index) => _items.Keys.ElementAt(index);

        public bool ValueAt(int index) => _items.Values.ElementAt(index);
    }

    public static class Base64
    {
        /// <summary>
        /// The flags are ignored here. Convert.FromBase64String throws FormatException on the '-'
        /// and '_' characters of UrlSafe input, which Android decodes.
        /// </summary>
        public static byte[] Decode(string str, Base64Flags flags) => Convert.FromBase64String(str);

        public static string EncodeToString(byte[] input, Base64Flags flags)
        {
            var s = Convert.ToBase64String(input);
            // Android's Default output breaks lines every 76 characters, but here the text stays
            // on one line with a single trailing newline, and NoPadding, UrlSafe and Crlf have no
            // effect.
            return flags.HasFlag(Base64Flags.NoWrap) ? s : s + "\n";
        }
    }

    [Flags]
    public enum Base64Flags
    {
        Default = 0,
        NoPadding = 1,
        NoWrap = 2,
        Crlf = 4,
        UrlSafe = 8,
        NoClose = 16,
    }




    public static class StateSet
    {
        public static readonly int[] WildCard = new int[0];
        public static readonly int[] Nothing = new[] { 0 };
    }
}
