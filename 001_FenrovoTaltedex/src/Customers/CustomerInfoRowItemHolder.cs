using System;

using static Android.Views.ViewGroup;
using static Android.Widget.LinearLayout;
using Android.Graphics.Drawables;
using Android.Runtime;
using Fenrovo.Taltedex.Presenters.Customers;
using Android.Views;

namespace Fenrovo.Taltedex.Customers
{
    /// <summary>
    /// Concrete holder for CustomerInfoRowItem rows in the choose-customers list.
    /// Customer row whose selection state follows the customer's active flag.
    /// </summary>
    public class CustomerInfoRowItemHolder:BaseCustomerRowItemHolder<CustomerInfoRowItem>
    {
        public CustomerInfoRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer)
            :base(javaReference, transfer)
        {
        }
        public CustomerInfoRowItemHolder(View itemView)
            :base(itemView)
        {
        }
        protected override void OnUpdate(CustomerInfoRowItem item, bool isExpanded, string highlightedText)
        {
            // Selection is set before the base update so the base draws the row with it.
            UpdateSelection(item, item.BusinessObject.IsActive);
            base.OnUpdate(item, isExpanded, highlightedText);
        }
    }
}
