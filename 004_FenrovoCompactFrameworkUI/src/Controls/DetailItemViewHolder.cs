/*
 * Wraps a detail item view for a RecyclerView. The IDividerView members are passed through to the
 * wrapped view when it implements that interface; otherwise they report no divider, zero margins
 * and UXColor.Empty. IsBinded records whether the adapter has already bound this holder.
 */
using System;
using Android.Runtime;
using Android.Views;
using Android.Support.V7.Widget;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public class DetailItemViewHolder : RecyclerView.ViewHolder, IDividerView
    {
        /// <summary>
        /// Used by the Xamarin runtime when it re-creates the managed wrapper from an existing JNI
        /// handle.
        /// </summary>
        protected DetailItemViewHolder(IntPtr javaReference, JniHandleOwnership transfer) 
            : base(javaReference, transfer)
        {
        }

        public DetailItemViewHolder(View itemView)
            : base(itemView)
        {
        }
        public bool IsBinded { get; internal set; }

        bool IDividerView.HasDivider => ItemView is IDividerView dividerView && dividerView.HasDivider;

        int IDividerView.DividerMarginLeft => ItemView is IDividerView dividerView ? dividerView.DividerMarginLeft : 0;

        int IDividerView.DividerMarginRight => ItemView is IDividerView dividerView ? dividerView.DividerMarginRight : 0;
        UXColor IDividerView.DividerColor => ItemView is IDividerView dividerView ? dividerView.DividerColor : UXColor.Empty;
    }
}
