/*
 * Holds a platform-independent ARGB colour with a separate set flag, so Empty, the default value,
 * differs from transparent black. Equality and hashing treat all empty colours as one value. JSON
 * writes a set colour as an object with a single "argb" integer and an empty colour as an empty
 * object. ReadJson restores the colour from that same shape.
 */
using System;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.CompactFramework.UI {

    /// <summary>
    /// A colour that does not depend on the platform. Empty (the default value) means "no colour
    /// set", which is not the same as black. The theme colours hold the values of the app's
    /// primary_color, secondary_color and warning_color.
    /// </summary>
    public struct UXColor : IJsonSerializable, IEquatable<UXColor> {

        private byte _a;
        private byte _r;
        private byte _g;
        private byte _b;
        /// <summary>
        /// False only for default(UXColor), so default and Empty stay distinct from new UXColor(0,
        /// 0, 0, 0).
        /// </summary>
        private bool _isSet;

        /// <summary>
        /// Alpha 255 makes the colour fully opaque.
        /// </summary>
        public UXColor(byte r, byte g, byte b)
            : this(255, r, g, b) {
        }

        public UXColor(byte a, byte r, byte g, byte b) {
            _a = a;
            _r = r;
            _g = g;
            _b = b;
            _isSet = true;
        }

        public static readonly UXColor Empty = default(UXColor);
        public static readonly UXColor Black = new UXColor(0, 0, 0);
        public static readonly UXColor White = new UXColor(255, 255, 255);
        public static readonly UXColor LightGray = new UXColor(211, 211, 211);
        public static readonly UXColor Green = new UXColor(0, 128, 0);
        public static readonly UXColor LightGreen = new UXColor(144, 238, 144);
        public static readonly UXColor Blue = new UXColor(0, 0, 255);
        public static readonly UXColor Red = new UXColor(255, 0, 0);
        public static readonly UXColor PrimaryColor = new UXColor(0x00, 0x84, 0xFE);
        public static readonly UXColor SecondaryColor = new UXColor(0x60, 0x7D, 0x8B);
        public static readonly UXColor WarningColor = new UXColor(0xFF, 0x57, 0x22);

        public byte A { get { return _a; } }

        public byte R { get { return _r; } }

        public byte G { get { return _g; } }

        public byte B { get { return _b; } }

        public bool IsEmpty { get { return !_isSet; } }

        public int ToArgb() {
            // Each byte is widened to int before shifting, so any alpha of 128 or more gives a
            // negative number: opaque white is 0xFFFFFFFF, which is -1.
            return (_a << 24) | (_r << 16) | (_g << 8) | _b;
        }

        public static UXColor FromArgb(int argb) {
            // Reverses ToArgb byte by byte. The result is always set, so FromArgb(0) is
            // transparent black, not Empty.
            return new UXColor((byte)((argb >> 24) & 0xFF), (byte)((argb >> 16) & 0xFF), (byte)((argb >> 8) & 0xFF), (byte)(argb & 0xFF));
        }

        public bool Equals(UXColor other) {
            // Two empty colours are equal whatever their bytes; an empty colour never equals a set
            // one.
            return _isSet == other._isSet && (!_isSet || ToArgb() == other.ToArgb());
        }

        public override bool Equals(object obj) {
            return obj is UXColor && Equals((UXColor)obj);
        }

        public override int GetHashCode() {
            // Empty hashes to 0, the same as transparent black; this is allowed because equal
            // values still get equal hashes.
            return _isSet ? ToArgb() : 0;
        }

        public static bool operator ==(UXColor left, UXColor right) {
            return left.Equals(right);
        }

        public static bool operator !=(UXColor left, UXColor right) {
            return !left.Equals(right);
        }

        public override string ToString() {
            // Alpha comes first: opaque red prints as #FFFF0000.
            return IsEmpty ? "Empty" : string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", _a, _r, _g, _b);
        }

        /// <summary>
        /// An empty colour is written without its value.
        /// </summary>
        public void WriteJson(JsonTextWriter writer) {
            writer.WriteStartObject();
            if (_isSet) {
                writer.WritePropertyName("argb");
                writer.WriteValue(ToArgb());
            }
            writer.WriteEndObject();
        }

        public void ReadJson(JsonTextReader reader) {
            string currentProperty = null;
            // Reset first, so an object without an "argb" property reads as Empty.
            this = Empty;
            // Reads until the object's EndObject; a value is taken only after the "argb" property
            // name.
            while (reader.Read()) {
                if (reader.TokenType == JsonToken.PropertyName)
                    currentProperty = reader.Value.ToString();
                else if (reader.TokenType == JsonToken.EndObject)
                    break;
                else if (currentProperty == "argb")
                    this = FromArgb(Convert.ToInt32(reader.Value));
            }
        }
    }
}
