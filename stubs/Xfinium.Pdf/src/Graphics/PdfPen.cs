// Stand-in for Xfinium.Pdf.Graphics.PdfPen (a commercial PDF library): the colour and width of
// lines and outlines.
using PdfSharp.Drawing;

namespace Xfinium.Pdf.Graphics
{
    public class PdfPen
    {
        public PdfPen(PdfRgbColor color, double width)
        {
            this.Color = color;
            this.Width = width;
        }

        public PdfRgbColor Color { get; set; }

        public double Width { get; set; }

        internal XPen ToXPen()
        {
            return new XPen(this.Color.ToXColor(), this.Width);
        }
    }
}
