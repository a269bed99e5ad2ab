/*
 * Renders one product price row in a list as a card. InitializeViews builds two card backgrounds
 * once and sets which widgets show; OnUpdate then restyles the reused row for each bound item. The
 * item's IsFocus and IsRecommended flags choose both the card and the name color, and focus wins
 * when both are set. Price and stock colors follow their own rules. The property panel takes its
 * labels from the dictionary that ProvideDisplayProperties stores, so that method must run before
 * GetDisplayPropertyInfo. Tapping the image opens it through the presenter while holding the
 * presenter's view lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Graphics;
using Android.Views;

using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Presenters.Products;

namespace Fenrovo.Taltedex.Products
{
    internal class ProductPriceRowItemHolder : CustomizableRowItemViewHolder<ProductPriceInfoRowItem, ProductsPresenter>
    {
        // private members

        private Android.Graphics.Drawables.LayerDrawable _focusCardDrawable;
        private Android.Graphics.Drawables.LayerDrawable _recommendedCardDrawable;

        /// <summary>
        /// Maps data member keys to labels. ProvideDisplayProperties fills it and
        /// GetDisplayPropertyInfo reads it, so it stays null until ProvideDisplayProperties has
        /// run.
        /// </summary>
        private IDictionary<string, string> _displayProperties;

        // constructors and finalizer

        public ProductPriceRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public ProductPriceRowItemHolder(View itemView, ProductsPresenter presenter)
            : base(itemView, presenter)
        {
        }

        // public methods

        public override void InitializeViews()
        {
            base.InitializeViews();

            // initialize card drawables

            Android.Content.Context app = Android.App.Application.Context;
            // Both cards have a white fill and differ only in the second color: primary marks
            // focus, secondary marks recommended.
            _focusCardDrawable = ImageHelper.CreateCardBackground(app, Color.White, UIHelper.PrimaryColor);
            _recommendedCardDrawable = ImageHelper.CreateCardBackground(app, Color.White, UIHelper.SecondaryColor);

            // visibility of specific widgets

            ButtonOptionsWidget.SetVisible(false, IsRenderedOnPhone);

            Info1Widget.SetVisible(true);
            Info2Widget.SetVisible(true);
            Info3Widget.SetVisible(false, IsRenderedOnPhone);

            SpaceRightWidget.SetVisible(!IsRenderedOnPhone, false);

            // initialize the properties panel (it must fill the whole row)

            CreatePropertiesPanel(0, 0, -1);

            // create event handlers for image

            IconWidget.Click += OnIconWidgetClick;
        }
        protected override void Dispose(bool disposing)
        {
            // destroy event handlers for image

            if (disposing && (IconWidget != null))
            {
                // destroy event handlers for image
                IconWidget.Click -= OnIconWidgetClick;
            }

            // dispose 
            base.Dispose(disposing);
        }

        /// <summary>
        /// An unknown data member is not an error. It yields an empty label and value, so the panel
        /// shows nothing for it. A known member gets its label from the stored dictionary and its
        /// value from the item. The color is always the plain text color.
        /// </summary>
        protected override (string, string, Color) GetDisplayPropertyInfo(ProductPriceInfoRowItem item, string dataMember)
        {
            string label = string.Empty;
            string value = string.Empty;

            Color color = UIHelper.TextColor;

            if (_displayProperties.ContainsKey(dataMember))
            {
                label = _displayProperties[dataMember];
                value = item.GetDisplayValue(dataMember);
            }

            return (label, value, color);
        }
        /// <summary>
        /// Stores the presenter's dictionary in _displayProperties as a side effect and returns
        /// only its keys as an array.
        /// </summary>
        protected override IList<string> ProvideDisplayProperties() => (_displayProperties = Presenter.GetProductDisplayProperties()).Keys.ToArray();

        protected override void OnUpdate(ProductPriceInfoRowItem item, bool isExpanded, string highlightedText)
        {
            // choose background layout

            UpdateBackground(item);

            // set text color

            Color textColor = UIHelper.TextColor;
            // Focus is tested first, so an item that is both focused and recommended gets the
            // primary color, the same order UpdateBackground uses.
            if (item.IsFocus)
            {
                textColor = UIHelper.PrimaryColor;
            }
            else if (item.IsRecommended)
            {
                textColor = UIHelper.SecondaryColor;
            }

            // set image and primary text

            SetIcon(item.ImagePath, Resource.Drawable.product_image_default);

            Text1Widget.SetTextColor(textColor);
            Text1Widget.SetHighlightedText(item.Name, highlightedText);

            // set details 

            UpdateProductDescription(item, highlightedText);

            // set price and stock info 
            // set their colors independently, as there are many combinations of price and stock state so a "global" color doesn't make sense
            // priority order is: 1) invalid price 2) price with offer 3) no stock
            // just as a reminder, default is for stock resources is SecondaryColor

            Color priceColor = UIHelper.TextColor;
            // Example: an invalid price that also has an offer stays in the warning color, because
            // validity is tested first. Stock color is chosen separately, so an offer price with
            // no stock shows primary price and warning stock.
            if (!item.IsFormattedPriceValid)
            {
                priceColor = UIHelper.WarningColor;
            }
            else if (item.BusinessObject.HasPriceOffer)
            {
                priceColor = UIHelper.PrimaryColor;
            }

            Color stockColor = UIHelper.SecondaryColor;
            if (!item.HasStock)
            {
                stockColor = UIHelper.WarningColor;
            }

            SetInfo(Info1Widget, Properties.Resources.CommonTexts_Price, item.FormattedPrice, priceColor);
            SetInfo(Info2Widget, Properties.Resources.CommonTexts_Stock, item.FormattedStock, stockColor);

            // update properties panel

            UpdatePropertiesPanel(item);
        }

        protected override async System.Threading.Tasks.Task OnShowMoreInfoAsync(ProductPriceInfoRowItem item) => await Presenter.NavigateToProductDetailsAsync(item);

        // private members

        private void UpdateBackground(ProductPriceInfoRowItem item)
        {
            // A card reserves a left margin of 4 for the divider. The plain white branch resets it
            // to 0, so a reused row that was a card loses the offset.
            int marginLeft = 4;

            // card background

            if (item.IsFocus)
            {
                ItemView.Background = _focusCardDrawable;
            }
            else if (item.IsRecommended)
            {
                ItemView.Background = _recommendedCardDrawable;
            }
            else
            {
                ItemView.SetBackgroundColor(Color.White);
                marginLeft = 0;
            }

            // make divider match the background

            SetDivider1LeftMargin(marginLeft);
        }
        /// <summary>
        /// Builds the second text line from two parts. The first is a code label, which is null
        /// when the item has no code. The second is a run of inline icons in the fixed order focus,
        /// recommended, no stock; an item with none of these passes an empty array.
        /// </summary>
        private void UpdateProductDescription(ProductPriceInfoRowItem item, string highlightedText)
        {
            // text contains optional product properties

            Android.Text.SpannableString text = (!string.IsNullOrEmpty(item.Code))
                ? UIHelper.BuildLabelText(Properties.Resources.CommonTexts_Code, item.Code, " ", highlightedText)
                : null;

            // icons image what the product has

            List<string> icons = new List<string>();
            if (item.IsFocus)
            {
                icons.Add("ProductInfoFocus");
            }
            if (item.IsRecommended)
            {
                icons.Add("ProductInfoRecommended");
            }
            if (!item.HasStock)
            {
                icons.Add("ProductInfoNoStock");
            }

            Text2Widget.SetText(text, TextHelper.BuildIconsText(icons.ToArray(), Android.Text.Style.SpanAlign.Baseline, UIHelper.PaddingDefault), true);
        }

        /// <summary>
        /// The handler is async void, so exceptions are caught here and passed to the view's
        /// handler instead of escaping. If the lock can't be taken, the tap is ignored, and the
        /// finally releases the lock only on the path that acquired it.
        /// </summary>
        private async void OnIconWidgetClick(object sender, EventArgs e)
        {
            if (!Presenter.AquireViewLock(true))
            {
                return;
            }

            try
            {
                await Presenter.NavigateToProductImageAsync(BindedItem as ProductPriceInfoRowItem);
            }
            catch (Exception ex)
            {
                await Presenter.View.HandleExceptionAsync(ex);
            }
            finally
            {
                Presenter.ReleaseViewLock();
            }
        }
    }
}
