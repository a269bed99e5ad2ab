/*
 * Binds one sale document row in the detail layout: customer name, a reference-and-date line,
 * employee name, an optional due date, and three money totals. The checkbox, more button and
 * properties panel are hidden. The display-property hooks return empty values, so no extra
 * properties are listed.
 */
using Android.Runtime;
using Android.Views;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Properties;
using FenrovoResources = Fenrovo.Taltedex.Properties.Resources;
using System;
using Android.Widget;
using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;
using Android.Graphics;
using UIHelper = Fenrovo.CompactFramework.UI.UIHelper;

namespace Fenrovo.Taltedex.Documents
{
    /// <summary>
    /// Presenter-aware detail holder; SaleDocumentsFragment passes its presenter when creating each
    /// holder.
    /// </summary>
    class SaleDocumentRowItemHolder : DocumentDetailRowItemHolder<SaleDocumentRowItem, IListPresenter>
    {
        public SaleDocumentRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public SaleDocumentRowItemHolder(View itemView, IListPresenter presenter)
            : base(itemView, presenter)
        {
        }

        public override void InitializeViews()
        {
            base.InitializeViews();

            ButtonMoreWidget.SetVisible(false);
            Text2Widget.SetVisible(true); // Le numéro d'ordre ou le no de ref de réception

            Info3Widget.SetVisible(true);
            // On non-phone layouts the third info widget gets layout weight 2, taking twice the
            // share of a weight-1 sibling. The cast requires its parent to be a LinearLayout.
            if (!IsRenderedOnPhone)
                ((LinearLayout.LayoutParams)Info3Widget.LayoutParameters).Weight = 2;

            PropertiesPanel.SetVisible(false);
        }

        /// <summary>
        /// The reference shown depends on type. Receipts use Series and fall back to LinkID; other
        /// types use OrderID and fall back to LinkID. For example, a receipt with a null Series and
        /// LinkID "L7" shows "L7 / " followed by the date.
        /// </summary>
        protected override void OnUpdate(SaleDocumentRowItem item, bool isExpanded, string highlightedText)
        {
            // Null-checked because not every layout has a checkbox. It is hidden on every update
            // because SaleDocumentsFragment turns selection off.
            if (CheckBoxWidget != null)
                CheckBoxWidget.SetVisible(false);

            // Customer name
            Text1Widget.SetHighlightedText(item.CustomerName, highlightedText);
            Text1Widget.SetTextColor(UIHelper.TextColor);

            //  Receipt number or ref no if any
            Text2Widget.SetHighlightedText((item.BusinessObject.Type == SaleDocumentType.Receipt ? item.Series ?? item.LinkID : item.OrderID ?? item.LinkID) +
                                           " / " + item.FormattedDate, highlightedText);
            Text2Widget.SetTextColor(UIHelper.TextColor);

            IconWidget.SetImageResource(Resource.Drawable.custom_customer_order);

            // Employee name
            InfoSmallWidget.SetHighlightedText(item.EmployeeName, highlightedText);

            // The due date is shown only if the layout has the widget and a due date is set;
            // otherwise the widget, if present, is hidden.
            if (InfoLargeWidget != null && item.BusinessObject.DueDate.HasValue)
            {
                // Due date
                InfoLargeWidget.SetVisible(true);
                InfoLargeWidget.SetText(UIHelper.BuildLabelText(Resources.ReceiptsView_DueDate, item.FormattedDueDate), true);
            }
            else if (InfoLargeWidget != null)
                InfoLargeWidget.SetVisible(false);

            // Total excl tax
            SetInfo(Info1Widget, FenrovoResources.CommonTexts_Value, item.FormattedValue, UIHelper.PrimaryColor);

            // Total VAT
            SetInfo(Info2Widget, FenrovoResources.CommonTexts_VATValue, item.FormattedVatValue, UIHelper.TextColor);

            // Total incl VAT
            SetInfo(Info3Widget, FenrovoResources.CommonTexts_TotalValue, item.FormattedTotalValue, UIHelper.PrimaryColor);
        }

        /// <summary>
        /// No extra display properties exist, since ProvideDisplayProperties returns null, so this
        /// yields a null label and value with the default text colour.
        /// </summary>
        protected override (string, string, Color) GetDisplayPropertyInfo(SaleDocumentRowItem item, string dataMember)
        {
            return (null, null, UIHelper.TextColor);
        }

        protected override IList<string> ProvideDisplayProperties()
        {
            return null;
        }
    }
}
