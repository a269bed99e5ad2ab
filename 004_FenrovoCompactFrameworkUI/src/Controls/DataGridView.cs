/*
 * A DataListView for grid screens whose only change is LayoutId, which returns the DataGridView
 * layout. The public constructors chain to the three-argument one with null attributes and style
 * 0.
 */
using System;

using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Fenrovo.CompactFramework.UI.Controls
{
    /// <summary>
    /// The list control of the grid screens (GridFragment): a DataListView with the grid layout.
    /// </summary>
    public class DataGridView : DataListView
    {
        /// <summary>
        /// This is the Java-peer constructor, and it is passed straight to the base.
        /// </summary>
        protected DataGridView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public DataGridView(Context context)
            : this(context, null)
        {
        }

        public DataGridView(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        public DataGridView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
        }

        protected override int LayoutId => Resource.Layout.DataGridView;
    }
}
