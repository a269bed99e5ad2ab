// Stand-in for ZXing.Mobile.MobileBarcodeScanner (ZXing.Net.Mobile's camera scanner). The headless
// host has no camera: Scan answers as a device without one (null), unless the person running the
// app named a picture as the device's "barcode" input (Android.Host --barcode PICTURE); then
// ZXing.Net decodes the barcode in that picture.
using System;
using System.IO;
using System.Threading.Tasks;
using SkiaSharp;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner
    {
        public Task<Result> Scan()
        {
            string path;
            if (!Android.Hosting.Device.Inputs.TryGetValue("barcode", out path) || !File.Exists(path))
                return Task.FromResult<Result>(null);

            using (var bitmap = SKBitmap.Decode(path))
            {
                if (bitmap == null)
                    return Task.FromResult<Result>(null);
                var pixels = bitmap.Copy(SKColorType.Bgra8888);
                var source = new RGBLuminanceSource(pixels.Bytes, pixels.Width, pixels.Height, RGBLuminanceSource.BitmapFormat.BGRA32);
                var reader = new BarcodeReaderGeneric { AutoRotate = true };
                reader.Options.TryHarder = true;
                return Task.FromResult(reader.Decode(source));
            }
        }
    }
}
