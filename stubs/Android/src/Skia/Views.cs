// Stand-in for the Android host: SkiaSharp.Views.Android — canvas views paint into an off-screen surface when asked (nothing is shown).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using SkiaSharp;

namespace SkiaSharp.Views.Android
{
    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }

        public SKImageInfo Info { get; }
    }

    /// <summary>A view drawn with SkiaSharp; Invalidate paints once into an off-screen surface of the view's size.</summary>
    public class SKCanvasView : global::Android.Views.View
    {
        public SKCanvasView(Context context)
            : base(context)
        {
        }

        public SKCanvasView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected SKCanvasView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// This stub stores IgnorePixelScaling but nothing reads it, so CanvasSize and the painted
        /// surface stay in raw pixels; in SkiaSharp the flag makes the canvas use
        /// density-independent units.
        /// </summary>
        public bool IgnorePixelScaling { get; set; }

        public SKSize CanvasSize => new SKSize(Width, Height);

        /// <summary>
        /// In this stub PaintSurface is raised only from Snapshot and never from the Android draw
        /// pass, where SkiaSharp raises it.
        /// </summary>
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        protected virtual void OnPaintSurface(SKPaintSurfaceEventArgs e) => PaintSurface?.Invoke(this, e);

        /// <summary>Paints once (the host can ask for it); returns the picture.</summary>
        public SKImage Snapshot()
        {
            var info = new SKImageInfo(Math.Max(1, Width), Math.Max(1, Height));
            using (var surface = SKSurface.Create(info))
            {
                OnPaintSurface(new SKPaintSurfaceEventArgs(surface, info));
                return surface.Snapshot();
            }
        }
    }

    public static class AndroidExtensions
    {
        public static SKColor ToSKColor(this global::Android.Graphics.Color color) => new SKColor(color.R, color.G, color.B, color.A);

        public static global::Android.Graphics.Color ToColor(this SKColor color) => new global::Android.Graphics.Color(color.Red, color.Green, color.Blue, color.Alpha);

        public static SKBitmap ToSKBitmap(this global::Android.Graphics.Bitmap bitmap)
        {
            using (var ms = new System.IO.MemoryStream())
            {
                bitmap.Compress(global::Android.Graphics.Bitmap.CompressFormat.Png, 100, ms);
                return SKBitmap.Decode(ms.ToArray());
            }
        }

        public static global::Android.Graphics.Bitmap ToBitmap(this SKBitmap skiaBitmap)
        {
            using (var data = SKImage.FromBitmap(skiaBitmap).Encode(SKEncodedImageFormat.Png, 100))
            {
                var bytes = data.ToArray();
                return global::Android.Graphics.BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
            }
        }

        public static SKBitmap ToSKBitmap(this global::Android.Graphics.Drawables.BitmapDrawable drawable) => drawable.Bitmap?.ToSKBitmap();
    }
}
