/*
 * Renders one receipt in the receipts list. Icon, texts, status colour, info fields and an
 * optional properties panel are filled from a ReceiptRowItem. The display properties listed by
 * ProvideDisplayProperties are turned into label/value pairs by GetDisplayPropertyInfo. The menu
 * actions come from the presenter, and OnUpdate decides whether the options button is shown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;

using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Properties;

using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Receipts;

namespace Fenrovo.Taltedex.Receipts
{
    internal class ReceiptRowItemHolder : DocumentRowItemHolder<ReceiptRowItem, ReceiptsPresenter>
    {
        /// <summary>
        /// Constructor for the Java-handle case; it sets no property separator, unlike the view
        /// constructor.
        /// </summary>
        public ReceiptRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(
                javaReference, transfer)
        {
        }

        public ReceiptRowItemHolder(View itemView, ReceiptsPresenter presenter) : base(itemView, presenter)
        {
            // Label and value of each property are joined with a single space.
            PropertySeparator = " ";
        }

        public override void InitializeViews()
        {
            base.InitializeViews();

            Info1Widget.SetVisible(true, false);
            Info2Widget.SetVisible(true, false);
            Info3Widget.SetVisible(true, false);
            SpaceRightWidget.SetVisible(true);

            CreatePropertiesPanel(0, 1, -1);
        }

        /// <summary>
        /// Order here is the order of entries in the properties panel.
        /// </summary>
        protected override IList<string> ProvideDisplayProperties()  => new[] {
            nameof(ReceiptRowItem.CustomerFiscalCode),
            nameof(ReceiptRowItem.CustomerRegCom),
            nameof(ReceiptRowItem.CustomerAddressInfo)
        };

        /// <summary>
        /// A data member not matched below gets a null label and a null value in the plain text
        /// colour.
        /// </summary>
        protected override ValueTuple<string, string, Color> GetDisplayPropertyInfo(ReceiptRowItem item, string dataMember)
        {
            string newLabel = null;
            string newValue = null;
            var newColor = UIHelper.TextColor;

            switch (dataMember)
            {
                case nameof(ReceiptRowItem.CustomerFiscalCode) :
                    newLabel = Resources.Customer_FiscalCode;
                    newValue = item.CustomerFiscalCode;
                    break;
                case nameof(ReceiptRowItem.CustomerRegCom) :
                    newLabel = Resources.Customer_RegistrationNo;
                    newValue = item.CustomerRegCom;
                    break;
                case nameof(ReceiptRowItem.CustomerAddressInfo) :
                    newLabel = Resources.CommonTexts_Address;
                    newValue = item.CustomerAddressInfo;
                    break;
            }

            return (newLabel, newValue, newColor);
        }

        protected override async Task OnPerformMenuActionAsync(NavigationAction action, ReceiptRowItem item)
        {
            await Presenter.PerformActionAsync(action, item);
        }

        protected override void OnUpdate(ReceiptRowItem item, bool isExpanded, string highlightedText)
        {
            // Advance receipts get their own icon; the small icon appears only once the receipt is
            // synchronized.
            IconWidget.SetImageResource(item.Advance ? Resource.Drawable.ReceiptAdvanceItemIcon : Resource.Drawable.ReceiptItemIcon);
            IconSmallWidget.SetVisible(item.IsSynchronized);
            Text1Widget.Text = item.CustomerName;
            StringBuilder text2 = new StringBuilder();
            // On a phone the series sits on its own line; elsewhere it is followed by " / ". For
            // example, series "A" gives "A / " plus the date on a tablet, and an empty series adds
            // nothing.
            text2.AppendFormat("{0}{1}", item.Series, string.IsNullOrEmpty(item.Series) ? string.Empty : IsRenderedOnPhone ? System.Environment.NewLine : " / ");
            // In the Today category only the time is shown, since the date is implied; other
            // categories show date and time.
            text2.Append(Presenter.View.SelectedCategory == DocumentsCategory.Today ? item.FormattedReceiptTime : item.FormattedReceiptDateTime);
            if (item.IsMadeByOtherEmployee)
            {
                // Another employee's name goes on a new line on a phone, or after ten spaces on a
                // larger screen.
                if (IsRenderedOnPhone)
                    text2.AppendLine();
                else
                    text2.Append(' ', 10);
                text2.Append(item.Employee);
            }
            Text2Widget.Text = text2.ToString();
            SetDetailsCount(item.FormattedDetailsCount);
            // The checks go in priority order: waiting wins over printed, printed over
            // invalidated. A receipt with none of these flags stays in the disabled colour.
            Color statusColor = UIHelper.TextColorDisabled;
            if (item.IsWaiting)
                statusColor = UIHelper.PrimaryColor;
            else if (item.IsPrinted)
                statusColor = UIHelper.SecondaryColor;
            else if (item.IsInvalidated)
                statusColor = UIHelper.WarningColor;
            SetStatus(item.DocumentStatusName, statusColor);
            SetInfo(Info1Widget, Resources.CommonTexts_TotalValue, item.FormattedValue, UIHelper.PrimaryColor);
            SetInfo(Info2Widget, Resources.CommonTexts_PaymentMode, item.PaymentMode, UIHelper.PrimaryColor);
            // The options button appears only when the presenter returns at least one action; a
            // null presenter or null actions hides it.
            _documentActions = Presenter?.ProvideDocumentActions(item);
            ButtonOptionsWidget.SetVisible(_documentActions?.Items.Count > 0);
            UpdatePropertiesPanel(item);
        }
    }
}
