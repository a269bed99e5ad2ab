/*
 * Shows one employee product stock row read-only for StocksPresenter. The row shows the product's
 * name and code, its stock and damaged quantities, and an arrow button that leads to the product's
 * batches. InitializeViews arranges the text, info and button widgets once, with one layout for a
 * phone and another for larger screens. OnUpdate fills them for each bound item, and
 * OnShowMoreInfoAsync hands the item's business object to the presenter to list its batches.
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
	internal class EmployeeProductStockRowItemHolder : DocumentDetailRowItemHolder<EmployeeProductStockRowItem, StocksPresenter>
	{
		public EmployeeProductStockRowItemHolder(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public EmployeeProductStockRowItemHolder(Android.Views.View itemView, StocksPresenter presenter) : base(itemView, presenter)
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

			// On a phone the info panel and button sit beside and below the text. Otherwise the
			// button moves into the info panel, which sits to the right with right-aligned values.
			if (IsRenderedOnPhone)
			{
				AlignInfoPanelToLeftOfTextPanel();
				AlignButtonMoreToBottomOfInfoPanel();
			}
			else
			{
				MoveButtonMoreToRightInfoPanel();
				Info3Widget.SetVisible(false);
				MoveInfoPanelToRightOfTextPanel();
				SetInfoPanelWrapContent();
				Info1Widget.Gravity = Android.Views.GravityFlags.CenterVertical | Android.Views.GravityFlags.Right;
				// The cast assumes Info1Widget sits in a LinearLayout, so its margin can separate
				// the stock value from the damaged value.
				var info1WidgetLayout = Info1Widget.LayoutParameters as Android.Widget.LinearLayout.LayoutParams;
				info1WidgetLayout.RightMargin = UIHelper.ListRowMargin;
				Info2Widget.Gravity = Android.Views.GravityFlags.CenterVertical | Android.Views.GravityFlags.Right;
			}
		}

		#endregion

		#region Protected methods

		protected override void OnUpdate(EmployeeProductStockRowItem item, bool isExpanded, string highlightedText)
		{
			SetIcon(item.ImagePath, Resource.Drawable.stock_small, 1f, false);
			Text1Widget.SetHighlightedText(item.ProductName, highlightedText);

			// With no code, the second line is cleared so no earlier text stays.
			if (!string.IsNullOrEmpty(item.ProductCode))
			{
				Text2Widget.SetText(
					UIHelper.BuildLabelText(Properties.Resources.CommonTexts_Code, item.ProductCode, " ", highlightedText),
					true);
			}
			else
			{
				Text2Widget.Text = string.Empty;
			}

			// The stock value uses the primary color when above zero and the normal text color
			// otherwise.
			SetInfo(Info1Widget, Properties.Resources.CommonTexts_Stock, item.FormattedQuantity, item.Quantity > 0 ? UIHelper.PrimaryColor : UIHelper.TextColor);
			// Damaged quantities above zero are drawn in the warning color, and zero shows in the
			// disabled color.
			SetInfo(Info2Widget, Properties.Resources.CommonTexts_Damaged, item.FormattedDamaged, item.Damaged > 0 ? UIHelper.WarningColor : UIHelper.TextColorDisabled);

			// The batch button appears only when the presenter says this product's batches should
			// be shown.
			ButtonMoreWidget.SetVisible(Presenter.ShouldDisplayBatches(item.BusinessObject), false);
		}

		protected override IList<string> ProvideDisplayProperties()
		{
			return null;
		}

		protected override (string, string, Color) GetDisplayPropertyInfo(EmployeeProductStockRowItem item, string dataMember)
		{
			return (null, null, UIHelper.TextColor);
		}

		protected override async Task OnShowMoreInfoAsync(EmployeeProductStockRowItem item)
		{
			// Batches are listed from the item's business object rather than from the row item.
			await Presenter.ShowProductBatchesAsync(item.BusinessObject);
		}

		#endregion
	}
}
