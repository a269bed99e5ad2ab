// Stand-in for Xfinium.Pdf.Graphics.PdfStringLayoutOptions (a commercial PDF library): the box a
// text is laid out in and its alignment there.
namespace Xfinium.Pdf.Graphics
{
    public class PdfStringLayoutOptions
    {
        public PdfStringLayoutOptions()
        {
            this.HorizontalAlign = PdfStringHorizontalAlign.Left;
            this.VerticalAlign = PdfStringVerticalAlign.Top;
        }

        public double X { get; set; }

        public double Y { get; set; }

        /// <summary>The box's width; 0 lays the text out on one line per line break.</summary>
        public double Width { get; set; }

        public double Height { get; set; }

        public PdfStringHorizontalAlign HorizontalAlign { get; set; }

        public PdfStringVerticalAlign VerticalAlign { get; set; }
    }

    public enum PdfStringHorizontalAlign
    {
        Left,
        Center,
        Right
    }

    public enum PdfStringVerticalAlign
    {
        Top,
        Middle
    }
}
