// Stand-in for Xfinium.Pdf.PdfVersion (a commercial PDF library): the PDF version written; the
// value is the version number times ten, as PDFsharp takes it.
namespace Xfinium.Pdf
{
    public enum PdfVersion
    {
        Version_1_7 = 17
    }
}
