// Stand-in for Xfinium.Pdf.PdfFixedDocument (a commercial PDF library): a document of fixed pages
// that is written to a real PDF file through PDFsharp.
using System;
using PdfSharp.Pdf;

namespace Xfinium.Pdf
{
    public class PdfFixedDocument
    {
        private readonly PdfDocument _document;
        private readonly PdfPageCollection _pages;

        public PdfFixedDocument()
        {
            _document = new PdfDocument();
            _pages = new PdfPageCollection(_document);
            this.PdfVersion = PdfVersion.Version_1_7;
        }

        public PdfVersion PdfVersion { get; set; }

        public PdfPageCollection Pages
        {
            get { return _pages; }
        }

        /// <summary>Writes the document to a PDF file; pages still open for drawing are closed first.</summary>
        public void Save(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentNullException(nameof(fileName));
            _pages.CloseAll();
            _document.Version = (int)this.PdfVersion;
            // PDFsharp refuses to save a document without pages; such a document gets one blank
            // page.
            if (_document.PageCount == 0)
                _document.AddPage();
            _document.Save(fileName);
        }
    }
}
