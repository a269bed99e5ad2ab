// Stand-in for the Android host: the signature pad control (Xamarin.Controls.SignaturePadView). There
// is no touch screen: strokes come from the host ("sign ID"), and GetImage paints them for real.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Xamarin.Controls
{
    public class SignaturePadView : RelativeLayout
    {
        private readonly List<List<PointF>> _strokes = new List<List<PointF>>();

        public SignaturePadView(Context context)
            : base(context)
        {
            Init(context);
        }

        public SignaturePadView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Init(context);
        }

        public SignaturePadView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Init(context);
        }

        protected SignaturePadView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        private void Init(Context context)
        {
            Caption = new TextView(context) { Text = "Sign here" };
            SignaturePrompt = new TextView(context) { Text = "X" };
            ClearLabel = new TextView(context) { Text = "Clear", Clickable = true };
            ClearLabel.Click += (s, e) => Clear();
            AddView(SignaturePrompt);
            AddView(Caption);
            AddView(ClearLabel);
        }

        public TextView Caption { get; private set; }

        public TextView SignaturePrompt { get; private set; }

        public TextView ClearLabel { get; private set; }

        public string ClearLabelText
        {
            get => ClearLabel.Text;
            set => ClearLabel.Text = value;
        }

        public Color StrokeColor { get; set; } = Color.Black;

        public float StrokeWidth { get; set; } = 2f;

        public bool IsBlank => _strokes.All(s => s.Count == 0);

        public PointF[] Points => _strokes.SelectMany(s => s.Concat(new[] { new PointF(-10000, -10000) })).ToArray();

        public event EventHandler StrokeCompleted;

        public event EventHandler Cleared;

        public void Clear()
        {
            _strokes.Clear();
            Cleared?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>A stroke the person running the host draws (one polyline, in the pad's pixels).</summary>
        public void AddStroke(IEnumerable<PointF> points)
        {
            _strokes.Add(points.ToList());
            StrokeCompleted?.Invoke(this, EventArgs.Empty);
        }

        public void LoadPoints(PointF[] points)
        {
            _strokes.Clear();
            var current = new List<PointF>();
            foreach (var p in points ?? new PointF[0])
            {
                if (p.X == -10000 && p.Y == -10000)
                {
                    _strokes.Add(current);
                    current = new List<PointF>();
                }
                else
                {
                    current.Add(p);
                }
            }
            if (current.Count > 0)
            {
                _strokes.Add(current);
            }
        }

        public Bitmap GetImage(bool shouldCrop = true, bool keepAspectRatio = true) => GetImage(StrokeColor, Color.Transparent, shouldCrop, keepAspectRatio);

        public Bitmap GetImage(Color strokeColor, Color fillColor, bool shouldCrop = true, bool keepAspectRatio = true)
        {
            var all = _strokes.SelectMany(s => s).ToList();
            // as the pad does, a blank pad gives no image
            if (all.Count == 0)
            {
                return null;
            }
            int width = Math.Max(1, Width), height = Math.Max(1, Height);
            float dx = 0, dy = 0;
            if (shouldCrop && all.Count > 0)
            {
                var minX = all.Min(p => p.X);
                var minY = all.Min(p => p.Y);
                width = Math.Max(1, (int)Math.Ceiling(all.Max(p => p.X) - minX) + (int)StrokeWidth * 2);
                height = Math.Max(1, (int)Math.Ceiling(all.Max(p => p.Y) - minY) + (int)StrokeWidth * 2);
                dx = -minX + StrokeWidth;
                dy = -minY + StrokeWidth;
            }
            var bitmap = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
            using (var canvas = new Canvas(bitmap))
            {
                canvas.DrawColor(fillColor);
                var paint = new Paint { Color = strokeColor, StrokeWidth = StrokeWidth, AntiAlias = true };
                paint.SetStyle(Paint.Style.Stroke);
                foreach (var stroke in _strokes)
                {
                    for (int i = 1; i < stroke.Count; i++)
                    {
                        canvas.DrawLine(stroke[i - 1].X + dx, stroke[i - 1].Y + dy, stroke[i].X + dx, stroke[i].Y + dy, paint);
                    }
                }
            }
            return bitmap;
        }
    }
}
