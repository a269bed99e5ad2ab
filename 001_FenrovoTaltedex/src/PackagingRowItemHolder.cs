/*
 * Renders a packaging row. Setup shows only the first info line and, off phones, moves the info
 * panel right of the text. Each update fills the icon, product name, product code and formatted
 * quantity from the row item.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Localization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Presenters;
using Fenrovo.Taltedex.Presenters.Products;

namespace Fenrovo.Taltedex
{
    internal class PackagingRowItemHolder : DataListRowItemViewHolder<PackagingControlRowItem>
    {
        #region Constructor

        #region PackagingRowItemHolder
        public PackagingRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public PackagingRowItemHolder(View itemView) : base(itemView) { }
        #endregion

        #region InitializeViews
        /// <summary>
        /// Visibility is fixed once per holder, not per item, so Info2 and Info3 stay hidden for
        /// every row.
        /// </summary>
        public override void InitializeViews()
        {
            base.InitializeViews();
            InfoPanel.SetVisible(true);
            Info1Widget.SetVisible(true);
            Info2Widget.SetVisible(false);
            Info3Widget.SetVisible(false);
            if (!IsRenderedOnPhone) //if rendered on a tablet, show info panel to the right of the text panel
                MoveInfoPanelToRightOfTextPanel();
        }
        #endregion

        #endregion

        /// <summary>
        /// Runs on every bind; the icon is looked up by resource name each time, and the code and
        /// quantity lines use BuildLabelText with a single space between label and value.
        /// </summary>
        protected override void OnUpdate(PackagingControlRowItem item, bool isExpanded, string highlightedText)
        {
            IconWidget.SetImageResource(ResourceHelper.GetDrawableID("SurveyPackagingPlaceHolder", Android.App.Application.Context, true));
            Text1Widget.Text = item.ProductName;
            Text2Widget.SetText(UIHelper.BuildLabelText(Fenrovo.Taltedex.Properties.Resources.CommonTexts_Code, item.ProductCode, " "));
            Info1Widget.SetText(UIHelper.BuildLabelText(Fenrovo.Taltedex.Properties.Resources.CommonTexts_Quantity, item.FormattedQuantity, " "));
        }
    }
}
