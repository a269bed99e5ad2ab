/*
 * Drives the screen that builds one of three stock documents (an unloading note, a stock
 * adjustment or a stock request), chosen by View.DocumentType; only the matching document field is
 * used. Loading runs in a fixed order: filters are configured first, header lists are prepared on
 * a worker thread, InitializeHeader creates the document, and the cascading product filters then
 * load and apply. PrepareDetailsData stages the employee stock rows through the stock manager. Row
 * edits from SaveStockQuantityAsync or ShowProductBatches are written back to the stock row and
 * merged into the current document. SaveDataAsync passes the document to the stock manager, and
 * SetEditDocument must run before loading to reopen an existing stock request.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Products;
using Fenrovo.Taltedex.Presenters.Sales;

namespace Fenrovo.Taltedex.Presenters.Stocks
{
	public class MakeStockDocumentPresenter : BaseOperationPresenter<IMakeStockDocumentView>
	{
		#region Fields

		/// <summary>
		/// Choices for the unload type combo, rebuilt by PrepareHeaderData and bound by
		/// SetHeaderDataSources.
		/// </summary>
		BindingList<NamedItem> _unloadTypes;
		/// <summary>
		/// Shared filter state; its FilterChanged event drives OnFilterDataChanged, and its Filter
		/// and MeasureUnit IDs feed every PrepareDetailsData call.
		/// </summary>
		ProductsFilterData _filterData;
		/// <summary>
		/// IDs of products that have batches, used by HasBatches; it stays empty for stock requests
		/// and becomes null after OnUnloadData, which HasBatches treats as false.
		/// </summary>
		List<int> _productsWithBatches = new List<int>();
		/// <summary>
		/// Set by SetEditDocument when an existing request is opened, and cleared once
		/// PrepareDetailsData has loaded that request's transaction.
		/// </summary>
		bool _loadExisting;

		/// <summary>
		/// Only the one of these three documents that matches View.DocumentType is created and
		/// used; the other two stay null.
		/// </summary>
		StockAdjustment _stockAdjustment;
		UnloadingNote _unloadingNote;
		StockRequest _stockRequest;

		#endregion

		#region Constructors

		public MakeStockDocumentPresenter(IOperationService operationService) : base(operationService) { }

		#endregion

		#region Members

		#region Public

		public const string NavigationActionStockProposal = "StockProposal";

		/// <summary>
		/// Unloading notes allow quantity edits only when their type is Partial, because Return and
		/// Total fill every batch automatically; the other document types always allow them.
		/// </summary>
		public bool AllowQuantityEdit
		{
			get
			{
				return View.DocumentType != StockDocumentTypes.UnloadingNote
					|| (_unloadingNote?.Type == (int)StockUnloadType.Partial);
			}
		}
		/// <summary>
		/// Damaged quantities follow the same Partial rule for unloading notes, are never editable
		/// on stock requests, and are always editable on adjustments.
		/// </summary>
		public bool AllowDamagedEdit
		{
			get
			{
				return (View.DocumentType == StockDocumentTypes.UnloadingNote)
					? (_unloadingNote?.Type == (int)StockUnloadType.Partial)
					: (View.DocumentType != StockDocumentTypes.StockRequest);
			}
		}

		#endregion

		#region IPresenter

		/// <summary>
		/// Sets the title by document type and enables saving confirmation. It also adds the
		/// products tab, the navigation actions, the header fields and the sort fields for the
		/// product grid.
		/// </summary>
		public override void ConfigureView()
		{
			// Titulo
			switch (View.DocumentType)
			{
				case StockDocumentTypes.UnloadingNote: View.Title = Properties.Resources.StockDocuments_NewStockUnload; break;
				case StockDocumentTypes.StockAdjustment: View.Title = Properties.Resources.StockDocuments_NewStockAdjustment; break;
				case StockDocumentTypes.StockRequest: View.Title = Properties.Resources.StockDocuments_NewStockRequest; break;
			}
			View.NeedsSavingConfirmation = true;

			// Pestañas multicategoria
			AddTabs(null, Properties.Resources.CommonTexts_ProductPlural);

			// Navegación
			ConfigureNavigationActions();

			// Encabezado
			ConfigureHeaderView();

			// Cargar el detalle en una pestaña distinta
			View.DelayLoadDetails = true;

			View.SetSortingProperties(new List<PropertyNameInfo>()
			{
				new PropertyNameInfo(nameof(EmployeeProductStockRowItem.ProductCode), Properties.Resources.CommonTexts_Code),
				new PropertyNameInfo(nameof(EmployeeProductStockRowItem.ProductName), Properties.Resources.CommonTexts_Name),
				new PropertyNameInfo(nameof(EmployeeProductStockRowItem.Quantity), Properties.Resources.Operations_Quantity),
				new PropertyNameInfo(nameof(EmployeeProductStockRowItem.Damaged), Properties.Resources.Operations_Damaged)
			});
		}

		protected override void ConfigureHeaderView()
		{
			// Header fields depend on the document type: the date is shown but disabled, the
			// mandatory comment is left off stock requests, and the unload type combo is added
			// only for unloading notes.
			View.BeginUpdateHeaderLayout(true);

			// Fecha
			View.AddHeaderDateTimeItem(new DetailDateTimeItemDescriptor(Properties.Resources.CommonTexts_Date, nameof(StockDocument.Date), DateTimePickerStyle.Date)
			{
				ImageName = "ReceiptsDate",
				Enabled = false,
				PickerStyle = DateTimePickerStyle.Date
			});

			// Comentario
			if (View.DocumentType != StockDocumentTypes.StockRequest)
			{
				View.AddHeaderTextItem(new DetailTextItemDescriptor(Properties.Resources.CommonTexts_Comment, nameof(StockAdjustment.Comment))
				{
					ImageName = "ReceiptsSerial",
					MaxLength = 255,
					Mandatory = true
				});
			}

			// Tipo de inventario
			if (View.DocumentType == StockDocumentTypes.UnloadingNote)
			{
				// The combo binds UnloadingNote.Type to NamedItem.ID and shows NamedItem.Name; its
				// list is attached later in SetHeaderDataSources.
				View.AddHeaderComboBoxItem(new DetailComboBoxItemDescriptor(Properties.Resources.StockDocuments_UnloadType, nameof(UnloadingNote.Type), nameof(NamedItem.ID), nameof(NamedItem.Name)));
			}

			View.EndUpdateHeaderLayout();
		}

		/// <summary>
		/// Builds the filter state before base loading starts so that the view's filter panel
		/// exists before any data is applied. The in-stock toggle is offered for adjustments and
		/// requests, and the on-document toggle only for requests.
		/// </summary>
		protected override Task OnBeginLoadViewDataAsync()
		{
			// Configuracion de los filtros
			_filterData = new ProductsFilterData()
			{
				UseDepotFilter = false,
				UseMeasureUnitFilter = ApplicationContext.Current.GetSetting("MeasureUnitsFilter", false),
				UseOnlyInStockFilter = (View.DocumentType == StockDocumentTypes.StockAdjustment) || (View.DocumentType == StockDocumentTypes.StockRequest),
				UseOnlyOnDocumentFilter = View.DocumentType == StockDocumentTypes.StockRequest
			};
			// Configurar los filtros para la vista actual
			_filterData.ConfigureTargetView(View);
			// Conectarse a los eventos de los filtros
			_filterData.FilterChanged += OnFilterDataChanged;
			// Establecer el orígen de datos para los filtros
			View.FiltersDataSource = _filterData;
			// Título de los filtros
			View.FiltersTitle = Properties.Resources.Products_FiltersTitle;
			return base.OnBeginLoadViewDataAsync();
		}

		protected override void PrepareDetailsData()
		{
			// Static setting shared by all row items; 0 means no measure unit is applied when the
			// measure unit filter is off.
			EmployeeProductStockRowItem.CurrentMeasureUnitID = _filterData.UseMeasureUnitFilter
				? _filterData.MeasureUnitID
				: 0;

			switch (View.DocumentType)
			{
				case StockDocumentTypes.UnloadingNote:
					// The sixth argument is true only when a note exists and its type is Return or
					// Total. Options narrows the staged stock to returns or non-returns when
					// returns can be unloaded.
					_operationService.StockManager.PrepareEmployeeProductsStock(_filterData.Filter1ID, _filterData.Filter2ID, _filterData.Filter3ID, _filterData.MeasureUnitID, true, _unloadingNote != null && (_unloadingNote.Type == (int)StockUnloadType.Return || _unloadingNote.Type == (int)StockUnloadType.Total), Options);
					// Only a Partial note with existing details is reapplied onto the freshly
					// staged rows, so the user's edits survive a filter change.
					if (_unloadingNote != null && _unloadingNote.Details.Count > 0)
					{
						if (_unloadingNote.Type == (int)StockUnloadType.Partial)
						{
							_operationService.StockManager.UpdateEmployeeProductsStock(_unloadingNote);
						}
					}
					break;
				case StockDocumentTypes.StockAdjustment:
					// Adjustments always pass true as the sixth argument and reapply any existing
					// details, so edited rows keep their requested values after each refresh.
					_operationService.StockManager.PrepareEmployeeProductsStock(_filterData.Filter1ID, _filterData.Filter2ID, _filterData.Filter3ID, _filterData.MeasureUnitID, _filterData.OnlyInStock, true, Options);
					if (_stockAdjustment.Details.Count > 0)
					{
						_operationService.StockManager.UpdateEmployeeProductsStock(_stockAdjustment);
					}
					break;
				case StockDocumentTypes.StockRequest:
					// When a saved request is being edited, its transaction is staged and merged
					// into _stockRequest once, and the flag is then cleared so later filter
					// changes skip this step.
					if (_loadExisting)
					{
						if (_stockRequest.TransactionID != null)
						{
							_operationService.StockManager.PrepareEmployeeProductsStock(_stockRequest.TransactionID.Value);
							_operationService.StockManager.UpdateStockRequest(_stockRequest);
							_loadExisting = false;
						}
					}
					// Every request refresh then stages the filtered stock and overlays the
					// request's current details on it.
					_operationService.StockManager.PrepareEmployeeProductsStock(_filterData.Filter1ID, _filterData.Filter2ID, _filterData.Filter3ID, _filterData.MeasureUnitID, _filterData.OnlyInStock, false, Options);
					if (_stockRequest.Details.Count > 0)
					{
                        _operationService.StockManager.UpdateEmployeeProductsStock(_stockRequest);
					}
					break;
			}

			// Batch information matters only where batches can be edited, so stock requests never
			// fill this list.
			if (View.DocumentType != StockDocumentTypes.StockRequest)
			{
				_productsWithBatches = _operationService.StockManager.PrepareProductsWithBatches(Options);
			}

			base.PrepareDetailsData();
		}

		protected override void PrepareHeaderData()
		{
			// The order of the list is Partial, then Return only when returns may be unloaded and
			// the returns stock is not empty, then Total.
			if (View.DocumentType == StockDocumentTypes.UnloadingNote)
			{
				// Especificar los tipos de inventario disponibles para efectuar
				_unloadTypes = new BindingList<NamedItem>
				{
					new NamedItem((int)StockUnloadType.Partial, TypeHelper.GetEnumFriendlyName(typeof(StockUnloadType), StockUnloadType.Partial))
				};

				if (CanUnloadReturns && !_operationService.StockManager.IsReturnsStockEmpty())
				{
					_unloadTypes.Add(new NamedItem((int)StockUnloadType.Return, TypeHelper.GetEnumFriendlyName(typeof(StockUnloadType), StockUnloadType.Return)));
				}

				_unloadTypes.Add(new NamedItem((int)StockUnloadType.Total, TypeHelper.GetEnumFriendlyName(typeof(StockUnloadType), StockUnloadType.Total)));
			}

			base.PrepareHeaderData();
		}

		protected override void SetHeaderDataSources()
		{
			if (View.DocumentType == StockDocumentTypes.UnloadingNote)
			{
				// The combo is looked up by its bound property name; if the header has no such
				// item, nothing is bound.
				var itemDescriptor = View.GetHeaderItemProperties<DetailComboBoxItemDescriptor>(nameof(UnloadingNote.Type));
				if (itemDescriptor != null)
				{
					itemDescriptor.DataSource = _unloadTypes;
					View.UpdateHeaderItemProperties(itemDescriptor);
				}
			}

			base.SetHeaderDataSources();
		}

		/// <summary>
		/// Registers the stock proposal action hidden; OnRefreshNavigationActions decides when it
		/// becomes visible.
		/// </summary>
		protected override void ConfigureNavigationActions()
		{
			View.AddNavigationActions(
			new List<NavigationAction>()
			{
				new NavigationAction(NavigationActionStockProposal, Properties.Resources.StockDocuments_PreviewRequest)
				{
					AlwaysShown = true,
					Visible = false
				}
			});
		}

		/// <summary>
		/// Notifications are suppressed while several view settings change and restored afterwards.
		/// Sorting and searching are enabled only on the details tab, and the proposal action is
		/// shown only for stock requests once a first sale date exists in the history.
		/// </summary>
		protected override void OnRefreshNavigationActions(string category, bool isDetailsCategory)
		{
			View.SuppressNavigationActionsChangeNotifications = true;
			View.AllowSort = isDetailsCategory;
			View.SetSearchMode(isDetailsCategory ? (SearchMode.Simple | SearchMode.Advanced) : SearchMode.None);
			View.GetNavigationAction(NavigationActionStockProposal).Visible = (View.DocumentType == StockDocumentTypes.StockRequest)
				&& IsAvailableProposalStockRequest;
			View.SuppressNavigationActionsChangeNotifications = false;
		}

		/// <summary>
		/// Opens the proposal view. On Yes the request is refreshed from the stock manager and the
		/// grid is switched to show only rows on the document. Otherwise the grid returns to
		/// in-stock rows and the details are staged again. The details are reloaded in both cases.
		/// </summary>
		public override async Task PerformActionAsync(NavigationAction action)
		{
			if (action.Name == NavigationActionStockProposal)
			{
				using (IStockProposalView stockProposalView = GetView<IStockProposalView>())
				{
					await View.DisplayPresentationViewAsync(stockProposalView);
					if (stockProposalView.SavingResult == ViewResult.Yes)
					{
                        _operationService.StockManager.UpdateStockRequest(_stockRequest);

                        // Notifications are suppressed so that these two assignments do not each
                        // trigger OnFilterDataChanged; LoadDetailsDataAsync below reloads the grid
                        // once.
                        _filterData.SuppressChangeNotifications = true;
						_filterData.OnlyInStock = false;
						_filterData.OnlyOnDocument = true;
						_filterData.SuppressChangeNotifications = false;
					}
					else
					{
						_filterData.SuppressChangeNotifications = true;
						_filterData.OnlyInStock = true;
						_filterData.OnlyOnDocument = false;
						_filterData.SuppressChangeNotifications = false;

						PrepareDetailsData();
					}

					await LoadDetailsDataAsync();
				}
			}
			else
			{
				await base.PerformActionAsync(action);
			}
		}

		protected override IDelayedEnumerator CreateDetailsEnumerator()
		{
			// The enumerator reads the rows staged by PrepareDetailsData and applies the search
			// text, the sort and the on-document toggle.
			return _operationService.StockManager.GetEmployeeProductsStock(View.SearchBarText, View.SortDescriptor, _filterData.OnlyOnDocument);
		}

		protected override object CreateDetailItem(object itemSource)
		{
			// Wraps each staged stock row and attaches the product thumbnail path for its ID.
			var rowItem = new EmployeeProductStockRowItem(itemSource as EmployeeProductStock);
			rowItem.ImagePath = _operationService.PictureManager.GetThumbnailPath(ThumbnailType.Product, 0, rowItem.ID);
			return rowItem;
		}

		/// <summary>
		/// Reattaches the current document and filter state to the view, using the same switch on
		/// document type as OnLoadDataAsync.
		/// </summary>
		public override void RebindData()
		{
            switch(View.DocumentType)
            {
                case StockDocumentTypes.UnloadingNote: View.SetHeaderDataSource(_unloadingNote); break;
                case StockDocumentTypes.StockAdjustment: View.SetHeaderDataSource(_stockAdjustment); break;
                case StockDocumentTypes.StockRequest: View.SetHeaderDataSource(_stockRequest); break;
            }

            View.FiltersDataSource = _filterData;
		}

		/// <summary>
		/// Header lists are prepared on a worker thread, then the data sources are bound and
		/// InitializeHeader creates the document before the view receives it. Filters are loaded
		/// last, from level 1, with the filter applied.
		/// </summary>
		protected override async Task OnLoadDataAsync()
		{
			View.ShowOverlayView(Properties.Resources.CommonTexts_Loading);

			// Inicializar encabezado
			await Task.Run(PrepareHeaderData);
			// Presentar encabezado
			View.BeginUpdateHeaderLayout(false);
			SetHeaderDataSources();
			InitializeHeader();
			View.EndUpdateHeaderLayout();

			switch (View.DocumentType)
			{
                case StockDocumentTypes.UnloadingNote: View.SetHeaderDataSource(_unloadingNote); break;
                case StockDocumentTypes.StockAdjustment: View.SetHeaderDataSource(_stockAdjustment); break;
                case StockDocumentTypes.StockRequest: View.SetHeaderDataSource(_stockRequest); break;
            }

            // Cargar datos de búsqueda
            await LoadFiltersDataAsync(1, true, true);

			// LoadFiltersDataAsync already hides the overlay when notifications are on; this call
			// runs after it returns and before the first tab is selected.
			await View.HideOverlayViewAsync();
			View.SelectTab(0); // Articulos
		}

		/// <summary>
		/// Event handlers are detached from the note and from the filter state before they are
		/// disposed, so no callback reaches disposed objects.
		/// </summary>
		protected override void OnUnloadData()
		{
			base.OnUnloadData();

			if (_productsWithBatches != null)
			{
				_productsWithBatches.Clear();
				_productsWithBatches = null;
			}
			if (_stockAdjustment != null)
			{
				DisposeHelper.DisposeAndNullify(ref _stockAdjustment);
			}
			if (_unloadingNote != null)
			{
				_unloadingNote.PropertyChanging -= OnHeaderPropertyChanging;
				_unloadingNote.PropertyChanged -= OnHeaderPropertyChanged;
				DisposeHelper.DisposeAndNullify(ref _unloadingNote);
			}
			if (_stockRequest != null)
			{
				DisposeHelper.DisposeAndNullify(ref _stockRequest);
			}
			if (_filterData != null)
			{
				_filterData.FilterChanged -= OnFilterDataChanged;
				DisposeHelper.DisposeAndNullify(ref _filterData);
			}
			View.FiltersDataSource = null;
		}

		// Detectar cambios en el documento
		public override bool IsDataChanged()
		{
			// Each type checks only its own document; a missing document counts as unchanged, and
			// an unknown type returns false.
			if (View.DocumentType == StockDocumentTypes.UnloadingNote)
			{
				return _unloadingNote != null && _unloadingNote.HasChanges();
			}
			else if (View.DocumentType == StockDocumentTypes.StockAdjustment)
			{
				return _stockAdjustment != null && _stockAdjustment.HasChanges();
			}
			else if (View.DocumentType == StockDocumentTypes.StockRequest)
			{

                return _stockRequest != null && _stockRequest.HasChanges();
			}
            return false;
		}

		/// <summary>
		/// Header validation from the base class runs first and returns early on failure. Later
		/// checks overwrite Message, so when several checks fail, the message of the last failing
		/// check is the one returned, for example the empty-details message over a missing comment.
		/// </summary>
		public override async Task<ValidationResult> ValidateDataAsync()
		{
			// Validar el encabezado
			var result = await base.ValidateDataAsync();
			if (!result.IsValid) return result;

			switch (View.DocumentType)
			{
				case StockDocumentTypes.UnloadingNote:
					if (_unloadingNote.HasErrors)
					{
						result.IsValid = false;
						result.Message = _unloadingNote.Error;
					}
					if (_unloadingNote?.Details.Count == 0)
					{
						result.IsValid = false;
						result.Message = Properties.Resources.StockDocuments_UnloadingNoteWithoutDetails;
					}
					break;
				case StockDocumentTypes.StockAdjustment:
					if (_stockAdjustment.HasErrors)
					{
						result.IsValid = false;
						result.Message = _stockAdjustment.Error;
					}
					if (string.IsNullOrEmpty(_stockAdjustment?.Comment))
					{
						result.IsValid = false;
						result.Message = Properties.Resources.StockDocuments_MandatoryComment;
					}
					if (_stockAdjustment?.Details.Count == 0)
					{
						result.IsValid = false;
						result.Message = Properties.Resources.StockDocuments_StockAdjustmentWithoutDetails;
					}
					break;
				case StockDocumentTypes.StockRequest:
					if (_stockRequest.HasErrors)
					{
						result.IsValid = false;
						result.Message = _stockRequest.Error;
					}
					if (_stockRequest?.Details.Count == 0)
					{
						result.IsValid = false;
						result.Message = Properties.Resources.StockDocuments_StockRequestWithoutDetails;
					}
					break;
			}
			return result;
		}

        /// <summary>
        /// Only the document that matches the type is saved. Empty details skip creation but still
        /// accept changes and return true, and false is returned only when no document of that type
        /// exists.
        /// </summary>
        public override Task<bool> SaveDataAsync()
        {
            base.SaveDataAsync();

            if ((View.DocumentType == StockDocumentTypes.UnloadingNote) && (_unloadingNote != null))
            {
                if (_unloadingNote.Details.Count > 0)
                {
                    _operationService.StockManager.CreateUnloadingNote(_unloadingNote);
                }
                _unloadingNote.AcceptChanges();
                return Task.FromResult(true);
            }
            else if ((View.DocumentType == StockDocumentTypes.StockAdjustment) && (_stockAdjustment != null))
            {
                if (_stockAdjustment.Details.Count > 0)
                {
                    _operationService.StockManager.CreateStockAdjustment(_stockAdjustment);
                }
                _stockAdjustment.AcceptChanges();
                return Task.FromResult(true);
            }
            else if ((View.DocumentType == StockDocumentTypes.StockRequest) && (_stockRequest != null))
            {
                // Si se esta editando un documento entonces es necesario que se habiliten los articulos
                if(_stockRequest.TransactionID != null)
                {
                    _operationService.StockManager.DeleteStockRequest(_stockRequest.TransactionID.Value);
                }
                if(_stockRequest.Details.Count > 0)
                {
                    _operationService.StockManager.CreateStockRequest(_stockRequest);
                }
                _stockRequest.AcceptChanges();
                return Task.FromResult(true);
            }
            return Task.FromResult(false);
        }

        /// <summary>
        /// For each document, the changes on every detail's batches and on the detail itself are
        /// rejected and the batches cleared, then the detail list is cleared and the document's own
        /// changes are rejected.
        /// </summary>
        public override void RejectDataChanges()
		{
			base.RejectDataChanges();

			if (_unloadingNote != null)
			{
				foreach (var item in _unloadingNote.Details)
				{
					item.Batches.RejectChanges();
					item.Batches.Clear();
					item.RejectChanges();
				}
				_unloadingNote?.Details.RejectChanges();
				_unloadingNote?.Details.Clear();
				_unloadingNote.RejectChanges();
            }
			if (_stockAdjustment != null)
			{
				foreach (var item in _stockAdjustment.Details)
				{
                    // Si me aparece un batch que tiene cantidades en cero entonces debo de borarlos
                    // Esto se hace cuando se altera el stock en el detalle remoto, entonces se crean los batch con cantidades en 0.
                    // Pero si el usuario cancela la edicion entonces debo de borrar esos batch que tienen las cantidades en 0.
                    foreach (var batch in EmployeeStockBatchInfo.GetByProductID(item.ProductID, StockUnloadOptions.All).Where(b => b.IsHHC && b.Quantity == decimal.Zero))
                    {
                        batch.SetDeleted();
                        EmployeeStockBatchInfo.Save(batch);
                    }

					item.Batches.RejectChanges();
					item.Batches.Clear();
					item.RejectChanges();
				}
				_stockAdjustment?.Details.RejectChanges();
                _stockAdjustment?.Details.Clear();
				_stockAdjustment.RejectChanges();
			}
			if (_stockRequest != null)
			{
                // Stock request details carry no batches, so only the detail list and the document
                // are reset.
                _stockRequest?.Details.Clear();
				_stockRequest?.Details.RejectChanges();
				_stockRequest.RejectChanges();
			}
		}

		/// <summary>
		/// The filter key is taken from the current filter selections in _filterData.
		/// </summary>
		protected override int GetFiltersKey()
		{
			return _filterData.GetFilterKey();
		}

		protected override string FormatFooter(long count)
		{
			// Builds the footer text from the row count, using the singular or plural product
			// word.
			return FormattingHelper.FormatCount(count, Properties.Resources.CommonTexts_Product, Properties.Resources.CommonTexts_ProductPlural);
		}

		#endregion

		#region Private

		/// <summary>
		/// Reloads the cascading filter lists starting at level fromFilterNo (1 to 4, with 4 being
		/// the measure unit), so a change at one level refreshes only that level's dependents. Any
		/// selection missing from its new list falls back to the first item. Notifications stay
		/// suppressed while those fallbacks are written, so they do not start this method again.
		/// </summary>
		private async Task LoadFiltersDataAsync(byte fromFilterNo, bool applyFilter, bool showNotifications = false)
		{
			var filter1Descriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>(nameof(ProductsFilterData.Filter1ID));
			var filter2Descriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>(nameof(ProductsFilterData.Filter2ID));
			var filter3Descriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>(nameof(ProductsFilterData.Filter3ID));
			var mufilterDescriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>(nameof(ProductsFilterData.MeasureUnitID));
			List<ProductFilterItem> filter1Items = null;
			List<ProductFilterItem> filter2Items = null;
			List<ProductFilterItem> filter3Items = null;
			List<NamedItem> muFilterItems = null;

			// With the in-stock toggle active and on, the lists are requested with
			// ProductFilterProperties.None; otherwise Normal is used.
			var properties = (_filterData.UseOnlyInStockFilter && _filterData.OnlyInStock)
				? ProductFilterProperties.None
				: ProductFilterProperties.Normal;

			if (showNotifications)
				View.UpdateOverlayView("Loading filters");
			_filterData.SuppressChangeNotifications = true;

			// The list queries run on a worker thread; the descriptors are updated afterwards,
			// outside that task.
			await Task.Run(() =>
			{
				if (fromFilterNo == 1)
				{
					filter1Items = _operationService.ProductManager.GetFilter1Items(properties, null);
					if (filter1Items.All(item => item.ID != _filterData.Filter1ID))
					{
						_filterData.Filter1ID = filter1Items[0].ID;
					}
				}

				// Levels 2, 3 and the measure unit are loaded only if the view shows those
				// filters, and each uses the IDs chosen at the levels above it.
				if (filter2Descriptor != null)
				{
					if (fromFilterNo == 1 || fromFilterNo == 2)
					{
						filter2Items = _operationService.ProductManager.GetFilter2Items(properties, null, _filterData.Filter1ID);
						if (filter2Items.All(item => item.ID != _filterData.Filter2ID))
						{
							_filterData.Filter2ID = filter2Items[0].ID;
						}
					}
				}

				if (filter3Descriptor != null)
				{
					if (fromFilterNo == 1 || fromFilterNo == 2 || fromFilterNo == 3)
					{
						filter3Items = _operationService.ProductManager.GetFilter3Items(properties, null, _filterData.Filter1ID, _filterData.Filter2ID);
						if (filter3Items.All(item => item.ID != _filterData.Filter3ID))
						{
							_filterData.Filter3ID = filter3Items[0].ID;
						}
					}
				}

				if (mufilterDescriptor != null)
				{
					if (fromFilterNo == 1 || fromFilterNo == 2 || fromFilterNo == 3 || fromFilterNo == 4)
					{
						muFilterItems = _operationService.StockManager.GetMeasureUnits(_filterData.Filter1ID, _filterData.Filter2ID, _filterData.Filter3ID);
						if (muFilterItems.All(item => item.ID != _filterData.MeasureUnitID))
						{
							_filterData.MeasureUnitID = muFilterItems[0].ID;
						}
					}
				}
			});

			_filterData.SuppressChangeNotifications = false;

			if (filter1Descriptor != null && filter1Items != null)
			{
				filter1Descriptor.DataSource = filter1Items;
				View.UpdateFilterProperties(filter1Descriptor);
			}
			if (filter2Descriptor != null && filter2Items != null)
			{
				filter2Descriptor.DataSource = filter2Items;
				View.UpdateFilterProperties(filter2Descriptor);
			}
			if (filter3Descriptor != null && filter3Items != null)
			{
				filter3Descriptor.DataSource = filter3Items;
				View.UpdateFilterProperties(filter3Descriptor);
			}
			if (mufilterDescriptor != null && muFilterItems != null)
			{
				mufilterDescriptor.DataSource = muFilterItems;
				View.UpdateFilterProperties(mufilterDescriptor);
			}
			// The toolbar is refreshed after every reload so that its toggles match OnlyInStock
			// and OnlyOnDocument.
			ConfigureProductsToolbar();

			if (applyFilter)
			{
				if (showNotifications)
					View.UpdateOverlayView(Properties.Resources.StockDocuments_Loading);
				await ApplyFilterAsync();
			}
			if (showNotifications)
				await View.HideOverlayViewAsync();
		}

		/// <summary>
		/// Runs only if the view lock can be taken, and marks the filter state as busy until it
		/// finishes. A level 1 change reloads from level 2, a level 2 change from level 3, and a
		/// level 3 change reloads the measure units or applies the filter directly. The toggles, or
		/// an empty property name that signals a full change, reload everything from level 1.
		/// </summary>
		private async void OnFilterDataChanged(object sender, PropertyChangedEventArgs e)
		{
			// Sincronizacion
			if (!AquireViewLock(true)) return;

			try
			{
				_filterData.IsBusy = true;
				switch (e.PropertyName)
				{
					case nameof(ProductsFilterData.Filter1ID):
						await LoadFiltersDataAsync(2, true);
						break;
					case nameof(ProductsFilterData.Filter2ID):
						await LoadFiltersDataAsync(3, true);
						break;
					case nameof(ProductsFilterData.Filter3ID):
						if (_filterData.UseMeasureUnitFilter)
						{
							await LoadFiltersDataAsync(4, true);
						}
						else
						{
							await ApplyFilterAsync();
						}
						break;
					case nameof(ProductsFilterData.MeasureUnitID):
						await ApplyFilterAsync();
						break;
					case nameof(ProductsFilterData.OnlyInStock):
					case nameof(ProductsFilterData.OnlyOnDocument):
						await LoadFiltersDataAsync(1, true);
						break;
					default:
						if (string.IsNullOrEmpty(e.PropertyName))
						{
							await LoadFiltersDataAsync(1, true);
						}
						break;
				}
			}
			finally
			{
				_filterData.IsBusy = false;
				ReleaseViewLock();
			}
		}

		/// <summary>
		/// Maps the toolbar flags onto the two toggles with notifications off, then performs one
		/// full reload instead of one per toggle.
		/// </summary>
		public async Task HandleProductsFilterChanged(StockProductFilters productFilters)
		{
			_filterData.SuppressChangeNotifications = true;
			_filterData.OnlyInStock = (productFilters & StockProductFilters.Van) == StockProductFilters.Van;
			_filterData.OnlyOnDocument = (productFilters & StockProductFilters.OnDocument) == StockProductFilters.OnDocument;
            _filterData.SuppressChangeNotifications = false;
			await LoadFiltersDataAsync(1, true, true);
		}

		/// <summary>
		/// The mask drops each toggle whose filter is not in use, and the value sets each flag
		/// whose toggle is on. For example, an adjustment with in-stock on gives mask Van and value
		/// Van.
		/// </summary>
		private void ConfigureProductsToolbar()
		{
			var mask = (StockProductFilters.Van | StockProductFilters.OnDocument);
			var value = StockProductFilters.None;

			if (_filterData.UseOnlyInStockFilter)
			{
				if (_filterData.OnlyInStock)
				{
					value = value | StockProductFilters.Van;
				}
			}
			else
			{
				mask = mask & ~StockProductFilters.Van;
			}

			if (_filterData.UseOnlyOnDocumentFilter)
			{
				if (_filterData.OnlyOnDocument)
				{
					value = value | StockProductFilters.OnDocument;
				}
			}
			else
			{
				mask = mask & ~StockProductFilters.OnDocument;
			}

			View.ConfigureFiltersToolbar(mask, value);
		}

		/// <summary>
		/// Counts unfinished sales plus unfinished returns for every operation type.
		/// </summary>
		private int PendingSales
		{
			get
			{
				return _operationService.DocumentManager.GetUnfinishedDocumentsCount(Operation.Sale, OperationTypes.All, null)
					 + _operationService.DocumentManager.GetUnfinishedDocumentsCount(Operation.Return, OperationTypes.All, null);
			}
		}

		/// <summary>
		/// With pending sales, a non-Total unload asks the user yes or no, while a Total unload
		/// only warns and returns Cancel. Without pending sales, or for other document types, the
		/// result is OK.
		/// </summary>
		public async Task<ViewResult> DemandConfirmationAsync()
		{
			if ((View.DocumentType == StockDocumentTypes.UnloadingNote) && (_unloadingNote != null) && (PendingSales > 0))
			{
				if (_unloadingNote.Type != (int)StockUnloadType.Total)
				{
					return await View.ShowYesNoQuestionAsync(Properties.Resources.StockDocuments_PendingSalesWarning);
				}
				else
				{
					await View.ShowWarningAsync(Properties.Resources.StockDocuments_PendingSalesTotalUnloadWarning);
					return ViewResult.Cancel;
				}
			}
			return ViewResult.OK;
		}

		/// <summary>
		/// Returns unloading requires both an unloading note and the UnloadReturns setting, which
		/// defaults to false.
		/// </summary>
		private bool CanUnloadReturns
		{
			get
			{
				return (View.DocumentType == StockDocumentTypes.UnloadingNote) && ApplicationContext.Current.GetSetting("UnloadReturns", false);
			}
		}

		/// <summary>
		/// Call this before loading. A request is copied through GenerateFrom into _stockRequest,
		/// which makes InitializeHeader keep it and PrepareDetailsData load its transaction. Any
		/// other inner document only clears the flag.
		/// </summary>
		public void SetEditDocument(StockDocument editStockDocument)
		{
			if(editStockDocument.InnerDocument is StockRequest)
			{
				_stockRequest = StockRequest.GenerateFrom(editStockDocument.InnerDocument as StockRequest, (editStockDocument.InnerDocument as StockRequest).ManagementUnitID, 0);
                _loadExisting = true;
            }
            else
            {
				_loadExisting = false;
            }
        }

		/// <summary>
		/// When returns may be unloaded, a note of type Return is limited to return stock and any
		/// other type to non-return stock; otherwise the note uses All. Adjustments always use All
		/// and requests None.
		/// </summary>
		private StockUnloadOptions Options
		{
			get
			{
				switch (View.DocumentType)
				{
					case StockDocumentTypes.UnloadingNote: return StockUnloadOptions.All & (CanUnloadReturns ? (_unloadingNote?.Type == (int)StockUnloadType.Return ? StockUnloadOptions.OnlyReturns : StockUnloadOptions.WithoutReturns) : StockUnloadOptions.All);
					case StockDocumentTypes.StockAdjustment: return StockUnloadOptions.All;
					default: return StockUnloadOptions.None;
				}
			}
		}

		/// <summary>
		/// Caps the request at the available stock when quantities are restricted, saves it, and
		/// keeps the damaged part consistent with the total before merging the row into the
		/// document. For example, with Quantity 10, Damaged 2 and an RQuantity of 9, damagedDiff is
		/// 9 - 10 + 2 = 1, so RDamaged is raised to at least 1 because only 8 units are undamaged.
		/// </summary>
		public async Task<ValidatedValue> SaveStockQuantityAsync(EmployeeProductStock productItem, decimal proposedQuantity, bool isDamaged)
		{
			var result = new ValidatedValue();

			if (!isDamaged)
			{
				if (ShouldRestrictQuantity && productItem.Quantity < proposedQuantity)
				{
					await View.ShowWarningAsync(string.Format(Properties.Resources.StockDocuments_InvalidQuantity, productItem.Name));
					proposedQuantity = productItem.Quantity;
				}
				productItem.RQuantity = proposedQuantity;
                EmployeeProductStock.Save(productItem, nameof(EmployeeProductStock.RQuantity));
				// Verificar si la cantidad total es menor o debajo de lo proporcionado
				if (productItem.RDamaged > productItem.RQuantity)
				{
					productItem.RDamaged = productItem.RQuantity;
				}
				else if (ShouldRestrictQuantity)
				{
					var damagedDiff = productItem.RQuantity - productItem.Quantity + productItem.Damaged;
					if (damagedDiff > decimal.Zero && productItem.RDamaged < damagedDiff)
					{
						productItem.RDamaged = damagedDiff;
					}
				}

				UpdateCurrentItem(productItem);
				result.IsValid = true;
				result.Value = proposedQuantity;
			}
			else
			{
				// The damaged request is capped at the damaged stock, and the total is raised if
				// it falls below the damaged part.
				if (ShouldRestrictQuantity && productItem.Damaged < proposedQuantity)
				{
					await View.ShowWarningAsync(Properties.Resources.StockDocuments_InvalidDamaged);
					proposedQuantity = productItem.Damaged;
				}
				productItem.RDamaged = proposedQuantity;
                EmployeeProductStock.Save(productItem, nameof(EmployeeProductStock.RDamaged));
				// Verificar si la cantidad total es menor o debajo de lo proporcionado
				if (productItem.RDamaged > productItem.RQuantity)
				{
					productItem.RQuantity = productItem.RDamaged;
				}
				else if (ShouldRestrictQuantity)
				{
					// This keeps the undamaged part of the request within the undamaged stock.
					// Example: Quantity 10, Damaged 2, RQuantity 10, RDamaged 1 gives a diff of 9
					// against 8 available. RQuantity is then reduced by the excess of 1, leaving 9.
					var diff = productItem.RQuantity - productItem.RDamaged;
					if (diff > (productItem.Quantity - productItem.Damaged))
					{
						productItem.RQuantity -= diff - (productItem.Quantity - productItem.Damaged);
					}
				}

				UpdateCurrentItem(productItem);
				result.IsValid = true;
				result.Value = proposedQuantity;
			}

			return result;
		}

		/// <summary>
		/// The batch editor works on a deep copy, so cancelling leaves the row untouched. On Yes
		/// the copy replaces the row's object, its totals and each batch are saved and accepted,
		/// and the row is merged into the document.
		/// </summary>
		public async Task ShowProductBatches(EmployeeProductStockRowItem productRowItem)
		{
			using (var productBatchesView = GetView<IProductBatchesView>())
			{
				if (View.DocumentType == StockDocumentTypes.UnloadingNote)
				{
					// Only Partial notes allow batch edits; Return and Total notes open the editor
					// read-only.
					productBatchesView.EditMode = ((_unloadingNote.Type != (int)StockUnloadType.Partial) ? BatchEditMode.None : BatchEditMode.StockUnload);
				}
				if (View.DocumentType == StockDocumentTypes.StockAdjustment)
				{
					productBatchesView.EditMode = BatchEditMode.StockAdjustment;
				}
				productBatchesView.ShowDamagedQuantity = true;
				productBatchesView.ShowAvailableQuantity = false;

				(productBatchesView.Presenter as ProductBatchesPresenter).SetStockItem(CreateStockItem(productRowItem.BusinessObject, Options));
				productBatchesView.Options = Options;
				await View.DisplayPresentationViewAsync(productBatchesView);
				if (productBatchesView.SavingResult == ViewResult.Yes)
				{
					var stockItem = (productBatchesView.Presenter as ProductBatchesPresenter).StockItem;
					productRowItem.BusinessObject = stockItem as EmployeeProductStock;
                    EmployeeProductStock.Save(productRowItem.BusinessObject, nameof(EmployeeProductStock.RQuantity), nameof(EmployeeProductStock.RDamaged));

					foreach (var batch in productRowItem.BusinessObject.GetBatches())
					{
						EmployeeStockBatchInfo.Save(batch as EmployeeStockBatchInfo);
						((IStateObject)batch).AcceptChanges();
					}

					UpdateCurrentItem(productRowItem.BusinessObject);
				}
			}
		}

		/// <summary>
		/// A null list is treated as false.
		/// </summary>
		public bool HasBatches(EmployeeProductStockRowItem productItem)
		{
			return _productsWithBatches?.Contains(productItem.ID) ?? false;
		}

		/// <summary>
		/// Any manual row edit on an unloading note sets the note back to Partial before the row is
		/// merged, because Return and Total are filled automatically.
		/// </summary>
		private void UpdateCurrentItem(EmployeeProductStock productItem)
		{
			if (View.DocumentType == StockDocumentTypes.UnloadingNote)
			{
				_unloadingNote.Type = (int)StockUnloadType.Partial;
				_unloadingNote.Update(productItem, Options);
			}
			if (View.DocumentType == StockDocumentTypes.StockAdjustment)
			{
				_stockAdjustment.Update(productItem);
			}
			if (View.DocumentType == StockDocumentTypes.StockRequest)
			{
				_stockRequest.Update(productItem);
			}
		}

		// Se crea un nuevo stockitem para poder modificar los batch sin afectar el original.
		private IStockItem CreateStockItem(EmployeeProductStock productItem, StockUnloadOptions options)
		{
            // For unloading notes the document's saved quantities and matching batches, looked up
            // by batch name, are copied onto the clone.
            var stockItem = productItem.DeepClone();
            if (View.DocumentType == StockDocumentTypes.UnloadingNote)
			{
				var document = _unloadingNote.Details.GetByProductID(stockItem.ProductID);
				if (document != null)
				{
					stockItem.RQuantity = document.Quantity;
					stockItem.RDamaged = document.Damaged;
					foreach (var batch in stockItem.GetBatches(options))
					{
						var documentBatch = document.Batches.GetByName(batch.Batch);
						if (documentBatch != null)
						{
							batch.RQuantity = documentBatch.Quantity;
							batch.RDamaged = documentBatch.Damaged;
						}
					}
				}
			}
			// Adjustment details hold differences, so requested values are the stock plus the
			// difference. For example, Quantity 10 with a detail Quantity of -3 gives RQuantity 7,
			// and batches without a detail add zero. Products without a detail start with
			// requested values equal to their stock.
			if (View.DocumentType == StockDocumentTypes.StockAdjustment)
			{
				var document = _stockAdjustment.Details.GetByProductID(stockItem.ProductID);
				if (document != null)
				{
					stockItem.RQuantity = stockItem.Quantity + document.Quantity;
					stockItem.RDamaged = stockItem.Damaged + document.Damaged;
					foreach (var batch in stockItem.GetBatches())
					{
						var documentBatch = document.Batches.GetByName(batch.Batch);
						batch.RQuantity = batch.Quantity + (documentBatch?.Quantity ?? decimal.Zero);
						batch.RDamaged = batch.Damaged + (documentBatch?.Damaged ?? decimal.Zero);
					}
				}
				else
				{
					stockItem.RQuantity = stockItem.Quantity;
					stockItem.RDamaged = stockItem.Damaged;
					foreach (var batch in stockItem.GetBatches())
					{
						batch.RQuantity = batch.Quantity;
						batch.RDamaged = batch.Damaged;
					}
				}
			}
			return stockItem;
		}

		/// <summary>
		/// Quantities are capped at the available stock only on unloading notes.
		/// </summary>
		private bool ShouldRestrictQuantity
		{
			get
			{
				switch (View.DocumentType)
				{
					case StockDocumentTypes.UnloadingNote: return true;
					default: return false;
				}
			}
		}

		/// <summary>
		/// Creates the document for the current type with the current date and employee day. A new
		/// unloading note starts as Partial with Printing status, copies the employee's identity
		/// fields and subscribes to the header change handlers.
		/// </summary>
		private void InitializeHeader()
		{
			switch (View.DocumentType)
			{
				case StockDocumentTypes.StockAdjustment:
					_stockAdjustment = StockAdjustment.CreateNew();
					_stockAdjustment.Date = DateTime.Now;
					_stockAdjustment.EmployeeDayID = ApplicationContext.Current.CurrentEmployeeDay.ID;
					break;
				case StockDocumentTypes.UnloadingNote:
					_unloadingNote = UnloadingNote.CreateNew();
					_unloadingNote.Type = (int)StockUnloadType.Partial;
					_unloadingNote.Date = DateTime.Now;
					_unloadingNote.Status = DocumentStatus.Printing;
					_unloadingNote.PrintDate = null;
					_unloadingNote.PrintTemplateID = null;
					_unloadingNote.EmployeeDayID = ApplicationContext.Current.CurrentEmployeeDay.ID;
					var employee = ApplicationContext.Current.CurrentEmployeeInfo;
					_unloadingNote.Delegate = employee.Name;
					_unloadingNote.Vehicle = employee.Vehicle;
					_unloadingNote.RegistrationNo = employee.RegistrationNo;
					_unloadingNote.ICSerial = employee.ICSerial;
					_unloadingNote.ICNumber = employee.ICNumber;
					_unloadingNote.ICIssuedBy = employee.ICIssuedBy;
					_unloadingNote.PersonalCode = employee.Code;
					_unloadingNote.PropertyChanging += OnHeaderPropertyChanging;
					_unloadingNote.PropertyChanged += OnHeaderPropertyChanged;
					break;
				case StockDocumentTypes.StockRequest:
                    // A request already set by SetEditDocument is kept, and the grid is switched
                    // to show only the rows on the document.
                    if (_stockRequest == null)
                    {
                        _stockRequest = StockRequest.CreateNew();
                        _stockRequest.Date = DateTime.Now;
                        _stockRequest.EmployeeDayID = ApplicationContext.Current.CurrentEmployeeDay.ID;
                    }
                    else
					{
                        _filterData.SuppressChangeNotifications = true;
                        _filterData.OnlyInStock = false;
                        _filterData.OnlyOnDocument = true;
                        _filterData.SuppressChangeNotifications = false;
                    }
					break;
			}
		}

		/// <summary>
		/// When Total is chosen while returns may be unloaded and the returns stock is not empty,
		/// the proposed value is replaced by Return and the user is warned, so returns are unloaded
		/// separately first.
		/// </summary>
		private async void OnHeaderPropertyChanging(object sender, PropertyChangingExEventArgs e)
		{
			if (e.PropertyName == nameof(UnloadingNote.Type) && (((int)e.ProposedValue == (int)StockUnloadType.Total) && CanUnloadReturns && !_operationService.StockManager.IsReturnsStockEmpty()))
			{
				e.ProposedValue = StockUnloadType.Return;
				await View.ShowWarningAsync(Properties.Resources.StockDocuments_Warning);
			}
		}

		/// <summary>
		/// A type change discards the details, stages the stock again on a worker thread and
		/// reloads the grid. Return and Total then set every batch's requested values to its full
		/// stock and merge each product into the note. Exceptions go to the view because an async
		/// void handler has no caller to receive them.
		/// </summary>
		private async void OnHeaderPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				if (e.PropertyName == nameof(UnloadingNote.Type))
				{
					var stockUnloadType = (StockUnloadType)_unloadingNote.Type;
					_unloadingNote.Details.Clear();
					await Task.Run(PrepareDetailsData);
					await LoadDetailsDataAsync();
					switch (stockUnloadType)
					{
						case StockUnloadType.Return:
						case StockUnloadType.Total:
							foreach (var item in _operationService.StockManager.GetEmployeeProductsStock())
							{
								foreach (var batch in item.GetBatches(Options))
								{
									batch.RQuantity = batch.Quantity;
									batch.RDamaged = batch.Damaged;
								}
								_unloadingNote.Update(item, Options);
							}
							break;
					}
				}
			}
			catch (Exception ex)
			{
				await View.HandleExceptionAsync(ex);
			}
		}

		/// <summary>
		/// Stock proposals need sales history, so this is true only when a first sale date exists.
		/// </summary>
		private bool IsAvailableProposalStockRequest
		{
			get
			{
				return _operationService.StockManager.HistoryFirstSaleDate().HasValue;
			}
		}

		#endregion

		#endregion
	}
}
