// Stand-in for the Android host: Android.Graphics. Bitmaps hold real pixels (SkiaSharp), so images
// are decoded, scaled, merged and saved; drawing on the screen does not happen (nothing is shown).
using System;
using System.IO;
using Android.Hosting;
using Android.Runtime;
using SkiaSharp;

namespace Android.Graphics
{
    /// <summary>An ARGB colour.</summary>
    public struct Color : IEquatable<Color>
    {
        private readonly int _argb;

        public Color(int argb)
        {
            _argb = argb;
        }

        public Color(byte r, byte g, byte b)
            : this(r, g, b, (byte)255)
        {
        }

        public Color(byte r, byte g, byte b, byte a)
        {
            _argb = unchecked((int)((uint)a << 24 | (uint)r << 16 | (uint)g << 8 | b));
        }

        public Color(int r, int g, int b)
            : this((byte)r, (byte)g, (byte)b, (byte)255)
        {
        }

        public Color(int r, int g, int b, int a)
            : this((byte)r, (byte)g, (byte)b, (byte)a)
        {
        }

        public byte A
        {
            get => (byte)((uint)_argb >> 24);
            set => this = new Color(R, G, B, value);
        }

        public byte R
        {
            get => (byte)(_argb >> 16);
            set => this = new Color(value, G, B, A);
        }

        public byte G
        {
            get => (byte)(_argb >> 8);
            set => this = new Color(R, value, B, A);
        }

        public byte B
        {
            get => (byte)_argb;
            set => this = new Color(R, G, value, A);
        }

        public int ToArgb() => _argb;

        public static Color Argb(int alpha, int red, int green, int blue) => new Color(red, green, blue, alpha);

        public static Color Rgb(int red, int green, int blue) => new Color(red, green, blue, 255);

        public static Color ParseColor(string colorString)
        {
            if (string.IsNullOrEmpty(colorString) || (colorString[0] == '#' && colorString.Length != 7 && colorString.Length != 9))
            {
                throw new Java.Lang.IllegalArgumentException("Unknown color");
            }
            return new Color(ResourceValues.ParseColor(colorString));
        }

        public static int GetAlphaComponent(int color) => (int)((uint)color >> 24);

        public static int GetRedComponent(int color) => (color >> 16) & 0xFF;

        public static int GetGreenComponent(int color) => (color >> 8) & 0xFF;

        public static int GetBlueComponent(int color) => color & 0xFF;

        public static void ColorToHSV(Color color, float[] hsv)
        {
            new SKColor(color.R, color.G, color.B).ToHsv(out var h, out var s, out var v);
            hsv[0] = h;
            hsv[1] = s / 100f;
            hsv[2] = v / 100f;
        }

        public static Color HSVToColor(float[] hsv) => HSVToColor(255, hsv);

        public static Color HSVToColor(int alpha, float[] hsv)
        {
            var c = SKColor.FromHsv(hsv[0], hsv[1] * 100f, hsv[2] * 100f, (byte)alpha);
            return new Color(c.Red, c.Green, c.Blue, c.Alpha);
        }

        public static Color Transparent => new Color(0);
        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Red => new Color(unchecked((int)0xFFFF0000));
        public static Color Green => new Color(unchecked((int)0xFF008000));
        public static Color Blue => new Color(unchecked((int)0xFF0000FF));
        public static Color Yellow => new Color(unchecked((int)0xFFFFFF00));
        public static Color Orange => new Color(unchecked((int)0xFFFFA500));
        public static Color Gray => new Color(unchecked((int)0xFF808080));
        public static Color DarkGray => new Color(unchecked((int)0xFFA9A9A9));
        public static Color LightGray => new Color(unchecked((int)0xFFD3D3D3));
        public static Color DimGray => new Color(unchecked((int)0xFF696969));
        public static Color Cyan => new Color(unchecked((int)0xFF00FFFF));
        public static Color Magenta => new Color(unchecked((int)0xFFFF00FF));
        public static Color Purple => new Color(unchecked((int)0xFF800080));
        public static Color Brown => new Color(unchecked((int)0xFFA52A2A));
        public static Color LightBlue => new Color(unchecked((int)0xFFADD8E6));
        public static Color LightGreen => new Color(unchecked((int)0xFF90EE90));
        public static Color DarkGreen => new Color(unchecked((int)0xFF006400));
        public static Color DarkRed => new Color(unchecked((int)0xFF8B0000));
        public static Color DarkBlue => new Color(unchecked((int)0xFF00008B));
        public static Color DarkOrange => new Color(unchecked((int)0xFFFF8C00));
        public static Color Silver => new Color(unchecked((int)0xFFC0C0C0));

        public static implicit operator int(Color color) => color._argb;

        public static bool operator ==(Color a, Color b) => a._argb == b._argb;

        public static bool operator !=(Color a, Color b) => a._argb != b._argb;

        public bool Equals(Color other) => other._argb == _argb;

        public override bool Equals(object obj) => obj is Color c && c._argb == _argb;

        public override int GetHashCode() => _argb;

        public override string ToString() => $"Color [A={A}, R={R}, G={G}, B={B}]";

        internal SKColor ToSK() => new SKColor(R, G, B, A);
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3,
    }

    public sealed class Typeface : Java.Lang.Object
    {
        private Typeface(string family, TypefaceStyle style)
        {
            Family = family;
            Style = style;
        }

        public string Family { get; }

        public TypefaceStyle Style { get; }

        public bool IsBold => (Style & TypefaceStyle.Bold) != 0;

        public bool IsItalic => (Style & TypefaceStyle.Italic) != 0;

        public static Typeface Default { get; } = new Typeface("sans-serif", TypefaceStyle.Normal);
        public static Typeface DefaultBold { get; } = new Typeface("sans-serif", TypefaceStyle.Bold);
        public static Typeface SansSerif { get; } = new Typeface("sans-serif", TypefaceStyle.Normal);
        public static Typeface Serif { get; } = new Typeface("serif", TypefaceStyle.Normal);
        public static Typeface Monospace { get; } = new Typeface("monospace", TypefaceStyle.Normal);

        public static Typeface Create(string familyName, TypefaceStyle style) => new Typeface(familyName, style);

        public static Typeface Create(Typeface family, TypefaceStyle style) => new Typeface(family?.Family ?? "sans-serif", style);

        /// <summary>
        /// Only the path is kept, as Family; no font file is read, while Android loads the font
        /// from the asset.
        /// </summary>
        public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path) => new Typeface(path, TypefaceStyle.Normal);

        public static Typeface CreateFromFile(string path) => new Typeface(path, TypefaceStyle.Normal);

        public static Typeface DefaultFromStyle(TypefaceStyle style) => new Typeface("sans-serif", style);
    }

    /// <summary>A bitmap with real pixels.</summary>
    public sealed class Bitmap : Java.Lang.Object
    {
        public enum CompressFormat
        {
            Jpeg = 0,
            Png = 1,
            Webp = 2,
        }

        public sealed class Config : Java.Lang.Object
        {
            private Config(SKColorType type)
            {
                ColorType = type;
            }

            internal SKColorType ColorType { get; }

            public static Config Argb8888 { get; } = new Config(SKColorType.Rgba8888);
            public static Config Rgb565 { get; } = new Config(SKColorType.Rgb565);
            public static Config Alpha8 { get; } = new Config(SKColorType.Alpha8);
            public static Config Argb4444 { get; } = new Config(SKColorType.Argb4444);
        }

        private SKBitmap _bitmap;

        internal Bitmap(SKBitmap bitmap)
        {
            _bitmap = bitmap;
        }

        internal SKBitmap Native => _bitmap ?? throw new Java.Lang.IllegalStateException("Can't call on a recycled bitmap");

        public int Width => Native.Width;

        public int Height => Native.Height;

        public int ByteCount => Native.ByteCount;

        public int RowBytes => Native.RowBytes;

        public bool IsRecycled => _bitmap == null;

        /// <summary>
        /// Always true, even for decoded bitmaps, which Android makes immutable unless
        /// BitmapFactory.Options.InMutable is set.
        /// </summary>
        public bool IsMutable => true;

        public bool HasAlpha => Native.AlphaType != SKAlphaType.Opaque;

        public int Density { get; set; } = 160;

        /// <summary>
        /// Always reports Argb8888 whatever config the bitmap was made with; Android returns the
        /// bitmap's own config.
        /// </summary>
        public Config GetConfig() => Config.Argb8888;

        public int GetPixel(int x, int y)
        {
            var c = Native.GetPixel(x, y);
            return new Color(c.Red, c.Green, c.Blue, c.Alpha);
        }

        public void SetPixel(int x, int y, Color color) => Native.SetPixel(x, y, color.ToSK());

        public void SetPixel(int x, int y, int color) => SetPixel(x, y, new Color(color));

        public void GetPixels(int[] pixels, int offset, int stride, int x, int y, int width, int height)
        {
            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    pixels[offset + row * stride + col] = GetPixel(x + col, y + row);
                }
            }
        }

        public void SetPixels(int[] pixels, int offset, int stride, int x, int y, int width, int height)
        {
            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    SetPixel(x + col, y + row, pixels[offset + row * stride + col]);
                }
            }
        }

        public void EraseColor(int color) => Native.Erase(new Color(color).ToSK());

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            var f = format == CompressFormat.Jpeg ? SKEncodedImageFormat.Jpeg : format == CompressFormat.Png ? SKEncodedImageFormat.Png : SKEncodedImageFormat.Webp;
            using (var image = SKImage.FromBitmap(Native))
            using (var data = image.Encode(f, Math.Max(0, Math.Min(100, quality))))
            {
                if (data == null)
                {
                    return false;
                }
                data.SaveTo(stream);
                return true;
            }
        }

        /// <summary>
        /// config and isMutable are ignored, so the copy keeps the source's pixel layout, while
        /// Android converts to the requested config.
        /// </summary>
        public Bitmap Copy(Config config, bool isMutable) => new Bitmap(Native.Copy());

        public void Recycle()
        {
            _bitmap?.Dispose();
            _bitmap = null;
        }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            // The config is ignored and sizes below 1 become 1, so 0x5 gives a 1x5 bitmap; Android
            // throws IllegalArgumentException for a width or height of 0 or less.
            var bmp = new SKBitmap(new SKImageInfo(Math.Max(1, width), Math.Max(1, height), SKColorType.Rgba8888, SKAlphaType.Premul));
            bmp.Erase(SKColors.Transparent);
            return new Bitmap(bmp);
        }

        public static Bitmap CreateBitmap(Android.Util.DisplayMetrics display, int width, int height, Config config) => CreateBitmap(width, height, config);

        public static Bitmap CreateBitmap(int[] colors, int width, int height, Config config)
        {
            var b = CreateBitmap(width, height, config);
            b.SetPixels(colors, 0, width, 0, 0, width, height);
            return b;
        }

        public static Bitmap CreateBitmap(Bitmap source) => new Bitmap(source.Native.Copy());

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height)
        {
            var dst = new SKBitmap(width, height);
            source.Native.ExtractSubset(dst, new SKRectI(x, y, x + width, y + height));
            return new Bitmap(dst.Copy());
        }

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            var sub = CreateBitmap(source, x, y, width, height);
            if (m == null || m.IsIdentity)
            {
                return sub;
            }
            var rect = m.Native.MapRect(new SKRect(0, 0, width, height));
            var result = new SKBitmap((int)Math.Ceiling(rect.Width), (int)Math.Ceiling(rect.Height));
            using (var canvas = new SKCanvas(result))
            {
                canvas.Clear(SKColors.Transparent);
                canvas.Translate(-rect.Left, -rect.Top);
                canvas.Concat(m.Native);
                canvas.DrawBitmap(sub.Native, 0, 0);
            }
            return new Bitmap(result);
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            var info = new SKImageInfo(Math.Max(1, dstWidth), Math.Max(1, dstHeight), SKColorType.Rgba8888, SKAlphaType.Premul);
            var scaled = src.Native.Resize(info, filter ? new SKSamplingOptions(SKFilterMode.Linear) : new SKSamplingOptions(SKFilterMode.Nearest));
            return new Bitmap(scaled);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Recycle();
            }
            base.Dispose(disposing);
        }
    }

    public static class BitmapFactory
    {
        public sealed class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; } = 1;
            public bool InPurgeable { get; set; }
            public bool InInputShareable { get; set; }
            public bool InMutable { get; set; }
            public bool InScaled { get; set; } = true;
            public int InDensity { get; set; }
            public int InTargetDensity { get; set; }
            public Bitmap.Config InPreferredConfig { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
            public string OutMimeType { get; set; }
        }

        public static Bitmap DecodeFile(string pathName) => DecodeFile(pathName, null);

        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            if (pathName == null || !File.Exists(pathName))
            {
                if (opts != null)
                {
                    opts.OutWidth = opts.OutHeight = -1;
                }
                return null;
            }
            using (var stream = File.OpenRead(pathName))
            {
                return DecodeStream(stream, null, opts);
            }
        }

        public static Bitmap DecodeStream(Stream stream) => DecodeStream(stream, null, null);

        public static Bitmap DecodeStream(Stream stream, Rect outPadding, Options opts)
        {
            if (stream == null)
            {
                return null;
            }
            var ms = new MemoryStream();
            stream.CopyTo(ms);
            return DecodeByteArray(ms.ToArray(), 0, (int)ms.Length, opts);
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length) => DecodeByteArray(data, offset, length, null);

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts)
        {
            using (var skData = SKData.CreateCopy(new ReadOnlySpan<byte>(data, offset, length)))
            using (var codec = SKCodec.Create(skData))
            {
                if (codec == null)
                {
                    if (opts != null)
                    {
                        opts.OutWidth = opts.OutHeight = -1;
                    }
                    return null;
                }
                // Any sample size is used as given, so 3 turns a 300x300 image into 100x100;
                // Android rounds it down to a power of two, 2, giving 150x150. InPreferredConfig,
                // InScaled and the density options are ignored too.
                var sample = Math.Max(1, opts?.InSampleSize ?? 1);
                if (opts != null)
                {
                    opts.OutWidth = codec.Info.Width / sample;
                    opts.OutHeight = codec.Info.Height / sample;
                    opts.OutMimeType = "image/" + codec.EncodedFormat.ToString().ToLowerInvariant();
                    if (opts.InJustDecodeBounds)
                    {
                        opts.OutWidth = codec.Info.Width;
                        opts.OutHeight = codec.Info.Height;
                        return null;
                    }
                }
                var bitmap = SKBitmap.Decode(codec);
                if (bitmap == null)
                {
                    return null;
                }
                if (sample > 1)
                {
                    var scaled = bitmap.Resize(new SKImageInfo(Math.Max(1, bitmap.Width / sample), Math.Max(1, bitmap.Height / sample)), new SKSamplingOptions(SKFilterMode.Linear));
                    bitmap.Dispose();
                    bitmap = scaled;
                }
                return new Bitmap(bitmap);
            }
        }

        /// <summary>A drawable resource's picture; a placeholder that is no picture gives a 1x1 bitmap.</summary>
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id) => DecodeResource(res, id, null);

        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id, Options opts)
        {
            var entry = ResourceTable.Lookup(id, "drawable", "mipmap");
            var file = entry == null ? null : ResourceValues.FindFile("drawable", entry.Value.Name);
            Bitmap bitmap = null;
            if (file != null && !file.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
            {
                bitmap = DecodeFile(file, opts);
            }
            // Android's decodeResource returns null when it cannot decode an image, but here an
            // XML drawable still yields a bitmap.
            if (bitmap == null && opts?.InJustDecodeBounds != true && entry != null)
            {
                bitmap = Bitmap.CreateBitmap(1, 1, Bitmap.Config.Argb8888);
            }
            return bitmap;
        }
    }

    public enum PaintStyle
    {
        Fill = 0,
        Stroke = 1,
        FillAndStroke = 2,
    }

    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1,
        FilterBitmap = 2,
        Dither = 4,
        UnderlineText = 8,
        StrikeThruText = 16,
        FakeBoldText = 32,
    }

    public partial class Paint : Java.Lang.Object
    {
        public enum Align
        {
            Left = 0,
            Center = 1,
            Right = 2,
        }

        public enum Cap
        {
            Butt = 0,
            Round = 1,
            Square = 2,
        }

        public enum Style
        {
            Fill = 0,
            Stroke = 1,
            FillAndStroke = 2,
        }

        public Paint()
        {
        }

        public Paint(PaintFlags flags)
        {
            Flags = flags;
        }

        /// <summary>
        /// Copies only colour, stroke width, text size and flags; style, typeface, alignment, cap,
        /// shader, filters and effects start fresh, while Android's copy constructor copies all of
        /// them.
        /// </summary>
        public Paint(Paint paint)
        {
            Color = paint.Color;
            StrokeWidth = paint.StrokeWidth;
            TextSize = paint.TextSize;
            Flags = paint.Flags;
        }

        public Color Color { get; set; } = Color.Black;

        public int Alpha
        {
            get => Color.A;
            set => Color = new Color(Color.R, Color.G, Color.B, value);
        }

        public float StrokeWidth { get; set; }

        public float TextSize { get; set; } = 12;

        public Typeface Typeface { get; set; }

        public Align TextAlign { get; set; }

        public Cap StrokeCap { get; set; }

        public PaintFlags Flags { get; set; }

        public bool AntiAlias
        {
            get => Flags.HasFlag(PaintFlags.AntiAlias);
            set => Flags = value ? Flags | PaintFlags.AntiAlias : Flags & ~PaintFlags.AntiAlias;
        }

        /// <summary>
        /// FilterBitmap and Dither are plain properties not tied to Flags, so Flags never shows
        /// them; in Android they set and clear the matching flag bits.
        /// </summary>
        public bool FilterBitmap { get; set; }

        public bool UnderlineText
        {
            get => Flags.HasFlag(PaintFlags.UnderlineText);
            set => Flags = value ? Flags | PaintFlags.UnderlineText : Flags & ~PaintFlags.UnderlineText;
        }

        public bool StrikeThruText
        {
            get => Flags.HasFlag(PaintFlags.StrikeThruText);
            set => Flags = value ? Flags | PaintFlags.StrikeThruText : Flags & ~PaintFlags.StrikeThruText;
        }

        public bool FakeBoldText
        {
            get => Flags.HasFlag(PaintFlags.FakeBoldText);
            set => Flags = value ? Flags | PaintFlags.FakeBoldText : Flags & ~PaintFlags.FakeBoldText;
        }

        public bool Dither { get; set; }

        public ColorFilter ColorFilter { get; set; }

        public Shader Shader { get; set; }

        public PathEffect PathEffect { get; set; }

        public Xfermode Xfermode { get; set; }

        public Style GetStyle() => _style;

        public void SetStyle(Style style) => _style = style;

        private Style _style;

        public void SetARGB(int a, int r, int g, int b) => Color = new Color(r, g, b, a);

        /// <summary>
        /// The shadow is dropped, so nothing drawn here gets one.
        /// </summary>
        public void SetShadowLayer(float radius, float dx, float dy, Color shadowColor)
        {
        }

        public Shader SetShader(Shader shader) => Shader = shader;

        public ColorFilter SetColorFilter(ColorFilter filter) => ColorFilter = filter;

        public Typeface SetTypeface(Typeface typeface) => Typeface = typeface;

        public Xfermode SetXfermode(Xfermode xfermode) => Xfermode = xfermode;

        /// <summary>Text width from the font's average advance (no font is loaded: nothing is drawn).</summary>
        public float MeasureText(string text) => (text?.Length ?? 0) * TextSize * 0.55f;

        public void GetTextBounds(string text, int start, int end, Rect bounds) => bounds.Set(0, (int)-TextSize, (int)MeasureText(text?.Substring(start, end - start)), 0);

        /// <summary>
        /// Fixed fractions of TextSize, so a size of 20 gives -18 and 5, instead of Android's
        /// values from the typeface's metrics.
        /// </summary>
        public float Ascent() => -TextSize * 0.9f;

        public float Descent() => TextSize * 0.25f;

        internal SKPaint ToSK()
        {
            // Only colour, anti-aliasing, stroke width and style reach Skia; typeface, cap,
            // shader, colour filter, path effect and xfermode are never applied when drawing,
            // unlike Android.
            return new SKPaint
            {
                Color = Color.ToSK(),
                IsAntialias = AntiAlias,
                StrokeWidth = StrokeWidth,
                Style = _style == Style.Stroke ? SKPaintStyle.Stroke : _style == Style.FillAndStroke ? SKPaintStyle.StrokeAndFill : SKPaintStyle.Fill,
            };
        }
    }

    public class Shader : Java.Lang.Object
    {
        public enum TileMode
        {
            Clamp = 0,
            Repeat = 1,
            Mirror = 2,
        }
    }

    public class LinearGradient : Shader
    {
        public LinearGradient(float x0, float y0, float x1, float y1, int color0, int color1, TileMode tile)
        {
        }

        public LinearGradient(float x0, float y0, float x1, float y1, int[] colors, float[] positions, TileMode tile)
        {
        }
    }

    public class BitmapShader : Shader
    {
        public BitmapShader(Bitmap bitmap, TileMode tileX, TileMode tileY)
        {
        }
    }

    public class PathEffect : Java.Lang.Object
    {
    }

    public class DashPathEffect : PathEffect
    {
        public DashPathEffect(float[] intervals, float phase)
        {
        }
    }

    public class Xfermode : Java.Lang.Object
    {
    }

    public class PorterDuffXfermode : Xfermode
    {
        public PorterDuffXfermode(PorterDuff.Mode mode)
        {
            Mode = mode;
        }

        public PorterDuff.Mode Mode { get; }
    }

    public class PorterDuff : Java.Lang.Object
    {
        public sealed class Mode : Java.Lang.Object
        {
            private readonly string _name;

            private Mode(string name)
            {
                _name = name;
            }

            public static Mode Clear { get; } = new Mode("CLEAR");
            public static Mode Src { get; } = new Mode("SRC");
            public static Mode Dst { get; } = new Mode("DST");
            public static Mode SrcOver { get; } = new Mode("SRC_OVER");
            public static Mode DstOver { get; } = new Mode("DST_OVER");
            public static Mode SrcIn { get; } = new Mode("SRC_IN");
            public static Mode DstIn { get; } = new Mode("DST_IN");
            public static Mode SrcOut { get; } = new Mode("SRC_OUT");
            public static Mode DstOut { get; } = new Mode("DST_OUT");
            public static Mode SrcAtop { get; } = new Mode("SRC_ATOP");
            public static Mode DstAtop { get; } = new Mode("DST_ATOP");
            public static Mode Xor { get; } = new Mode("XOR");
            public static Mode Multiply { get; } = new Mode("MULTIPLY");
            public static Mode Screen { get; } = new Mode("SCREEN");
            public static Mode Add { get; } = new Mode("ADD");
            public static Mode Overlay { get; } = new Mode("OVERLAY");

            public override string ToString() => _name;
        }
    }

    public class ColorFilter : Java.Lang.Object
    {
    }

    public class PorterDuffColorFilter : ColorFilter
    {
        public PorterDuffColorFilter(Color color, PorterDuff.Mode mode)
        {
            Color = color;
            Mode = mode;
        }

        public PorterDuffColorFilter(int color, PorterDuff.Mode mode)
            : this(new Color(color), mode)
        {
        }

        public Color Color { get; }

        public PorterDuff.Mode Mode { get; }
    }

    public class ColorMatrixColorFilter : ColorFilter
    {
        public ColorMatrixColorFilter(float[] array)
        {
        }

        public ColorMatrixColorFilter(ColorMatrix matrix)
        {
        }
    }

    public class ColorMatrix : Java.Lang.Object
    {
        public void SetSaturation(float sat)
        {
        }
    }

    public class Matrix : Java.Lang.Object
    {
        internal SKMatrix Native = SKMatrix.Identity;

        public Matrix()
        {
        }

        public Matrix(Matrix src)
        {
            if (src != null)
            {
                Native = src.Native;
            }
        }

        public bool IsIdentity => Native.IsIdentity;

        public void Reset() => Native = SKMatrix.Identity;

        public void Set(Matrix src) => Native = src?.Native ?? SKMatrix.Identity;

        public void SetScale(float sx, float sy) => Native = SKMatrix.CreateScale(sx, sy);

        public void SetScale(float sx, float sy, float px, float py) => Native = SKMatrix.CreateScale(sx, sy, px, py);

        public void SetTranslate(float dx, float dy) => Native = SKMatrix.CreateTranslation(dx, dy);

        public void SetRotate(float degrees) => Native = SKMatrix.CreateRotationDegrees(degrees);

        public void SetRotate(float degrees, float px, float py) => Native = SKMatrix.CreateRotationDegrees(degrees, px, py);

        public bool PostScale(float sx, float sy)
        {
            Native = Native.PostConcat(SKMatrix.CreateScale(sx, sy));
            return true;
        }

        public bool PostScale(float sx, float sy, float px, float py)
        {
            Native = Native.PostConcat(SKMatrix.CreateScale(sx, sy, px, py));
            return true;
        }

        public bool PostTranslate(float dx, float dy)
        {
            Native = Native.PostConcat(SKMatrix.CreateTranslation(dx, dy));
            return true;
        }

        public bool PostRotate(float degrees)
        {
            Native = Native.PostConcat(SKMatrix.CreateRotationDegrees(degrees));
            return true;
        }

        public bool PostRotate(float degrees, float px, float py)
        {
            Native = Native.PostConcat(SKMatrix.CreateRotationDegrees(degrees, px, py));
            return true;
        }

        public bool PreScale(float sx, float sy)
        {
            Native = Native.PreConcat(SKMatrix.CreateScale(sx, sy));
            return true;
        }

        public bool PreTranslate(float dx, float dy)
        {
            Native = Native.PreConcat(SKMatrix.CreateTranslation(dx, dy));
            return true;
        }

        public bool PreRotate(float degrees)
        {
            Native = Native.PreConcat(SKMatrix.CreateRotationDegrees(degrees));
            return true;
        }

        public void GetValues(float[] values)
        {
            var v = Native.Values;
            Array.Copy(v, values, Math.Min(v.Length, values.Length));
        }

        public void SetValues(float[] values) => Native = new SKMatrix(values);

        public void MapPoints(float[] pts)
        {
            for (int i = 0; i + 1 < pts.Length; i += 2)
            {
                var p = Native.MapPoint(pts[i], pts[i + 1]);
                pts[i] = p.X;
                pts[i + 1] = p.Y;
            }
        }

        /// <summary>
        /// Always returns true, while Android returns whether the mapped rectangle stays
        /// axis-aligned, which is false after a 45-degree rotation, for example.
        /// </summary>
        public bool MapRect(RectF rect)
        {
            var r = Native.MapRect(new SKRect(rect.Left, rect.Top, rect.Right, rect.Bottom));
            rect.Set(r.Left, r.Top, r.Right, r.Bottom);
            return true;
        }

        public bool Invert(Matrix inverse)
        {
            if (Native.TryInvert(out var inv))
            {
                inverse.Native = inv;
                return true;
            }
            return false;
        }

        public const int MscaleX = 0;
        public const int MskewX = 1;
        public const int MtransX = 2;
        public const int MskewY = 3;
        public const int MscaleY = 4;
        public const int MtransY = 5;
    }

    public class Path : Java.Lang.Object
    {
        internal readonly SKPath Native = new SKPath();

        public void MoveTo(float x, float y) => Native.MoveTo(x, y);

        public void LineTo(float x, float y) => Native.LineTo(x, y);

        public void QuadTo(float x1, float y1, float x2, float y2) => Native.QuadTo(x1, y1, x2, y2);

        public void CubicTo(float x1, float y1, float x2, float y2, float x3, float y3) => Native.CubicTo(x1, y1, x2, y2, x3, y3);

        public void Close() => Native.Close();

        public void Reset() => Native.Reset();

        public void Rewind() => Native.Rewind();

        public bool IsEmpty => Native.IsEmpty;

        /// <summary>
        /// dir is ignored in these Add calls, so every figure takes Skia's default clockwise
        /// direction whatever Android code asks for.
        /// </summary>
        public void AddRect(RectF rect, Direction dir) => Native.AddRect(rect.ToSK());

        public void AddRoundRect(RectF rect, float rx, float ry, Direction dir) => Native.AddRoundRect(rect.ToSK(), rx, ry);

        public void AddCircle(float x, float y, float radius, Direction dir) => Native.AddCircle(x, y, radius);

        public void AddOval(RectF oval, Direction dir) => Native.AddOval(oval.ToSK());

        public void ArcTo(RectF oval, float startAngle, float sweepAngle) => Native.ArcTo(oval.ToSK(), startAngle, sweepAngle, false);

        public enum Direction
        {
            Cw = 0,
            Ccw = 1,
        }
    }

    public class Rect : Java.Lang.Object
    {
        public Rect()
        {
        }

        public Rect(int left, int top, int right, int bottom)
        {
            Set(left, top, right, bottom);
        }

        public Rect(Rect r)
            : this(r.Left, r.Top, r.Right, r.Bottom)
        {
        }

        public int Left { get; set; }
        public int Top { get; set; }
        public int Right { get; set; }
        public int Bottom { get; set; }

        public int Width() => Right - Left;

        public int Height() => Bottom - Top;

        public int CenterX() => (Left + Right) / 2;

        public int CenterY() => (Top + Bottom) / 2;

        /// <summary>
        /// Integer division: left 1 and right 2 give 1, while Android's exactCenterX returns the
        /// float 1.5.
        /// </summary>
        public int ExactCenterX() => (Left + Right) / 2;

        public bool IsEmpty => Left >= Right || Top >= Bottom;

        public void Set(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public void Set(Rect src) => Set(src.Left, src.Top, src.Right, src.Bottom);

        public void SetEmpty() => Set(0, 0, 0, 0);

        public bool Contains(int x, int y) => x >= Left && x < Right && y >= Top && y < Bottom;

        public void Offset(int dx, int dy) => Set(Left + dx, Top + dy, Right + dx, Bottom + dy);

        public void Inset(int dx, int dy) => Set(Left + dx, Top + dy, Right - dx, Bottom - dy);

        public bool Intersect(Rect r)
        {
            if (Left < r.Right && r.Left < Right && Top < r.Bottom && r.Top < Bottom)
            {
                Set(Math.Max(Left, r.Left), Math.Max(Top, r.Top), Math.Min(Right, r.Right), Math.Min(Bottom, r.Bottom));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Plain min and max with no empty checks, so an empty (0,0,0,0) joined with (10,10,20,20)
        /// gives (0,0,20,20). Android skips an empty argument and takes the argument when this
        /// rectangle is empty, giving (10,10,20,20).
        /// </summary>
        public void Union(Rect r) => Set(Math.Min(Left, r.Left), Math.Min(Top, r.Top), Math.Max(Right, r.Right), Math.Max(Bottom, r.Bottom));

        public override string ToString() => $"Rect({Left}, {Top} - {Right}, {Bottom})";
    }

    public class RectF : Java.Lang.Object
    {
        public RectF()
        {
        }

        public RectF(float left, float top, float right, float bottom)
        {
            Set(left, top, right, bottom);
        }

        public RectF(Rect r)
            : this(r.Left, r.Top, r.Right, r.Bottom)
        {
        }

        public RectF(RectF r)
            : this(r.Left, r.Top, r.Right, r.Bottom)
        {
        }

        public float Left { get; set; }
        public float Top { get; set; }
        public float Right { get; set; }
        public float Bottom { get; set; }

        public float Width() => Right - Left;

        public float Height() => Bottom - Top;

        public float CenterX() => (Left + Right) / 2;

        public float CenterY() => (Top + Bottom) / 2;

        public bool IsEmpty => Left >= Right || Top >= Bottom;

        public void Set(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public bool Contains(float x, float y) => x >= Left && x < Right && y >= Top && y < Bottom;

        public void Offset(float dx, float dy) => Set(Left + dx, Top + dy, Right + dx, Bottom + dy);

        public void Inset(float dx, float dy) => Set(Left + dx, Top + dy, Right - dx, Bottom - dy);

        internal SKRect ToSK() => new SKRect(Left, Top, Right, Bottom);
    }

    public class Point : Java.Lang.Object
    {
        public Point()
        {
        }

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; set; }

        public int Y { get; set; }

        public void Set(int x, int y)
        {
            X = x;
            Y = y;
        }

        public override bool Equals(object obj) => obj is Point p && p.X == X && p.Y == Y;

        public override int GetHashCode() => X * 31 + Y;
    }

    public class PointF : Java.Lang.Object
    {
        public PointF()
        {
        }

        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }

        public float Y { get; set; }

        public void Set(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float Length() => (float)Math.Sqrt(X * X + Y * Y);
    }

    /// <summary>
    /// A canvas. Over a bitmap it really paints (images are merged, drawn, scaled); handed to a
    /// view it paints nothing (there is no screen).
    /// </summary>
    public class Canvas : Java.Lang.Object
    {
        private readonly SKCanvas _canvas;
        private readonly Bitmap _bitmap;

        public Canvas()
        {
        }

        public Canvas(Bitmap bitmap)
        {
            _bitmap = bitmap;
            _canvas = new SKCanvas(bitmap.Native);
        }

        public int Width => _bitmap?.Width ?? 0;

        public int Height => _bitmap?.Height ?? 0;

        public int Density { get; set; } = 160;

        public bool IsHardwareAccelerated => false;

        public int Save()
        {
            return _canvas?.Save() ?? 1;
        }

        public void Restore() => _canvas?.Restore();

        public void RestoreToCount(int saveCount) => _canvas?.RestoreToCount(saveCount);

        public void Translate(float dx, float dy) => _canvas?.Translate(dx, dy);

        public void Scale(float sx, float sy) => _canvas?.Scale(sx, sy);

        public void Scale(float sx, float sy, float px, float py) => _canvas?.Scale(sx, sy, px, py);

        public void Rotate(float degrees) => _canvas?.RotateDegrees(degrees);

        public void Rotate(float degrees, float px, float py) => _canvas?.RotateDegrees(degrees, px, py);

        public void Concat(Matrix matrix)
        {
            if (matrix != null)
            {
                _canvas?.Concat(matrix.Native);
            }
        }

        /// <summary>
        /// Each ClipRect and ClipPath always returns true, whereas Android returns false when the
        /// resulting clip is empty.
        /// </summary>
        public bool ClipRect(Rect rect)
        {
            _canvas?.ClipRect(new SKRect(rect.Left, rect.Top, rect.Right, rect.Bottom));
            return true;
        }

        public bool ClipRect(RectF rect)
        {
            _canvas?.ClipRect(rect.ToSK());
            return true;
        }

        public bool ClipRect(float left, float top, float right, float bottom)
        {
            _canvas?.ClipRect(new SKRect(left, top, right, bottom));
            return true;
        }

        public bool ClipPath(Path path)
        {
            _canvas?.ClipPath(path.Native);
            return true;
        }

        /// <summary>
        /// Clear replaces pixels rather than blending, so a half-transparent colour overwrites what
        /// was there; Android's drawColor draws over it with SRC_OVER. The mode passed to the next
        /// overload is ignored.
        /// </summary>
        public void DrawColor(Color color) => _canvas?.Clear(color.ToSK());

        public void DrawColor(Color color, PorterDuff.Mode mode) => _canvas?.Clear(color.ToSK());

        public void DrawARGB(int a, int r, int g, int b) => _canvas?.Clear(new SKColor((byte)r, (byte)g, (byte)b, (byte)a));

        /// <summary>
        /// paint is ignored, so its alpha, filtering and colour filter never affect the bitmap,
        /// unlike Android.
        /// </summary>
        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint) => _canvas?.DrawBitmap(bitmap.Native, left, top);

        public void DrawBitmap(Bitmap bitmap, Rect src, RectF dst, Paint paint)
        {
            if (_canvas == null)
            {
                return;
            }
            var s = src == null ? new SKRect(0, 0, bitmap.Width, bitmap.Height) : new SKRect(src.Left, src.Top, src.Right, src.Bottom);
            _canvas.DrawBitmap(bitmap.Native, s, dst.ToSK());
        }

        public void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint) => DrawBitmap(bitmap, src, new RectF(dst), paint);

        public void DrawBitmap(Bitmap bitmap, Matrix matrix, Paint paint)
        {
            if (_canvas == null)
            {
                return;
            }
            _canvas.Save();
            if (matrix != null)
            {
                _canvas.Concat(matrix.Native);
            }
            _canvas.DrawBitmap(bitmap.Native, 0, 0);
            _canvas.Restore();
        }

        private void Draw(Paint paint, Action<SKPaint> draw)
        {
            if (_canvas == null)
            {
                return;
            }
            using (var p = (paint ?? new Paint()).ToSK())
            {
                draw(p);
            }
        }

        public void DrawRect(RectF rect, Paint paint) => Draw(paint, p => _canvas.DrawRect(rect.ToSK(), p));

        public void DrawRect(Rect r, Paint paint) => Draw(paint, p => _canvas.DrawRect(new SKRect(r.Left, r.Top, r.Right, r.Bottom), p));

        public void DrawRect(float left, float top, float right, float bottom, Paint paint) => Draw(paint, p => _canvas.DrawRect(new SKRect(left, top, right, bottom), p));

        public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint) => Draw(paint, p => _canvas.DrawRoundRect(rect.ToSK(), rx, ry, p));

        public void DrawOval(RectF oval, Paint paint) => Draw(paint, p => _canvas.DrawOval(oval.ToSK(), p));

        public void DrawOval(float left, float top, float right, float bottom, Paint paint) => Draw(paint, p => _canvas.DrawOval(new SKRect(left, top, right, bottom), p));

        public void DrawCircle(float cx, float cy, float radius, Paint paint) => Draw(paint, p => _canvas.DrawCircle(cx, cy, radius, p));

        public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint) => Draw(paint, p => _canvas.DrawLine(startX, startY, stopX, stopY, p));

        public void DrawLines(float[] pts, Paint paint)
        {
            for (int i = 0; i + 3 < pts.Length; i += 4)
            {
                DrawLine(pts[i], pts[i + 1], pts[i + 2], pts[i + 3], paint);
            }
        }

        public void DrawPath(Path path, Paint paint) => Draw(paint, p => _canvas.DrawPath(path.Native, p));

        public void DrawArc(RectF oval, float startAngle, float sweepAngle, bool useCenter, Paint paint)
            => Draw(paint, p => _canvas.DrawArc(oval.ToSK(), startAngle, sweepAngle, useCenter, p));

        public void DrawPoint(float x, float y, Paint paint) => Draw(paint, p => _canvas.DrawPoint(x, y, p));

        public void DrawText(string text, float x, float y, Paint paint)
        {
            if (_canvas == null || text == null)
            {
                return;
            }
            // Only the text size is taken: typeface, alignment and underline or strike flags are
            // not applied, while Android draws with all of them.
            using (var font = new SKFont { Size = paint?.TextSize ?? 12 })
            using (var p = (paint ?? new Paint()).ToSK())
            {
                _canvas.DrawText(text, x, y, font, p);
            }
        }

        public void DrawText(string text, int start, int end, float x, float y, Paint paint) => DrawText(text?.Substring(start, end - start), x, y, paint);

        public void DrawText(Java.Lang.ICharSequence text, int start, int end, float x, float y, Paint paint) => DrawText(text?.ToString(), start, end, x, y, paint);

        public void DrawPaint(Paint paint) => Draw(paint, p => _canvas.DrawPaint(p));

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _canvas?.Dispose();
            }
            base.Dispose(disposing);
        }
    }


}
