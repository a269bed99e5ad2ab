/*
 * Carries the data for opening PrintDocumentsActivity. It holds the print configuration, which the
 * activity serializes into the fragment's bundle, and a document provider, which is not put into
 * that bundle.
 */
#region Using Directives

using Fenrovo.Taltedex.Business.Model.Printing;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Printing;

#endregion

namespace Fenrovo.Taltedex.Printing
{
    internal class PrintDocumentsViewProxy : DocumentsViewProxy, IPrintDocumentsView
    {
        #region Constants

        /// <summary>
        /// Evaluates to "PrintConfiguration", the same text as the bundle key used by the activity
        /// and the fragment.
        /// </summary>
        public const string PrintConfigurationKey = nameof(PrintConfiguration);

        #endregion

        #region Constructors

        public PrintDocumentsViewProxy() :
            base(typeof(PrintDocumentsActivity))
        {
        }

        #endregion

        #region Properties

        public IPrintDocumentProvider DocumentProvider
        {
            get;
            set;
        }

        public PrintConfigurationInfo PrintConfiguration
        {
            get;
            set;
        }
        
        #endregion
    }
}
