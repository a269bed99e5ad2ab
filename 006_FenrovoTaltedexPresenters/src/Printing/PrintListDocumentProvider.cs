/*
 * Serves a fixed list of print documents through the provider interface, so a print task can print
 * the linked documents as one series.
 */
using System.Collections.Generic;
using Fenrovo.Taltedex.Business.Model.Printing;

namespace Fenrovo.Taltedex.Presenters.Printing
{
	internal class PrintListDocumentProvider : IPrintDocumentProvider
	{
		private readonly IList<PrintDocument> _printDocuments;

		public PrintListDocumentProvider(IList<PrintDocument> printDocuments)
		{
			_printDocuments = printDocuments;
		}

		public IEnumerable<PrintDocument> GetPrintDocuments()
		{
			// Returns the stored list itself, not a copy, so changes made to that list show up
			// here.
			return _printDocuments;
		}
	}
}
