/*
 * Carries the stock documents settings for StockDocumentsActivity. The settings round-trip through
 * the proxy's JSON form alongside the base properties.
 */
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Stocks;
using Fenrovo.Taltedex.Presenters.Stocks;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.Taltedex.Stocks
{
	internal class StockDocumentsViewProxy : DocumentsViewProxy, IStockDocumentsView
	{
		#region Constructors
		public StockDocumentsViewProxy() : base(typeof(StockDocumentsActivity))
		{

		}
		#endregion

		#region Properties
		public bool AllowStockOperations { get; set; }
		public StockDocumentTypes StockTypes { get; set; }
		#endregion

		/// <summary>
		/// The settings travel with the proxy, so the activity started from its intent (or created
		/// again after its process ended) puts them in its fragment arguments.
		/// </summary>
		protected override void OnWriteJson(Newtonsoft.Json.JsonTextWriter writer)
		{
			base.OnWriteJson(writer);

			// Property names come from nameof, so renaming a property also changes its JSON key,
			// and the reader matches on the same name.
			writer.WritePropertyValue(nameof(AllowStockOperations), AllowStockOperations);
			writer.WritePropertyValue(nameof(StockTypes), StockTypes);
		}

		protected override void OnReadJson(Newtonsoft.Json.JsonTextReader reader, string currentProperty)
		{
			switch (currentProperty)
			{
				case nameof(AllowStockOperations):
					// A value is assigned only when it reads successfully; otherwise the property
					// keeps its current value.
					if (reader.TryReadPropertyValue(out bool allowStockOperations))
						AllowStockOperations = allowStockOperations;
					break;
				case nameof(StockTypes):
					if (reader.TryReadPropertyValue(out StockDocumentTypes stockTypes))
						StockTypes = stockTypes;
					break;
				default:
					// Any other property goes to the base class, so the base state is still
					// restored.
					base.OnReadJson(reader, currentProperty);
					break;
			}
		}
	}
}
