/*
 * Holder for CustomerRowItem rows built on BaseCustomerRowItemHolder. Its only change is the
 * divider, which is drawn while the row is collapsed and hidden once the row is expanded.
 */
using System;

using static Android.Views.ViewGroup;
using static Android.Widget.LinearLayout;
using Android.Graphics.Drawables;
using Android.Runtime;
using Fenrovo.Taltedex.Presenters.Customers;
using Android.Views;

namespace Fenrovo.Taltedex.Customers
{
    public class CustomerRowItemHolder:BaseCustomerRowItemHolder<CustomerRowItem>
    {
        public CustomerRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public CustomerRowItemHolder(View itemView)
            : base(itemView)
        {
        }

        #region TabularDataRowViewHolder implementation

        public override bool HasDivider => !IsExpanded;

        #endregion
    }
}
