/*
 * Shows agenda entries in a document-detail row layout. InitializeViews hides the More button, the
 * small info widget and the info panel, and keeps the large info widget for the entry's content.
 * OnUpdate fills the date, employee name and highlighted content. No display properties are
 * supplied.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Activities;

namespace Fenrovo.Taltedex.Activities
{
	class AgendaRowItemHolder : DocumentDetailRowItemHolder<AgendaRowItem, AgendaPresenter>
	{
		#region Constructors

		public AgendaRowItemHolder(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{ }

		public AgendaRowItemHolder(View itemView, AgendaPresenter presenter)
			: base(itemView, presenter)
		{ }
	
		#endregion

		#region Protected Methods

		public override void InitializeViews()
		{
			base.InitializeViews();
			ButtonMoreWidget.SetVisible(false);
			Text2Widget.SetVisible(true);
			InfoSmallWidget.SetVisible(false);
			InfoPanel.SetVisible(false);

			// Layout-parameter margins are in pixels, so this margin of 20 is not scaled for
			// screen density.
			InfoLargeWidget.SetVisible(true);
			((RelativeLayout.LayoutParams)(ViewGroup.MarginLayoutParams)InfoLargeWidget.LayoutParameters).LeftMargin = 20;
		}

		protected override void OnUpdate(AgendaRowItem item, bool isExpanded, string highlightedText)
		{
			SetIcon("ButtonInfo");
			Text1Widget.SetText(item.Date, true);
			Text2Widget.SetText(item.EmployeeName, false);
			InfoLargeWidget.SetHighlightedText(item.Content, highlightedText);
		}

		/// <summary>
		/// Only toggles the large info widget and does no asynchronous work. Awaiting the completed
		/// task just satisfies the async signature.
		/// </summary>
		protected override async Task OnShowMoreInfoAsync(AgendaRowItem item)
		{
			InfoLargeWidget.ToggleVisibility(true, false, false);
			await Task.CompletedTask;
		}

		/// <summary>
		/// Returns null rather than an empty list. GetDisplayPropertyInfo likewise returns no name
		/// or value, with the default text colour, for any data member.
		/// </summary>
		protected override IList<string> ProvideDisplayProperties()
		{
			return null;
		}

		protected override (string, string, Color) GetDisplayPropertyInfo(AgendaRowItem item, string dataMember)
		{
			return (null, null, UIHelper.TextColor);
		}

		#endregion

	}
}
