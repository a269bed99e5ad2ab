/*
 * Binds one offer line on the offer editing screen: product, code, line number, price with VAT,
 * discount, an accepted label, a properties panel and one combined feedback text.
 * ProvideDisplayProperties names the three panel entries and GetDisplayPropertyInfo maps each name
 * to a caption, text and color. The more button passes the row item to the presenter's detail
 * feedback screen. Accepted lines are marked twice, by the primary color on the product name and
 * by the visible accepted label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Text;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Support.Design.Widget;

using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Offers;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Offers
{
    /// <summary>
    /// Offer detail row item view holder
    /// </summary>
    internal class OfferDetailRowItemHolder : DocumentDetailRowItemHolder<OfferDetailRowItem, EditOfferPresenter>
    {
        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="javaReference">Java reference</param>
        /// <param name="transfer">Jni handle owner ship</param>
        public OfferDetailRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="itemView">Item view</param>
        /// <param name="presenter">Presenter</param>
        public OfferDetailRowItemHolder(View itemView, EditOfferPresenter presenter) : base(itemView, presenter)
        {
            // A newline here, whereas OfferRowItemHolder uses a single space.
            PropertySeparator = System.Environment.NewLine;
        }

        #endregion

        #region methods

        /// <summary>
        /// Initialize views
        /// </summary>
        public override void InitializeViews()
        {
            // Base setup runs first, before the widgets it exposes are configured below.
            base.InitializeViews();

            ButtonMoreWidget.SetVisible(true, true);
            Text2Widget.SetVisible(true, true);

            // Text and color of the accepted label are fixed once per holder; OnUpdate only
            // toggles its visibility for each item.
            Info3Widget.SetText(Resources.Offers_Accepted, false);
            Info3Widget.SetTextColor(UIHelper.PrimaryColor);

            // Created once per holder; its entries are refreshed for each item by
            // UpdatePropertiesPanel in OnUpdate.
            CreatePropertiesPanel(0, 3);
        }

        /// <summary>
        /// On update
        /// </summary>
        /// <param name="item">Item</param>
        /// <param name="isExpanded">Expanded flag</param>
        /// <param name="highlightedText">Highlighted text</param>
        protected override void OnUpdate(OfferDetailRowItem item, bool isExpanded, string highlightedText)
        {
            // icon
            IconWidget.SetImageResource(Resource.Drawable.ListPlaceholder);

            // product
            Text1Widget.SetHighlightedText(item.Product, highlightedText);
            // Accepted lines use the primary color, all others the normal text color.
            Text1Widget.SetTextColor(item.Accepted ? UIHelper.PrimaryColor : UIHelper.TextColor);

            // product code
            Text2Widget.SetText(UIHelper.BuildLabelText(Resources.CommonTexts_Code, item.ProductCode), true);

            // line no
            InfoSmallWidget.Text = item.LineNo;

            // value before discount
            SetInfo(Info1Widget, Resources.CommonTexts_PriceWithVAT, item.FormattedPriceWithVAT, UIHelper.PrimaryColor);

            // discount
            SetInfo(Info2Widget, Resources.CommonTexts_Discount, item.FormattedDiscount, UIHelper.SecondaryColor);

            // accepted
            Info3Widget.SetVisible(item.Accepted);

            // properties panel
            UpdatePropertiesPanel(item);

            // large info
            using (SpannableStringBuilder builder = new SpannableStringBuilder())
            {
                // Each non-empty part is labelled, and the price and delivery parts are each
                // followed by "; ". With price feedback and a comment this gives "price part;
                // comment part". Price feedback alone leaves a trailing "; ".
                if (!string.IsNullOrEmpty(item.PriceFeedback))
                {
                    builder.Append(UIHelper.BuildLabelText(Resources.Offers_PriceFeedback, item.PriceFeedback)).Append(';').Append(' ');
                }
                if (!string.IsNullOrEmpty(item.DeliveryFeedback))
                {
                    builder.Append(UIHelper.BuildLabelText(Resources.Offers_DeliveryFeedback, item.DeliveryFeedback)).Append(';').Append(' ');
                }
                if (!string.IsNullOrEmpty(item.Comment))
                {
                    builder.Append(UIHelper.BuildLabelText(Resources.CommonTexts_Comment, item.Comment));
                }
                //
                InfoLargeWidget.SetVisible(builder.Length() > 0, true);
                // The large info view is hidden when all three texts are null or empty;
                // BufferType.Spannable keeps the builder's spans.
                InfoLargeWidget.SetText(builder, TextView.BufferType.Spannable);
            }
        }

        /// <summary>
        /// Provide display properties
        /// </summary>
        /// <returns>Display properties</returns>
        protected override IList<string> ProvideDisplayProperties()
        {
            // Every name listed here needs a case in GetDisplayPropertyInfo; an unmatched name
            // gets a null caption and text.
            return new List<string>()
            {
                nameof(OfferDetailRowItem.FormattedQuantity),
                nameof(OfferDetailRowItem.FormattedValueWithVAT),
                nameof(OfferDetailRowItem.FormattedDeliveryDays)
            };
        }

        /// <summary>
        /// Get display property info
        /// </summary>
        /// <param name="item">Row item</param>
        /// <param name="dataMember">Data member</param>
        /// <returns>Display property info</returns>
        protected override (string, string, Color) GetDisplayPropertyInfo(OfferDetailRowItem item, string dataMember) 
        {
            // values
            string caption = null;
            string text = null;
            //
            Color textColor = UIHelper.TextColor;

            // Cases use nameof, so a renamed row item property stays in step with the list above;
            // any other name returns null caption and text with the default text color.
            switch (dataMember)
            {
                case nameof(OfferDetailRowItem.FormattedValueWithVAT):
                    caption = Resources.CommonTexts_TotalValue;
                    text = item.FormattedValueWithVAT;
                    break;
                case nameof(OfferDetailRowItem.FormattedDeliveryDays):
                    caption = Resources.Offers_Delivery;
                    text = item.FormattedDeliveryDays;
                    break;
                case nameof(OfferDetailRowItem.FormattedQuantity):
                    caption = Resources.CommonTexts_Quantity;
                    text = item.FormattedQuantity;
                    break;
            }
            //
            return (caption, text, textColor);
        }

        /// <summary>
        /// On show more info
        /// </summary>
        /// <param name="item">Row item</param>
        /// <returns>Awaitable task</returns>
        protected override async Task OnShowMoreInfoAsync(OfferDetailRowItem item)
        {
            // Opens the presenter's feedback view for this offer line.
            await Presenter.OpenDetailFeedback(item);
        }

        #endregion
    }
}
