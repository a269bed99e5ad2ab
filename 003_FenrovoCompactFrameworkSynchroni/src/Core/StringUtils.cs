using System.Text;

namespace Fenrovo.CompactFramework.Synchronization.Core
{
    /// <summary>
    /// Converts between strings and their bytes in a Windows code page number, as the protocol
    /// carries text (65001 = UTF-8, 1252 = Western, 27001 = plain ASCII).
    /// </summary>
    public static class StringUtils
    {
        private const int AsciiCodePage = 27001;

        static StringUtils()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public static Encoding GetEncoding(int codePage)
        {
            if (codePage == AsciiCodePage)
                return Encoding.ASCII;
            if (codePage == 65001)
                return new UTF8Encoding(false);
            return Encoding.GetEncoding(codePage);
        }

        /// <summary>
        /// Returns null for a null string.
        /// </summary>
        public static byte[] StringToASCIIArray(int codePage, string text)
        {
            if (text == null)
                return null;
            return GetEncoding(codePage).GetBytes(text);
        }

        /// <summary>
        /// Returns null for a null array.
        /// </summary>
        public static string ASCIIArrayToString(int codePage, byte[] data)
        {
            if (data == null)
                return null;
            return ASCIIArrayToString(codePage, data, 0, data.Length);
        }

        public static string ASCIIArrayToString(int codePage, byte[] data, int offset, int count)
        {
            if (data == null)
                return null;
            return GetEncoding(codePage).GetString(data, offset, count);
        }
    }
}
