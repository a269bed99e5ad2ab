/*
 * Renders one derogation row in the derogations list. The customer name goes in the first text
 * line and the request time or date in the second. The icon is chosen from the derogation status.
 * No property rows are supplied, and the info panel is hidden.
 */
using System.Collections.Generic;
using Android.Graphics;
using Android.Runtime;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Orders;

namespace Fenrovo.Taltedex.Orders
{
	internal class DerogationRowItemHolder : DocumentRowItemHolder<DerogationRowItem, DerogationsPresenter>
	{
		#region Constructors

		public DerogationRowItemHolder(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public DerogationRowItemHolder(global::Android.Views.View itemView, DerogationsPresenter presenter) : base(itemView, presenter)
		{
		}

		#endregion

		#region Methods

		public override void InitializeViews()
		{
			base.InitializeViews();
			// The info panel is never filled by this holder, so it is hidden once when the views
			// are set up.
			InfoPanel.SetVisible(false, true);
		}

		/// <summary>
		/// With no display properties, GetDisplayPropertyInfo below is only a fallback that yields
		/// empty caption and text in the default text color.
		/// </summary>
		protected override IList<string> ProvideDisplayProperties()
			=> null;

		protected override (string, string, Color) GetDisplayPropertyInfo(DerogationRowItem item, string dataMember)
			=> (null, null, UIHelper.TextColor);

		protected override void OnUpdate(DerogationRowItem item, bool isExpanded, string highlightedText)
		{
			Text1Widget.Text = item.Customer;
			// The Today category shows only the request time, since the date is implied; every
			// other category shows the full date and time.
			Text2Widget.Text = Presenter.View.SelectedCategory == DocumentsCategory.Today ? item.FormattedRequestTime : item.FormattedRequestDateTime;
			// Statuses other than the three listed fall through without any SetIcon call.
			switch (item.BusinessObject.DerogationStatus)
			{
				case DerogationStatus.Pending:
					SetIcon(Resource.Drawable.DerogationUnassignedIcon, 1f, false);
					break;
				case DerogationStatus.Accepted:
					SetIcon(Resource.Drawable.DerogationApprovedIcon, 1f, false);
					break;
				case DerogationStatus.Rejected:
					SetIcon(Resource.Drawable.DerogationRejectedIcon, 1f, false);
					break;
			}
		}

		#endregion
	}
}
