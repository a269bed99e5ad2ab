// Stand-in for Xfinium.Pdf.PdfPageCollection (a commercial PDF library): the pages of a
// PdfFixedDocument; Add appends a new page of the default size (A4).
using System.Collections.Generic;
using PdfSharp.Pdf;

namespace Xfinium.Pdf
{
    public class PdfPageCollection
    {
        private readonly PdfDocument _document;
        private readonly List<PdfPage> _pages = new List<PdfPage>();

        internal PdfPageCollection(PdfDocument document)
        {
            _document = document;
        }

        public int Count
        {
            get { return _pages.Count; }
        }

        public PdfPage this[int index]
        {
            get { return _pages[index]; }
        }

        public PdfPage Add()
        {
            PdfPage page = new PdfPage(_document.AddPage());
            _pages.Add(page);
            return page;
        }

        internal void CloseAll()
        {
            foreach (PdfPage page in _pages)
                page.Graphics.CompressAndClose();
        }
    }
}
