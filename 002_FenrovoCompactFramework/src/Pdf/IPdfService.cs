/*
 * Factory and lifecycle for PDF documents. Callers can check IsAvailable and set the default and
 * output paths. The other methods create a document, optionally with header and footer image
 * files, and then prepare, save and open it in a view.
 */
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.CompactFramework.Pdf {

    public interface IPdfService {

        bool IsAvailable { get; }

        void SetDefaultPath(string defaultPath);
        void SetOutputPath(string outputPath);

        IPdfDocument CreateDocument(string fileName);
		IPdfDocument CreateDocument(string fileName, string headerFilePath, string footerFilePath);

        void PrepareDocument(IPdfDocument document);
        void SaveDocument(IPdfDocument document);
        void OpenDocument(IPdfDocument document, IView view);
    }

}
