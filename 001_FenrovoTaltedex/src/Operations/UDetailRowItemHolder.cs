/*
 * Fills one preview detail row from a UDetailRowItem. The row shows the product, an optional code,
 * total value, quantity, a third info slot, a properties panel and a comment.
 * ProvideDisplayProperties chooses which fields the panel lists, based on presenter flags.
 * GetDisplayPropertyInfo turns each chosen field into a label, a value and a colour.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Operations;
using static Fenrovo.CompactFramework.UI.UIHelper;
using TPresenter = Fenrovo.Taltedex.Presenters.Operations.IPreviewOperationPresenter;

namespace Fenrovo.Taltedex.Operations
{
	internal class UDetailRowItemHolder : DocumentDetailRowItemHolder<UDetailRowItem, TPresenter>
	{
		#region Construction

		public UDetailRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public UDetailRowItemHolder(View itemView, TPresenter presenter) : base(itemView, presenter)
		{
		}

		public override void InitializeViews()
		{
			base.InitializeViews();

			Text2Widget.SetVisible(true);
			InfoSmallWidget.SetVisible(false);

			// The properties panel is created once here, and UpdatePropertiesPanel fills it for
			// each item in OnUpdate.
			CreatePropertiesPanel(0, 0, -1);
		}
		#endregion

		#region Update

		protected override void OnUpdate(UDetailRowItem item, bool isExpanded, string highlightedText)
		{
			Text1Widget.Text = item.Product;
			// The code line shows only when Code is non-empty, so an empty Code hides the widget
			// and skips SetText.
			Text2Widget.SetVisible(!string.IsNullOrEmpty(item.Code));
			if (!string.IsNullOrEmpty(item.Code))
			{
				Text2Widget.SetText(BuildLabelText(Properties.Resources.CommonTexts_Code, item.Code, " "));
			}

			SetInfo(Info1Widget, Properties.Resources.CommonTexts_TotalValue, item.FormattedTotalValue, PrimaryColor);
			SetInfo(Info2Widget, Properties.Resources.CommonTexts_Quantity, item.FormattedBasicQuantity, PrimaryColor);
			// Rebate takes precedence over damaged: an item that has both shows only the rebate in
			// Info3.
			if (item.HasRebate)
			{
				Info3Widget.SetVisible(true);
				SetInfo(Info3Widget, Properties.Resources.CommonTexts_Rebate, item.FormattedBasicTotalRebate, SecondaryColor);
			}
			else
			{
				if (item.HasDamaged)
				{
					Info3Widget.SetVisible(true);
					SetInfo(Info3Widget, Properties.Resources.CommonTexts_Damaged, item.FormattedBasicDamaged, WarningColor);
				}
				else
				{
					// When neither rebate nor damaged applies, Info3 is hidden, with
					// IsRenderedOnPhone passed as the second argument.
					Info3Widget.SetVisible(false, IsRenderedOnPhone);
				}
			}

			UpdatePropertiesPanel(item);

			// The comment widget is hidden when the comment is empty, but SetProperty still runs
			// either way.
			InfoLargeWidget.SetVisible(!string.IsNullOrEmpty(item.BusinessObject.Comment));
			SetProperty(InfoLargeWidget, Properties.Resources.CommonTexts_Comment, item.BusinessObject.Comment, UIHelper.TextColor);
		}

		#endregion
		/// <summary>
		/// The list order is the display order. Price, Value and VATValue are always listed, while
		/// Discount, Promotion and PriceWithVAT depend on presenter flags. For example, with all
		/// three flags false the list holds three entries, and with all true it holds six.
		/// </summary>
		protected override IList<string> ProvideDisplayProperties()
		{
			IList<string> lst = new List<string>();
			if (Presenter.ShouldDisplayDiscounts)
			{
				lst.Add(nameof(UDetailRowItem.Discount));
			}

			if (Presenter.ShouldDisplayPromotions)
			{
				lst.Add(nameof(UDetailRowItem.Promotion));
			}

			lst.Add(nameof(UDetailRowItem.FormattedPrice));
			if (Presenter.ShowPriceWithVAT)
			{
				lst.Add(nameof(UDetailRowItem.FormattedPriceWithVAT));
			}

			lst.Add(nameof(UDetailRowItem.FormattedValue));
			lst.Add(nameof(UDetailRowItem.FormattedVATValue));

			return lst;
		}
		/// <summary>
		/// Only Discount is coloured SecondaryColor; every other field uses TextColor. A member not
		/// matched by the switch returns (null, null, TextColor).
		/// </summary>
		protected override (string, string, Color) GetDisplayPropertyInfo(UDetailRowItem item, string dataMember)
		{
			string label = null;
			string value = null;
			Color valueColor = TextColor;

			switch (dataMember)
			{
				case nameof(UDetailRowItem.Discount):
					label = Properties.Resources.CommonTexts_Discount;
					value = item.Discount;
					valueColor = SecondaryColor;
					break;
				case nameof(UDetailRowItem.Promotion):
					label = Properties.Resources.CommonTexts_Promotion;
					value = item.Promotion;
					break;
				case nameof(UDetailRowItem.FormattedPrice):
					label = Properties.Resources.CommonTexts_Price;
					value = item.FormattedPrice;
					break;
				case nameof(UDetailRowItem.FormattedPriceWithVAT):
					label = Properties.Resources.CommonTexts_PriceWithVAT;
					value = item.FormattedPriceWithVAT;
					break;
				case nameof(UDetailRowItem.FormattedValue):
					label = Properties.Resources.CommonTexts_Value;
					value = item.FormattedValue;
					break;
				case nameof(UDetailRowItem.FormattedVATValue):
					label = Properties.Resources.CommonTexts_VATValue;
					value = item.FormattedVATValue;
					break;
			}

			return (label, value, valueColor);
		}
	}
}
