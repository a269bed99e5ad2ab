using System;

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Fenrovo.CompactFramework.UI.Layouts
{
    /// <summary>
    /// Row container with two layers: the secondary view (the row's actions, declared in the
    /// layout) lies behind the main view (the row itself, set with SetMainLayoutId). Opening it
    /// shows the secondary view; the listener hears of every open and close.
    /// </summary>
    public class SwipeRevealLayout : FrameLayout
    {
        private View _mainView;

        protected SwipeRevealLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public SwipeRevealLayout(Context context)
            : this(context, null)
        {
        }

        public SwipeRevealLayout(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        public SwipeRevealLayout(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
        }

        /// <summary>
        /// The row shown on top.
        /// </summary>
        public View MainView => _mainView;

        /// <summary>
        /// The first child of the layout, under the main view.
        /// </summary>
        public View SecondaryView => ChildCount > 0 && GetChildAt(0) != _mainView ? GetChildAt(0) : null;

        public ISwipeListener SwipeListener { get; set; }

        public bool IsOpened { get; private set; }

        /// <summary>
        /// Inflates the row layout as the main view, in place of the previous one.
        /// </summary>
        public void SetMainLayoutId(int layoutId)
        {
            if (_mainView != null)
                RemoveView(_mainView);
            _mainView = LayoutInflater.From(Context).Inflate(layoutId, this, false);
            AddView(_mainView);
        }

        public void Open()
        {
            if (!IsOpened)
            {
                IsOpened = true;
                SwipeListener?.OnSlide(this, 1f);
                SwipeListener?.OnOpened(this);
            }
        }

        public void Close()
        {
            if (IsOpened)
            {
                IsOpened = false;
                SwipeListener?.OnSlide(this, 0f);
                SwipeListener?.OnClosed(this);
            }
        }
    }
}
