/*
 * Stock document type flags; All is 1+2+4+8 = 15, every named type.
 */
using System;

namespace Fenrovo.Taltedex.Business.Model {
    [Flags()]
    public enum StockDocumentTypes {
        None = 0,
        UnloadingNote = 1,
        StockNote = 2,
        StockAdjustment = 4,
        StockRequest = 8,
        All = UnloadingNote + StockNote + StockAdjustment + StockRequest
    }
}
