/*
 * Sends printer output to a file opened for appending. Connect opens the file, EndPrint flushes
 * it, and Disconnect or Dispose closes it. Only new-line escapes are written, so the file holds
 * the text and its line breaks without control sequences.
 */
using System;
using System.IO;

using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.Printing
{
    /// <summary>
    /// Impresora que escribe en un archivo.
    /// </summary>
    public class FilePrinter : BasePrinter
    {
        #region Initialization

        private FileStream _fs;
        private string _filePath;
        #endregion

        #region "IPrinter" implementation

        public override void Connect(string connectionString)
        {
            try
            {
                if (IsConnected)
				{
                     Disconnect();
                }

                // The path is stored before opening so the error message names the file that
                // failed. An existing file is appended to, and a missing one is created.
                _filePath = connectionString;
                _fs = new FileStream(_filePath, FileMode.Append, FileAccess.Write);
            }
            catch (Exception ex)
            {
                throw new PrintingException("Error creating '" + _filePath + "' print file", ex);
            }
        }

        public override void Disconnect()
        {
            if (_fs != null)
			{
                     _fs.Close();
					 _fs.Dispose();
                     _fs = null;
            }
        }

        public override bool IsConnected
        {
            get
            {
                return (_fs != null);
            }
        }

        public override void EndPrint()
        {
            base.EndPrint();
            // Flushes after the base class has written any buffered content to the stream.
            _fs.Flush();
        }

        #endregion

        /// <summary>
        /// Initialize, Finalize, bold and italic escapes from the base class are dropped here, but
        /// bytes passed straight to SendBytes are still written.
        /// </summary>
        public override void SendEscape(PrinterEscapeSequence escape)
        {
            // Nos quedamos solo con los comandos de nueva linea.
            // Solo tienen utilidad a la hora de volcar el archivo en otra impresora (USB, de red) para obtener un formato correcto.
            if (escape == PrinterEscapeSequence.NewLine)
            {
                base.SendEscape(escape);
            }
        }

        protected override void WriteSocket(byte[] writeBuffer, int offset, int length)
        {
            try
            {
                _fs.Write(writeBuffer, offset, length);
            }
            catch (Exception ex)
            {
                throw new PrintingException("Error writing in '" + _filePath + "' print file", ex);
            }
        }

        protected override void OnDispose(bool disposing)
        {
            if (disposing)
            {
                DisposeHelper.DisposeAndNullify(ref _fs);
            }

            base.OnDispose(disposing);
        }
    }
}
