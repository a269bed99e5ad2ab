/*
 * Stock product filters: van, on document, or All (3) for both.
 */
using System;

namespace Fenrovo.Taltedex.Business.Model {
    [Flags()]
    public enum StockProductFilters {
        None = 0,
        Van = 1,
        OnDocument = 2,
        All = Van + OnDocument
    }
}
