// Stand-in for Xfinium.Pdf.Graphics.PdfImage (a commercial PDF library): an image to draw, with
// its size in pixels.
using PdfSharp.Drawing;

namespace Xfinium.Pdf.Graphics
{
    public abstract class PdfImage
    {
        private readonly XImage _image;

        protected PdfImage(XImage image)
        {
            _image = image;
        }

        internal XImage XImage
        {
            get { return _image; }
        }

        public int Width
        {
            get { return _image.PixelWidth; }
        }

        public int Height
        {
            get { return _image.PixelHeight; }
        }
    }
}
