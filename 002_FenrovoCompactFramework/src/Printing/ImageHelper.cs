namespace Fenrovo.CompactFramework.Printing
{
    /// <summary>
    /// Holds packed 1-bit image data. Width and Height are the padded dimensions, so they can be
    /// larger than the source bitmap, and ImageBytes is laid out as the packing method that built
    /// it chose.
    /// </summary>
    public class ImageInfo
    {
        internal ImageInfo(byte[] bytes, int width, int height)
        {
            this.ImageBytes = bytes;
            this.Width = width;
            this.Height = height;
        }

        /// <summary>
        /// Gets the image bytes.
        /// </summary>
        /// <value>The image bytes.</value>
        public byte[] ImageBytes { get; private set; }

        /// <summary>
        /// Gets the width.
        /// </summary>
        /// <value>The width.</value>
        public int Width { get; private set; }

        /// <summary>
        /// Gets the height.
        /// </summary>
        /// <value>The height.</value>
        public int Height { get; private set; }
    }

    /// <summary>
    /// Calls the Android implementation. Every method returns null when the image cannot be
    /// processed.
    /// </summary>
    public class PrintImageHelper
    {
        /// <summary>
        /// Procesamiento de imagen para impresión matricial.
        /// Saca en el imageBytes bytes de 8 puntos verticales por cada byte (32 bits).
        /// </summary>
        /// <param name="imageFile">Ruta del archivo.</param>
        public static ImageInfo ProcessBitmapVerticalBytes(string imageFile)
        {
            return AndroidPrintImageHelper.ProcessBitmapVerticalBytes(imageFile);
        }

        /// <summary>
        /// Procesamiento de imagen para impresión matricial.
        /// Saca en imageBytes bytes de 8 puntos horizontales por cada byte (32 bits).
        /// </summary>
        /// <param name="imageFile">Ruta del archivo.</param>
        public static ImageInfo ProcessBitmapHorizontalBytes(string imageFile, bool heightMultiple8)
        {
            return AndroidPrintImageHelper.ProcessBitmapHorizontalBytes(imageFile, heightMultiple8);
        }

        /// <summary>
        /// Procesa el QR code y devuelve las propiedades (bitmaps) de la imagen.
        /// Suponiendo una impresora que imprima en vertical.
        /// </summary>
        /// <param name="qrCode">Cadena a codificar como QR.</param>
        /// <param name="width">Ancho y alto del QR.</param>
        public static ImageInfo BuildQRCodeImageVertical(string qrCode, int width)
        {
            return AndroidPrintImageHelper.BuildQRCodeImageVertical(qrCode, width);
        }

        /// <summary>
        /// Procesa el QR code y devuelve las propiedades (bitmaps) de la imagen.
        /// Suponiendo una impresora que imprima en horizontal.
        /// </summary>
        /// <param name="qrCode">Cadena a codificar como QR.</param>
        /// <param name="width">Ancho y alto del QR.</param>
        public static ImageInfo BuildQRCodeImageHorizontal(string qrCode, int width)
        {
            return AndroidPrintImageHelper.BuildQRCodeImageHorizontal(qrCode, width);
        }
    }
}
