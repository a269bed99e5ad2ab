// Stand-in for Xfinium.Pdf.Graphics.PdfUnicodeTrueTypeFont (a commercial PDF library): a TrueType
// font read from a stream, at a size in points, bold and underlined on request; its glyphs are
// embedded in the PDF. The font's bytes are handed to PDFsharp through TrueTypeFontResolver.
using System;
using System.IO;
using PdfSharp.Drawing;

namespace Xfinium.Pdf.Graphics
{
    public class PdfUnicodeTrueTypeFont
    {
        private readonly string _familyName;
        private XFont _font;
        private bool _bold;
        private bool _underline;

        /// <summary>Reads the font from the stream's current position to its end.</summary>
        public PdfUnicodeTrueTypeFont(Stream stream, double size, bool embed)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            byte[] data;
            using (MemoryStream buffer = new MemoryStream())
            {
                stream.CopyTo(buffer);
                data = buffer.ToArray();
            }
            _familyName = TrueTypeFontResolver.Register(data);
            this.Size = size;
        }

        public double Size { get; private set; }

        public bool Bold
        {
            get { return _bold; }
            set
            {
                _bold = value;
                _font = null;
            }
        }

        public bool Underline
        {
            get { return _underline; }
            set
            {
                _underline = value;
                _font = null;
            }
        }

        internal XFont GetXFont()
        {
            if (_font == null)
            {
                XFontStyleEx style = XFontStyleEx.Regular;
                if (_bold)
                    style |= XFontStyleEx.Bold;
                if (_underline)
                    style |= XFontStyleEx.Underline;
                _font = new XFont(_familyName, this.Size, style, new XPdfFontOptions(PdfSharp.Pdf.PdfFontEncoding.Unicode));
            }
            return _font;
        }
    }
}
