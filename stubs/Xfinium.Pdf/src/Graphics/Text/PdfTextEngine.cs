// Stand-in for Xfinium.Pdf.Graphics.Text.PdfTextEngine (a commercial PDF library): measures text
// the way PdfGraphics.DrawString lays it out (lines broken at spaces to fit a width).
using System.Collections.Generic;
using System.Text;
using PdfSharp.Drawing;

namespace Xfinium.Pdf.Graphics.Text
{
    public static class PdfTextEngine
    {
        private static XGraphics _measure;

        /// <summary>The height of the text broken into lines no wider than width (0: no limit).</summary>
        public static double GetStringHeight(string text, PdfUnicodeTrueTypeFont font, double width)
        {
            XFont xfont = font.GetXFont();
            List<string> lines;
            lock (typeof(PdfTextEngine))
            {
                if (_measure == null)
                    _measure = XGraphics.CreateMeasureContext(new XSize(10000, 10000), XGraphicsUnit.Point, XPageDirection.Downwards);
                lines = BreakLines(_measure, text ?? string.Empty, xfont, width);
            }
            return lines.Count * xfont.GetHeight();
        }

        /// <summary>
        /// Splits the text at its line breaks, then at spaces so that each line fits the width; a
        /// word wider than the width is cut between characters.
        /// </summary>
        internal static List<string> BreakLines(XGraphics graphics, string text, XFont font, double width)
        {
            List<string> lines = new List<string>();
            foreach (string paragraph in text.Replace("\r\n", "\n").Split('\n'))
            {
                if (width <= 0 || graphics.MeasureString(paragraph, font).Width <= width)
                {
                    lines.Add(paragraph);
                    continue;
                }
                StringBuilder line = new StringBuilder();
                foreach (string word in paragraph.Split(' '))
                {
                    string candidate = line.Length == 0 ? word : line + " " + word;
                    if (graphics.MeasureString(candidate, font).Width <= width)
                    {
                        line.Clear().Append(candidate);
                        continue;
                    }
                    if (line.Length > 0)
                    {
                        lines.Add(line.ToString());
                        line.Clear();
                    }
                    string rest = word;
                    while (rest.Length > 0 && graphics.MeasureString(rest, font).Width > width)
                    {
                        int fit = 1;
                        while (fit < rest.Length && graphics.MeasureString(rest.Substring(0, fit + 1), font).Width <= width)
                            fit++;
                        lines.Add(rest.Substring(0, fit));
                        rest = rest.Substring(fit);
                    }
                    line.Append(rest);
                }
                lines.Add(line.ToString());
            }
            return lines;
        }
    }
}
