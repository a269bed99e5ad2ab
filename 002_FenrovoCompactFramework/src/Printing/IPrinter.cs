/*
 * Byte-level printer contract. Initialize takes a code page, a send mode, a table that maps each
 * escape sequence to raw bytes, and optional character substitutions. The other members connect
 * with a connection string and disconnect. They also enclose output between BeginPrint and
 * EndPrint, and send text, spaces, newlines, escapes, character boxes and raw bytes.
 */
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.Runtime;

namespace Fenrovo.CompactFramework.Printing {
    public interface IPrinter : IDisposable {

        void Initialize(
            int codePage,
            PrinterSendMode sendMode,
            IDictionary<PrinterEscapeSequence, byte[]> escapeSequences,
            IDictionary<char, char> charMappings = null);

        void Connect(string connectionString);
        void Disconnect();

        bool IsConnected { get; }

        void BeginPrint();
        void EndPrint();

        void SetTextStyle(bool bold, bool italic);

        void SendNewLine();
        /// <summary>
        /// SendNewLines takes a byte, so one call covers at most 255 newlines.
        /// </summary>
        void SendNewLines(byte count);

        void SendSpaces(int count);

        void SendEscape(PrinterEscapeSequence escape);

        void SendString(string text);

        void SendCharBox(string charBox, int length);

        void SendBytes(byte[] buffer);
        void SendBytes(byte[] buffer, int offset, int length);

    }

}
