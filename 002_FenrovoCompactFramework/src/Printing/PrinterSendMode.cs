namespace Fenrovo.CompactFramework.Printing {

    /// <summary>
    /// How printer output is sent; passed to IPrinter.Initialize.
    /// </summary>
    public enum PrinterSendMode {

        Default,
        Line,
        Complete
    }

}
