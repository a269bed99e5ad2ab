/*
 * Shows an activity entry as a list row. InitializeViews sets up the widgets once, with one layout
 * for tablets and another for phones. OnUpdate then fills each bound item's texts, icon, period,
 * duration and the visibility of its delete action. The icon and the delete action both depend on
 * the item's Source.
 */
using Android.Views;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Activities;
using static Android.Widget.LinearLayout;

namespace Fenrovo.Taltedex.Activities
{
	public class ActivityInfoRowItemHolder : DataListRowItemViewHolder<ActivityInfoRowItem>
	{
		#region Constructors

		public ActivityInfoRowItemHolder(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{ }

		public ActivityInfoRowItemHolder(View itemView)
			: base(itemView)
		{ }

		#endregion

		#region Protected Methods

		public override void InitializeViews()
		{
			base.InitializeViews();

			Info1Widget.SetVisible(true);
			Info1Widget.SetTextSize(Android.Util.ComplexUnitType.Sp, 18);
			Info1Widget.SetTextColor(UIHelper.PrimaryColor);

			Info2Widget.SetVisible(true);

			Info3Widget.SetVisible(false);

			// On tablets the info panel moves to the right of the text panel and stacks
			// vertically. On phones Info2 gets wrap-content width and zero weight, so it takes no
			// share of the row's spare width.
			if (!IsRenderedOnPhone)
			{
				MoveInfoPanelToRightOfTextPanel();
				InfoPanel.Orientation = Android.Widget.Orientation.Vertical;
			}
			else
			{
				var layoutParams = (Android.Widget.LinearLayout.LayoutParams)Info2Widget.LayoutParameters;
				layoutParams.Width = LayoutParams.WrapContent;
				layoutParams.Weight = 0;
				Info2Widget.LayoutParameters = layoutParams;
			}
		}

		protected override void OnUpdate(ActivityInfoRowItem item, bool isExpanded, string highlightedText)
		{
			Text1Widget.SetHighlightedText(item.Info, highlightedText);

			Text2Widget.SetHighlightedText(item.Description,
				LocalSettings.Instance.SearchCustomersByAddress ? highlightedText : null);

			SetIcon(item.Source == ActivityInfoSource.Visit ? "OtherActivityVisit" : "OtherActivity");

			Info1Widget.Text = item.Period;

			var duration = item.Duration;

			// A null or empty duration clears Info2, so no text from an earlier bind remains.
			// Otherwise the duration is shown after the timer icon as spannable text.
			if (!string.IsNullOrEmpty(duration))
				Info2Widget.SetText(Fenrovo.CompactFramework.UI.UIHelper.BuildIconizedText(Android.App.Application.Context,
						"OtherActivityTimer",
						duration),
					Android.Widget.TextView.BufferType.Spannable);
			else
				Info2Widget.Text = string.Empty;

			// Only items whose Source is Other offer deletion. This is set on every update, so
			// Visit rows always hide the action.
			GetRowAction(ActionDelete).Visible = (item.Source == ActivityInfoSource.Other);
		}

		#endregion

		#region Internal Fields

		/// <summary>
		/// Key used with GetRowAction to look up the row's delete action.
		/// </summary>
		internal const string ActionDelete = "Delete";

		#endregion
	}
}
