using System.Collections.Generic;
using System.IO;
using System.Text;

using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.Properties;

namespace Fenrovo.CompactFramework.Printing
{
    /// <summary>
    /// Implementa funcionalidades básicas de impresión de texto.
    /// </summary>
    public abstract class BasePrinter : IPrinter, System.IDisposable
    {
        #region Fields

        protected PrinterSendMode _sendMode;
        protected IDictionary<PrinterEscapeSequence, byte[]> _escapeSequences;
        protected IDictionary<char, char> _charMappings;
        protected Encoding _textEncoding;
        private byte[] _spacesBuffer;
        private byte[] _writeBuffer;
        private StringBuilder _bufferMappings;
        private MemoryStream _memoryStream;
        private bool _isBold;
        private bool _isItalic;

        // De momento a fijo. Podría ser configurable, pero por ahora no es necesario
        private const int MAX_BUFFER_LEN = 512;

        #endregion

        #region Initialization
        
        public abstract void Connect(string connectionString);
        public abstract void Disconnect();
        public abstract bool IsConnected { get; }
        protected abstract void WriteSocket(byte[] writeBuffer, int offset, int length);

        protected BasePrinter()
        {
            // Code page 850 is the default until Initialize replaces it. On Android this relies on
            // the encoding being available at run time.
            _textEncoding = Encoding.GetEncoding(850);
        }

        /// <summary>
        /// Must be called before any Send method. Until then the buffers, the escape table and the
        /// memory stream are all null.
        /// </summary>
        public void Initialize(int codePage, PrinterSendMode sendMode,
            IDictionary<PrinterEscapeSequence, byte[]> escapeSequences,
            IDictionary<char, char> charMappings = null)
        {
            _textEncoding = Encoding.GetEncoding(codePage);
            _sendMode = sendMode;
            _escapeSequences = escapeSequences;
            _charMappings = charMappings;

            // Inicializamos el buffer de espacios. Para un uso generico
            // Nota: El máximo de KDL30 es de 42 caracteres, por lo tanto cabe holgadamente
            _spacesBuffer = new byte[MAX_BUFFER_LEN];

            // Inicializamos el buffer temporal de escritura.
            _writeBuffer = new byte[MAX_BUFFER_LEN];

            // Este no lo vamos a reciclar, porque lo limpiarémos (this.bufferMappings.Length = 0;).
            _bufferMappings = new StringBuilder(MAX_BUFFER_LEN);

            for (int i = 0; i < _spacesBuffer.Length; i++)
            {
                _spacesBuffer[i] = (byte)' ';
            }

            // No stream is created for any other mode. That mode is taken to be the default value,
            // which SendBytes writes straight to the socket.
            switch (_sendMode)
            {
                case PrinterSendMode.Line:
                    _memoryStream = new MemoryStream(MAX_BUFFER_LEN);
                    break;

                case PrinterSendMode.Complete:
                    _memoryStream = new MemoryStream(4000);
                    break;
            }
        }
        #endregion

        #region "IPrinter" implementation

        /// <summary>
        /// Start a new print process. If SendMode is Complete destroys the previous buffer.
        /// </summary>
        public virtual void BeginPrint()
        {
            SendEscape(PrinterEscapeSequence.Initialize);
        }

        /// <summary>
        /// End the print process. If SendMode is Complete, after that the buffer will be sent.
        /// </summary>
        public virtual void EndPrint()
        {
            SendEscape(PrinterEscapeSequence.Finalize);

            if (_sendMode == PrinterSendMode.Complete || _sendMode == PrinterSendMode.Line)
            {
                // GetBuffer returns the internal array, which can be longer than the data, so only
                // Length bytes are sent. The stream is then reset for reuse without reallocating.
                WriteSocket(_memoryStream.GetBuffer(), 0, (int)_memoryStream.Length);

                _memoryStream.Seek(0, SeekOrigin.Begin);
                _memoryStream.SetLength(0);
            }
        }

        /// <summary>
        /// Set the text formatting parameters.
        /// </summary>
        /// <param name="isBold">If set to <c>true</c> is bold.</param>
        /// <param name="isItalic">If set to <c>true</c> is italics.</param>
        public void SetTextStyle(bool isBold, bool isItalic)
        {
            // Escape codes are sent only when the style changes. If not connected, the new state
            // is still stored but no code is ever sent for it.
            if (_isBold != isBold)
            {
                _isBold = isBold;
                if (IsConnected)
                {
                    SendEscape(_isBold ? PrinterEscapeSequence.BoldSelected : PrinterEscapeSequence.BoldUnselected);
                }
            }

            if (_isItalic != isItalic)
            {
                _isItalic = isItalic;
                if (IsConnected)
                {
                    SendEscape(_isItalic ? PrinterEscapeSequence.ItalicSelected : PrinterEscapeSequence.ItalicUnselected);
                }
            }
        }

        /// <summary>
        /// Send the new line character.
        /// </summary>
        public void SendNewLine()
        {
            SendEscape(PrinterEscapeSequence.NewLine);

            if (_sendMode == PrinterSendMode.Line)
            {
                // In Line mode each completed line is flushed to the socket, including the NewLine
                // escape just buffered.
                WriteSocket(_memoryStream.GetBuffer(), 0, (int)_memoryStream.Length);

                _memoryStream.Seek(0, SeekOrigin.Begin);
                _memoryStream.SetLength(0);
            }
        }

        /// <summary>
        /// Send the specified number of new line characters.
        /// </summary>
        /// <param name="count">Number of lines.</param>
        public void SendNewLines(byte count)
        {
            for (int i = 0; i < count; i++)
            {
                SendNewLine();
            }
        }

        /// <summary>
        /// Send the specified number of space characters.
        /// </summary>
        /// <param name="count">Number of spaces.</param>
        public void SendSpaces(int count)
        {
            // count must not exceed the 512-byte spaces buffer, or the send will go out of range.
            SendBytes(_spacesBuffer, 0, count);
        }

        /// <summary>
        /// Sends the escape.
        /// </summary>
        /// <param name="escape">Escape character to send.</param>
        public virtual void SendEscape(PrinterEscapeSequence escape)
        {
            byte[] escapeBytes = GetEscapeSequence(escape);
            if (escapeBytes != null && escapeBytes.Length > 0)
            {
                SendBytes(escapeBytes);
            }
        }

        /// <summary>
        /// Send the value of one string.
        /// </summary>
        /// <param name="text">String to send.</param>
        public void SendString(string text)
        {
            string textMapped = DoReplaceCharMappings(text);

            // The encoded text must fit in the 512-byte write buffer. Longer text, or text that
            // encodes to more bytes, throws.
            int lenEncoded = _textEncoding.GetBytes(textMapped, 0, textMapped.Length, _writeBuffer, 0);
            SendBytes(_writeBuffer, 0, lenEncoded);
        }

        /// <summary>
        /// Send a char box (single char repeated several times).
        /// </summary>
        public void SendCharBox(string charBox, int length)
        {
            // Strings that are not exactly one character are silently ignored. length is limited
            // to 512.
            if (charBox.Length == 1)
            {
                // Drawing line -> Sending byte by byte
                _textEncoding.GetBytes(charBox, 0, 1, _writeBuffer, 0);
                for (int i = 1; i < length; i++)
                {
                    _writeBuffer[i] = _writeBuffer[0];
                }

                SendBytes(_writeBuffer, 0, length);
            }
        }

        /// <summary>
        /// Sends all the specified bytes.
        /// </summary>
        /// <param name="buffer">Array of bytes to send.</param>
        public void SendBytes(byte[] buffer)
        {
            SendBytes(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Sends the specified bytes.
        /// </summary>
        /// <param name="buffer">Array of bytes to send.</param>
        /// <param name="offset">Offset to start.</param>
        /// <param name="length">Length of sent bytes.</param>
        public void SendBytes(byte[] buffer, int offset, int length)
        {
            // The default enum value means the bytes go straight to the socket. Every other mode
            // buffers them in _memoryStream.
            if (_sendMode == default(PrinterSendMode))
            {
                WriteSocket(buffer, offset, length);
            }
            else
            {
                _memoryStream.Write(buffer, offset, length);
            }
        }
        #endregion

        #region Protected methods

        protected string DoReplaceCharMappings(string text)
        {
            // The builder is shared, so this method is not reentrant and not thread safe.
            _bufferMappings.Length = 0;
            _bufferMappings.Append(text);

            if (_charMappings != null)
            {
                // Replacements run in dictionary order, so chained mappings such as a→b and b→c
                // depend on the enumeration order.
                foreach (var mapping in _charMappings)
                {
                    _bufferMappings.Replace(mapping.Key, mapping.Value);
                }
            }

            return _bufferMappings.ToString();
        }

        protected byte[] GetEscapeSequence(PrinterEscapeSequence escape)
        {
            byte[] bytes;

            // Throws if Initialize has not supplied an escape table.
            if (_escapeSequences.TryGetValue(escape, out bytes))
            {
                return bytes;
            }

            return null;
        }
        #endregion

        protected virtual void OnDispose(bool disposing)
        {
            if (disposing)
            {
                _spacesBuffer = null;
                _writeBuffer = null;
                _textEncoding = null;
                DisposeHelper.DisposeAndNullify(ref _memoryStream);
            }
        }

        public void Dispose()
        {
            OnDispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
