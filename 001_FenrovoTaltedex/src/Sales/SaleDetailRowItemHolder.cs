/*
 * Binds one sale detail line to a list row. It picks an icon, shows product name, code, line
 * number, total, quantity and an optional rebate or damaged value, then fills a properties panel
 * and a comment field. Two overrides work as a pair for the panel: ProvideDisplayProperties
 * chooses which item members appear and in what order, and GetDisplayPropertyInfo turns each
 * chosen member name into a caption, text and colour. Presenter flags decide whether the promotion
 * and VAT-inclusive price entries are included.
 */
using System;
using System.Collections.Generic;

using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Sales;
using Fenrovo.Taltedex.Properties;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.Taltedex.Sales
{
    #region Classes

    class SaleDetailRowItemHolder : DocumentDetailRowItemHolder<SaleDetailRowItem, SalePresenter>
    {
        #region Constructors

        public SaleDetailRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public SaleDetailRowItemHolder(View itemView, SalePresenter presenter) : base(itemView, presenter) { }

        #endregion

        #region Event Handlers - Me

        /// <summary>
        /// The second text line and the third info slot are made visible when the row is built;
        /// OnUpdate then hides them per item when there is no code or no rebate or damaged value.
        /// </summary>
        public override void InitializeViews()
        {
            base.InitializeViews();

            ViewExtensions.SetVisible(Text2Widget, true, changeLayout: true);
            ViewExtensions.SetVisible(Info3Widget, true, changeLayout: true);

            CreatePropertiesPanel(0, 0);
        }

        protected override void OnUpdate(SaleDetailRowItem item, bool isExpanded, string highlightedText)
        {
            // A line generated from a discount product gets the discount icon even if it is also
            // marked as POSM; only non-discount POSM lines get the promotions package icon.
            SetIcon(item.IsGeneratedFromDiscountProduct ? ConstantHelper.IconDiscount : 
                item.IsGeneratedFromPOSM ? ConstantHelper.IconPromotionsPackage : ConstantHelper.IconProduct);

            Text1Widget.SetHighlightedText(item.Product, highlightedText);
            Text2Widget.SetVisible(!String.IsNullOrEmpty(item.Code), true);
            Text2Widget.SetText(UIHelper.BuildLabelText(Resources.CommonTexts_Code, item.Code, " ", highlightedText));

            InfoSmallWidget.Text = $"#{item.LineNo}";

            // Discount-generated lines show total and quantity in the secondary colour, so they
            // stand apart from ordinary product lines.
            SetInfo(Info1Widget, Resources.CommonTexts_TotalValue, item.FormattedTotalValue, item.IsGeneratedFromDiscountProduct ? UIHelper.SecondaryColor : UIHelper.PrimaryColor);
            SetInfo(Info2Widget, Resources.CommonTexts_Quantity, item.FormattedQuantity, item.IsGeneratedFromDiscountProduct ? UIHelper.SecondaryColor : UIHelper.PrimaryColor);

            // The third info slot holds one value. Rebate wins over damaged when both are present,
            // and with neither the slot is hidden, changing the layout only when rendered on a
            // phone.
            if (item.HasRebateInfo())
                SetInfo(Info3Widget, Resources.CommonTexts_Rebate, item.FormattedRebate, UIHelper.SecondaryColor);
            else if (item.HasDamagedInfo())
                SetInfo(Info3Widget, Resources.CommonTexts_Damaged, item.FormattedDamaged, UIHelper.WarningColor);
            else
                Info3Widget.SetVisible(false, changeLayout: IsRenderedOnPhone);


            UpdatePropertiesPanel(item);

            InfoLargeWidget.SetVisible(!String.IsNullOrEmpty(item.Comment), true);
            SetProperty(InfoLargeWidget, Resources.CommonTexts_Comment, item.Comment, UIHelper.TextColor);

        }

        /// <summary>
        /// The order of this list is the display order. Example: with promotions off and VAT price
        /// on it yields Discount, FormattedPrice, FormattedPriceWithVAT, FormattedValue,
        /// FormattedVATValue; with both flags off only four entries remain.
        /// </summary>
        protected override IList<String> ProvideDisplayProperties()
        {
            IList<String> displayProperties = new List<string>();

            displayProperties.Add(nameof(SaleDetailRowItem.Discount));

            if (Presenter.ShouldDisplayPromotions)
                displayProperties.Add(nameof(SaleDetailRowItem.Promotion));

            displayProperties.Add(nameof(SaleDetailRowItem.FormattedPrice));
            if (Presenter.ShouldDisplayPriceWithVAT)
                displayProperties.Add(nameof(SaleDetailRowItem.FormattedPriceWithVAT));

            displayProperties.Add(nameof(SaleDetailRowItem.FormattedValue));
            displayProperties.Add(nameof(SaleDetailRowItem.FormattedVATValue));

            return displayProperties;
        }

        /// <summary>
        /// Maps a member name from ProvideDisplayProperties to its caption, text and colour. Only
        /// Discount uses the secondary colour; the others keep the normal text colour. A name with
        /// no case here returns a null caption and null text with the text colour, so any entry
        /// added to the list needs a matching case.
        /// </summary>
        protected override (String, String, Color) GetDisplayPropertyInfo(SaleDetailRowItem item, String dataMember)
        {
            String caption = null, text = null;
            Color color = UIHelper.TextColor;

            switch (dataMember)
            {
                case nameof(SaleDetailRowItem.Discount):
                    caption = Resources.CommonTexts_Discount;
                    text = item.Discount;

                    color = UIHelper.SecondaryColor;
                    break;
                case nameof(SaleDetailRowItem.Promotion):
                    caption = Resources.CommonTexts_Promotion;
                    text = item.Promotion;
                    break;
                case nameof(SaleDetailRowItem.FormattedPrice):
                    caption = Resources.CommonTexts_Price;
                    text = item.FormattedPrice;
                    break;
                case nameof(SaleDetailRowItem.FormattedPriceWithVAT):
                    caption = Resources.CommonTexts_PriceWithVAT;
                    text = item.FormattedPriceWithVAT;
                    break;
                case nameof(SaleDetailRowItem.FormattedValue):
                    caption = Resources.CommonTexts_Value;
                    text = item.FormattedValue;
                    break;
                case nameof(SaleDetailRowItem.FormattedVATValue):
                    caption = Resources.CommonTexts_VATValue;
                    text = item.FormattedVATValue;
                    break;
            }

            return (caption, text, color);
        }

        #endregion
    }

    #endregion
}
