// Stand-in for Xfinium.Pdf.Graphics.PdfStringAppearanceOptions (a commercial PDF library): the
// font, outline pen and fill brush of a text.
namespace Xfinium.Pdf.Graphics
{
    public class PdfStringAppearanceOptions
    {
        public PdfStringAppearanceOptions(PdfUnicodeTrueTypeFont font, PdfPen pen, PdfBrush brush)
        {
            this.Font = font;
            this.Pen = pen;
            this.Brush = brush;
        }

        public PdfUnicodeTrueTypeFont Font { get; set; }

        public PdfPen Pen { get; set; }

        public PdfBrush Brush { get; set; }
    }
}
