namespace Fenrovo.Taltedex.Business.Model {
    /// <summary>
    /// Stored as a byte. Sale is 0, the value when nothing is set.
    /// </summary>
    public enum SaleDocumentType : byte {
        Sale,
        ValidatedOrder,
        Other
    }
}
