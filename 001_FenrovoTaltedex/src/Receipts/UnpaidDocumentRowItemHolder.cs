/*
 * Binds one unpaid document row (unpaid invoice, sale or packaging) to its list row views.
 * InitializeViews fixes which widgets show, builds a hidden properties panel and hooks the small
 * icon's click. OnUpdate fills the texts, icons, colors and three info columns from the item. The
 * panel gets its rows from ProvideDisplayProperties, and GetDisplayPropertyInfo supplies each
 * row's title, value and color. A small-icon click asks the presenter, under its view lock, to
 * show more info, and OnShowMoreInfoAsync toggles the panel while keeping the large unconfirmed
 * label in step with it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Views;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Receipts;

using AppStrings = Fenrovo.Taltedex.Properties.Resources;

namespace Fenrovo.Taltedex.Receipts
{
    /// <inheritdoc />
    /// <summary>
    /// Provides view components for single row.
    /// </summary>
    internal class UnpaidDocumentRowItemHolder : DocumentDetailRowItemHolder<UnpaidDocumentRowItem, IUnpaidInvoicesPresenter>
    {
        #region [Initialization]

        /// <inheritdoc />
        public UnpaidDocumentRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public UnpaidDocumentRowItemHolder(View itemView, IUnpaidInvoicesPresenter presenter) : base(itemView, presenter)
        {
        }

        public override void InitializeViews()
        {
            base.InitializeViews();
            
            ButtonMoreWidget.SetVisible(true, true);
            Text2Widget.SetVisible(true, true);
            Info3Widget.SetVisible(true, true);
            // Off phone layouts the due-date column gets LinearLayout weight 1.7, which widens it
            // against its siblings, because OnUpdate puts the date and the overdue days on one
            // line there.
            if (!IsRenderedOnPhone)
                ((Info3Widget.LayoutParameters) as Android.Widget.LinearLayout.LayoutParams).Weight = 1.7f;
            InfoLargeWidget.SetVisible(false, true);

            PropertySeparator = Environment.NewLine;
            CreatePropertiesPanel(0, 3, -1);

            // The panel starts hidden; OnShowMoreInfoAsync toggles it, and OnUpdate reads its
            // visibility to decide whether the large unconfirmed label shows.
            PropertiesPanel.SetVisible(false, true);
            // The handler reads BindedItem when clicked rather than capturing an item, and Dispose
            // removes this subscription.
            IconSmallWidget.Click += _iconSmall_Click;
        }

        protected override void Dispose(bool disposing)
        {
            // The unsubscribe runs only for managed disposal and only when the widget exists.
            if (disposing && IconSmallWidget != null)
                IconSmallWidget.Click -= _iconSmall_Click;
            base.Dispose(disposing);
        }

        #endregion

        #region [Update Members]

        protected override void OnUpdate(UnpaidDocumentRowItem item, bool isExpanded, string highlightedText)
        {
            // The layout may have no checkbox; when it does, the checkbox shows only if the
            // presenter allows selection.
            if (CheckBoxWidget != null)
                CheckBoxWidget.Visibility = Presenter.ShouldAllowSelection ? ViewStates.Visible : ViewStates.Gone;
            UpdateSelection(item, item.BusinessObject.IsActive);
            IconSmallWidget.SetImageResource(Resource.Drawable.ic_unconfirmed);
            // The unconfirmed icon shows only for items with unconfirmed info, and tapping it
            // triggers _iconSmall_Click.
            IconSmallWidget.SetVisible(item.ShouldDisplayUnconfirmedInfo, true);
            Text1Widget.SetHighlightedText(item.CustomerName, highlightedText);
            // The customer name is drawn in the primary color when the document belongs to the
            // current customer.
            Text1Widget.SetTextColor(item.ForCurrentCustomer
                ? UIHelper.PrimaryColor
                : UIHelper.TextColor);
            // Example: series "FV" gives "FV / " plus the formatted date, with the employee name
            // on a second line only when it is non-empty.
            Text2Widget.SetHighlightedText(item.Series + " / " + item.FormattedDate +
                (!string.IsNullOrEmpty(item.EmployeeName) ? Environment.NewLine + item.EmployeeName : String.Empty),
                highlightedText);
            Text2Widget.SetTextColor(UIHelper.TextColor);

            // Packaging is checked before sale, so an item flagged as both shows as packaging;
            // anything else shows as an unpaid invoice.
            if (item.IsPackaging)
            {
                IconWidget.SetImageResource(Resource.Drawable.ic_packaging);
                InfoSmallWidget.SetText(AppStrings.UnpaidDocumentType_Packaging);
            }
            else if (item.IsSale)
            {
                IconWidget.SetImageResource(Resource.Drawable.ic_sale_receipt);
                InfoSmallWidget.SetText(AppStrings.UnpaidDocumentType_Sale);
            }
            else
            {
                IconWidget.SetImageResource(Resource.Drawable.ic_receipt_unpaid);
                InfoSmallWidget.SetText(AppStrings.UnpaidDocumentType_UnpaidInvoice);
            }

            SetInfo(Info1Widget, AppStrings.CommonTexts_TotalValue, item.FormattedTotalValue, UIHelper.PrimaryColor);
            SetInfo(Info2Widget, AppStrings.ReceiptsView_Unpaid, item.FormattedUnpaidValue,
                (item.UnpaidValue > 0) ? UIHelper.WarningColor : UIHelper.TextColor);
            // Example: with OverdueDays 5 on a tablet this gives the due date, a space, then "(+"
            // with the formatted days and ")". With 0 the parentheses hold the localized "today"
            // text with no plus, and negative days get no plus either. The column turns to the
            // warning color only when the days are positive.
            SetInfo(Info3Widget, AppStrings.ReceiptsView_DueDate, 
                $"{item.FormattedDueDate}{(IsRenderedOnPhone ? Environment.NewLine : " ")}({(item.OverdueDays > 0 ? "+" : "")}{(item.OverdueDays == 0 ? AppStrings.CommonTexts_Today : item.FormattedOverdueDays)})",
                (item.OverdueDays > 0) ? UIHelper.WarningColor : UIHelper.TextColor);
           
            // The text is cleared with null when there is no unconfirmed value to show.
            InfoLargeWidget.SetText(item.ShouldDisplayUnconfirmed ? UIHelper.BuildLabelText(AppStrings.ReceiptsView_Unconfirmed, item.FormattedUnconfirmedValue, Environment.NewLine) : null);
            // The large label shows only when there is an unconfirmed value and the properties
            // panel is expanded, matching the toggle in OnShowMoreInfoAsync.
            InfoLargeWidget.SetVisible((item.ShouldDisplayUnconfirmed && (PropertiesPanel.Visibility == ViewStates.Visible)), true);

            UpdatePropertiesPanel(item);
        }

        /// <inheritdoc />
        protected override IList<string> ProvideDisplayProperties()
        {
            // These names are the keys that GetDisplayPropertyInfo switches on, and their order
            // here is the order of the panel rows.
            return new List<string>
            {
                nameof(UnpaidDocumentRowItem.FormattedPaidValue),
                nameof(UnpaidDocumentRowItem.FormattedCashValue),
                nameof(UnpaidDocumentRowItem.FormattedIssueDays)
            };
        }

        /// <inheritdoc />
        protected override (string, string, Color) GetDisplayPropertyInfo(UnpaidDocumentRowItem item, string dataMember)
        {
            // A member not handled below falls through with a null title and value and the plain
            // text color.
            string text = null;
            string title = null;
            Color valueColor = UIHelper.TextColor;

            switch (dataMember)
            {
                case nameof(UnpaidDocumentRowItem.FormattedPaidValue):
                    title = AppStrings.ReceiptsView_Paid;
                    text = item.FormattedPaidValue;
                    if (item.PaidValue > 0)
                        valueColor = UIHelper.PrimaryColor;
                    break;
                case nameof(UnpaidDocumentRowItem.FormattedCashValue):
                    title = AppStrings.ReceiptsView_Cash;
                    text = item.FormattedCashValue;
                    if (item.CashValue > 0)
                        valueColor = UIHelper.PrimaryColor;
                    break;
                case nameof(UnpaidDocumentRowItem.FormattedIssueDays):
                    title = AppStrings.ReceiptsView_Issue;
                    text = item.FormattedIssueDays;
                    break;
            }

            return (Title: title, Value: text, ValueColor: valueColor);
        }

        protected override async Task OnShowMoreInfoAsync(UnpaidDocumentRowItem item)
        {
            // The state is read before toggling, so !currentlyExpanded is the panel's state after
            // the toggle.
            bool currentlyExpanded = PropertiesPanel.Visibility == ViewStates.Visible;
            PropertiesPanel.ToggleVisibility(true, false, false);
            if (item.ShouldDisplayUnconfirmed)
                InfoLargeWidget.SetVisible(!currentlyExpanded, true);
            await Task.CompletedTask;
        }

        #endregion

        #region [Events]

        private async void _iconSmall_Click(object sender, EventArgs e)
        {
            // If the presenter refuses the view lock the click is ignored; once the lock is taken,
            // finally releases it even when the call throws.
            if (!Presenter.AquireViewLock(true))
                return;
            try
            {
                // The request is made only when the presenter is the concrete
                // UnpaidInvoicesPresenter.
                if (Presenter is UnpaidInvoicesPresenter presenter)
                {
                    await Presenter.ShowMoreInfoAsync(BindedItem as UnpaidDocumentRowItem);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are passed to the view's handler instead of escaping an async void
                // method, where they could not be observed by a caller.
                await ((Fenrovo.CompactFramework.Presentation.IPresentationView)Presenter.View).HandleExceptionAsync(ex);
            }
            finally
            {
                Presenter.ReleaseViewLock();
            }
        }
        #endregion
    }
}
