/*
 * Binds one receipt row for an unpaid invoice as a read-only line. InitializeViews hides the more
 * button and the properties panel. OnUpdate hides the checkbox and fills in the customer, series
 * with receipt date, payment mode, value, total value and due date. It colors the due date by
 * whether it has passed. The panel has nothing to show here: ProvideDisplayProperties returns null
 * and GetDisplayPropertyInfo returns empty values.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Receipts;

using AppStrings = Fenrovo.Taltedex.Properties.Resources;

namespace Fenrovo.Taltedex.Receipts
{
    /// <inheritdoc />
    /// <summary>
    /// Provides view components for single receipt row.
    /// </summary>
    internal class UnpaidInvoiceReceiptRowItemHolder : DocumentDetailRowItemHolder<UnpaidInvoiceReceiptRowItem, IListPresenter>
    {
        #region [Initialization]

        /// <inheritdoc />
        public UnpaidInvoiceReceiptRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public UnpaidInvoiceReceiptRowItemHolder(View itemView, IListPresenter presenter) : base(itemView, presenter)
        {
        }

        public override void InitializeViews()
        {
            base.InitializeViews();

            ButtonMoreWidget.SetVisible(false, true);
            Text2Widget.SetVisible(true, true);
            Info3Widget.SetVisible(true, true);
            // As with unpaid documents, tablets widen the due-date column with a layout weight of
            // 1.7.
            if (!IsRenderedOnPhone)
                ((Info3Widget.LayoutParameters) as Android.Widget.LinearLayout.LayoutParams).Weight = 1.7f;
            PropertiesPanel.SetVisible(false, true);
        }

        #endregion

        #region [Update Members]

        protected override void OnUpdate(UnpaidInvoiceReceiptRowItem item, bool isExpanded, string highlightedText)
        {
            // The layout may lack a checkbox; when one exists, receipts never offer selection.
            if (CheckBoxWidget != null)
                CheckBoxWidget.SetVisible(false, true);
            Text1Widget.SetHighlightedText(item.CustomerName, highlightedText);
            Text1Widget.SetTextColor(UIHelper.TextColor);
            Text2Widget.SetHighlightedText(item.Series + " / " + item.FormattedReceiptDate, highlightedText);
            Text2Widget.SetTextColor(UIHelper.TextColor);
            IconWidget.SetImageResource(Resource.Drawable.ic_receipt_unpaid);
            InfoSmallWidget.SetText(item.PaymentMode);

            SetInfo(Info1Widget, AppStrings.CommonTexts_Value, item.FormattedValue, UIHelper.PrimaryColor);
            SetInfo(Info2Widget, AppStrings.CommonTexts_TotalValue, item.FormattedTotalValue, UIHelper.TextColor);
            // Without a due date the third column is cleared.
            if (item.DueDate.HasValue)
            {
                // A due date today or later keeps the text color, and an earlier one turns to the
                // warning color. Because DateTime.Today is midnight, a due date later today
                // compares as not passed.
                SetInfo(Info3Widget, AppStrings.ReceiptsView_DueDate, item.FormattedDueDate,
                    DateTime.Compare(item.DueDate.Value, DateTime.Today) >= 0 ? UIHelper.TextColor : UIHelper.WarningColor);
            }
            else
            {
                // Blanks the title and value so a due date from a previous bind does not remain on
                // this holder.
                SetInfo(Info3Widget, string.Empty, string.Empty, UIHelper.TextColor);
            }
        }


        /// <inheritdoc />
        protected override (string, string, Color) GetDisplayPropertyInfo(UnpaidInvoiceReceiptRowItem item, string dataMember)
        {
            // Every member yields a null title and value, since there are no panel properties.
            return (Title: null, Value: null, ValueColor: UIHelper.TextColor);
        }
        #endregion

        /// <inheritdoc />
        protected override IList<string> ProvideDisplayProperties()
        {
            // Returning null means no property names are provided for the panel.
            return null;
        }
    }
}
