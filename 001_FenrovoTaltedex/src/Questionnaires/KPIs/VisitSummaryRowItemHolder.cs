/*
 * Binds a visit summary row to the two text fields of the simple row layout: the item name and its
 * price info.
 */
using System;

using Android.Views;

using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Questionnaires.KPIs;

namespace Fenrovo.Taltedex.Questionnaires.KPIs
{
	public class VisitSummaryRowItemHolder : DataListRowItemViewHolder<VisitSummaryRowItem>
	{
		/// <summary>
		/// This constructor lets the Xamarin runtime build a managed peer for an existing Java
		/// object.
		/// </summary>
		public VisitSummaryRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public VisitSummaryRowItemHolder(View itemView) : base(itemView)
		{
		}

		/// <summary>
		/// Only the name and the price info are shown; the expanded state and the highlighted text
		/// are not applied.
		/// </summary>
		protected override void OnUpdate(VisitSummaryRowItem item, bool isExpanded, string highlightedText)
		{
			Text1Widget.Text = item.Name;
			Text2Widget.Text = item.PriceInfo;

		}
	}
}
