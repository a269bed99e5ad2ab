/*
 * Holder for a detail row under an expanded item. Update records the expanded row's data item and
 * the expansion key, which subclasses read through CurrentKey to choose what to show.
 */
using Android.Runtime;
using Android.Views;
using System;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public abstract class TabularExpandedDataRowViewHolder : TabularDataRowViewHolder, ITabularExpandedDataRow
    {
        protected TabularExpandedDataRowViewHolder(IntPtr javaReference, JniHandleOwnership transfer) 
            : base(javaReference, transfer)
        { }

        protected TabularExpandedDataRowViewHolder(View itemView)
            : base(itemView)
        { }

        public string CurrentKey { get; private set; }

        public virtual void Update(Object item, string key)
        {
            BindedItem = item;
            CurrentKey = key;
        }
    }
}
