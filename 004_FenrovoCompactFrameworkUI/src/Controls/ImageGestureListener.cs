/*
 * Translates touch gestures into OverScroller motion for a ScrollableImageView, starting from a
 * scroll position that the view hands in through SetNewPosition. A down press stops any running
 * motion. A fling starts a scroller fling bounded by zero and the view's maximum offsets, and a
 * drag starts a scroll clamped to the same bounds. Each handler that moves the scroller also asks
 * for a redraw on the next animation frame. Every handler returns true, so the detector keeps
 * delivering the rest of the gesture.
 */
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;

namespace Fenrovo.CompactFramework.UI.Controls
{
    internal class ImageGestureListener : GestureDetector.SimpleOnGestureListener
    {
        private readonly ScrollableImageView _imageView;
        private readonly OverScroller _overScroller;

        /// <summary>
        /// Last position passed to SetNewPosition; the handlers only read it, as the start point
        /// for new scroller motion.
        /// </summary>
        private int _positionX;
        private int _positionY;

        public ImageGestureListener(ScrollableImageView imageView, OverScroller overScroller)
        {
            _imageView = imageView;
            _overScroller = overScroller;
        }

        internal void SetNewPosition(int x, int y)
        {
            _positionX = x;
            _positionY = y;
        }

        internal int PositionX => _positionX;
        internal int PositionY => _positionY;

        public override bool OnDown(MotionEvent e)
        {
            // Stops a fling in progress at once, so touching the image halts it where it is.
            _overScroller.ForceFinished(true);
            ViewCompat.PostInvalidateOnAnimation(_imageView);
            return true;
        }

        public override bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            _overScroller.ForceFinished(true);

            if (_imageView.Drawable != null)
            {
                // Velocities are negated because the content offset moves opposite to the finger;
                // the min and max arguments keep the fling inside 0..GetMaxHorizontal and
                // 0..GetMaxVertical.
                _overScroller.Fling(_positionX, _positionY,
                                    (int)-velocityX, (int)-velocityY,
                                    0, _imageView.GetMaxHorizontal(),
                                    0, _imageView.GetMaxVertical());
                ViewCompat.PostInvalidateOnAnimation(_imageView);
            }

            return true;
        }

        public override bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
        {
            _overScroller.ForceFinished(true);

            if (_imageView.Drawable != null)
            {
                // Truncating casts drop fractions, so a move of less than one pixel in a single
                // event yields no movement.
                int dx = (int)distanceX;
                int dy = (int)distanceY;

                int newPositionX = _positionX + dx;
                int newPositionY = _positionY + dy;

                int maxPositionX = _imageView.GetMaxHorizontal();
                int maxPositionY = _imageView.GetMaxVertical();

                // Shrinks the step so it lands exactly on a bound. For example, position 10 with
                // distance -25 gives -15, and dx becomes -25 - (-15) = -10, ending at 0. With max
                // 200, position 190 and dx 30, the new position is 220, and dx becomes 30 - 20 =
                // 10, ending at 200.
                if (newPositionX < 0)
                {
                    dx -= newPositionX;
                }
                else if (newPositionX > maxPositionX)
                {
                    dx -= newPositionX - maxPositionX;
                }

                if (newPositionY < 0)
                {
                    dy -= newPositionY;
                }
                else if (newPositionY > maxPositionY)
                {
                    dy -= newPositionY - maxPositionY;
                }

                // Duration 0, so the scroller targets the clamped offset with no animated travel.
                _overScroller.StartScroll(_positionX, _positionY, dx, dy, 0);
                ViewCompat.PostInvalidateOnAnimation(_imageView);
            }

            return true;
        }
    }
}
