/*
 * Shows a picture-tag row: the tag name with search highlighting, and a selection state taken from
 * the tag's IsActive flag.
 */
using System;

using Android.Graphics;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Presenters.Pictures;
using Fenrovo.Taltedex.Business.Model.Pictures;

namespace Fenrovo.Taltedex.Pictures
{
    class PictureTagRowItemHolder : DataListRowItemViewHolder<PictureTagRowItem>
    {
        public PictureTagRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
        public PictureTagRowItemHolder(View itemView)
            : base(itemView)
        {
        }

        public override void InitializeViews()
        {
            base.InitializeViews();
            // The layout may have no checkbox, hence the null check. The checkbox is moved to the
            // parent's left edge only when not rendered on a phone.
            if (CheckBoxWidget != null && !IsRenderedOnPhone)
            {
                MoveCheckBoxToParentLeft();
            }
        }

        protected override void OnUpdate(PictureTagRowItem item, bool isExpanded, string highlightedText)
        {
            Text1Widget.SetHighlightedText(item.Name, highlightedText);

            // Runs after the text is set, with selection following the business object's IsActive
            // flag.
            base.UpdateSelection(item, item.BusinessObject.IsActive);
        }
    }
}
