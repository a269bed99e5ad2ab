/*
 * Shows one share-of-shelf row in the standard data list layout, with the value item name, the
 * report item name and the formatted value.
 */
using System;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Questionnaires.IR;

namespace Fenrovo.Taltedex.Questionnaires.IR
{
    public class ShareOfShelfInfoRowItemHolder : DataListRowItemViewHolder<ShareOfShelfInfoRowItem>
    {
        public ShareOfShelfInfoRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        { }
        
        public ShareOfShelfInfoRowItemHolder(View view)
            : base(view)
        { }
        
        public override void InitializeViews()
        {
            // The base runs first so that the panels it sets up exist before the info panel is
            // moved.
            base.InitializeViews();
            
            this.MoveInfoPanelToRightOfTextPanel();
        }
        
        protected override void OnUpdate(ShareOfShelfInfoRowItem item, bool isExpanded, string highlightedText)
        {
            // Only the value item name is highlighted with the search text; the other two fields
            // are plain.
            this.Text1Widget.SetText(UIHelper.BuildHighlightedText(item.ValueItemName, highlightedText), true);
		    this.Text2Widget.Text = item.ReportItemName;
		    this.Info1Widget.Text = item.ValueFormatted;
        }
    }
}
