/*
 * Shows one detail row of a stock document in preview for PreviewStockDocumentPresenter. The row
 * shows the product with its code, stock and damaged quantities, and an arrow button for batches.
 * The layout is the same phone-style arrangement on every screen size. OnUpdate also hides the
 * damaged info entirely when the presenter says damaged values should not be displayed.
 * OnShowMoreInfoAsync passes the detail's business object to the presenter to list its batches.
 */
using Android.Graphics;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Stocks;

namespace Fenrovo.Taltedex.Stocks
{
	internal class StockDocumentDetailRowItemHolder : DocumentDetailRowItemHolder<StockDocumentDetailRowItem, PreviewStockDocumentPresenter>
	{
		public StockDocumentDetailRowItemHolder(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public StockDocumentDetailRowItemHolder(Android.Views.View itemView, PreviewStockDocumentPresenter presenter) : base(itemView, presenter)
		{
		}

		#region Public methods

		public override void InitializeViews()
		{
			base.InitializeViews();

			Text2Widget.SetVisible();
			IconWidget.SetVisible();
			InfoSmallWidget.SetVisible(false);
			ButtonMoreWidget.SetImageResource(Resource.Drawable.browser_right_small);

			// Unlike the stocks list row, this alignment is applied on every screen size.
			AlignInfoPanelToLeftOfTextPanel();
			AlignButtonMoreToBottomOfInfoPanel();
		}

		#endregion

		#region Protected methods

		protected override void OnUpdate(StockDocumentDetailRowItem item, bool isExpanded, string highlightedText)
		{
			SetIcon(item.ImagePath, Resource.Drawable.stock_small, 1f, false);
			Text1Widget.SetHighlightedText(item.Product, highlightedText);

			if (!string.IsNullOrEmpty(item.Code))
			{
				Text2Widget.SetText(
					UIHelper.BuildLabelText(Properties.Resources.CommonTexts_Code, item.Code, " ", highlightedText),
					true);
			}

			// The text comes from the row's FormattedQuantity, while the color test reads Quantity
			// on the business object, so a positive quantity shows in the primary color.
			SetInfo(Info1Widget, Properties.Resources.CommonTexts_Stock, item.FormattedQuantity,
				item.BusinessObject.Quantity > 0 ? UIHelper.PrimaryColor : UIHelper.TextColor);
			SetInfo(Info2Widget, Properties.Resources.CommonTexts_Damaged, item.FormattedDamaged,
				item.Damaged > 0 ? UIHelper.WarningColor : UIHelper.TextColorDisabled);

			// The batch button depends on the presenter's check for this detail's business object.
			ButtonMoreWidget.SetVisible(Presenter.ShouldDisplayBatches(item.BusinessObject), false);
			// Visibility is set after SetInfo has filled the widget, so when the presenter turns
			// damaged display off, the filled text stays hidden for every row.
			Info2Widget.SetVisible(Presenter.ShouldDisplayDamaged);
		}

		protected override IList<string> ProvideDisplayProperties()
		{
			return null;
		}

		protected override (string, string, Color) GetDisplayPropertyInfo(StockDocumentDetailRowItem item, string dataMember)
		{
			return (null, null, UIHelper.TextColor);
		}

		protected override async Task OnShowMoreInfoAsync(StockDocumentDetailRowItem item)
		{
			// The presenter receives the detail's business object, not the row item.
			await Presenter.ShowProductBatchesAsync(item.BusinessObject);
		}

		#endregion
	}
}
