/*
 * Lists stock documents using one row type, StockDocumentRowItemHolder, bound to the fragment's
 * presenter. The fragment reads its stock settings from the bundle that the activity fills under
 * the two key constants.
 */
using Android.Views;
using Android.OS;
using Android.Widget;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.BusinessObjects;
using System.Collections.Generic;
using Fenrovo.Taltedex.Common;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model;
using Android.Content;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Presenters.Stocks;
using Fenrovo.Taltedex.Documents;

namespace Fenrovo.Taltedex.Stocks
{
	/// <summary>
	/// Vista para la administración de eventos en coordinación con Presenters.
	/// </summary>
	public class StockDocumentsFragment : DocumentsFragment<StockDocumentsPresenter>, 
												IStockDocumentsView
	{
		#region Constants
		/// <summary>
		/// These keys must match the ones the activity writes.
		/// </summary>
		public const string AllowStockOperationsKey = "AllowStockOperations";
		public const string StockTypesKey = "StockTypes";
		
		#endregion
		#region Methods

		protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
		{
			return new TabularDataRowInfo[] { new TabularDataRowInfo(Resource.Layout.StockDocumentView, typeof(StockDocumentRowItemHolder)) };
		}

		public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
		{
			// Each row holder shares the fragment's presenter for its actions.
			return new StockDocumentRowItemHolder(rowView, Presenter);
		}

		protected override void InitializeFromArguments(Android.OS.Bundle args)
		{
			// Missing keys give false and 0, so without arguments stock operations are off and
			// StockTypes holds the enum's zero value.
			AllowStockOperations = args.GetBoolean(AllowStockOperationsKey, false);
			StockTypes = (StockDocumentTypes)args.GetInt(StockTypesKey, 0);
		}
		
		protected override void InitializeWidgets(View view)
		{
			base.InitializeWidgets(view);
			ListView.HasDividers = false;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Define si permite operaciones de <see cref="StockDocument"/>
		/// </summary>
		public bool AllowStockOperations { get; set; }
		/// <summary>
		/// Stored as an int in the bundle and cast back when the arguments are read.
		/// </summary>
		public StockDocumentTypes StockTypes { get; set; }
		#endregion
	}
}
