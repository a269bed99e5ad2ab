namespace Fenrovo.Taltedex.Business.Model {
    /// <summary>
    /// Stored as a byte. Sale is 0, the value when nothing is set; None (any type) and the
    /// others after Other are used as filters and by the listed documents.
    /// </summary>
    public enum SaleDocumentType : byte {
        Sale,
        ValidatedOrder,
        Other,
        Proforma,
        Receipt,
        None = 255
    }
}
