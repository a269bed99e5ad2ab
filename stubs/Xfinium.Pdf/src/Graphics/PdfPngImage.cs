// Stand-in for Xfinium.Pdf.Graphics.PdfPngImage (a commercial PDF library): an image read from a
// PNG file (PDFsharp also reads JPEG and BMP files given here).
using PdfSharp.Drawing;

namespace Xfinium.Pdf.Graphics
{
    public class PdfPngImage : PdfImage
    {
        public PdfPngImage(string fileName)
            : base(XImage.FromFile(fileName))
        {
        }
    }
}
