/*
 * A printable document with date, type, status, template and series, plus an optional linked
 * document. Its methods supply the print configuration and extra objects to print, take an updated
 * configuration back, record the status and copies printed, save, and create or validate the
 * linked document. CurrentCopyNumber and MaxCopiesNumber are settable counters next to the byte
 * Copies value, and two switches govern the series when printing fails.
 */
using System;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.Taltedex.Business.Model.Printing {
    public interface IPrintDocument
        : ITaltedexBusinessObject,
          IIdentityObject,
          IStatusObject {
        DateTime Date { get; }
        DocumentType DocumentType { get; }
        DocumentType LinkedDocumentType { get; }
        IPrintDocument LinkedDocument { get; }
        PrintOperation PrintOperation { get; }
        PrintTemplateInfo PrintTemplate { get; }
        DateTime? PrintDate { get; set; }
        string Series { get; set; }
        DocumentStatus Status { get; set; }
        bool CanInvalidateSeries { get; }
        bool PreserveSeriesOnPrintFailure { get; }
        byte Copies { get; }
        int CurrentCopyNumber { get; set; }
        int MaxCopiesNumber { get; set; }
        PrintConfigurationInfo ProvidePrintConfiguration();
        void UpdateFrom(PrintConfigurationInfo printConfiguration);
        IBusinessObject[] ProvideOtherPrintObjects();
        IPrintDocument Save();
        void UpdatePrintInfo(DocumentStatus status, int nowCopiesPrinted);
        void CreateLinkedDocument(string linkedDocumentSeries, bool useSameTemplate);
        ValidationResult ValidateLinkedDocument();
    }
}
