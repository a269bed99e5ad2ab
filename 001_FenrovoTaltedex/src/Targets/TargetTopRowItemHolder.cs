/*
 * Binds a ranking row as "rank. employee" in its first text widget, using the primary color for
 * the current employee's row and the regular text color for the others.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Presenters.Targets;

namespace Fenrovo.Taltedex.Targets
{
    internal class TargetTopRowItemHolder : DataListRowItemViewHolder<TargetRankInfoRowItem>
    {
        public TargetTopRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            // Empty. Just to keep Android designer happy
        }
        //
        public TargetTopRowItemHolder(Android.Views.View itemView) : base(itemView)
        {
        }
        //
        public override void InitializeViews()
        {
            base.InitializeViews();
            var minimumHeight = ItemView.MinimumHeight;
        }

        protected override void OnUpdate(TargetRankInfoRowItem item, bool isExpanded, string highlightedText)
        {
            // For example, rank 3 for an employee named Ana shows as "3. Ana".
            Text1Widget.Text = $"{item.BusinessObject.RankNo}. {item.BusinessObject.Employee}";
            // Both branches set a color, so a recycled row never keeps the highlight from a
            // previous item.
            Text1Widget.SetTextColor(item.IsCurrentEmployee ? UIHelper.PrimaryColor : UIHelper.TextColor );
        }

    }
}
