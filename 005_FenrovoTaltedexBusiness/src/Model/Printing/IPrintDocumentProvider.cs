/*
 * Source of the documents to print, returned as a sequence.
 */
using System.Collections.Generic;

namespace Fenrovo.Taltedex.Business.Model.Printing {
    public interface IPrintDocumentProvider {
        IEnumerable<PrintDocument> GetPrintDocuments();
    }
}
