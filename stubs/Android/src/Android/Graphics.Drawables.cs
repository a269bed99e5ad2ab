// Stand-in for the Android host: Android.Graphics.Drawables (state only: nothing is drawn on a screen).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content.Res;
using Android.Hosting;
using Android.Runtime;

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        private Rect _bounds = new Rect();

        protected Drawable()
        {
        }

        protected Drawable(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        /// <summary>The resource this drawable was loaded from, if any (its name is what the host prints).</summary>
        public int ResourceId { get; internal set; }

        public string ResourceName => ResourceId == 0 ? null : ResourceTable.NameOf(ResourceId, "drawable", "mipmap", "color");

        public Rect Bounds
        {
            get => _bounds;
            set => _bounds = value ?? new Rect();
        }

        public virtual int IntrinsicWidth => -1;

        public virtual int IntrinsicHeight => -1;

        public virtual int MinimumWidth => Math.Max(0, IntrinsicWidth);

        public virtual int MinimumHeight => Math.Max(0, IntrinsicHeight);

        public virtual int Alpha { get; set; } = 255;

        public virtual int Opacity => -3;

        public int Level { get; private set; }

        public ColorFilter ColorFilter { get; set; }

        public ColorStateList TintList { get; private set; }

        public bool IsVisible { get; private set; } = true;

        public Drawable.ICallback Callback { get; set; }

        public virtual Drawable Current => this;

        /// <summary>
        /// The base class here hands back a state for every drawable, while Android's base
        /// getConstantState returns null. Its NewDrawable returns this same instance, not a new
        /// drawable as Android's does.
        /// </summary>
        public virtual ConstantState GetConstantState() => new SimpleConstantState(this);

        public void SetBounds(int left, int top, int right, int bottom) => _bounds = new Rect(left, top, right, bottom);

        public void SetBounds(Rect bounds) => _bounds = new Rect(bounds);

        public void CopyBounds(Rect bounds) => bounds.Set(_bounds);

        public virtual Drawable Mutate() => this;

        /// <summary>
        /// Paints nothing, even on a canvas over a bitmap, whereas each Android drawable paints
        /// itself onto the canvas.
        /// </summary>
        public virtual void Draw(Canvas canvas)
        {
        }

        public virtual void SetAlpha(int alpha) => Alpha = alpha;

        public virtual void SetColorFilter(ColorFilter colorFilter) => ColorFilter = colorFilter;

        public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = new PorterDuffColorFilter(color, mode);

        public void SetColorFilter(int color, PorterDuff.Mode mode) => ColorFilter = new PorterDuffColorFilter(color, mode);

        public void ClearColorFilter() => ColorFilter = null;

        public virtual void SetTint(int tintColor) => TintList = ColorStateList.ValueOf(new Color(tintColor));

        public virtual void SetTintList(ColorStateList tint) => TintList = tint;

        public virtual void SetTintMode(PorterDuff.Mode tintMode)
        {
        }

        /// <summary>
        /// Always stores the level and returns true; Android returns false when the level is
        /// unchanged and otherwise the result of onLevelChange.
        /// </summary>
        public bool SetLevel(int level)
        {
            Level = level;
            return true;
        }

        /// <summary>
        /// The state set is not kept: GetState gives an empty array whatever was passed, while
        /// Android stores the set and returns it from getState.
        /// </summary>
        public virtual bool SetState(int[] stateSet) => false;

        public virtual int[] GetState() => new int[0];

        public virtual bool SetVisible(bool visible, bool restart)
        {
            var changed = IsVisible != visible;
            IsVisible = visible;
            return changed;
        }

        /// <summary>
        /// Does not call Callback.InvalidateDrawable, as Android's invalidateSelf does when a
        /// callback is set, so SetVisible never notifies it either.
        /// </summary>
        public void InvalidateSelf()
        {
        }

        public static Drawable CreateFromPath(string pathName)
        {
            var bitmap = BitmapFactory.DecodeFile(pathName);
            return bitmap == null ? null : new BitmapDrawable(Resources.System, bitmap);
        }

        public static Drawable CreateFromStream(Stream stream, string srcName)
        {
            var bitmap = BitmapFactory.DecodeStream(stream);
            return bitmap == null ? null : new BitmapDrawable(Resources.System, bitmap);
        }

        /// <summary>A drawable resource: a picture file, a colour, or an XML drawable (kept by name).</summary>
        internal static Drawable FromResource(Resources res, int id)
        {
            var entry = ResourceTable.Lookup(id, "drawable", "mipmap", "color");
            if (entry == null)
            {
                throw new Resources.NotFoundException($"Resource ID #0x{id:x}");
            }
            Drawable d;
            if (entry.Value.Type == "color")
            {
                d = new ColorDrawable(res.GetColor(id));
            }
            else
            {
                var file = ResourceValues.FindFile("drawable", entry.Value.Name);
                if (file != null && !file.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                {
                    d = new BitmapDrawable(res, BitmapFactory.DecodeFile(file) ?? Bitmap.CreateBitmap(1, 1, Bitmap.Config.Argb8888));
                }
                else if (file != null)
                {
                    d = FromXml(res, file);
                }
                else
                {
                    d = new ResourceDrawable();
                }
            }
            d.ResourceId = id;
            return d;
        }

        /// <summary>An XML drawable by its root element (animation-list, layer-list, shape, selector, color …).</summary>
        private static Drawable FromXml(Resources res, string file)
        {
            System.Xml.Linq.XElement root;
            try
            {
                root = System.Xml.Linq.XDocument.Load(file).Root;
            }
            catch (Exception)
            {
                return new ResourceDrawable();
            }
            System.Xml.Linq.XNamespace android = "http://schemas.android.com/apk/res/android";
            Drawable Child(System.Xml.Linq.XElement item)
            {
                var reference = (string)item.Attribute(android + "drawable");
                if (reference != null && ResourceTable.TryParseReference(reference, out var type, out var name, out var framework))
                {
                    var id = ResourceTable.FindId(type, name, framework);
                    if (id != 0)
                    {
                        try
                        {
                            return FromResource(res, id);
                        }
                        catch (Resources.NotFoundException)
                        {
                        }
                    }
                }
                var inner = item.Elements().FirstOrDefault();
                return inner != null ? FromElement(inner) : new ResourceDrawable();
            }
            Drawable FromElement(System.Xml.Linq.XElement e)
            {
                switch (e.Name.LocalName)
                {
                    case "animation-list":
                        var anim = new AnimationDrawable { OneShot = (string)e.Attribute(android + "oneshot") == "true" };
                        foreach (var item in e.Elements().Where(x => x.Name.LocalName == "item"))
                        {
                            int.TryParse((string)item.Attribute(android + "duration"), out var duration);
                            anim.AddFrame(Child(item), duration);
                        }
                        return anim;
                    case "layer-list":
                        var layers = e.Elements().Where(x => x.Name.LocalName == "item").ToList();
                        var layer = new LayerDrawable(layers.Select(Child).ToArray());
                        for (int i = 0; i < layers.Count; i++)
                        {
                            var idRef = (string)layers[i].Attribute(android + "id");
                            if (idRef != null && ResourceTable.TryParseReference(idRef, out _, out var idName, out _))
                            {
                                layer.SetId(i, ResourceTable.GetOrAddId(idName));
                            }
                        }
                        return layer;
                    case "transition":
                        return new TransitionDrawable(e.Elements().Where(x => x.Name.LocalName == "item").Select(Child).ToArray());
                    case "selector":
                        var states = new StateListDrawable();
                        foreach (var item in e.Elements().Where(x => x.Name.LocalName == "item"))
                        {
                            // Every item gets an empty state set, so android:state_ attributes are
                            // dropped, unlike Android's inflation, which keeps them for choosing
                            // an item.
                            states.AddState(new int[0], Child(item));
                        }
                        return states;
                    case "shape":
                        var shape = new GradientDrawable();
                        var solid = e.Elements().FirstOrDefault(x => x.Name.LocalName == "solid");
                        var color = (string)solid?.Attribute(android + "color");
                        if (color != null)
                        {
                            shape.SetColor(ResourceValues.ParseColor(color));
                        }
                        return shape;
                    case "color":
                        return new ColorDrawable(new Color(ResourceValues.ParseColor((string)e.Attribute(android + "color"))));
                    case "bitmap":
                    case "nine-patch":
                        var src = (string)e.Attribute(android + "src");
                        if (src != null && ResourceTable.TryParseReference(src, out var t, out var n, out var fw))
                        {
                            var id = ResourceTable.FindId(t, n, fw);
                            if (id != 0 && FromResource(res, id) is BitmapDrawable bd)
                            {
                                return bd;
                            }
                        }
                        return new BitmapDrawable(res, Bitmap.CreateBitmap(1, 1, Bitmap.Config.Argb8888));
                    case "inset":
                        return new InsetDrawable(Child(e), 0);
                    case "ripple":
                        return new RippleDrawable(null, e.Elements().Where(x => x.Name.LocalName == "item").Select(Child).FirstOrDefault(), null);
                    default:
                        return new ResourceDrawable();
                }
            }
            return FromElement(root);
        }

        public interface ICallback : IJavaObject
        {
            void InvalidateDrawable(Drawable who);
            void ScheduleDrawable(Drawable who, Java.Lang.IRunnable what, long when);
            void UnscheduleDrawable(Drawable who, Java.Lang.IRunnable what);
        }

        public abstract class ConstantState : Java.Lang.Object
        {
            public abstract Drawable NewDrawable();

            public virtual Drawable NewDrawable(Resources res) => NewDrawable();
        }

        private sealed class SimpleConstantState : ConstantState
        {
            private readonly Drawable _drawable;

            public SimpleConstantState(Drawable drawable)
            {
                _drawable = drawable;
            }

            public override Drawable NewDrawable() => _drawable;
        }

        public override string ToString() => ResourceName != null ? "@drawable/" + ResourceName : GetType().Name;
    }

    /// <summary>An XML drawable (selector, shape, vector …): known by its resource name only.</summary>
    internal sealed class ResourceDrawable : Drawable
    {
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable()
        {
        }

        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }

        public override string ToString() => ResourceName != null ? base.ToString() : $"#{Color.ToArgb():X8}";
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable()
        {
        }

        public BitmapDrawable(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        /// <summary>
        /// res is ignored, so no target density is taken from it as Android does, and the intrinsic
        /// size is the bitmap's raw pixel size.
        /// </summary>
        public BitmapDrawable(Resources res, Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public BitmapDrawable(Resources res, string filepath)
        {
            Bitmap = BitmapFactory.DecodeFile(filepath);
        }

        public Bitmap Bitmap { get; private set; }

        public Paint Paint { get; } = new Paint();

        public override int IntrinsicWidth => Bitmap?.Width ?? -1;

        public override int IntrinsicHeight => Bitmap?.Height ?? -1;

        /// <summary>
        /// Both leave Paint untouched, whereas Android records anti-aliasing on the paint and the
        /// tile modes for drawing.
        /// </summary>
        public void SetAntiAlias(bool aa)
        {
        }

        public void SetTileModeXY(Shader.TileMode xmode, Shader.TileMode ymode)
        {
        }
    }

    public class LayerDrawable : Drawable
    {
        private readonly List<Drawable> _layers;
        private readonly Dictionary<int, int> _ids = new Dictionary<int, int>();

        public LayerDrawable(Drawable[] layers)
        {
            _layers = new List<Drawable>(layers ?? new Drawable[0]);
        }

        public int NumberOfLayers => _layers.Count;

        public Drawable GetDrawable(int index) => _layers[index];

        public Drawable FindDrawableByLayerId(int id) => _ids.TryGetValue(id, out var i) ? _layers[i] : null;

        /// <summary>
        /// Ids map from id to index, so one id on two layers keeps only the later index, and a
        /// layer given a new id still answers to its old one; Android keeps one id per layer.
        /// </summary>
        public void SetId(int index, int id) => _ids[id] = index;

        public int GetId(int index)
        {
            foreach (var kv in _ids)
            {
                if (kv.Value == index)
                {
                    return kv.Key;
                }
            }
            return -1;
        }

        public bool SetDrawableByLayerId(int id, Drawable drawable)
        {
            if (!_ids.TryGetValue(id, out var i))
            {
                return false;
            }
            _layers[i] = drawable;
            return true;
        }

        public void SetDrawable(int index, Drawable drawable) => _layers[index] = drawable;

        public int AddLayer(Drawable dr)
        {
            _layers.Add(dr);
            return _layers.Count - 1;
        }

        /// <summary>
        /// Insets, sizes and gravity are dropped, so the intrinsic sizes below never include them,
        /// while Android adds a layer's insets in.
        /// </summary>
        public void SetLayerInset(int index, int l, int t, int r, int b)
        {
        }

        public void SetLayerSize(int index, int w, int h)
        {
        }

        public void SetLayerGravity(int index, int gravity)
        {
        }

        public override int IntrinsicWidth
        {
            get
            {
                int w = -1;
                foreach (var l in _layers)
                {
                    w = Math.Max(w, l?.IntrinsicWidth ?? -1);
                }
                return w;
            }
        }

        public override int IntrinsicHeight
        {
            get
            {
                int h = -1;
                foreach (var l in _layers)
                {
                    h = Math.Max(h, l?.IntrinsicHeight ?? -1);
                }
                return h;
            }
        }
    }

    public class ShapeDrawable : Drawable
    {
        public ShapeDrawable()
        {
        }

        public ShapeDrawable(Shapes.Shape shape)
        {
            Shape = shape;
        }

        public Shapes.Shape Shape { get; set; }

        public Paint Paint { get; } = new Paint();

        public int IntrinsicWidthValue { get; set; } = -1;

        public int IntrinsicHeightValue { get; set; } = -1;

        public override int IntrinsicWidth => IntrinsicWidthValue;

        public override int IntrinsicHeight => IntrinsicHeightValue;

        public void SetIntrinsicWidth(int width) => IntrinsicWidthValue = width;

        public void SetIntrinsicHeight(int height) => IntrinsicHeightValue = height;

        public void SetPadding(int left, int top, int right, int bottom)
        {
        }
    }

    public class GradientDrawable : Drawable
    {
        public enum Orientation
        {
            TopBottom,
            TrBl,
            RightLeft,
            BrTl,
            BottomTop,
            BlTr,
            LeftRight,
            TlBr,
        }

        public GradientDrawable()
        {
        }

        public GradientDrawable(Orientation orientation, int[] colors)
        {
            Colors = colors;
        }

        public int[] Colors { get; private set; }

        public Color Color { get; private set; }

        public float CornerRadius { get; private set; }

        public int Shape { get; private set; }

        public void SetColor(int argb) => Color = new Color(argb);

        public void SetColor(Color color) => Color = color;

        public void SetColor(ColorStateList colorStateList) => Color = new Color(colorStateList?.DefaultColor ?? 0);

        public void SetColors(int[] colors) => Colors = colors;

        public void SetCornerRadius(float radius) => CornerRadius = radius;

        public void SetCornerRadii(float[] radii)
        {
        }

        public void SetStroke(int width, Color color)
        {
        }

        public void SetStroke(int width, int color)
        {
        }

        public void SetStroke(int width, Color color, float dashWidth, float dashGap)
        {
        }

        public void SetShape(ShapeType shape) => Shape = (int)shape;

        /// <summary>
        /// The size is dropped, so IntrinsicWidth and IntrinsicHeight stay -1; in Android, setSize
        /// makes them the given values.
        /// </summary>
        public void SetSize(int width, int height)
        {
        }

        public void SetGradientType(int gradient)
        {
        }
    }

    public enum ShapeType
    {
        Rectangle = 0,
        Oval = 1,
        Line = 2,
        Ring = 3,
    }

    public interface IAnimatable : IJavaObject
    {
        bool IsRunning { get; }
        void Start();
        void Stop();
    }

    public class AnimationDrawable : Drawable, IAnimatable
    {
        private readonly List<(Drawable Frame, int Duration)> _frames = new List<(Drawable, int)>();

        public bool IsRunning { get; private set; }

        public bool OneShot { get; set; }

        public int NumberOfFrames => _frames.Count;

        public void AddFrame(Drawable frame, int duration) => _frames.Add((frame, duration));

        public Drawable GetFrame(int index) => _frames[index].Frame;

        public int GetDuration(int i) => _frames[i].Duration;

        /// <summary>
        /// Only sets the flag: no frame is ever advanced and Current stays this drawable, while
        /// Android steps through the frames by their durations.
        /// </summary>
        public void Start() => IsRunning = true;

        public void Stop() => IsRunning = false;
    }

    public class StateListDrawable : Drawable
    {
        private readonly List<(int[] States, Drawable Drawable)> _states = new List<(int[], Drawable)>();

        public void AddState(int[] stateSet, Drawable drawable) => _states.Add((stateSet, drawable));
    }

    public class InsetDrawable : Drawable
    {
        public InsetDrawable(Drawable drawable, int inset)
        {
            Drawable = drawable;
        }

        public InsetDrawable(Drawable drawable, int insetLeft, int insetTop, int insetRight, int insetBottom)
        {
            Drawable = drawable;
        }

        public Drawable Drawable { get; }
    }

    public class RippleDrawable : LayerDrawable
    {
        /// <summary>
        /// color and mask are dropped and only content becomes a layer, whereas Android also adds a
        /// non-null mask as a layer.
        /// </summary>
        public RippleDrawable(ColorStateList color, Drawable content, Drawable mask)
            : base(content == null ? new Drawable[0] : new[] { content })
        {
        }
    }

    public class TransitionDrawable : LayerDrawable
    {
        public TransitionDrawable(Drawable[] layers)
            : base(layers)
        {
        }

        public void StartTransition(int durationMillis)
        {
        }

        public void ReverseTransition(int duration)
        {
        }

        public void ResetTransition()
        {
        }
    }
}

namespace Android.Graphics.Drawables.Shapes
{
    public abstract class Shape : Java.Lang.Object
    {
        public float Width { get; private set; }

        public float Height { get; private set; }

        public void Resize(float width, float height)
        {
            Width = width;
            Height = height;
        }
    }

    public class RectShape : Shape
    {
    }

    public class OvalShape : RectShape
    {
    }

    public class RoundRectShape : RectShape
    {
        public RoundRectShape(float[] outerRadii, RectF inset, float[] innerRadii)
        {
        }
    }
}
