/*
 * Shows an image that the user can drag and fling, with an OverScroller driving the motion. Every
 * touch goes to a gesture detector, whose listener shares the scroller with this view. On each
 * ComputeScroll pass, an active scroller's position is copied into the listener and applied with
 * ScrollTo. Once the scroller is idle, it springs back from the listener's stored position into a
 * range derived from the drawable and screen sizes.
 */
namespace Fenrovo.CompactFramework.UI.Controls
{
    using Android.Content;
    using Android.Runtime;
    using Android.Support.V7.Widget;
    using Android.Util;
    using Android.Views;
    using Android.Widget;
    using System;
    using Utils;
    using Android.Support.V4.View;

    public class ScrollableImageView : AppCompatImageView
    {
        private readonly int _screenWidth;
        private readonly int _screenHeight;
        private GestureDetectorCompat _gestureDetector;
        private ImageGestureListener _gestureListener;
        private OverScroller _overScroller;

        protected ScrollableImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public ScrollableImageView(Context context) : this(context, null) { }
        public ScrollableImageView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        /// <summary>
        /// Screen size is read once here, so the scroll limits do not follow later display changes.
        /// </summary>
        public ScrollableImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            DisplayMetrics displayMetrics = context.Resources.DisplayMetrics;
            _screenWidth = displayMetrics.WidthPixels;
            _screenHeight = displayMetrics.HeightPixels;
            _overScroller = new OverScroller(context);
            _gestureListener = new ImageGestureListener(this, _overScroller);
            _gestureDetector = new GestureDetectorCompat(context, _gestureListener);
        }

        /// <summary>
        /// The listener holds this scroller, so all three are released together before the base
        /// dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeHelper.DisposeAndNullify(ref _gestureListener);
                DisposeHelper.DisposeAndNullify(ref _gestureDetector);
                DisposeHelper.DisposeAndNullify(ref _overScroller);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Always returns true, so this view consumes the whole touch stream whether or not a
        /// gesture was recognised.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            _gestureDetector.OnTouchEvent(e);
            return true;
        }

        public override void ComputeScroll()
        {
            base.ComputeScroll();

            // «Make sure Drawable has been added.»
            if (Drawable != null)
            {
                if (_overScroller.ComputeScrollOffset())
                {
                    int x = _overScroller.CurrX;
                    int y = _overScroller.CurrY;
                    // Keeps the listener's position in step with the animated scroll, because the
                    // spring-back below starts from that position.
                    _gestureListener.SetNewPosition(x, y);
                    ScrollTo(x, y);
                }
                else
                {
                    // With a 1500 by 2000 drawable on a 1080 by 1920 screen, the position is
                    // pulled back into 0 to 420 horizontally and 0 to 80 vertically.
                    _overScroller.SpringBack(_gestureListener.PositionX, _gestureListener.PositionY, 0, GetMaxHorizontal(), 0, GetMaxVertical());
                }
            }
        }
        /// <summary>
        /// Both limits read Drawable, so they require it to be non-null. The absolute value keeps a
        /// limit non-negative, so an 800-wide drawable on a 1080-wide screen also gives 280.
        /// </summary>
        internal int GetMaxHorizontal() { return Math.Abs(Drawable.Bounds.Width() - _screenWidth); }
        internal int GetMaxVertical() { return Math.Abs(Drawable.Bounds.Height() - _screenHeight); }
    }
}
