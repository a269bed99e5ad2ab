// Stand-in for Xfinium.Pdf.PdfPage (a commercial PDF library): one page, sized in points, with
// the graphics that draw on it (origin at the top left, y growing downwards).
using PdfSharp.Drawing;
using Xfinium.Pdf.Graphics;

namespace Xfinium.Pdf
{
    public class PdfPage
    {
        private readonly PdfSharp.Pdf.PdfPage _page;
        private readonly PdfGraphics _graphics;

        internal PdfPage(PdfSharp.Pdf.PdfPage page)
        {
            _page = page;
            _graphics = new PdfGraphics(page);
        }

        public double Width
        {
            get { return _page.Width.Point; }
        }

        public double Height
        {
            get { return _page.Height.Point; }
        }

        public PdfGraphics Graphics
        {
            get { return _graphics; }
        }
    }
}
