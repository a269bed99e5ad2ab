/*
 * Prints an unloading note that the stock manager splits into a list of notes according to the
 * print configuration, with each split note becoming its own print document. UpdateDocument fills
 * that list, and until it runs GetPrintDocuments falls back to the base documents.
 */
using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model.Printing;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Presenters.Printing;

namespace Fenrovo.Taltedex.Presenters.Stocks
{
    class PrintUnloadingNoteTask : PrintDocumentTask
    {
        private readonly IStockManager _stockManager;
        private readonly UnloadingNote _unloadingNote;

        /// <summary>
        /// Null until UpdateDocument runs. Once it is set, GetPrintDocuments returns one document
        /// per split note.
        /// </summary>
        IList<UnloadingNote> _splittedUnloadingNotes;

        public PrintUnloadingNoteTask(IPresentationView view, IStockManager stockManager, UnloadingNote unloadingNote, bool reprint) 
            : base(view, unloadingNote, reprint, false)
        {
            _stockManager = stockManager;
            _unloadingNote = unloadingNote;
        }

        protected override void UpdateDocument(PrintConfigurationInfo printConfiguration)
        {
            base.UpdateDocument(printConfiguration);

            _splittedUnloadingNotes = _stockManager.SplitUnloadingNote(_unloadingNote, printConfiguration);
        }

        public override IEnumerable<PrintDocument> GetPrintDocuments()
        {
            // Select is lazy, so the PrintDocument objects are built only when the caller
            // enumerates the result.
            if (_splittedUnloadingNotes != null)
                return _splittedUnloadingNotes.Select(unloadingNote => new PrintDocument(unloadingNote));

            return base.GetPrintDocuments();
        }
    }
}
