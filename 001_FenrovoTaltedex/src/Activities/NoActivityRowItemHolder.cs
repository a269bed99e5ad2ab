/*
 * Fills the placeholder row used for activity items. It writes the item's Info text only when
 * Source is None. Items from any other source leave the widgets as they were.
 */
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Activities;

namespace Fenrovo.Taltedex.Activities
{
	public class NoActivityRowItemHolder : DataListRowItemViewHolder<ActivityInfoRowItem>
	{
		#region Constructors

		public NoActivityRowItemHolder(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{ }

		public NoActivityRowItemHolder(Android.Views.View itemView)
			: base(itemView)
		{ }

		#endregion

		#region Protected Methods

		protected override void OnUpdate(ActivityInfoRowItem item, bool isExpanded, string highlightedText)
		{
			if (item.Source == ActivityInfoSource.None)
			{
				Text1Widget.Text = item.Info;
			}
		}

		#endregion
	}
}
