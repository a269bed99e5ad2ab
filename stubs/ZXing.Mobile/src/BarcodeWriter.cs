// Stand-in for ZXing.Mobile.BarcodeWriter (ZXing.Net.Mobile, the Android barcode library): a
// ZXing.Net barcode writer whose output is an Android bitmap; ZXing.Net encodes the text into a
// BitMatrix and BitmapRenderer paints it.
using Android.Graphics;

namespace ZXing.Mobile
{
    public class BarcodeWriter : BarcodeWriter<Bitmap>
    {
        public BarcodeWriter()
        {
            this.Renderer = new BitmapRenderer();
        }
    }
}
