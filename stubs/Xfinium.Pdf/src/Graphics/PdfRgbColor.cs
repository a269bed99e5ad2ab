// Stand-in for Xfinium.Pdf.Graphics.PdfRgbColor (a commercial PDF library): a colour given by its
// red, green and blue parts (0-255).
using PdfSharp.Drawing;

namespace Xfinium.Pdf.Graphics
{
    public class PdfRgbColor
    {
        public PdfRgbColor(int r, int g, int b)
        {
            this.R = r;
            this.G = g;
            this.B = b;
        }

        public static PdfRgbColor DarkGray
        {
            get { return new PdfRgbColor(169, 169, 169); }
        }

        public int R { get; private set; }

        public int G { get; private set; }

        public int B { get; private set; }

        internal XColor ToXColor()
        {
            return XColor.FromArgb(Clamp(this.R), Clamp(this.G), Clamp(this.B));
        }

        private static int Clamp(int value)
        {
            return value < 0 ? 0 : (value > 255 ? 255 : value);
        }
    }
}
