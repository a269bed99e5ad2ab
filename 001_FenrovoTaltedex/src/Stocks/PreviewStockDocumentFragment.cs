/*
 * Shows a stock document's details as a plain list. The fragment picks the header and detail
 * layouts, turns off selection, dividers and the list header, and gives the list a
 * StockDocumentConfigurator. The configurator builds one row type,
 * StockDocumentDetailRowItemHolder. It reads the search text and the presenter back from the
 * fragment through a weak reference.
 */
using Android.Views;
using Android.OS;
using Android.Widget;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Properties;
using System.Collections.Generic;
using Fenrovo.Taltedex.Common;
using System;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Presenters.Stocks;
using Fenrovo.Taltedex.Presenters;
using Fenrovo.Taltedex.Presenters.Products;

namespace Fenrovo.Taltedex.Stocks
{
	/// <summary>
	/// Vista para la administración de eventos en coordinación con Presenters.
	/// </summary>
	public class PreviewStockDocumentFragment : BaseOperationFragment<PreviewStockDocumentPresenter>, 
												IPreviewStockDocumentView
	{
		#region Methods


		protected override int HeaderLayoutId
		{
			get { return Resource.Layout.PreviewStockDocumentHeaderView; }
		}
		protected override int DetailsLayoutId
		{
			get { return Resource.Layout.StockDocumentDetailsControlView; }
		}


		protected override void InitializeDetailsLayoutWidgets()
		{
			base.InitializeDetailsLayoutWidgets();

			DetailsListView.SelectionMode = SelectionMode.None;
			DetailsListView.HasDividers = false;
			DetailsListView.HeaderVisible = false;
			
			// Phones get one header column and other devices get two.
			HeaderDetailView.ColumnsCount = IsRunningOnPhone ? (byte)1 : (byte)2;
		}

		protected override ITabularDataControlConfigurator ProvideDetailsListConfigurator()
		{
			return new StockDocumentConfigurator(this);
		}

		
		#endregion

	}

	internal class StockDocumentConfigurator : TabularDataControlConfigurator
	{
		/// <summary>
		/// The view is held weakly, so the configurator does not keep it alive, and every member
		/// must handle a collected target.
		/// </summary>
		private readonly WeakReference<IPreviewStockDocumentView> _previewStockDocumentWeakRef;

		public StockDocumentConfigurator(IPreviewStockDocumentView previewStockDocumentView)
		{
			_previewStockDocumentWeakRef = new WeakReference<IPreviewStockDocumentView>(previewStockDocumentView);
		}

		public override string SearchText
		{
			get
			{
				if (_previewStockDocumentWeakRef.TryGetTarget(out IPreviewStockDocumentView previewStockDocumentView))
				{
					return previewStockDocumentView.SearchBarText;
				}
				// There is no search text once the view has been collected.
				return null;
			}
		}

		protected override System.Collections.Generic.IList<TabularDataRowInfo> ProvideListRowsInfo()
		{
			// There is a single row layout, so every detail row uses the same holder type.
			return new TabularDataRowInfo[] { new TabularDataRowInfo(Resource.Layout.StockDocumentDetailView, typeof(StockDocumentDetailRowItemHolder)) };
		}

		public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
		{
			if (_previewStockDocumentWeakRef.TryGetTarget(out IPreviewStockDocumentView previewStockDocumentView))
			{
				// The presenter is reached by casting the view to IView. If it is not a
				// PreviewStockDocumentPresenter, the holder receives null.
				return new StockDocumentDetailRowItemHolder(rowView, ((IView)previewStockDocumentView).Presenter as PreviewStockDocumentPresenter);
			}
			// Returns null when the view is gone, since no presenter can be reached.
			return null;
		}

	}
}
