/*
 * Print document line with a settable position index.
 */
namespace Fenrovo.Taltedex.Business.Model.Printing {
    public interface IPrintDocumentDetail {
        int IndexNo { get; set; }
    }
}
