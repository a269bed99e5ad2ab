/*
 * Shows one reason as a selectable row with its name. The row is selected exactly when the
 * underlying business object is active. On tablets the check box is moved to the parent's left
 * edge.
 */
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Activities;
using Android.Views;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Activities
{
	class ReasonInfoRowItemHolder : DataListRowItemViewHolder<ReasonInfoRowItem>
	{
		#region Constructors

		public ReasonInfoRowItemHolder(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
		: base(javaReference, transfer)
		{ }

		public ReasonInfoRowItemHolder(View itemView)
			: base(itemView)
		{ }

		#endregion

		#region Protected Methods

		public override void InitializeViews()
		{
			base.InitializeViews();

			if(!IsRenderedOnPhone)
			{
				MoveCheckBoxToParentLeft();
			}
		}

		protected override void OnUpdate(ReasonInfoRowItem item, bool isExpanded, string highlightedText)
		{
			Text1Widget.SetText(item.Name, false);
			// Selection state is taken from IsActive on every bind, not from any earlier tap on
			// this row.
			UpdateSelection(item, item.BusinessObject.IsActive);

		}

		#endregion
	}
}
