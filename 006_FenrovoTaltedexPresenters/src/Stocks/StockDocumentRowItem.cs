/*
 * Presents a stock document as a list row. Most text is read from the wrapped StockDocument, and
 * the type-specific parts come from its inner document: a stock note, a stock adjustment or an
 * unloading note. Labels come from enum friendly names and resource format strings. Details is
 * built on first read and then cached in _details.
 */
using System;
using System.Linq;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Stocks
{

	public class StockDocumentRowItem : RowItem<StockDocumentRowItem, StockDocument>
	{

		private String _details;

		public const string IsSynchronizedProperty = "IsSynchronized";
		public const string FormattedDateProperty = "FormattedDate";
		public const string SeriesProperty = "Series";
		public const string DocumentStatusProperty = "DocumentStatus";
		public const string DocumentTypeProperty = "DocumentType";
		public const string DetailsProperty = "Details";
		public const string FormattedDetailsCountProperty = "FormattedDetailsCount";

		public StockDocumentRowItem()
		{
		}

		public StockDocumentRowItem(StockDocument document)
			: base(document)
		{
		}

		public Boolean IsSynchronized
		{
			get { return BusinessObject.IsSynchronized; }
		}

		public String DocumentType
		{
			get
			{
				// Unloading notes display their own unload type, loaded by the row ID on every
				// read, instead of the generic document type.
				if (BusinessObject.DocumentType == StockDocumentTypes.UnloadingNote)
				{
					var unloadingNote = UnloadingNote.GetByID(this.ID);
					var type = (StockUnloadType)unloadingNote.Type;

					return TypeHelper.GetEnumFriendlyName(typeof(StockUnloadType), type);
				}

				return TypeHelper.GetEnumFriendlyName(typeof(StockDocumentTypes), BusinessObject.DocumentType);
			}
		}

		public String FormattedDate
		{
			get
			{
				// Stock notes show the date only; every other document type shows both date and
				// time.
				if (BusinessObject.DocumentType == StockDocumentTypes.StockNote)
					return Utilities.FormatShortDate(BusinessObject.Date, false);
				return Utilities.FormatShortDateAndTime(BusinessObject.Date, false);
			}
		}

		public String Series
		{
			get { return BusinessObject.DocumentSeries; }
		}

		public String DocumentStatus
		{
			get
			{
				if (BusinessObject.DocumentType == StockDocumentTypes.StockNote)
				{
					var stockNote = BusinessObject.InnerDocument as StockNote;

					// A loaded stock note replaces the status text with its loading moment. It
					// shows the time alone when loading happened on the note's calendar day, and
					// date plus time otherwise.
					if (stockNote.IsLoaded)
					{

						// A null LoadingDate becomes DateTime.MinValue here, not an exception.
						var loadingDate = stockNote.LoadingDate.GetValueOrDefault();
						return String.Format(Resources.StockDocuments_Loaded,
							stockNote.Date.Date.Equals(loadingDate.Date)
								? Utilities.FormatShortTime(loadingDate)
								: Utilities.FormatShortDateAndTime(loadingDate, false));
					}

				}

				return TypeHelper.GetEnumFriendlyName(typeof(DocumentStatus), BusinessObject.Status);
			}
		}

		public String Details
		{
			get
			{
				// Null means "not yet computed". A document type not listed in the switch leaves
				// it null, so Details returns null and rebuilds on every read.
				if (_details == null)
				{
					switch (BusinessObject.DocumentType)
					{
						case StockDocumentTypes.StockNote:
							var stockNote = BusinessObject.InnerDocument as StockNote;
							// Builds the type followed by "#" and the number, for example type "A"
							// and number 12 give "A#12". A null type with number 12 gives "#12".
							_details = stockNote.Type ?? String.Empty;
							if (stockNote.Number != null)
							{
								_details += "#" + stockNote.Number;
							}
							break;
						case StockDocumentTypes.StockAdjustment:
							var stockAdjustment = BusinessObject.InnerDocument as StockAdjustment;
							_details = stockAdjustment.Comment ?? String.Empty;
							break;
						case StockDocumentTypes.UnloadingNote:
							var unloadingNote = BusinessObject.InnerDocument as UnloadingNote;
							_details = unloadingNote.Comment ?? String.Empty;
							break;
					}
				}
				return _details;
			}
		}

		public Boolean IsUsingDamaged
		{
			// Only unloading notes and stock adjustments carry damaged quantities worth showing.
			get { return BusinessObject.DocumentType == StockDocumentTypes.UnloadingNote || BusinessObject.DocumentType == StockDocumentTypes.StockAdjustment; }
		}

		public String FormattedDetailsCount
		{
			get
			{
				// The inner document's details are counted again on every read; nothing is cached
				// here.
				return Utilities.FormatCount(BusinessObject.InnerDocument.GetDetails().Count(), Resources.CommonTexts_Product, Resources.CommonTexts_ProductPlural, true);
			}
		}

		public Boolean IsWaiting
		{
			get { return BusinessObject.Status == Business.Model.DocumentStatus.Waiting; }
		}

		public Boolean IsInvalidated
		{
			get { return BusinessObject.Status == Business.Model.DocumentStatus.Invalidated || BusinessObject.Status == Business.Model.DocumentStatus.Invalidated || BusinessObject.Status == Business.Model.DocumentStatus.InvalidatedSeries; }
		}

		public Boolean IsPrinted
		{
			get { return BusinessObject.Status == Business.Model.DocumentStatus.Printed || BusinessObject.Status == Business.Model.DocumentStatus.Printed; }
		}
	}
}
