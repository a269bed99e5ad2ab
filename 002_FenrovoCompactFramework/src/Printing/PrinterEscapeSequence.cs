namespace Fenrovo.CompactFramework.Printing {
    /// <summary>
    /// Keys of the escape-sequence byte table passed to IPrinter.Initialize. Values start at 1, so
    /// a zero value matches no member.
    /// </summary>
    public enum PrinterEscapeSequence {
        Initialize = 0x01,
        Finalize = 0x02,
        NewLine = 0x03,
        BoldSelected = 0x04,
        BoldUnselected = 0x05,
        ItalicSelected = 0x06,
        ItalicUnselected = 0x07
    }

}
