/*
 * Lists print documents from a pluggable provider and prints them through a printing service, one
 * document at a time. PerformPrinting initializes the printer from the PrintMode setting, then
 * runs InternalPrint for each row. For a first print, InternalPrint validates series via
 * CheckDocument, and PrepareDocumentPrinting assigns series numbers and saves the document.
 * InternalPrint then sends copies to the printer, and CommitDocumentPrinting records the copy
 * count. The active and linked document series are cached in fields that these steps share, so
 * they must run in this order for each row. The printer is reset and the navigation actions are
 * refreshed after every run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Printing;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Printing;
using Fenrovo.Taltedex.Business.Model.Sales;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Configuration;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Printing
{
    using Documents = Business.Model.Documents;
    
    public class PrintDocumentsPresenter : DocumentsPresenter<PrintDocument, PrintDocumentRowItem, IPrintDocumentsView>
    {
        #region Private Fields

        private readonly IPrintingService _printingService;
        private readonly IPermissionsService _permissionsService;
        private readonly IOperationService _operationService;
        /// <summary>
        /// Lazily filled by ActiveDocumentSeries and cleared in OnUnloadData, so it is looked up
        /// again after a reload.
        /// </summary>
        private Documents.DocumentSeries _activeDocumentSeries;
        /// <summary>
        /// Set per document by CheckDocument and read later by PrepareDocumentPrinting for the same
        /// document.
        /// </summary>
        private Documents.DocumentSeries _linkedDocumentSeries;

        // UI Actions
        private const string ActionPrintAll = "ActionPrintAll";

        private const string ActionChooseBluetoothPrinter = "ActionChooseBluetoothPrinter";
        #endregion

        #region Constructors

        public PrintDocumentsPresenter(IOperationService operationService, IPrintingService printingService, IPermissionsService permissionsService)
        {
            _operationService = operationService;
            _printingService = printingService;
            _permissionsService = permissionsService;
        }

        #endregion

        #region Public Properties

        public IPrintDocumentProvider DocumentProvider
        {
            get;
            set;
        }

        /// <summary>
        /// Returns null when the print configuration has no series. Otherwise the first read
        /// resolves and caches the series, and later reads return the cached value unchanged.
        /// </summary>
        protected Documents.DocumentSeries ActiveDocumentSeries
        {
            get
            {
                if (_activeDocumentSeries == null && View.PrintConfiguration.HasSeries)
                {
                    PrintLayoutInfo layout = PrintLayoutInfo.GetByID(View.PrintConfiguration.PrintLayoutID);
                    _activeDocumentSeries = _operationService.DocumentManager.GetActiveDocumentSeries(layout.DocumentType, layout.ID);
                    // When no series is active and the series cannot be edited, the configured
                    // proposed series is loaded directly.
                    if (_activeDocumentSeries == null && !View.PrintConfiguration.EditableSeries)
                    {
                        _activeDocumentSeries = Documents.DocumentSeries.GetBySeries(View.PrintConfiguration.ProposedSeries, layout.DocumentType);
                    }

                    // Moves the counter so that the next number matches the proposed series. For
                    // example, a proposed number of 17 with CurrentNumber 15 adds 2 to Counter.
                    if (_activeDocumentSeries != null && !string.IsNullOrEmpty(View.PrintConfiguration.ProposedSeries))
                    {
                        int proposedNumber = Documents.DocumentSeries.GetNumber(Documents.DocumentSeries.DeduceNumberPart(View.PrintConfiguration.ProposedSeries, _activeDocumentSeries.DocumentType));
                        _activeDocumentSeries.Counter += (proposedNumber - _activeDocumentSeries.CurrentNumber);
                    }
                }

                return _activeDocumentSeries;
            }
        }

        /// <summary>
        /// True only on Android with Bluetooth print mode. RefreshActions uses it to show or hide
        /// the printer-choice action.
        /// </summary>
        public bool ShouldDisplayBluetoothSettings
        {
            get
            {
                return Device.Current.Platform == TargetPlatform.Android &&
                    ApplicationContext.Current.GetSetting<PrintMode>("PrintMode") == PrintMode.Bluetooth;
            }
        }

        /// <summary>
        /// When true, InternalPrint sends all copies in one call instead of pausing between copies.
        /// </summary>
        public bool ContinuousPrinting
        {
            get
            {
                return ApplicationContext.Current.GetSetting<bool>("ContinuousPrinting");
            }
        }
        #endregion

        #region Presenter Overrides

        public override void ConfigureView()
        {
            View.ShowDocumentsCategories = false;
            View.Title = Resources.Printing_DocumentsCaption;
            View.AddNavigationActions(new NavigationAction[]
            {
                new NavigationAction(ActionPrintAll, Resources.Printing_PrintAll, null, null) { AlwaysShown = true, Visible = true, ImageName = "ActionPrint" },
                new NavigationAction(ActionChooseBluetoothPrinter, Resources.Printing_ConfigurationCaption, null, null) { AlwaysShown = true, Visible = true, ImageName = ActionChooseBluetoothPrinter }
            });
        }

        /// <summary>
        /// With no provider set, an empty collection is returned.
        /// </summary>
        protected override BusinessObjectCollection<PrintDocumentRowItem> ProvideListItems()
        {
            BindingList<PrintDocumentRowItem> result = new BindingList<PrintDocumentRowItem>();

            if (DocumentProvider != null)
            {
                foreach (var printDocument in DocumentProvider.GetPrintDocuments())
                {
                    result.Add(new PrintDocumentRowItem(printDocument));
                }
            }

            return new BusinessObjectCollection<PrintDocumentRowItem>(result);
        }

        public override void RebindData()
        {
            if (Items.IsNullOrEmpty())
            {
                View.SetDataBinding(Items);
            }
        }

        /// <summary>
        /// Action visibility depends on the loaded Items, so it is refreshed only after the base
        /// load finishes.
        /// </summary>
        protected async override Task OnEndLoadListDataAsync()
        {
            await base.OnEndLoadListDataAsync();
            RefreshActions();
        }

        /// <summary>
        /// Print all passes the whole Items list to PerformPrinting. Action names that match
        /// neither case are ignored.
        /// </summary>
        public override async Task PerformActionAsync(NavigationAction action)
        {
            switch (action.Name)
            {
                case ActionPrintAll:
                    await PerformPrinting(Items);
                    break;

                case ActionChooseBluetoothPrinter:
                    await ShowPrinterSettings();
                    break;
            }
        }

        protected override Task OnShowDocumentAsync(PrintDocumentRowItem documentItem)
        {
            //Do nothing
            return Task.CompletedTask;
        }

        protected override string FormatFooter(long count)
        {
            return Utilities.FormatCount(count, Resources.CommonTexts_Document, Resources.CommonTexts_DocumentPlural);
        }

        /// <summary>
        /// Clearing the cached series forces ActiveDocumentSeries to resolve it again on the next
        /// load.
        /// </summary>
        protected override void OnUnloadData()
        {
            base.OnUnloadData();
            _activeDocumentSeries = null;
            View.SetDataBinding(null);
        }

        /// <summary>
        /// Change notifications are suppressed while both actions are updated and turned back on at
        /// the end, so the view is not notified for each single change.
        /// </summary>
        private void RefreshActions()
        {
            View.SuppressNavigationActionsChangeNotifications = true;

            NavigationAction action = View.GetNavigationAction(ActionPrintAll);
            if (action != null)
            {
                // Print all is visible when at least one row allows its relevant action, which is
                // Reprint for rows already printed and Print for the others.
                action.Visible = !Items.IsNullOrEmpty() && Items.Any(item => this.CanPerformAction(item.BusinessObject.IsPrinted ? PrintDocumentsAction.Reprint : PrintDocumentsAction.Print, item));
            }

            action = View.GetNavigationAction(ActionChooseBluetoothPrinter);
            if (action != null)
            {
                action.Visible = this.ShouldDisplayBluetoothSettings;
            }

            View.SuppressNavigationActionsChangeNotifications = false;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns false when printing must not go ahead. Receipts skip all checks. A consumed
        /// active series blocks printing with a warning. When a linked document type exists, a
        /// usable linked series is found, activated or chosen by the user, and then the linked
        /// document is validated.
        /// </summary>
        private async Task<bool> CheckDocument(PrintDocumentRowItem documentItem)
        {
            // Reset first, so a previous document's linked series never leaks into this one. It
            // stays null for receipts and for documents without a linked type.
            _linkedDocumentSeries = null;
            if (documentItem.BusinessObject.DocumentType == DocumentType.Receipt)
                return true;

            if (ActiveDocumentSeries != null && ActiveDocumentSeries.IsConsumed)
            {
                await View.ShowWarningAsync(Resources.Printing_ConsumedDocumentSeries);
                return false;
            }

            bool isValid = true;

            if (documentItem.BusinessObject.LinkedDocumentType != DocumentType.Unspecified)
            {
                // Note-type linked documents are looked up without a print layout. All other
                // linked types use the configured layout.
                int? printLayoutID = documentItem.BusinessObject.LinkedDocumentType == DocumentType.Note ? null : (int?)View.PrintConfiguration.PrintLayoutID;
                _linkedDocumentSeries = _operationService.DocumentManager.GetActiveDocumentSeries(documentItem.BusinessObject.LinkedDocumentType, printLayoutID);

                // When no active linked series is usable, the choice depends on how many
                // unconsumed series exist: none gives a warning and fails, one is activated
                // automatically, and more than one opens the series view.
                if (_linkedDocumentSeries == null || _linkedDocumentSeries.IsConsumed)
                {
                    var documentSeriesCollection = Business.Model.Documents.DocumentSeries.GetNotConsumed(documentItem.BusinessObject.LinkedDocumentType, printLayoutID);
                    if (documentSeriesCollection.Count == 0)
                    {
                        _linkedDocumentSeries = null;
                        string linkedDocName = Business.Model.Documents.DocumentTypeInfo.GetByDocumentType(documentItem.BusinessObject.LinkedDocumentType).Name;
                        await View.ShowWarningAsync(string.Format(Resources.Printing_UnavailableDocumentSeries, linkedDocName));
                        isValid = false;
                    }
                    else if (documentSeriesCollection.Count == 1)
                    {
                        _operationService.DocumentManager.ActivateDocumentSeries(documentSeriesCollection[0]);
                        _linkedDocumentSeries = documentSeriesCollection[0];
                    }
                    else
                    {
                        // The user must activate a series in this view, after which the active
                        // series is read again. It may still be null if none was activated.
                        IDocumentSeriesView builderView = GetView<IDocumentSeriesView>();
                        builderView.DocumentType = documentItem.BusinessObject.LinkedDocumentType;
                        builderView.PrintLayout = printLayoutID.HasValue ? Business.Model.Printing.PrintLayoutInfo.GetByID(printLayoutID.Value) : null;
                        builderView.MandatorySeriesActivation = true;
                        await View.DisplayPresentationViewAsync(builderView);
                        _linkedDocumentSeries = _operationService.DocumentManager.GetActiveDocumentSeries(documentItem.BusinessObject.LinkedDocumentType, printLayoutID);
                    }
                }

                // A linked-document validation message is shown even when the result is valid.
                // Validity comes from ValidateLinkedDocument alone and overrides nothing set
                // earlier in this branch.
                if (_linkedDocumentSeries != null)
                {
                    ValidationResult linkedDocumentValidation = documentItem.BusinessObject.ValidateLinkedDocument();
                    isValid = linkedDocumentValidation.IsValid;
                    if (!string.IsNullOrEmpty(linkedDocumentValidation.Message))
                    {
                        await View.ShowWarningAsync(linkedDocumentValidation.Message);
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// Writes isPrintingLinkedDocument back to the caller. On a first print it assigns series,
        /// marks the document Printed, saves it and replaces the business object with the saved
        /// copy. On both first print and reprint it sets the row status to Printed and prepares a
        /// QR code for sales.
        /// </summary>
        private void PrepareDocumentPrinting(PrintDocumentRowItem documentItem, bool reprint, ref bool isPrintingLinkedDocument)
        {
            if (documentItem.BusinessObject.LinkedDocumentType != DocumentType.Unspecified)
            {
                // The linked document is printed with this one only when the print template's
                // linked type for this document type matches the document's own linked type.
                isPrintingLinkedDocument = documentItem.BusinessObject.LinkedDocumentType == View.PrintConfiguration.PrintTemplate.FindLinkedDocument(documentItem.BusinessObject.DocumentType);
            }

            if (!reprint)
            {
                Documents.DocumentSeries documentSeries = null;
                // documentSeries stays null when a series is already set or none is active, so
                // the save does not consume a new number.
                if (View.PrintConfiguration.HasSeries && !documentItem.IsSeriesSetted() && ActiveDocumentSeries != null)
                {
                    documentSeries = ActiveDocumentSeries;
                    documentItem.BusinessObject.Series = documentSeries.GetProposedSeries();
                    if (_linkedDocumentSeries != null)
                    {
                        documentItem.BusinessObject.CreateLinkedDocument(_linkedDocumentSeries.GetProposedSeries(), isPrintingLinkedDocument);
                    }
                }

                // Status and print date are set before saving, so the saved copy carries them.
                documentItem.BusinessObject.Status = DocumentStatus.Printed;
                documentItem.BusinessObject.PrintDate = DateTime.Now;

                // A linked document that is printed together with this one takes the same status
                // and print date.
                if (isPrintingLinkedDocument && documentItem.BusinessObject.LinkedDocument != null)
                {
                    documentItem.BusinessObject.LinkedDocument.Status = documentItem.BusinessObject.Status;
                    documentItem.BusinessObject.LinkedDocument.PrintDate = documentItem.BusinessObject.PrintDate;
                }

                IPrintDocument printDocumentUpdate = _operationService.DocumentManager.SavePrintDocument(documentItem.BusinessObject, documentSeries, _linkedDocumentSeries);
                // The row now wraps the saved document, so later steps work on the saved
                // InnerDocument.
                documentItem.BusinessObject = new PrintDocument(printDocumentUpdate);
            }

            // Sends the Status notification if the status changed. On a reprint the status is
            // already Printed, so nothing is raised.
            documentItem.Update(DocumentStatus.Printed);

            // Save QRCode if sale 
            var sale = documentItem.BusinessObject.InnerDocument as Sale;
            // QR-code preparation only applies when the inner document is a Sale.
            if (sale != null)
            {
                _operationService.SaleManager.PrepareQRCode(sale);
            }
        }

        /// <summary>
        /// Status is always recorded as Printed, whatever the print outcome was.
        /// </summary>
        private void CommitDocumentPrinting(PrintDocumentRowItem documentItem, bool isPrinted, bool reprint, bool isPrintingLinkedDocument)
        {   
            var curStatus = DocumentStatus.Printed;
            // The count is measured from the copies already recorded before this run. For example,
            // if Copies is 2 and the printer moved CurrentCopyNumber to 5, then 3 copies are
            // recorded.
            var copiesPrinted = documentItem.BusinessObject.InnerDocument.CurrentCopyNumber - documentItem.BusinessObject.InnerDocument.Copies;

            documentItem.UpdatePrintInfo(curStatus, copiesPrinted);
            if (isPrintingLinkedDocument)
            {
                documentItem.BusinessObject.LinkedDocument?.UpdatePrintInfo(curStatus, copiesPrinted);
            }
        }

        /// <summary>
        /// Documents of type Note also need the authorization that matches the action, either
        /// reprint or print receipts. For every document the row's own status rules must also allow
        /// the action.
        /// </summary>
        public bool CanPerformAction(PrintDocumentsAction action, PrintDocumentRowItem rowItem)
        {
            if (rowItem == null)
            {
                return false;
            }

            bool result = true;
            if (rowItem.BusinessObject.DocumentType == DocumentType.Note)
            {
                result = action == PrintDocumentsAction.Reprint ? _operationService.ConfigurationService.Authorization.CanReprintReceipts() : _operationService.ConfigurationService.Authorization.CanPrintReceipts();
            }

            return result && PrintDocumentRowItem.SupportsAction(rowItem, action);
        }

        /// <summary>
        /// Builds a connection string from the PrintMode setting and initializes the printing
        /// service. Any problem is shown to the user, and the method returns true only when
        /// initialization succeeded.
        /// </summary>
        private async Task<bool> InitializePrinter(DocumentType docType)
        {
            string connectionString = null;
            bool canContinue = false;
            string errorMessage = string.Empty;
            PrintMode printMode = ApplicationContext.Current.GetSetting<PrintMode>("PrintMode");
            switch (printMode)
            {
                case PrintMode.TextFile:
                    // Text-file mode writes to a new file in external storage, named from the
                    // document type and the current timestamp, and needs storage permission.
                    connectionString = Path.Combine(Device.Current.ExternalStoragePath, string.Format("{0}_{1}.txt", docType.ToString(), DateTime.Now.ToString("yyyy.MM.dd_HH.mm.ss")));

                    if (!await _permissionsService.TryAquirePermissionAsync(Permission.Storage))
                    {
                        errorMessage = "Storage permission denied.";
                    }

                    break;

                case PrintMode.Bluetooth:
                    // Bluetooth mode cannot continue without a stored device address.
                    string bluetoothAddress = LocalSettings.Instance.BluetoothAddress;

                    if (string.IsNullOrEmpty(bluetoothAddress))
                    {
                        errorMessage = Resources.Printing_MissingBluetoothAddress;
                    }
                    else
                    {
                        connectionString = bluetoothAddress;
                    }

                    break;

                default:
                    errorMessage = Resources.Printing_InvalidPrintMode;
                    break;
            }

            if (string.IsNullOrEmpty(errorMessage))
            {
                try
                {
                    // Initialization runs off the calling thread. Printing exceptions show their
                    // message as a warning, and any other exception goes to the view's general
                    // handler.
                    await Task.Run(() => _printingService.Initialize(connectionString, printMode));
                    canContinue = true;
                }
                catch (Exception e)
                {
                    PrintingException printingException = e as PrintingException;
                    if (printingException != null)
                    {
                        await View.ShowWarningAsync(printingException.Message);
                    }
                    else
                    {
                        await View.HandleExceptionAsync(e);
                    }
                }
            }
            else
            {
                await View.ShowWarningAsync(errorMessage);
            }

            return canContinue;
        }

        /// <summary>
        /// Performs printing asynchronously using the printing service
        /// </summary>
        /// <param name="rowItems">Documents to print</param>
        public async Task PerformPrinting(IList<PrintDocumentRowItem> rowItems)
        {
            // A print run already in progress blocks a second run.
            if (View.IsBusy)
            {
                return;
            }

            try
            {
                View.IsBusy = true;
                View.UpdateOverlayView("Printer initialization starting ...");
                // The printer is set up once, using the first row's document type, for every row
                // in the list.
                DocumentType docType = rowItems[0].BusinessObject.DocumentType;
                if (await InitializePrinter(docType))
                {
                    View.UpdateOverlayView("Printing ...");

                    foreach (var rowItem in rowItems)
                    {
                        // Rows already in Printed status are reprinted and skip the series checks.
                        // A false result stops the remaining rows.
                        if (!await InternalPrint(rowItem, rowItem.BusinessObject.Status == DocumentStatus.Printed))
                        {
                            break;
                        }                        
                    }
                }
            }
            finally
            {
                // Runs whether or not printing succeeded, so the printer is reset and the busy
                // state and overlay are cleared even after an exception.
                ResetPrinter();
                View.IsBusy = false;
                await View.HideOverlayViewAsync();

                RefreshActions();
            }
        }

        /// <summary>
        /// The Bluetooth settings view is opened with the configured mobile printer and lets it
        /// save its own settings. The view is disposed when closed.
        /// </summary>
        private async Task ShowPrinterSettings()
        {
            using (IBluetoothSettingsView view = GetView<IBluetoothSettingsView>())
            {
                view.MobilePrinterID = ApplicationContext.Current.GetSetting<int>("MobilePrinterID");
                view.ShouldLoadSaveSettings = true;
                await View.DisplayPresentationViewAsync(view, PredefinedButtons.Save | PredefinedButtons.Cancel);
            }
        }

        private void ResetPrinter()
        {
            _printingService.Reset();
        }

        /// <summary>
        /// Performs printing asynchronously using the printing service
        /// </summary>
        /// <param name="rowItem">Document to print</param>
        /// <param name="isReprinting">Determines if the document is reprinted</param>
        private async Task<bool> InternalPrint(PrintDocumentRowItem rowItem, bool isReprinting)
        {
            // Returns whether the batch may go on to the next row. A first print stops at a failed
            // CheckDocument before anything is saved.
            bool isPrintingLinkedDocument = false;
            if (!isReprinting)
            {
                if (!await this.CheckDocument(rowItem))
                {
                    return false;
                }
            }
            
            bool canContinue = true;

            PrepareDocumentPrinting(rowItem, isReprinting, ref isPrintingLinkedDocument);
            IPrintDocument docPrint = rowItem.BusinessObject.InnerDocument;

            // A reprint always prints one copy, and a first print uses the configured copy count.
            int numberCopies = isReprinting ? 1 : View.PrintConfiguration.Copies;
            // The copy range continues from copies already printed. For example, Copies 2 and 3
            // new copies give MaxCopiesNumber 5, with CurrentCopyNumber starting at 2.
            docPrint.MaxCopiesNumber = docPrint.Copies + numberCopies;
            docPrint.CurrentCopyNumber = docPrint.Copies;
            bool isPrinted = false;

            try
            {
                // Continuous mode sends every copy in one call. Otherwise copies go out one at a
                // time, and from the second copy on the user must confirm an info message first.
                if (ContinuousPrinting)
                {
                    await Task.Run(() => _printingService.Print(docPrint, (byte)numberCopies));
                    isPrinted = true;
                }
                else
                {
                    for (byte idx = 1; idx <= numberCopies; idx++)
                    {
                        if (idx > 1)
                        {
                            await View.ShowInfoAsync(Resources.Printing_ContinuePrinting);
                        }
                        
                        await Task.Run(() => _printingService.Print(docPrint, 1));
                        isPrinted = true;
                    }
                }

                await View.ShowInfoAsync(Resources.Printing_PrintFinished);
            }
            catch (Exception e)
            {
                // A printing exception shows a warning and lets the batch continue. Any other
                // exception is passed to the view's handler and stops the batch.
                PrintingException printingException = e as PrintingException;
                if (printingException != null)
                {
                    await View.ShowWarningAsync(printingException.Message);
                    canContinue = true;
                }
                else
                {
                    await View.HandleExceptionAsync(e);
                    canContinue = false;
                }
            }

            // Runs after both success and failure, so the copy count is recorded in either case.
            this.CommitDocumentPrinting(rowItem, isPrinted, isReprinting, isPrintingLinkedDocument);
            return canContinue;
        }
        #endregion
    }
}
