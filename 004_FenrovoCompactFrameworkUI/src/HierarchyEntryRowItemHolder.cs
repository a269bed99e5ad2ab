/*
 * Binds a hierarchy entry row. Leaf rows clear the first info line and show selection from
 * IsActive. Other rows show their child count, named after the static ChildLevel when it is set.
 */
using System;

using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.UI.Properties;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.UI
{
    public class HierarchyEntryRowItemHolder : DataListRowItemViewHolder<HierarchyEntryRowItem>
    {
        #region Constructors

        public HierarchyEntryRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public HierarchyEntryRowItemHolder(View itemView) : base(itemView)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Static, so one value is shared by every holder. It must be set before rows are bound.
        /// </summary>
        public static HierarchyLevel ChildLevel { get; set; }

        #endregion

        protected override void OnUpdate(HierarchyEntryRowItem item, bool isExpanded, string highlightedText)
        {
            if (item.IsLeaf)
            {
                Info1Widget.Text = string.Empty;
                UpdateSelection(item, item.IsActive);
            }
            else
            {
                // Without a ChildLevel, the generic item and items texts are used, and the last
                // argument is true.
                Info2Widget.Text = FormattingHelper.FormatCount(item.Children, ChildLevel?.NameSg ?? Resources.CommonTexts_Item, ChildLevel?.Name ?? Resources.CommonTexts_ItemPlural, ChildLevel == null);
            }
            Text1Widget.SetHighlightedText(item.Name, highlightedText);
            Text2Widget.Text = item.ParentInfo;
        }
    }
}
