using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Printing;

namespace Fenrovo.Taltedex.Presenters.Printing
{
    /// <summary>
    /// List of documents to print, carrying the print configuration.
    /// </summary>
    public interface IPrintDocumentsView : Documents.IDocumentsView
    {
        #region Proprietati

        /// <summary>
        /// Pentru a nu mai stoca in variabile flag-ul de controlare.
        /// </summary>
        PrintConfigurationInfo PrintConfiguration { get; set; }
        #endregion

    }
}
