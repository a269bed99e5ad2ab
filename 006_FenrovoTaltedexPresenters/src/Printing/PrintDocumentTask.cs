using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Properties;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Printing;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Printing
{
	/// <summary>
	/// Task for printing a single document or multiple documents.
	/// </summary>
	internal class PrintDocumentTask : PresentationViewTask, IPrintDocumentProvider
	{
		#region Fields

		private readonly PrintOperation _printOperation;
		private readonly DocumentType _documentType;
		private readonly bool _allowLinkedTemplatePrint;
		private readonly IPrintDocumentProvider _documentProvider;
		private readonly bool _reprint;
		private readonly IPrintDocument _document;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes an instance of this type.
		/// </summary>
		/// <param name="view">The associated presentation view.</param>
		/// <param name="document">The document to be printed.</param>
		/// <param name="allowLinkedTemplatePrint">True to allow printing of templates with a DocumentTemplateType.LinkedTemplate.</param>
		/// <param name="reprint">True to indicate that the requested print is a reprint.</param>
		public PrintDocumentTask(IPresentationView view, IPrintDocument document,
			bool allowLinkedTemplatePrint = false, bool reprint = false)
			: base(view)
		{
			// Only this constructor checks its argument for null; the provider-based constructor
			// leaves _document null and relies on _documentProvider instead.
			Guard.ArgumentNull(document, nameof(document));

			_document = document;
			_reprint = reprint;

			// Type and operation are copied from the document so that GetPrintConfigurationAsync
			// reads the same fields whichever constructor was used.
			_documentType = _document.DocumentType;
			_printOperation = _document.PrintOperation;

			_allowLinkedTemplatePrint = allowLinkedTemplatePrint;
		}

		/// <summary>
		/// Initializes an instance of this type.
		/// </summary>
		/// <param name="view">The associated presentation view.</param>
		/// <param name="documentType">The type of the document to be printed.</param>
		/// <param name="printOperation">The print operation to be performed.</param>
		/// <param name="allowLinkedTemplatePrint">True to allow printing of templates with a DocumentTemplateType.LinkedTemplate.</param>
		/// <param name="documentProvider">Provider for the documents to be printed.</param>
		/// <param name="reprint">True to indicate that the requested print is a reprint.</param>
		public PrintDocumentTask(IPresentationView view, DocumentType documentType, PrintOperation printOperation,
			bool allowLinkedTemplatePrint, IPrintDocumentProvider documentProvider, bool reprint = false)
			: base(view)
		{
			_documentType = documentType;
			_printOperation = printOperation;
			_allowLinkedTemplatePrint = allowLinkedTemplatePrint;
			_documentProvider = documentProvider;
			_reprint = reprint;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets the documents printed by this print task.
		/// </summary>
		public IEnumerable<PrintDocument> PrintedDocuments { get; private set; }

		#endregion

		#region Public methods

		/// <inheritdoc/>
		public async override Task<bool> ExecuteAsync()
		{
			// A null configuration means the user cancelled, so nothing is updated or printed and
			// the task reports false.
			PrintConfigurationInfo printConfiguration = await GetPrintConfigurationAsync();
			if (printConfiguration == null)
				return false;

			// The document must take the chosen configuration before the documents view is shown,
			// because printing reads the updated document.
			UpdateDocument(printConfiguration);

			// PrintedDocuments is only assigned when the documents view calls GetPrintDocuments,
			// so it can still be null here.
			await ShowPrintDocumentsAsync(printConfiguration);

			// No linked templates (eg. Receipts) to print?
			if (!_allowLinkedTemplatePrint || PrintedDocuments.IsNullOrEmpty())
				return true;

			// Get the list of documents linked (logically) to the printed documents
			List<PrintDocument> linkedDocuments = PrintedDocuments
				.Where(p => (p.LinkedDocument != null) && (p.LinkedDocument.Status == DocumentStatus.Loaded))
				.Select(p => new PrintDocument(p.LinkedDocument))
				.ToList();
			// Only linked documents whose status is Logic are printed afterwards; other linked
			// documents are skipped.
			if (linkedDocuments?.Count > 0)
			{
				// Show print configuration and linked documents
				PrintListDocumentProvider documentProvider = new PrintListDocumentProvider(linkedDocuments);
				// The receipt task passes false for linked templates, so receipts never start a
				// further linked round. It takes type and operation from the first linked document
				// and assumes the others match.
				PrintDocumentTask receiptsPrintTask = new PrintDocumentTask(View, linkedDocuments[0].DocumentType,
					linkedDocuments[0].PrintOperation, false, documentProvider, false);
				// The receipt configuration dialog is shown once for all linked documents;
				// cancelling it skips every receipt but the task still returns true.
				PrintConfigurationInfo linkedPrintConfiguration = await receiptsPrintTask.GetPrintConfigurationAsync();
				if (linkedPrintConfiguration != null)
				{
					// update receipts from print configuration
					foreach (var linkedDocument in linkedDocuments)
					{
						// Each receipt takes the shared configuration before printing, because the
						// receipt task has no single document whose UpdateDocument could do it.
						linkedDocument.UpdateFrom(linkedPrintConfiguration);
					}

					// print the documents without further dialog
					await receiptsPrintTask.ShowPrintDocumentsAsync(linkedPrintConfiguration);
				}
			}

			return true;
		}

		/// <summary>
		/// Gets the print configuration from user.
		/// </summary>
		/// <returns>The new print configuration or null if cancelled.</returns>
		public async Task<PrintConfigurationInfo> GetPrintConfigurationAsync()
		{

			// The view is disposed when the block ends, so its configuration must be returned
			// before leaving.
			using (IPrintConfigurationView configurationView = GetView<IPrintConfigurationView>())
			{
				configurationView.Reprint = _reprint;
				configurationView.DocumentType = _documentType;
				configurationView.AllowLinkedTemplatePrint = _allowLinkedTemplatePrint;
				configurationView.PrintOperation = _printOperation;
				// With the provider constructor _document is null, so the initial configuration is
				// null unless the series branch below replaces it.
				configurationView.PrintConfiguration = _document?.ProvidePrintConfiguration();
				
				// receipts for entire series?
				if ((_printOperation == PrintOperation.Receipt) && (_documentProvider != null))
				{
					// Use printlayout and copies of first entry as default for each series entry
					var firstDocument = _documentProvider.GetPrintDocuments().FirstOrDefault();
					// For a series the first document's layout and copies become the default for
					// all entries. If the provider returns no documents, the configuration
					// is null.
					configurationView.PrintConfiguration = firstDocument?.ProvidePrintConfiguration();
					// A missing configuration or a layout ID of zero means no layout is assigned;
					// the series is rejected before the dialog opens.
					if ((configurationView.PrintConfiguration == null) || (configurationView.PrintConfiguration.PrintLayoutID == 0))
					{
						await View.ShowWarningAsync(Presenters.Properties.Resources.Receipts_NoPrintLayoutOnSeries);
						return null;
					}
				}
				
				if (await View.DisplayPresentationViewAsync(configurationView,
					PredefinedButtons.OK | PredefinedButtons.Cancel)
					== ViewResult.OK)
					return configurationView.PrintConfiguration;
			}

			return null;
		}

		/// <summary>
		/// Shows the documents to be printed.
		/// </summary>
		/// <param name="printConfiguration">The print configuration to be used.</param>
		public async Task ShowPrintDocumentsAsync(PrintConfigurationInfo printConfiguration)
		{
			// The documents view asks this task for its documents through IPrintDocumentProvider,
			// which fills PrintedDocuments as a side effect.
			using (IPrintDocumentsView documentsView = GetView<IPrintDocumentsView>())
			{
				documentsView.PrintConfiguration = printConfiguration;
				((PrintDocumentsPresenter)documentsView.Presenter).DocumentProvider = this;

				// Optimization: close the print configuration view
				// before opening the print documents view (on mobile client)
				await View.HideOverlayViewAsync();

				// Display print documents
				await View.DisplayPresentationViewAsync(documentsView);
			}
		}

		/// <summary>
		/// Returns the print documents.
		/// </summary>
		/// <returns>The print documents that shall be printed.</returns>
		public virtual IEnumerable<PrintDocument> GetPrintDocuments()
		{
			// Each call reassigns PrintedDocuments, so the value reflects the last fetch made by
			// the documents view.
			if (_documentProvider != null) // multiple documents
			{
				PrintedDocuments = _documentProvider.GetPrintDocuments();
			}
			else // single document
			{
				// A new PrintDocument wrapper is created on every call, so repeated calls return
				// different instances.
				PrintedDocuments = new List<PrintDocument>() { new PrintDocument(_document) };
			}
			return PrintedDocuments;
		}

		#endregion

		#region Protected methods

		/// <summary>
		/// Updates the document using the specified print configuration (f.ex.
		/// ExtendedInformation of tour document).
		/// </summary>
		/// <param name="printConfiguration">The print configuration to be used for updating the document.</param>
		protected virtual void UpdateDocument(PrintConfigurationInfo printConfiguration)
		{
			// Does nothing in provider mode, where _document is null.
			_document?.UpdateFrom(printConfiguration);
		}

		#endregion
	}
}
