/*
 * Renders one order line in the order details list. Setup makes the second text line and the
 * discount info widget visible and wires a click on the discount info to the presenter. Each
 * update picks the icon and background from the line's origin and fills the name, code, line
 * number, value, quantity, discount and comment. The presenter's flags decide which extra property
 * rows appear, and GetDisplayPropertyInfo maps each row name to its caption and text. The click
 * handler is removed again on dispose.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Runtime;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Orders;

namespace Fenrovo.Taltedex.Orders
{
	internal class OrderDetailRowItemHolder : DocumentDetailRowItemHolder<OrderDetailRowItem, OrderPresenter>
	{
		#region Constructors

		public OrderDetailRowItemHolder(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public OrderDetailRowItemHolder(global::Android.Views.View itemView, OrderPresenter presenter) : base(itemView, presenter)
		{
		}

		#endregion

		#region Methods

		public override void InitializeViews()
		{
			base.InitializeViews();
			Text2Widget.SetVisible(true, true);
			Info3Widget.SetVisible(true, true);
			Info3Widget.Clickable = true;
			// The subscription stays for the holder's life and is removed in Dispose.
			Info3Widget.Click += OnDiscountInfoClick;
			CreatePropertiesPanel(0, 0, -1);
		}

		protected override void Dispose(bool disposing)
		{
			// The null check means Dispose does not throw when Info3Widget was never set.
			if (disposing && Info3Widget != null)
			{
				Info3Widget.Click -= OnDiscountInfoClick;
			}
			base.Dispose(disposing);
		}

		protected override void OnUpdate(OrderDetailRowItem item, bool isExpanded, string highlightedText)
		{
			// A discount-generated line wins over a POSM one, so a line flagged as both shows
			// DiscountPlaceholder.
			SetIcon(item.IsGeneratedFromDiscountProduct ? "DiscountPlaceholder" : item.IsGeneratedFromPOSM ? "PromotionsPackagePlaceholder" : "ProductPlaceholder", 1f, false);
			// Both branches assign a color, so the background never keeps an earlier line's value.
			ItemView.SetBackgroundColor(item.IsGeneratedFromDiscountProduct ? Color.ParseColor("#e8f5e9") : Color.White);
			Text1Widget.SetHighlightedText(item.Product, highlightedText);
			// The row is hidden when the code is empty, but the label text is still set so it
			// stays current.
			Text2Widget.SetVisible(!string.IsNullOrEmpty(item.Code), true);
			Text2Widget.SetText(UIHelper.BuildLabelText(Properties.Resources.CommonTexts_Code, item.Code, " ", highlightedText), true);
			// For example, LineNo 3 displays as "#3".
			InfoSmallWidget.Text = $"#{item.LineNo}";
			// Discount-generated lines draw total and quantity in the secondary color; the
			// discount value always uses the secondary color.
			var infoColor = item.IsGeneratedFromDiscountProduct ? UIHelper.SecondaryColor : UIHelper.PrimaryColor;
			SetInfo(Info1Widget, Properties.Resources.CommonTexts_TotalValue, item.FormattedTotalValue, infoColor);
			SetInfo(Info2Widget, Properties.Resources.CommonTexts_Quantity, item.FormattedQuantity, infoColor);
			SetInfo(Info3Widget, Properties.Resources.CommonTexts_Discount, item.Discount, UIHelper.SecondaryColor);
			UpdatePropertiesPanel(item);
			// The comment row follows the same pattern: it is hidden when empty but still
			// assigned.
			InfoLargeWidget.SetVisible(!string.IsNullOrEmpty(item.Comment), true);
			SetProperty(InfoLargeWidget, Properties.Resources.CommonTexts_Comment, item.Comment, UIHelper.TextColor);
		}

		/// <summary>
		/// Order matters because it is the display order. With both presenter flags off, the list
		/// is FormattedPrice, FormattedValue, FormattedVATValue and FormattedDelivered. Turning
		/// both on adds Promotion at the front and FormattedPriceWithVAT after the price.
		/// </summary>
		protected override IList<string> ProvideDisplayProperties()
		{
			var list = new List<string>();
			if (Presenter.ShouldDisplayPromotions)
			{
				list.Add(nameof(OrderDetailRowItem.Promotion));
			}
			list.Add(nameof(OrderDetailRowItem.FormattedPrice));
			if (Presenter.ShouldDisplayPriceWithVAT)
			{
				list.Add(nameof(OrderDetailRowItem.FormattedPriceWithVAT));
			}
			list.Add(nameof(OrderDetailRowItem.FormattedValue));
			list.Add(nameof(OrderDetailRowItem.FormattedVATValue));
			list.Add(nameof(OrderDetailRowItem.FormattedDelivered));
			return list;
		}

		/// <summary>
		/// Maps each name from ProvideDisplayProperties back to a caption and text. A name not
		/// listed here gives a null caption and text in the default text color.
		/// </summary>
		protected override (string, string, Color) GetDisplayPropertyInfo(OrderDetailRowItem item, string dataMember)
		{
			string caption = null;
			string text = null;
			Color color = UIHelper.TextColor;
			switch (dataMember)
			{
				case nameof(OrderDetailRowItem.Promotion):
					caption = Properties.Resources.CommonTexts_Promotion;
					text = item.Promotion;
					break;
				case nameof(OrderDetailRowItem.FormattedPrice):
					caption = Properties.Resources.CommonTexts_Price;
					text = item.FormattedPrice;
					break;
				case nameof(OrderDetailRowItem.FormattedPriceWithVAT):
					caption = Properties.Resources.CommonTexts_PriceWithVAT;
					text = item.FormattedPriceWithVAT;
					break;
				case nameof(OrderDetailRowItem.FormattedValue):
					caption = Properties.Resources.CommonTexts_Value;
					text = item.FormattedValue;
					break;
				case nameof(OrderDetailRowItem.FormattedVATValue):
					caption = Properties.Resources.CommonTexts_VATValue;
					text = item.FormattedVATValue;
					break;
				case nameof(OrderDetailRowItem.FormattedDelivered):
					caption = Properties.Resources.CommonTexts_Delivered;
					text = item.FormattedDelivered;
					break;
			}
			return (caption, text, color);
		}

		/// <summary>
		/// The handler is async void because it is an event handler. If BindedItem is not an
		/// OrderDetailRowItem, the cast passes null to the presenter.
		/// </summary>
		private async void OnDiscountInfoClick(object sender, EventArgs e)
			=> await Presenter.ShowDiscountInfoAsync(BindedItem as OrderDetailRowItem);

		#endregion
	}
}
