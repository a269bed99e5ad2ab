// Stand-in for Xfinium.Pdf.Graphics.PdfBrush (a commercial PDF library): the colour that fills
// shapes and text.
using PdfSharp.Drawing;

namespace Xfinium.Pdf.Graphics
{
    public class PdfBrush
    {
        public PdfBrush(PdfRgbColor color)
        {
            this.Color = color;
        }

        public PdfRgbColor Color { get; set; }

        internal XBrush ToXBrush()
        {
            return new XSolidBrush(this.Color.ToXColor());
        }
    }
}
