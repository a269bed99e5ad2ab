/*
 * Wraps an IPrintDocument in a TaltedexBusinessObject so it can be handled as a business object,
 * while every interface member reads, writes or calls through to the wrapped instance. The wrapper
 * keeps no state besides that reference, so any change made through it lands on the inner
 * document.
 */
using System;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Model.Receipts;
using Fenrovo.Taltedex.Business.Model.Sales;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Printing
{
    public class PrintDocument: TaltedexBusinessObject<PrintDocument>, IPrintDocument
    {
        /// <summary>
        /// Set once in the constructor and dereferenced by every member.
        /// </summary>
        private readonly IPrintDocument _printDocument;

        public PrintDocument(IPrintDocument printDocument)
        {
            _printDocument = printDocument;
        }

        /// <summary>
        /// ID always mirrors the inner document, and any assignment to it is discarded.
        /// </summary>
        public override int ID {
            get { return _printDocument.ID;}
            set { }
        }


        public IPrintDocument InnerDocument { get { return _printDocument; } }


        /// <summary>
        /// Derived from Status rather than stored, so it follows status changes made through Status
        /// or UpdatePrintInfo.
        /// </summary>
        public bool IsPrinted { get { return _printDocument.Status == DocumentStatus.Printed; } }
        public DateTime Date { get { return _printDocument.Date; } }
        public DocumentType DocumentType { get { return _printDocument.DocumentType; } }
        public PrintOperation PrintOperation { get { return _printDocument.PrintOperation; } }
        public PrintTemplateInfo PrintTemplate { get { return _printDocument.PrintTemplate; } }
        public DateTime? PrintDate
        {
            get
            {
                return _printDocument.PrintDate;
            }
            set { _printDocument.PrintDate = value; }
        }
        public string Series
        {
            get { return _printDocument.Series; }
            set { _printDocument.Series = value; }
        }
        public DocumentType LinkedDocumentType { get { return _printDocument.LinkedDocumentType; } }
        public IPrintDocument LinkedDocument
        {
            get
            {
                return _printDocument.LinkedDocument;
            }
        }
        public DocumentStatus Status
        {
            get { return _printDocument.Status; }
            set { _printDocument.Status = value; }
        }

        public bool CanInvalidateSeries
        {
            get { return _printDocument.CanInvalidateSeries; }
        }

        public bool PreserveSeriesOnPrintFailure
        {
            get { return _printDocument.PreserveSeriesOnPrintFailure; }
        }

        public const string QRCodeProperty = "PrintQRCode";

        public byte Copies
        {
            get { return _printDocument.Copies; }
        }

        public int CurrentCopyNumber
        {
            get { return _printDocument.CurrentCopyNumber; }
            set { _printDocument.CurrentCopyNumber = value; }
        }

        public int MaxCopiesNumber
        {
            get { return _printDocument.MaxCopiesNumber; }
            set { _printDocument.MaxCopiesNumber = value; }
        }

        /// <summary>
        /// The configuration is built by the inner document, not by this wrapper.
        /// </summary>
        public PrintConfigurationInfo ProvidePrintConfiguration()
        {
            return _printDocument.ProvidePrintConfiguration();
        }

        public IBusinessObject[] ProvideOtherPrintObjects()
        {
            return _printDocument.ProvideOtherPrintObjects();
        }

        /// <summary>
        /// Returns whatever the inner Save returns; the result is not wrapped in a new
        /// PrintDocument.
        /// </summary>
        public IPrintDocument Save()
        {
            return _printDocument.Save();
        }

        /// <summary>
        /// Status and copy-count bookkeeping are carried out entirely by the inner document.
        /// </summary>
        public void UpdatePrintInfo(DocumentStatus status, int nowCopiesPrinted)
        {
            _printDocument.UpdatePrintInfo(status, nowCopiesPrinted);
        }

        public void UpdateFrom(PrintConfigurationInfo printConfiguration)
        {
            _printDocument.UpdateFrom(printConfiguration);
        }

        /// <summary>
        /// The linked document is created by the inner document and is afterwards reachable through
        /// LinkedDocument.
        /// </summary>
        public void CreateLinkedDocument(string linkedDocumentSeries, bool useSameTemplate)
        {
            _printDocument.CreateLinkedDocument(linkedDocumentSeries, useSameTemplate);
        }

        public ValidationResult ValidateLinkedDocument()
        {
            return _printDocument.ValidateLinkedDocument();
        }
    }
}
