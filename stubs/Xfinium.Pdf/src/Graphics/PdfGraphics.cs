// Stand-in for Xfinium.Pdf.Graphics.PdfGraphics (a commercial PDF library): draws text, lines,
// rectangles and images on one page through PDFsharp's XGraphics. CompressAndClose ends the
// drawing on the page; later drawing calls are refused.
using System;
using System.Collections.Generic;
using PdfSharp.Drawing;
using Xfinium.Pdf.Graphics.Text;

namespace Xfinium.Pdf.Graphics
{
    public class PdfGraphics
    {
        private readonly PdfSharp.Pdf.PdfPage _page;
        private XGraphics _graphics;
        private bool _closed;

        internal PdfGraphics(PdfSharp.Pdf.PdfPage page)
        {
            _page = page;
        }

        private XGraphics Target
        {
            get
            {
                if (_closed)
                    throw new InvalidOperationException("The page's graphics have been closed.");
                if (_graphics == null)
                    _graphics = XGraphics.FromPdfPage(_page);
                return _graphics;
            }
        }

        public void DrawLine(PdfPen pen, double x1, double y1, double x2, double y2)
        {
            this.Target.DrawLine(pen.ToXPen(), x1, y1, x2, y2);
        }

        public void DrawRectangle(PdfPen pen, double x, double y, double width, double height)
        {
            this.Target.DrawRectangle(pen.ToXPen(), x, y, width, height);
        }

        public void DrawRectangle(PdfBrush brush, double x, double y, double width, double height)
        {
            this.Target.DrawRectangle(brush.ToXBrush(), x, y, width, height);
        }

        public void DrawImage(PdfImage image, double x, double y, double width, double height)
        {
            this.Target.DrawImage(image.XImage, x, y, width, height);
        }

        /// <summary>
        /// Draws text inside the layout box: broken into lines that fit the box's width (when it
        /// has one), aligned left, centred or right, and placed at the top or the middle of the
        /// box. The text is filled with the brush, or with the pen's colour when there is no brush.
        /// </summary>
        public void DrawString(string text, PdfStringAppearanceOptions appearance, PdfStringLayoutOptions layout)
        {
            XGraphics target = this.Target;
            XFont font = appearance.Font.GetXFont();
            XBrush brush = appearance.Brush != null
                ? appearance.Brush.ToXBrush()
                : new XSolidBrush(appearance.Pen != null ? appearance.Pen.Color.ToXColor() : XColors.Black);

            List<string> lines = PdfTextEngine.BreakLines(target, text ?? string.Empty, font, layout.Width);
            double lineHeight = font.GetHeight();
            double textHeight = lines.Count * lineHeight;

            double y = layout.Y;
            if (layout.VerticalAlign == PdfStringVerticalAlign.Middle && layout.Height > 0)
                y += (layout.Height - textHeight) / 2;

            foreach (string line in lines)
            {
                double lineWidth = target.MeasureString(line, font).Width;
                double x = layout.X;
                if (layout.Width > 0)
                {
                    if (layout.HorizontalAlign == PdfStringHorizontalAlign.Center)
                        x += (layout.Width - lineWidth) / 2;
                    else if (layout.HorizontalAlign == PdfStringHorizontalAlign.Right)
                        x += layout.Width - lineWidth;
                }
                target.DrawString(line, font, brush, x, y, XStringFormats.TopLeft);
                y += lineHeight;
            }
        }

        public void CompressAndClose()
        {
            if (_graphics != null)
            {
                _graphics.Dispose();
                _graphics = null;
            }
            _closed = true;
        }
    }
}
