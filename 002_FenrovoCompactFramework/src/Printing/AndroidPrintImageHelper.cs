/*
 * Turns a bitmap, decoded from a file or generated as a square QR code, into a packed 1-bit byte
 * array for dot printing, wrapped in an ImageInfo with padded width and height. The public entry
 * points only obtain the bitmap, dispose it after use and hand it to one of two private packers.
 * The vertical packer makes one byte per column for each band of 8 rows, and the horizontal packer
 * makes one byte per 8 adjacent pixels of a row. In both, the most significant bit is the top or
 * leftmost pixel, and a set bit means a dark pixel. Any failure while packing yields null instead
 * of an exception.
 */
using System;

using Android.Graphics;

using Fenrovo.CompactFramework.Media;

namespace Fenrovo.CompactFramework.Printing
{

    /// <summary>
    /// Basado en BuildPrintImageAndroid.java
    /// </summary>
    public class AndroidPrintImageHelper
    {
        #region Static members

        /// <summary>
        /// Only the low byte of the ARGB value, the blue channel, is tested: 0xFF7F7F7F counts as
        /// black and 0xFF808080 as white.
        /// </summary>
        private static bool IsBlackPixel(int color)
        {
            return (color & 0xFF) < 0x80;
        }

        /// <summary>
        /// Procesamiento de imagen para impresión matricial.
        /// Saca en el imageBytes bytes de 8 puntos verticales por cada byte (32 bits).
        /// </summary>
        /// <param name="imageFile">Ruta del archivo.</param>
        public static ImageInfo ProcessBitmapVerticalBytes(string imageFile)
        {
            // The bitmap is disposed once packing is done. DecodeFile gives null for a file it
            // cannot decode, and the packer then returns null.
            using (var bitmap = BitmapFactory.DecodeFile(imageFile))
            {
                return ProcessBitmapVerticalBytes(bitmap);
            }
        }

        /// <summary>
        /// Procesamiento de imagen para impresión matricial.
        /// Saca en imageBytes bytes de 8 puntos horizontales por cada byte (32 bits).
        /// </summary>
        /// <param name="imageFile">Ruta del archivo.</param>
        public static ImageInfo ProcessBitmapHorizontalBytes(string imageFile, bool heightMultiple8)
        {
            using (var bitmap = BitmapFactory.DecodeFile(imageFile))
            {
                return ProcessBitmapHorizontalBytes(bitmap, heightMultiple8);
            }
        }

        /// <summary>
        /// Procesa el QR code y devuelve las propiedades (bitmaps) de la imagen.
        /// Suponiendo una impresora que imprima en vertical.
        /// </summary>
        /// <param name="qrCode">Cadena a codificar como QR.</param>
        /// <param name="width">Ancho y alto del QR.</param>
        public static ImageInfo BuildQRCodeImageVertical(string qrCode, int width)
        {
            // The QR bitmap is generated square, width by width, so both packers see equal sides.
            using (var bitmap = ImageHelper.GenerateQRCode(qrCode, width, width))
            {
                return ProcessBitmapVerticalBytes(bitmap);
            }
        }

        /// <summary>
        /// Procesa el QR code y devuelve las propiedades (bitmaps) de la imagen.
        /// Suponiendo una impresora que imprima en horizontal.
        /// </summary>
        /// <param name="qrCode">Cadena a codificar como QR.</param>
        /// <param name="width">Ancho y alto del QR.</param>
        public static ImageInfo BuildQRCodeImageHorizontal(string qrCode, int width)
        {
            using (var bitmap = ImageHelper.GenerateQRCode(qrCode, width, width))
            {
                return ProcessBitmapHorizontalBytes(bitmap, heightMultiple8: true);
            }
        }

        private static ImageInfo ProcessBitmapVerticalBytes(Bitmap bitmap)
        {
            try
            {
                // Width and height are rounded up to whole groups of 8. A 20 x 10 bitmap gives 3
                // byte columns and 2 bands, a padded size of 24 x 16, and a 48-byte buffer with 24
                // bytes per band.
                int bitmapByteWidth = bitmap.Width / 8;
                if (bitmap.Width % 8 > 0)
                {
                    bitmapByteWidth++;
                }

                int bitmapByteHeight = bitmap.Height / 8;
                if (bitmap.Height % 8 > 0)
                {
                    bitmapByteHeight++;
                }

                int bitmapWidth = bitmapByteWidth * 8;
                int bitmapHeight = bitmapByteHeight * 8;

                byte[] bits = new byte[] { 128, 64, 32, 16, 8, 4, 2, 1 };
                // Holds one band of up to 8 rows with a stride of bitmap.Width, so pixel (i, j) of
                // the band sits at i + j * Width.
                int[] pixels = new int[8 * bitmap.Width];

                byte[] imageBytes = new byte[bitmapWidth * bitmapByteHeight];
                for (int iByteY = 0; iByteY < bitmapByteHeight; iByteY++)
                {
                    // The last band may be shorter than 8 rows. For the 10-row example it has 2,
                    // so only bits 128 and 64 can be set and the rest stay 0.
                    int bitmapPixelHeight = bitmap.Height - iByteY * 8;
                    if (bitmapPixelHeight > 8)
                    {
                        bitmapPixelHeight = 8;
                    }

                    bitmap.GetPixels(pixels, 0, bitmap.Width, 0, iByteY * 8, bitmap.Width, bitmapPixelHeight);
                    for (int i = 0; i < bitmap.Width; i++)
                    {
                        imageBytes[iByteY * bitmapWidth + i] = 0;
                        for (int j = 0; j < bitmapPixelHeight; j++)
                        {
                            int k = i + j * bitmap.Width;
                            if (IsBlackPixel(pixels[k]))
                            {
                                imageBytes[iByteY * bitmapWidth + i] |= bits[j];
                            }
                        }
                    }
                    // Padding columns past the real width are written as blank bytes, so each band
                    // keeps the padded stride.
                    for (int i = bitmap.Width; i < bitmapWidth; i++)
                    {
                        imageBytes[iByteY * bitmapWidth + i] = 0;
                    }
                }

                return new ImageInfo(imageBytes, bitmapWidth, bitmapHeight);
            }
            catch (Exception)
            {
                // Any exception, including one raised by a null bitmap, reaches the caller as a
                // null ImageInfo.
                return null;
            }
        }

        private static ImageInfo ProcessBitmapHorizontalBytes(Bitmap bitmap, bool heightMultiple8)
        {
            try
            {
                int bitmapByteWidth = bitmap.Width / 8;
                if (bitmap.Width % 8 > 0)
                {
                    bitmapByteWidth++;
                }

                int bitmapByteHeight = bitmap.Height / 8;
                if (bitmap.Height % 8 > 0)
                {
                    bitmapByteHeight++;
                }

                int bitmapWidth = bitmapByteWidth * 8;
                // With heightMultiple8, a 10-row bitmap reports height 16 and the buffer gets 3 x
                // 16 = 48 bytes; otherwise it stays at 10 rows and 30 bytes. Padding rows are
                // never visited and keep the zeros of the new array.
                int bitmapHeight = heightMultiple8 ? bitmapByteHeight * 8 : bitmap.Height;

                byte[] bits = new byte[] { 128, 64, 32, 16, 8, 4, 2, 1 };
                // Holds a single pixel row, fetched once per row.
                int[] pixels = new int[bitmap.Width];

                byte[] imageBytes = new byte[bitmapByteWidth * bitmapHeight];
                for (int iByteY = 0; iByteY < bitmap.Height; iByteY++)
                {
                    bitmap.GetPixels(pixels, 0, bitmap.Width, 0, iByteY, bitmap.Width, 1);
                    for (int iByteX = 0; iByteX < bitmapByteWidth; iByteX++)
                    {
                        // The last byte of a row may cover fewer than 8 pixels. At width 20 it
                        // covers 4, filling bits 128 to 16 and leaving the low bits blank.
                        int bitmapPixelWidth = bitmap.Width - iByteX * 8;
                        if (bitmapPixelWidth > 8)
                        {
                            bitmapPixelWidth = 8;
                        }

                        for (int j = 0; j < bitmapPixelWidth; j++)
                        {
                            if (IsBlackPixel(pixels[iByteX * 8 + j]))
                            {
                                imageBytes[iByteY * bitmapByteWidth + iByteX] |= bits[j];
                            }
                        }
                    }
                }

                return new ImageInfo(imageBytes, bitmapWidth, bitmapHeight);
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion
    }
}
