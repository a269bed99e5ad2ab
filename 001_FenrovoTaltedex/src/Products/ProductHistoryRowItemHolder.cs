/*
 * Binds one product history entry to a row: a date line followed by captioned fields for stock,
 * ordering, delivery and sales, with their prices and discounts. InitializeViews looks up the
 * TextViews and picks the caption separator from the screen width. OnUpdate relies on those
 * lookups to fill the fields and to hide those whose underlying value is absent.
 */
using System;
using Android.Runtime;
using Android.Widget;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Presenters.Products;
using Resources = Fenrovo.Taltedex.Properties.Resources;

namespace Fenrovo.Taltedex.Products
{
    internal class ProductHistoryRowItemHolder : RowItemViewHolder<ProductHistoryRowItem>
    {
        #region Widgets

        private TextView _viewHistoryDate;
        private TextView _viewCustomerStock;
        private TextView _viewOrdered;
        private TextView _viewOrderPrice;
        private TextView _viewOrderDiscount;
        private TextView _viewOrderDiscountedPrice;
        private TextView _viewDelivered;
        private TextView _viewSold;
        private TextView _viewSalePrice;
        private TextView _viewSaleDiscount;
        private TextView _viewSaleDiscountedPrice;
        #endregion

        #region Fields

        /// <summary>
        /// Text placed between caption and value: empty on wide screens and a line break on narrow
        /// ones, set once in InitializeViews.
        /// </summary>
        private string _separatorLabel;

        #endregion

        #region Contructors

        /// <summary>
        /// Xamarin.Android needs this constructor to recreate the managed wrapper around an
        /// existing Java object.
        /// </summary>
        public ProductHistoryRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public ProductHistoryRowItemHolder(Android.Views.View itemView)
            : base(itemView)
        {
        }

        #endregion

        #region Base members
        /// <summary>
        /// Each captioned field takes its text from the formatted strings on the item, while its
        /// visibility comes from the raw values on BusinessObject, so text and visibility are
        /// decided separately.
        /// </summary>
        protected override void OnUpdate(ProductHistoryRowItem item, bool isExpanded, string highlightedText)
        {
            // The date line is set as plain text with no caption, even when it is empty.
            _viewHistoryDate.Text = item.FormattedDate;
            UpdateTextViewInfo(_viewCustomerStock,          Resources.ProductHistoryView_CustomerStock, item.FormattedStock);
            UpdateTextViewInfo(_viewOrdered,                Resources.ProductHistoryView_Ordered, item.FormattedOrdered);
            UpdateTextViewInfo(_viewOrderPrice,             Resources.ProductHistoryView_OrderPrice, item.FormattedOrderPrice);
            UpdateTextViewInfo(_viewOrderDiscount,          Resources.CommonTexts_Discount, item.FormattedOrderDiscount);
            UpdateTextViewInfo(_viewOrderDiscountedPrice,   Resources.ProductHistoryView_DiscountedPrice, item.FormattedOrderDiscountedPrice);
            UpdateTextViewInfo(_viewDelivered,              Resources.CommonTexts_Delivered, item.FormattedDelivered);
            UpdateTextViewInfo(_viewSold,                   Resources.ProductHistoryView_Sold, item.FormattedSold);
            UpdateTextViewInfo(_viewSalePrice,              Resources.ProductHistoryView_SalePrice, item.FormattedSalePrice);
            UpdateTextViewInfo(_viewSaleDiscount,           Resources.CommonTexts_Discount, item.FormattedSaleDiscount);
            UpdateTextViewInfo(_viewSaleDiscountedPrice,    Resources.ProductHistoryView_DiscountedPrice, item.FormattedSaleDiscountedPrice);
            
            // Plain fields show when their value is present. A discount field and its
            // discounted-price field need a discount above zero. For OrderDiscount null or 0 both
            // order fields stay hidden, and for 5 both show. The lifted comparison with null is
            // already false.
            _viewCustomerStock.SetVisible(item.BusinessObject.Stock.HasValue);
            _viewOrdered.SetVisible(item.BusinessObject.Ordered.HasValue);
            _viewOrderPrice.SetVisible(item.BusinessObject.OrderPrice.HasValue);
            _viewOrderDiscount.SetVisible(item.BusinessObject.OrderDiscount > 0 && item.BusinessObject.OrderDiscount.HasValue);
            _viewOrderDiscountedPrice.SetVisible(item.BusinessObject.OrderDiscount > 0 && item.BusinessObject.OrderDiscount.HasValue);
            _viewDelivered.SetVisible(item.BusinessObject.Delivered.HasValue);
            _viewSold.SetVisible(item.BusinessObject.Sold.HasValue);
            _viewSalePrice.SetVisible(item.BusinessObject.SalePrice.HasValue);
            _viewSaleDiscount.SetVisible(item.BusinessObject.SaleDiscount > 0 && item.BusinessObject.SaleDiscount.HasValue);
            _viewSaleDiscountedPrice.SetVisible(item.BusinessObject.SaleDiscount > 0 && item.BusinessObject.SaleDiscount.HasValue);
        }

        /// <summary>
        /// OnUpdate dereferences every field set here, so this must run first.
        /// </summary>
        public override void InitializeViews()
        {
            _viewHistoryDate = ItemView.FindViewById<TextView>(Resource.Id.ProductHistoryDate);
            _viewCustomerStock = ItemView.FindViewById<TextView>(Resource.Id.ProductHistoryCustomerStock);
            _viewOrdered = ItemView.FindViewById<TextView>(Resource.Id.ProductHistoryOrdered);
            _viewOrderPrice = ItemView.FindViewById<TextView>(Resource.Id.ProductHistoryOrderPrice);
            _viewOrderDiscount = ItemView.FindViewById<TextView>(Resource.Id.ProductHistoryOrderDiscount);
            _viewOrderDiscountedPrice = ItemView.FindViewById<TextView>(Resource.Id.ProductHistoryOrderDiscountedPrice);
            _viewDelivered = ItemView.FindViewById<TextView>(Resource.Id.ProductHistoryDelivered);
            _viewSold = ItemView.FindViewById<TextView>(Resource.Id.ProductHistorySold);
            _viewSalePrice = ItemView.FindViewById<TextView>(Resource.Id.ProductHistorySalePrice);
            _viewSaleDiscount = ItemView.FindViewById<TextView>(Resource.Id.ProductHistorySaleDiscount);
            _viewSaleDiscountedPrice = ItemView.FindViewById<TextView>(Resource.Id.ProductHistorySaleDiscountedPrice);

            // Determine Compressed Mode
            _separatorLabel = string.Empty;
            // Measures the width in density-independent pixels. For example, 1080 px at density
            // 3.0 is 360 dp, which is under 480, so a line break becomes the separator. 1440 px at
            // density 2.0 is 720 dp, which keeps the empty separator.
            var metrics = ItemView.Resources.DisplayMetrics;
            if (metrics.WidthPixels / metrics.Density < 480)
                _separatorLabel = Environment.NewLine;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeHelper.DisposeAndNullify(ref _viewHistoryDate);
                DisposeHelper.DisposeAndNullify(ref _viewCustomerStock);
                DisposeHelper.DisposeAndNullify(ref _viewOrdered);
                DisposeHelper.DisposeAndNullify(ref _viewOrderPrice);
                DisposeHelper.DisposeAndNullify(ref _viewDelivered);
                DisposeHelper.DisposeAndNullify(ref _viewSold);
                DisposeHelper.DisposeAndNullify(ref _viewSalePrice);
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Privates

        /// <summary>
        /// Blanks the view when there is no value, so no caption is shown without data. Otherwise
        /// UIHelper.BuildLabelText joins the caption and value with the separator chosen in
        /// InitializeViews.
        /// </summary>
        private void UpdateTextViewInfo(TextView textView, string caption, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                textView.Text = string.Empty;
                return;
            }
            textView.SetText(UIHelper.BuildLabelText(caption, text, _separatorLabel));
        }

        #endregion
    }
}
