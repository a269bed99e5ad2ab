/*
 * Row holder for license entries that are not features: it looks up an icon and a text label, and
 * each update writes the entry's name into the label with search highlighting.
 */
using System;
using Android.Widget;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters;

namespace Fenrovo.Taltedex
{
    internal class ModuleRowItemHolder : TabularDataRowViewHolder
    {
        public ModuleRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public ModuleRowItemHolder(Android.Views.View itemView) : base(itemView) { }
        public override void InitializeViews()
        {
            // Update writes only the text; the icon keeps whatever its layout sets.
            IconWidget = ItemView.FindViewById<ImageView>(Resource.Id.imgIcon);
            TextWidget = ItemView.FindViewById<TextView>(Resource.Id.lblText);
        }

        public TextView TextWidget { get; private set; }

        public ImageView IconWidget { get; private set; }

        public override void Update(object item, bool isExpanded, string highlightedText)
        {
            base.Update(item, isExpanded, highlightedText);
            var itemInfo = item as AppLicenseInfo;
            TextWidget.SetHighlightedText(itemInfo?.Name, highlightedText);
        }
    }
}
