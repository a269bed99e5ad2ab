/*
 * Wraps a PrintDocument as a list row, exposing its date, series and status as display strings.
 * Status changes go through methods that raise a change notification only when the status really
 * differs. A static check decides which print actions a row allows. Rows also report whether a
 * series has been assigned and which image name fits the inner document.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Printing;
using Fenrovo.Taltedex.Business.Model.Receipts;
using Fenrovo.Taltedex.Business.Model.Sales;

namespace Fenrovo.Taltedex.Presenters.Printing
{
    public class PrintDocumentRowItem : RowItem<PrintDocumentRowItem, PrintDocument>    
    {
        #region Public Constants
        public const string FormattedDateProperty = "FormattedDate";
        public const string StatusProperty = "Status";
        public const string SeriesProperty = "Series";
        #endregion

        #region Constructors

        public PrintDocumentRowItem()
        {
        }

        public PrintDocumentRowItem(PrintDocument printDocument) : base(printDocument)
        {
        }

        #endregion

        #region Public Properties

        public string FormattedDate
        {
            get
            {
                return Utilities.FormatShortDateAndTime(BusinessObject.Date);
            }
        }

        public string Series
        {
            get
            {
                return BusinessObject.Series;
            }
        }

        public string Status
        {
            get
            {
                return TypeHelper.GetEnumFriendlyName(typeof(DocumentStatus), BusinessObject.Status);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sales map to one of two image names depending on whether they are returns, and receipts
        /// map to a third. Any other inner document, including null, yields null.
        /// </summary>
        public string GetSpecificImageDocument()
        {
            var docSale = BusinessObject.InnerDocument as Sale;
            if (docSale != null)
            {
                if (docSale.IsReturn)
                {
                    return "ReturnPlaceholder";
                }

                return "SalePlaceholder";
            }

            var receipt = BusinessObject.InnerDocument as Receipt;
            if (receipt != null)
            {
                return "MainReceipt";
            }

            return null;
        }

        /// <summary>
        /// A null row supports nothing. Print needs Waiting or Confirmed status, Reprint needs
        /// Printed status, and every other action is refused.
        /// </summary>
        public static bool SupportsAction(PrintDocumentRowItem rowItem, PrintDocumentsAction action)
        {
            if (rowItem == null)
            {
                return false;
            }

            switch (action)
            {
                case PrintDocumentsAction.Print:
                    {
                        var status = rowItem.BusinessObject.Status;
                        return status == DocumentStatus.Waiting || status == DocumentStatus.Confirmed;
                    }

                case PrintDocumentsAction.Reprint:
                    {
                        var status = rowItem.BusinessObject.Status;
                        return status == DocumentStatus.Printed || status == DocumentStatus.Printed;
                    }

                default:
                    return false;
            }
        }

        /// <summary>
        /// Assigning the same status again sends no StatusProperty notification, so bound views are
        /// not refreshed needlessly.
        /// </summary>
        public void Update(DocumentStatus documentStatus)
        {
            if (documentStatus != BusinessObject.Status)
            {
                BusinessObject.Status = documentStatus;
                OnPropertyChanged(StatusProperty);
            }
        }

        /// <summary>
        /// The status is synced and notified exactly as in Update. The business object's own
        /// UpdatePrintInfo is always called, even when the status did not change, so the copy count
        /// is recorded every time.
        /// </summary>
        public void UpdatePrintInfo(DocumentStatus documentStatus, int nowCopiesPrinted)
        {
            if (documentStatus != BusinessObject.Status)
            {
                BusinessObject.Status = documentStatus;
                OnPropertyChanged(StatusProperty);
            }

            BusinessObject.UpdatePrintInfo(documentStatus, nowCopiesPrinted);
        }

        /// <summary>
        /// A series counts as set only when it is non-empty and not the "?" placeholder.
        /// </summary>
        public bool IsSeriesSetted()
        {
            return !string.IsNullOrEmpty(BusinessObject.Series) && BusinessObject.Series != "?";
        }

        #endregion
    }
}
