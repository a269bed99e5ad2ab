/*
 * Provides a bottom sheet behavior whose touch handling can be switched off. While Locked is true,
 * each touch and nested-scroll callback skips the base BottomSheetBehavior, and callbacks that
 * return a value report false, meaning nothing was handled. While Locked is false, every override
 * calls the base behavior unchanged. Locked can be flipped at any time and is checked again on
 * each callback.
 */
using System;
using Android.Content;
using Android.Support.Design.Widget;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Java.Lang;
using Object = Java.Lang.Object;
using View = Android.Views.View;

namespace Fenrovo.CompactFramework.UI.Controls
{
    /// <summary>
    /// Lockable bottom sheet behavior.
    /// </summary>
    /// <seealso cref="Android.Support.Design.Widget.BottomSheetBehavior" />
    public class LockableBottomSheetBehavior : BottomSheetBehavior
    {
        protected LockableBottomSheetBehavior(IntPtr javaReference, JniHandleOwnership transfer) 
            : base(javaReference, transfer)
        {
        }

        public LockableBottomSheetBehavior()
        {
        }

        public LockableBottomSheetBehavior(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        /// <summary>
        /// Gets or sets a value whether the locked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if locked; otherwise, <c>false</c>.
        /// </value>
        public bool Locked { get; set; }

        /// <summary>
        /// Returning false while locked means the sheet does not take over the touch stream, which
        /// leaves it to the views inside the sheet.
        /// </summary>
        public override bool OnInterceptTouchEvent(CoordinatorLayout parent, Object child, MotionEvent ev)
        {
            bool result = false;
            if (!Locked)
                result = base.OnInterceptTouchEvent(parent, child, ev);

            return result;
        }

        /// <summary>
        /// While locked, the sheet does not react to drags on itself, so it cannot be pulled up or
        /// down by touch.
        /// </summary>
        public override bool OnTouchEvent(CoordinatorLayout parent, Object child, MotionEvent ev)
        {
            bool result = false;
            if (!Locked)
                result = base.OnTouchEvent(parent, child, ev);

            return result;

        }

        /// <summary>
        /// Declining the nested scroll at its start keeps the sheet out of that gesture. The
        /// pre-scroll and stop callbacks still check Locked, which covers a lock that is set in the
        /// middle of a gesture.
        /// </summary>
        public override bool OnStartNestedScroll(CoordinatorLayout coordinatorLayout, Object child, View directTargetChild,
            View target, int axes, int type)
        {
            bool result = false;
            if (!Locked)
                result = base.OnStartNestedScroll(coordinatorLayout, child, directTargetChild, target, axes, type);

            return result;
        }

        /// <summary>
        /// While locked, consumed is left untouched, so the scrolling child keeps the whole scroll
        /// distance and the sheet does not move.
        /// </summary>
        public override void OnNestedPreScroll(CoordinatorLayout coordinatorLayout, Object child, View target, int dx, int dy,
            int[] consumed, int type)
        {
            if (!Locked)
                base.OnNestedPreScroll(coordinatorLayout, child, target, dx, dy, consumed, type);
        }

        public override void OnStopNestedScroll(CoordinatorLayout coordinatorLayout, Object child, View target, int type)
        {
            if (!Locked)
                base.OnStopNestedScroll(coordinatorLayout, child, target, type);
        }

        /// <summary>
        /// Returning false while locked leaves the fling to the scrolling child instead of letting
        /// the sheet settle from it.
        /// </summary>
        public override bool OnNestedPreFling(CoordinatorLayout coordinatorLayout, Object child, View target, float velocityX, float velocityY)
        {
            bool result = false;
            if (!Locked)
                result = base.OnNestedPreFling(coordinatorLayout, child, target, velocityX, velocityY);

            return result;
        }
    }
}
